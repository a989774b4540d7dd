// Stand-in for the Android support libraries (AppCompat, support-v4, design): not the real ones.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;

namespace Android.Support.V7.App
{
    using Toolbar = Android.Support.V7.Widget.Toolbar;

    public class AppCompatActivity : Activity
    {
        public void SetSupportActionBar(Toolbar toolbar) => toolbar.Owner = this;
    }

    public class ActionBarDrawerToggle : DrawerLayout.IDrawerListener
    {
        public ActionBarDrawerToggle(Activity activity, DrawerLayout drawerLayout, Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
        }

        /// <summary>The phone draws no drawer icon, so there is nothing to sync.</summary>
        public void SyncState()
        {
        }
    }
}

namespace Android.Support.V7.Widget
{
    /// <summary>As the support action bar it shows its activity's title.</summary>
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }

        internal Activity Owner;

        public string Title => Owner?.Title;
    }
}

namespace Android.Support.V4.Widget
{
    public class DrawerLayout : ViewGroup
    {
        public DrawerLayout(Context context) : base(context) { }

        public void SetDrawerListener(IDrawerListener listener)
        {
        }

        /// <summary>The phone always lists the drawer's items, open or closed.</summary>
        public void CloseDrawers()
        {
        }

        public interface IDrawerListener
        {
        }
    }
}

namespace Android.Support.Design.Widget
{
    public class NavigationView : FrameLayout
    {
        public NavigationView(Context context) : base(context) { }

        public List<MenuItem> Menu { get; internal set; } = new List<MenuItem>();

        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        public void PerformItemSelected(MenuItem item) => NavigationItemSelected?.Invoke(this, new NavigationItemSelectedEventArgs(item));

        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(IMenuItem menuItem) { MenuItem = menuItem; }

            public IMenuItem MenuItem { get; }
        }
    }
}
