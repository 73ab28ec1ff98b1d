/*
 * Supplies a home screen with three separate carousels, each a fixed list of four
 * CarouselViewModel items titled 1 to 4 that share one image and differ only in background colour.
 * Each list property is paired with a current-item property. Assigning a list through its setter
 * also moves the current item to that list's first element, so the pair stays in step. Change
 * reporting goes through the base class's SetObservableProperty.
 */
using System.Collections.Generic;
using System.Linq;
using Fenrito.TV.App.ViewModels;
using Fenrito.TV.App.Models;
using Xamarin.Forms;


namespace Fenrito.TV.App.Controls
{
    public class HomeViewModel
        : BaseViewModel
    {

        public HomeViewModel()
        {
            // The list is assigned through the Pages setter rather than the field, so CurrentPage
            // is already set to the first item before the explicit First() call below sets it
            // again.
            Pages = new List<CarouselViewModel>
            {
                new CarouselViewModel
                {
                    Title = "1",
                    Background = Color.Silver,
                    ImageSource = "icon.png"
                },
                new CarouselViewModel
                {
                    Title = "2",
                    Background = Color.Red,
                    ImageSource = "icon.png"
                },
                new CarouselViewModel
                {
                    Title = "3",
                    Background = Color.Blue,
                    ImageSource = "icon.png"
                },
                new CarouselViewModel
                {
                    Title = "4",
                    Background = Color.Yellow,
                    ImageSource = "icon.png"
                }
            };
            // First() would throw on an empty list, but the list above always has four items.
            CurrentPage = Pages.First();

            Pages1 = new List<CarouselViewModel>
            {
                new CarouselViewModel
                {
                    Title = "1",
                    Background = Color.Green,
                    ImageSource = "icon.png"
                },
                new CarouselViewModel
                {
                    Title = "2",
                    Background = Color.Teal,
                    ImageSource = "icon.png"
                },
                new CarouselViewModel
                {
                    Title = "3",
                    Background = Color.Purple,
                    ImageSource = "icon.png"
                },
                new CarouselViewModel
                {
                    Title = "4",
                    Background = Color.Pink,
                    ImageSource = "icon.png"
                }
            };
            CurrentPage1 = Pages1.First();

            Pages2 = new List<CarouselViewModel>
            {
                new CarouselViewModel
                {
                    Title = "1",
                    Background = Color.Navy,
                    ImageSource = "icon.png"
                },
                new CarouselViewModel
                {
                    Title = "2",
                    Background = Color.Maroon,
                    ImageSource = "icon.png"
                },
                new CarouselViewModel
                {
                    Title = "3",
                    Background = Color.Lime,
                    ImageSource = "icon.png"
                },
                new CarouselViewModel
                {
                    Title = "4",
                    Background = Color.Fuchsia,
                    ImageSource = "icon.png"
                }
            };
            CurrentPage2 = Pages2.First();
        }


        #region Properties Page 1

        IEnumerable<CarouselViewModel> _pages;
        /// <summary>
        /// Setting a new sequence resets CurrentPage to its first element, or to null if the
        /// sequence is empty. A null sequence makes FirstOrDefault throw ArgumentNullException.
        /// </summary>
        public IEnumerable<CarouselViewModel> Pages
        {
            get { return _pages; }
            set
            {
                // The value must be stored first, because the next line reads the new sequence
                // back through the getter.
                SetObservableProperty(ref _pages, value);

                CurrentPage = Pages.FirstOrDefault();
            }
        }

        CarouselViewModel _currentPage;
        /// <summary>
        /// Holds the selected item of Pages. Nothing here checks that the value actually belongs to
        /// Pages.
        /// </summary>
        public CarouselViewModel CurrentPage
        { 
            get { return _currentPage; }
            set 
            { 
                SetObservableProperty(ref _currentPage, value); 
            }
        }

        #endregion

        #region Properties Page 2

        IEnumerable<CarouselViewModel> _pages1;
        /// <summary>
        /// Uses the same pattern as Pages: assigning a sequence resets CurrentPage1 to its first
        /// element, or to null if it is empty.
        /// </summary>
        public IEnumerable<CarouselViewModel> Pages1
        {
            get { return _pages1; }
            set
            {
                SetObservableProperty(ref _pages1, value);

                CurrentPage1 = Pages1.FirstOrDefault();
            }
        }

        CarouselViewModel _currentPage1;
        public CarouselViewModel CurrentPage1
        {
            get { return _currentPage1; }
            set
            {
                SetObservableProperty(ref _currentPage1, value);
            }
        }

        #endregion

        #region Properties Page 3

        IEnumerable<CarouselViewModel> _pages2;
        /// <summary>
        /// Uses the same pattern as Pages: assigning a sequence resets CurrentPage2 to its first
        /// element, or to null if it is empty.
        /// </summary>
        public IEnumerable<CarouselViewModel> Pages2
        {
            get { return _pages2; }
            set
            {
                SetObservableProperty(ref _pages2, value);

                CurrentPage2 = Pages2.FirstOrDefault();
            }
        }

        CarouselViewModel _currentPage2;
        public CarouselViewModel CurrentPage2
        {
            get { return _currentPage2; }
            set
            {
                SetObservableProperty(ref _currentPage2, value);
            }
        }

        #endregion
    }

    /// <summary>
    /// A single carousel item. Its properties are plain auto-properties that raise no change
    /// notification of their own, so this class does not announce values changed after creation.
    /// HomeViewModel sets them only in object initializers.
    /// </summary>
    public class CarouselViewModel: BaseViewModel, ITabProvider
    {
        public CarouselViewModel()
        {
        }

        public string Title { get; set; }
        public Color Background { get; set; }
        public string ImageSource { get; set; }
    }
}
