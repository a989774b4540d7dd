// Stand-in for Android's views and widgets (Android.Views, Android.Widget): not Android. The inflater
// reads Resources/layout/NAME.axml beside the app's assembly and the phone draws the views as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Android.Content;
using Android.Host;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public class View
    {
        public View(Context context) { }

        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public float Alpha { get; set; } = 1;

        public event EventHandler Click;

        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        public View FindViewById(int id) => Find(id);

        public T FindViewById<T>(int id) where T : View => (T)Find(id);

        internal virtual View Find(int id) => Id == id ? this : null;
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public int ChildCount
        {
            get { lock (children) return children.Count; }
        }

        public View GetChildAt(int index)
        {
            lock (children) return index < children.Count ? children[index] : null;
        }

        /// <summary>
        /// Any thread may change children here; Android throws CalledFromWrongThreadException when
        /// a thread other than the UI thread changes a shown view's hierarchy.
        /// </summary>
        public void AddView(View child)
        {
            lock (children) children.Add(child);
        }

        public void RemoveAllViews()
        {
            lock (children) children.Clear();
        }

        internal override View Find(int id)
        {
            View found = base.Find(id);
            for (int i = 0; found == null && i < ChildCount; i++)
                found = GetChildAt(i).Find(id);
            return found;
        }
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        IMenuItem SetChecked(bool @checked);
    }

    public class MenuItem : IMenuItem
    {
        public MenuItem(int itemId, string title)
        {
            ItemId = itemId;
            Title = title;
        }

        public int ItemId { get; }
        public string Title { get; }
        /// <summary>
        /// This stub keeps no checked state; Android marks the item checked.
        /// </summary>
        public IMenuItem SetChecked(bool @checked) => this;
    }

    public class LayoutInflater
    {
        static readonly Dictionary<string, Type> types = typeof(View).Assembly.GetTypes()
            .Where(t => typeof(View).IsAssignableFrom(t)).ToDictionary(t => t.Name);
        readonly Context context;

        internal LayoutInflater(Context context) { this.context = context; }

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            View view = Build(XDocument.Load(Device.LayoutFile(resource)).Root);
            if (!attachToRoot || root == null)
                return view;
            root.AddView(view);
            return root;
        }

        View Build(XElement element)
        {
            var view = (View)Activator.CreateInstance(types[element.Name.LocalName.Split('.').Last()], context);
            foreach (XAttribute attribute in element.Attributes())
            {
                string value = attribute.Value;
                switch (attribute.Name.LocalName)
                {
                    case "id":
                        view.Id = Device.IdOf(value.Split('/').Last());
                        break;
                    case "text":
                        ((Android.Widget.TextView)view).Text = value;
                        break;
                    case "hint":
                        ((Android.Widget.TextView)view).Hint = value;
                        break;
                    case "visibility":
                        view.Visibility = Enum.Parse<ViewStates>(value, true);
                        break;
                    case "menu":
                        ((Android.Support.Design.Widget.NavigationView)view).Menu = XDocument.Load(Device.ResourceFile(value)).Descendants("item")
                            .Select(i => new MenuItem(Device.IdOf(Attr(i, "id").Split('/').Last()), Attr(i, "title"))).ToList();
                        break;
                }
            }
            foreach (XElement child in element.Elements())
                ((ViewGroup)view).AddView(Build(child));
            return view;
        }

        static string Attr(XElement element, string name) => element.Attributes().First(a => a.Name.LocalName == name).Value;
    }
}

namespace Android.Widget
{
    using Android.Views;

    public enum ToastLength
    {
        Short,
        Long
    }

    public class Toast
    {
        readonly string text;

        Toast(string text) { this.text = text; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => Device.Print("toast: " + text);
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }

        public string Text { get; set; } = "";
        public string Hint { get; set; }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
    }

    public class ProgressBar : View
    {
        int progress;

        public ProgressBar(Context context) : base(context) { }

        public int Progress => progress;

        /// <summary>
        /// Android keeps progress between 0 and the bar's max; this stub adds without bounds.
        /// </summary>
        public void IncrementProgressBy(int diff) => Interlocked.Add(ref progress, diff);
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
    }

    /// <summary>A list shows one view a position, each made by its adapter's GetView.</summary>
    public class AbsListView : ViewGroup
    {
        public AbsListView(Context context) : base(context) { }

        public BaseAdapter Adapter { get; set; }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context) { }
    }

    public class GridView : AbsListView
    {
        public GridView(Context context) : base(context) { }

        public int NumColumns { get; set; } = 1;
    }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
    }
}
