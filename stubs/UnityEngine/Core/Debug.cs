// Stand-in for Unity's engine (UnityEngine.Debug): each log call writes one line to standard output (and Engine.LogHandler).
using System;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Write(Text(message));
        }

        public static void LogWarning(object message)
        {
            Engine.Write("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            Engine.Write("Error: " + Text(message));
        }

        public static void LogException(Exception exception)
        {
            LogException(exception, null);
        }

        // One line: exception type, message and the top stack frame.
        public static void LogException(Exception exception, Object context)
        {
            // Unwraps TargetInvocationException and writes only the top frame; Unity logs the
            // exception as given, with its whole stack trace.
            while (exception is TargetInvocationException && exception.InnerException != null)
            {
                exception = exception.InnerException;
            }
            string where = "";
            StackTrace trace = new StackTrace(exception, false);
            MethodBase method = trace.FrameCount > 0 ? trace.GetFrame(0).GetMethod() : null;
            if (method != null)
            {
                where = " at " + (method.DeclaringType != null ? method.DeclaringType.FullName + "." : "") + method.Name;
            }
            string owner = (object)context != null ? " (in " + context.name + ")" : "";
            Engine.Write("Exception: " + exception.GetType().FullName + ": " + exception.Message + where + owner);
        }

        /// <summary>
        /// Draws nothing; Unity draws in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
