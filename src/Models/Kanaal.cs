/*
 * Data holder with an ID, a name and a Xamarin.Forms Image; Preserve keeps all members through
 * linking.
 */
using Android.Runtime;
using Fenrito.TV.App.Models;
using Xamarin.Forms;

namespace Fenrito.TV.App.Models
{
    [Preserve(AllMembers = true)]
    public class Kanaal
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public Image Image { get; set; }
    }
}
