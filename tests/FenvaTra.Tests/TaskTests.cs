/*
 * Exercises the daily tasks on My Task: the app's counters, the view, click and install tasks
 * started from btnZone and finished with commands such as wait and tapad, and the credit each
 * gives, read back through Earned. DoTasks completes tasks on the backend so a test can begin at a
 * later task. Going by these tests, the order is three views, two clicks, then one install.
 */
using Xunit;

namespace FenvaTra.Tests
{
    public class TaskTests : PhoneTest
    {
        [Fact]
        public void MyTaskShowsTheCountersAndHoldsTheEarnButtonWhenNoTaskIsLeft()
        {
            User user = SignedIn();
            string counters = Do("menu nTask");
            foreach (string shown in new[] { "txtViewTot \"3\"", "txtViewLeft \"3\"", "txtClickTot \"2\"", "txtClickLeft \"2\"", "txtInstallTot \"1\"", "txtInstallLeft \"1\"" })
                Assert.Contains(shown, counters);
            DoTasks(user, 6);
            // Even with all six done, btnZone still leaves the app on ActivityTask; the screen is
            // then reopened to show the new counts.
            Assert.Contains("== ActivityTask", Do("tap btnZone", "back"));
            Do("back", "menu nTask");
            Assert.Contains("txtInstallLeft \"0\"", Screen);
            Assert.Contains("toast: All task completed please try tomorrow", Do("tap btnZone"));
            Assert.Contains("== ActivityTask", Screen);
        }

        [Fact]
        public void ViewTaskCountsDownThenCreditsAndBackDuringTheCountdownCreditsNothing()
        {
            User user = SignedIn();
            Do("menu nTask", "tap btnZone", "back", "wait 3");
            Assert.Contains("Button pop_btngetpoints1", Screen);
            Assert.Contains("txtViewLeft \"2\"", Do("tap pop_btngetpoints1"));
            Assert.Equal("0.10", Earned(user, "EnView"));
            // The second back falls inside the countdown, so pop_btngetpoints appears instead, and
            // tapping it leaves both the count and EnView unchanged.
            Do("tap btnZone", "back", "back", "wait 3");
            Assert.Contains("Button pop_btngetpoints \"", Screen);
            Assert.Contains("txtViewLeft \"2\"", Do("tap pop_btngetpoints"));
            Assert.Equal("0.10", Earned(user, "EnView"));
        }

        [Fact]
        public void ClickTaskCompletesFortySecondsAfterABannerTapAndBackAfterTheTapLeavesItUndone()
        {
            User user = SignedIn();
            DoTasks(user, 3);
            Assert.Contains("toast: You can tap", Do("menu nTask", "tap btnZone"));
            // The click task needs the banner tap followed by the 41 wait, just past forty
            // seconds.
            string done = Do("back", "tapad", "wait 41");
            Assert.Contains("toast: Task completed", done);
            Assert.Contains("txtClickLeft \"1\"", Do("tap btncls"));
            // Backing out after the tap shows btnclose and leaves one click left, so only the
            // first click earned 0.25.
            Assert.Contains("Button btnclose", Do("tap btnZone", "back", "tapad", "back"));
            Assert.Contains("txtClickLeft \"1\"", Do("tap btnclose"));
            Assert.Equal("0.25", Earned(user, "EnClick"));
        }

        [Fact]
        public void ABannerTapCompletesNoInstallTaskAfterAClickTaskCompleted()
        {
            User user = SignedIn();
            DoTasks(user, 4);
            Assert.Contains("toast: Task completed", Do("menu nTask", "tap btnZone", "back", "tapad", "wait 41"));
            // With four backend tasks and one click done, the install task is next, and a banner
            // tap with a short wait must not complete it.
            Assert.DoesNotContain("toast: Task completed", Do("tap btncls", "tap btnZone", "back", "tapad", "wait 3"));
            Assert.Equal("0.00", Earned(user, "EnInstall"));
        }

        [Fact]
        public void InstallTaskCompletesAfterATapOnTheFullPageAd()
        {
            User user = SignedIn();
            DoTasks(user, 5);
            Assert.Contains("toast: You can Install", Do("menu nTask", "tap btnZone"));
            Assert.Contains("toast: Task completed", Do("back", "tap pop_btngetpoints", "tapad", "back", "wait 3"));
            Assert.Contains("txtInstallLeft \"0\"", Do("tap btncls"));
            Assert.Equal("0.50", Earned(user, "EnInstall"));
        }

        [Fact]
        public void ATaskReportedTwiceIsCreditedOnce()
        {
            User user = SignedIn();
            Do("menu nTask", "tap btnZone", "back", "wait 3");
            // The backend completes the task after the countdown but before the app reports it, so
            // the app's report fails and only 0.10 is credited.
            DoTasks(user, 1);
            Assert.Contains("toast: Something went wrong", Do("tap pop_btngetpoints1"));
            Assert.Equal("0.10", Earned(user, "EnView"));
        }

        [Fact]
        public void MyEarningsShowsTheServersAmounts()
        {
            User user = SignedIn();
            NewUser(user.Code);
            // One referral gives 1.00, and four tasks give 3×0.10 for views plus one 0.25 click,
            // so the total is 1.00 + 0.30 + 0.25 = 1.55.
            DoTasks(user, 4);
            string earnings = Do("menu nEarnings");
            foreach (string shown in new[] { "Ref \"1.00\"", "ViewAds \"0.30\"", "Click \"0.25\"", "Install \"0.00\"", "Total \"1.55\"" })
                Assert.Contains("TextView " + shown, earnings);
        }
    }
}
