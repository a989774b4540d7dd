// Stand-in for Android's app and content API (Android.App, Android.Content): not Android. Activities,
// fragments, dialogs, toasts, intents and preferences run on the phone runtime in Host.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.Host;
using Android.OS;
using Android.Telephony;
using Android.Views;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string ReadPhoneState = "android.permission.READ_PHONE_STATE";
        }
    }

    public static class Resource
    {
        public static class Id
        {
            public const int Home = 16908332;
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }
}

namespace Android.Content
{
    public abstract class Context
    {
        public const string LayoutInflaterService = "layout_inflater";
        public const string TelephonyService = "phone";

        public string PackageName => Device.PackageName;
        public Context ApplicationContext => Android.App.Application.Context;

        public ISharedPreferences GetSharedPreferences(string name, int mode) => new SharedPreferences(Device.Preferences(name));

        public object GetSystemService(string name)
        {
            if (name == LayoutInflaterService)
                return new LayoutInflater(this);
            return name == TelephonyService ? new TelephonyManager() : null;
        }

        public Permission CheckSelfPermission(string permission) => Device.Granted(permission) ? Permission.Granted : Permission.Denied;

        public void StartActivity(Type type) => Device.Launch(type);

        /// <summary>An intent for an activity of the app starts it; any other the phone shows.</summary>
        public void StartActivity(Intent intent)
        {
            // An implicit intent is only printed here and never throws; Android throws
            // ActivityNotFoundException when no installed app handles the intent.
            if (intent.Component != null)
                Device.Launch(intent.Component);
            else
                Device.Print("intent: " + intent);
        }
    }

    public class Intent
    {
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";

        internal readonly Type Component;
        readonly string action;
        readonly Android.Net.Uri data;
        string type;
        readonly List<string> extras = new List<string>();

        public Intent(Context context, Type type) { Component = type; }
        public Intent(string action) { this.action = action; }
        public Intent(string action, Android.Net.Uri uri) : this(action) { data = uri; }

        public Intent SetType(string type)
        {
            this.type = type;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            // Each extra is appended as text, so putting the same name twice keeps both values,
            // whereas an Android intent's extras replace the earlier value of a name.
            extras.Add(name + "=\"" + value + "\"");
            return this;
        }

        /// <summary>The phone's chooser offers the target intent under the title.</summary>
        public static Intent CreateChooser(Intent target, string title) => target.PutExtra("android.intent.extra.TITLE", title);

        public override string ToString() => string.Join(" ", new[] { action, data?.ToString(), type }.Concat(extras).Where(s => s != null));
    }

    public class ActivityNotFoundException : Exception
    {
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        bool GetBoolean(string key, bool defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor Clear();
        bool Commit();
    }

    /// <summary>One preferences file of the phone's store; a commit writes the store to PHONE_DATA.</summary>
    class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
    {
        readonly Dictionary<string, object> values;

        public SharedPreferences(Dictionary<string, object> values) { this.values = values; }

        public string GetString(string key, string defValue) => Get(key, defValue);
        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
        /// <summary>
        /// The editor is the store itself, so each put or clear takes effect at once, before
        /// Commit. Android's editor buffers changes until commit or apply, and applies a Clear
        /// before that editor's puts.
        /// </summary>
        public ISharedPreferencesEditor Edit() => this;
        public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
        public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);

        public ISharedPreferencesEditor Clear()
        {
            lock (values) values.Clear();
            return this;
        }

        /// <summary>
        /// Commit writes the whole store and reports true whatever happens, unlike Android, where a
        /// commit that fails to write returns false.
        /// </summary>
        public bool Commit()
        {
            Device.SavePreferences();
            return true;
        }

        T Get<T>(string key, T defValue)
        {
            lock (values) return values.TryGetValue(key, out object value) ? (T)value : defValue;
        }

