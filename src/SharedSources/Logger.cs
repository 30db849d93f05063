/*
 * Appends timestamped lines to one log file at PublicConstants.LogFn and trims the file when it
 * grows large. All state is static: MsgSource tags every line with its value at the time of the
 * call, and it starts at Inst. Writing and trimming both ignore their own I/O errors.
 */
using System;
using System.IO;

namespace SharedSources
{
    public class Logger
    {
        public enum LogMessageLevel
        {
            Info,
            Warning,
            Error
        };

        public enum MessageSource
        {
            Inst,
            Unins
        }

        public static MessageSource MsgSource { get; set; }

        /// <summary>
        /// Logs the message and one level of InnerException. Deeper inner exceptions and stack
        /// traces are not written.
        /// </summary>
        public static void Error(Exception e)
        {
            Log(e.Message, LogMessageLevel.Error);

            if (e.InnerException != null)
            {
                Log("InnerException: " + e.InnerException.Message, LogMessageLevel.Error);
            }
        }

        /// <summary>
        /// Once the file passes 3000 lines, keeps only the newest 2000. With 3500 lines, lines from
        /// index 1500 onward are written back; files of 3000 lines or fewer are left unchanged.
        /// </summary>
        public static void Clear()
        {
            try
            {
                var log = File.ReadAllLines(PublicConstants.LogFn);

                if (File.Exists(PublicConstants.LogFn))
                {
                    if (log.Length > 3000)
                    {
                        string[] newLog = new string[2000];

                        Array.Copy(log, log.Length - newLog.Length, newLog, 0, newLog.Length);
                        newLog[newLog.Length - 1] += "\n";

                        File.WriteAllLines(PublicConstants.LogFn, newLog);
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Each line has the form "[date time] [Error] [Unins] text", using the current culture's
        /// short date and time formats and the enum names.
        /// </summary>
        public static void Log(string message, LogMessageLevel messageLevel = LogMessageLevel.Info)
        {
            try
            {
                message = "[" + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + "] [" + messageLevel + "] [" + MsgSource + "] " + message + Environment.NewLine;

                if (!File.Exists(PublicConstants.LogFn))
                {
                    File.WriteAllText(PublicConstants.LogFn, message);
                }
                else
                {
                    File.AppendAllText(PublicConstants.LogFn, message);
                }
            }
            catch { }
        }
    }
}
