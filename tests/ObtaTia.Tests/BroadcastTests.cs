/*
 * Sends broadcasts with the "ru.miralor.SimedEQ" action and counts the connection-change line for
 * the test server's address. Of the four broadcasts, only the first adds a line: it comes from the
 * app itself, carries the matching ip and guid, and arrives while the app is running. The
 * malformed guid must not crash the app.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace ObtaTia.Tests
{
    public class BroadcastTests
    {
        [Fact]
        public void Job18_BroadcastWithIpAndGuidMakesReceiverReportConnection()
        {
            using (var phone = new Phone())
            {
                var line = Phone.Ip + " Connection changed: True";
                // Counting from the lines already logged means each assertion sees only the change
                // that a broadcast makes.
                var before = phone.Host.Log.Count(l => l == line);
                phone.Host.Broadcast("ru.miralor.SimedEQ", new Dictionary<string, string> { { "ip", Phone.Ip }, { "guid", Phone.Guid } });
                Assert.Equal(before + 1, phone.Host.Log.Count(l => l == line));
                phone.Host.Broadcast("ru.miralor.SimedEQ", new Dictionary<string, string> { { "ip", Phone.Ip }, { "guid", "не GUID" } });
                Assert.Null(phone.Host.Crash);
                phone.Host.Broadcast("ru.miralor.SimedEQ", new Dictionary<string, string> { { "ip", Phone.Ip }, { "guid", Phone.Guid } }, fromOtherApp: true);
                Assert.Equal(before + 1, phone.Host.Log.Count(l => l == line));
                phone.Host.Pause();
                phone.Host.Broadcast("ru.miralor.SimedEQ", new Dictionary<string, string> { { "ip", Phone.Ip }, { "guid", Phone.Guid } });
                Assert.Equal(before + 1, phone.Host.Log.Count(l => l == line));
            }
        }
    }
}
