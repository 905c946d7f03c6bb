using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Agent.Tests
{
    /// <summary>The agent exe started as the README's start does, spoken to in JSON lines.</summary>
    public sealed class AgentProcess : IDisposable
    {
        public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        public static readonly string Url = Environment.GetEnvironmentVariable("ODATA_URL");
        public static readonly string OdataRoot = Environment.GetEnvironmentVariable("ODATA_ROOT");
        public readonly string Downloads = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "agent-dl-" + Guid.NewGuid())).FullName;
        public readonly string Outbox = Path.Combine(Path.GetTempPath(), "agent-outbox-" + Guid.NewGuid());
        public JObject Context = JObject.FromObject(new
        {
            url = Url + "/main/page", svc = Url + "/main/files/Files.svc",
            cookies = "session=abc", useragent = "agent-test", projection = "", title = "", guid = "42"
        });
        private readonly Process process;

        public AgentProcess(string allowedHosts = null)
        {
            File.WriteAllText(Path.Combine(Bin, "allowed_hosts.txt"),
                allowedHosts ?? Url + "," + Environment.GetEnvironmentVariable("ODATA_THUMBPRINT") + "\n");
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, "LansaBex.exe") + "\"")
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true,
            };
            info.EnvironmentVariables["XDG_DOWNLOAD_DIR"] = Downloads;
            info.EnvironmentVariables["OUTLOOK_STANDIN_OUTBOX"] = Outbox;
            process = Process.Start(info);
            Send("Hello"); // allowed_hosts.txt has been read once the agent answers
        }

        public void Write(string name, object args)
        {
            var request = new JObject { ["command"] = new JObject { ["name"] = name, ["args"] = JToken.FromObject(args ?? new { }), ["requiredversion"] = "0.1" }, ["context"] = Context };
            process.StandardInput.WriteLine(request.ToString(Formatting.None));
            process.StandardInput.Flush();
        }

        public JObject Send(string name, object args = null)
        {
            Write(name, args);
            return JObject.Parse(process.StandardOutput.ReadLine());
        }

        public string Ok(string name, object args = null)
        {
            JObject r = Send(name, args);
            Xunit.Assert.True("SUCCESS" == (string)r["status"], r.ToString());
            return r["value"]?.ToString(Formatting.None).Trim('"');
        }

        public string Fails(string name, object args = null)
        {
            JObject r = Send(name, args);
            Xunit.Assert.Equal("FAILED", (string)r["status"]);
            return (string)r["value"];
        }

        private static string[] Lines(string log) => File.Exists(log) ? File.ReadAllLines(log) : new string[0];

        public static int LineCount(string log) => Lines(log).Length;

        /// <summary>The lines written to the log after its first skip lines, once there are count of them (10 s at most).</summary>
        public static string[] LinesAdded(string log, int skip, int count)
        {
            var watch = Stopwatch.StartNew();
            string[] added;
            while ((added = Lines(log).Skip(skip).ToArray()).Length < count && watch.Elapsed < TimeSpan.FromSeconds(10))
            {
                Thread.Sleep(100);
            }
            return added;
        }

        public void Dispose()
        {
            try { process.StandardInput.Close(); if (!process.WaitForExit(5000)) process.Kill(); } catch (InvalidOperationException) { }
        }
    }
}
