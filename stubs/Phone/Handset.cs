// Stand-in for a phone, not a device: it starts the app's launcher activity on the Android stand-in,
// takes a person's commands a line each and draws the screen as text. The tests drive it in-process.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Gms.Ads;
using Android.Host;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace Phone
{
    public class Handset : IDisposable
    {
        /// <summary>Starts the app on a phone whose data lives in dataDir; Output holds what it showed.</summary>
        public Handset(string dataDir)
        {
            Device.Start(Assembly.Load("FenvaTra"), dataDir);
            Output = Report(null);
        }

        public string Output { get; private set; }

        public bool Closed => Device.Closed;

        /// <summary>Runs one command, then what the app posted; returns the new lines and the screen.</summary>
        public string Do(string command)
        {
            string[] words = command.Trim().Split(' ', 3);
            string id = words.Length > 1 ? words[1] : "";
            string error = null;
            switch (Device.Closed ? "" : words[0])
            {
                case "type":
                    if (Find(id) is EditText edit)
                        edit.Text = words.Length > 2 ? words[2] : "";
                    else
                        error = Missing(id);
                    break;
                case "tap":
                    View view = Find(id);
                    if (view != null)
                        Device.Run(() => view.PerformClick());
                    else
                        error = Missing(id);
                    break;
                case "tapad":
                    if (!Device.TapAd())
                        error = "no ad on the screen";
                    break;
                case "menu":
                    var drawer = Device.Find(Device.TopView(), v => v is NavigationView) as NavigationView;
                    MenuItem item = drawer?.Menu.FirstOrDefault(i => i.ItemId == Device.IdOf(id));
                    if (item != null)
                        Device.Run(() => drawer.PerformItemSelected(item));
                    else
                        error = "no menu item " + id + " on the screen";
                    break;
                case "up":
                    Device.Run(() => Device.Top.OnOptionsItemSelected(new MenuItem(Android.Resource.Id.Home, null)));
                    break;
                case "back":
                    Device.Back();
                    break;
                case "allow":
                case "deny":
                    Device.Answer(words[0] == "allow");
                    break;
                case "network":
                    Device.Connected = id == "on";
                    break;
                case "wait":
                    if (double.TryParse(id, NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds))
                        Device.Wait(TimeSpan.FromSeconds(seconds));
                    else
                        error = "wait takes a number of seconds";
                    break;
                case "screen":
                case "":
                    break;
                default:
                    error = "unknown command: " + command;
                    break;
            }
            Output = Report(error);
            return Output;
        }

        public void Dispose() => Device.Stop();

        string Missing(string id) => "no view " + id + " on the screen";

        string Report(string error)
        {
            if (!Device.Closed)
                Device.RunPosted();
            var text = new StringBuilder();
            string screen = null;
            Device.Run(() => screen = Screen());
            foreach (string line in Device.TakeOutput().Append(error).Where(l => l != null))
                text.AppendLine(line);
            return text.Append(screen ?? "app closed\n").ToString();
        }

        /// <summary>The top activity, then the dialog, ad or permission prompt that lies on top of it.</summary>
        static string Screen()
        {
            var text = new StringBuilder();
            Activity top = Device.Top;
            if (top == null)
                return null;
            text.AppendLine("== " + top.GetType().Name);
            object layer = Device.TopLayer(top);
            Draw(text, top.ContentView, 1);
            if (layer is AlertDialog dialog)
            {
                text.AppendLine("== dialog");
                Draw(text, dialog.View, 1);
            }
            if (layer is InterstitialAd ad)
                text.AppendLine("== ad\n  InterstitialAd \"" + ad.AdUnitId + "\"");
            if (Device.Asked != null)
                text.AppendLine("== permission " + string.Join(" ", Device.Asked) + " (allow / deny)");
            return text.ToString();
        }

        static void Draw(StringBuilder text, View view, int level)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                return;
            string indent = new string(' ', 2 * level);
            string shown = view switch
            {
                EditText edit => Quote(edit.Text) + (edit.Hint == null ? "" : " hint " + Quote(edit.Hint)),
                TextView label => Quote(label.Text),
                ProgressBar bar => Quote(bar.Progress.ToString()),
                AdView ad => Quote(ad.AdUnitId),
                Toolbar toolbar => Quote(toolbar.Title),
                _ => null
            };
            text.AppendLine(indent + string.Join(" ", new[] { view.GetType().Name, Device.IdName(view.Id), shown }.Where(s => s != null)));
            if (view is AbsListView list && list.Adapter != null)
                for (int i = 0; i < list.Adapter.Count; i++)
                {
                    text.AppendLine(indent + "  [" + i + "]");
                    Draw(text, list.Adapter.GetView(i, null, list), level + 2);
                }
            if (view is NavigationView drawer)
                drawer.Menu.ForEach(i => text.AppendLine(indent + "  item " + Device.IdName(i.ItemId) + " " + Quote(i.Title)));
            var group = view as ViewGroup;
            for (int i = 0; group != null && i < group.ChildCount; i++)
                Draw(text, group.GetChildAt(i), level + 1);
        }

        static string Quote(string text) => "\"" + text + "\"";

        /// <summary>A visible view on top of the screen: in the top dialog if one is shown.</summary>
        static View Find(string idName)
        {
            int id = Device.IdOf(idName);
            return id == 0 ? null : Device.Find(Device.TopView(), v => v.Id == id);
        }
    }

    static class Program
    {
        static void Main()
        {
            using var phone = new Handset(Environment.GetEnvironmentVariable("PHONE_DATA") ?? ".phone/");
            Console.Write(phone.Output);
            string line;
            while (!phone.Closed && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim() != "")
                    Console.Write(phone.Do(line));
            }
        }
    }
}
