/*
 * Tests the INI settings reader and the network helper. Typed settings are read from a written
 * file, then checked again after the file changes, after writes, and when the file is absent. The
 * network check is compared with interface states read from /sys/class/net.
 */
using System.IO;
using System.Linq;
using CaldaRen;
using Xunit;

namespace CaldaRen.Tests
{
    public class SettingsTests
    {
        private static string WriteIni(string text)
        {
            string path = Path.Combine(TestDir.New(), "config.ini");
            // Written with CRLF line endings, matching the content the reader itself writes.
            File.WriteAllText(path, text.Replace("\n", "\r\n"));
            return path;
        }

        [Fact]
        public void IniFileOperate_ReadsCachesAndWritesSettings()
        {
            string path = WriteIni("[System]\nVersionNo = 3.2.1\n\n[design]\nbmdyorderinfo=True\nMessBoxShowTime=8\n\n[ERP]\nUrl=\"http://erp.local\"\nUser=admin\n\n[ExportInfo]\nProcessCheck=True\nCADCheck=False\n");
            var ini = new IniFileOperate(path);
            // Spaces around = are trimmed, as VersionNo shows.
            Assert.Equal("3.2.1", ini.VersionNo);
            Assert.True(ini.BMdyOrderInfo);
            Assert.Equal(8, ini.MessBoxShowTime);
            Assert.True(ini.ProcessCheck);
            Assert.False(ini.CADCheck);

            var erp = ini.ReadSectionERP;
            Assert.Equal(new[] { "Url", "User" }, erp.AllKeys);
            // Surrounding quotes are stripped from the value, and keys keep their file order.
            Assert.Equal("http://erp.local", erp["Url"]);
            Assert.Equal("admin", erp["User"]);

            // String settings stay cached; bool? and int settings are read again and keep their
            // previous value when the key goes away.
            File.WriteAllText(path, "[System]\r\nVersionNo=9\r\n");
            Assert.Equal("3.2.1", ini.VersionNo);
            Assert.True(ini.BMdyOrderInfo);
            Assert.Equal(8, ini.MessBoxShowTime);
            Assert.Null(ini.ProcessCheck);

            // The file now has no Design section, so this write adds one; a new reader then sees
            // both written values.
            ini.WriteValue("Design", "MessBoxShowTime", "12");
            ini.WriteValue("System", "VersionNo", "10");
            var again = new IniFileOperate(path);
            Assert.Equal("10", again.VersionNo);
            Assert.Equal(12, again.MessBoxShowTime);
            // Writing null deletes the key but leaves the [Design] header behind, as the final
            // file content shows.
            ini.WriteValue("Design", "MessBoxShowTime", null);
            Assert.Equal(12, again.MessBoxShowTime);
            Assert.Equal("[System]\r\nVersionNo=10\r\n[Design]\r\n", File.ReadAllText(path));
        }

        [Fact]
        public void IniFileOperate_MissingFileGivesDefaults()
        {
            var ini = new IniFileOperate(Path.Combine(TestDir.New(), "none.ini"));
            Assert.Equal("", ini.VersionNo);
            Assert.Equal(5, ini.MessBoxShowTime);
            Assert.Equal(0, ini.DockSaveType);
            Assert.Null(ini.ProcessCheck);
            Assert.Empty(ini.ReadSectionERP);
            Assert.Equal(System.DateTime.MinValue, ini.OrderUpdateTime);
        }

        [Fact]
        public void InternetHelper_ReportsWhatTheInterfacesSay()
        {
            // An interface other than loopback counts as up when its operstate is anything but
            // "down".
            bool up = Directory.GetDirectories("/sys/class/net")
                .Where(dir => Path.GetFileName(dir) != "lo")
                .Any(dir => File.Exists(Path.Combine(dir, "operstate")) && File.ReadAllText(Path.Combine(dir, "operstate")).Trim() != "down");
            Assert.Equal(up, InternetHelper.IsConnectInternet());
            Assert.True(InternetHelper.PingIpOrDomainName("127.0.0.1"));
            // Names under .invalid never resolve, so this ping must fail.
            Assert.False(InternetHelper.PingIpOrDomainName("no-such-host.invalid"));
        }
    }
}
