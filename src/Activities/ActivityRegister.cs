/*
 * Registration screen. Tapping next checks the phone number format, then a non-empty password,
 * then that the confirmation matches, stopping with a toast at the first failure. It then posts
 * the IMEI, the trimmed phone, referral code, password and first name to SignUp, with email and
 * last name sent empty. A "0" flag keeps the returned referral code and user id in Utility and
 * opens sign-in; a "1" flag shows the server message, with one message swapped for a referral
 * error.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Telephony;
using Java.Lang;
using Org.Json;
using Android.Util;
using System.Text.RegularExpressions;
using FenvaTra.Class;
using Android.Gms.Ads;
using Android.Views;
using Android.Runtime;
using FenvaTra.Model;

namespace FenvaTra.Activities
{
    [Activity(Label = "ActivityRegister")]
    public class ActivityRegister : Android.App.Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.reg);
            // Utility.con points at this screen while it is in front.
            Utility.con = this;
            Button btnnext = FindViewById<Button>(Resource.Id.btn_next);

			EditText Referal = FindViewById<EditText>(Resource.Id.etref);
			EditText FName = FindViewById<EditText>(Resource.Id.etfnm);
			EditText MobileNumber = FindViewById<EditText>(Resource.Id.etphn);
			EditText Pass = FindViewById<EditText>(Resource.Id.etpasss);
			EditText CPass = FindViewById<EditText>(Resource.Id.etcofpasss);
			btnnext.Click += (sender, args) =>
			{
				bool ReqMobileNumber = IsValidateNumber(MobileNumber.Text);
				if (!ReqMobileNumber)
				{
					Toast.MakeText(this, "Mobilenumber is not valid", ToastLength.Short).Show();
					return;
				}
				bool ReqPassword = isValidPassword(Pass.Text);
				if (!ReqPassword)
				{
					Toast.MakeText(this, "Password is not valid", ToastLength.Long).Show();
					return;
				}

				bool ReqPassMatch = isValidPassMatch(Pass.Text, CPass.Text);
				if (!ReqPassMatch)
				{
					Toast.MakeText(this, "Password does not Match", ToastLength.Long).Show();
					return;
				}


				// The handler waits for ReadPostData's string, so the screen does not respond
				// until the server answers.
				string register_url = Utility.API_URL + "SignUp";
				JSONObject register_params = new JSONObject();

				register_params.Put("mUsrImei", Utility.IMEI);
				register_params.Put("signinId", MobileNumber.Text.Trim());
				register_params.Put("mUsrReferal", Referal.Text.Trim());
				register_params.Put("signinPwd", Pass.Text.Trim());
				register_params.Put("FirstName", FName.Text.Trim());
				register_params.Put("mUserEmail", "");
				register_params.Put("LastName", "");
				string response = Utility.ReadPostData(register_url, register_params);
				JSONObject jobj = new JSONObject(response);
				// org.json's GetString throws JSONException if the response has no "flag". Flags
				// other than "0" and "1" fall through to the generic error.
				string flag = jobj.GetString("flag");

				if (flag == "0")
				{
					// Only the in-memory Utility fields are set and nothing is saved to
					// SessionManagerLogin, so the user still has to sign in.
					Utility.UsrReferal = jobj.GetString("mUsrReferal");
					Utility.UserId = jobj.GetString("mUsr");
					Toast.MakeText(this, jobj.GetString("info"), ToastLength.Short).Show();
					StartActivity(typeof(ActivitySignIn));
					return;
				}
				else if (flag=="1")
                {
                    string info = jobj.GetString("info");
                    // Exact, case-sensitive comparison with the server text; any other wording is
                    // shown unchanged.
                    if (info == "Parent is not Available.")
                    {
                        Toast.MakeText(this, "Referal code is not valid", ToastLength.Short).Show();
                        return;
                    }
                    else
                    {
                        Toast.MakeText(this, jobj.GetString("info"), ToastLength.Short).Show();
                        return;
                    }
                   
                
                }
                else
                {
                    Toast.MakeText(this, "Something went wrong", ToastLength.Short).Show();
                    return;
                }
            };
        }

        /// <summary>
        /// Matches() needs the whole text to fit Android's phone pattern, which allows digits mixed
        /// with separators and an optional leading plus, with no fixed length.
        /// </summary>
        private bool IsValidateNumber(string phone)
        {
            return Android.Util.Patterns.Phone.Matcher(phone).Matches();
        }
        /// <summary>
        /// Requires at least one character only; whitespace counts, and no length or character
        /// rules apply.
        /// </summary>
        private bool isValidPassword(string pass)
        {
            if (pass != null && pass.Length > 0)
            {
                return true;
            }
            return false;
        }
        
		/// <summary>
		/// Ordinal, case-sensitive comparison of the untrimmed texts, while the password sent to
		/// the server is trimmed.
		/// </summary>
		private bool isValidPassMatch(string pass, string confopass)
		{

			if (pass.Equals(confopass))
			{
				return true;
			}

			return false;
		}
	}    
}
