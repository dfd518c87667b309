// Stand-in for Android.Widget and Android.Text of the Android host (see README): the widgets the app's
// layouts and adapters use. Adapters are asked for their item views when the device shows or clicks them.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        string text = "";
        internal List<Java.Lang.Object> spans;

        public TextView(Context context) : base(context)
        {
        }

        public enum BufferType
        {
            Normal
        }

        public string Text
        {
            get { return text; }
            set
            {
                text = value ?? "";
                spans = null;
            }
        }

        public float TextSize { get; set; } = 14f;

        public void SetTextColor(Color color)
        {
        }

        public void Append(string text) => Text += text;

        public void SetText(string text, BufferType type) => Text = text;

        public void SetText(Java.Lang.ICharSequence text, BufferType type)
        {
            Text = text.ToString();
            spans = (text as Text.SpannableString)?.spans;
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class CheckedTextView : TextView
    {
        public CheckedTextView(Context context) : base(context)
        {
        }

        public bool Checked { get; set; }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public enum ScaleType
        {
            FitXy
        }

        public void SetImageBitmap(Bitmap bm)
        {
        }

        public void SetScaleType(ScaleType scaleType)
        {
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }
    }

    public class SlidingDrawer : ViewGroup
    {
        internal int handleId, contentId;

        public SlidingDrawer(Context context) : base(context)
        {
        }

        public bool IsOpened { get; private set; }

        public void Open() => IsOpened = true;

        public void Close() => IsOpened = false;

        public void Toggle() => IsOpened = !IsOpened;

        internal bool Shows(View child) => child.Id != contentId || IsOpened;
    }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        /// <summary>
        /// The body is empty because there are no observers to notify here; adapters are asked for
        /// their views again each time they are needed, unlike Android, which tells its observers
        /// to refresh.
        /// </summary>
        public void NotifyDataSetChanged()
        {
        }
    }

    public enum ChoiceMode
    {
        None = 0,
        Single = 1
    }

    public abstract class AdapterView : ViewGroup
    {
        BaseAdapter adapter;

        protected AdapterView(Context context) : base(context)
        {
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; private set; }
            public View View { get; private set; }
            public int Position { get; private set; }
            public long Id { get; private set; }
        }

        public class ItemLongClickEventArgs : ItemClickEventArgs
        {
            public ItemLongClickEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id)
            {
            }
        }

        public class ItemSelectedEventArgs : ItemClickEventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id)
            {
            }
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public BaseAdapter Adapter
        {
            get { return adapter; }
            set
            {
                adapter = value;
                SelectedItemPosition = -1;
                if (this is Gallery && value != null && value.Count > 0)
                {
                    SelectedItemPosition = 0;
                    Host.Post(() => { if (adapter == value) { PerformItem(0, 's'); } });
                }
            }
        }

        public int SelectedItemPosition { get; private set; }

        internal void PerformItem(int position, char kind)
        {
            // A new view is built with no convertView on each call, so the event gets a fresh view
            // rather than the one on screen, unlike Android, which passes the view that was shown.
            View view = adapter.GetView(position, null, this);
            long id = adapter.GetItemId(position);
            if (kind == 'c')
            {
                ItemClick?.Invoke(this, new ItemClickEventArgs(this, view, position, id));
            }
            else if (kind == 'l')
            {
                ItemLongClick?.Invoke(this, new ItemLongClickEventArgs(this, view, position, id));
            }
            else
            {
                SelectedItemPosition = position;
                ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, view, position, id));
            }
        }
    }

    public abstract class AbsListView : AdapterView
    {
        protected AbsListView(Context context) : base(context)
        {
        }

        public ChoiceMode ChoiceMode { get; set; }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context)
        {
        }
    }

    public class GridView : AbsListView
    {
        public GridView(Context context) : base(context)
        {
        }
    }

    public class Gallery : AdapterView
    {
        public Gallery(Context context) : base(context)
        {
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }
}

namespace Android.Text
{
    public enum SpanTypes
    {
        ExclusiveExclusive = 33
    }

    public class SpannableString : Java.Lang.Object, Java.Lang.ICharSequence
    {
        internal readonly List<Java.Lang.Object> spans = new List<Java.Lang.Object>();

        public SpannableString(string source) => value = source;

        public int Length() => ((string)value).Length;

        /// <summary>
        /// Only the span object is kept, and start, end and flags are ignored, unlike Android,
        /// which records the range each span covers.
        /// </summary>
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) => spans.Add(what);
    }
}

namespace Android.Text.Style
{
    public class StrikethroughSpan : Java.Lang.Object
    {
    }

    public class UnderlineSpan : Java.Lang.Object
    {
    }
}
