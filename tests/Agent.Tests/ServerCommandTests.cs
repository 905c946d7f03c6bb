using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;
using LansaBex;

namespace Agent.Tests
{
    public class ServerCommandTests : IClassFixture<LocalCommandTests.Agent>
    {
        private readonly AgentProcess agent;
        private const char RS = (char)30;
        public ServerCommandTests(LocalCommandTests.Agent fixture) { agent = fixture.A; }

        // The stand-in serves ROOT/files/<request path>; the context's svc is /main/files/Files.svc
        private static string ServerFile(string path, byte[] bytes = null)
        {
            string file = Path.Combine(AgentProcess.OdataRoot, "files", path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            if (bytes != null) File.WriteAllBytes(file, bytes);
            return file;
        }

        private static JObject LastRequest() =>
            JObject.Parse(File.ReadLines(Path.Combine(AgentProcess.OdataRoot, "requests.log")).Last());

        [Fact]
        public void DownloadOneFileToDownloadsOrAGivenFolder()
        {
            ServerFile("main/files/Files.svc/Doc(1)/FileData", new byte[] { 1, 2, 3 });
            agent.Ok("Download", new { odata = "Doc(1)/FileData", filename = "one.bin" });
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(agent.Downloads, "one.bin")));
            JObject request = LastRequest();
            Assert.Equal("/main/files/Files.svc/Doc(1)/FileData", (string)request["path"]);
            Assert.Equal("session=abc", (string)request["headers"]["Cookie"]);
            Assert.Equal("agent-test", (string)request["headers"]["User-Agent"]);

            string absolute = Path.Combine(Path.GetTempPath(), "agent-abs-" + Guid.NewGuid(), "two.bin");
            ServerFile("main/files/Other.svc/Doc(2)", new byte[] { 4 });
            agent.Ok("Download", new { odata = "Other.svc/Doc(2)", filename = absolute });
            Assert.Equal(new byte[] { 4 }, File.ReadAllBytes(absolute));
        }

        [Fact]
        public void DownloadSeveralFilesReadOnly()
        {
            ServerFile("main/files/Files.svc/A", new byte[] { 10 });
            ServerFile("main/files/Files.svc/B", new byte[] { 20 });
            agent.Ok("Download", new { odata = "A" + RS + "B", filename = "a.bin" + RS + "sub/b.bin", setreadonly = "true" });
            var a = new FileInfo(Path.Combine(agent.Downloads, "a.bin"));
            Assert.Equal(new byte[] { 20 }, File.ReadAllBytes(Path.Combine(agent.Downloads, "sub", "b.bin")));
            Assert.True(a.IsReadOnly);
            ServerFile("main/files/Files.svc/A", new byte[] { 11 });
            agent.Ok("Download", new { odata = "A", filename = "a.bin", overwritereadonly = "yes" });
            Assert.Equal(new byte[] { 11 }, File.ReadAllBytes(a.FullName));
        }

        [Fact]
        public void DownloadErrors()
        {
            string locked = ServerFile("main/files/Files.svc/Scanned", new byte[] { 1 });
            File.WriteAllText(locked + ".locked", "");
            Assert.Equal("File is being scanned and cannot be downloaded at this time. Try again later.",
                agent.Fails("Download", new { odata = "Scanned", filename = "scanned.bin" }));
            Assert.StartsWith("Error in downloading file:", agent.Fails("Download", new { odata = "Missing", filename = "missing.bin" }));
        }

        [Fact]
        public void FailedDownloadKeepsTheLocalFile()
        {
            string local = Path.Combine(agent.Downloads, "kept.bin");
            File.WriteAllBytes(local, new byte[] { 9, 8 });
            agent.Fails("Download", new { odata = "Missing", filename = "kept.bin" });
            Assert.Equal(new byte[] { 9, 8 }, File.ReadAllBytes(local));
        }

        [Fact]
        public void DetailedLogLevelLogsTheRequest()
        {
            string settings = Path.Combine(AgentProcess.Bin, "settings.txt");
            File.WriteAllText(settings, "loglevel=detailed\n");
            try
            {
                ServerFile("main/files/Files.svc/Logged", new byte[] { 1 });
                agent.Ok("Download", new { odata = "Logged", filename = "logged.bin" });
            }
            finally { File.Delete(settings); }
            string logs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WELTADOR", "LansaBex", "AurenaAgentLogs");
            string log = string.Join("\n", Directory.GetFiles(logs, "*.log").Select(File.ReadAllText));
            Assert.Contains("Downloading: " + AgentProcess.Url + "/main/files/Files.svc/Logged", log);
        }

