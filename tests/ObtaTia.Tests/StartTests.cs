/*
 * Covers first launch, the settings screen, network state and exit. Phone writes or omits the
 * settings file, and Settings.ReadSetting reads back what the app saved.
 */
using System.IO;
using ObtaTia.Helper;
using Xunit;

namespace ObtaTia.Tests
{
    public class StartTests
    {
        /// <summary>
        /// With no settings file the app opens its start screen. Back writes the file and shows
        /// home with its menu.
        /// </summary>
        [Fact]
        public void Job1_FirstLaunchShowsStartThenBackWritesSettingsAndShowsHome()
        {
            using (var phone = new Phone(settings: null))
            {
                Assert.True(phone.Shown("checkView1"));
                Assert.False(File.Exists(phone.SettingsFile));
                phone.Host.Back();
                phone.Until(() => phone.Shown("llStartWorkOnMainView"), "экран Home");
                Assert.True(File.Exists(phone.SettingsFile));
                Assert.True(phone.Shown("textView43"));
                Assert.False(phone.Shown("checkView1"));
                Assert.True(phone.Shown("llSettings"));
            }
        }

        /// <summary>
        /// Saving window 2 and toggling checkBox44 writes NumberWindow 2 and Check4 false. It also
        /// updates the process-wide QueueTracker, read through getInstance with null arguments,
        /// keeping the same ip.
        /// </summary>
        [Fact]
        public void Job2_SettingsSaveRewritesFileAndRepointsTracker()
        {
            using (var phone = new Phone())
            {
                phone.Host.Back();
                phone.Host.Tap("llSettings");
                Assert.Equal(Phone.Ip, phone.Text("editText1"));
                Assert.Equal("1", phone.Text("editText3"));
                phone.Host.Type("editText3", "2");
                phone.Host.Tap("checkBox44");
                phone.Host.Tap("buttonset");
                Assert.True(phone.Logged("toast: ИЗМЕНЕНО"));
                var saved = new Settings().ReadSetting();
                Assert.Equal("2", saved.NumberWindow);
                Assert.False(saved.Check4);
                Assert.Equal("2", QueueTracker.getInstance(null, null, null).WindowNumber);
                Assert.Equal(Phone.Ip, QueueTracker.getInstance(null, null, null).Ip);
                phone.Host.Tap("ButtonBack");
                Assert.True(phone.Shown("llStartWorkOnMainView"));
            }
        }

        /// <summary>
        /// An unparsable guid and window 7 raise two error toasts and both fields revert. A
        /// non-numeric Seconds reverts to 3 in the field and stays 3 in the file.
        /// </summary>
        [Fact]
        public void Job2_BadGuidOrSecondsRestoresOldValues()
        {
            using (var phone = new Phone())
            {
                phone.Host.Back();
                phone.Host.Tap("llSettings");
                phone.Host.Type("editText2", "не GUID");
                phone.Host.Type("editText3", "7");
                phone.Host.Tap("buttonset");
                Assert.True(phone.Logged("toast: ОШИБКА"));
                Assert.True(phone.Logged("toast: ПРОВЕРЬТЕ ПРАВИЛЬНОСТЬ ВВОДИМЫХ ЗНАЧЕНИЙ"));
                Assert.Equal(Phone.Guid, phone.Text("editText2"));
                Assert.Equal("1", phone.Text("editText3"));
                phone.Host.Type("editText4", "раз");
                phone.Host.Tap("buttonset");
                Assert.Equal(Phone.Seconds.ToString(), phone.Text("editText4"));
                Assert.Equal(Phone.Seconds, new Settings().ReadSetting().Seconds);
            }
        }

        /// <summary>
        /// The notice appears as soon as the network is off and is polled until hidden once it is
        /// back.
        /// </summary>
        [Fact]
        public void Job17_NetworkOffShowsNoInternetOnHomeAndOnHidesIt()
        {
            using (var phone = new Phone())
            {
                Assert.False(phone.Shown("tvNoInternetConnection"));
                phone.Host.SetNetwork(false);
                Assert.Equal("Нет подключения к интернету", phone.Text("tvNoInternetConnection"));
                phone.Host.SetNetwork(true);
                phone.Until(() => !phone.Shown("tvNoInternetConnection"), "надпись скрыта");
            }
        }

        /// <summary>
        /// Back, llStart and Back again reach the menu holding llExit. Exiting ends the host with
        /// the activity finishing, no crash and the wake lock released.
        /// </summary>
        [Fact]
        public void Job19_ExitFromMenuFinishesTheApp()
        {
            using (var phone = new Phone())
            {
                phone.Host.Back();
                phone.Host.Tap("llStart");
                phone.Host.Back();
                phone.Host.Tap("llExit");
                phone.Until(() => phone.Host.Ended, "приложение закрыто");
                Assert.True(phone.Host.Activity.IsFinishing);
                Assert.Null(phone.Host.Crash);
                Assert.False(phone.Host.WakeLockHeld);
            }
        }
    }
}
