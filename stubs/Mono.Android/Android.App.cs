// Stand-in for Android.App, Android.OS and Android.Runtime of the Android host (see README): activities
// with their lifecycle, dialogs and toasts, run by the host's one UI thread (Host.cs).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android
{
    public sealed class Resource
    {
        public sealed class Style
        {
            public const int ThemeDialog = 16973835;
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName) => FullName = fullName;

        public string FullName { get; set; }
        public bool IsApplication { get; set; }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }

    public static class Environment
    {
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Host.DataPath("sdcard", ""));
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    public class Activity : Context
    {
        internal View content;
        internal Menu menu;
        internal bool finished;

        public string Title { get; set; }

        protected internal virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected internal virtual void OnStart()
        {
        }

        protected internal virtual void OnStop()
        {
        }

        protected internal virtual void OnDestroy()
        {
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu) => false;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public virtual void OnBackPressed() => Finish();

        public void SetContentView(int layoutResID) => content = new LayoutInflater(this).Inflate(layoutResID, null);

        public View FindViewById(int id) => content == null ? null : content.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public void Finish() => Host.Post(() => Host.Finish(this));

        public void StartActivity(Type type) => Host.Post(() => Host.Launch(type));

        /// <summary>
        /// This stub only passes the intent's text to Host.Report, whereas Android starts the
        /// activity the intent resolves to.
        /// </summary>
        public void StartActivity(Intent intent) => Host.Post(() => Host.Report("intent: " + intent));

        public void RunOnUiThread(Action action)
        {
            if (Host.OnUiThread)
            {
                action();
            }
            else
            {
                Host.Post(action);
            }
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) => Which = which;

        public int Which { get; private set; }
    }

    public class Dialog : Java.Lang.Object
    {
        internal readonly Activity owner;
        internal readonly List<View> views = new List<View>();
        internal bool cancelable = true;
        internal string title;

        public Dialog(Context context) => owner = context as Activity;

        /// <summary>
        /// The theme is ignored in this stub, whereas Android styles the dialog with it.
        /// </summary>
        public Dialog(Context context, int theme) : this(context)
        {
        }

        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;

        public void AddContentView(View view, ViewGroup.LayoutParams layoutParams) => views.Add(view);

        public void SetTitle(string title) => this.title = title;

        /// <summary>
        /// Empty body in this stub, so touches outside are never acted on. On Android this call
        /// sets whether a touch outside the window cancels the dialog.
        /// </summary>
        public void SetCanceledOnTouchOutside(bool cancel)
        {
        }

        public void Show()
        {
            if (!Host.Dialogs.Contains(this))
            {
                Host.Dialogs.Add(this);
            }
        }

        public void Dismiss()
        {
            if (Host.Dialogs.Remove(this) && DismissEvent != null)
            {
                Host.Post(() => DismissEvent(this, EventArgs.Empty));
            }
        }

        internal void Cancel()
        {
            if (cancelable)
            {
                CancelEvent?.Invoke(this, EventArgs.Empty);
                Dismiss();
            }
        }
    }

    public class AlertDialog : Dialog
    {
        internal string message;
        internal readonly List<Tuple<string, int, EventHandler<DialogClickEventArgs>>> buttons = new List<Tuple<string, int, EventHandler<DialogClickEventArgs>>>();

        protected AlertDialog(Context context) : base(context)
        {
        }

        internal void Click(int index)
        {
            buttons[index].Item3?.Invoke(this, new DialogClickEventArgs(buttons[index].Item2));
            Dismiss();
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog;

            public Builder(Context context) => dialog = new AlertDialog(context);

            public Builder SetTitle(string title)
            {
                dialog.title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                dialog.message = message;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(-1, text, handler);

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(-3, text, handler);

            Builder SetButton(int which, string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.buttons.RemoveAll(b => b.Item2 == which);
                dialog.buttons.Add(Tuple.Create(text, which, handler));
                return this;
            }

            public AlertDialog Show()
            {
                dialog.Show();
                return dialog;
            }
        }
    }

    public class ProgressDialog : AlertDialog
    {
        ProgressDialog(Context context) : base(context)
        {
        }

        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate)
        {
            var dialog = new ProgressDialog(context) { title = title, message = message, cancelable = false };
            dialog.Show();
            return dialog;
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public class Toast : Java.Lang.Object
    {
        string text;

        /// <summary>
        /// The duration is ignored in this stub, whereas Android keeps the toast on screen for a
        /// short or long time according to it.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };

        /// <summary>
        /// Nothing is drawn in this stub; the text only goes to Host.Report. Android shows it
        /// briefly over the screen.
        /// </summary>
        public void Show() => Host.Report("toast: " + text);
    }
}
