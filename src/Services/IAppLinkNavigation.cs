/*
 * Declares two parameterless, void navigation actions for implementers to provide.
 */
using Fenrito.TV.App.Views;

namespace Fenrito.TV.App.Services
{
    public interface IAppLinkNavigation
    {
        void OpenFenritoMobile();
        void OpenKletsMobile();
    }
}
