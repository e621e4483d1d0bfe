// Замена сервера электронной очереди SiMed EQ: заглушка для проверки приложения, а не настоящий сервер.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using ObtaTia;
using ObtaTia.Helper;

namespace QueueServer
{
    /// <summary>
    /// Состояние талона
    /// </summary>
    public enum TicketState
    {
        Waiting,
        Called,
        Serving,
        Done,
        NotCome
    }

    /// <summary>
    /// Талон электронной очереди (снимок для чтения)
    /// </summary>
    public sealed class Ticket
    {
        public int ID { get; internal set; }
        public string Number { get; internal set; }
        public string Service { get; internal set; }
        public string Info { get; internal set; }
        public TicketState State { get; internal set; }
        // Окно, куда талон вызван или где обслуживается; у ожидающего после передачи — окно назначения
        public string Window { get; internal set; }
        // Результат посещения, 0 — нет
        public int ResultId { get; internal set; }

        // Порядок передачи: переданные раньше вызываются раньше
        internal long TransferOrder;

        internal Ticket Copy()
        {
            return (Ticket)MemberwiseClone();
        }
    }

    /// <summary>
    /// Сервер очереди: состояние в памяти, HTTP только на адресе обратной петли
    /// </summary>
    public sealed class Server : IDisposable
    {
        public const string EmptyQueue = "Очередь на обслуживание пуста.";

        // Путь запроса (в нижнем регистре, без завершающей косой черты) -> HTTP-метод приложения
        private static readonly Dictionary<string, string> Routes = new Dictionary<string, string>
        {
            { "/operator/checkconnection", "POST" },
            { "/operator/getclientscount", "POST" },
            { "/operator/getusers", "POST" },
            { "/operator/beginworkauth", "PUT" },
            { "/operator/getclient", "POST" },
            { "/operator/repeatcall", "PUT" },
            { "/operator/refuseclient", "PUT" },
            { "/operator/beginservice", "PUT" },
            { "/operator/getvisitresults", "POST" },
            { "/operator/endservice", "PUT" },
            { "/operator/getwindows", "POST" },
            { "/operator/transfer_client_to_window", "PUT" },
            { "/operator/endwork", "PUT" },
        };

        private readonly object sync = new object();
        private readonly object lifecycle = new object();
        private readonly TextWriter log;
        private readonly Guid guid;
        private readonly List<UserRecord> users;
        private readonly List<string> windows;
        private readonly List<IdNameData> results;
        private readonly List<Ticket> tickets = new List<Ticket>();
        private readonly Dictionary<string, string> workedBy = new Dictionary<string, string>();
        private long transferCounter;
        private WebApplication app;

        private sealed class UserRecord : UserData
        {
            public string Hash { get; set; }
        }

        private sealed class DataFile
        {
            public Guid Guid { get; set; }
            public List<UserRecord> Users { get; set; }
            public List<string> Windows { get; set; }
            public List<IdNameData> Results { get; set; }
            public List<Client> Tickets { get; set; }
        }

        /// <summary>
        /// Создаёт сервер с состоянием из JSON (Guid, Users, Windows, Results, Tickets)
        /// </summary>
        public Server(string dataJson, TextWriter log)
        {
            DataFile data = JsonConvert.DeserializeObject<DataFile>(dataJson);
            if (data == null)
                throw new ArgumentException("Пустые данные сервера очереди.");
            this.log = log ?? TextWriter.Null;
            guid = data.Guid;
            users = data.Users ?? new List<UserRecord>();
            windows = data.Windows ?? new List<string>();
            results = data.Results ?? new List<IdNameData>();
            foreach (Client c in data.Tickets ?? new List<Client>())
            {
                tickets.Add(new Ticket { ID = tickets.Count + 1, Number = c.Number, Service = c.Service, Info = c.Info, State = TicketState.Waiting });
            }
        }

        /// <summary>
        /// Снимок всех талонов в порядке ID
        /// </summary>
        public IReadOnlyList<Ticket> Tickets
        {
            get
            {
                lock (sync)
                {
                    return tickets.Select(t => t.Copy()).ToList();
                }
            }
        }

