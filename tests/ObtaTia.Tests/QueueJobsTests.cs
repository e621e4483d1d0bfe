/*
 * Runs operator jobs end to end against the in-process queue server and checks both the screen and
 * the ticket state on the server. Many tests start with Phone.LogIn, LogInAndGetTicket or
 * BeginService, so their taps assume the screen those helpers leave. Results of background
 * requests are polled with Until. Stopping and restarting the server on Phone.Ip simulates losing
 * the connection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using QueueServer;
using Xunit;

namespace ObtaTia.Tests
{
    public class QueueJobsTests
    {
        /// <summary>
        /// Has the same user and windows as Phone.Data but no results and no tickets, so after
        /// log-in the operator stays on the waiting screen. RulesTests reuses it.
        /// </summary>
        public const string NoTickets = @"{""Guid"":""" + Phone.Guid + @""",
            ""Users"":[{""Login"":""ivanova"",""Name"":""Иванова Мария"",""Hash"":""QMe9IQ0F2+oZQCuVLdQW5IdFCVU=""}],
            ""Windows"":[""1"",""2""],""Results"":[],""Tickets"":[]}";

        /// <summary>
        /// Checks the connection three times in a row. The saved fields give ПОДКЛЮЧЕНО and a
        /// foreign guid gives НЕ ПОДКЛЮЧЕНО. Port 1 then gives НЕ УДАЛОСЬ ПОДКЛЮЧИТЬСЯ even with
        /// the foreign guid still typed, so an unreachable address wins over a guid mismatch.
        /// </summary>
        [Fact]
        public void Job3_CheckConnectionToastsConnectedOtherGuidAndNoServer()
        {
            using (var phone = new Phone())
            {
                phone.Host.Back();
                phone.Host.Tap("llSettings");
                phone.Host.Tap("Button_Check");
                Assert.True(phone.Logged("toast: ПОДКЛЮЧЕНО"));
                phone.Host.Type("editText2", "11111111-2222-3333-4444-555555555555");
                phone.Host.Tap("Button_Check");
                Assert.True(phone.Logged("toast: НЕ ПОДКЛЮЧЕНО"));
                phone.Host.Type("editText1", "127.0.0.1:1");
                phone.Host.Tap("Button_Check");
                Assert.True(phone.Logged("toast: НЕ УДАЛОСЬ ПОДКЛЮЧИТЬСЯ"));
            }
        }

        /// <summary>
        /// Pause then Resume rechecks the server. The menu icon shows rec8 while the server answers
        /// and rec7 after Server.Stop.
        /// </summary>
        [Fact]
        public void Job4_ResumeChecksServerAndMenuShowsItsState()
        {
            using (var phone = new Phone())
            {
                phone.Host.Back();
                phone.Host.Pause();
                phone.Host.Resume();
                phone.Until(() => phone.Host.Screen().Contains("ImageView ivMenuProfile rec8"), "rec8");
                phone.Server.Stop();
                phone.Host.Pause();
                phone.Host.Resume();
                phone.Until(() => phone.Host.Screen().Contains("ImageView ivMenuProfile rec7"), "rec7");
                Assert.Equal("Нет подключения к серверу", phone.Text("tvApplicationState"));
            }
        }

        /// <summary>
        /// The user list comes from the server data, so ivanova appears in a row.
        /// </summary>
        [Fact]
        public void Job5_StartWorkOnHomeShowsUsersFromServer()
        {
            using (var phone = new Phone())
            {
                phone.Host.Tap("llStartWorkOnMainView");
                Assert.Contains("TextView txtFrist \"ivanova\"", phone.Host.Screen());
                Assert.True(phone.Shown("ButtonUsers"));
            }
        }

        /// <summary>
        /// The bar joins window 1 from the settings file with the user's name. The server records
        /// ivanova on window 1.
        /// </summary>
        [Fact]
        public void Job6_LogInShowsWindowAndNameAndWaits()
        {
            using (var phone = new Phone(data: NoTickets))
            {
                phone.LogIn();
                phone.Until(() => phone.Text("bar") == "Окно №1\nИванова Мария", "полоса с окном и именем");
                Assert.Equal("ivanova", phone.Server.WorkedBy("1"));
                phone.Host.Back();
                Assert.Equal("Иванова Мария", phone.Text("tvUserName"));
                Assert.True(phone.Shown("llEnd"));
            }
        }

        /// <summary>
        /// А001 is the first ticket in Phone.Data. The server marks it Called at window 1, and
        /// vibration and sound fire because Phone's settings leave them untouched.
        /// </summary>
        [Fact]
        public void Job7_NextClientShowsTicketWithVibrationAndSound()
        {
            using (var phone = new Phone())
            {
                phone.LogInAndGetTicket();
                Assert.Equal("А001", phone.Text("numberValueTextView"));
                Assert.Equal("Справки", phone.Text("clientServiceValueTextView"));
                Assert.Equal("Первичный", phone.Text("clientInfoValueTextView"));
                Assert.True(phone.Logged("vibrate: 210 ms"));
                Assert.True(phone.Logged("sound: rss"));
                Assert.Equal(TicketState.Called, phone.Ticket("А001").State);
                Assert.Equal("1", phone.Ticket("А001").Window);
            }
        }

        /// <summary>
        /// Calling again only toasts the number; the ticket stays Called.
        /// </summary>
        [Fact]
        public void Job8_CallAgainToastsTheNumber()
        {
            using (var phone = new Phone())
            {
                phone.LogInAndGetTicket();
                phone.Host.Tap("come");
                Assert.True(phone.Logged("toast: ПОВТОРНЫЙ ВЫЗОВ КЛИЕНТА А001"));
                Assert.Equal(TicketState.Called, phone.Ticket("А001").State);
            }
        }

        /// <summary>
        /// Refusal sets NotCome at once, and А002 follows on a later poll.
        /// </summary>
        [Fact]
        public void Job9_NotComeClosesTicketAndWaitsForNext()
        {
            using (var phone = new Phone())
            {
                phone.LogInAndGetTicket();
                phone.Host.Tap("refuse");
                Assert.Equal(TicketState.NotCome, phone.Ticket("А001").State);
                phone.Until(() => phone.Text("numberValueTextView") == "А002", "следующий талон");
            }
        }

        /// <summary>
        /// Starting service sets Serving and shows a two-digit hh:mm:ss start time. ButtonTransfer
        /// stays hidden until about three seconds have passed.
        /// </summary>
        [Fact]
        public void Job10_BeginServiceShowsTicketTimeAndButtonsAfterThreeSeconds()
        {
            using (var phone = new Phone())
            {
                phone.LogInAndGetTicket();
                // LogInAndGetTicket waits only for the number, so start is awaited separately.
                phone.Until(() => phone.Shown("start"), "кнопки вызова");
                phone.Host.Tap("start");
                Assert.Equal("А001", phone.Text("Numb"));
                Assert.Matches(@"^\d\d:\d\d:\d\d$", phone.Text("tvDateStart"));
                Assert.False(phone.Shown("ButtonTransfer"));
                Assert.Equal(TicketState.Serving, phone.Ticket("А001").State);
                phone.Until(() => phone.Text("tvDuration") == "00:02", "длительность идёт");
                phone.Until(() => phone.Shown("ButtonTransfer"), "кнопки через 3 с");
            }
        }

        /// <summary>
        /// ButtonBacc1 leaves the result question with the client still in service. Row 1 of the
        /// results is Направлен к врачу, whose ID is 2, so ResultId becomes 2.
        /// </summary>
        [Fact]
        public void Job11_EndVisitWithChosenResultThenNextClient()
        {
            using (var phone = new Phone())
            {
                phone.BeginService();
                phone.Host.Tap("ButtonTransfer");
                phone.Host.Tap("ButtonBacc1");
                Assert.Equal("А001", phone.Text("Numb"));
                phone.Host.Tap("ButtonTransfer");
                Assert.Contains("TextView txtFrist \"Направлен к врачу\"", phone.Host.Screen());
                phone.Host.Item("listViewCustom2", 1);
                Assert.Equal(TicketState.Done, phone.Ticket("А001").State);
                Assert.Equal(2, phone.Ticket("А001").ResultId);
                phone.Until(() => phone.Text("numberValueTextView") == "А002", "следующий талон");
            }
        }

        /// <summary>
        /// Check2 false skips the result question, so the visit ends with ResultId 0.
        /// </summary>
        [Fact]
        public void Job11_WithoutResultQuestionEndsWithResultZero()
        {
            using (var phone = new Phone("<Check2>false</Check2>"))
            {
                phone.BeginService();
                phone.Host.Tap("ButtonTransfer");
                Assert.Equal(TicketState.Done, phone.Ticket("А001").State);
                Assert.Equal(0, phone.Ticket("А001").ResultId);
            }
        }

        /// <summary>
        /// Backing out of the pass dialog, with or without a window picked, keeps the client in
        /// service. ButtonEnd with row 0 (ID 1) then ends both the visit and the work: no worker
        /// remains, А002 stays Waiting and the wake lock is released.
        /// </summary>
        [Fact]
        public void Job12_EndVisitAndStopEndsWorkOnHome()
        {
            using (var phone = new Phone())
            {
                phone.BeginService();
                phone.Host.Tap("ButtonNextWindow");
                phone.Host.Tap("ButtonBacctr");
                phone.Host.Tap("ButtonNextWindow");
                phone.Host.Select("spinnersr", 0);
                phone.Host.Tap("ButtonBacctr");
                phone.Host.Tap("ButtonEnd");
                phone.Host.Item("listViewCustom2", 0);
                Assert.Equal(1, phone.Ticket("А001").ResultId);
                phone.Until(() => phone.Shown("llStartWorkOnMainView"), "экран Home");
                Assert.Equal("не работает", phone.Text("textView44"));
                Assert.Null(phone.Server.WorkedBy("1"));
                Assert.Equal(TicketState.Waiting, phone.Ticket("А002").State);
                Assert.False(phone.Host.WakeLockHeld);
            }
        }

        /// <summary>
        /// With windows 1 and 2 and this phone on window 1, spinner row 0 is window 2. Passing
        /// returns А001 to Waiting there.
        /// </summary>
        [Fact]
        public void Job13_PassClientToAnotherWindow()
        {
            using (var phone = new Phone())
            {
                phone.BeginService();
                phone.Host.Tap("ButtonNextWindow");
                Assert.Equal("Выберите окно", phone.Text("choiceCab"));
                phone.Host.Tap("ButtonBacctr");
                Assert.Equal("А001", phone.Text("Numb"));
                phone.Host.Tap("ButtonNextWindow");
                phone.Host.Select("spinnersr", 0);
                phone.Host.Tap("Buttontransfer");
                Assert.Equal(TicketState.Waiting, phone.Ticket("А001").State);
                Assert.Equal("2", phone.Ticket("А001").Window);
                phone.Until(() => phone.Text("numberValueTextView") == "А002", "следующий талон");
            }
        }

        /// <summary>
        /// Ending work from the menu clears the worker for window 1 and resets the home labels.
        /// </summary>
        [Fact]
        public void Job14_EndWorkFromMenuTellsServerAndShowsHome()
        {
            using (var phone = new Phone(data: NoTickets))
            {
                phone.LogIn();
                phone.Until(() => phone.Shown("bar"), "экран ожидания");
                phone.Host.Back();
                phone.Host.Tap("llEnd");
                Assert.Null(phone.Server.WorkedBy("1"));
                Assert.Equal("Окно", phone.Text("textView43"));
                Assert.Equal("не работает", phone.Text("textView44"));
                Assert.True(phone.Shown("llStartWorkOnMainView"));
            }
        }

        /// <summary>
        /// RepointTracker points the per-process tracker at this test's server. Two tickets show,
        /// calling one leaves one, and a stopped server hides the count.
        /// </summary>
        [Fact]
        public void Job15_QueueSizeOnHomeRefreshedAndHiddenWhileUnknown()
        {
            using (var phone = new Phone())
            {
                phone.RepointTracker();
                phone.Until(() => phone.Text("tvWaitingCount") == "В очереди: 2", "размер очереди", 20);
                phone.LogInAndGetTicket();
                phone.Until(() => phone.Text("QueueWaitingCount") == "В очереди: 1", "размер очереди обновлён", 20);
                phone.Server.Stop();
                phone.Until(() => !phone.Shown("QueueWaitingCount"), "размер скрыт", 20);
            }
        }

        /// <summary>
        /// After attempt 2 is logged the server returns and service resumes on А001. A later Pause
        /// and Resume must not start another restore, so the restore line appears once.
        /// </summary>
        [Fact]
        public void Job16_LostServerRestoresWorkAndTicketInService()
        {
            using (var phone = new Phone())
            {
                phone.BeginService();
                phone.Server.Stop();
                phone.Host.Tap("ButtonTransfer");
                Assert.Equal("ОШИБКА", phone.Text("textView43"));
                Assert.Equal("Восстановление работы...", phone.Text("tvNoInternetConnection"));
                Assert.True(phone.Logged("toast: Потерано соединение с сервером"));
                phone.Until(() => phone.Logged("Попытка соединения с сервером 2|"), "сервер не отвечает");
                phone.Server.Start("http://" + Phone.Ip + "/");
                phone.Until(() => phone.Text("Numb") == "А001", "приём восстановлен");
                Assert.Equal(TicketState.Serving, phone.Ticket("А001").State);
                phone.Host.Pause();
                phone.Host.Resume();
                Assert.Single(phone.Host.Log, l => l == "Попытка восстановления работы");
            }
        }

        /// <summary>
        /// Reuses the freed port with a listener that accepts connections but never answers, so
        /// requests hang instead of failing.
        /// </summary>
        [Fact]
        public void Job16_ServerBackAtFirstCheckRestoresWork()
        {
            using (var phone = new Phone())
            {
                phone.BeginService();
                phone.Server.Stop();
                // Сервер замер: соединения приняты, ответа нет; он оживает, и лишь затем запрос результатов обрывается
                var stalled = new TcpListener(IPAddress.Loopback, int.Parse(Phone.Ip.Split(':')[1]));
                stalled.Start();
                // Keeps every socket open until a request mentioning getvisitresults arrives. Then
                // it frees the port, restarts the server and only then closes the sockets, so
                // pending requests fail with the server already back.
                var back = new Thread(() =>
                {
                    var held = new List<Socket>();
                    var buffer = new byte[4096];
                    for (var request = ""; !request.Contains("getvisitresults");)
                    {
                        held.Add(stalled.AcceptSocket());
                        request = Encoding.UTF8.GetString(buffer, 0, held.Last().Receive(buffer));
                    }
                    stalled.Stop();
                    phone.Server.Start("http://" + Phone.Ip + "/");
                    held.ForEach(socket => socket.Dispose());
                });
                back.Start();
                phone.Host.Tap("ButtonTransfer");
                // Joining guarantees the server is up before the assertions.
                back.Join();
                Assert.Equal("ОШИБКА", phone.Text("textView43"));
                phone.Until(() => phone.Text("Numb") == "А001", "приём восстановлен");
            }
        }

        /// <summary>
        /// After cancelling, work can start again, and a later Resume with the server up logs no
        /// restore attempt.
        /// </summary>
        [Fact]
        public void Job16_CancelRestoreStopsTrying()
        {
            using (var phone = new Phone(data: NoTickets))
            {
                phone.LogIn();
                phone.Until(() => phone.Shown("bar"), "экран ожидания");
                phone.Server.Stop();
                phone.Until(() => phone.Text("textView43") == "ОШИБКА", "ошибка запроса");
                phone.Host.Tap("ll_CancelRestoreWorkOnMainView");
                phone.Until(() => phone.Text("tvNoInternetConnection") == "Восстановление работы отменено.", "отмена");
                phone.Until(() => phone.Shown("llStartWorkOnMainView"), "можно снова начать работу");
                Assert.False(phone.Host.WakeLockHeld);
                phone.Server.Start("http://" + Phone.Ip + "/");
                phone.Host.Pause();
                phone.Host.Resume();
                Assert.False(phone.Logged("Попытка восстановления работы"));
            }
        }

        /// <summary>
        /// Pause hides the count at once; Resume brings back two after polling.
        /// </summary>
        [Fact]
        public void Job19_PauseStopsQueueTrackingAndResumeStartsIt()
        {
            using (var phone = new Phone())
            {
                phone.RepointTracker();
                phone.Until(() => phone.Shown("tvWaitingCount"), "размер очереди", 20);
                phone.Host.Pause();
                Assert.False(phone.Shown("tvWaitingCount"));
                phone.Host.Resume();
                phone.Until(() => phone.Text("tvWaitingCount") == "В очереди: 2", "размер очереди снова", 20);
            }
        }
    }
}
