/*
 * Android broadcast receiver that, for each matching broadcast, takes an optional server address
 * and GUID from the intent extras and then synchronously posts a connection check to that server.
 * The server counts as reachable only when the reply body is exactly OK. ConnectionStatusChanged
 * is raised only when that result differs from the previous one, so repeated identical results
 * produce no event.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Android.App;
using Android.Content;
using ObtaTia.Helper;

namespace ObtaTia.Helper
{
    [BroadcastReceiver(Enabled = true, Permission = SenderPermission)]
    [IntentFilter(new[] { "ru.miralor.SimedEQ" })]
    public class ServerReachableBroadcastReceiver : BroadcastReceiver
    {
        // Разрешение уровня signature (AndroidManifest.xml): отправлять могут только приложения того же ключа
        public const string SenderPermission = "ru.miralor.simedeq.permission.SERVER_REACHABLE";

        string ip = "192.168.0.1";
        bool isConnected = false;
        // The address and the previous result persist between broadcasts on this instance. The
        // previous result starts as false, so the first event can only report a change to
        // connected.
        bool oldConnectionValue = false;

        bool isQueryExecution = false;
        Guid guid;
        public event ConnectionHandler ConnectionStatusChanged;

        public override void OnReceive(Context context, Intent intent)
        {
            if (intent.HasExtra("ip"))
                ip = intent.GetStringExtra("ip");

            // A guid extra that is present but cannot be parsed overwrites guid with its default
            // value, because TryParse always assigns its out argument.
            if (intent.HasExtra("guid"))
                Guid.TryParse(intent.GetStringExtra("guid"), out guid);
            
            // Skips the check while a previous one is still marked as running.
            if(!isQueryExecution)
                CheckServerReachable();
        }

        void CheckServerReachable()
        {
            // задаем тип запроса
            isQueryExecution = true;
            string answer = null;
            try
            {
                var request = WebRequest.Create("http://" + ip + "/operator/checkconnection/") as HttpWebRequest;
                request.Method = "POST";
                // Runs on the thread that delivered the broadcast; each blocking request call
                // below can wait up to about 3.3 seconds.
                request.Timeout = 3300;
                var data = new TransportedData() { GUID = guid, };
                var transportedJson = data.ToJson();
                var bytes = Encoding.UTF8.GetBytes(transportedJson);
                request.ContentLength = bytes.Length;
                var stream = request.GetRequestStream();
                stream.Write(bytes, 0, bytes.Length);
                stream.Close();
                // считываем ответ
                using (var response = request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                    answer = reader.ReadToEnd();
            }
            catch (WebException)
            {
            }

            // A WebException leaves answer null, which counts as unreachable, just like any reply
            // other than OK.
            isConnected = false;

            // присваиваем ответ
            if (answer == "OK")
            {
                isConnected = true;
            }

            if (oldConnectionValue != isConnected)
            {
                ConnectionStatusChanged?.Invoke(this, isConnected, ip);
            }

            oldConnectionValue = isConnected;
            isQueryExecution = false;
        }

        public delegate void ConnectionHandler(object sender, Boolean isConnected, String serverIP);
    }
}
