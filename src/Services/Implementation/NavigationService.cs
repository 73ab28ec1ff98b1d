/*
 * Wraps a Xamarin.Forms INavigation, forwarding each standard member to it, and adds a typed push
 * that keeps one page instance per page type. A later push of the same type rebinds the stored
 * page to the new model instead of constructing another. The stack checks then avoid pushing a
 * page that is already on top.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;

using Fenrito.TV.App.Views;

namespace Fenrito.TV.App.Services.Implementation
{
	public class NavigationService : INavigationService, INavigation
	{
		private readonly INavigation _navigator;
		/// <summary>
		/// Pages created by the generic push, in creation order; entries are never removed, so they
		/// stay referenced after being popped.
		/// </summary>
		private readonly IList<object> _pageRegistry;

		public NavigationService(INavigation navigator)
		{
			_navigator = navigator;
			_pageRegistry = new List<object>();
		}
		public void RemovePage(Page page)
		{
			_navigator.RemovePage(page);
		}

		public void InsertPageBefore(Page page, Page before)
		{
			_navigator.InsertPageBefore(page, before);
		}

		public Task PushAsync(Page page)
		{
			return _navigator.PushAsync(page);
		}

		public Task<Page> PopAsync()
		{
			return _navigator.PopAsync();
		}

		public Task PopToRootAsync()
		{
			return _navigator.PopToRootAsync();
		}

		public Task PushModalAsync(Page page)
		{
			return _navigator.PushModalAsync(page);
		}

		public Task<Page> PopModalAsync()
		{
			return _navigator.PopModalAsync();
		}

		public Task PushAsync<TPage, TModel>(TModel model, bool animated) 
			where TPage: Page, IReusableView<TModel> 
			where TModel: class
		{
			IReusableView<TModel> pageInstance;
			if (!TryGetPageInstance<TPage, TModel>(out pageInstance))
			{
				// TPage needs a public constructor taking the model, or Activator throws a
				// MissingMethodException.
				pageInstance = (IReusableView<TModel>)Activator.CreateInstance(typeof(TPage), model);
				_pageRegistry.Add(pageInstance);
			}
			else
			{
				pageInstance.Rebind(model);
			}

			// A reused page that is already on top stays there, rebound; one further down the
			// navigation stack is taken out of it and pushed again on top.
			var page = (Page)pageInstance;
			// Returns a completed task, so nothing is pushed or animated.
			if (page == NavigationStack.LastOrDefault())
				return Task.FromResult(true);
			// Removing the page first keeps one instance from sitting in the stack twice.
			if (NavigationStack.Contains(page))
				RemovePage(page);

			return PushAsync(page, animated);
		}

		public Task PushAsync(Page page, bool animated)
		{
			return _navigator.PushAsync(page, animated);
		}

		public Task<Page> PopAsync(bool animated)
		{
			return _navigator.PopAsync(animated);
		}

		public Task PopToRootAsync(bool animated)
		{
			return _navigator.PopToRootAsync(animated);
		}

		public Task PushModalAsync(Page page, bool animated)
		{
			return _navigator.PushModalAsync(page, animated);
		}

		public Task<Page> PopModalAsync(bool animated)
		{
			return _navigator.PopModalAsync(animated);
		}

		public IReadOnlyList<Page> NavigationStack
		{
			get { return _navigator.NavigationStack; }
		}

		public IReadOnlyList<Page> ModalStack
		{
			get { return _navigator.ModalStack; } 
		}

		/// <summary>
		/// Finds the first registered page whose runtime type is TPage; the cast to the view
		/// interface succeeds because TPage implements it.
		/// </summary>
		private bool TryGetPageInstance<TPage, TModel>(out IReusableView<TModel> instance) 
			where TPage: Page, IReusableView<TModel>
			where TModel: class
		{
			instance = null;

			foreach (var page in _pageRegistry)
			{
				if (page is TPage)
				{
					instance = page as IReusableView<TModel>;
					break;
				}
			}

			return instance != null;
		}
	}
}
