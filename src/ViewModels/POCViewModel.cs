/*
 * An empty view model with no members beyond BaseViewModel.
 */
using Newtonsoft.Json;
using Fenrito.TV.App.Models;
using Xamarin.Forms;

namespace Fenrito.TV.App.ViewModels
{
    class POCViewModel: BaseViewModel
    {
        public POCViewModel()
        {
        }
    }
}
