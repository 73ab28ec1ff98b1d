/*
 * Base for view models that gives them a Setup/Teardown pair, a Ready event, and two property
 * setters that skip unchanged values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using XLabs.Ioc;

namespace Fenrito.TV.App.ViewModels
{
    public abstract class BaseViewModel : IViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Raises Ready at once; an override that skips base.Setup raises nothing unless it calls
        /// RaiseReady.
        /// </summary>
        public virtual void Setup()
        {
            RaiseReady();
        }

        public virtual void Teardown()
        {
        }

        public event System.EventHandler Ready;

        protected void RaiseReady()
        {
            if (Ready != null)
                Ready(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Order on a real change: onChanging with the new value, PropertyChanging, store,
        /// onChanged, PropertyChanged; for example, setting a field from 3 to 3 returns before any
        /// of these.
        /// </summary>
        protected void SetProperty<U>(
            ref U backingStore, U value,
            string propertyName,
            System.Action onChanged = null,
            System.Action<U> onChanging = null)
        {

            if (System.Collections.Generic.EqualityComparer<U>.Default.Equals(backingStore, value))
                return;

            if (onChanging != null)
                onChanging(value);

            OnPropertyChanging(propertyName);

            backingStore = value;

            if (onChanged != null)
                onChanged();

            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Lighter setter: no callbacks and no PropertyChanging; the property name defaults to the
        /// calling member's name.
        /// </summary>
        protected void SetObservableProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;

            field = value;
            OnPropertyChanged(propertyName);
        }

        public event Xamarin.Forms.PropertyChangingEventHandler PropertyChanging;

        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public, so a property change can be announced without going through a setter.
        /// </summary>
        public void OnPropertyChanging(string propertyName)
        {
            if (PropertyChanging == null)
                return;

            PropertyChanging(this, new Xamarin.Forms.PropertyChangingEventArgs(propertyName));
        }

        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged == null)
                return;

            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
