// Stand-in for XLabs (XLabs.Ioc and XLabs.Platform), which no registry serves: the resolver the app
// resolves the device through, and the device's display as the Android TV stand-in reports it.
using System;
using System.Collections.Generic;

namespace XLabs.Ioc
{
    public interface IResolver
    {
        T Resolve<T>() where T : class;
    }

    public static class Resolver
    {
        static IResolver _resolver;

        public static void SetResolver(IResolver resolver)
        {
            _resolver = resolver;
        }

        public static T Resolve<T>() where T : class
        {
            return _resolver.Resolve<T>();
        }
    }

    public class SimpleContainer : IResolver
    {
        readonly Dictionary<Type, Func<IResolver, object>> _registrations = new Dictionary<Type, Func<IResolver, object>>();

        public SimpleContainer Register<T>(Func<IResolver, T> create) where T : class
        {
            _registrations[typeof(T)] = create;
            return this;
        }

        public IResolver GetResolver()
        {
            return this;
        }

        public T Resolve<T>() where T : class
        {
            return _registrations.TryGetValue(typeof(T), out var create) ? (T)create(this) : null;
        }
    }
}

namespace XLabs.Platform.Device
{
    public interface IDisplay
    {
        double Xdpi { get; }
        double Ydpi { get; }
    }

    public interface IDevice
    {
        IDisplay Display { get; }
    }

    /// <summary>A 720p Android TV screen (tvdpi).</summary>
    public class AndroidDevice : IDevice, IDisplay
    {
        public static IDevice CurrentDevice { get; } = new AndroidDevice();

        public IDisplay Display
        {
            get { return this; }
        }

        public double Xdpi
        {
            get { return 213; }
        }

        public double Ydpi
        {
            get { return 213; }
        }
    }
}
