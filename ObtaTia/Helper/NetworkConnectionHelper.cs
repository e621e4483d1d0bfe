/*
 * Two static connectivity checks. hasConnection asks the Connectivity plugin's shared instance and
 * ignores its context, while IsOnline asks Android's ConnectivityManager for an active, connected
 * network.
 */
using Android.Content;
using Android.Net;
using Plugin.Connectivity;

namespace ObtaTia.Helper
{
    public class NetworkConnectionHelper
    {
        public static bool hasConnection(Context context)
        {
            return CrossConnectivity.Current.IsConnected;
        }

        public static bool IsOnline(Context context)
        {
            var connectivityManager = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
            var activeConnection = connectivityManager.ActiveNetworkInfo;
            // When there is no active network, the null check makes the result false instead of
            // throwing.
            return (activeConnection != null) && activeConnection.IsConnected;
        }
    }
}
