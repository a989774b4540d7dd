/*
 * Main navigation screen: a toolbar with a drawer toggle and a NavigationView whose selections go
 * through OnOptionsItemSelected. Most entries swap a fragment into content_frame and push it on
 * the back stack. Others open ActivityTask, the store page or a share chooser, or clear the
 * session and return to MainActivity. Back opens a confirmation dialog instead of popping
 * fragments.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using FenvaTra.Adapter;
using FenvaTra.Model;
using System.Collections.Generic;
using Android.Content;
using Org.Json;
using Android.Support.V7.App;
using FenvaTra.Fragment;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Support.Design.Widget;
using Android.Util;
using Android.Net;
using System.Threading.Tasks;
using Java.Lang;
using Android.Gms.Ads;
using FenvaTra.Class;

namespace FenvaTra.Activities
{
    [Activity(Label = "FenvaTra")]
    public class DrawerMenu : AppCompatActivity
    {
        List<string> NewsList = new List<string>();
        DrawerLayout DLayout;
        NavigationView navView;
        SessionManagerLogin sm;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.drawermenu);
            Utility.con = this;
            // fragmentClass is null, so NewInstance throws and the empty catch keeps the
            // NewsFragment created just above. The menu cases below follow the same pattern.
            Android.App.Fragment fragment = null;
            fragment = new NewsFragment();
            Java.Lang.Class fragmentClass = null;
            try
            {
                fragment = (Android.App.Fragment)fragmentClass.NewInstance();
            }
            catch (System.Exception e)
            {

            }

            // Replace, AddToBackStack and then Commit; every entry uses the same fixed back-stack
            // name.
            FragmentTransaction ft = FragmentManager.BeginTransaction();
            ft.Replace(Resource.Id.content_frame, fragment)
                .AddToBackStack("Lawyer USA")
                .Commit();

            Android.Support.V7.Widget.Toolbar toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.main_toolbar);
            SetSupportActionBar(toolbar);

            DLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);

            navView = FindViewById<NavigationView>(Resource.Id.nav_view);

            // The toggle is registered as the drawer listener and synced, so the toolbar icon
            // matches the drawer's current state.
            ActionBarDrawerToggle drawerToggle = new ActionBarDrawerToggle(this, DLayout, toolbar, Resource.String.open_drawer, Resource.String.close_drawer);
            DLayout.SetDrawerListener(drawerToggle);
            drawerToggle.SyncState();



            setDrawer(navView);
            // sm is created after setDrawer, but it is only read inside menu handlers, so it is
            // set before any item can be selected.
            sm = new SessionManagerLogin(this);


        }

        private void setDrawer(NavigationView navigationView)
        {


            // Each tap checks the item, runs the same switch as the options menu and then closes
            // the drawer.
            navigationView.NavigationItemSelected += (sender, e) =>
            {
                e.MenuItem.SetChecked(true);
                OnOptionsItemSelected(e.MenuItem);
                DLayout.CloseDrawers();
            };
        }

        /// <summary>
        /// A transaction is begun on every call but committed only in the fragment cases; task,
        /// rate, share and logout leave it uncommitted. Fragment cases set the title before
        /// replacing content_frame. Every path ends by passing the item to the base implementation.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            Android.App.Fragment fragment = null;
            Java.Lang.Class fragmentClass = null;
            FragmentTransaction ft = FragmentManager.BeginTransaction();
            switch (item.ItemId)
            {
                case Resource.Id.nTask:
                    StartActivity(typeof(ActivityTask));
                    break;
                case Resource.Id.nEarnings:
                    Title = "Earnings";
                    fragment = new MyEarnings();
                    try
                    {
                        fragment = (Android.App.Fragment)fragmentClass.NewInstance();
                    }
                    catch (System.Exception e)
                    {

                    }
                    ft.Replace(Resource.Id.content_frame, fragment)
                        .AddToBackStack("Lawyer USA")
                        .Commit();
                    break;
                case Resource.Id.nRecharge:
                    Title = "Recharge";
                    fragment = new Recharge();
                    try
                    {
                        fragment = (Android.App.Fragment)fragmentClass.NewInstance();
                    }
                    catch (System.Exception e)
                    {

                    }
                    ft.Replace(Resource.Id.content_frame, fragment)
                        .AddToBackStack("Lawyer USA")
                        .Commit();
                    break;
                case Resource.Id.nRechargeHistory:
                    Title = "Recharge History";
                    fragment = new RechargeHistory();
                    try
                    {
                        fragment = (Android.App.Fragment)fragmentClass.NewInstance();
                    }
                    catch (System.Exception e)
                    {

                    }
                    ft.Replace(Resource.Id.content_frame, fragment)
                        .AddToBackStack("Lawyer USA")
                        .Commit();
                    break;

                case Resource.Id.nUpdateReferal:
                    Title = "Update Referal";
                    fragment = new UpdateReferal();
                    try
                    {
                        fragment = (Android.App.Fragment)fragmentClass.NewInstance();
                    }
                    catch (System.Exception e)
                    {

                    }
                    ft.Replace(Resource.Id.content_frame, fragment)
                        .AddToBackStack("Lawyer USA")
                        .Commit();
                    break;
                case Resource.Id.nChat:
                    Title = "Chat";
                    fragment = new Chat();
                    try
                    {
                        fragment = (Android.App.Fragment)fragmentClass.NewInstance();
                    }
                    catch (System.Exception e)
                    {

                    }
                    ft.Replace(Resource.Id.content_frame, fragment)
                        .AddToBackStack("Lawyer USA")
                        .Commit();
                    break;
                case Resource.Id.nRateUs:
                    // The store page address is built from this app's package name.
                    string urirate = "https://play.google.com/store/apps/details?id="+PackageName;
                    RateUs(urirate);

                    break;
                case Resource.Id.nShare:

                    share();
                    break;
                case Resource.Id.nMyNetwork:
                    Title = "My Network";
                    fragment = new MyNetwork();
                    try
                    {
                        fragment = (Android.App.Fragment)fragmentClass.NewInstance();
                    }
                    catch (System.Exception e)
                    {

                    }
                    ft.Replace(Resource.Id.content_frame, fragment)
                        .AddToBackStack("Lawyer USA")
                        .Commit();
                    break;
                // Clears the stored session and the static user fields, then opens MainActivity
                // without finishing this screen.
                case Resource.Id.nLogout:
                    sm.clearSession();
                    Utility.UserId = "";
                    Utility.UsrReferal = "";
                    Utility.UserName = "";
                    StartActivity(typeof(MainActivity));
                    break;
            }



            return base.OnOptionsItemSelected(item);
        }
        /// <summary>
        /// Builds plain-text share content from the referral code saved in the session, followed by
        /// the app's store page, and lets the user pick the target app.
        /// </summary>
        private void share()
        {
            string refid = sm.getKEY_Referral();
            string subject = "Refer to your Friend with referral code= " + refid + " and get Free mobile Recharge ";
            var url = "Download app:";
            var intent = new Intent(Intent.ActionSend);
            intent.SetType("text/plain");
            intent.PutExtra(Intent.ExtraSubject, "FenvaTra");
            intent.PutExtra(Intent.ExtraText, subject + url + "https://play.google.com/store/apps/details?id="+PackageName);
            StartActivity(Intent.CreateChooser(intent, "Share link!"));

        }
        /// <summary>
        /// Returns an already completed Task: true if an activity accepted the view intent, false
        /// if none can handle it. The caller here ignores the result.
        /// </summary>
        public Task<bool> RateUs(string uri)
        {
            bool isSuccess = false;
            try
            {
                var url = Android.Net.Uri.Parse(uri);
                var intent = new Intent(Intent.ActionView, url);
                StartActivity(intent);
                isSuccess = true;
            }
            catch (ActivityNotFoundException ex)
            {
                isSuccess = false;
            }
            return Task.FromResult(isSuccess);
        }
        /// <summary>
        /// Does not call the base method, so back never pops fragments from the back stack. Yes
        /// calls FinishAffinity, which closes this activity and those below it in the task that
        /// share its affinity; No only dismisses the dialog.
        /// </summary>
        public override void OnBackPressed()
        {

            var inflater = (LayoutInflater)GetSystemService(Context.LayoutInflaterService);
            var view = inflater.Inflate(Resource.Layout.confirmation, null);
            var btnyes = (Button)view.FindViewById(Resource.Id.btnyes);
            var btnno = (Button)view.FindViewById(Resource.Id.btnno);
            Android.App.AlertDialog.Builder alertDialogBuilder = new Android.App.AlertDialog.Builder(this);
            alertDialogBuilder.SetView(view);
            alertDialogBuilder.SetCancelable(false);
            Android.App.AlertDialog dialog = alertDialogBuilder.Create();
            dialog.Show();
            btnyes.Click += (a, b) =>
            {
                FinishAffinity();
            };
            btnno.Click += (a, b) =>
            {
                dialog.Dismiss();
            };
        }


    }
}
