/*
 * Polls the server every five seconds for the number of clients waiting at one window and
 * republishes each result with a timestamp. One process-wide instance is created lazily by
 * getInstance or UpdateSettings. Start schedules a nested Java TimerTask on a new Timer; that task
 * posts the GUID and window number to the configured address and raises its own event, which the
 * outer tracker relays after storing the count. A count of -1 means unknown: it is set on
 * creation, on any settings change, on Stop, and whenever a request or parse fails.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Java.Lang;
using Java.Util;
using Console = System.Console;
using DateTime = System.DateTime;
using Math = System.Math;

namespace ObtaTia.Helper
{
    public class QueueTracker
    {
        /// <summary>
        /// Singleton storage, created once and kept for the life of the process, even after Stop.
        /// </summary>
        private static QueueTracker _instance;
        public event ClientsCountChangedHandler OnClientsCountChanged;

        private string guid;
        private string ip;
        private string windowNumber;

        private Timer javaTimer;
        /// <summary>
        /// The currently scheduled task. It is replaced on each Start and kept after Stop so that
        /// its handler can be detached.
        /// </summary>
        private QueueTimerTask task;

        private int clientsCount;

        private bool isStarted;
        public bool IsStarted {
            get
            {
                return isStarted;
            }
        }

        /// <summary>
        /// Polling period in seconds; Start multiplies it by 1000 for the timer.
        /// </summary>
        const int QUERY_INTERVAL = 5;

        public string GUID
        {
            get
            {
                return guid;
            }
            set
            {
                // Changing a setting resets the count to unknown and pushes all three values to an
                // existing task, so its next request uses them. Assigning the same value does
                // nothing.
                if (guid != value)
                {
                    guid = value;
                    ClientsCount = -1;
                    if (task != null)
                        task.setSettings(guid, WindowNumber, Ip);
                }

            }
        }

        public string WindowNumber
        {
            get
            {
                return windowNumber;
            }
            set
            {
                if (windowNumber != value)
                {
                    windowNumber = value;
                    ClientsCount = -1;
                    if (task != null)
                        task.setSettings(guid, WindowNumber, Ip);
                }
            }
        }

        public int ClientsCount
        {
            get
            {
                return clientsCount;
            }
            set
            {
                clientsCount = value;
            }
        }

        public string Ip
        {
            get
            {
                return ip;
            }
            set
            {
                if (ip != value)
                {
                    ip = value;
                    ClientsCount = -1;
                    if (task != null)
                        task.setSettings(guid, WindowNumber, Ip);
                }
            }
        }

        /// <summary>
        /// The arguments are used only on first creation; later calls return the existing instance
        /// unchanged, which is why UpdateSettings exists.
        /// </summary>
        public static QueueTracker getInstance(string GUID, string windowNumber, string ip)
        {
            if (_instance == null)
            {
                _instance = new QueueTracker(GUID, windowNumber, ip);
            }
            return _instance;
        }

        public static void UpdateSettings(string GUID, string windowNumber, string ip)
        {
            if (_instance == null)
            {
                _instance = new QueueTracker(GUID, windowNumber, ip);
                return;
            }
            // Writes the backing fields directly, skipping the property setters, then resets the
            // count and pushes the new values to the task itself.
            _instance.guid = GUID;
            _instance.windowNumber = windowNumber;
            _instance.ip = ip;
            _instance.ClientsCount = -1;
            if (_instance.task != null)
                _instance.task.setSettings(_instance.GUID, _instance.WindowNumber, _instance.Ip);

        }

        private QueueTracker(string GUID, string windowNumber, string ip)
        {
            // Assigns through the setters; task is still null here, so only the fields and the
            // count change.
            this.Ip = ip;
            this.WindowNumber = windowNumber;
            this.GUID = GUID;
            clientsCount = -1;
            OnClientsCountChanged?.Invoke(clientsCount, DateTime.Now);
        }

        public void Start()
        {
            // A second Start while running is ignored, so only one timer polls between a Start and
            // the next Stop.
            if (IsStarted) // трекер был запущен ранее
            {
                Console.WriteLine("Трекер очереди уже запущен");
                return;
            }
            isStarted = true;
            javaTimer = new Timer();
            // Detaches the previous task's handler so that a stale task cannot keep updating this
            // tracker.
            if (task != null)
                task.OnClientsCountChanged -= Task_OnClientsCountChanged;
            task = new QueueTimerTask();
            task.OnClientsCountChanged += Task_OnClientsCountChanged;
            task.setSettings(GUID, WindowNumber, Ip);
            // The first run comes after one second, then every QUERY_INTERVAL seconds measured
            // from the previous run. Run is called on the Timer's own background thread.
            javaTimer.Schedule(task, 1000, QUERY_INTERVAL * 1000);
            Console.WriteLine("Запущен трекер очереди");
        }

        public void Stop()
        {
            // Subscribers are told the count is unknown before polling stops.
            isStarted = false;
            clientsCount = -1;
            OnClientsCountChanged?.Invoke(clientsCount, DateTime.Now);

            if (task != null)
            {
                task.OnClientsCountChanged -= Task_OnClientsCountChanged;
            }

            if (javaTimer != null)
            {
                // Cancel ends future runs and Purge removes cancelled tasks from the timer's
                // queue. The next Start creates a new Timer, because a cancelled Java Timer cannot
                // schedule again.
                javaTimer.Cancel();
                javaTimer.Purge();
            }
            else if(task != null)
            {
                task.Cancel();
                task.Dispose();
            }
            Console.WriteLine("Трекер очереди остановлен");
        }

        /// <summary>
        /// Runs for every poll result, including -1 failures, so subscribers hear about each poll
        /// even when the count has not changed.
        /// </summary>
        private void Task_OnClientsCountChanged(int clientsCount)
        {
            ClientsCount = clientsCount;
            OnClientsCountChanged?.Invoke(clientsCount, DateTime.Now);
        }

        /// <summary>
        /// Does nothing when no instance has ever been created.
        /// </summary>
        internal static void StopTracking()
        {
            if (_instance != null)
                _instance.Stop();
        }

        /// <summary>
        /// Java TimerTask that sends one HTTP request per timer tick, using the values last pushed
        /// through setSettings.
        /// </summary>
        class QueueTimerTask : TimerTask
        {
            public event ClientsCountChangedHandler OnClientsCountChanged;
            string ip;
            string windowNumber;
            public string GUID { get; private set; }

            /// <summary>
            /// startClientsCountUpdater is async void, so Run returns at its first await and the
            /// timer does not wait for the reply; the reply's five-second timeout equals the
            /// polling period.
            /// </summary>
            public override void Run()
            {
                startClientsCountUpdater();
            }
            public void setSettings(string GUID, string windowNumber, string ip)
            {
                this.ip = ip;
                this.windowNumber = windowNumber;
                this.GUID = GUID;
            }

            private async void startClientsCountUpdater()
            {
                try
                {
                    // Without an address, no request is made and no event is raised, so the count
                    // keeps its previous value.
                    if (string.IsNullOrWhiteSpace(ip))
                        return;
                    var webRequest = WebRequest.Create("http://" + ip + "/operator/getClientsCount/");
                    webRequest.Method = "POST";
                    webRequest.Timeout = 5000;
                    // new Guid throws for a null or malformed GUID, and the general catch below
                    // turns that into a -1 result.
                    var data = new TransportedData() { GUID = new Guid(GUID), Data = new IdentiData() { WindowNumber = windowNumber } };
                    var transportedJson = data.ToJson();
                    var bytes = Encoding.UTF8.GetBytes(transportedJson);
                    // ContentLength must be set to the UTF-8 byte count before the request stream
                    // is opened.
                    webRequest.ContentLength = bytes.Length;
                    using (var stream = await webRequest.GetRequestStreamAsync())
                        stream.Write(bytes, 0, bytes.Length);
                    string answer;
                    using (var response = await webRequest.GetResponseAsync())
                    using (var reader = new StreamReader(response.GetResponseStream()))
                        answer = reader.ReadToEnd();

                    // A parse failure comes back as a ClientsCount of -1 rather than as an
                    // exception.
                    var clientsCountResponse = ClientsCountResponse.FromJson(answer);
                    OnClientsCountChanged?.Invoke(clientsCountResponse.ClientsCount);
                }
                catch (WebException)
                {
                    // Timeouts, refused connections and HTTP error statuses arrive here as
                    // WebException and are reported as -1.
                    Console.WriteLine("Веб ошибка при запросе размера очереди");
                    OnClientsCountChanged?.Invoke(-1);
                }
                catch (System.Exception)
                {
                    Console.WriteLine("Ошибка при запросе размера очереди");
                    OnClientsCountChanged?.Invoke(-1);
                }
            }

            public delegate void ClientsCountChangedHandler(int clientsCount);
        }

        /// <summary>
        /// The outer event signature adds the time the result was relayed, read from the local
        /// clock.
        /// </summary>
        public delegate void ClientsCountChangedHandler(int clientsCount, DateTime dateLastUpdate);
    }
}
