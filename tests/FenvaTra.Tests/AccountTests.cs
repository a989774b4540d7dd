/*
 * Drives the account screens through the shared phone and backend. Each test makes users straight
 * on the backend with NewUser, or signs one in through the sign-in screen. It then sends text
 * commands with Do and checks both what the phone printed and what the backend returns through
 * Call. One static backend serves every test, so each user gets a fresh number from NewNumber.
 */
using System;
using System.IO;
using Xunit;

namespace FenvaTra.Tests
{
    public class AccountTests : PhoneTest
    {
        [Fact]
        public void RegisterChecksEachFieldThenMakesTheUserAChildOfTheReferrer()
        {
            User referrer = NewUser();
            string number = NewNumber();
            Launch();
            Do("allow", "tap txtnewU");
            // Fields stay filled between Do calls, so each step supplies one more valid field and
            // the toast shows the next check in order: mobile, then password, then the match, then
            // the referral code.
            Assert.Contains("toast: Mobilenumber is not valid", Do("type etphn 12ab", "tap btn_next"));
            Assert.Contains("toast: Password is not valid", Do("type etphn " + number, "tap btn_next"));
            Assert.Contains("toast: Password does not Match", Do("type etpasss pw", "type etcofpasss px", "tap btn_next"));
            Assert.Contains("toast: Referal code is not valid", Do("type etcofpasss pw", "type etref NOSUCH", "tap btn_next"));
            string done = Do("type etfnm Asha", "type etref " + referrer.Code, "tap btn_next");
            Assert.Contains("toast: Registration successful", done);
            Assert.Contains("== ActivitySignIn", Screen);
            // The referrer's ChildTree lists the new user first, which shows the referral code
            // linked the two accounts.
            Assert.Equal("Asha", Call("ChildTree", new { mUsr = referrer.Id }).GetProperty("Childs")[0].GetProperty("mUsrName").GetString());
            // Registering again with the same number and a matching password must be refused as a
            // duplicate.
            Do("tap txtnewU", "type etphn " + number, "type etpasss pw", "type etcofpasss pw");
            Assert.Contains("toast: Mobile number already registered", Do("tap btn_next"));
        }

        [Fact]
        public void SignInChecksTheFieldsAndThePasswordThenFetchesATokenAndShowsTheDrawer()
        {
            User user = NewUser();
            Launch();
            Do("allow");
            Assert.Contains("toast: Please insert valid username and password", Do("tap btnSignIn"));
            // A known number with a wrong password gets the invalid-credentials toast, not the
            // empty-fields one.
            Assert.Contains("toast: Invalid Username and Password Please try again....", Do("type etuname " + user.Number, "type etpass wrong", "tap btnSignIn"));
            string signedIn = Do("type etpass pw", "tap btnSignIn");
            Assert.Contains("toast: Welcome " + user.Name, signedIn);
            Assert.Contains("== DrawerMenu", Screen);
            // After sign-in, the app's shared_prefs.json in this test's Data folder holds a hex
            // token.
            Assert.Matches("\"FenvaTratoken\":\"[0-9a-f]+\"", File.ReadAllText(Path.Combine(Data, "shared_prefs.json")));
            string number = NewNumber();
            // This password holds &, +, = and a space, which carry meaning in URL and form
            // encoding; signing in with it must not crash and must reach the drawer.
            Call("SignUp", new { signinId = number, signinPwd = "a&b+c=d e", FirstName = "Mira" });
            Do("menu nLogout", "type etuname " + number, "type etpass a&b+c=d e", "tap btnSignIn");
            Assert.DoesNotContain("crash:", Screen);
            Assert.Contains("== DrawerMenu", Screen);
        }

        [Fact]
        public void NewsListsTheServersNotes()
        {
            SignedIn();
            // Each line of notes.txt beside the test binaries must appear as its own txtData text.
            foreach (string note in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "notes.txt")))
                Assert.Contains("TextView txtData \"" + note + "\"", Screen);
        }

        [Fact]
        public void UpdateReferalSavesANewCodeThatShareThenUsesAndRefusesATakenOne()
        {
            User user = SignedIn();
            Assert.Contains("EditText referCode \"" + user.Code + "\"", Do("menu nUpdateReferal"));
            Assert.Contains("toast: Please insert referalcode", Do("type referCode", "tap btnUpdate"));
            // Built from the server's id, e.g. id 17 gives NEW17.
            string code = "NEW" + user.Id;
            Assert.Contains("toast: Referral code updated", Do("type referCode " + code, "tap btnUpdate"));
            // The share text picks up the updated code rather than the one from sign-up.
            Assert.Contains("referral code= " + code + " ", Do("menu nShare"));
            Assert.Contains("toast: Referral code already taken", Do("type referCode " + NewUser().Code, "tap btnUpdate"));
        }

        [Fact]
        public void ChatShowsTheAdminOnItsSideSendsNoEmptyMessageAndShowsASentOne()
        {
            User user = SignedIn();
            Server.AdminSays(user.Number, "Hello from Admin");
            // The expected text spans two printed lines, so it depends on the phone's indentation;
            // the admin's message must sit in LLFrom.
            Assert.Contains("LinearLayout LLFrom\n                  TextView txtFrom \"Hello from Admin\"", Do("menu nChat", "back"));
            Do("tap btnSendButton");
            // Tapping send with an empty box must add nothing, leaving the admin message as the
            // only history entry.
            Assert.Single(Call("ChatHistory", new { signinId = user.Number }).GetProperty("ChatHistoryList").EnumerateArray());
            Assert.Contains("TextView txtTo \"Hi admin\"", Do("type edtTxtMessage Hi admin", "tap btnSendButton"));
            // InCulture switches the current culture only for these commands and restores it
            // afterwards.
            Assert.Contains("TextView txtFrom \"Hello from Admin\"", InCulture("ko-KR", "menu nChat"));
        }

        [Fact]
        public void MyNetworkListsTheReferredUsers()
        {
            User user = SignedIn();
            User child = NewUser(user.Code);
            // The grandchild gives the child one referral of its own; the expected row pairs
            // txtChild "1" with the child's name and the child's id in txtChildCount.
            NewUser(child.Code);
            string network = Do("menu nMyNetwork");
            Assert.Contains("TextView txtChild \"1\"\n                TextView txtName \"" + child.Name + "\"\n                TextView txtChildCount \"" + child.Id + "\"", network);
        }

        [Fact]
        public void ShareSendsTheReferralCodeAndTheStoreLink()
        {
            User user = SignedIn();
            string shared = Do("menu nShare");
            Assert.Contains("intent: android.intent.action.SEND text/plain", shared);
            // The share text and store link are matched verbatim, including the spacing around the
            // code.
            Assert.Contains("referral code= " + user.Code + " and get Free mobile Recharge Download app:https://play.google.com/store/apps/details?id=com.fenvatra.checkinfo", shared);
        }

        [Fact]
        public void RateUsViewsTheStoreLink()
        {
            SignedIn();
            Assert.Contains("intent: android.intent.action.VIEW https://play.google.com/store/apps/details?id=com.fenvatra.checkinfo", Do("menu nRateUs"));
        }
    }
}
