/*
 * View models raise property-change notifications and expose setup and teardown hooks.
 */
using Fenrito.TV.App.Services;
using System.ComponentModel;

namespace Fenrito.TV.App.ViewModels
{
    public interface IViewModel : INotifyPropertyChanged
    {
        void Setup();
        void Teardown();
    }
}
