/*
 * Adds model rebinding to the view model lifecycle contract.
 */
namespace Fenrito.TV.App.ViewModels
{
    public interface IRebindableViewModel<TModel> : IViewModel where TModel : class
    {
        void Rebind(TModel model);
    }
}
