/*
 * Launcher screen that reads the phone's device identifier before opening MainActivity. On Android
 * 6.0 and later it first makes sure READ_PHONE_STATE is granted at runtime, requesting it if
 * needed. OnRequestPermissionsResult then either continues or asks again. getdeviceid stores the
 * identifier in Utility.IMEI and starts the main screen. Utility.con is pointed at this activity
 * before anything else runs.
 */
using Android;
using Android.Content;
using Android.Content.PM;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Org.Json;
using Android.Gms.Ads;
using Plugin.Connectivity;
using FenvaTra.Class;
using Android.Net;

namespace FenvaTra.Activities
{
    [Activity(Label = "FenvaTra", MainLauncher = true)]
    public class ActivityStarter : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Utility.con = this;
            // Runtime permissions only exist from API 23; older versions grant them at install, so
            // those go straight to reading the identifier.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                if (CheckSelfPermission(Manifest.Permission.ReadPhoneState) != Permission.Granted)
                {
                    // The request code is never read, since the result callback ignores
                    // requestCode.
                    int REQUEST_READ_PHONE_STATE = 0;
                    string[] PERMISSIONS_READ_PHONE_STATE = { Manifest.Permission.ReadPhoneState };
                    RequestPermissions(PERMISSIONS_READ_PHONE_STATE, REQUEST_READ_PHONE_STATE);
                }
           
                else {
                    getdeviceid();
                }
            }
            else {
                getdeviceid();
            }
        }

        void getdeviceid() {
            Android.Telephony.TelephonyManager tMgr = (Android.Telephony.TelephonyManager)GetSystemService(Context.TelephonyService);
            // The slot-indexed overload exists only from API 23 and reads slot 0; older versions
            // use the DeviceId property instead.
            Utility.IMEI = Build.VERSION.SdkInt >= BuildVersionCodes.M ? tMgr.GetDeviceId(0) : tMgr.DeviceId;
            // This activity is not finished, so it stays below MainActivity in the back stack.
            StartActivity(typeof(MainActivity));
        }

        /// <summary>
        /// The grant array is ignored and the permission rechecked directly, so a denial re-prompts
        /// while the system still shows the prompt; a final denial leaves only the toast.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            if (CheckSelfPermission(Manifest.Permission.ReadPhoneState) != Permission.Granted)
            {
                Toast.MakeText(this, "Please allow permission first", ToastLength.Long).Show();
                if (ShouldShowRequestPermissionRationale(Manifest.Permission.ReadPhoneState))
                {
                    int REQUEST_READ_PHONE_STATE = 0;
                    string[] PERMISSIONS_READ_PHONE_STATE = { Manifest.Permission.ReadPhoneState };
                    RequestPermissions(PERMISSIONS_READ_PHONE_STATE, REQUEST_READ_PHONE_STATE);
                }
            }
          else
            {
               
                getdeviceid();
            }
            
        }

        public override void OnBackPressed()
        {
            // Closes this activity and every activity below it in the task that shares its
            // affinity, which ends the app's visible task.
            this.FinishAffinity();
        }
    }
}
