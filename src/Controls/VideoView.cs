/*
 * Forms view that exposes a bindable file path, empty by default, and a Stop method that runs
 * whatever StopAction has been assigned, doing nothing while none is set.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Fenrito.TV.App.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Fenrito.TV.App.Controls;
using Android.Preferences;

namespace Fenrito.TV.App.Controls
{
	public class VideoView : Xamarin.Forms.View
	{
		public static readonly BindableProperty FileSourceProperty =
		BindableProperty.Create<VideoView, string>(p => p.FileSource, string.Empty);

		public VideoView()
		{
		}

		public string FileSource
		{
			get { return (string)GetValue(FileSourceProperty); }
			set { SetValue(FileSourceProperty, value); }
		}

        /// <summary>
        /// Public field, so any code holding the view can replace the action.
        /// </summary>
        public System.Action StopAction;

        public void Stop()
        {
            if (StopAction != null)
                StopAction();
        }
	}
}
