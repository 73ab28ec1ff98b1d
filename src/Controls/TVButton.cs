/*
 * A Button subtype that adds no members or behaviour here.
 */
using Xamarin.Forms;

namespace Fenrito.TV.App.Controls
{
    public class TVButton : Button
    {
    }
}
