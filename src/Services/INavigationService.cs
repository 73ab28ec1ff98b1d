/*
 * Extends Xamarin.Forms navigation with a generic push restricted to pages that are reusable views
 * of the given model.
 */
using Xamarin.Forms;
using Fenrito.TV.App.Views;
using System.Threading.Tasks;

namespace Fenrito.TV.App.Services
{
    public interface INavigationService : INavigation
    {
        Task PushAsync<TPage, TModel>(TModel model, bool animated) where TPage : Page, IReusableView<TModel> where TModel : class;
    }
}
