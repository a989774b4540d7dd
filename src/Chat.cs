/*
 * Shows the signed-in user's chat history in a list and sends new messages. SetValue posts the
 * saved user name to the ChatHistory endpoint and refills Chatlist, which the ChatAdapter reads,
 * and OnCreateView calls it before building that adapter. The send button posts the typed text to
 * ChatText. On any reply flag other than "01" or "1", it fetches the history again and replaces
 * this fragment in content_frame. Every request goes through Utility.ReadPostData, and every toast
 * uses Utility.con, which MainActivity sets.
 */
using System;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;


using Org.Json;
using System.Collections.Generic;
using FenvaTra.Model;
using Android.Runtime;

using FenvaTra.Adapter;

namespace FenvaTra
{
    public class Chat : Android.App.Fragment
    {
        /// <summary>
        /// SetValue assigns this field, and the send handler reads the user name from it, so
        /// SetValue has to run before any send can work.
        /// </summary>
        Class.SessionManagerLogin sm;
        /// <summary>
        /// The ChatAdapter made in OnCreateView holds this same list object, and SetValue clears
        /// and refills it in place rather than assigning a new list.
        /// </summary>
        List<ChatModel> Chatlist = new List<ChatModel>();

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.HelpMessage, container, false);
            // This runs before the adapter is built, so the shared list already holds the fetched
            // history when the ListView is bound.
            SetValue();
            ChatAdapter adapter = new ChatAdapter(Activity, Chatlist, Activity);
            ListView listview = view.FindViewById<ListView>(Resource.Id.lstviewMessages);
            EditText Message = view.FindViewById<EditText>(Resource.Id.edtTxtMessage);
            Button sentmessage = view.FindViewById<Button>(Resource.Id.btnSendButton);
            sentmessage.Click += delegate
            {
                // Only an exactly empty box is skipped, so text made only of spaces is still sent.
                if (Message.Text != "")
                {
                    string Url = Utility.API_URL + "ChatText";
                    JSONObject json = new JSONObject();
                    json.Put("signinId", sm.getSavedUserName());
                    json.Put("text", Message.Text);
                    string result=Utility.ReadPostData(Url,json);

                    JSONObject reader = new JSONObject(result);
                    string flag = reader.GetString("flag");
                    // "01" gets a fixed message, "1" shows the server's info text, and any other
                    // flag counts as a successful send.
                    if (flag == "01")
                    {
                        Toast.MakeText(Utility.con, "Something went wrong", ToastLength.Short).Show();
                    }
                    else if (flag == "1")
                    {
                        Toast.MakeText(Utility.con, reader.GetString("info"), ToastLength.Short).Show();
                    }
                    else
                    {
                        // This refills this fragment's own Chatlist before the fragment is
                        // replaced.
                        SetValue();

                        Android.App.Fragment frag = null;
                        Java.Lang.Class fragmentClass = null;

                        Android.App.FragmentTransaction transaction = FragmentManager.BeginTransaction();

                        // A new Chat replaces this one in content_frame and goes on the back
                        // stack, so history is fetched again for the new view.
                        frag = new Chat();

                        try
                        {
                            frag = (Android.App.Fragment)fragmentClass.NewInstance();
                        }
                        catch (Exception e)
                        {
                        }
                        //now that we have our fragment instance, we can replace it
                        transaction.Replace(Resource.Id.content_frame, frag).AddToBackStack("Lawyer USA").Commit();
                        
                    }
                }
            };
            listview.Adapter = adapter;
            // Utility.con is the context MainActivity stores in its OnCreate, not this fragment's
            // Activity.
            Utility.LoadInterestitial(Utility.con);
            return view;

            
        }

        /// <summary>
        /// Chatlist is emptied first, so a view made again shows the history once.
        /// A reply with "flag" carries no list. "01" and "1" show a toast, and any other flag value
        /// adds nothing. Without "flag", each ChatHistoryList entry is appended to Chatlist. On a
        /// JSONException, entries read before it stay in the list.
        /// </summary>
        public void SetValue()
        {
            Chatlist.Clear();
            // A new session manager is made on each call, and this also sets the sm field that the
            // send handler reads.
            sm = new Class.SessionManagerLogin(Utility.con);
            string Url = Utility.API_URL + "ChatHistory";
            JSONObject json = new JSONObject();
            json.Put("signinId", sm.getSavedUserName());
            string result = Utility.ReadPostData(Url, json);
            JSONObject reader = new JSONObject(result);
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
                    JSONArray jsonArray = reader.GetJSONArray("ChatHistoryList");
                    // Each entry must have txtFrom, txtTo, txt and txttime, because a missing key
                    // raises JSONException and ends the loop at that entry.
                    if (jsonArray != null)
                    {
                        for (int i = 0; i < jsonArray.Length(); i++)
                        {
                            JSONObject resultObj = jsonArray.GetJSONObject(i);
                            ChatModel obj = new ChatModel();
                            obj.txtFrom = resultObj.GetString("txtFrom");
                            obj.txtTo = resultObj.GetString("txtTo");
                            obj.txt = resultObj.GetString("txt");
                            obj.txttime = resultObj.GetString("txttime");
                            Chatlist.Add(obj);
                        }
                    }
                }
                catch (JSONException ex)
                {
                    ex.PrintStackTrace();
                }
            }

        }
    }
}
