/*
 * Lets a view accept a new reference-type model after creation.
 */
namespace Fenrito.TV.App.Views
{
    public interface IReusableView<TModel> where TModel : class
    {
        void Rebind(TModel model);
    }
}
