/*
 * Builds a centered login form whose button calls the view model's Login behind a spinner overlay,
 * then pops the page on success or shows an alert.
 */
using Fenrito.TV.App.Controls;
using Fenrito.TV.App.Helpers;
using Fenrito.TV.App.ViewModels;
using Xamarin.Forms;

namespace Fenrito.TV.App.Views
{
    public class LoginPage : BaseView<LoginPageViewModel>
    {
        Fenrito.TV.App.Controls.TVEntry _usernameEntry, _passwordEntry;

        public LoginPage()
        {
            IsToolbarVisible = false;

            InitializeComponent();
        }

        protected override async void InitializeComponent()
        {
            #region Login form

            SetContent(new Grid {
                RowDefinitions = new RowDefinitionCollection {
                    new RowDefinition { Height = new GridLength(0.2, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(0.6, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(0.2, GridUnitType.Star) }
                },
                ColumnDefinitions = new ColumnDefinitionCollection {
                    new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.6, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) }
                },
                Children = {
                    {
                        new Grid {
                            VerticalOptions = LayoutOptions.Center,
                            ColumnDefinitions = new ColumnDefinitionCollection {
                                new ColumnDefinition { Width = new GridLength(0.4, GridUnitType.Star) },
                                new ColumnDefinition { Width = new GridLength(0.6, GridUnitType.Star) }
                            },
                            RowDefinitions = new RowDefinitionCollection {
                                new RowDefinition { Height = GridLength.Auto },
                                new RowDefinition { Height = GridLength.Auto },
                                new RowDefinition { Height = GridLength.Auto },
                            },
                            Children = {
                                // Fenrito icon image
                                {
                                    new TVImage (this)
                                    {
                                        Source = "tvIcon"
                                    },
                                    0, 1, 0, 3
                                },

                                {
                                    new RoundedBoxView {
                                        HasBorder = true,
                                        Color = Color.White
                                    },
                                    1, 2, 0, 1
                                },

                                // the "E-pos" field
                                {
                                    new Grid {
                                        Padding = new Thickness(1, 2, 8, 2),

                                        Children = {
                                            {
                                                (_usernameEntry = new TVEntry {
                                                    Placeholder = "E-pos",
                                                    Keyboard = Keyboard.Email
                                                }),
                                                0, 1, 0, 1
                                            }
                                        },
                                    },
                                    1, 2, 0, 1
                                },

                                {
                                    new RoundedBoxView {
                                        HasBorder = true,
                                        Color = Color.White
                                    },
                                    1, 2, 1, 2
                                },

                                // the "Wagwoord" field
                                {
                                    new Grid {
                                        Padding = new Thickness(1, 2, 8, 2),

                                        Children = {
                                            {
                                                (_passwordEntry = new TVEntry {
                                                    Placeholder = "Wagwoord",
                                                    IsPassword = true,
                                                    Keyboard = Keyboard.Default
                                                }),
                                                0, 1, 0, 1
                                            }
                                        }

                                    },
                                    1, 2, 1, 2
                                },

                                // Login button
                                {
                                    new TVButton {
                                        Text = "LAAT WAAI",
                                        BackgroundColor = TVColor.FenritoYellow.ToFormsColor(),
                                        Command = new Command(async () =>
                                        {
                                            // Enable the login indicator
                                            IsContextMenuVisible = true;

                                            var success = await ViewModel.Login(_usernameEntry.Text, _passwordEntry.Text);

                                            if (success)
                                                await App.Navigation.PopAsync();
                                            else
                                                await DisplayAlert("Verifikasie", "Agge nee. Probeer weer!", "OK");

                                            IsContextMenuVisible = false;
                                        })
                                    },
                                    1, 2, 2, 3
                                }
                            }
                        },
                        1, 2, 1, 2
                    }
                }
            });

            #endregion

            #region Context menu

            SetContextMenu(new Grid
                {
                    Children = {
                        {
                            new BoxView {
                                Color = Color.FromRgba(0, 0, 0, 0.9),
                                GestureRecognizers = {
                                    new TapGestureRecognizer {
                                        Command = new Command(() => {})
                                    }
                                }
                            },
                            0, 1, 0, 1
                        },

                        {
                            new TVActivityIndicator {
                                IsEnabled = true,
                                IsVisible = true,
                                IsRunning = true,
                                Color = Color.White,
                                HorizontalOptions = LayoutOptions.Center,
                                VerticalOptions = LayoutOptions.Center
                            },
                            0, 1, 0, 1
                        }
                    }
                }
            );

            #endregion
        }
    }
}
