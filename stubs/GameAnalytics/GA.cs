// Stand-in for the GameAnalytics SDK: design events are printed.
using System;

public static class GA
{
    public static class API
    {
        public static class Design
        {
            public static void NewEvent(string eventName) { Console.WriteLine("GameAnalytics: " + eventName); }
        }
    }
}
