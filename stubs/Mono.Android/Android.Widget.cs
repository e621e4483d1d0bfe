// Стенд-ин пакета Android.Widget из Mono.Android: виджеты, адаптеры списков, всплывающие сообщения.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Host;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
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

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        string text = "";

        public string Text
        {
            get { return text; }
            // A null value is stored and read back as null here, while Android's TextView turns
            // null text into an empty string.
            set
            {
                CheckThread();
                text = value;
            }
        }

        public string Hint { get; set; }
        public float TextSize { get; set; }
        public GravityFlags Gravity { get; set; }
        /// <summary>
        /// The color setters, SetWidth, SetHeight and SetLines have empty bodies here, so they
        /// change nothing; on Android they set the text color, the size and the number of lines.
        /// </summary>
        public void SetTextColor(Color color)
        {
        }

        public void SetTextColor(ColorStateList colors)
        {
        }

        public void SetWidth(int pixels)
        {
        }

        public void SetHeight(int pixels)
        {
        }

        public void SetLines(int lines)
        {
        }

        internal override string Describe()
        {
            var text = "\"" + (Text ?? "").Replace("\n", "\\n") + "\"";
            return string.IsNullOrEmpty(Text) && !string.IsNullOrEmpty(Hint) ? text + " (hint \"" + Hint + "\")" : text;
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class CompoundButton : Button
    {
        public CompoundButton(Context context) : base(context)
        {
        }

        public bool Checked { get; set; }

        internal override void PerformClick()
        {
            Checked = !Checked;
            base.PerformClick();
        }

        internal override string Describe()
        {
            return (Checked ? "[x] " : "[ ] ") + base.Describe();
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }
    }

    public class ImageView : View
    {
        string image;

        public ImageView(Context context) : base(context)
        {
        }

        public void SetImageResource(int resId)
        {
            image = AppResources.NameOf("drawable", resId);
        }

        internal override string Describe()
        {
            return image ?? "";
        }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context)
        {
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public class Toast : Java.Lang.Object
    {
        readonly string text;

        Toast(string text)
        {
            this.text = text;
        }

        /// <summary>
        /// Context and duration are ignored here, and Show only reports the text to the host; on
        /// Android the duration decides how long the toast stays on screen.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(text);
        }

        public void Show()
        {
            AndroidHost.Current?.Report("toast: " + text);
        }
    }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        protected BaseAdapter()
        {
        }

        protected BaseAdapter(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public abstract int Count { get; }

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            return GetView(position, convertView, parent);
        }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        protected BaseAdapter()
        {
        }

        protected BaseAdapter(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position)
        {
            return new JavaValue(this[position]);
        }
    }

    public class ArrayAdapter<T> : BaseAdapter<T>
    {
        readonly Context context;
        readonly int resource;
        readonly List<T> objects;
        int dropDownResource;

        public ArrayAdapter(Context context, int resource, IList<T> objects)
        {
            this.context = context;
            this.resource = resource;
            // Как на Android: адаптер держит свою копию списка
            this.objects = objects.ToList();
            dropDownResource = resource;
        }

        public override int Count => objects.Count;

        public override T this[int position] => objects[position];

        public override long GetItemId(int position)
        {
            return position;
        }

        public void SetDropDownViewResource(int resource)
        {
            dropDownResource = resource;
        }

        /// <summary>
        /// A new view is inflated on every call and convertView is ignored, whereas Android's
        /// ArrayAdapter reuses a convertView that is not null.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            return ViewFor(resource, position);
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            return ViewFor(dropDownResource, position);
        }

        View ViewFor(int layout, int position)
        {
            var view = Inflater.Inflate(context, layout);
            // A layout that is not itself a TextView falls back to its Text1 child here; Android's
            // ArrayAdapter built with this constructor throws for such a layout.
            var text = view as TextView ?? view.FindViewById<TextView>(Android.Resource.Id.Text1);
            text.Text = objects[position]?.ToString();
            return view;
        }
    }

    /// <summary>Значение .NET, отданное адаптером как объект Java.</summary>
    internal sealed class JavaValue : Java.Lang.Object
    {
        readonly object value;

        internal JavaValue(object value)
        {
            this.value = value;
        }

        public override string ToString()
        {
            return value?.ToString();
        }
    }

    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context)
        {
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public IOnItemClickListener OnItemClickListener { get; set; }

        public IOnItemSelectedListener OnItemSelectedListener { get; set; }

        internal void PerformItemClick(View view, int position)
        {
            OnItemClickListener?.OnItemClick(this, view, position, position);
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, view, position, position));
        }

        public interface IOnItemClickListener : IJavaObject
        {
            void OnItemClick(AdapterView parent, View view, int position, long id);
        }

        public interface IOnItemSelectedListener : IJavaObject
        {
            void OnItemSelected(AdapterView parent, View view, int position, long id);
            void OnNothingSelected(AdapterView parent);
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

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    public class ListView : AdapterView
    {
        public ListView(Context context) : base(context)
        {
        }

        public BaseAdapter Adapter { get; set; }

        /// <summary>Строки списка, прочитанные из адаптера в момент показа.</summary>
        internal View[] Rows()
        {
            return Enumerable.Range(0, Adapter?.Count ?? 0).Select(i => Adapter.GetView(i, null, this)).ToArray();
        }
    }

    public class Spinner : AdapterView
    {
        int selected;

        public Spinner(Context context) : base(context)
        {
        }

        BaseAdapter adapter;

        public BaseAdapter Adapter
        {
            get { return adapter; }
            // Setting an adapter here only resets the selection to 0 and calls no listener; on
            // Android the Spinner also reports its first selection to OnItemSelectedListener once
            // it is laid out.
            set { adapter = value; selected = 0; }
        }

        public Java.Lang.Object SelectedItem => adapter != null && selected < adapter.Count ? adapter.GetItem(selected) : null;

        internal void Choose(int position)
        {
            var view = adapter.GetDropDownView(position, null, this);
            selected = position;
            OnItemSelectedListener?.OnItemSelected(this, view, position, position);
        }

        internal override string Describe()
        {
            var entries = Enumerable.Range(0, adapter?.Count ?? 0).Select(i => adapter.GetItem(i).ToString());
            return "\"" + SelectedItem + "\" (entries: " + string.Join(", ", entries) + ")";
        }
    }
}
