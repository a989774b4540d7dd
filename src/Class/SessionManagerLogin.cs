/*
 * Keeps the signed-in user's name, id, password, referral code and a logged-in flag in the private
 * preferences file usrInfo. One editor, opened in the constructor, serves every setter, and each
 * setter commits at once, so the value is on disk before it returns. Getters fall back to an empty
 * string, or false for the flag, when nothing was stored. Utility and the fragments each build
 * their own instance over the same file, so a value set through one instance is read back through
 * any other.
 */
using Android.App;
using Android.Content;
using Android.Util;
using Java.Util;
using Org.Json;
using System.Linq;
using System.Text;

namespace FenvaTra.Class
{
    public class SessionManagerLogin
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
        private static string PREF_NAME = "usrInfo";

        // All Shared Preferences Keys
        private static string KEY_USER_NAME = "userName";
        private static string KEY_USER_Id = "userId";
        private static string KEY_PASSWORD = "password";
        private static string KEY_Referral = "referral";
        private static string KEY_IS_LOGIN = "isLogin";

        // Constructor
        public SessionManagerLogin(Context context)
        {
            this.context = context;
            // Mode 0 is Android's private mode, so only this app can open the file.
            pref = this.context.GetSharedPreferences(PREF_NAME, PRIVATE_MODE);
            editor = pref.Edit();
        }

        // Set user name
        public void setSavedUserName(string userName)
        {
            editor.PutString(KEY_USER_NAME, userName);
            editor.Commit();
        }
        public void setSavedUserId(string userId)
        {
            editor.PutString(KEY_USER_Id, userId);
            editor.Commit();
        }

        // cet User name
        public string getSavedUserName()
        {
            return pref.GetString(KEY_USER_NAME, "");
        }
        public string getSavedUserId()
        {
            return pref.GetString(KEY_USER_Id, "");
        }

        // Set user password
        public void setSavedPassword(string pass)
        {
            editor.PutString(KEY_PASSWORD, pass);
            editor.Commit();
        }

        // cet User password
        public string getSavedPassword()
        {
            return pref.GetString(KEY_PASSWORD, "");
        }

        public void setKEY_Referral(string referral)
        {
            editor.PutString(KEY_Referral, referral);
            editor.Commit();
        }

        public string getKEY_Referral()
        {
            return pref.GetString(KEY_Referral, "");
        }



        /**
         * Get stored session data
         * */
        public bool isUserLogin()
        {
            return pref.GetBoolean(KEY_IS_LOGIN, false);
        }

        // Set user Login
        public void setUserLoggedIn(bool isLogin)
        {
            editor.PutBoolean(KEY_IS_LOGIN, isLogin);
            editor.Commit();
        }

        /**
         * Clear session details
         * */
        public void clearSession()
        {
            // Clearing all data from Shared Preferences
            editor.Clear();
            // Clear drops every key in usrInfo, the logged-in flag included, and leaves the
            // separate token file untouched.
            editor.Commit();
        }
    }
}
