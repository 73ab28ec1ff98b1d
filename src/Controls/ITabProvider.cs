using Xamarin.Forms;
using XLabs.Forms.Controls;
using XLabs.Enums;
using Fenrito.TV.App.ViewModels;
using Fenrito.TV.App.Services;
using Fenrito.TV.App.Localization;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Fenrito.TV.App;
using XLabs;
using XLabs.Ioc;
using XLabs.Serialization;
using XLabs.Serialization.JsonNET;
using XLabs.Serialization.Json;
using System.Web;
using Xamarin;
using Fenrito.TV.App.Models;

namespace Fenrito.TV.App.Controls
{
    /// <summary>
    /// Implemented by pages that appear as tabs, giving the image shown for their tab.
    /// </summary>
    public interface ITabProvider
    {
        string ImageSource { get; set; }
    }
}
