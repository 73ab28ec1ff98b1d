/*
 * Builds the home screen: a featured video with a loading spinner beside a carousel of popular
 * videos, and a channel carousel below. The constructor pushes the login page when no credentials
 * are stored, starts the layout, and subscribes to "Alert" and "Exception" messages that show
 * dialogs and report to Insights. Layout awaits a fetch first, so most of it can finish after the
 * constructor returns.
 */
using System;
using Xamarin.Forms;
using Fenrito.TV.App.Controls;
using Fenrito.TV.App.ViewModels;
using Fenrito.TV.App.Helpers;
using Fenrito.TV.App.Models;
using XLabs.Platform.Device;
using Xamarin;

namespace Fenrito.TV.App.Views
{
    class HomePage : BaseView<HomePageViewModel>
    {
        /// <summary>
        /// CreatePagesCarousel gives this style to both carousels.
        /// </summary>
        CarouselControl.IndicatorStyleEnum _indicatorStyle;

        public HomePage() : base()
        {
            // The login page is pushed on top once this page stands in its NavigationPage, so this
            // page still builds and subscribes underneath.
            if (string.IsNullOrEmpty(UserSettings.GetStringSetting("Credentials")))
            {
                Device.BeginInvokeOnMainThread(() => App.Navigation.PushAsync(new LoginPage()));
            }

            // Must be set before InitializeComponent, which builds the carousels from it.
            _indicatorStyle = CarouselControl.IndicatorStyleEnum.Dots;

            InitializeComponent();

            MessagingCenter.Subscribe(this, "Alert", (string s) =>
            {
                DisplayAlert("Ai!", s, "OK");
                if (Insights.IsInitialized)
                {
                    Insights.Report(new Exception(s));
                }
            });
            MessagingCenter.Subscribe(this, "Exception", async (Exception e) =>
            {
                // Offline, it only shows a connection dialog and reports nothing.
                if (Connectivity.IsConnected())
                {
                    await DisplayAlert("Ai!", "Dit lyk asof iets skeef geloop het. Die ontwikkelaars is in kennis gestel sodat ons die probleem kan ondersoek.", "OK");
                    Insights.Report(e);
                }
                else
                {
                    await DisplayAlert("Konneksie", "Dit lyk asof jy jou konneksie verbreek is. Maak net seker dat jou internet verstellings nog in die haak is.", "OK");
                }
            });

            AppDomain.CurrentDomain.UnhandledException += (sender, args) =>
            {
                Console.WriteLine("APP UNHANDLED EXCEPTION >> " + args.ExceptionObject.GetType());
                if (Insights.IsInitialized)
                {
                    Insights.Report((Exception)args.ExceptionObject);
                }
            };
        }

