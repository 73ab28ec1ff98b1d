/*
 * Opens the two companion mobile apps by handing their fixed custom-scheme URIs to Device.OpenUri,
 * which passes each one to the platform to open.
 */
using System;
using Fenrito.TV.App.Services;
using Xamarin.Forms;

namespace Fenrito.TV.App.Droid
{
    public class AppLinkNavigation : IAppLinkNavigation
    {
        const string FenritoMobileLink = "fenrito://mobile";
        const string KletsMobileLink = "klets://mobile";

        public void OpenFenritoMobile()
        {
            Device.OpenUri(new Uri(FenritoMobileLink));
        }

        public void OpenKletsMobile()
        {
            Device.OpenUri(new Uri(KletsMobileLink));
        }
    }
}
