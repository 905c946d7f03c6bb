using System;
using System.IO;
using PDFPrint;
using Xunit;

namespace Libraries.Tests
{
    public class LogHelperTests
    {
        static string Capture(Action log)
        {
            var old = Console.Out;
            var sw = new StringWriter();
            Console.SetOut(sw);
            try { log(); } finally { Console.SetOut(old); }
            return sw.ToString();
        }

        [Theory]
        [InlineData(LogHelper.LogType.FATAL)]
        [InlineData(LogHelper.LogType.ERROR)]
        [InlineData(LogHelper.LogType.WARN)]
        [InlineData(LogHelper.LogType.INFO)]
        [InlineData(LogHelper.LogType.DEBUG)]
        public void WriteLog_WritesLineWithThatLevel(LogHelper.LogType type)
        {
            string output = Capture(() => LogHelper.WriteLog("hello " + type, type));
            Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d,\d{3} " + type + @" +PDFPrint.LogHelper - hello " + type + @"\r?\n$", output);
        }

        [Fact]
        public void WriteLog_WithException_WritesLineAndException()
        {
            string output = Capture(() => LogHelper.WriteLog("failed", new InvalidOperationException("disk gone"), LogHelper.LogType.ERROR));
            Assert.Contains("ERROR PDFPrint.LogHelper - failed", output);
            Assert.Contains("System.InvalidOperationException: disk gone", output);
        }
    }
}
