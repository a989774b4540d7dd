/*
 * Runs one earning task. GetData posts the saved user id to the Tasks endpoint and stores the
 * returned task id, task kind, ad type and seconds in static fields and in Utility. OnCreate then
 * builds the screen for that kind of task. "Click" and "Install" tasks show banners with no
 * countdown. Any other kind starts UpdatePB, an AsyncTask that sleeps one second per step, fills
 * the progress bar, counts down and then shows a result popup. Utility.TaskStatus is shared state:
 * OnBackPressed sets it to "Reject", the background loop stops on it, and taskpopup picks the
 * failure dialog from it.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using System.Threading;
using Java.Lang;
using Android.Util;
using FenvaTra.Activities;
using System;
using Android.Gms.Ads;
using Android.Runtime;
using FenvaTra.Class;
using Android.Views;
using Org.Json;

namespace FenvaTra.Activities
{
    /// <summary>
    /// Screen on which the user completes a single task. It must be started after a user id is
    /// saved in SessionManagerLogin, because GetData reads that id before any view is bound.
    /// </summary>
    [Activity(Label = "FenvaTra")]


    public class ActivityEarn : Activity
    {
        private ProgressBar p1;
        public static CountDownTimer mCountDownTimer;

        private TextView txtProgress;
        private LinearLayout adViewContainer;
        private AdView mAdView;
        SessionManagerLogin sm;
        InterstitialAd interstitialAd;
        string BannerID;
        Button btnnextfai;
        RelativeLayout relativeLayout1;
        LinearLayout adViewContainer1;
        AdView mAdview1;
        private Button pop_adsbtn;

        private ImageView imageView;
        private ImageView imageView1;
        private RelativeLayout relprogress;
        Handler customHandler = new Handler();

        public static System.Timers.Timer timer = new System.Timers.Timer();
        /// <summary>
        /// The static task fields are filled by GetData and read by OnCreate in the same call, so
        /// every instance of this activity shares and overwrites them.
        /// </summary>
        public static int levelno;
        public static string Taskon;
        public static int cnt;
        public static string liveAdCode;
        public static string liveAdType;
        public static string PerSec;
        public static string benrCode;
        public static string IntrstlCode;
        public static volatile bool isInstalling = false;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.ptcad);

            // Utility.con is set first because UpdatePB.taskpopup and TaskSuccess later build
            // dialogs, toasts and the session from this context rather than from a reference
            // passed to them.
            Utility.con = this;
            // Clearing TaskStatus removes any "Reject" left by an earlier task; otherwise the new
            // countdown would stop at once and show the failure popup.
            Utility.TaskStatus = "";
            sm = new SessionManagerLogin(this);
            // GetData makes its network request here, before any view is found. When the response
            // carries a flag it returns false, and the activity closes without drawing the task.
            if (!GetData())
            {
                Finish();
                return;
            }
            p1 = FindViewById<ProgressBar>(Resource.Id.progressBar);
            adViewContainer1 = FindViewById<LinearLayout>(Resource.Id.banner_container1);
            txtProgress = FindViewById<TextView>(Resource.Id.percenttextView1);
            adViewContainer = FindViewById<LinearLayout>(Resource.Id.banner_container);
            imageView = FindViewById<ImageView>(Resource.Id.imgAds);
            imageView1 = FindViewById<ImageView>(Resource.Id.imgAds1);
            relprogress = FindViewById<RelativeLayout>(Resource.Id.relprogress);
            pop_adsbtn = FindViewById<Button>(Resource.Id.pop_btngetpoints);
            // Taskon picks the layout. "Click" and "Install" hide the progress area and only load
            // ads; any other value, including null, runs the timed countdown below.
            if (Taskon == "Click")
                {
                p1.Visibility = Android.Views.ViewStates.Gone;
                relprogress.Visibility = Android.Views.ViewStates.Gone;
                Utility.Task = "Click";
                Toast.MakeText(this, "You can tap", ToastLength.Long).Show();
                // This replaces the PerSec value that GetData just copied into Utility.Timer, so a
                // click task uses 40 whatever seconds the server sent.
                Utility.Timer = "40";
                // For the "Banner" ad type only the two banners load. Otherwise the images are
                // dimmed and given empty click handlers, and the full-screen ad button is also
                // shown and wired.
                if (liveAdType == "Banner")
                {


                    Utility.AdType = "Banner";
                    AdView mAdView = Utility.LoadBanner(this);
                    adViewContainer.AddView(mAdView);
                    AdView mAdView1 = Utility.LoadBanner(this);
                    adViewContainer1.AddView(mAdView1);

                }
                else
                {

                    imageView.Alpha = 0.5f;
                    imageView.Click += (a, b) =>
                    {

                    };
                    imageView1.Alpha = 0.5f;
                    imageView1.Click += (a, b) =>
                    {

                    };
                    AdView mAdView = Utility.LoadBanner(this);
                    adViewContainer.AddView(mAdView);
                    AdView mAdView1 = Utility.LoadBanner(this);
                    adViewContainer1.AddView(mAdView1);
                    pop_adsbtn.Visibility = Android.Views.ViewStates.Visible;
                    pop_adsbtn.Click += Fulladsbtn_Click;


                }
            }

            else if (Taskon == "Install")
            {

                p1.Visibility = Android.Views.ViewStates.Gone;
                relprogress.Visibility = Android.Views.ViewStates.Gone;
                Utility.Task = "Install";
                Toast.MakeText(this, "You can Install", ToastLength.Long).Show();
                // Same choice as in the click branch, but here Utility.Timer keeps the PerSec
                // value from GetData.
                if (liveAdType == "Banner")
                {

                    Utility.AdType = "Banner";
                    AdView mAdView = Utility.LoadBanner(this);
                    adViewContainer.AddView(mAdView);
                    AdView mAdView1 = Utility.LoadBanner(this);
                    adViewContainer1.AddView(mAdView1);

                }
                else
                {

                    imageView.Alpha = 0.5f;
                    imageView.Click += (a, b) =>
                    {

                    };
                    imageView1.Alpha = 0.5f;
                    imageView1.Click += (a, b) =>
                    {

                    };
                    AdView mAdView = Utility.LoadBanner(this);
                    adViewContainer.AddView(mAdView);
                    AdView mAdView1 = Utility.LoadBanner(this);
                    adViewContainer1.AddView(mAdView1);
                    pop_adsbtn.Visibility = Android.Views.ViewStates.Visible;
                    pop_adsbtn.Click += Fulladsbtn_Click;


                }
            }
            else
            {

                // Timed task: the same dimmed images and banners as the non-banner branches, plus
                // a countdown instead of the full-screen ad button.
                imageView.Alpha = 0.5f;
                imageView.Click += (a, b) =>
                {

                };
                imageView1.Alpha = 0.5f;
                imageView1.Click += (a, b) =>
                {

                };
                AdView mAdView = Utility.LoadBanner(this);
                    adViewContainer.AddView(mAdView);
                AdView mAdView1 = Utility.LoadBanner(this);
                adViewContainer1.AddView(mAdView1);
                // UpdatePB receives the bar and the label so it can step them itself. PerSec is
                // converted to a 16-bit number, so a non-numeric value throws FormatException here
                // and a value above 32767 throws OverflowException.
                UpdatePB obj_UpdatePB = new UpdatePB(this, p1, txtProgress);
                obj_UpdatePB.Execute(System.Convert.ToInt16(PerSec));


            }
            // The connectivity check runs only after GetData's request and the ad loads. When
            // offline it opens MainActivity but leaves this activity in the stack.
            if (!Utility.isonline())
            {
                Toast.MakeText(this, "No internet connection", ToastLength.Long).Show();
                StartActivity(typeof(MainActivity));
            }
        }


        /// <summary>
        /// Wired only for non-banner ad types. It sets Utility.AdType to "FullAds" before asking
        /// Utility to load the interstitial.
        /// </summary>
        private void Fulladsbtn_Click(object sender, System.EventArgs e)
        {
            Utility.AdType = "FullAds";
            Utility.LoadInterestitial(this);

        }


        /// <summary>
        /// Back does not call the base method, so the key itself does not finish this activity. It
        /// marks the task rejected, which stops the UpdatePB loop at its next step and makes its
        /// popup use the failure layout.
        /// </summary>
        public override void OnBackPressed()
        {
            System.Threading.Thread.Sleep(0);
            Utility.TaskStatus = "Reject";
            Utility.timer.Stop();
            // With a task active, a clicked ad is reported through Utility.TaskSuccess(false);
            // otherwise the user goes straight to ActivityTask. Task and AdType are cleared in
            // either case.
            if (Utility.Task != "")
            {
                if (Utility.AdClicked == true)
                {
                    Utility.TaskSuccess(false);
                }
                else
                {
                    StartActivity(typeof(ActivityTask));
                }
            }
            Utility.Task = "";
            Utility.AdType = "";
        }
        /// <summary>
        /// Fetches the current task for the saved user. Any "flag" key makes it return false: "01"
        /// shows a generic error, "1" shows the server's info text, and other flag values show
        /// nothing and reach the final check, which is also false. A response without a flag must
        /// carry udtaskid, Taskon, liveAdType and PerSec, or the org.json getters throw.
        /// </summary>
        public bool GetData()
        {
            string GetTaskUrl = Utility.API_URL + "Tasks";
            JSONObject GetTaskparams = new JSONObject();
            GetTaskparams.Put("mUsr", sm.getSavedUserId());
            string GetTaskResponse = Utility.ReadPostData(GetTaskUrl, GetTaskparams);
            JSONObject jobj1 = new JSONObject(GetTaskResponse);
            if (jobj1.Has("flag"))
            {
                string flag = jobj1.GetString("flag");
                if (flag == "01")
                {
                    Toast.MakeText(this, "Something went wrong", ToastLength.Short).Show();
                    return false;
                }
                else if (flag == "1")
                {
                    Toast.MakeText(this, jobj1.GetString("info"), ToastLength.Short).Show();
                    return false;
                }
            }
            else
            {
                levelno = jobj1.GetInt("udtaskid");
                Taskon = jobj1.GetString("Taskon");
                liveAdType = jobj1.GetString("liveAdType");
                PerSec = jobj1.GetString("PerSec");
                // Copied into Utility so UpdatePB.TaskSuccess can send the task id back without
                // holding a reference to this activity.
                Utility.udtaskid = levelno;
                Utility.Timer = PerSec;
            }
            return !jobj1.Has("flag");
        }
    }
    /// <summary>
    /// Background countdown for timed tasks. Execute passes in the seconds, RunInBackground steps
    /// once per second, OnProgressUpdate shows the remaining seconds on the UI thread, and
    /// OnPostExecute opens the result popup.
    /// </summary>
    public class UpdatePB : AsyncTask<int, int, string>
    {
        Activity mcontext;
        ProgressBar mpb;
        TextView mtv;
        int cnt;
        public UpdatePB(Activity context, ProgressBar pb, TextView tv)
        {
            mcontext = context;
            mpb = pb;
            mtv = tv;
        }
        /// <summary>
        /// Loops cnt times, sleeping one second per step while TaskStatus is not "Reject". If cnt
        /// is zero or less the loop never runs and the popup appears at once.
        /// </summary>
        protected override string RunInBackground(params int[] @params)
        {
            cnt = @params[0];
            for (int i = 1; i <= cnt; i++)
            {
                if (Utility.TaskStatus != "Reject")
                {
                    try
                    {
                        System.Threading.Thread.Sleep(1000);
                    }

                    catch (ThreadInterruptedException e)
                    {
                        Android.Util.Log.Error("lv", e.Message);
                    }
                    // Each step adds the difference between successive integer percentages, so the
                    // bar ends at exactly 100. For cnt = 3 the steps are 33-0 = 33, 66-33 = 33 and
                    // 100-66 = 34.
                    mpb.IncrementProgressBy(i * 100 / cnt - (i - 1) * 100 / cnt);
                    PublishProgress(i);
                }
                else
                {
                    // Setting i to cnt lets the loop's own increment end it. The task still
                    // returns "finish", so OnPostExecute runs and shows the failure popup.
                    i = cnt;
                }
            }
            return "finish";
        }


        /// <summary>
        /// values[0] is the step just completed, so with cnt = 10 the label reads 7 after the third
        /// second.
        /// </summary>
        protected override void OnProgressUpdate(params int[] values)
        {
            int progress = cnt - values[0];
            mtv.Text = progress.ToString();
            Log.Error("lv==", "" + values[0]);
        }

        /// <summary>
        /// Runs on the UI thread after the loop, whether it completed or was rejected, and sets the
        /// title to "finish".
        /// </summary>
        protected override void OnPostExecute(string result)
        {

            mcontext.Title = result;
            taskpopup();
        }
        /// <summary>
        /// Static, so it is reached without the task instance and builds its dialog from
        /// Utility.con. If the task was not rejected it shows the success popup, whose button
        /// reports true; if it was rejected it shows popup_false, whose button reports false. Both
        /// buttons then open ActivityTask. The dialogs cannot be cancelled, so the button is the
        /// only way out. Any exception while building them is swallowed, and then no popup appears.
        /// </summary>
        public static void taskpopup()
        {
            if (Utility.TaskStatus != "Reject")
            {
                try
                {
                    var inflater = (LayoutInflater)Utility.con.GetSystemService(Context.LayoutInflaterService);
                var view = inflater.Inflate(Resource.Layout.popup, null);
                var btgetPoint = (Button)view.FindViewById(Resource.Id.pop_btngetpoints1);
                AlertDialog.Builder alertDialogBuilder = new AlertDialog.Builder(Utility.con);
                alertDialogBuilder.SetView(view);
                alertDialogBuilder.SetCancelable(false);
                AlertDialog dialog = alertDialogBuilder.Create();
                dialog.Show();
                btgetPoint.Click += (a, b) =>
                {
                    TaskSuccess(true);
                    // TaskSuccess returns only after Utility.ReadPostData hands back its response
                    // string, so the report is done before ActivityTask starts.
                    Utility.con.StartActivity(typeof(ActivityTask));
                };
                }
                catch (System.Exception e)
                {

                }
            }
            else
            {

                try
                {
                    var inflater = (LayoutInflater)Utility.con.GetSystemService(Context.LayoutInflaterService);
                    var view = inflater.Inflate(Resource.Layout.popup_false, null);
                    var btgetPoint = (Button)view.FindViewById(Resource.Id.pop_btngetpoints);
                    AlertDialog.Builder alertDialogBuilder = new AlertDialog.Builder(Utility.con);
                    alertDialogBuilder.SetView(view);
                    alertDialogBuilder.SetCancelable(false);
                    AlertDialog dialog = alertDialogBuilder.Create();
                    dialog.Show();
                    btgetPoint.Click += (a, b) =>
                    {
                        TaskSuccess(false);
                        Utility.con.StartActivity(typeof(ActivityTask));
                    };

                }
                catch (System.Exception e)
                {

                }

            }
        }
        /// <summary>
        /// Posts the user id, the done flag and Utility.udtaskid to TaskProgress, reading the id
        /// through a new SessionManagerLogin made from Utility.con. A "01" flag shows a generic
        /// error. Flag "1", any other flag, and a response without a flag all return with no
        /// feedback.
        /// </summary>
        public static void TaskSuccess(bool Isdone)
        {
            string SuccessUrl = Utility.API_URL + "TaskProgress";
            JSONObject Successparams = new JSONObject();
            FenvaTra.Class.SessionManagerLogin sm = new FenvaTra.Class.SessionManagerLogin(Utility.con);
            Successparams.Put("mUsr", sm.getSavedUserId());
            Successparams.Put("IsDone", Isdone);
            Successparams.Put("udtaskid", Utility.udtaskid);
            string SuccessResponse = Utility.ReadPostData(SuccessUrl, Successparams);
            JSONObject Successjobj1 = new JSONObject(SuccessResponse);
            if (Successjobj1.Has("flag"))
            {
                string flag = Successjobj1.GetString("flag");
                if (flag == "01")
                {
                    Toast.MakeText(Utility.con, "Something went wrong", ToastLength.Short).Show();
                    return;
                }
                else if (flag == "1")
                {
                    return;

                }
            }
        }
    }
}
