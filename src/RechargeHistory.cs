/*
 * Lists the user's past withdraw appeals. SetValue posts the saved user id to WdAppealList and
 * turns each entry of the reply's WdAppealList array into a PaytmModel in historylist.
 * PaytmHistoryAdapter shows that list in listView1. OnCreateView fetches first, then adds a banner
 * ad and loads an interstitial.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Org.Json;
using FenvaTra.Model;
using FenvaTra.Adapter;

namespace FenvaTra
{
    public class RechargeHistory : Android.App.Fragment
    {

        Class.SessionManagerLogin sm;
        /// <summary>
        /// SetValue clears and refills this list in place, so the adapter's reference to it stays
        /// valid.
        /// </summary>
        List<PaytmModel> historylist = new List<PaytmModel>();
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.WithdrawAppealHistory, container, false);
            // Fetching before the adapter is built means the list is already full when it is
            // bound.
            SetValue();
            ImageView removeads = (ImageView)view.FindViewById(Resource.Id.removeads);
             LinearLayout layout = (LinearLayout)view.FindViewById(Resource.Id.linearLayout1);
            Android.Gms.Ads.AdView adview = Utility.LoadBanner(Utility.con);
            layout.AddView(adview);
            removeads.Alpha = 0.5f;
            removeads.Click += delegate
            {
                return;
            };
            
            PaytmHistoryAdapter adapter = new PaytmHistoryAdapter(Activity, historylist, Activity);
            ListView listview = view.FindViewById<ListView>(Resource.Id.listView1);
            listview.Adapter = adapter;
            Utility.LoadInterestitial(Utility.con);

            return view;
        }





        public void SetValue()
        {
            historylist.Clear();
            sm = new Class.SessionManagerLogin(Utility.con);
            string Url = Utility.API_URL + "WdAppealList";
            JSONObject json = new JSONObject();
            json.Put("mUsr", sm.getSavedUserId());
            string result = Utility.ReadPostData(Url, json);
            JSONObject reader = new JSONObject(result);
            // A reply with flag carries no list. "01" and "1" each show a toast, and other values
            // show nothing and leave the list empty.
            if (reader.Has("flag"))
            {
                string flag = reader.GetString("flag");
                if (flag == "01")
                {
                    Toast.MakeText(Utility.con, "Something went wrong", ToastLength.Short).Show();
                    return;
                }
                else if (flag == "1")
                {
                    Toast.MakeText(Utility.con, reader.GetString("info"), ToastLength.Short).Show();
                    return;
                }
            }
            else
            {
                try
                {
                    JSONArray jsonArray = reader.GetJSONArray("WdAppealList");
                    if (jsonArray != null)
                    {
                        for (int i = 0; i < jsonArray.Length(); i++)
                        {
                            JSONObject resultObj = jsonArray.GetJSONObject(i);
                            PaytmModel obj = new PaytmModel();
                            // Only the exact string "false" maps to false; "true", "False" or any
                            // other text maps to true.
                            if(resultObj.GetString("IsGiven")=="false")
                            {
                                obj.IsGiven = false;
                            }
                            else
                            {
                                obj.IsGiven = true;
                            }
                            obj.No = resultObj.GetString("No");
                            // Parsing uses the invariant culture, so "150.50" reads as 150.50
                            // whatever the device locale. A non-numeric value throws
                            // FormatException, which the JSONException catch below does not
                            // handle.
                            obj.ReqstAmt = System.Convert.ToDecimal(resultObj.GetString("ReqstAmt"), System.Globalization.CultureInfo.InvariantCulture);
                            obj.OpName = resultObj.GetString("OpName");
                            obj.Date = resultObj.GetString("Date");
                            historylist.Add(obj);
                        }
                    }
                }
                catch(JSONException ex)
                {
                    ex.PrintStackTrace();
                }
            }
            
        }
    }
}
