/*
 * Sends log messages to a remote logger as an HTTP request through Storage. Every entry point
 * returns without sending when Config.RemoteLoggerEnabled is false.
 */
using UnityEngine;

namespace Util
{
    public class Debug
    {
        public static void Log(string text, string stackTrace, LogType type = LogType.Log)
        {
            if (!Config.RemoteLoggerEnabled)
            {
                return;
            }

            // The query carries t for the log type, p for the encoded text and s for the encoded
            // stack trace.
            string url = Config.RemoteLoggerURL + "?t=" + type.ToString() + "&p=" + Storage.UrlEncode(text) + "&s=" + Storage.UrlEncode(stackTrace);

            Storage.WWWSend(url);
        }
        /// <summary>
        /// Builds and sends the same request as Log.
        /// </summary>
        public static void Logccc(string text, string stackTrace, LogType type = LogType.Log)
        {
            if (!Config.RemoteLoggerEnabled)
            {
                return;
            }

            string url = Config.RemoteLoggerURL + "?t=" + type.ToString() + "&p=" + Storage.UrlEncode(text) + "&s=" + Storage.UrlEncode(stackTrace);

            Storage.WWWSend(url);
        }

        /// <summary>
        /// Has the (string, string, LogType) shape of Unity's Application.LogCallback and forwards
        /// to Log.
        /// </summary>
        public static void LogCallback(string text, string stackTrace, LogType type)
        {
            if (!Config.RemoteLoggerEnabled)
            {
                return;
            }

            Log(text, stackTrace, type);
        }
    }
}