        /// <summary>
        /// Логин оператора, работающего в окне, или null
        /// </summary>
        public string WorkedBy(string window)
        {
            lock (sync)
            {
                string login;
                return window != null && workedBy.TryGetValue(window, out login) ? login : null;
            }
        }

        /// <summary>
        /// Допустим только http-префикс на 127.0.0.1 или localhost
        /// </summary>
        public static bool IsLoopbackPrefix(string prefix)
        {
            Uri uri;
            return prefix != null && Uri.TryCreate(prefix, UriKind.Absolute, out uri) && uri.Scheme == Uri.UriSchemeHttp
                && (uri.Host == "127.0.0.1" || string.Equals(uri.Host, "localhost", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Начинает обслуживать запросы на префиксе (например, http://127.0.0.1:5080/) на Kestrel
        /// </summary>
        public void Start(string prefix)
        {
            if (!IsLoopbackPrefix(prefix))
                throw new ArgumentException("Допустим только адрес 127.0.0.1 или localhost: " + prefix);
            lock (lifecycle)
            {
                if (app != null)
                    throw new InvalidOperationException("Сервер уже запущен.");
                var builder = WebApplication.CreateSlimBuilder();
                builder.Logging.ClearProviders();
                builder.WebHost.UseUrls(prefix);
                var started = builder.Build();
                started.Run(Handle);
                started.StartAsync().GetAwaiter().GetResult();
                app = started;
            }
        }

        /// <summary>
        /// Закрывает приём соединений; состояние сохраняется для нового Start
        /// </summary>
        public void Stop()
        {
            WebApplication stopped;
            lock (lifecycle)
            {
                stopped = app;
                app = null;
            }
            if (stopped == null)
                return;
            stopped.StopAsync().GetAwaiter().GetResult();
            stopped.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Ждёт остановки сервера (Ctrl+C или SIGTERM)
        /// </summary>
        public void WaitForShutdown()
        {
            app?.WaitForShutdown();
        }

        public void Dispose() => Stop();

        private async Task Handle(HttpContext context)
        {
            string body = await new StreamReader(context.Request.Body, Encoding.UTF8).ReadToEndAsync();
            string method = context.Request.Method;
            string path = context.Request.Path.Value.TrimEnd('/');
            int status;
            string answer = Answer(method, path.ToLowerInvariant(), body, out status);

            // Журнал пишется до ответа, чтобы клиент, получив ответ, уже видел строку журнала
            string shown = answer.Replace("\r", " ").Replace("\n", " ");
            if (shown.Length > 120)
                shown = shown.Substring(0, 120) + "...";
            WriteLog(method + " " + path + " -> " + (status == 200 ? "" : status + " ") + shown);

            context.Response.StatusCode = status;
            context.Response.ContentType = "text/plain; charset=utf-8";
            await context.Response.WriteAsync(answer);
        }

        private void WriteLog(string line)
        {
            lock (log)
            {
                log.WriteLine(line);
                log.Flush();
            }
        }

        private string Answer(string method, string path, string body, out int status)
        {
            string expected;
            if (!Routes.TryGetValue(path, out expected))
            {
                status = 404;
                return "Неизвестный запрос.";
            }
            if (method != expected)
            {
                status = 405;
                return "Метод запроса не поддерживается.";
            }
            TransportedData request;
            try
            {
                request = TransportedData.FromJson(body);
            }
            catch (Exception)
            {
                request = null;
            }
            if (request == null)
            {
                status = 400;
                return "Не удалось прочитать данные запроса.";
            }
            status = 200;
            lock (sync)
            {
                if (request.GUID != guid)
                    return "Неверный GUID приложения.";
                return Execute(path, request.Data);
            }
        }

        // Выполнение запроса над состоянием; вызывается под блокировкой
        private string Execute(string path, object data)
        {
            switch (path)
            {
                case "/operator/checkconnection":
                    return "OK";
                case "/operator/getusers":
                    return JsonConvert.SerializeObject(users.Select(u => new UserData { Login = u.Login, Name = u.Name }).ToList());
                case "/operator/getvisitresults":
                    return JsonConvert.SerializeObject(results);
                case "/operator/getwindows":
                    return JsonConvert.SerializeObject(windows);
                case "/operator/beginworkauth":
                    return BeginWork(data as IdentiDataAuth);
            }

            IdentiData id = data as IdentiData;
            if (id == null)
                return "Неверные данные запроса.";
            if (!windows.Contains(id.WindowNumber))
                return "Неизвестное окно.";
            string window = id.WindowNumber;
            switch (path)
            {
                case "/operator/getclientscount":
                    return JsonConvert.SerializeObject(new ClientsCountResponse { ClientsCount = tickets.Count(t => CanBeSent(t, window)) });
                case "/operator/getclient":
                    return GetClient(window);
                case "/operator/repeatcall":
                    return Find(id.TicketNumber, window, TicketState.Called) != null ? "OK" : "Талон не вызван в это окно.";
                case "/operator/refuseclient":
                    return Close(Find(id.TicketNumber, window, TicketState.Called, TicketState.Serving), TicketState.NotCome, 0);
                case "/operator/beginservice":
                    Ticket called = Find(id.TicketNumber, window, TicketState.Called, TicketState.Serving);
                    if (called == null)
                        return "Талон не вызван в это окно.";
                    called.State = TicketState.Serving;
                    return "OK";
                case "/operator/endservice":
                    if (id.Result_ID != 0 && !results.Any(r => r.ID == id.Result_ID.ToString()))
                        return "Неизвестный результат посещения.";
                    return Close(Find(id.TicketNumber, window, TicketState.Serving), TicketState.Done, id.Result_ID);
                case "/operator/transfer_client_to_window":
                    // WindowNumber здесь — окно назначения; талон ищется среди вызванных и обслуживаемых
                    Ticket moved = tickets.FirstOrDefault(t => t.Number == id.TicketNumber && t.State is TicketState.Called or TicketState.Serving);
                    if (moved == null)
                        return "Талон не найден среди вызванных.";
                    moved.State = TicketState.Waiting;
                    moved.Window = window;
                    moved.TransferOrder = ++transferCounter;
                    return "OK";
                case "/operator/endwork":
                    workedBy.Remove(window);
                    return "OK";
            }
            return "Неизвестный запрос.";
        }

        private string BeginWork(IdentiDataAuth auth)
        {
            if (auth == null)
                return "Неверные данные запроса.";
            UserRecord user = users.FirstOrDefault(u => u.Login == auth.Login);
            if (user == null || user.Hash != auth.Hash)
                return "Неверный логин или пароль.";
            if (!windows.Contains(auth.CabinetNumber))
                return "Неизвестное окно.";
            workedBy[auth.CabinetNumber] = user.Login;
            return "OK";
        }

        private string GetClient(string window)
        {
            if (!workedBy.ContainsKey(window))
                return "Окно не работает: оператор не начал работу.";
            Ticket ticket = tickets.FirstOrDefault(t => t.Window == window && (t.State == TicketState.Called || t.State == TicketState.Serving))
                ?? tickets.Where(t => CanBeSent(t, window))
                    .OrderBy(t => t.Window == null)     // сначала переданные в это окно
                    .ThenBy(t => t.TransferOrder)
                    .ThenBy(t => t.ID)
                    .FirstOrDefault();
            if (ticket == null)
                return EmptyQueue;
            if (ticket.State == TicketState.Waiting)
            {
                ticket.State = TicketState.Called;
                ticket.Window = window;
                ticket.TransferOrder = 0;
            }
            return new Client { Number = ticket.Number, ID = ticket.ID, Info = ticket.Info, Service = ticket.Service }.ToJson();
        }

        // Ожидающий талон, который можно отдать окну: не передан или передан именно в это окно
        private static bool CanBeSent(Ticket t, string window)
        {
            return t.State == TicketState.Waiting && (t.Window == null || t.Window == window);
        }

        private Ticket Find(string number, string window, params TicketState[] states)
        {
            return tickets.FirstOrDefault(t => t.Number == number && t.Window == window && states.Contains(t.State));
        }

        private static string Close(Ticket ticket, TicketState state, int resultId)
        {
            if (ticket == null)
                return "Талон не найден в этом окне.";
            ticket.State = state;
            ticket.ResultId = resultId;
            return "OK";
        }
    }
}
