// Stand-in: the phone runtime behind the Android API stand-in, not Android. One phone at a time: the
// UI thread is the thread that started it, and what the app posts runs when the phone runs its queue.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Gms.Ads;
using Android.Runtime;
using Android.Views;

namespace Android.Host
{
    public static class Device
    {
        static readonly object sync = new object();
        static readonly List<string> output = new List<string>();
        static readonly List<Activity> activities = new List<Activity>();
        static BlockingCollection<Action> queue = new BlockingCollection<Action>();
        static CancellationTokenSource session = new CancellationTokenSource();
        static Thread ui;
        static string data, dir;
        static Type resource;
        static Dictionary<string, Dictionary<string, object>> prefs;
        static Activity asker;
        static int askCode;

        public static bool Connected = true;
        public static bool Closed { get; private set; } = true;
        public static string[] Asked { get; private set; }
        internal static string PackageName;
        internal static bool OnUiThread => Thread.CurrentThread == ui;
        internal static CancellationToken Session => session.Token;

        public static Activity Top
        {
            get { lock (sync) return activities.LastOrDefault(); }
        }

        /// <summary>Starts the app's MainLauncher activity on a phone whose data lives in dataDir.</summary>
        public static void Start(Assembly app, string dataDir)
        {
            Stop();
            dir = Path.GetDirectoryName(app.Location);
            resource = app.GetType(app.GetCustomAttribute<ResourceDesignerAttribute>().FullName);
            PackageName = XDocument.Load(Path.Combine(dir, "Properties", "AndroidManifest.xml")).Root.Attribute("package").Value;
            data = dataDir;
            Directory.CreateDirectory(data);
            string file = Path.Combine(data, "shared_prefs.json");
            prefs = File.Exists(file)
                ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, JsonElement>>>(File.ReadAllText(file))
                    .ToDictionary(p => p.Key, p => p.Value.ToDictionary(v => v.Key, v => v.Value.ValueKind == JsonValueKind.String ? (object)v.Value.GetString() : v.Value.GetBoolean()))
                : new Dictionary<string, Dictionary<string, object>>();
            queue = new BlockingCollection<Action>();
            session = new CancellationTokenSource();
            ui = Thread.CurrentThread;
            Closed = false;
            Connected = true;
            Asked = null;
            lock (sync) output.Clear();
            Launch(app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true));
            RunPosted();
        }

        /// <summary>Closes the app: every activity goes, and threads parked in Looper.Loop end.</summary>
        public static void Stop()
        {
            lock (sync)
            {
                activities.Clear();
                Closed = true;
            }
            session.Cancel();
        }

        public static void Print(string line)
        {
            lock (sync) output.Add(line);
        }

        public static List<string> TakeOutput()
        {
            lock (sync)
            {
                var lines = output.ToList();
                output.Clear();
                return lines;
            }
        }

        /// <summary>Runs app code as Android does: an exception that leaves it stops the app.</summary>
        public static void Run(Action action)
        {
            if (Closed)
                return;
            try
            {
                action();
            }
            catch (Exception e)
            {
                Print("crash: " + e.GetType().FullName + ": " + e.Message);
                Stop();
            }
        }

        internal static void Post(Action action) => queue.Add(action);

        /// <summary>A poster bound to this phone, for a worker thread that may outlive it.</summary>
        internal static Action<Action> Poster()
        {
            var q = queue;
            return q.Add;
        }

        public static void RunPosted()
        {
            while (!Closed && queue.TryTake(out Action action))
                Run(action);
        }

        public static void Wait(TimeSpan time)
        {
            var end = DateTime.UtcNow + time;
            for (var left = time; !Closed && left > TimeSpan.Zero; left = end - DateTime.UtcNow)
                if (queue.TryTake(out Action action, left))
                    Run(action);
            RunPosted();
        }

        internal static void Launch(Type type) => Post(() =>
        {
            var activity = (Activity)Activator.CreateInstance(type);
            lock (sync) activities.Add(activity);
            activity.OnCreate(null);
        });

        internal static void Finish(Activity activity)
        {
            lock (sync)
            {
                activities.Remove(activity);
                if (activities.Count == 0)
                    Stop();
            }
        }

        /// <summary>Puts a dialog or an interstitial on top of an activity's screen.</summary>
        internal static void Show(Activity owner, object layer)
        {
            lock (sync)
            {
                owner = owner != null && activities.Contains(owner) ? owner : activities.LastOrDefault();
                owner?.Layers.Remove(layer);
                owner?.Layers.Add(layer);
            }
        }

