/*
 * List adapter for recharge history rows. Each PaytmModel supplies the requested amount and the
 * number, a status of Success or Pending taken from IsGiven, and a date that is parsed from its
 * text and shown again.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using FenvaTra.Model;

namespace FenvaTra.Adapter
{
    class PaytmHistoryAdapter :BaseAdapter
    {
        Context context;
        List<PaytmModel> _historyList;
        Activity _activity;
        /// <summary>
        /// The passed context is used to inflate rows; the activity is only stored.
        /// </summary>
        public PaytmHistoryAdapter(Context context, List<PaytmModel> historyList, Activity activity)
        {
            this.context = context;
            _historyList = historyList;
            _activity = activity;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Like the news adapter, it inflates a fresh row on every call and ignores convertView.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var layoutInflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            var view = layoutInflater.Inflate(Resource.Layout.PaytmList, parent, false);
            var txtamt = view.FindViewById<TextView>(Resource.Id.txtRAmt);
            var txtno = view.FindViewById<TextView>(Resource.Id.txtMbNo);
            var txtst = view.FindViewById<TextView>(Resource.Id.txtStatus);
            var txtdt = view.FindViewById<TextView>(Resource.Id.txtDate);
            bool Givenbool = _historyList[position].IsGiven;
            // Date must match "dd-MM-yyyy hh:mm tt" exactly under the invariant culture: a
            // two-digit 12-hour hour followed by AM or PM. Any other shape throws FormatException
            // out of GetView.
            DateTime dt = DateTime.ParseExact(_historyList[position].Date, "dd-MM-yyyy hh:mm tt", System.Globalization.CultureInfo.InvariantCulture);
            if (Givenbool)
            {
                txtst.Text = "Success";
            }
            else
            {
                txtst.Text = "Pending";
            }

            // ToString uses the device's current culture, so the displayed format can differ from
            // the stored text.
            txtdt.Text= dt.ToString();
            txtamt.Text = _historyList[position].ReqstAmt.ToString();
            txtno.Text = _historyList[position].No;
            return view;
        }
        public override int Count
        {
            get { return _historyList.Count; }
        }
    }
    /// <summary>
    /// Holder type with no members.
    /// </summary>
    class PaytmHistoryAdapterViewHolder : Java.Lang.Object
    {
        public PaytmHistoryAdapterViewHolder()
        {
        }
    }
}
