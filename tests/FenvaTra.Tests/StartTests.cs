/*
 * Checks what a launch shows: the phone-state permission prompt, its variants under the API level
 * set through PHONE_SDK, an offline start, a signed-in start with and without the backend, logout
 * and back handling. PHONE_SDK is set before Launch and cleared in finally so later tests see the
 * default level.
 */
using System;
using System.Threading.Tasks;
using Xunit;

namespace FenvaTra.Tests
{
    public class StartTests : PhoneTest
    {
        [Fact]
        public void FirstLaunchAsksForThePhoneStateUntilAllowedAndLaterLaunchesDoNot()
        {
            Assert.Contains("== permission android.permission.READ_PHONE_STATE (allow / deny)", Launch());
            string denied = Do("deny");
            Assert.Contains("toast: Please allow permission first", denied);
            Assert.Contains("== permission android.permission.READ_PHONE_STATE", denied);
            Assert.Contains("== ActivitySignIn", Do("allow"));
            // Launch makes a new handset over the same Data folder, so the granted permission
            // carries over and no prompt appears.
            string later = Launch();
            Assert.DoesNotContain("== permission", later);
            Assert.Contains("== ActivitySignIn", later);
        }

        [Fact]
        public void FromApi30ASecondDenialIsFinalAndTheLauncherStopsAsking()
        {
            Environment.SetEnvironmentVariable("PHONE_SDK", "30");
            try
            {
                Launch();
                Assert.Contains("== permission", Do("deny"));
                // Run on a task so that a call that does not return fails the test after ten
                // seconds instead of blocking it.
                Task<string> final = Task.Run(() => Do("deny"));
                Assert.True(final.Wait(TimeSpan.FromSeconds(10)), "the launcher asks again after a final denial");
                Assert.Contains("toast: Please allow permission first", final.Result);
                Assert.DoesNotContain("== permission", final.Result);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PHONE_SDK", null);
            }
        }

        [Fact]
        public void BelowApi23TheLauncherReadsTheDeviceWithoutAsking()
        {
            Environment.SetEnvironmentVariable("PHONE_SDK", "22");
            try
            {
                string first = Launch();
                Assert.DoesNotContain("== permission", first);
                Assert.Contains("== ActivitySignIn", first);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PHONE_SDK", null);
            }
        }

        [Fact]
        public void OfflineStartWarnsAndOpensSignIn()
        {
            Launch();
            // The network is cut before permission is granted, so the start that follows runs
            // offline.
            string shown = Do("network off", "allow");
            Assert.Contains("toast: Please check your internet connection first", shown);
            Assert.Contains("== ActivitySignIn", shown);
        }

        [Fact]
        public void SignedInLaunchGoesStraightToTheDrawer()
        {
            SignedIn();
            Assert.Contains("== DrawerMenu", Launch());
            // Stopping the shared backend leaves the next launch unanswered; it must still open
            // the drawer without a crash.
            Server.Dispose();
            try
            {
                string unanswered = Launch();
                Assert.DoesNotContain("crash:", unanswered);
                Assert.Contains("== DrawerMenu", unanswered);
            }
            finally
            {
                // Server is static and shared by every test, so it is restarted on the same URL
                // that the app reads from FENVATRA_API_URL.
                Server.Start(Environment.GetEnvironmentVariable("FENVATRA_API_URL"));
            }
        }

        [Fact]
        public void LogoutClearsTheSessionSoTheNextLaunchAsksToSignIn()
        {
            SignedIn();
            Assert.Contains("== ActivitySignIn", Do("menu nLogout"));
            // A relaunch over the same data still lands on sign-in, so logout cleared the stored
            // session.
            Assert.Contains("== ActivitySignIn", Launch());
        }

        [Fact]
        public void BackOnTheDrawerAsksToExitAndBackOrUpOnMyTaskReturnsToTheDrawer()
        {
            SignedIn();
            Assert.Contains("Button btnyes", Do("back"));
            Assert.DoesNotContain("== dialog", Do("tap btnno"));
            Do("menu nTask");
            Assert.Contains("== DrawerMenu", Do("back"));
            Do("menu nTask");
            Assert.Contains("== DrawerMenu", Do("up"));
            // The exit dialog's yes button ends the app, which prints app closed last.
            Assert.EndsWith("app closed\n", Do("back", "tap btnyes"));
        }
    }
}
