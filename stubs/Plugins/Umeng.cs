// Stand-in for the Umeng analytics SDK: it keeps each event it is given and sends nothing.
using System.Collections.Generic;

namespace Umeng
{
    public class Analytics
    {
        public static string AppKey = "stand-in";
        public static string ChannelId = "stand-in";
        /// <summary>The events reported, newest last.</summary>
        public static readonly List<string> events = new List<string>();

        /// <summary>
        /// These calls do nothing in this stub, unlike the Umeng SDK, which starts, resumes, pauses
        /// and ends its session with them.
        /// </summary>
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { }
        public static void SetLogEnabled(bool value) { }
        public static void onResume(string appKey, string channelId) { }
        public static void onPause() { }
        public static void onKillProcess() { }
        public static void Event(string eventId) { events.Add(eventId); }
        public static void Event(string eventId, Dictionary<string, string> attributes)
        {
            events.Add(eventId + " " + string.Join(",", attributes));
        }
        public static void Event(string eventId, Dictionary<string, string> attributes, int value)
        {
            events.Add(eventId + " " + string.Join(",", attributes) + " " + value);
        }
    }

    public class GA : Analytics
    {
        public static void StartLevel(string level) { events.Add("start level " + level); }
        public static void FinishLevel(string level) { events.Add("finish level " + level); }
        public static void FailLevel(string level) { events.Add("fail level " + level); }
        public static void ProfileSignIn(string userId) { events.Add("sign in " + userId); }
        public static void ProfileSignOff() { events.Add("sign off"); }
        public static void SetUserLevel(int level) { }
    }
}