        /// <summary>
        /// The popular-video fetch is awaited because the feature video is read from GewildeVideos:
        /// it is the last entry, so three videos give index 2. An empty list leaves the feature
        /// cell blank. FetchKanale is not awaited; the channel carousel gets its items through its
        /// binding.
        /// </summary>
        protected override async void InitializeComponent()
        {
            await ViewModel.FetchGewildeVideos();
            ViewModel.FetchKanale();

            //Gewilde
            Grid gewildeGrid = new Grid
            {
                RowDefinitions =
				{
					new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
					new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
				},
                ColumnDefinitions =
				{
					new ColumnDefinition ( ) { Width = new GridLength ( 0.4, GridUnitType.Star ) },
					new ColumnDefinition ( ) { Width = new GridLength ( 0.6, GridUnitType.Star ) }
				}
            };

            Grid featureVideoGrid = new Grid
            {
                RowDefinitions =
				{
					new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
					new RowDefinition { Height = GridLength.Auto }
				},
                ColumnDefinitions =
				{
					new ColumnDefinition {Width=new GridLength(1, GridUnitType.Star)}
				}
            };

            if (ViewModel.GewildeVideos.Count > 0)
            {
                //Feature Video
                var featureVideo = ViewModel.GewildeVideos[ViewModel.GewildeVideos.Count - 1];

                var image = new TVImage(this)
                {
                    Source = featureVideo.VideoStillURL,
                    GestureRecognizers = { new TapGestureRecognizer { Command = new Command(() => App.Navigation.PushAsync(new VideoViewingPage(featureVideo.ID))) } }
                };

                featureVideoGrid.Children.Add(image, 0, 1, 0, 1);

                var activityIndicator = new TVActivityIndicator
                {
                    IsEnabled = true,
                    IsRunning = true,
                    IsVisible = true,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    BindingContext = image
                };
                activityIndicator.SetBinding(ActivityIndicator.IsVisibleProperty, "IsLoading");
                activityIndicator.SetBinding(ActivityIndicator.IsEnabledProperty, "IsLoading");
                activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");

                featureVideoGrid.Children.Add(activityIndicator, 0, 1, 0, 1);

                featureVideoGrid.Children.Add(new TVLabel
                {
                    Text = featureVideo.Name,
                    XAlign = TextAlignment.Center
                }, 0, 1, 1, 2);
            }

            //===== SIG WAT GEWILD IS =====
            gewildeGrid.Children.Add(featureVideoGrid, 0, 1, 0, 1);

            //====== GEWILDE VIDEOS ======
            Grid gewildeVideoGrid = new Grid
            {
                Padding = new Thickness(4, 0, 4, 0),
                RowDefinitions =
				{
					new RowDefinition ( ) { Height = GridLength.Auto },
					new RowDefinition ( ) { Height = GridLength.Auto },
					new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
				},
                ColumnDefinitions =
				{
					new ColumnDefinition ( ) { Width = GridLength.Auto },
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
					new ColumnDefinition ( ) { Width = GridLength.Auto }
				}
            };

            gewildeVideoGrid.Children.Add(new TVLabel()
            {
                Text = "Kyk bietjie hier",
                IsBold = true,
                FontSize = App.LargeLabelFont
            }, 0, 3, 0, 1);

            gewildeVideoGrid.Children.Add(new BoxView { Color = Color.White, HeightRequest = 1 }, 0, 3, 1, 2);

            gewildeVideoGrid.Children.Add(new Image { Source = "leftarrow" }, 0, 1, 2, 3);

            var gewildeVideoCarousel = CreatePagesCarousel(typeof(GewildeVideoView), "GewildeVideosPages", "GewildeVideosCurrentPage");

            gewildeVideoGrid.Children.Add(gewildeVideoCarousel, 1, 2, 2, 3);

            gewildeVideoGrid.Children.Add(new Image { Source = "rightarrow" }, 2, 3, 2, 3);

            gewildeGrid.Children.Add(gewildeVideoGrid, 1, 2, 0, 1);

            //===== KANALE =====
            Grid kanaleGrid = new Grid
            {
                Padding = new Thickness(4, 0, 4, 0),
                RowDefinitions =
				{
					new RowDefinition ( ) { Height = GridLength.Auto },
					new RowDefinition ( ) { Height = GridLength.Auto },
					new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
				},
                ColumnDefinitions =
				{
					new ColumnDefinition ( ) { Width = GridLength.Auto },
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
					new ColumnDefinition ( ) { Width = GridLength.Auto }
				}
            };

            kanaleGrid.Children.Add(new TVLabel()
            {
                Text = "Kies",
                IsBold = true,
                FontSize = App.LargeLabelFont
            }, 0, 3, 0, 1);

            kanaleGrid.Children.Add(new BoxView { Color = Color.White, HeightRequest = 1 }, 0, 3, 1, 2);

            kanaleGrid.Children.Add(new Image { Source = "leftarrow" }, 0, 1, 2, 3);

            var kanaleCarousel = CreatePagesCarousel(typeof(KanaleView), "KanalePages", "KanaleCurrentPage");

            kanaleGrid.Children.Add(kanaleCarousel, 1, 2, 2, 3);

            kanaleGrid.Children.Add(new Image { Source = "rightarrow" }, 2, 3, 2, 3);

            gewildeGrid.Children.Add(kanaleGrid, 0, 2, 1, 2);

            SetContent(gewildeGrid);

            //===== MENU =====
            SetContextMenu(GetBaseContextMenu(null));
        }

        private CarouselControl CreatePagesCarousel(Type p_Type, string p_ItemSource, string p_SelectedItem)
        {
            CarouselControl control = new CarouselControl
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IndicatorStyle = _indicatorStyle,
                ItemTemplate = new DataTemplate(p_Type),
            };

            control.SetBinding(CarouselControl.ItemsSourceProperty, p_ItemSource);
            // TwoWay lets swiping the carousel change the view model's current page, and lets the
            // view model move the carousel.
            control.SetBinding(CarouselControl.SelectedItemProperty, p_SelectedItem, BindingMode.TwoWay);

            return control;
        }
    }
}
