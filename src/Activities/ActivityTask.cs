/*
 * Shows the user's daily task totals and remaining counts for views, clicks and installs, under a
 * banner ad. It also gates the button that opens ActivityEarn. SetValue posts the saved user id
 * and a fixed challenge name to the TaskResult endpoint. It parses the returned text at once. A
 * reply containing "flag" is treated as an error. Otherwise the counts fill the text views and set
 * Utility.TotalView and TotalRemain. Both the Home menu item and Back start a new MainActivity.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Org.Json;

namespace FenvaTra.Activities
{
    [Activity(Label ="My Task")]
    public class ActivityTask:Activity
    {
        FenvaTra.Class.SessionManagerLogin sm;
        Android.Widget.LinearLayout adViewContainer;
        Android.Widget.ImageView imageView;
        /// <summary>
        /// Set to 0 when all three remaining counts are "0" and to 1 otherwise. On an error reply
        /// it keeps its default of 0, so the button then reports all tasks completed.
        /// </summary>
        int TotalRemain;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Task);
            Utility.con = this;
            adViewContainer = FindViewById<Android.Widget.LinearLayout>(Resource.Id.bannerTask);
            // Runs before the click handler is attached, so TotalRemain is already set by the
            // first tap.
            SetValue();
            var btnZone = FindViewById<Android.Widget.Button>(Resource.Id.btnZone);

            Android.Gms.Ads.AdView mAdView = Utility.LoadBanner(this);
            adViewContainer.AddView(mAdView);

            btnZone.Click += delegate {
                if (TotalRemain == 0)
                {
                    Toast.MakeText(this, "All task completed please try tomorrow", ToastLength.Short).Show();
                    return;
                }
                else {
                    StartActivity(typeof(ActivityEarn));
                    // The interstitial is requested after ActivityEarn has been started.
                    Utility.LoadInterestitial(this);
                }
                
            };

            imageView = FindViewById<Android.Widget.ImageView>(Resource.Id.myhelp);
            imageView.Alpha = 0.5f;
            imageView.Click += delegate{
                
            };
        }

        public void SetValue() {
            var txtViewTot= FindViewById<Android.Widget.TextView>(Resource.Id.txtViewTot);
            var txtViewLeft = FindViewById<Android.Widget.TextView>(Resource.Id.txtViewLeft);
            var txtClickTot = FindViewById<Android.Widget.TextView>(Resource.Id.txtClickTot);
            var txtClickLeft = FindViewById<Android.Widget.TextView>(Resource.Id.txtClickLeft);
            var txtInstallTot = FindViewById<Android.Widget.TextView>(Resource.Id.txtInstallTot);
            var txtInstallLeft = FindViewById<Android.Widget.TextView>(Resource.Id.txtInstallLeft);
            sm = new FenvaTra.Class.SessionManagerLogin(this);
            string URL = Utility.API_URL + "TaskResult";
            var json = new Org.Json.JSONObject();
            json.Put("mUsr", sm.getSavedUserId());
            json.Put("Challenge", "challenge1");
            // ReadPostData returns the response text, and it is parsed immediately. Text that is
            // not JSON makes the JSONObject constructor throw.
            string strJSON = Utility.ReadPostData(URL, json);
            JSONObject jsonObj = new JSONObject(strJSON);
            if (jsonObj.Has("flag"))
            {
                string flag = jsonObj.GetString("flag");
                // "01" shows a generic message, "1" shows the server's "info" text, and any other
                // flag value shows nothing. In every flag case the text views keep their layout
                // values.
                if (flag == "01")
                {

                    Android.Widget.Toast.MakeText(this, "Something went wrong", Android.Widget.ToastLength.Short).Show();
                    
                }
                else if (flag == "1")
                {
                    Android.Widget.Toast.MakeText(this, jsonObj.GetString("info"), Android.Widget.ToastLength.Short).Show();
                }
            }
            else
            {
                
                txtViewTot.Text = jsonObj.GetString("VwTot");
                txtViewLeft.Text = jsonObj.GetString("VwLeft");
                txtClickTot.Text = jsonObj.GetString("ClikTot");
                txtClickLeft.Text = jsonObj.GetString("ClikLeft");
                txtInstallTot.Text = jsonObj.GetString("InstllTot");
                txtInstallLeft.Text = jsonObj.GetString("InstllLeft");
                // Number of views already done, e.g. VwTot 10 and VwLeft 3 give TotalView 7.
                // GetInt also parses numeric strings.
                Utility.TotalView = (jsonObj.GetInt("VwTot") - jsonObj.GetInt("VwLeft"));
                // Compared as strings, so only an exact "0" counts as none left.
                if (jsonObj.GetString("VwLeft") == "0" && jsonObj.GetString("ClikLeft") == "0" && jsonObj.GetString("InstllLeft") == "0")
                {
                    TotalRemain = 0;
                }
                else {
                    TotalRemain = 1;
                }
            }
        }

        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            int id = item.ItemId;
            if (id == Android.Resource.Id.Home)
            {
                Intent homeIntent = new Intent(this, typeof(MainActivity));
                StartActivity(homeIntent);
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            // Starts MainActivity without finishing this activity, so it stays in the back stack.
            Intent homeIntent = new Intent(this, typeof(MainActivity));
            StartActivity(homeIntent);
        }

    }
}
