/*
 * Checks the rules beside the main flow: envelope type handling, a wrong password, an empty queue,
 * signals that are off and limits on passing a client.
 */
using System;
using Newtonsoft.Json;
using ObtaTia.Helper;
using Xunit;

namespace ObtaTia.Tests
{
    public class RulesTests
    {
        /// <summary>
        /// The JSON names its payload type as "ObtaTia.IdentiData, ObtaTia". Swapping in FileInfo,
        /// or a generic List of FileInfo, must make FromJson throw JsonSerializationException.
        /// </summary>
        [Fact]
        public void Job20_EnvelopeRoundTripsAndRefusesForeignTypes()
        {
            var json = new TransportedData { GUID = new Guid(Phone.Guid), Data = new IdentiData { WindowNumber = "3" } }.ToJson();
            Assert.Equal("3", ((IdentiData)TransportedData.FromJson(json).Data).WindowNumber);
            var foreign = json.Replace("ObtaTia.IdentiData, ObtaTia", "System.IO.FileInfo, System.Private.CoreLib");
            Assert.Throws<JsonSerializationException>(() => TransportedData.FromJson(foreign));
            var foreignList = json.Replace("ObtaTia.IdentiData, ObtaTia",
                "System.Collections.Generic.List`1[[System.IO.FileInfo, System.Private.CoreLib]], System.Private.CoreLib");
            Assert.Throws<JsonSerializationException>(() => TransportedData.FromJson(foreignList));
        }

        /// <summary>
        /// The password 0000 is not ivanova's 1111, so log-in falls back to home with the server's
        /// message, leading space included, and no worker recorded.
        /// </summary>
        [Fact]
        public void WrongPasswordShowsErrorAndServerSentenceOnHome()
        {
            using (var phone = new Phone())
            {
                phone.LogIn("0000");
                Assert.Equal("ОШИБКА", phone.Text("textView43"));
                Assert.Equal(" Неверный логин или пароль.", phone.Text("textView44"));
                Assert.True(phone.Logged("toast: Ошибка: Неверный логин или пароль."));
                Assert.Null(phone.Server.WorkedBy("1"));
                Assert.True(phone.Shown("llStartWorkOnMainView"));
            }
        }

        [Fact]
        public void EmptyQueueKeepsWaiting()
        {
            using (var phone = new Phone(data: QueueJobsTests.NoTickets))
            {
                phone.LogIn();
                phone.Until(() => phone.Shown("bar"), "экран ожидания");
                // Phone.Seconds * 2500 ms is 7.5 s, longer than the 6 s a request other than
                // log-in waits, so the waiting screen outlasts a full request wait.
                System.Threading.Thread.Sleep(Phone.Seconds * 2500);
                Assert.True(phone.Shown("bar"));
                Assert.False(phone.Shown("numberValueTextView"));
                Assert.False(phone.Logged("vibrate: 210 ms"));
            }
        }

        [Fact]
        public void NoVibrationOrSoundWhenTheyAreOff()
        {
            using (var phone = new Phone("<Check4>false</Check4><Check5>false</Check5>"))
            {
                phone.LogInAndGetTicket();
                Assert.False(phone.Logged("vibrate: 210 ms"));
                Assert.False(phone.Logged("sound: rss"));
            }
        }

        /// <summary>
        /// Dropping window 2 leaves no other window, so the dialog says Нет других окон and shows
        /// neither spinner nor button.
        /// </summary>
        [Fact]
        public void NoOtherWindowToPassTheClientTo()
        {
            var oneWindow = Phone.Data.Replace(@"""Windows"":[""1"",""2""]", @"""Windows"":[""1""]");
            using (var phone = new Phone(data: oneWindow))
            {
                phone.BeginService();
                phone.Host.Tap("ButtonNextWindow");
                Assert.Equal("Нет других окон", phone.Text("choiceCab"));
                Assert.False(phone.Shown("spinnersr"));
                Assert.False(phone.Shown("Buttontransfer"));
            }
        }

        /// <summary>
        /// Check false in the settings hides the pass button on the service screen.
        /// </summary>
        [Fact]
        public void PassingClientIsHiddenWhenNotAllowed()
        {
            using (var phone = new Phone("<Check>false</Check>"))
            {
                phone.BeginService();
                Assert.False(phone.Shown("ButtonNextWindow"));
            }
        }
    }
}