        internal static void Hide(object layer)
        {
            lock (sync) activities.ForEach(a => a.Layers.Remove(layer));
        }

        public static object TopLayer(Activity activity)
        {
            lock (sync) return activity.Layers.LastOrDefault();
        }

        /// <summary>The views that take taps: the top dialog's, else the top activity's unless an ad covers it.</summary>
        public static View TopView()
        {
            Activity top = Top;
            if (top == null || Asked != null)
                return null;
            object layer = TopLayer(top);
            return layer is AlertDialog dialog ? dialog.View : layer == null ? top.ContentView : null;
        }

        public static void Back()
        {
            if (Asked != null)
            {
                Answer(false);
                return;
            }
            var top = Top;
            var layer = TopLayer(top);
            if (layer is AlertDialog dialog)
            {
                if (dialog.Cancelable)
                    Hide(dialog);
            }
            else if (layer is InterstitialAd ad)
                Run(ad.Close);
            else
                Run(top.OnBackPressed);
        }

        /// <summary>Taps the shown interstitial, else the first loaded banner on the screen.</summary>
        public static bool TapAd()
        {
            if (TopLayer(Top) is InterstitialAd ad)
                Run(ad.Tap);
            else if (Find(TopView(), v => v is AdView { IsLoaded: true }) is AdView banner)
                Run(banner.Tap);
            else
                return false;
            return true;
        }

        /// <summary>The first visible view, depth first, that matches.</summary>
        public static View Find(View view, Func<View, bool> match)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                return null;
            if (match(view))
                return view;
            var group = view as ViewGroup;
            View found = null;
            for (int i = 0; found == null && group != null && i < group.ChildCount; i++)
                found = Find(group.GetChildAt(i), match);
            return found;
        }

        /// <summary>The permissions that one answer file under the phone's data holds, a line each.</summary>
        static string[] Answers(string file) =>
            File.Exists(Path.Combine(data, file)) ? File.ReadAllLines(Path.Combine(data, file)) : new string[0];

        internal static bool Granted(string permission) => Answers("grants").Contains(permission);

        internal static int Denials(string permission) => Answers("denials").Count(p => p == permission);

        /// <summary>From API 30 a second denial is final, as on Android 11: no prompt is shown again.</summary>
        internal static bool Final(string permission) => (int)OS.Build.VERSION.SdkInt >= 30 && Denials(permission) >= 2;

        internal static void Ask(Activity activity, string[] permissions, int requestCode)
        {
            asker = activity;
            askCode = requestCode;
            Asked = permissions;
            if (permissions.All(Final))
                Post(() => Answer(false));
        }

        /// <summary>Answers the permission prompt: a grant or a denial is kept under the phone's data.</summary>
        public static void Answer(bool allow)
        {
            var permissions = Asked;
            if (permissions == null)
                return;
            Asked = null;
            File.AppendAllLines(Path.Combine(data, allow ? "grants" : "denials"), permissions);
            // Every permission in the request gets the same answer here, while Android prompts for
            // each permission group, so the results of one request can differ.
            var results = permissions.Select(p => allow ? Content.PM.Permission.Granted : Content.PM.Permission.Denied).ToArray();
            Run(() => asker.OnRequestPermissionsResult(askCode, permissions, results));
        }

        internal static Dictionary<string, object> Preferences(string name)
        {
            lock (sync)
            {
                if (!prefs.TryGetValue(name, out var values))
                    prefs[name] = values = new Dictionary<string, object>();
                return values;
            }
        }

        internal static void SavePreferences()
        {
            lock (sync) File.WriteAllText(Path.Combine(data, "shared_prefs.json"), JsonSerializer.Serialize(prefs));
        }

        static FieldInfo[] Fields(string kind) => resource.GetNestedType(kind).GetFields();

        /// <summary>The app's Resource.Id value of a name, or 0.</summary>
        public static int IdOf(string name) => (int?)Fields("Id").FirstOrDefault(f => f.Name == name)?.GetValue(null) ?? 0;

        public static string IdName(int id) => Fields("Id").FirstOrDefault(f => (int)f.GetValue(null) == id)?.Name;

        internal static string LayoutFile(int id) =>
            Path.Combine(dir, "Resources", "layout", Fields("Layout").First(f => (int)f.GetValue(null) == id).Name + ".axml");

        internal static string ResourceFile(string reference) =>
            Path.Combine(dir, "Resources", reference.TrimStart('@').Split('/')[0], reference.Split('/')[1] + ".xml");
    }
}
