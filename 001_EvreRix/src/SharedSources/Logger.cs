using System;

namespace SharedSources
{
	public class Logger
	{
		public enum MessageSource
		{
			Inst,
			Unins
		}

		public enum LogMessageLevel
		{
			Info,
			Warning,
			Error
		}

		public static MessageSource MsgSource { get; set; }

		/// <summary>
		/// Only the first inner exception is logged; deeper nested causes are dropped.
		/// </summary>
		public static void Error(Exception e)
		{
			Log(e.Message, LogMessageLevel.Error);
			if (e.InnerException != null)
				Log("InnerException: " + e.InnerException.Message, LogMessageLevel.Error);
		}

		public static void Clear()
		{
			try
			{
				var logLines = System.IO.File.ReadAllLines(PublicConstants.LogFn);
				// The log is trimmed only past 3000 lines, keeping the newest 2000; for 3500 lines
				// the copy starts at index 1500.
				if (System.IO.File.Exists(PublicConstants.LogFn) && logLines.Length > 3000)
				{
					var newLog = new string[2000];
					Array.Copy(logLines, logLines.Length - newLog.Length, newLog, 0, newLog.Length);
					newLog[newLog.Length - 1] += '\n';
					System.IO.File.WriteAllLines(PublicConstants.LogFn, newLog);
				}
			}
			catch (Exception)
			{
				// ignored
			}
		}

		/// <summary>
		/// Every failure is swallowed so logging never throws; the first write creates the file.
		/// </summary>
		public static void Log(string message, LogMessageLevel messageLevel = LogMessageLevel.Info)
		{
			try
			{
				message = '[' + DateTime.Now.ToShortDateString() + ' ' + DateTime.Now.ToShortTimeString() + "] ["+
				          messageLevel.ToString() + "] [" +
				          MsgSource + "] " + message + Environment.NewLine;
				if (!System.IO.File.Exists(PublicConstants.LogFn))
					System.IO.File.WriteAllText(PublicConstants.LogFn, message);
				else
					System.IO.File.AppendAllText(PublicConstants.LogFn, message);
			}
			catch
			{
			}
		}
	}
}
