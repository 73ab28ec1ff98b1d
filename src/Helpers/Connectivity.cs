using System;
using Android.Content;
using Android.Net;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Fenrito.TV.App.Helpers
{
	/// <summary>
	/// Provides network connectivity information on Android app-wide
	/// </summary>
	public static class Connectivity
	{
		/// <summary>
		/// Returns a value indicating whether the device has an active connection to the Internet
		/// </summary>
		public static bool IsConnected()
		{
			try
			{
                ConnectivityManager connectivity = (ConnectivityManager)Forms.Context.ApplicationContext.GetSystemService(global::Android.Content.Context.ConnectivityService);
                NetworkInfo activeConnection = connectivity.ActiveNetworkInfo;
				// A null ActiveNetworkInfo means there is no active network, so it counts as
				// offline.
				if ((activeConnection != null) && activeConnection.IsConnected)
				{
					return true;
				}
				return false;
			}
			catch (Exception)
			{
				// Any failure while querying reports connected, so a check that cannot run never
				// blocks the caller.
				return true;
			}
		}
	}
}
