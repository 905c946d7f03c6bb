using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Agent.Tests
{
    public class LocalCommandTests : IClassFixture<LocalCommandTests.Agent>
    {
        public class Agent : IDisposable
        {
            public readonly AgentProcess A = new AgentProcess();
            public void Dispose() => A.Dispose();
        }

        private readonly AgentProcess agent;
        private const char RS = (char)30;
        public LocalCommandTests(Agent fixture) { agent = fixture.A; }

        [Fact]
        public void HelloAndEcho()
        {
            var hello = agent.Send("Hello");
            Assert.Equal("Hi!", (string)hello["value"]);
            Assert.Equal("42", (string)hello["guid"]);
            Assert.Equal("0.1", (string)hello["version"]);
            Assert.Equal("hi there", agent.Ok("Echo", new { text = "hi there" }));
            Assert.Equal("Say something!", agent.Ok("Echo", new { text = "" }));
        }

        [Fact]
        public void LocalPropertiesGoToTheRegistry()
        {
            string folder = Path.GetTempPath();
            agent.Ok("SetLocalProperty", new { domain = "Tests/Agent", property = "DocumentFolder", value = folder });
            Assert.Equal(folder, agent.Ok("GetLocalProperty", new { domain = "Tests/Agent", property = "DocumentFolder" }));
            Assert.StartsWith("Directory does not exist", agent.Fails("SetLocalProperty", new { domain = "Tests/Agent", property = "DocumentFolder", value = "/no/such/folder" }));
            Assert.Equal("The path must be an absolute path.", agent.Fails("SetLocalProperty", new { domain = "Tests/Agent", property = "DocumentFolder", value = "relative" }));
        }

        [Fact]
        public void LocalFolders()
        {
            Assert.Equal(agent.Downloads, agent.Ok("GetLocalFolder", new { folder = "Downloads" }));
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), agent.Ok("GetLocalFolder", new { folder = "AppData" }));
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), agent.Ok("GetLocalFolder", new { folder = "localappdata" }));
            Assert.Contains("Nowhere", agent.Fails("GetLocalFolder", new { folder = "Nowhere" }));
        }

        [Fact]
        public void FileExistsAndWait()
        {
            string file = Path.GetTempFileName();
            Assert.Equal("TRUE", agent.Ok("FileExists", new { path = file }));
            Assert.Equal("TRUE", agent.Ok("FileExists", new { path = Path.GetTempPath() }));
            Assert.Equal("FALSE", agent.Ok("FileExists", new { path = file + ".missing" }));
            var watch = Stopwatch.StartNew();
            agent.Ok("Wait", new { time = "300" });
            Assert.True(watch.ElapsedMilliseconds >= 300);
        }

        [Fact]
        public void BalloonAndPrinters()
        {
            agent.Ok("ShowBalloon", new { title = "T", message = "M" });
            Assert.Equal("Missing or empty mandatory parameter: title", agent.Fails("ShowBalloon", new { message = "M" }));
            Assert.Contains("\"PDF\"", agent.Ok("EnumeratePrinters"));
            string info = agent.Ok("GetPrinterInfo", new { printer = "PDF" });
            Assert.Contains("\"Name\":\"PDF\"", info);
            Assert.Contains("\"Valid\":true", info);
            Assert.Contains("A4", info);
        }

        [Fact]
        public void OpenFileGoesToTheDesktopOpener()
        {
            string log = Environment.GetEnvironmentVariable("XDG_OPEN_LOG");
            string a = Path.Combine(agent.Downloads, "a.txt"), b = Path.Combine(agent.Downloads, "b c.txt");
            File.WriteAllText(a, "a"); File.WriteAllText(b, "b");
            int before = AgentProcess.LineCount(log);
            agent.Ok("OpenFile", new { filename = a });
            agent.Ok("OpenFile", new { filename = "a.txt" + RS + b });
            // each opener is started without waiting: their lines come in any order
            Assert.Equal(new[] { a, a, b }, AgentProcess.LinesAdded(log, before, 3).OrderBy(l => l, StringComparer.Ordinal));
            Assert.Equal("Can not open file. Illegal path.", agent.Fails("OpenFile", new { filename = "missing.txt" }));
        }

        [Fact]
        public void CheckUploadRefusesEmptyAndMissingFiles()
        {
            string empty = Path.Combine(agent.Downloads, "empty.txt");
            File.WriteAllText(empty, "");
            Assert.Equal("File is empty!", agent.Fails("CheckUpload", new { filename = empty }));
            Assert.StartsWith("Local file does not exist", agent.Fails("CheckUpload", new { filename = empty + ".x" }));
            File.WriteAllText(empty, "x");
            Assert.Equal("true", agent.Ok("CheckUpload", new { filename = empty }));
        }

        [Fact]
        public void UnknownCommandFails()
        {
            Assert.StartsWith("Illegal Agent Command", agent.Fails("NoSuchCommand"));
        }

        [Theory]
        [InlineData("ChooseLocalFolder")]
        [InlineData("ChooseLocalFile")]
        public void PickersOpenADialog(string command)
        {
            AssertOpensAWindow(command, new { title = "Pick one", description = "Pick one" });
        }

        // Runs the command in an agent of its own and waits for a new top-level window.
        internal static void AssertOpensAWindow(string command, object args)
        {
            using (var own = new AgentProcess())
            {
                string before = Windows();
                own.Write(command, args);
                string after = before;
                for (int i = 0; i < 50 && CountLines(after) <= CountLines(before); i++) { Thread.Sleep(200); after = Windows(); }
                Assert.True(CountLines(after) > CountLines(before), after);
            }
        }

        private static int CountLines(string s) => s.Split('\n').Length;

        private static string Windows()
        {
            var p = Process.Start(new ProcessStartInfo("xwininfo", "-root -children") { UseShellExecute = false, RedirectStandardOutput = true });
            string s = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return s;
        }
    }

    public class WhitelistTests
    {
        [Fact]
        public void HostMissingFromAllowedHosts()
        {
            using (var agent = new AgentProcess("https://example.invalid,ABC\n"))
                Assert.Contains("not configured to trust this server", agent.Fails("Echo", new { text = "x" }));
        }

        [Fact]
        public void WrongThumbprint()
        {
            using (var agent = new AgentProcess(AgentProcess.Url + ",0123456789ABCDEF0123456789ABCDEF01234567\n"))
                Assert.Contains("SSL/TLS certificate has changed", agent.Fails("Echo", new { text = "x" }));
        }
    }
}
