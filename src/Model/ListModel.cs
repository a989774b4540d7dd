/*
 * One entry of the network grid; MyNetwork fills it from a ChildTree element, and NetworkAdapter
 * displays its three strings.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FenvaTra;
using FenvaTra.Activities;
using FenvaTra.Class;

namespace FenvaTra.Model
{
    public class ListModel
    {
        public string ChildCount { get; set; }
        public string ChildName { get; set; }
        public string child { get; set; }
    }
}
