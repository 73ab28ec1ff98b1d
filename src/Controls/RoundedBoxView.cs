/*
 * A BoxView carrying a HasBorder flag; this class draws nothing with it.
 */
using Xamarin.Forms;

namespace Fenrito.TV.App.Controls
{
    public class RoundedBoxView : BoxView
    {
        public bool HasBorder { get; set; }
    }
}
