// Stand-in for the Leadbolt AppTracker SDK (Android): ads always cache and load; a loaded ad stays open
// until a test closes it. Events come on a later frame.
using System;
using UnityEngine;

namespace AppTrackerUnitySDK
{
    public static class AppTrackerAndroid
    {
        public static event Action<string> onModuleLoadedEvent;
        public static event Action<string> onModuleClosedEvent;
        public static event Action<string, string, bool> onModuleFailedEvent;
        public static event Action<string> onModuleCachedEvent;
        public static event Action<bool> onMediaFinishedEvent;
        static string _open;

        static AppTrackerAndroid()
        {
            Frames.OnReset += () =>
            {
                onModuleLoadedEvent = onModuleClosedEvent = onModuleCachedEvent = null;
                onModuleFailedEvent = null;
                onMediaFinishedEvent = null;
                _open = null;
            };
        }

        public static void startSession(string appKey) { Console.WriteLine("Leadbolt: start session"); }

        public static void loadModuleToCache(string placement)
        {
            Console.WriteLine("Leadbolt: cache " + placement);
            Frames.Later(() => onModuleCachedEvent?.Invoke(placement));
        }

        public static void loadModule(string placement)
        {
            Console.WriteLine("Leadbolt: show " + placement);
            Frames.Later(() =>
            {
                _open = placement;
                onModuleLoadedEvent?.Invoke(placement);
            });
        }

        // Stand-in only: the user closes the open ad.
        public static void CloseAd()
        {
            string placement = _open;
            _open = null;
            if (placement == null) return;
            Console.WriteLine("Leadbolt: closed " + placement);
            Frames.Later(() => onModuleClosedEvent?.Invoke(placement));
        }

        // Stand-in only.
        public static void RaiseFailed(string placement, string error, bool cached)
        {
            Frames.Later(() => onModuleFailedEvent?.Invoke(placement, error, cached));
        }

        // Stand-in only.
        public static void RaiseMediaFinished(bool viewCompleted)
        {
            Frames.Later(() => onMediaFinishedEvent?.Invoke(viewCompleted));
        }
    }
}
