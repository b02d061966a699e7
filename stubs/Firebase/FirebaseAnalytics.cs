// Stand-in for the Firebase SDK: Firebase.Analytics (events and user properties are written to the log) (not the real SDK).
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal string name;
        internal string value;

        public Parameter(string parameterName, string parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
        {
            name = parameterName;
            value = parameterValue.ToString(CultureInfo.InvariantCulture);
        }

        public Parameter(string parameterName, double parameterValue)
        {
            name = parameterName;
            value = parameterValue.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Nothing is sent in this stub: events and user properties only reach the Unity log.
    /// </summary>
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name)
        {
            Debug.Log("[Firebase Analytics] event " + name);
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            List<string> parts = new List<string>();
            foreach (Parameter parameter in parameters)
            {
                parts.Add(parameter.name + "=" + parameter.value);
            }
            Debug.Log("[Firebase Analytics] event " + name + " {" + string.Join(", ", parts) + "}");
        }

        public static void SetUserProperty(string name, string property)
        {
            Debug.Log("[Firebase Analytics] user property " + name + "=" + property);
        }
    }
}
