/*
 * Wraps log4net behind one shared LogHelper whose static Instantiate logger receives every write.
 * Init() points Instantiate at the logger named by an empty string. Init(int) switches it between
 * two cached loggers, so whichever was called last decides where later writes go. Each write
 * method falls back to LogManager.GetLog() when no logger is set, and returns the same instance so
 * calls can be chained. The first Init() call may also start a background cleanup of old rolled
 * log files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Permissions;
using log4net;
using log4net.Appender;
namespace Melvenor.ScanApp.Ex
{
    /// <summary>
    /// 为了方便记录日志而封装的类，区别于日志系统
    /// 目的：方便集中管理系统中的日志信息，方便做统一处理
    /// 亦即所有记录日志操作都通过该类来完成，不允许外部直接调用
    /// 日志系统.
    /// 1、该类为单例类
    /// 2、不支持多线程
    /// 3、在该类中设置
    /// </summary>
    public class LogHelper
    {
        /// <summary>
        /// Created by whichever Init overload runs first and returned by every later call.
        /// </summary>
        private static LogHelper _this = null;
        /// <summary>
        /// Shared by all callers: each Init call reassigns it, and the write methods use its
        /// current value.
        /// </summary>
        public static ILog Instantiate;
        /// <summary>
        /// Filled once by Init(int) with ids 1 and 2; no other id has an entry.
        /// </summary>
        private static Dictionary<int, ILog> _logDic;
        /// <summary>
        /// 没有提供带参数的构造方法，只提供一个无参数的构造方法
        /// 防止产生多个此类实例
        /// </summary>
        public static LogHelper Init()
        {
            // Runs on every call, so Init() replaces a logger chosen earlier through Init(int).
            Instantiate = log4net.LogManager.GetLogger("");
            if (_this == null)
            {
                _this = new LogHelper();
                // Cleanup is tried only when the first Init() happens on day 24 of a month; later
                // calls skip it because _this is already set.
                if (System.DateTime.Now.Day == 24)
                {
                    try
                    {
                        // A background thread keeps the file scan from delaying the caller or
                        // keeping the process alive, and any exception inside it is swallowed.
                        System.Threading.Thread thread = new System.Threading.Thread(() =>
                        {
                            try
                            {
                                var appenderlist = log4net.LogManager.GetRepository().GetAppenders();
                                if (appenderlist != null)
                                {
                                    foreach (var item in appenderlist)
                                    {
                                        // Only the appender named SysAppender is cleaned, and the
                                        // break after it stops the search at the first match.
                                        if (item.Name.Equals("SysAppender"))
                                        {
                                            var sysappender = item as RollingFileAppender;
                                            // Without the log directory there is nothing to clean,
                                            // so the search ends.
                                            if (!System.IO.Directory.Exists(Path.GetDirectoryName(sysappender.File)))
                                                break;
                                            DirectoryInfo dirinfo = new DirectoryInfo(Path.GetDirectoryName(sysappender.File));
                                            // Only file names with a dot followed later by two
                                            // hyphens match this pattern.
                                            FileInfo[] files=dirinfo.GetFiles("*.*-*-*");
                                            // A file is deleted when its last write is at or
                                            // before this moment two months ago, so a run on the
                                            // 24th removes files last written on or before the
                                            // 24th two months earlier.
                                            DateTime dtbegin=System.DateTime.Now.AddMonths(-2);
                                            foreach (var fileinfo in files)
                                            {
                                                if (System.DateTime.Compare(fileinfo.LastWriteTime,dtbegin)<=0)
                                                {
                                                    fileinfo.Delete();
                                                }
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                
                            }
                            
                        }) { IsBackground = true };
                        thread.Start();
                    }
                    catch (Exception)
                    {
                        
                    }
                }
            }
            return _this;
        }
        public static LogHelper Init(int logTypeId)
        {
            try
            {
                // The dictionary is built on first use only, so both loggers are fetched once.
                if (_logDic == null)
                {
                    _logDic = new Dictionary<int, ILog>();
                    _logDic.Add(1,log4net.LogManager.GetLogger(""));
                    _logDic.Add(2,LogManager.GetLog());
                }
                // An unknown id throws KeyNotFoundException here; the catch turns it into a null
                // result and leaves Instantiate unchanged.
                Instantiate = _logDic[logTypeId];
                if (_this == null)
                {
                    _this = new LogHelper();
                }
                return _this;
            }
            catch (Exception)
            {
                // Callers that chain a write onto Init(int) need id 1 or 2, because any failure
                // returns null.
                return null;
            }
        }

        /// <summary>
        /// 记录异常信息.
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public LogHelper WriterErrorLog(string msg)
        {
            // This fallback applies only when neither Init overload has set a logger, and each
            // write method repeats the same check.
            if (Instantiate == null)
            {
                Instantiate = LogManager.GetLog();
            }
            // Logs at Error level; the other write methods differ only in the level they use:
            // Info, Debug or Warn.
            Instantiate.Error(msg);
            // Returning the instance lets writes chain, for example
            // Init().WriterLog(a).WriteWarnLog(b).
            return this;
        }
        /// <summary>
        /// 系统业务日志
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public LogHelper WriterLog(string msg)
        {
            if (Instantiate == null)
            {
                Instantiate = LogManager.GetLog();
            }
            Instantiate.Info(msg);
            return this;
        }
        /// <summary>
        /// 用于方法中记录函数执行过程中必要的详细信息.
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public LogHelper WriteDetailLog(string msg)
        {
            if (Instantiate == null)
            {
                Instantiate = LogManager.GetLog();
            }
            Instantiate.Debug(msg);
            return this;
        }
        /// <summary>
        /// 记录警告log
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public LogHelper WriteWarnLog(string msg)
        {
            if (Instantiate == null)
            {
                Instantiate = LogManager.GetLog();
            }
            Instantiate.Warn(msg);
            return this;
        }

        #region 私有方法
        /// <summary>
        /// 获取调用当前方法的函数名和方法所在的类名
        /// </summary>
        /// <returns></returns>
        private LogHelper WriteMethodInfo()
        {
            WriteMethodInfo(0);
            return this;
        }
        /// <summary>
        /// 获取调用当前方法的函数信息，信息层次取决于形参deepNums的值
        /// 假设存在如下的情形：
        /// 方法a调用了方法b,方法b调用了方法c,如果此时方法c中要获取前两层调用者
        /// 信息则可将形参deepNums的值，传入为2，如果希望获取前三层调用者的
        /// 信息则将deepNums的值，传入为3，依次改变实参的值可获取N层调用者信息
        /// 注：一般情况下如果调用者的层次关系超过了5层以上，就建议将调用过于频繁的
        /// 层次改造为一个方法。
        /// </summary>
        /// <param name="deepNums">要获取调用者的信息层次</param>
        /// <returns></returns>
        private LogHelper WriteMethodInfo(int deepNums)
        {
            if (Instantiate == null)
            {
                Instantiate = LogManager.GetLog();
            }
            return this;
        }
        #endregion
    }

}
