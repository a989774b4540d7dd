/*
 * Shows the user's earnings in a fragment. When the view is built, it posts the saved user id to
 * the EarnData endpoint and writes five returned figures into text views. The request runs
 * synchronously inside OnCreateView through Utility.ReadPostData, so the view is returned only
 * after the server replies or the call fails. A banner is added to the adView container, and an
 * interstitial is requested before the view is returned.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using FenvaTra.Class;
using Org.Json;
using System;
using FenvaTra;
using Android.Widget;
using Android.Gms.Ads;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;

namespace FenvaTra.Fragment
{
    public class MyEarnings : Android.App.Fragment
    {
        SessionManagerLogin sm;
        TextView txtreferal, txttotal, txtinstall, txtviewads, txtclick;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_myearning, container, false);
            sm = new SessionManagerLogin(Utility.con);

            ImageView sideMenu = (ImageView)view.FindViewById(Resource.Id.sideMenu);
            LinearLayout linear = (LinearLayout)view.FindViewById(Resource.Id.adView);

             // Banner Ads
            AdView BanAd = Utility.LoadBanner(Utility.con);
            linear.AddView(BanAd);

            sideMenu.Alpha = 0.5f;
            sideMenu.Click += delegate
            {
            };

            txtreferal = (TextView)view.FindViewById(Resource.Id.Ref);
            txttotal = (TextView)view.FindViewById(Resource.Id.Total);
            txtinstall = (TextView)view.FindViewById(Resource.Id.Install);
            txtviewads = (TextView)view.FindViewById(Resource.Id.ViewAds);
            txtclick = (TextView)view.FindViewById(Resource.Id.Click);
            string url = Utility.API_URL + "EarnData";
            JSONObject json = new JSONObject();
            json.Put("mUsr", sm.getSavedUserId());
            // ReadPostData gives an empty string when offline or on any error. The JSONObject
            // constructor then throws, ParseAndDisplay catches it, and the text views keep their
            // layout values.
            var content = Utility.ReadPostData(url, json);
            ParseAndDisplay(content);

            Utility.LoadInterestitial(Utility.con);

            return view;
        }
        void ParseAndDisplay(String json)
        {
            try
            {
                JSONObject reader = new JSONObject(json);
                // Fields are set in this order, and a missing key throws at that point. Values
                // already written stay, and the rest are left as they were.
                txtclick.Text = reader.GetString("EnClick");
                txtinstall.Text = reader.GetString("EnInstall");
                txtreferal.Text = reader.GetString("EnRef");
                txttotal.Text = reader.GetString("EnCrntBal");
                txtviewads.Text = reader.GetString("EnView");
            }
            catch (JSONException e)
            {
                e.PrintStackTrace();
            }
        }
    }
}
