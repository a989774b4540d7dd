/*
 * Sign-in screen. The button rejects empty fields, then posts the IMEI and the trimmed username
 * and password to SignIn. On a "0" flag it stores the user in Utility's static fields and in
 * SessionManagerLogin, marks the session logged in and replaces itself with MainActivity. A "1"
 * flag shows a credentials error, anything else a generic error, and the text link opens
 * registration.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Java.Lang;
using Org.Json;
using FenvaTra.Class;
using FenvaTra.Adapter;
using FenvaTra.Model;

namespace FenvaTra.Activities
{
    [Activity(Label = "ActivitySignIn")]
    public class ActivitySignIn : Android.App.Activity
    {
        SessionManagerLogin sm;
        
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.signin);            
            Utility.con = this;
            Button btnSignIn = FindViewById<Button>(Resource.Id.btnSignIn);
            EditText UserName = FindViewById<EditText>(Resource.Id.etuname);
            EditText Pass = FindViewById<EditText>(Resource.Id.etpass);
            TextView txtnoacc = FindViewById<TextView>(Resource.Id.txtnewU);
            btnSignIn.Click += (sender, args) =>
            {
                // Fields that contain only spaces pass this check and are then sent trimmed to
                // empty.
                if (UserName.Text == "" || Pass.Text == "" || UserName.Text == null || Pass.Text == null)
                {
                    Toast.MakeText(this, "Please insert valid username and password", ToastLength.Long).Show();
                }
                else
                {
                    string Login_url = Utility.API_URL + "SignIn";
                    JSONObject Login_Signin = new JSONObject();
                    Login_Signin.Put("mUsrImei", Utility.IMEI);
                    Login_Signin.Put("signinId", UserName.Text.Trim());
                    Login_Signin.Put("signinPwd", Pass.Text.Trim());
                    string Response_signin = Utility.ReadPostData(Login_url, Login_Signin);
                    JSONObject jobj_Loginsignin = new JSONObject(Response_signin);
                    // If the response has no flag, org.json throws JSONException here.
                    string flag_signin = jobj_Loginsignin.GetString("flag");
                    if (flag_signin == "0")
                    {
                        Utility.UsrReferal = jobj_Loginsignin.GetString("mUsrReferal");
                        Utility.UserId = jobj_Loginsignin.GetString("mUsr");
                        Utility.UserName = UserName.Text;
                        Toast.MakeText(this, jobj_Loginsignin.GetString("info"), ToastLength.Short).Show();
                        sm = new SessionManagerLogin(this);
                        // The saved password and user name are the untrimmed field texts, while
                        // the request used the trimmed ones.
                        sm.setSavedPassword(Pass.Text);
                        sm.setSavedUserName(UserName.Text);
                        sm.setSavedUserId(jobj_Loginsignin.GetString("mUsr"));
                        sm.setUserLoggedIn(true);
                        sm.setKEY_Referral(Utility.UsrReferal);
                        Intent mainmenu = new Intent(this, typeof(MainActivity));
                        StartActivity(mainmenu);
                        // Finish removes the sign-in screen, so back from MainActivity does not
                        // return to it.
                        Finish();
                        return;
                    }
                    else if (flag_signin == "1")
                    {
                        Toast.MakeText(this, "Invalid Username and Password Please try again....", ToastLength.Short).Show();
                        return;
                    }
                    else
                    {
                        Toast.MakeText(this, "Something went wrong", ToastLength.Short).Show();
                        return;
                    }
                }
            };
            txtnoacc.Click += (s, e) =>
                  {
                      StartActivity(typeof(ActivityRegister));
                  };
        }
    }
}
