using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class MissionTests
    {
        // Home as user 101800, who holds the missions, sceneries and bills of these jobs; the login bonus closed.
        internal static readonly string ToHome = HomeTests.ToHome.Replace("100000", "101800").Replace("seed-password", "mission-password") + "tap _centerBottomClose; wait 60; ";

        [Fact]
        public void ClosingTheClearedMissionGrantsItsRewardAndTheUnclearedOneStaysOpen()
        {
            using var harness = new Harness();
            var output = harness.Play(ToHome + "dump; tap MissionButton; wait 300; dump; tap allReciveButton; wait 90; dump", debugBuild: true);
            // Home's mission button shows its badge while a cleared mission is not closed.
            Assert.Matches(@"MissionButton \[Button\]\s+_badge", output);
            // The uncleared mission (1 of 3) cannot be claimed: its button is disabled and "receive all" leaves it out.
            Assert.Matches(@"progressText \[Text ""1/3""\]\s+missionCategoryImage\s+progressGage\s+rewardButton \[Button disabled\]", output);
            Assert.Contains("req={\"ids\":\"[\\\"1800\\\"]\"}", output);
            Assert.Matches(@"getRewardPopup\(Clone\)[\s\S]*rewardName \[Text ""宝珠""\]\s+numText \[Text ""×50""\]", output);
            var user = harness.Server.State.FindUser("101800");
            Assert.Equal(new[] { 3, 1, 3 }, user.mission.Select(a => a.status));
            Assert.Equal(300, user.currency.Find(a => a.currency_id == 1).quantity);
            Assert.Equal(5, user.item.Find(a => a.consumable_id == 1).quantity);
        }

        [Fact]
        public void TheInventoryListsTheBillsOfEachTabAndShowsAnItemsDetails()
        {
            using var harness = new Harness();
            var output = harness.Play(ToHome + "tap _menuButton; wait 30; tap INVENTORY; wait 300; dump; tap tab3; wait 10; "
                + "tap otherItemTab/Content/ItemIcon(Clone)/button; wait 10; dump; tap ItemDetailPopup(Clone)/GachaButton; wait 100; scene", debugBuild: true);
            Assert.Matches(@"moneyItemTab\s+TabButton \[Button\]\s+Content\s+MoneyNode\(Clone\)\s+ItemImage\s+ItemName \[Text ""縁銭""\]", output);
            // The other tab: the gacha ticket (bill type 7), then the consumables.
            Assert.Matches(@"ItemName \[Text ""祈願札""\][\s\S]*ItemName \[Text ""白檀""\][\s\S]*ItemName \[Text ""檜""\]", output);
            Assert.Matches(@"ItemDetailPopup\(Clone\)[\s\S]*ItemName \[Text ""祈願札""\]\s+ItemDescription \[Text ""神仏招来に使う札""\]\s+ItemNum \[Text ""4""\]\s+ItemExpireAt \[Text ""2099-12-31 23:59:59""\]", output);
            Assert.Contains("> scene GachaTop", output);
        }
    }
}
