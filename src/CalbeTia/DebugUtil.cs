/*
 * Static helpers that send messages to Unity's logger, time synchronous actions and coroutines,
 * and gather lines in a buffer to emit later as one entry. Timing output depends on
 * enableMeasureElapsedTime, which starts true only in debug builds; when it is false, the
 * measuring methods still run their work but log nothing. StackLog and FlushLog share the static
 * logStack, so lines stacked from any caller come out together on the next flush.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Text;
using UnityEngine;

namespace CalbeTia
{
    public class DebugUtil
    {
        /// <summary>
        /// Shared by all callers; only FlushLog empties it.
        /// </summary>
        private static StringBuilder logStack = new StringBuilder();

        public static bool enableMeasureElapsedTime = UnityEngine.Debug.isDebugBuild;

        public static bool outputConsole = false;

        public static string LogFile
        {
            get
            {
                return Path.Combine(Application.persistentDataPath, "output.log");
            }
        }
        public static void LogInfo(object message)
        {
            Log(message, "info");
        }

        public static void LogWarning(object message)
        {
            Log(message, "warning");
        }

        public static void LogError(object message)
        {
            Log(message, "error");
        }

        /// <summary>
        /// message must not be null, since ToString is called on it before logging.
        /// </summary>
        public static void Log(object message, string tag = "")
        {
            if (tag != string.Empty) tag = "[" + tag + "] : ";

            string log = message.ToString();

            UnityEngine.Debug.unityLogger.Log(log);
        }

        public static void DeleteLogFile()
        {
            // Removes output.log under the persistent data path; File.Delete does not throw when
            // the file is absent.
            File.Delete(LogFile);
        }

        public static void MeasureActionElapsedTime(Action action, string logText, bool willStackLog = false)
        {
            if (enableMeasureElapsedTime == true)
            {
                var s = new Stopwatch();
                s.Start();

                action();

                s.Stop();
                var log = string.Format("{0}:所要時間={1}ms", logText, s.ElapsedMilliseconds);
                if (willStackLog)
                {
                    StackLog(log);
                }
                else
                {
                    UnityEngine.Debug.Log(log);
                }
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// When this runs under StartCoroutine, yielding the inner enumerator makes Unity run it to
        /// completion before resuming. The stopwatch therefore covers every frame the nested
        /// coroutine takes, not just one step.
        /// </summary>
        public static IEnumerator MeasureActionElapsedTime(IEnumerator action, string logText, bool willStackLog = false)
        {
            if (enableMeasureElapsedTime == true)
            {
                var s = new Stopwatch();
                s.Start();

                yield return action;

                s.Stop();
                var log = string.Format("{0}:所要時間={1}ms", logText, s.ElapsedMilliseconds);
                if (willStackLog)
                {
                    StackLog(log);
                }
                else
                {
                    UnityEngine.Debug.Log(log);
                }
            }
            else
            {
                yield return action;
            }
        }

        public static void StackLog(string log)
        {
            logStack.AppendLine(log);
        }

        public static void FlushLog()
        {
            UnityEngine.Debug.Log(logStack.ToString());
            // Setting Length to zero empties the buffer but keeps its capacity for the next batch.
            logStack.Length = 0;
        }

        /// <summary>
        /// Has the signature of an Application.logMessageReceived handler; it writes the message
        /// and the stack trace as two separate entries and ignores logType.
        /// </summary>
        public static void HandleLog(string logMessage, string stackTrace, LogType logType)
        {
            Log(logMessage, string.Empty);
            Log(stackTrace, string.Empty);
        }

        public static void DumpSupportedTexture()
        {
            string str = "Support Texture Format\n";
            // A format whose SupportsTextureFormat call throws is caught and left out of the list.
            foreach (TextureFormat tf in Enum.GetValues(typeof(TextureFormat)))
            {
                try
                {
                    str += string.Format("  {0} : {1}\n", tf, SystemInfo.SupportsTextureFormat(tf));
                }
                catch (Exception e)
                {
                    var m = e.Message;
                }
            }
            LogInfo(str);
        }

        public static void ElapsedTime(System.DateTime t, string tag, string message = "")
        {
            if (enableMeasureElapsedTime == false)
            {
                return;
            }
            if (message != string.Empty)
            {
                message += " : ";
            }
            // Example: message "load" with 12.5 ms since t gives "load : elapsed time = 12.5ms",
            // logged under tag.
            UnityEngine.Debug.unityLogger.Log(tag, string.Format("{0}elapsed time = {1}ms", message, (System.DateTime.Now - t).TotalMilliseconds));
        }
    }
}
