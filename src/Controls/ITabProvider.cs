/*
 * Declares a contract under which an implementer exposes a readable and writable image source as a
 * plain string.
 */
using Xamarin.Forms;
using Fenrito.TV.App.ViewModels;
using Fenrito.TV.App.Services;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Fenrito.TV.App;
using XLabs;
using XLabs.Ioc;
using System.Web;
using Xamarin;
using Fenrito.TV.App.Models;

namespace Fenrito.TV.App.Controls
{
    public interface ITabProvider
    {
        string ImageSource { get; set; }
    }
}
