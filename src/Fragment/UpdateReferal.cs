/*
 * Lets the user view and change their referral code. The field is prefilled from the saved code,
 * and tapping the button posts the user id and trimmed code to UsrReferal, then reacts to the
 * reply's flag. On success the trimmed code is copied into Utility.UsrReferal and saved to
 * preferences, so the field shows it the next time the fragment opens.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using FenvaTra.Class;
using System;
using Org.Json;
using Android.Widget;

namespace FenvaTra.Fragment
{
    public class UpdateReferal : Android.App.Fragment
    {

        SessionManagerLogin sm;
        EditText referalcode;
        Button btnupdate;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.activity_updatereferal, container, false);

            sm = new SessionManagerLogin(Utility.con);
            btnupdate = view.FindViewById<Button>(Resource.Id.btnUpdate);
            referalcode = view.FindViewById<EditText>(Resource.Id.referCode);
            referalcode.Text = sm.getKEY_Referral();
            btnupdate.Click += Btnupdate_Click;

            return view;
        }

        private void Btnupdate_Click(object sender, EventArgs e)
        {
            // The check is on the raw text, so only a field with no characters at all is stopped
            // here.
            if (referalcode.Text == "")
            {
                Toast.MakeText(Utility.con, "Please insert referalcode", ToastLength.Long).Show();
                return;
            }
            string url = Utility.API_URL + "UsrReferal";
            JSONObject json = new JSONObject();
            json.Put("mUsr", sm.getSavedUserId());
            json.Put("mUsrReferal", referalcode.Text.Trim());
            var content = Utility.ReadPostData(url, json);

            JSONObject reader = new JSONObject(content);
            string flag = reader.GetString("flag");
            // Flag "0" counts as success; "1" shows the server's info text without saving
            // anything, and any other value gets a generic message.
            if (flag == "0")
            {
                Utility.UsrReferal = referalcode.Text.Trim();
                Toast.MakeText(Utility.con, reader.GetString("info"), ToastLength.Short).Show();
                sm.setKEY_Referral(referalcode.Text.Trim());
            }
            else if (flag == "1")
                Toast.MakeText(Utility.con, reader.GetString("info"), ToastLength.Short).Show();
            else
                Toast.MakeText(Utility.con, "Something went wrong", ToastLength.Short).Show();
        }
    }
}
