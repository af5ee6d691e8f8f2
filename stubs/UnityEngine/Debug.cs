// Stand-in for UnityEngine.Debug: writes to the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// The context object is ignored here.
        /// </summary>
        public static void Log(object pMessage, Object pContext = null) => Console.WriteLine(pMessage);
        public static void LogWarning(object pMessage, Object pContext = null) => Console.WriteLine("WARNING: " + pMessage);
        public static void LogError(object pMessage, Object pContext = null) => Console.WriteLine("ERROR: " + pMessage);
    }
}
