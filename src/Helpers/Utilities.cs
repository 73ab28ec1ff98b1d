/*
 * Builds an absolute Uri by appending the action text to App.ApiUrl.
 */
using System;
using Fenrito.TV.App.Models;
using Xamarin.Forms;

namespace Fenrito.TV.App.Helpers
{
    public static class Utilities
    {
        public static Uri UrlFormatter(string action)
        {
            return new Uri(string.Format(App.ApiUrl + "{0}", action));
        }
    }
}
