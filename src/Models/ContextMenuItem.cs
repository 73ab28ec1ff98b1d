/*
 * Pairs an image control with a label control; Preserve keeps every member through linking.
 */
using Android.Runtime;
using Fenrito.TV.App.Controls;

namespace Fenrito.TV.App.Models
{
    [Preserve(AllMembers = true)]
    public class ContextMenuItem
    {
        public TVImage Image { get; set; }

        public TVLabel Label { get; set; }
    }
}
