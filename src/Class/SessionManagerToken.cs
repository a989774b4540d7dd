/*
 * Stores the two values that go with every authorised server call, a random key and an access
 * token, in their own private preferences file, apart from the login data. Utility.GetToken writes
 * both, and Utility.ReadPostData reads them back for the Authorization header and the Alter field.
 * Setters commit immediately, and getters return an empty string when unset.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.Util;
using Java.Util;
using Org.Json;
using System.Linq;
using System.Text;

namespace FenvaTra.Class
{
    public class SessionManagerToken
    {
        // Shared Preferences reference
        ISharedPreferences pref;

        // Editor reference for Shared preferences
        ISharedPreferencesEditor editor;

        // Context
        Context context;

        // Shared pref mode
        int PRIVATE_MODE = 0;

        // Sharedpref file name
        private static string PREF_NAME = "tokenFenvaTrainfo";

        // All Shared Preferences Keys
        private static string KEY_RANDOMKEY = "randomkeyFenvaTra";
        private static string KEY_TOKEN = "FenvaTratoken";
        // Constructor
        public SessionManagerToken(Context context)
        {
            this.context = context;
            pref = this.context.GetSharedPreferences(PREF_NAME, PRIVATE_MODE);
            editor = pref.Edit();
        }


        public void setRandomKey(string key)
        {
            editor.PutString(KEY_RANDOMKEY, key);
            editor.Commit();
        }
        public string getRandomKey()
        {
            return pref.GetString(KEY_RANDOMKEY, "");
        }
        public void setToken(string key)
        {
            editor.PutString(KEY_TOKEN, key);
            editor.Commit();
        }
        public string getToken()
        {
            return pref.GetString(KEY_TOKEN, "");
        }

        /**
         * Clear session details
         * */
        public void clearSession()
        {
            // Clearing all data from Shared Preferences
            editor.Clear();
            // Clearing wipes only this file, so ReadPostData then sends empty values until
            // GetToken stores new ones.
            editor.Commit();
        }
    }
}
