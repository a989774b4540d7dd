/*
 * Checks the recharge screen and its history. Balances come from completing tasks on the backend
 * with DoTasks, requests are made through the app or straight through WithdrawAppeal, and one test
 * loads a prepared backend state.
 */
using System;
using System.IO;
using Xunit;

namespace FenvaTra.Tests
{
    public class PayoutTests : PhoneTest
    {
        [Fact]
        public void RechargeAsksForAnAmountWithinTheBalance()
        {
            User user = SignedIn();
            DoTasks(user, 6);
            Assert.Contains("TextView txtRchrgMobile \"" + user.Number + "\"", Do("menu nRecharge", "back"));
            Assert.Contains("toast: Please insert Amount", Do("tap subRchrgSubmit"));
            Assert.Contains("toast: Recharge request submitted", Do("type txtRchrgAmount 1.00", "tap subRchrgSubmit"));
            Assert.Equal("1.00", Call("WdAppealList", new { mUsr = user.Id }).GetProperty("WdAppealList")[0].GetProperty("ReqstAmt").GetString());
            // Going by the earnings TaskTests asserts, six tasks give 3×0.10 + 2×0.25 + 0.50 =
            // 1.30; after the 1.00 request 0.30 is left, so 0.31 is refused.
            Assert.Contains("toast: Amount is more than your balance", Do("type txtRchrgAmount 0.31", "tap subRchrgSubmit"));
        }

        [Fact]
        public void RechargeHistoryListsEachPendingRequest()
        {
            User user = SignedIn();
            DoTasks(user, 6);
            Call("WithdrawAppeal", new { mUsr = user.Id, OpId = 1, Enamt = "1.20", signinId = user.Number });
            string history = Do("menu nRechargeHistory");
            // Concatenating 1.20m and the short date both use the current culture, so the expected
            // text follows the test machine's formatting.
            Assert.Contains("TextView txtRAmt \"" + 1.20m + "\"\n                TextView txtMbNo \"" + user.Number + "\"\n                TextView txtStatus \"Pending\"", history);
            Assert.Contains("TextView txtDate \"" + DateTime.Today.ToShortDateString(), history);
            Assert.Contains("TextView txtStatus \"Pending\"", InCulture("ko-KR", "menu nRechargeHistory"));
        }

        [Fact]
        public void RechargeHistoryShowsAGivenRequestAsSuccess()
        {
            string number = NewNumber(), state = Path.Combine(Data, "state.json");
            // The state holds one user whose single payout has Item5 true; after loading it and
            // signing in, that payout must show as Success.
            File.WriteAllText(state, "{\"Users\":[{\"Id\":\"9" + number + "\",\"SigninId\":\"" + number + "\",\"Pwd\":\"pw\",\"Name\":\"Paid\",\"Code\":\"P" + number
                + "\",\"Earned\":[5,0,0,0],\"Payouts\":[{\"Item1\":\"" + number + "\",\"Item2\":\"Paytm\",\"Item3\":2,\"Item4\":\"2026-01-02T10:00:00\",\"Item5\":true}]}],\"Chat\":[]}");
            Server.Load(state);
            SignIn(number);
            Assert.Contains("TextView txtStatus \"Success\"", Do("menu nRechargeHistory"));
        }
    }
}
