using log4net;

// The first logger asked for configures log4net from log4net.config in the program's folder.
[assembly: log4net.Config.XmlConfigurator(ConfigFile = "log4net.config")]

namespace Melvenor.ScanApp.Ex
{
    /// <summary>
    /// Hands out the library's system logger.
    /// </summary>
    public class LogManager
    {
        public static ILog GetLog()
        {
            return log4net.LogManager.GetLogger("SysLogger");
        }
    }
}
