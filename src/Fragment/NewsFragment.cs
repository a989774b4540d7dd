/*
 * Shows notification texts in a grid. OnCreateView posts to Notifications, collects the Note
 * string of every element of Notificationlist in array order, and gives the strings to
 * NewsAdapter. The call is synchronous, so the view appears only after the server answers or the
 * request fails; on failure the grid is empty.
 */
using Android.App;
using Android.Content;
using Android.Gms.Ads;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Android.Views;
using Org.Json;
using System;
using System.Collections.Generic;
using System.Text;
using FenvaTra.Adapter;

namespace FenvaTra.Fragment
{
    public class NewsFragment : Android.App.Fragment
    {
        List<string> NewsList;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_news, container, false);

            NewsList = new List<string>();
            string url = Utility.API_URL + "Notifications";
            // Passing null sends an empty body. ReadPostData adds the Alter key only to a non-null
            // object, so this request carries just the bearer header.
            var content = Utility.ReadPostData(url,null);
            ParseAndDisplay(content);

            NewsAdapter adapter = new NewsAdapter(NewsList, this.Activity);
            GridView myListView = view.FindViewById<GridView>(Resource.Id.listView);
            myListView.Adapter = adapter;
            return view;
        }
        void ParseAndDisplay(String json)
        {
            try
            {
                JSONObject reader = new JSONObject(json);

                JSONArray jsonArray = reader.GetJSONArray("Notificationlist");
                if (jsonArray != null)
                {
                    for (int i = 0; i < jsonArray.Length(); i++)
                    {
                        JSONObject reader1 = jsonArray.GetJSONObject(i);
                        NewsList.Add(reader1.GetString("Note"));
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
