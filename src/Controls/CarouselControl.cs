/*
 * Turns a bindable ItemsSource into a one-item-at-a-time display. One view is made from
 * ItemTemplate and reused: only its BindingContext moves to SelectedItem, and a row of dots below
 * it marks the position. A change to ItemsSource, a binding to SelectedItem or a swipe through
 * Move all end in ShowSelectedItem, which updates both the view and the dots.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Fenrito.TV.App.Controls
{
    /// <summary>
    /// Shows one page of ItemsSource at a time, the ItemTemplate's view bound to SelectedItem, with a
    /// dot a page underneath; a swipe left shows the next page, a swipe right the previous one.
    /// </summary>
    public class CarouselControl : ContentView
    {
        public enum IndicatorStyleEnum
        {
            None,
            Dots
        }

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselControl), null,
            propertyChanged: (bindable, oldValue, newValue) => ((CarouselControl)bindable).ItemsSourceChanged());

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(
            nameof(SelectedItem), typeof(object), typeof(CarouselControl), null, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((CarouselControl)bindable).ShowSelectedItem());

        readonly Grid _layout;
        readonly TVLabel _dots;
        View _itemView;

        public CarouselControl()
        {
            _dots = new TVLabel { HorizontalTextAlignment = TextAlignment.Center };

            _layout = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            _layout.Children.Add(_dots, 0, 1, 1, 2);
            Content = _layout;

            var swipe = new SwipeGestureRecognizer { Direction = SwipeDirection.Left | SwipeDirection.Right };
            swipe.Swiped += (sender, e) => Move(e.Direction == SwipeDirection.Left ? 1 : -1);
            GestureRecognizers.Add(swipe);
        }

        public IndicatorStyleEnum IndicatorStyle { get; set; }

        public DataTemplate ItemTemplate { get; set; }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        List<object> Items
        {
            get { return ItemsSource == null ? new List<object>() : ItemsSource.Cast<object>().ToList(); }
        }

        void ItemsSourceChanged()
        {
            var items = Items;
            // When the old selection is not in the new list, it falls back to the first item, or
            // to null for an empty list. Setting SelectedItem here can already run
            // ShowSelectedItem, which the call below then repeats.
            if (!items.Contains(SelectedItem))
                SelectedItem = items.FirstOrDefault();

            ShowSelectedItem();
        }

        void Move(int p_Step)
        {
            var items = Items;
            // IndexOf gives -1 for a selection that is missing. A left swipe (+1) then picks item
            // 0, while a right swipe gives -2 and is ignored. At the ends a move is also ignored:
            // on the last of 3 items, 2+1=3 fails the bound.
            var index = items.IndexOf(SelectedItem) + p_Step;

            if (index >= 0 && index < items.Count)
                SelectedItem = items[index];
        }

        void ShowSelectedItem()
        {
            // The view is built once, on the first show that has a template, and inserted into row
            // 0 above the dots. A template assigned after that is never used.
            if (_itemView == null && ItemTemplate != null)
            {
                _itemView = (View)ItemTemplate.CreateContent();
                _layout.Children.Insert(0, _itemView);
            }

            if (_itemView != null)
                _itemView.BindingContext = SelectedItem;

            _dots.IsVisible = IndicatorStyle == IndicatorStyleEnum.Dots;
            // Items is rebuilt from ItemsSource on every read. The dot test uses reference
            // equality, while Contains above uses Equals. With 3 items and the second one
            // selected, the text is "○ ● ○".
            _dots.Text = string.Join(" ", Items.Select(item => item == SelectedItem ? "●" : "○"));
        }
    }
}
