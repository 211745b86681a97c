// Stand-in host: what the Android device does around the app, for the start program and tests. It sets the
// storage root, launches the app's launcher activity, runs work on the main thread and waits for it, shows what
// is on the screen (activities, dialogs, popup menus, toasts) and shuts the app down again.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Views;

namespace Android.Host
{
    public static class AndroidHost
    {
        private static readonly List<string> sToasts = new List<string>();

        // The folder that stands for the device's storage (ANDROID_STANDIN_ROOT or a folder under the system
        // temp folder). Set it before the app's code first runs: the app keeps paths it has read.
        public static string StorageRoot
        {
            get { return Storage.Root; }
            set { Storage.Root = value; }
        }

        // The app's files dir (Context.FilesDir), e.g. for Setting.json.
        public static string FilesDir
        {
            get { return Storage.Folder("data", "files"); }
        }

        // The public Download folder of the external storage.
        public static string DownloadDir
        {
            get { return Storage.Folder("external", global::Android.OS.Environment.DirectoryDownloads); }
        }

        // Starts the app: its resources, its personal folder (System.Environment.SpecialFolder.Personal is the
        // files dir, as on the host) and the activity marked [Activity(MainLauncher = true)], run up to OnResume.
        public static Activity Launch(Assembly app)
        {
            AppResources.App = app;
            Type launcher = ActivityStack.FindLauncher(app);
            if (launcher == null)
            {
                throw new InvalidOperationException("The app " + app.GetName().Name + " has no activity with [Activity(MainLauncher = true)].");
            }
            System.Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", FilesDir);
            MainLoop.ClearErrors();
            lock (sToasts)
            {
                sToasts.Clear();
            }
            Intent intent = new Intent(Application.Context, launcher);
            ActivityStack.Start(null, intent, -1, null);
            RunOnMain(() => { });
            return CurrentActivity;
        }

        // The activity on top (the one the user sees), or null.
        public static Activity CurrentActivity
        {
            get { return ActivityStack.Top; }
        }

        // The running activities, bottom to top.
        public static IReadOnlyList<Activity> Activities
        {
            get { return ActivityStack.All; }
        }

        // The dialogs on the screen, newest last.
        public static IReadOnlyList<Dialog> Dialogs
        {
            get { return DialogHost.Dialogs; }
        }

        // The popup menus on the screen, newest last.
        public static IReadOnlyList<global::Android.Widget.PopupMenu> PopupMenus
        {
            get { return DialogHost.Popups; }
        }

        // The texts of the toasts shown since the launch.
        public static IReadOnlyList<string> Toasts
        {
            get
            {
                lock (sToasts)
                {
                    return new List<string>(sToasts);
                }
            }
        }

        // Exceptions thrown by work on the main thread (each also written to the console).
        public static IReadOnlyList<Exception> Errors
        {
            get { return MainLoop.Errors; }
        }

        // The options menu the host gave the activity's OnCreateOptionsMenu, or null.
        public static IMenu GetOptionsMenu(Activity activity)
        {
            return activity.mOptionsMenu;
        }

        internal static void ShowToast(string text)
        {
            Console.WriteLine("Toast: " + text);
            lock (sToasts)
            {
                sToasts.Add(text);
            }
        }

        // The user answers the request the app sent to another app for a result (e.g. picks a file; backing out is
        // Result.Canceled): the asker's OnActivityResult gets it on the main thread and the asking activity resumes.
        // False when no request waits.
        public static bool AnswerRequest(Result resultCode, Intent data)
        {
            return RunOnMain(() => ActivityStack.Answer(resultCode, data));
        }

        // Runs the action on the main thread and waits for it; its exception is thrown here.
        public static void RunOnMain(Action action)
        {
            MainLoop.Invoke<object>(() =>
            {
                action();
                return null;
            });
        }

        public static T RunOnMain<T>(Func<T> func)
        {
            return MainLoop.Invoke(func);
        }

        // Waits until no work that is due is queued on the main thread (work posted for later does not count).
        public static bool WaitIdle(TimeSpan timeout)
        {
            return MainLoop.WaitIdle(timeout);
        }

        // Waits until the condition holds (checked on the main thread, between its other work); false on timeout.
        public static bool WaitUntil(Func<bool> condition, TimeSpan timeout)
        {
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            while (true)
            {
                MainLoop.WaitIdle(TimeSpan.FromMilliseconds(200));
                if (RunOnMain(condition))
                {
                    return true;
                }
                if (clock.Elapsed >= timeout)
                {
                    return false;
                }
                Thread.Sleep(20);
            }
        }

        // Lets the app run for the time given (the main thread works on its own), then waits for due work.
        public static void RunFor(TimeSpan time)
        {
            Thread.Sleep(time);
            MainLoop.WaitIdle(TimeSpan.FromSeconds(10));
        }

        // Finishes every activity (pause, stop, destroy, top first), closes dialogs and popup menus and drops
        // queued work, so the app can be launched again in the same process.
        public static void Shutdown()
        {
            MainLoop.Invoke<object>(() =>
            {
                ActivityStack.FinishAll();
                return null;
            });
            MainLoop.Clear();
            DialogHost.Clear();
        }
    }
}
