/*
 * List adapter that shows one string per row, inflating the NewsList layout and putting the string
 * at that position into its txtData view.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using FenvaTra.Model;
using Org.Json;
using Android.Support.V7.App;
using FenvaTra.Activities;
using Android.Support.Design.Widget;
using Android.Util;
using FenvaTra.Class;


namespace FenvaTra.Adapter
{
    class NewsAdapter :BaseAdapter
    {
        Context context;
        List<string> _newsList;
        Activity _activity;
        public NewsAdapter(List<string> newsList, Activity activity)
        {
            context = activity;
            _newsList = newsList;
            _activity = activity;
        }

        /// <summary>
        /// Returns the position itself, converted to a Java object, not the string; callers that
        /// need the text must index the list.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Inflates a new row on every call and ignores convertView, so rows are never recycled.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var layoutInflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            var view = layoutInflater.Inflate(Resource.Layout.NewsList, parent, false);
            var text = view.FindViewById<TextView>(Resource.Id.txtData);
            text.Text = _newsList[position];
            return view;
        }
        /// <summary>
        /// Reads the current size of the list that was passed in, so changes to it appear once the
        /// adapter is notified.
        /// </summary>
        public override int Count
        {
            get { return _newsList.Count; }
        }
    }
    /// <summary>
    /// Holder type with no members.
    /// </summary>
    class NewsAdapterViewHolder : Java.Lang.Object
    {
        public NewsAdapterViewHolder()
        {
        }
    }
}
