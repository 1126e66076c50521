using System.Text.RegularExpressions;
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
        public void AUserBornOnALeapDayLogsIn()
        {
            using var harness = new Harness();
            // As the shop's age check stores it; in a year without February 29 the title's birthday check must not throw.
            harness.Server.State.FindUser("100000").home.user.birthday = "2000-02-29";
            var output = harness.Play(ToHome + "scene", debugBuild: true);
            Assert.Contains("> scene Home", output);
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

        [Fact]
        public void TappingThePartnerShowsItsLineAndPlaysItsVoice()
        {
            using var harness = new Harness();
            var output = harness.Play(ToHome + "tap _centerBottomClose; wait 200; tap characterTouchPanel(Clone); wait 60; dump", debugBuild: true);
            // The seed user last logged in over a week ago: the partner (35) greets the long absence first.
            Assert.Contains("Play:id=100350801", output);
            Assert.Contains("Play:id=100350401", output);
            Assert.Contains("nameText [Text \"帝釈天\"]", output);
            Assert.Contains("talkText [Text \"我が力、存分に使うがよい。\"]", output);
        }

        [Fact]
        public void FirstFriendBonusPopupMarksTheDayCountedAndASecondLoginThatDayShowsNoBonus()
        {
            using var harness = new Harness();
            var output = harness.Play(ToHome.Replace("100000", "100800").Replace("seed-password", "friend-password") + "tap _centerBottomClose; wait 60; dump", debugBuild: true);
            Assert.Contains("LoginBonusPanel(Clone)", output);
            Assert.Contains("FriendFirst(Clone)", output);
            // Two days were counted before; this login counts the third.
            Assert.Matches(@"DAY_3\s+_icon\s+_numText [^\n]*\s+_received", output);
            Assert.DoesNotMatch(@"DAY_4\s+_icon\s+_numText [^\n]*\s+_received", output);
            Assert.Equal(3, harness.Server.State.FindUser("100800").first_friend_days);

            // A second login on the same day counts no day: neither bonus popup shows again.
            var second = harness.Play("wait 5; tap bootButton; wait 60; tap homeButton; wait 600; scene; dump", debugBuild: true);
            Assert.Contains("> scene Home", second);
            Assert.DoesNotContain("LoginBonusPanel(Clone)", second);
            Assert.DoesNotContain("FriendFirst(Clone)", second);
        }

        [Fact]
        public void AHiddenNewsStaysHiddenAfterARestart()
        {
            using var harness = new Harness();
            // Two news rows are open, shown one at a time: hide the first, close the second.
            var first = harness.Play(ToHome + "tap _centerBottomClose; wait 60; dump; tap SkipButton; tap CloseButton; wait 30; dump; tap CloseButton; wait 30; dump", debugBuild: true);
            Assert.Equal(2, Regex.Matches(first, @"NewsPrefab\(Clone\)").Count);
            // The same data folder again: only the second row is shown.
            var second = harness.Play("wait 5; tap bootButton; wait 60; tap homeButton; wait 600; scene; tap _centerBottomClose; wait 60; dump; tap CloseButton; wait 30; dump", debugBuild: true);
            Assert.Contains("> scene Home", second);
            Assert.Single(Regex.Matches(second, @"NewsPrefab\(Clone\)"));
        }

        [Fact]
        public void TappingTheBannerGoesWhereItsActionSays()
        {
            using var harness = new Harness();
            Assert.Contains("> scene Partner", harness.Play(ToHome + "tap _centerBottomClose; wait 60; tap bannerButton; wait 300; scene", debugBuild: true));
        }
    }
}
