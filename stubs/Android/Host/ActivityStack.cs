// Stand-in host machinery: the activity stack. Starting an activity creates it and runs OnCreate, OnStart,
// OnResume on the main thread; the one left pauses and stops (NoHistory ones are destroyed). Finishing closes
// an activity, gives its result to the caller and resumes the one below. Intents to other apps are logged; one sent
// for a result is kept as the one pending request and pauses the asker until the host's answer resumes it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Host
{
    internal static class ActivityStack
    {
        private static readonly List<Activity> sStack = new List<Activity>();

        // The answer the app waits for from another app (main thread only), or null.
        private static Action<Result, Intent> sPending;

        internal static Activity Top
        {
            get
            {
                lock (sStack)
                {
                    return sStack.LastOrDefault();
                }
            }
        }

        internal static List<Activity> All
        {
            get
            {
                lock (sStack)
                {
                    return new List<Activity>(sStack);
                }
            }
        }

        // The activity class of the app marked [Activity(MainLauncher = true)].
        internal static Type FindLauncher(Assembly app)
        {
            if (app == null)
            {
                return null;
            }
            return app.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract
                && t.GetCustomAttribute<ActivityAttribute>(false)?.MainLauncher == true);
        }

        // Starts the activity an intent names (on the main thread, after the caller's current work, as the host
        // does); the result of a request code >= 0 goes back to the caller (an activity or a fragment).
        internal static void Start(Activity caller, Intent intent, int requestCode, Action<int, Result, Intent> resultTarget)
        {
            if (intent.Component == null)
            {
                Console.WriteLine("Intent to another app (" + (requestCode >= 0 ? "waits for its answer" : "logged, not sent") + "): " + intent);
                if (requestCode >= 0)
                {
                    MainLoop.Post(() => Request(caller, requestCode, resultTarget), 0, null, null);
                }
                return;
            }
            MainLoop.Post(() => Launch(caller, intent, requestCode, resultTarget), 0, null, null);
        }

        // The other app comes to the front: the asker pauses until the answer is handed to it.
        private static void Request(Activity caller, int requestCode, Action<int, Result, Intent> resultTarget)
        {
            if (caller != null && caller.mState == Activity.LifeState.Resumed)
            {
                caller.PerformPause();
            }
            sPending = (resultCode, data) =>
            {
                resultTarget?.Invoke(requestCode, resultCode, data);
                if (caller != null && caller.mState == Activity.LifeState.Paused)
                {
                    caller.PerformResume();
                }
            };
        }

        // Hands the other app's answer to the asker (on the main thread); false when no request waits.
        internal static bool Answer(Result resultCode, Intent data)
        {
            Action<Result, Intent> answer = sPending;
            sPending = null;
            answer?.Invoke(resultCode, data);
            return answer != null;
        }

        private static void Launch(Activity caller, Intent intent, int requestCode, Action<int, Result, Intent> resultTarget)
        {
            Activity activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            activity.mRequestCode = requestCode;
            activity.mResultTarget = requestCode >= 0 ? resultTarget : null;
            Activity previous = Top;
            if (previous != null && previous.mState == Activity.LifeState.Resumed)
            {
                previous.PerformPause();
            }
            lock (sStack)
            {
                sStack.Add(activity);
            }
            activity.PerformCreate();
            if (activity.mFinishing)
            {
                return;
            }
            activity.PerformStart();
            activity.PerformResume();
            if (previous != null && previous.mState == Activity.LifeState.Paused)
            {
                previous.PerformStop();
                if (previous.NoHistory && !previous.mFinishing)
                {
                    previous.mFinishing = true;
                    Remove(previous);
                    previous.PerformDestroy();
                }
            }
        }

        // Closes the activity (on the main thread); the one below gets the result and is resumed.
        internal static void Finish(Activity activity)
        {
            MainLoop.Post(() => Close(activity), 0, null, null);
        }

        private static void Close(Activity activity)
        {
            bool wasTop = Top == activity;
            if (!Remove(activity))
            {
                return;
            }
            if (activity.mState == Activity.LifeState.Resumed)
            {
                activity.PerformPause();
            }
            activity.mResultTarget?.Invoke(activity.mRequestCode, activity.mResultCode, null);
            Activity below = Top;
            if (wasTop && below != null && below.mState != Activity.LifeState.Resumed)
            {
                if (below.mState != Activity.LifeState.Paused)
                {
                    below.PerformStart();
                }
                below.PerformResume();
            }
            if (activity.mState == Activity.LifeState.Paused)
            {
                activity.PerformStop();
            }
            if (activity.mState != Activity.LifeState.Destroyed)
            {
                activity.PerformDestroy();
            }
        }

        private static bool Remove(Activity activity)
        {
            lock (sStack)
            {
                return sStack.Remove(activity);
            }
        }

        // Finishes every activity, the top one first.
        internal static void FinishAll()
        {
            sPending = null;
            foreach (Activity activity in All.AsEnumerable().Reverse())
            {
                activity.mFinishing = true;
                Remove(activity);
                if (activity.mState == Activity.LifeState.Resumed)
                {
                    activity.PerformPause();
                }
                if (activity.mState == Activity.LifeState.Paused || activity.mState == Activity.LifeState.Started)
                {
                    activity.PerformStop();
                }
                if (activity.mState != Activity.LifeState.Destroyed)
                {
                    activity.PerformDestroy();
                }
            }
        }
    }
}
