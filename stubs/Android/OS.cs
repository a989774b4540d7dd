// Stand-in for Android's OS, device and Java interop API (Android.OS, Android.Util, Android.Telephony,
// Android.Net, Android.Runtime, Java.Lang, Java.Util.Regex): not Android, run on the phone runtime.
using System;
using System.Threading;
using Android.Host;

namespace Android.OS
{
    public class Bundle
    {
    }

    public enum BuildVersionCodes
    {
        M = 23
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>The phone's API level: PHONE_SDK, 28 by default.</summary>
            public static BuildVersionCodes SdkInt => (BuildVersionCodes)int.Parse(Environment.GetEnvironmentVariable("PHONE_SDK") ?? "28");
        }
    }

    /// <summary>The UI thread already loops; another thread that loops serves until the app closes.</summary>
    public static class Looper
    {
        public static void Prepare()
        {
        }

        public static void Loop()
        {
            if (!Device.OnUiThread)
                Device.Session.WaitHandle.WaitOne();
        }
    }

    public class Handler
    {
    }

    public abstract class CountDownTimer
    {
    }

    public abstract class AsyncTask<TParams, TProgress, TResult>
    {
        Action<Action> post;

        /// <summary>RunInBackground on a worker thread; progress and result reach the UI thread.</summary>
        public void Execute(params TParams[] @params)
        {
            post = Device.Poster();
            new Thread(() =>
            {
                try
                {
                    TResult result = RunInBackground(@params);
                    post(() => OnPostExecute(result));
                }
                catch (Exception e)
                {
                    post(() => throw e);
                }
            }) { IsBackground = true }.Start();
        }

        protected abstract TResult RunInBackground(params TParams[] @params);

        protected void PublishProgress(params TProgress[] values) => post(() => OnProgressUpdate(values));

        protected virtual void OnProgressUpdate(params TProgress[] values)
        {
        }

        protected virtual void OnPostExecute(TResult result)
        {
        }
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static int Error(string tag, string msg)
        {
            Console.Error.WriteLine("E/" + tag + ": " + msg);
            return 0;
        }
    }

    public static class Patterns
    {
        public static readonly Java.Util.Regex.Pattern Phone = Java.Util.Regex.Pattern.Compile(
            @"(\+[0-9]+[\- \.]*)?(\([0-9]+\)[\- \.]*)?([0-9][0-9\- \.]+[0-9])");
    }
}

namespace Java.Util.Regex
{
    public sealed class Pattern
    {
        readonly System.Text.RegularExpressions.Regex regex;

        Pattern(string regex) { this.regex = new System.Text.RegularExpressions.Regex(@"\A(?:" + regex + @")\z"); }

        public static Pattern Compile(string regex) => new Pattern(regex);

        public Matcher Matcher(string input) => new Matcher(regex.IsMatch(input));
    }

    public sealed class Matcher
    {
        readonly bool whole;

        internal Matcher(bool whole) { this.whole = whole; }

        /// <summary>Whether the whole input matches the pattern.</summary>
        public bool Matches() => whole;
    }
}

namespace Android.Telephony
{
    public class TelephonyManager
    {
        /// <summary>The phone's IMEI: PHONE_IMEI, or a 15-digit default.</summary>
        public string DeviceId => Environment.GetEnvironmentVariable("PHONE_IMEI") ?? "358240051111110";

        /// <summary>The slot overload came with API 23: below it the method is missing.</summary>
        public string GetDeviceId(int slotIndex) => (int)Android.OS.Build.VERSION.SdkInt >= 23 ? DeviceId
            : throw new MissingMethodException("android.telephony.TelephonyManager.getDeviceId(int)");
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string text;

        Uri(string text) { this.text = text; }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => text;
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.All)]
    public class GeneratedEnumAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName) { FullName = fullName; }

        public string FullName { get; }
        public bool IsApplication { get; set; }
    }
}

namespace Java.Lang
{
    public class Object
    {
        public static implicit operator Object(int value) => new Object();
    }

    public class Class
    {
        /// <summary>The app only calls this on a null Class, so it is never reached.</summary>
        public Object NewInstance() => throw new NotSupportedException();
    }
}
