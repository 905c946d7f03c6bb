using System;
using Weltador.Application.Docman.MacroManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Libraries.Tests
{
    public class ScriptMgrTests
    {
        const string RS = "\u001e", US = "\u001f";

        [Fact]
        public void RunScript_JavaScriptFunction_ReadsAndWritesValues()
        {
            var mgr = new ScriptMgr();
            Assert.True(mgr.AddCode("function main() {" +
                " ScriptValues.Item('OUT').Value = ClientScriptValues.Item('LOCAL_FILE_1').Value + '|' + ScriptValues.Count();" +
                " ClientScriptValues.Add('ADDED', 'yes'); }"));
            mgr.ScriptValues.Add("OUT", "");
            mgr.ClientScriptValues.Add("LOCAL_FILE_1", "/tmp/a.pdf");

            Assert.True(mgr.RunScript("main", "JavaScript"), mgr.GetLastException()?.ToString());

            Assert.Equal("/tmp/a.pdf|1", mgr.ScriptValues.Item("OUT").Value);
            Assert.Equal("yes", mgr.ClientScriptValues.Item("ADDED").Value);
        }

        [Fact]
        public void SetLanguage_Then_Eval_ChangesScriptState()
        {
            var mgr = new ScriptMgr();
            mgr.AddCode("var base = 40; function report() { ScriptValues.Add('sum', base); }");
            Assert.Throws<NotSupportedException>(() => mgr.Eval("base = base + 2")); // VBScript by default

            Assert.True(mgr.SetLanguage("JavaScript"));
            mgr.Eval("base = base + 2");
            Assert.True(mgr.RunScript("report", "JavaScript"));

            Assert.Equal(42.0, mgr.ScriptValues.Item("sum").Value);
        }

        [Fact]
        public void SetLanguage_UnknownLanguage_FalseWithReason()
        {
            var mgr = new ScriptMgr();
            Assert.False(mgr.SetLanguage("Klingon"));
            Assert.Contains("Klingon", mgr.GetLastException().Message);
        }

        [Fact]
        public void SetTimeout_BoundsARun_ZeroMeansThirtySeconds()
        {
            var mgr = new ScriptMgr();
            mgr.AddCode("function busy() { var t = Date.now(); while (Date.now() - t < 1500) {} }");

            Assert.True(mgr.SetTimeout(1));
            Assert.False(mgr.RunScript("busy", "JavaScript"));
            Assert.Contains("Timeout", mgr.GetLastException().GetType().Name);

            Assert.True(mgr.SetTimeout(0));
            Assert.True(mgr.RunScript("busy", "JavaScript"), mgr.GetLastException()?.ToString());
        }

        [Fact]
        public void RunScript_ScriptError_FalseWithException()
        {
            var mgr = new ScriptMgr();
            mgr.AddCode("function main() { throw new Error('macro broke'); }");

            Assert.False(mgr.RunScript("main", "JavaScript"));
            Assert.Contains("macro broke", mgr.GetLastException().Message);
        }

        [Theory]
        [InlineData("A\u001f1\u001eB\u001f2")]
        [InlineData("A\u001f1\u001eB\u001f2\u001e")]
        public void AddAttrs_SplitsRecordsAndUnits(string attrs)
        {
            var values = new ScriptValues();
            Assert.True(values.AddAttrs(attrs));
            Assert.Equal(2, values.Count());
            Assert.Equal("1", values.Item("A").Value);
            Assert.Equal("2", values.Item("B").Value);
        }

        [Fact]
        public void AddAttrs_Malformed_False()
        {
            Assert.False(new ScriptValues().AddAttrs("A" + US + "1" + RS + "no-unit"));
        }
    }
}
