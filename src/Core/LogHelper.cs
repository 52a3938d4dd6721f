/*
 * Writes the program's log lines to a file beside the program, one line each with the time and
 * the type. A line written with sendToServer is also sent to the main web server; a failure to
 * send is only written to the file, so logging never stops the program.
 */
namespace gartavo.core
{
    using System;
    using System.IO;

    /// <summary>
    /// Журналирование.
    /// </summary>
    public static class LogHelper
    {
        /// <summary>
        /// Тип сообщения в лог.
        /// </summary>
        public enum LogMessageType
        {
            Debug,
            Info,
            Warn
        }

        private const string LOG_FILE_NAME = "gartavo.log";

        private static readonly object _syncRoot = new object();

        public static void Debug(string text, bool sendToServer = false)
        {
            Write(LogMessageType.Debug, text, sendToServer);
        }

        public static void Info(string text, bool sendToServer = false)
        {
            Write(LogMessageType.Info, text, sendToServer);
        }

        public static void Warn(string text, bool sendToServer = false)
        {
            Write(LogMessageType.Warn, text, sendToServer);
        }

        private static void Write(LogMessageType logMessageType, string text, bool sendToServer)
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}{3}", DateTime.Now, logMessageType.ToString().ToUpperInvariant(), text, Environment.NewLine);

            lock (_syncRoot)
            {
                File.AppendAllText(Path.Combine(CommonLogic.GetClientApplicationStartupPath(), LOG_FILE_NAME), line);
            }

            if (sendToServer)
            {
                try
                {
                    WebserviceMethods.LogMessageSend(logMessageType, text);
                }
                catch (Exception exception)
                {
                    Write(LogMessageType.Warn, "Не удалось отправить сообщение на сервер: " + exception.Message, false);
                }
            }
        }
    }
}
