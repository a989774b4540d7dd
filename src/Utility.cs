/*
 * Holds the app-wide state and helpers the screens share: the API base, the application context,
 * ad unit ids, and the current task with its timer. ReadPostData is the main request path; it
 * posts JSON with the stored bearer token and random key, and returns the raw reply or an empty
 * string on failure. GetToken fills those stored values by registering a new random key through
 * AlternateDt, then fetching an access token with the saved credentials. GetAds fills the unit ids
 * used by LoadInterestitial and LoadBanner. StartTimer, TaskSuccess and OpenPopup report and close
 * out an ad task once its timer fires.
 */
using Android.App;
using Android.Content;
using Android.Gms.Ads;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using FenvaTra.Activities;
using FenvaTra.Class;
using Org.Json;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using License_Check_App.Class;
using System.Net;
using System.IO;
using FenvaTra.Fragment;
using Fragment = Android.App.Fragment;
using FenvaTra.Model;
using Android.Views;
using System.Timers;
using System.Security.Cryptography;


namespace FenvaTra
{
    class Utility
    {
        /// <summary>
        /// Read once when the class loads; every endpoint is this base with a path name appended,
        /// so it must end with a slash.
        /// </summary>
        public static string API_URL = Environment.GetEnvironmentVariable("FENVATRA_API_URL") ?? "http://203.0.113.10:6398/";

        public static Context con = Application.Context;

        public static string APPID;
        public static string PkgName = "com.fenvatra.checkinfo";
        public static string IMEI = "";
        public static string UsrReferal = "";
        public static string UserId = "";
        public static string UserName = "";
        public static string LastAppInstall = "";
        public static string TaskStatus = "";
        public static int TotalView = 0;
        public static string Task = "";
        public static Timer timer = new Timer();
        /// <summary>
        /// Task length in seconds, as text; StartTimer parses it with Convert.ToInt16, so it must
        /// be a whole number within the short range.
        /// </summary>
        public static string Timer = "40";
        public static int udtaskid;

        private static string Key = "YOUR_SHARED_KEY";
        /// <summary>
        /// Gate for TaskSuccess: nothing is reported unless this is true, and TaskSuccess resets it
        /// before reporting.
        /// </summary>
        public static bool AdClicked = false;
        public static string AdType = "";

