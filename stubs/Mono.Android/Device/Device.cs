// The device program: runs the SmileTablet app in the Android host stand-in, each start in an AppDomain
// of its own (a fresh app "process"), and drives it with text commands, one a line. After each command it
// runs the UI thread until the app is idle (nothing posted, no thread-pool work of the app running, for
// 100 ms; it gives up after 60 s) and prints the screen:
//
//   ! tap: btLogin is disabled             a command that could not be done, and why
//   [MainActivity] SmileTablet - ANNA      the top activity's class and title; "(app ended)" once none is left
//   Button btLogin: Login [disabled]       each visible view with an id: type, id name, ": text" for text
//     Button btdigit1: 1                   views; indented two spaces under a printed parent. Markers:
//                                          [disabled] [selected] [checked] [struck] [underlined],
//                                          [bg #AARRGGBB] (a background colour the app set), [open]/[closed]
//   GridView tableArea                     under a visible list, grid or gallery: its items as the adapter
//     #0: T1                               draws them: the texts of the item's visible text views with their
//     #1: T2 (in use) [bg #88ff0000]       markers, joined by " | "; an item without text shows its string tag
//                                          in parentheses; then the item's background and [selected]
//   -- dialog: Table Size                  open dialogs, the top one last, with their views as above;
//   -- alert: Error                        alert dialogs with "message:" and "buttons:" lines,
//     message: Loading Table Failed
//     buttons: OK
//   -- progress: Loading: Please wait      progress dialogs
//   toast: Welcome ANNA                    toasts shown since the last command
//   intent: action=... data=... type=...   implicit intents the app started (printed instead of opened)
//   closed: [Loading] SmileTablet | ...    an activity that finished, with the texts it showed last
//   crash: System.Exception: message       an exception the app did not catch (its handler was called)
//   (not idle after 60 s)
//
// Commands: tap ID | type ID TEXT | item ID POSITION | hold ID POSITION | button TEXT | menu ITEMID
// (the id or the title) | back | screen | quit. Tapping a sliding drawer's handle toggles the drawer.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace SmileTablet.Device
{
    // The device for tests and the program: Start gives the first screen, Run each next one.
    public sealed class Device : IDisposable
    {
        AppDomain domain;
        Session session;

        public string Start(string dataDir, string activityName = null, string ipAddress = null)
        {
            Dispose();
            var setup = new AppDomainSetup
            {
                ApplicationBase = Path.GetDirectoryName(new Uri(typeof(Device).Assembly.CodeBase).LocalPath),
                ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile
            };
            domain = AppDomain.CreateDomain("SmileTablet", null, setup);
            session = (Session)domain.CreateInstanceAndUnwrap(typeof(Session).Assembly.FullName, typeof(Session).FullName, false,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, null, null, null);
            return session.Start(Path.GetFullPath(dataDir), activityName, ipAddress);
        }

        public string Run(string command)
        {
            if (command.Trim() == "quit")
            {
                Dispose();
            }
            return domain == null ? "(device off)\n" : session.Run(command);
        }

        public void Dispose()
        {
            if (domain != null)
            {
                try
                {
                    AppDomain.Unload(domain);
                }
                catch (CannotUnloadAppDomainException)
                {
                }
            }
            domain = null;
        }
    }

    class Session : MarshalByRefObject
    {
        string note;

        public override object InitializeLifetimeService() => null;

        public string Start(string dataDir, string activityName, string ipAddress)
        {
            Assembly app = Assembly.Load("MeldeDor.Tablet.Android");
            Host.Init(app, dataDir, ipAddress);
            Host.Closed = a => Host.Report("closed: [" + a.GetType().Name + "] " + a.Title + string.Concat((a.content == null ? new View[0] : All(a.content))
                .Where(Shown).OfType<TextView>().Where(t => t.Text.Length > 0).Select(t => " | " + Text(t))));
            string name = activityName?.Substring(activityName.IndexOf('/') + 1);
            Type type = app.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && (name == null
                ? t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true
                : t.Name == name.TrimStart('.') || t.FullName == name));
            if (type == null)
            {
                Host.Ended = true;
                return "! no activity " + (activityName ?? "with MainLauncher") + "\n";
            }
            return Do(() => Host.Launch(type));
        }

        public string Run(string command)
        {
            string[] words = command.Trim().Split(new[] { ' ' }, 3);
            string verb = words[0], id = words.Length > 1 ? words[1] : null;
            string rest = command.Trim().Length > verb.Length ? command.Trim().Substring(verb.Length + 1) : "";
            int position;
            switch (verb)
            {
                case "tap":
                    return Do(() => Tap(id));
                case "type":
                    return Do(() => With<EditText>(id, "type", v => v.Text = words.Length > 2 ? words[2] : ""));
                case "item":
                case "hold":
                    if (words.Length < 3 || !int.TryParse(words[2], out position))
                    {
                        return "! " + verb + ": ID POSITION\n";
                    }
                    return Do(() => With<AdapterView>(id, verb, v => Item(v, position, verb == "hold" ? 'l' : v is Gallery ? 's' : 'c')));
                case "button":
                    return Do(() => Button(rest));
                case "menu":
                    return Do(() => Menu(rest));
                case "back":
                    return Do(Back);
                case "screen":
                case "":
                    return Do(() => { });
                default:
                    return "! unknown command: " + command + "\n";
            }
        }

        static int Busy()
        {
            int max, available, io;
            ThreadPool.GetMaxThreads(out max, out io);
            ThreadPool.GetAvailableThreads(out available, out io);
            return max - available;
        }

        string Do(Action command)
        {
            // the pool's count without the host's own short work items (a few ms each), which would hide the app's
            // sleeping worker
            int baseline = Busy();
            for (var settle = Stopwatch.StartNew(); settle.ElapsedMilliseconds < 20; Thread.Sleep(1))
            {
                baseline = Math.Min(baseline, Busy());
            }
            Host.Post(() =>
            {
                note = null;
                if (Host.Ended)
                {
                    note = "the app has ended";
                    return;
                }
                command();
            });
            var clock = Stopwatch.StartNew();
            long quiet = -1;
            bool idle = false;
            while (!idle && clock.ElapsedMilliseconds < 60000)
            {
                Thread.Sleep(5);
                if (Host.Idle && Busy() <= baseline)
                {
                    quiet = quiet < 0 ? clock.ElapsedMilliseconds : quiet;
                    idle = clock.ElapsedMilliseconds - quiet >= 100;
                }
                else
                {
                    quiet = -1;
                }
            }
            string screen = null;
            var done = new ManualResetEventSlim();
            Host.Post(() =>
            {
                try
                {
                    screen = Screen(idle);
                }
                catch (Exception e)
                {
                    screen = "! screen: " + e + "\n";
                }
                done.Set();
            });
            return done.Wait(idle ? -1 : 5000) ? screen : "(not idle after 60 s: the UI thread is busy)\n";
        }

        // Views with this id name: in the top dialog first, then in the activity.
        void With<T>(string name, string verb, Action<T> action) where T : View
        {
            int id;
            if (name == null || !Host.Ids.TryGetValue(name, out id))
            {
                note = verb + ": no view with id " + name;
                return;
            }
            Dialog dialog = Dialogs().LastOrDefault();
            var roots = dialog != null ? dialog.views.ToList() : new List<View>();
            if (Host.Top?.content != null)
            {
                roots.Add(Host.Top.content);
            }
            List<View> found = roots.SelectMany(All).Where(v => v.Id == id).ToList();
            View view = found.FirstOrDefault(Shown) ?? found.FirstOrDefault();
            note = view == null ? verb + ": " + name + " is not on the screen"
                : !Shown(view) ? verb + ": " + name + " is not visible"
                : !view.Enabled ? verb + ": " + name + " is disabled"
                : !(view is T) ? verb + ": " + name + " is a " + view.GetType().Name
                : null;
            if (note == null)
            {
                action((T)view);
            }
        }

        void Tap(string name)
        {
            With<View>(name, "tap", v =>
            {
                var drawer = v.parent as SlidingDrawer;
                if (drawer != null && drawer.handleId == v.Id)
                {
                    drawer.Toggle();
                }
                else
                {
                    v.PerformClick();
                }
            });
        }

        void Item(AdapterView view, int position, char kind)
        {
            if (view.Adapter == null || position < 0 || position >= view.Adapter.Count)
            {
                note = "item: no item " + position;
                return;
            }
            view.PerformItem(position, kind);
        }

        void Button(string text)
        {
            var alert = Dialogs().LastOrDefault() as AlertDialog;
            int index = alert == null ? -1 : alert.buttons.FindIndex(b => string.Equals(b.Item1, text, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
            {
                note = "button: no button " + text;
                return;
            }
            alert.Click(index);
        }

        void Menu(string item)
        {
            Activity activity = Host.Top;
            if (activity.menu == null)
            {
                var menu = new Menu();
                if (!activity.OnCreateOptionsMenu(menu))
                {
                    note = "menu: no options menu";
                    return;
                }
                activity.menu = menu;
            }
            MenuItem found = activity.menu.items.FirstOrDefault(i => i.ItemId.ToString() == item || string.Equals(i.title, item, StringComparison.OrdinalIgnoreCase));
            if (found == null)
            {
                note = "menu: no item " + item + "; the items: " + string.Join(", ", activity.menu.items.OrderBy(i => i.order).Select(i => i.ItemId + " " + i.title));
                return;
            }
            activity.OnOptionsItemSelected(found);
        }

        void Back()
        {
            Dialog dialog = Dialogs().LastOrDefault();
            if (dialog == null)
            {
                Host.Top.OnBackPressed();
            }
            else if (dialog.cancelable)
            {
                dialog.Cancel();
            }
            else
            {
                note = "back: the dialog cannot be cancelled";
            }
        }

        // The dialogs shown over the top activity, the top one last.
        static List<Dialog> Dialogs() => Host.Dialogs.Where(d => d.owner == null || d.owner == Host.Top).ToList();

        static IEnumerable<View> All(View view) => new[] { view }.Concat(view.Children.SelectMany(All));

        static bool Visible(View view)
        {
            var drawer = view.parent as SlidingDrawer;
            return view.Visibility == ViewStates.Visible && (drawer == null || drawer.Shows(view));
        }

        static bool Shown(View view) => view == null || Visible(view) && Shown(view.parent);

        string Screen(bool idle)
        {
            var s = new StringBuilder();
            if (note != null)
            {
                s.Append("! ").Append(note).Append('\n');
            }
            Activity top = Host.Top;
            s.Append(top == null ? "(app ended)" : "[" + top.GetType().Name + "] " + top.Title).Append('\n');
            if (top?.content != null)
            {
                Print(s, top.content, 0);
            }
            foreach (Dialog dialog in Dialogs())
            {
                var alert = dialog as AlertDialog;
                if (dialog is ProgressDialog)
                {
                    s.Append("-- progress: " + alert.title + ": " + alert.message + "\n");
                    continue;
                }
                s.Append(alert == null ? "-- dialog: " : "-- alert: ").Append(dialog.title).Append('\n');
                if (alert != null)
                {
                    s.Append(alert.message == null ? "" : "  message: " + alert.message.Replace("\n", "\\n") + "\n");
                    s.Append("  buttons: " + string.Join(" | ", alert.buttons.Select(b => b.Item1)) + "\n");
                }
                foreach (View view in dialog.views)
                {
                    Print(s, view, 1);
                }
            }
            lock (Host.Events)
            {
                Host.Events.ForEach(e => s.Append(e).Append('\n'));
                Host.Events.Clear();
            }
            return s.Append(idle ? "" : "(not idle after 60 s)\n").ToString();
        }

        static void Print(StringBuilder s, View view, int depth)
        {
            if (!Visible(view))
            {
                return;
            }
            string name;
            if (view.Id != 0 && Host.IdNames.TryGetValue(view.Id, out name))
            {
                s.Append(' ', depth * 2).Append(view.GetType().Name).Append(' ').Append(name);
                s.Append(view is TextView ? ": " + Text((TextView)view) : "").Append(Markers(view)).Append('\n');
                depth++;
                var list = view as AdapterView;
                for (int i = 0; list?.Adapter != null && i < list.Adapter.Count; i++)
                {
                    s.Append(' ', depth * 2).Append('#').Append(i).Append(": ").Append(Item(list, i)).Append('\n');
                }
            }
            foreach (View child in view.Children)
            {
                Print(s, child, depth);
            }
        }

        static string Item(AdapterView list, int position)
        {
            View view;
            try
            {
                view = list.Adapter.GetView(position, null, list);
            }
            catch (Exception e)
            {
                return "(not drawn: " + e.GetType().Name + ")";
            }
            List<View> shown = All(view).Where(Shown).ToList();
            var texts = shown.OfType<TextView>().Where(t => t.Text.Length > 0).Select(t => Text(t) + Markers(t, false));
            string item = string.Join(" | ", texts);
            if (item.Length == 0)
            {
                item = view.Tag?.value is string ? "(" + view.Tag + ")" : "()";
            }
            View painted = shown.FirstOrDefault(Painted);
            item += painted == null ? "" : string.Format(" [bg #{0:x8}]", painted.background.Value.Argb);
            return item + (list is Gallery && list.SelectedItemPosition == position ? " [selected]" : "");
        }

        static bool Painted(View view) => view.background.HasValue && view.background.Value.Argb >> 24 != 0;

        static string Text(TextView view) => view.Text.Replace("\n", "\\n");

        static string Markers(View view, bool all = true)
        {
            var s = new StringBuilder();
            var text = view as TextView;
            s.Append(all && !view.Enabled ? " [disabled]" : "");
            s.Append(all && view.Selected ? " [selected]" : "");
            s.Append((view as CheckedTextView)?.Checked == true ? " [checked]" : "");
            s.Append(text?.spans?.Any(o => o is Android.Text.Style.StrikethroughSpan) == true ? " [struck]" : "");
            s.Append(text?.spans?.Any(o => o is Android.Text.Style.UnderlineSpan) == true ? " [underlined]" : "");
            s.Append(all && Painted(view) ? string.Format(" [bg #{0:x8}]", view.background.Value.Argb) : "");
            var drawer = view as SlidingDrawer;
            s.Append(drawer == null ? "" : drawer.IsOpened ? " [open]" : " [closed]");
            return s.ToString();
        }
    }
}
