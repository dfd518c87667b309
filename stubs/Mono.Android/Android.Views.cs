// Stand-in for Android.Views of the Android host (see README): the view tree, and the LayoutInflater
// that builds it from the app's layout XML (embedded as Resources/layout/<Name>.axml).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;
using Android.Widget;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public class View : Java.Lang.Object
    {
        internal View parent;
        internal Graphics.Color? background;

        public View(Context context) => Context = context;

        public Context Context { get; private set; }
        public int Id { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Selected { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public event EventHandler Click;

        internal virtual IEnumerable<View> Children => Enumerable.Empty<View>();

        internal virtual void PerformClick() => Click?.Invoke(this, EventArgs.Empty);

        public void SetBackgroundColor(Graphics.Color color) => background = color;

        public void SetPadding(int left, int top, int right, int bottom)
        {
        }

        public void SetMinimumWidth(int minWidth)
        {
        }

        public void SetMinimumHeight(int minHeight)
        {
        }

        public bool RequestFocus() => true;

        public View FindViewById(int id) => id == Id ? this : Children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
    }

    public abstract class ViewGroup : View
    {
        internal readonly List<View> children = new List<View>();

        protected ViewGroup(Context context) : base(context)
        {
        }

        internal override IEnumerable<View> Children => children;

        /// <summary>
        /// A child that already has a parent is moved without complaint here, unlike Android, which
        /// throws IllegalStateException.
        /// </summary>
        public void AddView(View child)
        {
            child.parent = this;
            children.Add(child);
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int FillParent = -1;
            public const int MatchParent = -1;

            public LayoutParams(int width, int height)
            {
            }
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context context;

        internal LayoutInflater(Context context) => this.context = context;

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            string name = Host.Layouts[resource];
            XElement xml;
            using (var s = Host.App.GetManifestResourceStream("Resources/layout/" + name + ".axml"))
            {
                xml = XDocument.Load(s).Root;
            }
            View view = Build(xml);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        /// <summary>
        /// Only the id, tag, text, visibility and drawer attributes are read, so LayoutParameters
        /// stays null on inflated views, unlike Android, which fills it from the layout attributes.
        /// </summary>
        View Build(XElement e)
        {
            // Only Android.Widget types are looked up, so a fully qualified custom view name or a
            // View element fails, unlike Android's inflater.
            Type type = typeof(View).Assembly.GetType("Android.Widget." + e.Name.LocalName, true);
            View view = (View)Activator.CreateInstance(type, context);
            XNamespace a = Host.AndroidNs;
            view.Id = Host.IdOf((string)e.Attribute(a + "id"));
            string tag = (string)e.Attribute(a + "tag");
            if (tag != null)
            {
                view.Tag = tag;
            }
            string text = (string)e.Attribute(a + "text");
            if (text != null && view is TextView)
            {
                ((TextView)view).Text = text;
            }
            string visibility = (string)e.Attribute(a + "visibility");
            view.Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            var drawer = view as SlidingDrawer;
            if (drawer != null)
            {
                drawer.handleId = Host.IdOf((string)e.Attribute(a + "handle"));
                drawer.contentId = Host.IdOf((string)e.Attribute(a + "content"));
            }
            var group = view as ViewGroup;
            foreach (View child in e.Elements().Select(Build))
            {
                group?.AddView(child);
            }
            return view;
        }
    }

    public interface IMenuItem
    {
        int ItemId { get; }
    }

    public interface IMenu
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);
    }

    class MenuItem : Java.Lang.Object, IMenuItem
    {
        public int ItemId { get; set; }
        internal int order;
        internal string title;
    }

    class Menu : Java.Lang.Object, IMenu
    {
        internal readonly List<MenuItem> items = new List<MenuItem>();

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem { ItemId = itemId, order = order, title = title };
            items.Add(item);
            return item;
        }
    }
}
