/*
 * Shows a paged three-column grid of video tiles, either for a Kanaal or for a search phrase,
 * depending on which constructor built the page. InitializeComponent builds a header row, a white
 * divider and a scroll view holding a spinner. The first Appearing event calls RenderPage(true),
 * which loads Videos through the view model and then replaces the scroll view content with the
 * current page's grid. Tapping a tile pushes VideoViewingPage for that video's ID, and the paging
 * labels change _currentPage and call RenderPage(false), which reuses the loaded list.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;

using Fenrito.TV.App.ViewModels;
using Fenrito.TV.App.Models;
using Fenrito.TV.App.Controls;

namespace Fenrito.TV.App.Views {
    public class SearchResultPage: BaseView<SearchResultPageViewModel> {
        /// <summary>
        /// Set after the first Appearing, so later appearances, such as returning from a video
        /// page, neither reload the list nor reset the page.
        /// </summary>
        private bool _initialized;
        private Xamarin.Forms.Grid _content;
        private Xamarin.Forms.Grid _navigationLayout;
        public Kanaal Kanaal;
        public string SearchPhrase;
        private Xamarin.Forms.ScrollView _scrollView;
        private Xamarin.Forms.Grid _videoLayout;
        /// <summary>
        /// Twelve videos per page, which makes four rows of three tiles.
        /// </summary>
        private int _pageSize = 12;
        /// <summary>
        /// Zero-based page index, so page n shows Videos[12n] through Videos[12n+11].
        /// </summary>
        private int _currentPage;

        /// <summary>
        /// Kanaal is assigned before InitializeComponent because the header label reads Kanaal.Name
        /// there.
        /// </summary>
        public SearchResultPage(Kanaal p_Kanaal) {
            this.Kanaal = p_Kanaal;

            InitializeComponent();

            this.Appearing += this.SearchResultPage_Appearing;
        }

        /// <summary>
        /// Kanaal stays null here, and RenderPage takes that as the signal to run a search.
        /// </summary>
        public SearchResultPage(string p_SearchPhrase) {
            this.SearchPhrase = p_SearchPhrase;

            InitializeComponent();

            this.Appearing += this.SearchResultPage_Appearing;
        }

        private async void SearchResultPage_Appearing(object sender, EventArgs e) {
            if (!_initialized)
                await this.RenderPage(true);

            _initialized = true;
        }

        /// <summary>
        /// With RefreshData true, it resets to the first page, rebuilds the title and awaits the
        /// load; with false it only rebuilds the grid from Videos already held.
        /// </summary>
        public async Task RenderPage(bool RefreshData) {
            if (RefreshData) {
                _currentPage = 0;

                if (this.Kanaal == null) {
                    // Index 1 is the title label, because InitializeComponent added the back label
                    // first; removing it keeps a single title in column 1.
                    this._navigationLayout.Children.RemoveAt(1);
                    this._navigationLayout.Children.Add(new TVLabel {
                        Text = "Snuffel",
                        XAlign = TextAlignment.End
                    }, 1, 2, 0, 1);

                    await this.ViewModel.SearchVideos(this.SearchPhrase);

                } else {
                    this._navigationLayout.Children.RemoveAt(1);
                    this._navigationLayout.Children.Add(new TVLabel {
                        Text = this.Kanaal.Name,
                        XAlign = TextAlignment.End
                    }, 1, 2, 0, 1);

                    await this.ViewModel.GetKanaalVideos(this.Kanaal);
                }
            }


            this._videoLayout = new Grid();
            this._videoLayout.ColumnDefinitions = new ColumnDefinitionCollection() {
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
            };

            // RowCounter starts at -1 so that the first video, at VideoCounter 0, moves it to row
            // 0.
            int RowCounter = -1, ColCounter = 0, VideoCounter = 0;

            int StartPos = _pageSize * _currentPage;
            int EndPos = _pageSize * (_currentPage + 1);

            // Clamps the last page: with 30 videos on page 2, StartPos is 24 and EndPos 36 drops
            // to 30, so six tiles show.
            if(EndPos > this.ViewModel.Videos.Count)
                EndPos = this.ViewModel.Videos.Count;


            for (int c = StartPos; c < EndPos; c++) {
                Video v = this.ViewModel.Videos[c];

                // Every third video starts a new auto-height row and resets the column to 0.
                if (VideoCounter % 3 == 0) {
                    ColCounter = 0;
                    RowCounter++;

                    this._videoLayout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                }

                StackLayout sl = new StackLayout {
                    VerticalOptions = LayoutOptions.Start
                };

                var tvi = new TVImage(this) {
                    Source = v.VideoStillURL,
                    WidthRequest = this.DeviceDisplay.Xdpi / 3,
                    HeightRequest = DeviceDisplay.Ydpi / 3,
                    GestureRecognizers = {
                        new TapGestureRecognizer {
                            // v is declared inside the loop body, so each command captures its own
                            // video.
                            Command = new Command(async () => {
                                await App.Navigation.PushAsync(new VideoViewingPage(v.ID));
                            })
                        }
                    }
                };

                sl.Children.Add(tvi);

                // Shares the tile's grid cell, and its bindings below use the tile image's
                // IsLoading, so it shows over the tile while the still loads.
                TVActivityIndicator indi = new TVActivityIndicator {
                    IsEnabled = true,
                    IsRunning = true,
                    IsVisible = true,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    BindingContext = tvi
                };


                sl.Children.Add(new TVLabel {
                    Text = v.Name,
                    XAlign = TextAlignment.Center
                });

                indi.SetBinding(ActivityIndicator.IsVisibleProperty, "IsLoading");
                indi.SetBinding(ActivityIndicator.IsEnabledProperty, "IsLoading");
                indi.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");

                this._videoLayout.Children.Add(sl, ColCounter, ColCounter + 1, RowCounter, RowCounter + 1);
                this._videoLayout.Children.Add(indi, ColCounter, ColCounter + 1, RowCounter, RowCounter + 1);

                ColCounter++;
                VideoCounter++;
            }

            // The paging labels go in the row after the last video row; with no videos, that row
            // is 0.
            RowCounter++;

            if (_currentPage > 0) {
                this._videoLayout.Children.Add(new TVLabel {
                    Text = "<< Vorige",
                    GestureRecognizers = {
                        new TapGestureRecognizer {
                            Command = new Command(async () => {
                                // The new grid replaces the old one only after RenderPage
                                // finishes.
                                this.Dispose();

                                _currentPage--;

                                await this.RenderPage(false);

                                // _videoLayout now refers to the newly built grid, so the view
                                // scrolls to the top of the new page.
                                await this._scrollView.ScrollToAsync(this._videoLayout, ScrollToPosition.Start, false);
                            })
                        }
                    }
                }, 0, 1, RowCounter, RowCounter + 1);
            }

            // Shown only while videos remain past EndPos, in column 2 with end alignment so it
            // sits at the right edge.
            if (EndPos < this.ViewModel.Videos.Count) {
                this._videoLayout.Children.Add(new TVLabel {
                    Text = "Volgende >>",
                    XAlign = Xamarin.Forms.TextAlignment.End,
                    GestureRecognizers = {
                        new TapGestureRecognizer {
                            Command = new Command(async () => {
                                this.Dispose();

                                _currentPage++;

                                await this.RenderPage(false);

                                await this._scrollView.ScrollToAsync(this._videoLayout, ScrollToPosition.Start, false);
                            })
                        }
                    }
                }, 2, 3, RowCounter, RowCounter + 1);
            }

            // Replaces the spinner on the first render, or the previous page's grid after that.
            this._scrollView.Content = this._videoLayout;
        }

        #region Overrides
        /// <summary>
        /// The empty-text label in column 0 pops the navigation stack, so it acts as the back
        /// control.
        /// </summary>
        protected override void InitializeComponent() {
            this._content = new Xamarin.Forms.Grid { Padding = new Thickness(5, 0, 5, 0) };
            this._content.RowDefinitions = new RowDefinitionCollection() {
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
            };

            this._navigationLayout = new Grid {
                RowDefinitions = new RowDefinitionCollection() {
                    new RowDefinition { Height = GridLength.Auto },
                },
                ColumnDefinitions = new ColumnDefinitionCollection() {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                }
            };

            this._navigationLayout.Children.Add(new TVLabel { Text = "", GestureRecognizers = { new TapGestureRecognizer { Command = new Command(async () => { await App.Navigation.PopAsync(); }) } } }, 0, 1, 0, 1);
            this._navigationLayout.Children.Add(new TVLabel {
                Text = this.Kanaal == null ? "Snuffel" : this.Kanaal.Name,
                XAlign = TextAlignment.End
            }, 1, 2, 0, 1);

            this._content.Children.Add(this._navigationLayout, 0, 1, 0, 1);
            this._content.Children.Add(new BoxView { Color = Color.White, HeightRequest = 1 }, 0, 1, 1, 2);

            this._scrollView = new ScrollView();
            this._scrollView.Content = new TVActivityIndicator {
                IsEnabled = true,
                IsRunning = true,
                IsVisible = true,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            this._content.Children.Add(this._scrollView, 0, 1, 2, 3);

            this.SetContent(this._content);
            this.SetContextMenu(this.GetBaseContextMenu(null));
        }
        #endregion
    }
}
