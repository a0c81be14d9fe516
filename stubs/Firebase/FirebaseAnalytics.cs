// Stands in for the Firebase Analytics plugin (Firebase.Analytics): LogEvent writes the event and its parameter to the log.
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        /// <summary>
        /// Only logs, unlike the plugin, which sends the event to Firebase Analytics.
        /// </summary>
        public static void LogEvent(string name) { EngineLoop.Log("Firebase: " + name); }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            EngineLoop.Log("Firebase: " + name + " " + parameterName + "=" + parameterValue);
        }

        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            EngineLoop.Log("Firebase: " + name + " " + parameterName + "=" + parameterValue);
        }
    }
}
