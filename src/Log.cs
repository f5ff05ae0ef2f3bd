/*
 * Writes plain-text log entries to a file and raises two optional hooks along the way. Every
 * WriteDockLog and WriteLog overload funnels into Log2File: they fill in the current time and a
 * default path under the application base directory, then expand the message with string.Format.
 * Log2File first rotates the file once it grows too large. It then builds a caller chain from the
 * stack, passes the entry to the ShowMessage hook, appends it to the file and finally calls
 * SaveCrashEventHandler. Both hooks are static fields shared by the whole process and are assigned
 * by outside code; when they are null they are skipped.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace CaldaRen
{
    /// <summary>
    /// 日志辅助类
    /// </summary>
    public class Log
    {
        /// <summary>
        /// 在界面上显示文本 
        /// </summary>
        public static Action<string, string, string> ShowMessage = null;
        public delegate void SysCrashDelegate(string logInfo, string stackInfo);
        /// <summary>
        /// Invoked after every entry is written to the file, not only on crashes, with the message
        /// and the caller chain. Any exception it throws is swallowed by the same catch that guards
        /// the file write.
        /// </summary>
        public static SysCrashDelegate SaveCrashEventHandler;//崩溃保存到文本和的事件

        #region 公有方法

        /// <summary>
        /// 记录日志
        /// </summary>
        /// <param name="logInfo">日志说明</param>
        /// <param name="logLevel">日志等级</param>
        public static void WriteDockLog(LogLevel logLevel, string logInfo)
        {
            WriteLog(logLevel, logInfo);
        }

        /// <summary>
        /// Forwards to the format overload, so braces in logInfoFomat act as placeholders filled
        /// from args.
        /// </summary>
        public static void WriteDockLog(LogLevel logLevel, string logInfoFomat, params string[] args)
        {
            WriteLog(logLevel, logInfoFomat, args);
        }

        /// <summary>
        /// 写日志内容，用于记录日志，默认文件名称为WoodFurnSystem.log
        /// </summary>
        /// <param name="logLevel">日志等级</param>
        /// <param name="logInfo">日志说明</param>
        public static void WriteLog(LogLevel logLevel, string logInfo)
        {
            // logInfo passes through string.Format, so its literal braces are doubled here.
            WriteLog(logLevel, logInfo.Replace("{", "{{").Replace("}", "}}"), new string[] { "" });
        }

        /// <summary>
        /// 写日志内容，用于记录日志，默认文件名称为WoodFurnSystem.log
        /// </summary>
        /// <param name="logLevel">日志等级</param>
        /// <param name="logInfoFomat">日志说明</param>
        /// <param name="args">参数</param>
        public static void WriteLog(LogLevel logLevel, string logInfoFomat, params string[] args)
        {
            WriteLog(logLevel, DateTime.Now, logInfoFomat, args);
        }

        /// <summary>
        /// 写日志内容，用于记录日志，默认文件名称为WoodFurnSystem.log
        /// </summary>
        /// <param name="logLevel">日志等级</param>
        /// <param name="logTime">记录日志的时刻</param>
        /// <param name="logInfoFomat">日志说明格式</param>
        /// <param name="args">参数</param>
        public static void WriteLog(LogLevel logLevel, DateTime logTime, string logInfoFomat, params string[] args)
        {
            // The default file sits in the application base directory. Log2File's own fallback for
            // an empty name uses Environment.CurrentDirectory instead, which can be a different
            // folder.
            WriteLog(logLevel, logTime, AppDomain.CurrentDomain.BaseDirectory + "WoodFurnSystem.log", logInfoFomat, args);
        }

        /// <summary>
        /// 写日志内容，用于记录日志
        /// </summary>
        /// <param name="logLevel">日志等级</param>
        /// <param name="logTime">记录日志的时刻</param>
        /// <param name="logFileName">日志文件名称路径（可以为空，为空时默认为"WoodFurnSystem.log"）</param>
        /// <param name="logInfoFomat">日志说明格式</param>
        /// <param name="args">参数</param>
        public static void WriteLog(LogLevel logLevel, DateTime logTime, string logFileName, string logInfoFomat, params string[] args)
        {
            // For example, "Load {0}" with args {"a.txt"} becomes "Load a.txt". An unbalanced
            // brace in the format throws here, before Log2File is reached, so nothing is logged.
            string loginStr = string.Format(logInfoFomat, args);
            Log2File(logTime, loginStr, logLevel.ToString(), logFileName);
        }

        #endregion

        #region 记录日志到文件
        /// <summary>
        /// 记录日志到文件
        /// </summary>
        /// <param name="logInfo">文件内容</param>
        /// <param name="logType">日志类型</param>
        public static void Log2File(DateTime logTime, string logInfo, string logType, string logFileName = "")
        {
            // Entries whose text mentions a ThreadAbortException are dropped entirely: there is no
            // rotation, no hook call and no file write.
            if (logInfo.Contains("System.Threading.ThreadAbortException"))
            {
                return;
            }
            // Failures while checking or rotating the file are ignored, so the entry is still
            // shown and written below.
            try
            {
                //如果文件名称为空，默认写入WoodFurnSystem.log
                if (string.IsNullOrEmpty(logFileName))
                {
                    logFileName = Path.Combine(Environment.CurrentDirectory, "WoodFurnSystem.log");
                }

                //检查日志文件是否存在，如果不存在则创建日志文件
                if (!File.Exists(logFileName))
                {
                    File.Create(logFileName).Dispose();
                }

                //创建文件信息
                FileInfo fileInfo = new FileInfo(logFileName);
                // Once the file is larger than 5242880 bytes, it is copied into a LogBak folder
                // beside it under a millisecond timestamp name. It is then truncated to empty, so
                // the next append starts a fresh file.
                if (fileInfo.Length > 5242880)
                {
                    //创建日志备份目录
                    string dir = Path.GetDirectoryName(logFileName);
                    string backDir = Path.Combine(dir, "LogBak");

                    DirectoryInfo backdirectoryInfo = new DirectoryInfo(backDir);
                    if (!backdirectoryInfo.Exists)
                    {
                        backdirectoryInfo.Create();
                    }
                    FileInfo[] fileInfos = backdirectoryInfo.GetFiles();
                    // When the backup folder already holds 20 or more files, the first file
                    // GetFiles returns is deleted before the copy. GetFiles does not promise any
                    // particular order.
                    if (fileInfos.Count() >= 20)
                    {
                        fileInfos[0].Delete();
                    }
                    File.Copy(logFileName, Path.Combine(backDir, DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".log"), true);
                    File.Create(logFileName).Close();
                }
            }
            catch
            { }

            //写日志到文件
            string stackInfo = GetStackTraceModelName();
            // The UI hook runs before the file write and its exceptions are ignored, so a failing
            // display never stops the entry from reaching the file.
            try
            {
                //在界面上显示文本
                ShowMessage?.Invoke(logType, logInfo, stackInfo);
            }
            catch
            {

            }
            FileStream objFileStream = null;
            StreamWriter objStreamWriter = null;
            // FileMode.Append creates the file if it is missing and writes at its end.
            // FileShare.ReadWrite lets other handles keep reading or writing the file at the same
            // time.
            try
            {
                //将日志写到文件中(以"追加"的形式写到文件中)
                objFileStream = new FileStream(logFileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                objStreamWriter = new StreamWriter(objFileStream, Encoding.UTF8);
                // Each record is a header of the form [level][yyyy/MM/dd HH:mm:ss], then the
                // message, then the caller chain, then a blank separator line.
                objStreamWriter.WriteLine(string.Format("[{0}][{1}]", logType, logTime.ToString("yyyy/MM/dd HH:mm:ss")));
                objStreamWriter.WriteLine(logInfo);
                objStreamWriter.WriteLine(stackInfo);
                objStreamWriter.WriteLine("");
                objStreamWriter.Close();

                //执行保存转储文件方法
                SaveCrashEventHandler?.Invoke(logInfo, stackInfo);

                logInfo = null;
            }
            catch { }
            finally
            {
                // On success the writer has already been closed. Disposing the writer and the
                // stream again here covers the paths where an exception skipped that Close.
                if (objStreamWriter != null)
                {
                    objStreamWriter.Dispose();
                }
                if (objFileStream != null)
                {
                    objFileStream.Dispose();
                }
            }
        }

        #endregion

        /// <summary>
        /// 提取错误异常的方法(堆栈的效果如： A->B->C)
        /// </summary>
        /// <returns></returns>
        public static string GetStackTraceModelName()
        {
            System.Diagnostics.StackTrace s = new System.Diagnostics.StackTrace();
            System.Diagnostics.StackFrame[] sf = s.GetFrames();
            string blackList = "ResponseWrite,ResponseWriteError,";
            string stackinfo = string.Empty;
            string methodname = string.Empty;
            // Frame 0 is this method itself, so the walk starts at 1 and stops at the first frame
            // whose IL offset is unknown (-1). Each kept name is prepended, so the outermost
            // caller ends up first.
            for (int i = 1; i < sf.Length; i++)
            {
                if (-1 == sf[i].GetILOffset())
                {
                    break;
                }
                methodname = sf[i].GetMethod().Name;
                // This is a substring test on the comma-joined list, so any method name contained
                // in that string is left out of the chain.
                if (!blackList.Contains(methodname))
                {
                    stackinfo = methodname + "()->" + stackinfo;
                }
            }
            s = null;
            sf = null;
            methodname = null;
            blackList = null;
            // Only trailing '-' and '>' characters are trimmed. If frames 1 to 3 are Log2File,
            // WriteLog and Main, the string builds to Main()->WriteLog()->Log2File()-> and is
            // returned as Main()->WriteLog()->Log2File(). When no frame is kept, the result is
            // empty.
            return stackinfo.TrimEnd('-', '>');


        }


    }
}
