using Xunit;

namespace Game.Tests
{
    public class HomeTests
    {
        // Boot, log in as the seed user, agree to the policy, download, and close the day's login bonus.
        internal const string ToHome = "wait 5; tap bootButton; wait 60; type inputLoginUserID 100000; type inputLoginUserPass seed-password; "
            + "tap homeButton; wait 300; tap AgreeButton; wait 300; tap confirmButton; wait 300; ";

        [Fact]
        public void HomeShowsTheUsersDataAndTheLoginBonus()
        {
            using var harness = new Harness();
            var output = harness.Play(ToHome + "scene; dump; tap _centerBottomClose; wait 60; dump", debugBuild: true);
            Assert.Contains("> scene Home", output);
            Assert.Contains("textUserName [Text \"種子\"]", output);
            // 250 gems and 12,000 + the first day's 100 coins, from /home/first and the login bonus.
            Assert.Contains("textDiamond [Text \"12,350\"]", output);
            Assert.Contains("LoginBonusPanel(Clone)", output);
            Assert.Contains("_numText [Text \"×100\"]", output);
        }

        [Fact]
        public void HomeButtonsChangeToTheirScenes()
        {
            using var harness = new Harness();
            Assert.Contains("> scene Partner", harness.Play(ToHome + "tap _centerBottomClose; wait 60; tap partnerButton; wait 200; scene", debugBuild: true));
            Assert.Contains("> scene Formation", harness.Play(ToHome + "tap _centerBottomClose; wait 60; tap formationButton; wait 200; scene", debugBuild: true));
            // The header's menu.
            Assert.Contains("> scene Profile", harness.Play(ToHome + "tap _centerBottomClose; wait 60; tap _menuButton; wait 30; tap PROFILE; wait 200; scene", debugBuild: true));
        }

        [Fact]
        public void ReceivingAMailAddsItsItemsAndMovesItToHistory()
        {
            using var harness = new Harness();
            var output = harness.Play(ToHome + "tap _centerBottomClose; wait 60; tap _receiveButton; wait 120; tap receiveButton; wait 120; dump; tap dialogConfirmButton; wait 30; tap historyButton; wait 30; dump", debugBuild: true);
            Assert.Contains("dialogMessageText [Text \"宝珠 ×50\\n\"]", output);
            Assert.Contains("textDiamond [Text \"12,400\"]", output);
            Assert.Equal(1, harness.Server.State.FindUser("100000").mailbox.FindAll(a => !string.IsNullOrEmpty(a.received_at)).Count);
            Assert.Equal(300, harness.Server.State.FindUser("100000").currency.Find(a => a.currency_id == 1).quantity);
        }
    }
}
