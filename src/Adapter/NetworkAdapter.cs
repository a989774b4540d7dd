/*
 * Adapts a list of ListModel entries to a grid, with one listview_item_news row per entry and its
 * three text views filled straight from the entry's strings. The activity passed in serves as both
 * the inflation context and the stored activity. GetItem and GetItemId return the position rather
 * than the entry.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using FenvaTra.Model;
using System.Collections.Generic;

namespace FenvaTra.Adapter
{
    class NetworkAdapter : BaseAdapter
    {
        private Context context;
        private List<ListModel> _networkList;
        private Activity _activity;
        public NetworkAdapter(List<ListModel> ntList, Activity activity)
        {
            context = activity;
            _networkList = ntList;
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

            // A new row is inflated on every call and convertView is not used, so no row view is
            // recycled.
            View renewView = inflater.Inflate(Resource.Layout.listview_item_news, parent, false);
            TextView txtChild = renewView.FindViewById<TextView>(Resource.Id.txtChild);
            TextView txtName = renewView.FindViewById<TextView>(Resource.Id.txtName);
            TextView txtChildCount = renewView.FindViewById<TextView>(Resource.Id.txtChildCount);

            txtChildCount.Text = _networkList[position].ChildCount;
            txtName.Text = _networkList[position].ChildName;
            txtChild.Text = _networkList[position].child;
            return renewView;

        }
        public override int Count
        {
            get
            {
                return _networkList.Count;
            }
        }
    }
}
