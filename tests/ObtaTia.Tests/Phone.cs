// Помощник тестов: приложение в хосте стенд-ина Android против замены сервера очереди на 127.0.0.1.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Android.Host;
using Android.Widget;
using QueueServer;
using Xunit;

// Хост, папка данных (HOME) и трекер очереди одни на процесс, как на телефоне: тесты идут по одному
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObtaTia.Tests
{
    /// <summary>
    /// Each instance starts its own queue server and app in a fresh temp folder. Instances must not
    /// overlap, because they all bind the one port in Ip.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        /// <summary>
        /// Every server started here checks this GUID. A request carrying another GUID gets an
        /// error text instead of data.
        /// </summary>
        public const string Guid = "009bac39-d16d-4473-a0dc-7f8e73c9370d";

        // Пароль ivanova: 1111
        public const string Data = @"{""Guid"":""" + Guid + @""",
            ""Users"":[{""Login"":""ivanova"",""Name"":""Иванова Мария"",""Hash"":""QMe9IQ0F2+oZQCuVLdQW5IdFCVU=""}],
            ""Windows"":[""1"",""2""],
            ""Results"":[{""ID"":""1"",""Name"":""Услуга оказана""},{""ID"":""2"",""Name"":""Направлен к врачу""}],
            ""Tickets"":[{""Number"":""А001"",""Service"":""Справки"",""Info"":""Первичный""},{""Number"":""А002"",""Service"":""Анализы"",""Info"":""Кровь""}]}";

        // Один порт на процесс: трекер очереди, один на процесс, всегда смотрит на сервер текущего теста
        public static readonly string Ip = "127.0.0.1:" + FreePort();

        // Секунды опроса из настроек, как у оператора: вход ждёт ответа Seconds с, прочие запросы 2 * Seconds с.
        // Сервер в том же процессе делит с приложением пул потоков, и первый вход порой ждёт его около секунды
        public const int Seconds = 3;

        public readonly AndroidHost Host;
        public readonly Server Server;
        /// <summary>
        /// A new folder per Phone keeps one test's settings and data away from the next test.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "obtatia-" + System.Guid.NewGuid().ToString("N"));

        /// <param name="settings">Элементы файла настроек, записанного до запуска; null: настроек нет (первый запуск).</param>
        public Phone(string settings = "", string data = Data)
        {
            Directory.CreateDirectory(Path.Combine(folder, "Documents"));
            if (settings != null)
                File.WriteAllText(SettingsFile, "<Settings><ip>" + Ip + "</ip><NumberWindow>1</NumberWindow><Seconds>" + Seconds + "</Seconds>" + settings + "</Settings>");
            Server = new Server(data, TextWriter.Null);
            Server.Start("http://" + Ip + "/");
            Host = AndroidHost.Launch(typeof(MainActivity).Assembly, folder);
        }

        public string SettingsFile => Path.Combine(folder, "Documents", "SettingsApp31.xml");

        /// <summary>
        /// Null when the view is absent or is not a TextView.
        /// </summary>
        public string Text(string id) => (Host.Find(id) as TextView)?.Text;

        public bool Shown(string id) => Host.Find(id) != null;

        public bool Logged(string line) => Host.Log.Contains(line);

        /// <summary>
        /// Throws unless the server data holds exactly one ticket with this number.
        /// </summary>
        public Ticket Ticket(string number) => Server.Tickets.Single(t => t.Number == number);

        /// <summary>
        /// Polls every 50 ms for up to seconds (default 15). On timeout it fails with the screen
        /// and the last 30 log lines, leaving out lines that start with "00:".
        /// </summary>
        public void Until(Func<bool> condition, string what, double seconds = 15)
        {
            for (var watch = Stopwatch.StartNew(); watch.Elapsed.TotalSeconds < seconds; Thread.Sleep(50))
                if (condition())
                    return;
            Assert.Fail("не дождались: " + what + "\n" + Host.Screen() + string.Join("\n", Host.Log.Where(l => !l.StartsWith("00:")).TakeLast(30)));
        }

        /// <summary>Меню, llStart, первый пользователь, пароль в диалоге, button1.</summary>
        public void LogIn(string password = "1111")
        {
            Host.Back();
            Host.Tap("llStart");
            Until(() => Shown("listViewCustom"), "список пользователей");
            // Index 0 is the first user, ivanova in Data and NoTickets.
            Host.Item("listViewCustom", 0);
            Host.Tap("ButtonUsers");
            Host.Type("edittextpasswordLogIn", password);
            Host.Tap("button1");
        }

        /// <summary>Настройки сохранены как есть: трекер очереди, один на процесс, смотрит на этот сервер и окно.</summary>
        public void RepointTracker()
        {
            Host.Back();
            Host.Tap("llSettings");
            Host.Tap("buttonset");
            Host.Tap("ButtonBack");
        }

        /// <summary>Вход и ожидание талона на экране Number_Call.</summary>
        public void LogInAndGetTicket()
        {
            LogIn();
            Until(() => Shown("numberValueTextView"), "талон на экране");
        }

        /// <summary>Вход, талон, начало приёма и ожидание кнопок приёма (через 3 с).</summary>
        public void BeginService()
        {
            LogInAndGetTicket();
            Host.Tap("start");
            Until(() => Shown("llPatientProcessingButtons"), "кнопки приёма");
        }

        public void Dispose()
        {
            // The app is shut down before the server it talks to.
            Host.Dispose();
            Server.Dispose();
            try
            {
                // A folder still in use is left behind rather than failing the test.
                Directory.Delete(folder, true);
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// Port 0 lets the system pick a free loopback port. The listener is stopped so
        /// Server.Start can bind that port.
        /// </summary>
        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