        ISharedPreferencesEditor Put(string key, object value)
        {
            lock (values) values[key] = value;
            return this;
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    public class Activity : Context
    {
        internal readonly List<object> Layers = new List<object>();

        public Activity()
        {
            Title = GetType().GetCustomAttribute<ActivityAttribute>()?.Label;
        }

        public string Title { get; set; }
        public View ContentView { get; private set; }
        public FragmentManager FragmentManager => new FragmentManager(this);

        protected internal virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public void SetContentView(int layoutResID) => ContentView = new LayoutInflater(this).Inflate(layoutResID, null);

        public T FindViewById<T>(int id) where T : View => ContentView?.FindViewById<T>(id);

        public virtual void OnBackPressed() => Finish();

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public void RequestPermissions(string[] permissions, int requestCode) => Device.Ask(this, permissions, requestCode);

        /// <summary>True after a denial that is not final, as Android answers.</summary>
        public bool ShouldShowRequestPermissionRationale(string permission) =>
            !Device.Granted(permission) && Device.Denials(permission) > 0 && !Device.Final(permission);

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        /// <summary>
        /// Finishing only removes the activity, and no lifecycle callbacks such as OnDestroy run
        /// here, unlike Android.
        /// </summary>
        public void Finish() => Device.Finish(this);

        /// <summary>
        /// This closes every activity of the app, while Android finishes only this activity and
        /// those below it in the current task that share its affinity.
        /// </summary>
        public void FinishAffinity() => Device.Stop();
    }

    public class Fragment : Java.Lang.Object
    {
        public Activity Activity { get; internal set; }
        public FragmentManager FragmentManager => Activity.FragmentManager;

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
    }

    public class FragmentManager
    {
        readonly Activity activity;

        internal FragmentManager(Activity activity) { this.activity = activity; }

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(activity);
    }

    public class FragmentTransaction
    {
        readonly Activity activity;
        readonly List<Action> steps = new List<Action>();

        internal FragmentTransaction(Activity activity) { this.activity = activity; }

        /// <summary>After the current callback the fragment's view replaces the container's children.</summary>
        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            steps.Add(() =>
            {
                var container = activity.FindViewById<ViewGroup>(containerViewId)
                    ?? throw new ArgumentException("No view found for id 0x" + containerViewId.ToString("x") + " for fragment " + fragment.GetType().Name);
                fragment.Activity = activity;
                fragment.OnCreate(null);
                var view = fragment.OnCreateView(new LayoutInflater(activity), container, null);
                container.RemoveAllViews();
                if (view != null)
                    container.AddView(view);
            });
            return this;
        }

        /// <summary>Nothing pops the back stack here: the app's activities handle back themselves.</summary>
        public FragmentTransaction AddToBackStack(string name) => this;

        /// <summary>
        /// Returns 0 whether or not AddToBackStack was called, while Android returns the back stack
        /// entry id, or a negative number when the transaction is not on the back stack.
        /// </summary>
        public int Commit()
        {
            steps.ForEach(Device.Post);
            return 0;
        }
    }

    public class AlertDialog
    {
        readonly Context context;

        AlertDialog(Context context) { this.context = context; }

        public View View { get; private set; }
        public bool Cancelable { get; private set; } = true;

        /// <summary>
        /// A context that is not a live activity puts the dialog over the top activity here, where
        /// Android throws a BadTokenException for a window without an activity token.
        /// </summary>
        public void Show() => Device.Show(context as Activity, this);

        public void Hide() => Device.Hide(this);

        public void Dismiss() => Device.Hide(this);

        public class Builder
        {
            readonly AlertDialog dialog;

            public Builder(Context context) { dialog = new AlertDialog(context); }

            public Builder SetView(View view)
            {
                dialog.View = view;
                return this;
            }

            public Builder SetCancelable(bool cancelable)
            {
                dialog.Cancelable = cancelable;
                return this;
            }

            public AlertDialog Create() => dialog;
        }
    }
}
