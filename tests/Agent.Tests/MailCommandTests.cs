using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Agent.Tests
{
    public class MailCommandTests : IClassFixture<LocalCommandTests.Agent>
    {
        private readonly AgentProcess agent;
        public MailCommandTests(LocalCommandTests.Agent fixture) { agent = fixture.A; }

        private string NewestMail() =>
            File.ReadAllText(new DirectoryInfo(agent.Outbox).GetFiles("*.eml").OrderBy(f => f.LastWriteTimeUtc).Last().FullName);

        [Fact]
        public void SendLinksComposesAMail()
        {
            agent.Ok("SendLinks", new { subject = "Links for you", body = "https://localhost/doc/1" });
            string mail = NewestMail();
            Assert.Contains("Subject: Links for you", mail);
            Assert.Contains("https://localhost/doc/1", mail);
            Assert.Equal("Missing or empty mandatory parameter: subject", agent.Fails("SendLinks", new { body = "b" }));
        }

        [Fact]
        public void DownloadAndSendAttachesTheFiles()
        {
            foreach (string name in new[] { "M1", "M2" })
            {
                string file = Path.Combine(AgentProcess.OdataRoot, "files", "main/files/Files.svc", name);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, "content of " + name);
            }
            agent.Ok("DownloadAndSend", new { odata = "M1\u001eM2", filename = "first.txt\u001eRésumé.txt", subject = "Files", body = "see attached" });
            string mail = NewestMail();
            Assert.Equal(2, Regex.Matches(mail, "Content-Disposition: attachment", RegexOptions.IgnoreCase).Count);
            Assert.Contains("first.txt", mail);
            Assert.True(File.Exists(Path.Combine(agent.Downloads, "Résumé.txt")));
        }
    }
}
