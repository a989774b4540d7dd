/*
 * A launch activity that only routes and sets no layout of its own. It stores the package name and
 * itself in Utility. When online, it starts ads and opens the drawer menu for a logged-in user or
 * the sign-in screen otherwise.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;

using Android.Gms.Ads;

namespace FenvaTra
{
    [Activity(Label = "FenvaTra")]
    public class MainActivity : Activity
    {
        Class.SessionManagerLogin sm;
        public string Versioncode;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            Utility.PkgName = PackageName;
            base.OnCreate(savedInstanceState);
            // Fragments and helpers use Utility.con as their context for toasts, sessions and ads,
            // so it has to be set before any of them is shown.
            Utility.con = this;
            sm = new Class.SessionManagerLogin(this);

            if (Utility.isonline())
            {
                Utility.GetAds();
                MobileAds.Initialize(this);

                if (sm.isUserLogin())
                {
                    Utility.GetToken();
                    Intent i = new Intent(this, typeof(Activities.DrawerMenu));
                    StartActivity(i);
                }
                else
                {
                    Intent i = new Intent(this, typeof(Activities.ActivitySignIn));
                    StartActivity(i);
                }
            }
            else
            {
                // When offline, the ads and token steps are skipped, and sign-in opens even if a
                // session is saved.
                Toast.MakeText(this, "Please check your internet connection first", ToastLength.Long).Show();
                Intent i = new Intent(this, typeof(Activities.ActivitySignIn));
                StartActivity(i);
            }
        }
        public override void OnBackPressed()
        {
            // Back closes this activity and those below it in the task that share its affinity,
            // instead of returning to an earlier screen.
            FinishAffinity();
        }
    }
}
