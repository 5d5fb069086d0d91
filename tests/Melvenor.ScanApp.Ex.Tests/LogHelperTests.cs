using System;
using System.IO;
using Xunit;

namespace Melvenor.ScanApp.Ex.Tests
{
    public class LogHelperTests
    {
        private static string LogText()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", "Sys.log");
            // ReadWrite sharing lets the file open while the logger still holds it for writing.
            using (StreamReader reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                return reader.ReadToEnd();
            }
        }

        [Fact]
        public void EachLevelReachesTheSysAppenderFile()
        {
            // The log accumulates across runs, so a fresh id tells this run's lines apart.
            string id = Guid.NewGuid().ToString();

            // Each call returns the logger, so the levels chain.
            LogHelper.Init().WriterLog("info " + id).WriterErrorLog("error " + id).WriteDetailLog("detail " + id).WriteWarnLog("warn " + id);

            string text = LogText();
            Assert.Contains("INFO   - info " + id, text);
            Assert.Contains("ERROR  - error " + id, text);
            Assert.Contains("DEBUG  - detail " + id, text);
            Assert.Contains("WARN   - warn " + id, text);
        }

        [Fact]
        public void InitByIdChoosesTheLoggerAndAnUnknownIdGivesNull()
        {
            string id = Guid.NewGuid().ToString();

            LogHelper.Init(2).WriterLog("system " + id);
            LogHelper.Init(1).WriterLog("plain " + id);

            string text = LogText();
            // Logger 2 writes its name SysLogger into the line; logger 1, like Init(), writes an
            // empty name.
            Assert.Contains("INFO  SysLogger - system " + id, text);
            Assert.Contains("INFO   - plain " + id, text);
            Assert.Null(LogHelper.Init(3));
        }
    }
}
