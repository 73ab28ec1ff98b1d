/*
 * Abstract base page that gives every screen the same chrome: a toolbar with two home logos, a
 * search entry and a menu button, a body area, and three full-page overlays for a context menu, a
 * message compose sheet and a busy loader. All four layers sit in one AbsoluteLayout and are shown
 * or hidden through the Is*Visible properties. Subclasses put their body in with SetContent and
 * their menu with SetContextMenu, usually passing the result of GetBaseContextMenu. The search
 * text is mirrored across pages through the MessagingCenter key "SearchTextChanged", and a
 * submitted search is routed to a SearchResultPage. The compose sheet posts through CreateToet
 * while the loader covers the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Fenrito.TV.App.Controls;
using Fenrito.TV.App.Helpers;
using Fenrito.TV.App.Models;
using Fenrito.TV.App.Services.Implementation;
using Xamarin.Forms;
using XLabs.Platform.Device;
using XLabs.Ioc;

namespace Fenrito.TV.App.Views
{
	public abstract class BaseView : ContentPage, IDisposable
	{
		protected BaseView()
		{
			// Resolved through the XLabs Resolver, so the IoC container must be set up before any
			// page is built; the display's Ydpi later sizes the compose editor.
			DeviceDisplay = Resolver.Resolve<XLabs.Platform.Device.IDevice>().Display;

			this._contextMenu = new Grid();
			this._contextMenu.IsVisible = false;

			_toetLayer = new Grid();
			_toetLayer.IsVisible = false;

			_loader = new Grid();
			_loader.IsVisible = false;
			// The dark BoxView has a tap recognizer with an empty command, so taps land on it and
			// go no further; nothing under the loader can be touched while it shows.
			this._loader.Children.Add(new BoxView()
			{
				Color = Color.FromRgba(0, 0, 0, 0.9),
				GestureRecognizers = { new TapGestureRecognizer() { Command = new Command(() => { }) } }
			}, 0, 1, 0, 1);

			this._loader.Children.Add(new TVActivityIndicator()
			{
				IsEnabled = true,
				IsVisible = true,
				IsRunning = true,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			}, 0, 1, 0, 1);

			// Subclasses add images here so that Dispose can clear their sources in one pass.
			ImageRegister = new List<Image>();

			NavigationPage.SetHasNavigationBar(this, false);
			BackgroundColor = Color.Black;

			// The first page built creates the shared NavigationService from its own Navigation,
			// and every later page reuses it.
			if (App.Navigation == null)
			{
				App.Navigation = new NavigationService(Navigation);
			}
			// Row 0 is sized to the toolbar and row 1 takes the remaining height for the page
			// body.
			_content = new Grid
			{
				RowDefinitions = 
						{
							new RowDefinition { Height = GridLength.Auto },
							new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
						}
			};

			// The columns hold the two logos (auto), the search entry (star, takes the rest) and
			// the menu icon (auto).
			_toolbar = new Grid
			{
				BackgroundColor = Color.White,
				Padding = new Thickness(4, 2, 4, 2),
				ColumnDefinitions = 
								{
									new ColumnDefinition { Width = GridLength.Auto },
									new ColumnDefinition { Width = GridLength.Auto },
									new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
									new ColumnDefinition { Width = GridLength.Auto },
								}
			};

			// On iOS the toolbar's top padding grows from 2 to 20.
			if (Device.OS == TargetPlatform.iOS)
			{
				_toolbar.Padding = new Thickness(4, 20, 4, 2);
			}

			// The images carry no recognizer; a transparent BoxView in the same cell, added after
			// the image so it lies on top, takes the tap. Both logos lead to GoHome.
			this._toolbar.Children.Add(new Image() { Source = "toet" }, 0, 1, 0, 1);
			this._toolbar.Children.Add(new BoxView()
			{
				Color = Color.Transparent,
				GestureRecognizers = { new TapGestureRecognizer() { Command = new Command(GoHome) } }
			}, 0, 1, 0, 1);

			this._toolbar.Children.Add(new Image() { Source = "toetertv" }, 1, 2, 0, 1);
			this._toolbar.Children.Add(new BoxView()
			{
				Color = Color.Transparent,
				GestureRecognizers = { new TapGestureRecognizer() { Command = new Command(GoHome) } }
			}, 1, 2, 0, 1);

			// The entry starts with the app-wide search phrase. OnChange broadcasts each edit, and
			// the subscription below writes it into every subscribed page's entry.
			_searchEntry = new TVSearchEntry();
			_searchEntry.Text = App.SearchPhrase;
			_searchEntry.OnSearch += searchEntry_OnSearch;
			_searchEntry.OnChange += searchEntry_OnChange;

			MessagingCenter.Subscribe<string>(
				this,
				"SearchTextChanged",
				(str) =>
				{
					_searchEntry.Text = str;
				}
				);

			this._toolbar.Children.Add(this._searchEntry, 2, 3, 0, 1);

			this._toolbar.Children.Add(new Image() { Source = "hamburger" }, 3, 4, 0, 1);
			this._toolbar.Children.Add(new BoxView()
			{
				Color = Color.Transparent,
				GestureRecognizers =
				{
					new TapGestureRecognizer()
					{
						Command = new Command(() =>
						{
							// This only takes effect once SetContextMenu has put a view in the
							// overlay; see IsContextMenuVisible.
							IsContextMenuVisible = true;
						})
					}
				}
			}, 3, 4, 0, 1);

			this._content.Children.Add(this._toolbar, 0, 1, 0, 1);

			// Placeholder spinner in the body row until SetContent replaces it.
			this._content.Children.Add(new TVActivityIndicator()
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				IsEnabled = true,
				IsVisible = true,
				IsRunning = true
			}, 0, 1, 1, 2);

			// The order of adding sets the stacking: the loader covers the compose layer, which
			// covers the menu, which covers the content. The rectangle (0,0,1,1) with the All flag
			// makes each layer fill the page.
			var absLayout = new AbsoluteLayout();
			absLayout.Children.Add(this._content, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
			absLayout.Children.Add(this._contextMenu, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
			absLayout.Children.Add(this._toetLayer, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
			absLayout.Children.Add(this._loader, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
			Content = absLayout;

			// This also creates _messageInput, which ShowToetForm and the share button use.
			SetToetLayer();
		}

		/// <summary>
		/// Builds the compose overlay: a half-transparent backdrop that swallows taps, and a white
		/// sheet with cancel, title and share in row 0 and the editor in row 1.
		/// </summary>
		private void SetToetLayer()
		{
			var mainContent = new Grid();
			mainContent.Children.Add(new BoxView()
			{
				Color = Color.FromRgba(0, 0, 0, 0.5),
				GestureRecognizers = { new TapGestureRecognizer() { Command = new Command(() => { }) } }
			});

			// The star rows and columns split 0.05/0.9/0.05, so the sheet in the middle cell takes
			// 90% of the width and the height, with a 5% margin on each side.
			var container = new Grid()
			{
				RowDefinitions = { 
											new RowDefinition{Height = new GridLength(0.05, GridUnitType.Star)},
											new RowDefinition { Height = new GridLength(0.9, GridUnitType.Star) },
											new RowDefinition { Height = new GridLength(0.05, GridUnitType.Star)},
										},
				ColumnDefinitions = { 
											new ColumnDefinition{Width = new GridLength(0.05, GridUnitType.Star)},
											new ColumnDefinition { Width = new GridLength(0.9, GridUnitType.Star) },
											new ColumnDefinition { Width = new GridLength(0.05, GridUnitType.Star)},
										}
			};

			var cancelToet = new TVButton()
			{
				Text = "NEE WAT",
				BackgroundColor = TVColor.FenritoYellow.ToFormsColor(),
				Command = new Command(() =>
				{
					IsToetLayerVisible = false;
				})
			};

			var label = new TVLabel()
			{
				Text = "Nuwe toet",
				TextColor = Color.Black,
				XAlign = Xamarin.Forms.TextAlignment.Center,
				YAlign = Xamarin.Forms.TextAlignment.Center,
			};

			var shareToet = new TVButton()
			{
				Text = "DEEL",
				BackgroundColor = TVColor.FenritoYellow.ToFormsColor(),
				Command = new Command(async () =>
				{
					// The loader is shown before the post and hidden after it whatever the
					// outcome. The sheet closes only on success; on failure an alert appears and
					// the typed text stays for another try.
					IsLoaderVisible = true;

					if (await CreateToet(_messageInput.Text))
					{
						IsToetLayerVisible = false;
					}
					else
					{
						await DisplayAlert("Ai!", "Dit lyk asof iets skeef geloop het. Die ontwikkelaars is in kennis gestel sodat ons die probleem kan ondersoek.", "OK");
					}

					IsLoaderVisible = false;
				})
			};

			var messageBox = new Grid
			{
				Padding = new Thickness(1, 2, 8, 2),
			};

			messageBox.Children.Add(new RoundedBoxView
			{
				HasBorder = true,
				Color = Color.White,
			}, 0, 1, 0, 1);

			_messageInput = new TVEditor
			{
				Placeholder = "Sê iets ...",
				HeightRequest = DeviceDisplay.Ydpi / 1.5,
			};

			messageBox.Children.Add(_messageInput, 0, 1, 0, 1);

			var sheet = new Grid
			{
				BackgroundColor = Color.White,
				Padding = new Thickness(10),
				RowDefinitions = {
					new RowDefinition{ Height = GridLength.Auto },
					new RowDefinition{ Height = GridLength.Auto }
				},
				ColumnDefinitions = {
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
				}
			};

			sheet.Children.Add(cancelToet, 0, 1, 0, 1);
			sheet.Children.Add(label, 1, 2, 0, 1);
			sheet.Children.Add(shareToet, 2, 3, 0, 1);
			sheet.Children.Add(messageBox, 0, 3, 1, 2);

			container.Children.Add(sheet, 1, 2, 1, 2);
			mainContent.Children.Add(container);

			_toetLayer.Children.Clear();
			_toetLayer.Children.Add(mainContent);
		}

		/// <summary>
		/// Replaces any earlier menu, so the overlay holds at most one view. Having a view in it is
		/// what lets IsContextMenuVisible open it.
		/// </summary>
		public void SetContextMenu(View p_View)
		{
			_contextMenu.Children.Clear();
			_contextMenu.Children.Add(p_View);
		}

		private void searchEntry_OnChange(object source, ChangeEventArgs e)
		{
			// Every subscribed page receives this, including this one, whose entry gets the same
			// text back.
			MessagingCenter.Send(e.Text, "SearchTextChanged");
		}

		private async void searchEntry_OnSearch(object source, SearchEventArgs e)
		{
			// The phrase is judged after trimming: an empty result brings one alert, one or two
			// characters another, and three or more run the search. For example, " ab " trims to
			// "ab" with length 2 and gets the second alert. The untrimmed phrase is what gets
			// passed on.
			if (e.SearchPhrase.Trim().Length == 0)
			{
				await this.DisplayAlert("Snuffel", "Jy't nie laat weet waarvoor jy soek nie.", "OK");
			}
			else if (e.SearchPhrase.Trim().Length < 3)
			{
				await this.DisplayAlert("Snuffel", "Verskaf asb. meer as 2 karakters.", "OK");
			}
			else
			{
				if (this is SearchResultPage)
				{
					// On a result page the search re-renders in place and pushes no new page:
					// registered images are released, Kanaal is reset, and the new phrase is
					// rendered.
					Dispose();
					((SearchResultPage)this).Kanaal = null;
					((SearchResultPage)this).SearchPhrase = e.SearchPhrase;
					await ((SearchResultPage)this).RenderPage(true);
				}
				else if (this is VideoViewingPage)
				{
					// From the video page the stack first goes back to the root, so the result
					// page is pushed onto the root and not above the video.
					await App.Navigation.PopToRootAsync();
					await App.Navigation.PushAsync(new SearchResultPage(e.SearchPhrase));
				}
				else
				{
					await App.Navigation.PushAsync(new SearchResultPage(e.SearchPhrase));
				}
			}
		}

		/// <summary>
		/// Keeps child 0, the toolbar, and removes every other child from the end down, whether the
		/// placeholder spinner or an earlier body, then puts the new view in row 1. With only the
		/// toolbar present nothing is removed.
		/// </summary>
		public void SetContent(View p_Content)
		{
			if (_content.Children.Count >= 2)
			{
				for (int i = _content.Children.Count - 1; i > 0; i--)
				{
					_content.Children.RemoveAt(i);
				}
			}

			_content.Children.Add(p_Content, 0, 1, 1, 2);
		}

		/// <summary>
		/// A page taken out of the navigation stack stops following the search text, so a closed page
		/// is let go; a reused page pushed back takes up the current text and follows it again.
		/// </summary>
		protected override void OnParentSet()
		{
			base.OnParentSet();

			MessagingCenter.Unsubscribe<string>(this, "SearchTextChanged");
			if (Parent != null)
			{
				_searchEntry.Text = App.SearchPhrase;
				MessagingCenter.Subscribe<string>(this, "SearchTextChanged", (str) => { _searchEntry.Text = str; });
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// Reports the runtime type name, so each subclass page shows up under its own name.
			Xamarin.Insights.Track(
				"Page Appearing",
				new Dictionary<string, string>
				{
					{ "Page Name", this.GetType().Name },					
				});


		}

		/// <summary>
		/// Clears the Source of each registered image and empties the list, then asks for a
		/// collection of generations 0 and 1. The page stays usable afterwards, and the list can be
		/// filled again.
		/// </summary>
		public void Dispose()
		{
			ImageRegister.ForEach(e => { e.Source = null; });
			ImageRegister.Clear();

			GC.Collect(1);
		}

		/// <summary>
		/// The image goes in the auto column with a transparent BoxView laid over it, and the label
		/// in the star column. The VerticalOptions of the label passed in are changed in place.
		/// </summary>
		public Grid GetContextMenuItem(Image p_Image, TVLabel p_Label)
		{
			Grid item = new Grid
			{
				VerticalOptions = LayoutOptions.Center,
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto }
				},
				ColumnDefinitions = {
					new ColumnDefinition { Width = GridLength.Auto },
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
				}
			};

			item.Children.Add(p_Image, 0, 1, 0, 1);
			item.Children.Add(new BoxView()
			{
				Color = Color.Transparent,
			}, 0, 1, 0, 1);

			p_Label.VerticalOptions = LayoutOptions.Center;
			item.Children.Add(p_Label, 1, 2, 0, 1);

			return item;
		}

		/// <summary>
		/// Only builds the menu; the caller installs it with SetContextMenu. The logout entry
		/// always takes row 0 and the given items follow from row 1 in list order, so a null list
		/// gives a menu with logout alone. Only each item's Image and Label are used, so any tap
		/// handling must already be attached to them.
		/// </summary>
		public Grid GetBaseContextMenu(List<ContextMenuItem> p_MenuItems = null)
		{
			var baseMenu = new Grid();
			baseMenu.Children.Add(new BoxView()
			{
				Color = Color.FromRgba(0, 0, 0, 0.5),
				GestureRecognizers = { new TapGestureRecognizer() { Command = new Command(() => { }) } }
			});

			// Same 0.05/0.9/0.05 framing as the compose sheet, which centres the white menu.
			var container = new Grid()
			{
				RowDefinitions =
				{
					new RowDefinition{Height = new GridLength(0.05, GridUnitType.Star)},
					new RowDefinition { Height = new GridLength(0.9, GridUnitType.Star) },
					new RowDefinition { Height = new GridLength(0.05, GridUnitType.Star)},
				},
				ColumnDefinitions = { 
					new ColumnDefinition{Width = new GridLength(0.05, GridUnitType.Star)},
					new ColumnDefinition { Width = new GridLength(0.9, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(0.05, GridUnitType.Star)},
				}
			};

			baseMenu.Children.Add(container, 0, 1, 0, 1);

			var menu = new Grid
			{
				BackgroundColor = Color.White,
				Padding = new Thickness(10),
				RowDefinitions = {
					new RowDefinition { Height = GridLength.Auto }
				},
				ColumnDefinitions = {
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
				}
			};

			container.Children.Add(menu, 1, 2, 1, 2);

			// Right-hand column: the close button in row 0, then three icons. The first and third
			// open other apps through AppLinkNavigation; tvIcon has no tap.
			var buttons = new Grid
			{
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Start,
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto }
				},
				ColumnDefinitions = {
					new ColumnDefinition { Width = GridLength.Auto }
				}
			};

			buttons.Children.Add(new Image()
			{
				Source = "closebtn",
				HorizontalOptions = LayoutOptions.End
			}, 0, 1, 0, 1);

			buttons.Children.Add(new BoxView()
			{
				Color = Color.Transparent,
				GestureRecognizers = {
						new TapGestureRecognizer() {
							Command = new Command(() => {
								IsContextMenuVisible = false;
							})
						}
					}
			}, 0, 1, 0, 1);

			buttons.Children.Add(new Image()
			{
				Source = "fenrito_med",
				HorizontalOptions = LayoutOptions.End,
				GestureRecognizers =
				{
					new TapGestureRecognizer()
					{
						Command = new Command(() =>
						{
							App.Instance.AppLinkNavigation.OpenFenritoMobile();
						})
					}
				}
			}, 0, 1, 1, 2);

			buttons.Children.Add(new Image()
			{
				Source = "tvIcon",
				HorizontalOptions = LayoutOptions.End,
			}, 0, 1, 2, 3);

			buttons.Children.Add(new Image()
			{
				Source = "klets_med",
				HorizontalOptions = LayoutOptions.End,
				GestureRecognizers =
				{
					new TapGestureRecognizer()
					{
						Command = new Command(() =>
						{
							App.Instance.AppLinkNavigation.OpenKletsMobile();
						})
					}
				}
			}, 0, 1, 3, 4);

			menu.Children.Add(buttons, 1, 2, 0, 1);

			var menuItems = new Grid { VerticalOptions = LayoutOptions.Start };

			var logoutIcon = new Image() { Source = "toetertv_med" };

			var logoutLabel = new TVLabel { Text = "Totsiens" };

			// Logout overwrites the stored credentials setting, hides the menu, returns to the
			// root and pushes a LoginPage on top of it.
			logoutLabel.GestureRecognizers.Add(
				new TapGestureRecognizer()
				{
					Command = new Command(async () =>
					{
						Fenrito.TV.App.Helpers.UserSettings.SetStringSetting("Credentials", "");

						IsContextMenuVisible = false;
						await App.Navigation.PopToRootAsync();
						await App.Navigation.PushAsync(new LoginPage());
					})
				});

			logoutLabel.TextColor = Color.Black;

			var child = GetContextMenuItem(logoutIcon, logoutLabel);

			menuItems.Children.Add(child, 0, 1, 0, 1);

			if (p_MenuItems != null)
			{
				int index = 1;
				foreach (var menuItem in p_MenuItems)
				{
					menuItem.Label.TextColor = Color.Black;

					menuItems.Children.Add(
						GetContextMenuItem(menuItem.Image, menuItem.Label),
						0, 1, index, index + 1);

					index++;
				}
			}

			menu.Children.Add(menuItems, 0, 1, 0, 1);

			return baseMenu;
		}

		/// <summary>
		/// The menu is hidden before the pop, and this page's search entry is cleared after the pop
		/// has finished.
		/// </summary>
		public async void GoHome()
		{
			IsContextMenuVisible = false;
			await App.Navigation.PopToRootAsync();
			ClearSearch();
		}

		public void ClearSearch()
		{
			_searchEntry.Text = "";
		}

		public void ShowToetForm(string p_VideoID)
		{
			// The link is followed by a space so the user's words come after it; for a video ID
			// "42" the editor starts as the KykTV URL, "42" and a space.
			_messageInput.Text = App.KykTVUrl + p_VideoID + " ";
			IsToetLayerVisible = true;
		}

		/// <summary>
		/// Posts the message as the stored user. Returns true once the server has taken it. On failure
		/// it returns false; a 404 answer is returned quietly, every other failure is broadcast as
		/// "Exception" first.
		/// </summary>
		public async Task<bool> CreateToet(string p_Message)
		{
			try
			{
				// An exception here, including one while reading the stored credentials, falls to
				// the catch blocks below, is broadcast and ends in false.
				var credentials = Newtonsoft.Json.JsonConvert.DeserializeObject<Credentials>(UserSettings.GetStringSetting("Credentials"));

				using (var httpClient = new HttpClient())
				{
					var request = new NewToetRequestBody();

					request.Text = p_Message;
					request.RePostId = null;
					request.ReplyToId = null;
					request.UserId = credentials.ID;
					request.ImageUrl = null;
					request.VideoUrl = null;
					request.VideoThumbnailUrl = null;
					request.UserIPAddress = null;
					request.IsPromoted = false;

					var json = Newtonsoft.Json.JsonConvert.SerializeObject(request);

					// Posts the serialized request to the formatted "/status/create" URL with the
					// app's API credentials in the header.
					httpClient.AddFenritoAuthHeader(App.API_USERNAME, App.API_PASSWORD);
					var httpResponse = await httpClient.PostAsync(Utilities.UrlFormatter("/status/create"), new StringContent(json));
					// The response body is read and not used.
					await httpResponse.Content.ReadAsStringAsync();

					// 404 is checked before EnsureSuccessStatusCode, which throws on other
					// non-success codes; those reach the general catch, are broadcast, and false
					// is returned.
					if (httpResponse.StatusCode == HttpStatusCode.NotFound)
						return false;

					httpResponse.EnsureSuccessStatusCode();
					return true;
				}
			}
			catch (WebException webEx)
			{
				// Only a 404 carried by a WebException is returned quietly; any other WebException
				// is broadcast.
				var webResponse = webEx.Response as HttpWebResponse;
				if (webResponse != null && webResponse.StatusCode == HttpStatusCode.NotFound)
				{
					return false;
				}

				MessagingCenter.Send<Exception>(webEx, "Exception");
			}
			catch (Exception ex)
			{
				MessagingCenter.Send(ex, "Exception");
			}

			return false;
		}

		/// <summary>
		/// Every subclass must implement this; nothing in this class calls it.
		/// </summary>
		protected abstract void InitializeComponent();

		public XLabs.Platform.Device.IDisplay DeviceDisplay;
		Grid _content;
		Grid _contextMenu;
		Grid _toetLayer;
		Grid _loader;
		public Grid VideoFullScreen;
		public List<Image> ImageRegister;
		Grid _toolbar;
		TVSearchEntry _searchEntry;
		TVEditor _messageInput;

		/// <summary>
		/// Used by the share button around the post; subclasses can use it around their own slow
		/// work.
		/// </summary>
		public bool IsLoaderVisible
		{
			get
			{
				return _loader.IsVisible;
			}
			set
			{
				_loader.IsVisible = value;
			}
		}

		public bool IsToolbarVisible
		{
			get
			{
				return _toolbar.IsVisible;
			}
			set
			{
				_toolbar.IsVisible = value;
			}
		}

		public bool IsContextMenuVisible
		{
			get
			{
				return _contextMenu.IsVisible;
			}
			set
			{
				// Setting is ignored while the overlay is empty, so the menu button does nothing
				// on a page that never called SetContextMenu. The getter reports the overlay's
				// actual state.
				if (_contextMenu.Children.Count > 0)
				{
					_contextMenu.IsVisible = value;
				}
			}
		}

		public bool IsToetLayerVisible
		{
			get
			{
				return _toetLayer.IsVisible;
			}
			set
			{
				_toetLayer.IsVisible = value;
			}
		}
	}
}
