/*
 * Lists the child entries the server returns for the user in a two-column grid. OnCreateView adds
 * a banner and requests an interstitial. It then posts the saved user id to ChildTree, turns each
 * element of the returned Childs array into a ListModel, and hands the filled list to
 * NetworkAdapter. All of this runs synchronously before the view is returned, and a failed request
 * leaves the grid empty.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using FenvaTra.Model;
using Org.Json;
using System;
using System.Collections.Generic;
using System.Text;
using Android.Gms.Ads;
using Android.Widget;
using FenvaTra.Class;

namespace FenvaTra.Fragment
{
    public class MyNetwork : Android.App.Fragment
    {
        List<ListModel> networklist;
        SessionManagerLogin sm;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_mynetwork, container, false);

            ImageView sideMenu = (ImageView)view.FindViewById(Resource.Id.sideMenu);
            LinearLayout linear = (LinearLayout)view.FindViewById(Resource.Id.adView);

            // Banner Ads
            AdView BanAd = Utility.LoadBanner(Utility.con);
            linear.AddView(BanAd);

            sideMenu.Alpha = 0.5f;
            sideMenu.Click += delegate
            {
            };
            Utility.LoadInterestitial(Utility.con);
            // The list must exist before ParseAndDisplay runs, because parsing appends straight
            // into it and the adapter is later built over the same list object.
            networklist = new List<ListModel>();
            string url = Utility.API_URL + "ChildTree";
            sm = new SessionManagerLogin(Utility.con);
            JSONObject json = new JSONObject();
            json.Put("mUsr", sm.getSavedUserId());
            var content = Utility.ReadPostData(url, json);
            ParseAndDisplay(content);

            Adapter.NetworkAdapter adapter = new Adapter.NetworkAdapter(networklist, this.Activity);
            GridView myListView = view.FindViewById<GridView>(Resource.Id.listView);
            myListView.NumColumns = 2;
            myListView.Adapter = adapter;

            return view;
        }
        void ParseAndDisplay(String json)
        {
            try
            {
                JSONObject reader = new JSONObject(json);

                JSONArray jsonArray = reader.GetJSONArray("Childs");
                if (jsonArray != null)
                {
                    for (int i = 0; i < jsonArray.Length(); i++)
                    {
                        JSONObject reader1 = jsonArray.GetJSONObject(i);
                        ListModel listModel = new ListModel();

                        // The server's mUsr value lands in ChildCount, which NetworkAdapter shows
                        // in txtChildCount; mUsrName and child fill the name and child fields.
                        listModel.ChildCount = reader1.GetString("mUsr");
                        listModel.ChildName = reader1.GetString("mUsrName");
                        listModel.child = reader1.GetString("child");
                        // If a later element lacks a key, the exception ends the loop, but entries
                        // added so far stay in the list and are shown.
                        networklist.Add(listModel);
                    }
                }
            }
            catch (JSONException e)
            {
                e.PrintStackTrace();
            }
        }
    }
}