        [Fact]
        public void DownloadAndOpen()
        {
            ServerFile("main/files/Files.svc/Open", new byte[] { 7 });
            string log = Environment.GetEnvironmentVariable("XDG_OPEN_LOG");
            int before = AgentProcess.LineCount(log);
            agent.Ok("DownloadAndOpen", new { odata = "Open", filename = "open.bin" });
            Assert.Equal(new[] { Path.Combine(agent.Downloads, "open.bin") }, AgentProcess.LinesAdded(log, before, 1));
        }

        [Fact]
        public void UploadSendsTheBytesAndMayRemoveTheFile()
        {
            string local = Path.Combine(agent.Downloads, "up.bin");
            File.WriteAllBytes(local, new byte[] { 5, 6, 7 });
            agent.Ok("Upload", new { odata = "Doc(3)/FileData", filename = "up.bin" });
            Assert.Equal(new byte[] { 5, 6, 7 }, File.ReadAllBytes(ServerFile("main/files/Files.svc/Doc(3)/FileData")));
            Assert.Equal("PATCH", (string)LastRequest()["method"]);
            Assert.True(File.Exists(local));
            agent.Ok("Upload", new { odata = "Doc(4)/FileData", filename = local, removefile = "TRUE" });
            Assert.False(File.Exists(local));

            File.WriteAllText(ServerFile("main/files/Files.svc/Denied") + ".forbidden", "");
            File.WriteAllBytes(local, new byte[] { 1 });
            Assert.Equal("Forbidden", agent.Fails("Upload", new { odata = "Denied", filename = local }));
            Assert.StartsWith("Local file does not exist", agent.Fails("Upload", new { odata = "X", filename = "nothere.bin" }));
            File.WriteAllBytes(local, new byte[0]);
            Assert.Equal("File is empty!", agent.Fails("Upload", new { odata = "X", filename = local }));
            Assert.Equal("Missing or empty mandatory parameter: odata", agent.Fails("Upload", new { filename = local }));
        }

        [Fact]
        public void RunLocalMacroFetchesTheMacro()
        {
            File.WriteAllText(Path.Combine(AgentProcess.OdataRoot, "macros", "77"), "Sub Main()\nEnd Sub");
            agent.Ok("RunLocalMacro", new { function = "Main", id = "77", filename = "/tmp/a.doc", path = "/tmp", attr = "A\u001f1\u001e", checkinpath = "/tmp/in" });
            Assert.Equal("/main/ifsapplications/projection/v1/DocumentHome.svc/GetMacroCode(MacroId=77)", (string)LastRequest()["path"]);
            Assert.Equal("Missing or empty mandatory parameter: id", agent.Fails("RunLocalMacro", new { function = "Main", filename = "a", path = "/tmp" }));
            Assert.Equal("Missing or empty mandatory parameter: path", agent.Fails("RunLocalMacro", new { function = "Main", id = "77", filename = "a" }));
        }

        [Fact]
        public void RemoveCheckedOutFileDeletesTheServersFileName()
        {
            string local = Path.Combine(agent.Downloads, "checked out.txt");
            File.WriteAllText(local, "x");
            File.WriteAllText(Path.Combine(AgentProcess.OdataRoot, "checkedout", "DOC,O'Neil 1,1,A1"), local);
            agent.Ok("RemoveCheckedOutFile", new { docclass = "DOC", docno = "O'Neil 1", docsheet = "1", docrev = "A1" });
            Assert.False(File.Exists(local));
            Assert.EndsWith("GetCheckedOutFilename(DocClass='DOC',DocNo='O''Neil 1',DocSheet='1',DocRev='A1')", (string)LastRequest()["path"]);
        }

        [Fact]
        public void RemoveCheckedOutFileRefusesAFileStillOpen()
        {
            string local = Path.Combine(agent.Downloads, "open.txt");
            File.WriteAllText(local, "x");
            File.WriteAllText(Path.Combine(AgentProcess.OdataRoot, "checkedout", "DOC,2,1,A1"), local);
            var methods = new CommandMethods(new AgentLogger(), new AgentContext(agent.Context), null);
            using (new FileStream(local, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                var e = Assert.Throws<Exception>(() => methods.RemoveCheckedOutFile("DOC", "2", "1", "A1"));
                Assert.Equal("Local file is still open in another application: " + local, e.Message);
            }
            Assert.True(File.Exists(local));
        }
    }
}
