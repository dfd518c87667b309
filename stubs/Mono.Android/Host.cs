// The Android host stand-in's plumbing (see README): the app's resources and manifest, the one UI
// thread with its queue, the activity stack, shown dialogs, and what the device reports (toasts,
// intents, crashes). Internal: the device program (Device) drives it. All state is static, so each
// started app gets its own AppDomain.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.App;

namespace Android.Runtime
{
    /// <summary>
    /// Keeps the emulated app's state in static fields: resources and manifest loaded by Init, an
    /// activity stack whose last entry is the top, shown dialogs, and reported event lines. Init
    /// must run first; it also starts the single UI thread, which runs posted actions one at a
    /// time. An exception from any of them becomes a reported crash passed to the app's default
    /// handler. Idle is true only when the queue is empty and no action is running.
    /// </summary>
    static class Host
    {
        internal const string AndroidNs = "http://schemas.android.com/apk/res/android";

        internal static Assembly App;
        internal static XElement Manifest;
        internal static string DataDir = "data";
        internal static string IpAddress = "127.0.0.1";
        internal static readonly Dictionary<string, int> Ids = new Dictionary<string, int>();
        internal static Dictionary<int, string> IdNames, Layouts, Drawables;
        internal static readonly List<Activity> Activities = new List<Activity>();
        internal static readonly List<Dialog> Dialogs = new List<Dialog>();
        internal static readonly List<string> Events = new List<string>();
        internal static bool Ended;
        internal static Action<Activity> Closed;

        static readonly Queue<Action> queue = new Queue<Action>();
        static Thread ui;
        static bool busy;

        internal static void Init(Assembly app, string dataDir, string ipAddress)
        {
            App = app;
            // Every thread started later gets en-US, whatever the host machine's culture, unlike a
            // device, which follows its own locale.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-US"); // the device's locale
            DataDir = Path.GetFullPath(dataDir);
            IpAddress = ipAddress ?? IpAddress;
            using (Stream s = app.GetManifestResourceStream("AndroidManifest.xml"))
            {
                Manifest = XDocument.Load(s).Root;
            }
            var designer = app.GetCustomAttribute<ResourceDesignerAttribute>();
            Type resource = app.GetType(designer.FullName, true);
            Func<string, Dictionary<int, string>> names = nested => resource.GetNestedType(nested).GetFields()
                .Where(f => f.IsLiteral).ToDictionary(f => (int)f.GetRawConstantValue(), f => f.Name);
            IdNames = names("Id");
            Layouts = names("Layout");
            Drawables = names("Drawable");
            foreach (var id in IdNames)
            {
                Ids[id.Value] = id.Key;
            }
            AppDomain.CurrentDomain.UnhandledException += Uncaught;
            ui = new Thread(Loop) { IsBackground = true, Name = "main" };
            ui.Start();
        }

        internal static string DataPath(string folder, string name)
        {
            string dir = Path.Combine(DataDir, folder);
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        // "@+id/name" or "@id/name": the id of that name in the app's Resource.Id, as aapt made it
        internal static int IdOf(string reference)
        {
            return reference == null ? 0 : Ids[reference.Substring(reference.IndexOf('/') + 1)];
        }

        internal static bool OnUiThread => Thread.CurrentThread == ui;

        internal static bool Idle
        {
            get
            {
                lock (queue)
                {
                    return queue.Count == 0 && !busy;
                }
            }
        }

        internal static void Post(Action action)
        {
            lock (queue)
            {
                queue.Enqueue(action);
                Monitor.PulseAll(queue);
            }
        }

        static void Loop()
        {
            while (true)
            {
                Action action;
                lock (queue)
                {
                    while (queue.Count == 0)
                    {
                        Monitor.Wait(queue);
                    }
                    action = queue.Dequeue();
                    busy = true;
                }
                Run(action);
                lock (queue)
                {
                    busy = false;
                }
            }
        }

        internal static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Crash(e);
            }
        }

        // As Android: the default uncaught-exception handler hears of it; the device shows the crash.
        internal static void Crash(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            Report("crash: " + e.GetType().FullName + ": " + e.Message);
            var handler = Java.Lang.Thread.DefaultUncaughtExceptionHandler;
            try
            {
                handler?.UncaughtException(new Java.Lang.Thread(Thread.CurrentThread.Name), e as Java.Lang.Throwable ?? new Java.Lang.Throwable(e));
            }
            catch (Exception e2)
            {
                Report("crash in the uncaught-exception handler: " + e2.GetType().FullName + ": " + e2.Message);
            }
        }

        // An exception a background thread of the app did not catch ends the process, as it ends the app
        // on Android: the handler hears of it first.
        static void Uncaught(object sender, UnhandledExceptionEventArgs e)
        {
            Crash(e.ExceptionObject as Exception);
            lock (Events)
            {
                Console.Error.WriteLine(string.Join("\n", Events));
            }
        }

        // The app's process ends: its activities and dialogs are gone, with no more lifecycle calls.
        internal static void Exit()
        {
            Activities.Clear();
            Dialogs.Clear();
            Ended = true;
        }

        internal static void Report(string line)
        {
            lock (Events)
            {
                Events.Add(line.Replace("\n", "\\n"));
            }
        }

        internal static Activity Top => Activities.LastOrDefault();

        internal static void Launch(Type type)
        {
            Activity below = Top;
            var attribute = type.GetCustomAttribute<ActivityAttribute>();
            try
            {
                var activity = (Activity)Activator.CreateInstance(type);
                activity.Title = attribute?.Label ?? (string)Manifest.Element("application")?.Attribute((XNamespace)AndroidNs + "label") ?? type.Name;
                Activities.Add(activity);
                activity.OnCreate(null);
                activity.OnStart();
                below?.OnStop();
            }
            finally
            {
                if (below != null && below.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                {
                    Finish(below);
                }
            }
        }

        internal static void Finish(Activity activity)
        {
            if (activity.finished)
            {
                return;
            }
            activity.finished = true;
            Closed?.Invoke(activity);
            bool top = activity == Top;
            if (top)
            {
                activity.OnStop();
            }
            activity.OnDestroy();
            Activities.Remove(activity);
            Dialogs.RemoveAll(d => d.owner == activity);
            if (Activities.Count == 0)
            {
                Ended = true;
            }
            else if (top)
            {
                Top.OnStart();
            }
        }
    }
}
