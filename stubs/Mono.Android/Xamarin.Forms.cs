// Стенд-ин пакетов Xamarin.Forms (Forms.Init, Device) и Plugin.Connectivity.
// Состояние сети одно на устройство и переключается хостом.
using System;
using Android.Content;
using Android.Host;
using Android.OS;

namespace Xamarin.Forms
{
    public static class Forms
    {
        /// <summary>
        /// This does nothing in the stub. In Xamarin.Forms, this call initializes the framework
        /// before pages or Device services are used.
        /// </summary>
        public static void Init(Context activity, Bundle bundle)
        {
        }
    }

    public static class Device
    {
        public static void BeginInvokeOnMainThread(Action action)
        {
            AndroidHost.Current?.Post(action);
        }
    }
}

namespace Plugin.Connectivity.Abstractions
{
    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }

    public interface IConnectivity
    {
        bool IsConnected { get; }

        event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
    }
}

namespace Plugin.Connectivity
{
    using Plugin.Connectivity.Abstractions;

    public static class CrossConnectivity
    {
        public static IConnectivity Current => AndroidHost.Current?.Connectivity;
    }

    internal sealed class DeviceConnectivity : IConnectivity
    {
        public bool IsConnected { get; set; } = true;

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        internal void Raise()
        {
            ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = IsConnected });
        }
    }
}
