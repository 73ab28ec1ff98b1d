using Fenrito.TV.App.Views;
using Xamarin.Forms;

namespace Fenrito.TV.App.Controls
{
    /// <summary>
    /// An image that its page releases in BaseView.Dispose.
    /// </summary>
    public class TVImage : Image
    {
        public TVImage(BaseView p_Page)
        {
            p_Page.ImageRegister.Add(this);
        }
    }
}
