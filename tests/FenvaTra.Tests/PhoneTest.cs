using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using Phone;
using Server;
using Xunit;

// One phone at a time: the Android stand-in runs a single app.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FenvaTra.Tests
{
    public record User(string Id, string Number, string Code, string Name);

    /// <summary>
    /// The app on a phone with fresh data, against one backend replacement on a free loopback port.
    /// </summary>
    public abstract class PhoneTest : IDisposable
    {
        protected static readonly Backend Server;
        static int count;
        protected readonly string Data = Directory.CreateTempSubdirectory("phone").FullName;
        Handset phone;

        /// <summary>Points the app at the backend before any test starts it.</summary>
        static PhoneTest()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            Server = new Backend(new Settings { ViewPerSec = 2, InstallPerSec = 2 });
            Server.Start(url);
            Environment.SetEnvironmentVariable("FENVATRA_API_URL", url);
        }

        /// <summary>Starts the app from its launcher and returns the first screen.</summary>
        protected string Launch()
        {
            phone?.Dispose();
            phone = new Handset(Data);
            return phone.Output;
        }

        /// <summary>Runs the commands and returns all that the phone printed.</summary>
        protected string Do(params string[] commands) => string.Concat(commands.Select(phone.Do));

        /// <summary>What the last command printed.</summary>
        protected string Screen => phone.Output;

        /// <summary>Runs the commands on a phone set to another culture.</summary>
        protected string InCulture(string name, params string[] commands)
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo(name);
            try
            {
                return Do(commands);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        protected static JsonElement Call(string endpoint, object body) =>
            JsonDocument.Parse(Server.Handle(endpoint, JsonSerializer.Serialize(body))).RootElement;

        protected static string NewNumber() => "98" + Interlocked.Increment(ref count).ToString("D8");

        protected static User NewUser(string referral = "")
        {
            string number = NewNumber(), name = "User" + count;
            JsonElement reply = Call("SignUp", new { signinId = number, signinPwd = "pw", FirstName = name, mUsrReferal = referral });
            return new User(reply.GetProperty("mUsr").GetString(), number, reply.GetProperty("mUsrReferal").GetString(), name);
        }

        /// <summary>A new user, signed in through the app's sign-in screen.</summary>
        protected User SignedIn()
        {
            User user = NewUser();
            SignIn(user.Number);
            return user;
        }

        protected void SignIn(string number)
        {
            Launch();
            Do("allow", "type etuname " + number, "type etpass pw", "tap btnSignIn");
        }

        /// <summary>Completes the user's next tasks of today through the backend.</summary>
        protected static void DoTasks(User user, int tasks)
        {
            for (int i = 0; i < tasks; i++)
                Call("TaskProgress", new { mUsr = user.Id, IsDone = true, udtaskid = Call("Tasks", new { mUsr = user.Id }).GetProperty("udtaskid").GetString() });
        }

        protected static string Earned(User user, string kind) => Call("EarnData", new { mUsr = user.Id }).GetProperty(kind).GetString();

        public void Dispose()
        {
            phone?.Dispose();
            Directory.Delete(Data, true);
        }
    }
}
