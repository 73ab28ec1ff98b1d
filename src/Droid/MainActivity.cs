/*
 * Acts as the Android launch activity. It sets up Forms, registers the device's display for
 * resolving through XLabs, starts Insights, then loads App with the Android link opener.
 */
using Android.App;
using Android.OS;
using Xamarin;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XLabs.Ioc;
using XLabs.Platform.Device;

namespace Fenrito.TV.App.Droid
{
    [Activity(Label = "Fenrito TV", MainLauncher = true)]
    public class MainActivity : FormsApplicationActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Forms.Init(this, bundle);

            // BaseView resolves the device for the display's dpi.
            var container = new SimpleContainer();
            container.Register<IDevice>(t => AndroidDevice.CurrentDevice);
            Resolver.SetResolver(container.GetResolver());

            Insights.Initialize(string.Empty, ApplicationContext);

            // This must come after Forms.Init, because App's constructor already builds pages that
            // use platform services.
            LoadApplication(new App(new AppLinkNavigation()));
        }
    }
}
