// Stand-in replacing FenvaTra's backend for local runs and tests; not the real server.
// Serves every endpoint the app calls, with its state in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace Server
{
    public class Settings
    {
        public string SharedKey = "YOUR_SHARED_KEY";
        public string InterstitialUnit = "ca-app-pub-3940256099942544/1033173712";
        public string BannerUnit = "ca-app-pub-3940256099942544/6300978111";
        public int ViewTasks = 3, ClickTasks = 2, InstallTasks = 1;
        public int ViewPerSec = 10, ClickPerSec = 40, InstallPerSec = 10;
        public string ViewAdType = "Banner", ClickAdType = "Banner", InstallAdType = "Interstitial";
        public decimal ViewReward = 0.10m, ClickReward = 0.25m, InstallReward = 0.50m, ReferralBonus = 1.00m;
    }

    class User
    {
        public string Id, SigninId, Pwd, Name, Code, Parent;
        public decimal[] Earned = new decimal[4];
        public List<(string No, string Op, decimal Amt, DateTime At, bool Given)> Payouts = new List<(string, string, decimal, DateTime, bool)>();
        public DateTime Day;
        public bool[] Done = new bool[0];
        public int Open = -1;
    }

    public class Backend : IDisposable
    {
        static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
        static readonly JsonSerializerOptions Relaxed = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static readonly string[] Kinds = { "View", "Click", "Install" };
        static readonly string[] Keyed = { "taskresult", "tasks", "taskprogress", "earndata", "childtree", "usrreferal", "withdrawappeal", "wdappeallist" };
        static readonly string[] Unkeyed = { "signup", "signin", "alternatedt", "chattext", "chathistory" };

        readonly Settings settings;
        readonly object gate = new object();
        readonly List<User> users = new List<User>();
        readonly List<(string From, string To, string Text, DateTime At)> chat = new List<(string, string, string, DateTime)>();
        HttpListener listener;

        public Backend(Settings settings) { this.settings = settings ?? new Settings(); }

        public void Start(string prefix)
        {
            listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            var l = listener;
            new Thread(() =>
            {
                try { while (true) { var c = l.GetContext(); ThreadPool.QueueUserWorkItem(_ => Serve(c)); } }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
        }

        void Serve(HttpListenerContext c)
        {
            try
            {
                string body;
                using (var r = new StreamReader(c.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
                var path = c.Request.Url.AbsolutePath.TrimEnd('/');
                var (status, reply) = Process(path.Substring(path.LastIndexOf('/') + 1), body);
                var bytes = Encoding.UTF8.GetBytes(reply);
                c.Response.StatusCode = status;
                c.Response.ContentType = "application/json";
                c.Response.ContentLength64 = bytes.Length;
                c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                c.Response.Close();
            }
            catch (Exception) { try { c.Response.Abort(); } catch (Exception) { } }
        }

        public string Handle(string endpoint, string body) { return Process(endpoint, body).Item2; }

        public void AdminSays(string signinId, string text)
        {
            lock (gate) chat.Add(("Admin", signinId, text, DateTime.Now));
        }

        class State
        {
            public List<User> Users;
            public List<(string From, string To, string Text, DateTime At)> Chat;
        }

        static readonly JsonSerializerOptions Stored = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>Takes up the users and chat that Save left in a file, so a restart keeps them.</summary>
        public void Load(string file)
        {
            if (!File.Exists(file)) return;
            var state = JsonSerializer.Deserialize<State>(File.ReadAllText(file), Stored);
            lock (gate) { users.AddRange(state.Users); chat.AddRange(state.Chat); }
        }

        public void Save(string file)
        {
            lock (gate) File.WriteAllText(file, JsonSerializer.Serialize(new State { Users = users, Chat = chat }, Stored));
        }

        public void Dispose()
        {
            try { listener?.Close(); } catch (Exception) { }
        }

        static JsonObject Json(params object[] kv)
        {
            var o = new JsonObject();
            for (int i = 0; i < kv.Length; i += 2)
                o[(string)kv[i]] = kv[i + 1] as JsonNode ?? JsonValue.Create(Convert.ToString(kv[i + 1], Invariant) ?? "");
            return o;
        }
        static JsonArray Items(IEnumerable<JsonObject> items) { return new JsonArray(items.ToArray<JsonNode>()); }
        static (int, string) Ok(JsonObject o) { return (200, o.ToJsonString(Relaxed)); }
        static (int, string) Flag(string flag, string info = null) { return Ok(info == null ? Json("flag", flag) : Json("flag", flag, "info", info)); }
        static string Money(decimal d) { return d.ToString("0.00", Invariant); }
        static string Stamp(DateTime t) { return t.ToString("dd-MM-yyyy hh:mm tt", Invariant); }

        static Dictionary<string, string> Parse(string body)
        {
            try
            {
                using (var doc = JsonDocument.Parse(body ?? ""))
                {
                    var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (var p in doc.RootElement.EnumerateObject())
                        d[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString()
                            : p.Value.ValueKind == JsonValueKind.Null ? "" : p.Value.GetRawText();
                    return d;
                }
            }
            catch (Exception) { return null; }
        }

        User ByCode(string code) { return users.FirstOrDefault(x => string.Equals(x.Code, code, StringComparison.OrdinalIgnoreCase)); }
        User BySignin(string id) { return users.FirstOrDefault(x => x.SigninId == id); }

        string NewCode()
        {
            string c;
            do c = RandomNumberGenerator.GetString("ABCDEFGHJKLMNPQRSTUVWXYZ23456789", 6); while (ByCode(c) != null);
            return c;
        }

        int Kind(int i) { return i < settings.ViewTasks ? 0 : i < settings.ViewTasks + settings.ClickTasks ? 1 : 2; }

        void Plan(User u)
        {
            int n = settings.ViewTasks + settings.ClickTasks + settings.InstallTasks;
            if (u.Day != DateTime.Today || u.Done.Length != n) { u.Day = DateTime.Today; u.Done = new bool[n]; u.Open = -1; }
        }

        internal (int, string) Process(string endpoint, string body)
        {
            var e = (endpoint ?? "").Trim('/').ToLowerInvariant();
            lock (gate)
            {
                if (e == "mbapauthtokn")
                {
                    var f = new Dictionary<string, string>();
                    foreach (var p in (body ?? "").Split('&'))
                    {
                        var kv = p.Split('=', 2);
                        f[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
                    }
                    f.TryGetValue("username", out var un);
                    f.TryGetValue("password", out var pw);
                    var u = BySignin((un ?? "").Trim());
                    if (u == null || u.Pwd != (pw ?? "").Trim() || f.GetValueOrDefault("grant_type") != "password")
                        return (400, Json("error", "invalid_grant").ToJsonString(Relaxed));
                    return Ok(Json("access_token", Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant(), "token_type", "bearer"));
                }
                if (e == "advertcode")
                    return Ok(Json("AdvertList", Items(new[] { Json("advrtType", "Interstial", "advrtCode", settings.InterstitialUnit), Json("advrtType", "Banner", "advrtCode", settings.BannerUnit) })));
                if (e == "notifications")
                {
                    var file = Path.Combine(AppContext.BaseDirectory, "notes.txt");
                    var lines = File.Exists(file) ? File.ReadAllLines(file) : new string[0];
                    return Ok(Json("Notificationlist", Items(lines.Where(x => x.Trim() != "").Select(x => Json("Note", x.Trim())))));
                }
                if (!Keyed.Contains(e) && !Unkeyed.Contains(e)) return (404, Json("error", "unknown endpoint").ToJsonString(Relaxed));
                var request = Parse(body);
                if (request == null) return Flag("01");
                string Field(string k) { return request.TryGetValue(k, out var v) ? v.Trim() : ""; }

                switch (e)
                {
                    case "signup":
                    {
                        string sid = Field("signinId"), pwd = Field("signinPwd"), code = Field("mUsrReferal");
                        if (sid == "" || pwd == "") return Flag("1", "Mobile number and password are required");
                        if (BySignin(sid) != null) return Flag("1", "Mobile number already registered");
                        var parent = code == "" ? null : ByCode(code);
                        if (code != "" && parent == null) return Flag("1", "Parent is not Available.");
                        var u = new User { Id = (1001 + users.Count).ToString(Invariant), SigninId = sid, Pwd = pwd, Name = Field("FirstName"), Code = NewCode(), Parent = parent?.Id };
                        users.Add(u);
                        if (parent != null) parent.Earned[3] += settings.ReferralBonus;
                        return Ok(Json("flag", "0", "info", "Registration successful", "mUsr", u.Id, "mUsrReferal", u.Code));
                    }
                    case "signin":
                    {
                        var u = BySignin(Field("signinId"));
                        if (u == null || u.Pwd != Field("signinPwd")) return Flag("1", "Invalid mobile number or password");
                        return Ok(Json("flag", "0", "info", "Welcome " + (u.Name == "" ? u.SigninId : u.Name), "mUsr", u.Id, "mUsrReferal", u.Code));
                    }
                    case "alternatedt":
                    {
                        string a = Field("Alter"), k = settings.SharedKey;
                        bool yes = a.Length >= 2 * k.Length - 1 && Enumerable.Range(0, k.Length).All(i => a[2 * i] == k[i]);
                        return Ok(Json("flag", yes ? "Yes" : "No"));
                    }
                    case "chattext":
                    {
                        var u = BySignin(Field("signinId"));
                        if (u == null) return Flag("01");
                        chat.Add((u.SigninId, "Admin", request.TryGetValue("text", out var t) ? t : "", DateTime.Now));
                        return Flag("0");
                    }
                    case "chathistory":
                    {
                        var u = BySignin(Field("signinId"));
                        if (u == null) return Flag("01");
                        return Ok(Json("ChatHistoryList", Items(chat.Where(m => m.From == u.SigninId || m.To == u.SigninId)
                            .Select(m => Json("txtFrom", m.From, "txtTo", m.To, "txt", m.Text, "txttime", Stamp(m.At))))));
                    }
                }

                var me = users.FirstOrDefault(x => x.Id == Field("mUsr"));
                if (me == null) return Flag("01");
                Plan(me);
                switch (e)
                {
                    case "taskresult":
                    {
                        var r = new object[12];
                        string[] names = { "VwTot", "VwLeft", "ClikTot", "ClikLeft", "InstllTot", "InstllLeft" };
                        for (int k = 0; k < 3; k++)
                        {
                            r[4 * k] = names[2 * k]; r[4 * k + 1] = Enumerable.Range(0, me.Done.Length).Count(i => Kind(i) == k);
                            r[4 * k + 2] = names[2 * k + 1]; r[4 * k + 3] = Enumerable.Range(0, me.Done.Length).Count(i => Kind(i) == k && !me.Done[i]);
                        }
                        return Ok(Json(r));
                    }
                    case "tasks":
                    {
                        int i = Array.IndexOf(me.Done, false);
                        if (i < 0) { me.Open = -1; return Flag("1", "All task completed please try tomorrow"); }
                        me.Open = i;
                        int k = Kind(i);
                        return Ok(Json("udtaskid", i + 1, "Taskon", Kinds[k], "liveAdType", new[] { settings.ViewAdType, settings.ClickAdType, settings.InstallAdType }[k],
                            "PerSec", new[] { settings.ViewPerSec, settings.ClickPerSec, settings.InstallPerSec }[k]));
                    }
                    case "taskprogress":
                    {
                        if (me.Open < 0 || !int.TryParse(Field("udtaskid"), NumberStyles.Integer, Invariant, out var id) || id != me.Open + 1) return Flag("01");
                        if (!Field("IsDone").Equals("true", StringComparison.OrdinalIgnoreCase)) return Flag("1", "Task not completed");
                        int k = Kind(me.Open);
                        me.Done[me.Open] = true;
                        me.Open = -1;
                        var reward = new[] { settings.ViewReward, settings.ClickReward, settings.InstallReward }[k];
                        me.Earned[k] += reward;
                        return Flag("0", Kinds[k] + " task completed, earned " + Money(reward));
                    }
                    case "earndata":
                        return Ok(Json("EnView", Money(me.Earned[0]), "EnClick", Money(me.Earned[1]), "EnInstall", Money(me.Earned[2]), "EnRef", Money(me.Earned[3]), "EnCrntBal", Money(Balance(me))));
                    case "childtree":
                        return Ok(Json("Childs", Items(users.Where(x => x.Parent == me.Id)
                            .Select(c => Json("mUsr", c.Id, "mUsrName", c.Name, "child", users.Count(x => x.Parent == c.Id))))));
                    case "usrreferal":
                    {
                        var code = Field("mUsrReferal");
                        if (code == "") return Flag("1", "Referral code is empty");
                        var holder = ByCode(code);
                        if (holder != null && holder != me) return Flag("1", "Referral code already taken");
                        me.Code = code;
                        return Flag("0", "Referral code updated");
                    }
                    case "withdrawappeal":
                    {
                        var no = Field("signinId");
                        if (BySignin(no) == null) return Flag("01");
                        if (!decimal.TryParse(Field("Enamt"), NumberStyles.Number, Invariant, out var amt) || amt <= 0) return Flag("1", "Please enter a valid amount");
                        if (amt > Balance(me)) return Flag("1", "Amount is more than your balance");
                        var op = Field("OpId");
                        me.Payouts.Add((no, op == "1" ? "Paytm" : "Operator " + op, amt, DateTime.Now, false));
                        return Flag("0", "Recharge request submitted");
                    }
                    default:
                        return Ok(Json("WdAppealList", Items(me.Payouts.Select(p =>
                            Json("IsGiven", p.Given ? "true" : "false", "No", p.No, "ReqstAmt", Money(p.Amt), "OpName", p.Op, "Date", Stamp(p.At))))));
                }
            }
        }

        static decimal Balance(User u) { return u.Earned.Sum() - u.Payouts.Sum(p => p.Amt); }
    }
}
