using Xamarin.Forms;

namespace Fenrito.TV.App.Controls
{
    /// <summary>
    /// A label in white unless its colour is set, for the black pages.
    /// </summary>
    public class TVLabel : Label
    {
        public TVLabel()
        {
            TextColor = Color.White;
        }

        public bool IsBold
        {
            get { return FontAttributes == FontAttributes.Bold; }
            set { FontAttributes = value ? FontAttributes.Bold : FontAttributes.None; }
        }
    }
}
