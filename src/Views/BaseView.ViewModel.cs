/*
 * Generic base views create their view model through its parameterless constructor and make it the
 * binding context. They call its Setup on each appearance and Teardown on each disappearance. The
 * reusable variant passes a model to the view model's Rebind at construction and on later calls,
 * and skips null models.
 */
using Fenrito.TV.App.ViewModels;
using Xamarin.Forms;

namespace Fenrito.TV.App.Views
{
    public abstract class BaseView<TViewModel> : BaseView where TViewModel : IViewModel, new()
    {
        private readonly TViewModel _viewModel;
        public TViewModel ViewModel { get { return _viewModel; } }

        protected BaseView()
        {
            _viewModel = new TViewModel();
            BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.Setup();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (ViewModel != null)
                ViewModel.Teardown();
        }
    }

    public abstract class ReusableBaseView<TViewModel, TModel> : BaseView<TViewModel>, IReusableView<TModel>
        where TViewModel : IRebindableViewModel<TModel>, new()
        where TModel : class
    {
        protected ReusableBaseView(TModel model)
        {
            // The base constructor has already created the view model by this point, so Rebind can
            // use it.
            Rebind(model);
        }

        public void Rebind(TModel model)
        {
            if (model != null)
                ViewModel.Rebind(model);
        }
    }
}
