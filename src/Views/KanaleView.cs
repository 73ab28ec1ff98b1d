/*
 * Builds a row of channel tiles from the bound view model's items, one tile per column, and
 * rebuilds the row whenever the binding context changes. Each tile puts a loading spinner over the
 * item's image, with the item's name below. Tapping a tile flashes it gray and pushes a search
 * results page for that item.
 */
using Fenrito.TV.App.Controls;
using Fenrito.TV.App.Models;
using Fenrito.TV.App.ViewModels;
using Xamarin.Forms;
using Assembly = System.Reflection.Assembly;

namespace Fenrito.TV.App.Views
{
    public class KanaleView : ContentView
    {
        private Grid _baseLayout;

        public KanaleViewModel Kanale { get { return BindingContext as KanaleViewModel; } set { BindingContext = value; } }

        public KanaleView()
        {
            // Five star columns split the width equally, a fifth each.
            _baseLayout = new Grid { Padding = new Thickness(2.5, 0, 2.5, 0), ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) } } };
            Content = _baseLayout;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Old tiles are removed first so a new or null context never leaves stale ones; with
            // no view model or no items the grid stays empty.
            _baseLayout.Children.Clear();

            if (Kanale != null && Kanale.Items != null)
            {
                int i = 0;
                foreach (var kanaal in Kanale.Items)
                {
                    var kanaalLayout = new Grid { RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }, new RowDefinition { Height = GridLength.Auto } } };
                    kanaalLayout.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(async () =>
                        {
                            kanaalLayout.BackgroundColor = Color.Gray;
                            // The TimeSpan is 50000 ticks of 100 ns, so the gray lasts about 5 ms;
                            // returning false stops the timer after one run.
                            Device.StartTimer(new System.TimeSpan(50000), () =>
                            {
                                kanaalLayout.BackgroundColor = Color.Transparent;
                                return false;
                            });
                            // Each foreach iteration captures its own kanaal, so every tile opens
                            // the page for its own item.
                            await App.Navigation.PushAsync(new SearchResultPage(kanaal));
                        })});
                    kanaalLayout.Children.Add(kanaal.Image, 0, 1, 0, 1);
                    var kanaalImageIndicator = new TVActivityIndicator
                    {
                        IsEnabled = true,
                        IsRunning = true,
                        IsVisible = true,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        BindingContext = kanaal.Image
                    };
                    // The spinner binds to the image's IsLoading and shares the image's cell, so
                    // it shows over the image only while the image is loading.
                    kanaalImageIndicator.SetBinding(IsVisibleProperty, "IsLoading");
                    kanaalImageIndicator.SetBinding(IsEnabledProperty, "IsLoading");
                    kanaalImageIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
                    kanaalLayout.Children.Add(kanaalImageIndicator, 0, 1, 0, 1);
                    kanaalLayout.Children.Add(new TVLabel { Text = kanaal.Name, XAlign = TextAlignment.Center, TextColor = Color.FromHex("F6EC36") }, 0, 1, 1, 2);
                    _baseLayout.Children.Add(kanaalLayout, i, i + 1, 0, 1);
                    i++;
                }
            }
        }
    }
}
