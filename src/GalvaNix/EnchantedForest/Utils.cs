/*
 * Static helpers: TimeInHours turns a day fraction into a short clock time (0.5 gives 43200 s,
 * noon), and LogWarning logs only while DEBUG is true.
 */
using UnityEngine;

namespace GalvaNix.EnchantedForest
{
    public class Utils
    {
        public static bool DEBUG = false;

        public static string TimeInHours(float time)
        {
            System.DateTime startTime = new System.DateTime();
            int day = 24 * 60 * 60;
            System.DateTime newTime = startTime.AddSeconds((int)(day * time));
            return newTime.ToShortTimeString();
        }
        
        public static void LogWarning(string message)
        {
            if (DEBUG == true)
            {
                Debug.LogWarning(message);
            }
        }
    }
}
