/*
 * A form fragment that shows the saved user name as the mobile number and takes an amount. It
 * posts both, with the saved user id, to the WithdrawAppeal endpoint. Each time the view is
 * created, a banner ad is added to linearLayout1 and an interstitial is loaded. The flag in the
 * reply decides which toast is shown.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Org.Json;

namespace FenvaTra
{
    public class Recharge : Android.App.Fragment
    {
        Class.SessionManagerLogin sm;
        EditText Amount;
        TextView number;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.PaytmRecharge, container, false);
            ImageView removeads = (ImageView)view.FindViewById(Resource.Id.removeads);
            LinearLayout layout = (LinearLayout)view.FindViewById(Resource.Id.linearLayout1);
            Android.Gms.Ads.AdView adview = Utility.LoadBanner(Utility.con);
            layout.AddView(adview);

            removeads.Alpha = 0.5f;
            removeads.Click += delegate
            {
                return;
            };
            
                        Utility.LoadInterestitial(Utility.con);
            number = view.FindViewById<TextView>(Resource.Id.txtRchrgMobile);
            Amount = view.FindViewById<EditText>(Resource.Id.txtRchrgAmount);
            Button Submit = view.FindViewById<Button>(Resource.Id.subRchrgSubmit);
            // The session made here only fills the number field; SetValue makes its own session
            // again before posting.
            sm = new Class.SessionManagerLogin(Utility.con);
            number.Text = sm.getSavedUserName();
            Submit.Click += delegate
            {
                // Only an empty amount is stopped here, with no numeric check, so the text is sent
                // exactly as typed.
                if (Amount.Text == "")
                {
                    Toast.MakeText(Utility.con, "Please insert Amount", ToastLength.Long).Show();
                    return;
                }
                else
                {
                    SetValue();
                }
            };

            return view;
        }

        public void SetValue()
        {
            sm = new Class.SessionManagerLogin(Utility.con);
            string Url = Utility.API_URL + "WithdrawAppeal";
            JSONObject json = new JSONObject();
            json.Put("mUsr", sm.getSavedUserId());
            json.Put("OpId", 1);
            // The amount is sent as the raw string from the box, while OpId is sent as the integer
            // 1.
            json.Put("Enamt", Amount.Text);
            json.Put("signinId", sm.getSavedUserName());
            string result = Utility.ReadPostData(Url, json);
            JSONObject reader = new JSONObject(result);
            // A reply without flag shows nothing. "01" shows a fixed long message. "1" shows the
            // server's info text briefly, and any other flag shows it for the long duration.
            if (reader.Has("flag"))
            {
                string flag = reader.GetString("flag");
                if (flag == "01")
                {
                    Toast.MakeText(Utility.con, "Something went wrong", ToastLength.Long).Show();
                    return;
                }
                else if (flag == "1")
                {
                    Toast.MakeText(Utility.con, reader.GetString("info"), ToastLength.Short).Show();
                    return;
                }
                else
                {
                    Toast.MakeText(Utility.con, reader.GetString("info"), ToastLength.Long).Show();
                }
            }
        }
    }
}
