/*
 * Backs a chat list with ChatModel items and draws each row as one of two message blocks. GetView
 * inflates a fresh chatitem row for every position, checks the sender, and shows one half of the
 * layout while hiding the other. GetItem and GetItemId both return the position itself, so callers
 * get an index rather than the message. Count follows the list passed in, which is kept by
 * reference, so later changes to it appear once the list view refreshes.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Java.Util;
using FenvaTra.Model;
using System.Collections.Generic;
using System;
using Android.App;

namespace FenvaTra.Adapter
{
    class ChatAdapter : BaseAdapter
    {
        private Context context;
        private System.Collections.Generic.List<ChatModel> _chatList;
        private Activity _activity;
        public ChatAdapter(Context context, List<ChatModel> chatList, Activity activity)
        {
            this.context = context;
            _chatList = chatList;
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

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            LayoutInflater inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            View renewView = inflater.Inflate(Resource.Layout.chatitem, parent, false);
            LinearLayout LLTO = renewView.FindViewById<LinearLayout>(Resource.Id.LLTO);
            LinearLayout LLFrom = renewView.FindViewById<LinearLayout>(Resource.Id.LLFrom);
            // Only the exact, case-sensitive sender "Admin" selects the LLFrom block; any other
            // value, null included, takes the else branch.
            var from = _chatList[position].txtFrom;
            if (from == "Admin")
            {
                LLFrom.Visibility = ViewStates.Visible;
                LLTO.Visibility = ViewStates.Gone;
                TextView txt = renewView.FindViewById<TextView>(Resource.Id.txtFrom);
                TextView txt_timeF = renewView.FindViewById<TextView>(Resource.Id.txt_timeF);
                txt.Text = _chatList[position].txt;
                // txttime must match "dd-MM-yyyy hh:mm tt" in the invariant culture, or ParseExact
                // throws. Only the clock part is kept, so a stamp at half past two in the
                // afternoon shows as 02:30 PM.
                txt_timeF.Text = DateTime.ParseExact(_chatList[position].txttime, "dd-MM-yyyy hh:mm tt", System.Globalization.CultureInfo.InvariantCulture).ToString("hh:mm tt");

            }
            else
            {
                LLFrom.Visibility = ViewStates.Gone;
                LLTO.Visibility = ViewStates.Visible;
                TextView txt = renewView.FindViewById<TextView>(Resource.Id.txtTo);
                TextView txt_time = renewView.FindViewById<TextView>(Resource.Id.txt_time);
                txt.Text = _chatList[position].txt;
                txt_time.Text = DateTime.ParseExact(_chatList[position].txttime, "dd-MM-yyyy hh:mm tt", System.Globalization.CultureInfo.InvariantCulture).ToString("hh:mm tt");
            }
            return renewView;
        }
        public override int Count
        {
            get
            {
                return _chatList.Count;
            }
        }
    }

    class ChatAdapterViewHolder : Java.Lang.Object
    {

    }
}