        /// <summary>
        /// Posts json to url and returns the reply body. Being offline, or any exception from
        /// connecting through reading, yields an empty string, so callers cannot tell a failure
        /// from an empty reply. The Authorization header and the Alter field come from
        /// SessionManagerToken, so they carry whatever GetToken last stored.
        /// </summary>
        public static string ReadPostData(string url, JSONObject json)
        {
            if (isonline())
            {
                try
                {
                    SessionManagerToken sm = new SessionManagerToken(con);
                    string text = "";
                    HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                    httpWebRequest.ContentType = "application/json";
                    httpWebRequest.Method = "POST";
                    httpWebRequest.UserAgent = "dalvik";
                    httpWebRequest.Headers.Add("Authorization", "bearer " + sm.getToken());
                    using (StreamWriter streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                    {
                        if (json != null)
                        {
                            // Alter is added to the caller's own object, so the JSONObject passed
                            // in still holds this key after the call.
                            json.Put("Alter", sm.getRandomKey());
                        }
                        // Writing an object writes its string form; a null json writes nothing,
                        // giving an empty body.
                        streamWriter.Write(json);
                        streamWriter.Flush();
                        streamWriter.Close();
                    }
                    HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                    using (StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream()))
                    {
                        text = streamReader.ReadToEnd();
                    }
                    return text;
                }
                catch (Exception)
                {
                    return "";
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Same request as ReadPostData, but with no Authorization header and no added Alter, so
        /// the body is exactly the json given. GetToken uses it to register a new key.
        /// </summary>
        public static string ReadPostDataAppOnDate(string url, JSONObject json)
        {
            if (isonline())
            {
                try
                {
                    SessionManagerToken sm = new SessionManagerToken(con);
                    string text = "";
                    HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                    httpWebRequest.ContentType = "application/json";
                    httpWebRequest.Method = "POST";
                    httpWebRequest.UserAgent = "dalvik";
                    using (StreamWriter streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                    {
                        streamWriter.Write(json);
                        streamWriter.Flush();
                        streamWriter.Close();
                    }
                    HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                    using (StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream()))
                    {
                        text = streamReader.ReadToEnd();
                    }
                    return text;
                }
                catch (Exception)
                {
                    return "";
                }
            }
            else
            {
                return "";
            }
        }

        public static bool isonline()
        {
            // The connectivity plugin decides this. When offline, a long toast appears on every
            // call, so a screen that makes several calls shows it several times.
            if (!CrossConnectivity.Current.IsConnected)
            {
                Toast.MakeText(con, "Please check your internet connection first", ToastLength.Long).Show();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses str_full, which GetAds fills. The ad is shown only from the loaded callback, and
        /// only if it then reports loaded; when offline nothing is requested.
        /// </summary>
        public static void LoadInterestitial(Context context)
        {
            if (isonline())
            {
                InterstitialAd FinalAd = AdWrapper.ConstructFullPageAdd(context, str_full);
                adlistener listener = new adlistener();
                listener.AdLoaded += () =>
                  {
                      if (FinalAd.IsLoaded)
                          FinalAd.Show();
                  };
                FinalAd.AdListener = listener;

                AdWrapper.CustomBuild(FinalAd);
            }
        }

        public static AdView LoadBanner(Context context)
        {
            AdView BnrAd = new AdView(context);
            // bannerAds comes from GetAds, so GetAds must run first; unlike the interstitial, no
            // connectivity check is made here.
            BnrAd.AdUnitId = bannerAds;
            BnrAd.AdSize = AdSize.Banner;
            Banneradlistener ban = new Banneradlistener();
            BnrAd.AdListener = ban;
            AdRequest adRequest = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
            BnrAd.LoadAd(adRequest);
            return BnrAd;
        }

        public static string str_full;
        public static string bannerAds;

        /// <summary>
        /// Builds a string of length characters drawn from a fixed set of 72, using cryptographic
        /// random bytes.
        /// </summary>
        public static string RandomString(int length)
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789abcdefghijklmnopqrstuvwxyz|!£$%&/=@#";
            char[] result = new char[length];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                byte[] buffer = new byte[4];
                for (int i = 0; i < length; i++)
                {
                    rng.GetBytes(buffer);
                    // Four random bytes become an unsigned int taken modulo the set size; for
                    // example, 1000 gives 1000 % 72 = 64, the sixty-fifth character.
                    result[i] = chars[(int)(BitConverter.ToUInt32(buffer, 0) % (uint)chars.Length)];
                }
            }
            return new string(result);
        }

        public static void GetToken()
        {
            SessionManagerLogin sm = new SessionManagerLogin(con);
            // Interleaves Key with a random string of the same length, one character from each in
            // turn, so "abc" with "XYZ" gives "aXbYcZ". Both Substring tails are empty because the
            // lengths match, so the result is always twice Key's length.
            string src = Key,
                   modifier = RandomString(Key.Length),
                   encryptedValue = string.Concat(src.Zip(modifier, (a, b) => new[] { a, b })
                                            .SelectMany(c => c))
                                    + src.Substring(Math.Min(src.Length, modifier.Length))
                                    + modifier.Substring(Math.Min(src.Length, modifier.Length));

            string url = API_URL + "AlternateDt";
            JSONObject json = new JSONObject();
            SessionManagerToken smToken = new SessionManagerToken(con);
            json.Put("mUsr", sm.getSavedUserId());
            json.Put("Alter", encryptedValue);
            var response = ReadPostDataAppOnDate(url, json);
            // An empty reply, whether from being offline or any failure, ends here and leaves the
            // stored key and token unchanged.
            if (response == "")
                return;
            JSONObject reader = new JSONObject(response);

            if (reader.Has("flag") && reader.GetString("flag") == "Yes")
            {
                // The key is stored only after the server answers "Yes", so until then
                // ReadPostData keeps sending the previous key.
                smToken.setRandomKey(encryptedValue);

                String content = "";
                var admin = API_URL + "mbApauthTokn";
                // A form-encoded password grant: the saved user name and password, with IMEI as
                // scope, each value URL-encoded.
                var postData = "username=" + WebUtility.UrlEncode(sm.getSavedUserName()) + "&password=" + WebUtility.UrlEncode(sm.getSavedPassword()) + "&grant_type=password&scope=" + WebUtility.UrlEncode(IMEI);
                HttpWebRequest httpWebRequest = (HttpWebRequest)
                    HttpWebRequest.Create(admin);
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.Method = "POST";

                using (StreamWriter streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    streamWriter.Write(postData);
                    streamWriter.Flush();
                    streamWriter.Close();
                }
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                using (StreamReader streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    content = streamReader.ReadToEnd();
                }
                JSONObject reader1 = new JSONObject(content);

                // The token is replaced only when the reply has access_token; otherwise the old
                // one stays.
                if (reader1.Has("access_token"))
                    smToken.setToken(reader1.GetString("access_token"));
            }

        }
        /// <summary>
        /// Fetches ad unit codes and keeps the last Interstial and Banner code seen. Matching is
        /// exact and case-sensitive, and other types are skipped. Any failure, an empty reply
        /// included, only shows a toast and leaves the previous codes in place.
        /// </summary>
        public static void GetAds()
        {
            try
            {
                string url = API_URL + "Advertcode";
                JSONObject json = new JSONObject();
                json.Put("Advertvariety", "AdMob");
                var content = ReadPostData(url, json);

                JSONObject reader = new JSONObject(content);

                JSONArray jsonArray = reader.GetJSONArray("AdvertList");
                if (jsonArray != null)
                {
                    for (int i = 0; i < jsonArray.Length(); i++)
                    {
                        JSONObject addReader = jsonArray.GetJSONObject(i);

                        string addType = addReader.GetString("advrtType");

                        if (addType.Equals("Interstial"))
                        {
                            str_full = addReader.GetString("advrtCode");
                        }
                        if (addType.Equals("Banner"))
                        {
                            bannerAds = addReader.GetString("advrtCode");
                        }
                    }
                }
            }
            catch
            {
                Toast.MakeText(Application.Context.ApplicationContext, "Something went wrong", ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Restarts the shared timer with Timer seconds as its interval, so "40" gives 40 * 1000 =
        /// 40000 ms. TimerSuccess is subscribed to Elapsed each time this runs.
        /// </summary>
        public static void StartTimer()
        {
            timer.Stop();
            timer.Interval = (Convert.ToInt16(Utility.Timer) * 1000);
            timer.Start();
            timer.Elapsed += TimerSuccess;
        }

        public static void TimerSuccess(object sender, ElapsedEventArgs e)
        {
            // Stopping first makes the timer fire once per StartTimer; the task is then reported
            // as done.
            timer.Stop();
            TaskSuccess(true);
        }

        /// <summary>
        /// Reports an ad task once. Only when AdClicked is set and Task is not empty does it post
        /// the user id, Isdone and udtaskid to TaskProgress. It then clears Task and AdType, and
        /// shows the popup with a toast.
        /// </summary>
        public static void TaskSuccess(bool Isdone)
        {
            if (AdClicked)
            {
                AdClicked = false;
                if (Task != "")
                {
                    string url = API_URL + "TaskProgress";
                    JSONObject json = new JSONObject();
                    SessionManagerLogin sm = new SessionManagerLogin(con);
                    json.Put("mUsr", sm.getSavedUserId());
                    json.Put("IsDone", Isdone);
                    json.Put("udtaskid", udtaskid);
                    var content = ReadPostData(url, json);

                    JSONObject reader = new JSONObject(content);
                    if (reader.Has("flag"))
                    {
                        // "01" gets a generic error text, "1" the server's info, and any other
                        // value "Task completed"; all three open the popup for Isdone.
                        string flag = reader.GetString("flag");

                        if (flag == "01")
                        {
                            Task = "";
                            AdType = "";
                            OpenPopup(Isdone);
                            Toast.MakeText(con, "Something went wrong", ToastLength.Short).Show();
                            // Looper.Loop runs the message loop that OpenPopup prepared on this
                            // thread, so the dialog and toast are processed here; it blocks until
                            // that looper quits.
                            Looper.Loop();
                        }
                        else if (flag == "1")
                        {
                            Task = "";
                            AdType = "";
                            OpenPopup(Isdone);
                            Toast.MakeText(con, reader.GetString("info"), ToastLength.Short).Show();
                            Looper.Loop();
                        }
                        else
                        {
                            Utility.Task = "";
                            Utility.AdType = "";
                            OpenPopup(Isdone);
                            Toast.MakeText(con, "Task completed", ToastLength.Short).Show();
                            Looper.Loop();
                        }
                    }
                    // Reached when the reply has no flag, or after the loop returns, so the task
                    // state ends up cleared either way.
                    Utility.Task = "";
                    Utility.AdType = "";
                }
            }
        }

        /// <summary>
        /// Shows a non-cancellable dialog for the task result: Isdone picks TaskComplete with
        /// btncls, and otherwise TaskIncomplete with btnclose; the close button opens ActivityTask.
        /// </summary>
        public static void OpenPopup(bool Isdone)
        {
            // Initialize a new instance of LayoutInflater service
            Android.OS.Looper.Prepare();
            // Looper.Prepare above gives the calling thread a looper, which the dialog and toasts
            // need when run from the timer thread. Prepare throws if the thread already has one,
            // so this must not run on the main thread.
            LayoutInflater inflater = (LayoutInflater)con.GetSystemService(Context.LayoutInflaterService);

            View customView;
            Button CloseBtn;
            if (!Isdone)
            {
                customView = inflater.Inflate(Resource.Layout.TaskIncomplete, null);
                CloseBtn = (Button)customView.FindViewById(Resource.Id.btnclose); }
            else
            {
                customView = inflater.Inflate(Resource.Layout.TaskComplete, null);
                CloseBtn = (Button)customView.FindViewById(Resource.Id.btncls);
            }
            AlertDialog.Builder alert = new AlertDialog.Builder(con);
            alert.SetView(customView);
            alert.SetCancelable(false);
            AlertDialog dialog = alert.Create();
            dialog.Show();
            CloseBtn.Click += delegate
            {
                con.StartActivity(typeof(ActivityTask));
            };


        }
    }
}
