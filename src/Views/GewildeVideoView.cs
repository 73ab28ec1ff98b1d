/*
 * Shows a row of tappable video stills in a grid, one per column, and rebuilds it whenever the
 * binding context changes. Tapping a still pushes a viewing page for that video's ID. A spinner in
 * the same cell is bound to the image's IsLoading, so it shows while the still loads.
 */
using System;
using Xamarin.Forms;
using Fenrito.TV.App.ViewModels;
using Fenrito.TV.App.Controls;

namespace Fenrito.TV.App.Views
{
    public class GewildeVideoView : ContentView
    {
        Grid _baseLayout;

        /// <summary>
        /// Setting this replaces the BindingContext and so triggers the rebuild; the getter returns
        /// null when the context is any other type.
        /// </summary>
        public GewildeVideosViewModel GewildeVideos
        {
            get { return BindingContext as GewildeVideosViewModel; }
            set { BindingContext = value; }
        }

        public GewildeVideoView() {
            _baseLayout = new Grid {
                Padding = new Thickness(2.5, 0, 2.5, 0),
                ColumnDefinitions = new ColumnDefinitionCollection {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                }
            };

            Content = _baseLayout;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Clearing first stops old stills and spinners from lingering when the context changes
            // or becomes null.
            _baseLayout.Children.Clear();

            if (GewildeVideos != null && GewildeVideos.Videos != null)
            {
                var i = 0;

                foreach (var v in GewildeVideos.Videos) {
                    var img = new Image {
                        Source = v.VideoStillURL,
                        GestureRecognizers = {
                            new TapGestureRecognizer {
                                // Each foreach iteration captures its own v, so each tap opens its
                                // own video.
                                Command = new Command(async () => {
                                    await App.Navigation.PushAsync(new VideoViewingPage (v.ID));
                                })
                            }
                        },
                    };

                    // Spans column i to i + 1 in row 0, so the second video (i = 1) lands in
                    // column 1.
                    _baseLayout.Children.Add (img, i, i + 1, 0, 1);

                    var progress = new TVActivityIndicator {
                        IsEnabled = true,
                        IsRunning = true,
                        IsVisible = true,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        BindingContext = img
                    };

                    // The spinner's BindingContext is the image, so "IsLoading" binds to
                    // Image.IsLoading and hides, disables and stops it once loading ends.
                    progress.SetBinding (VisualElement.IsVisibleProperty, "IsLoading");
                    progress.SetBinding (VisualElement.IsEnabledProperty, "IsLoading");
                    progress.SetBinding (ActivityIndicator.IsRunningProperty, "IsLoading");

                    // Added after the image so it draws on top in the same cell.
                    _baseLayout.Children.Add (progress, i, i + 1, 0, 1);

                    i++;
                }
            }
        }
    }
}
