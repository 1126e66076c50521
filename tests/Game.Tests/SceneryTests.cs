/*
 * Buys and sets sceneries as user 101800 through the header menu, checking the dialogs and the
 * server's stored user. Trying to set with nothing chosen, or to buy with nothing affordable or
 * nothing chosen, only opens a dialog. After a buy the selection is cleared.
 */
using Xunit;

namespace Game.Tests
{
    public class SceneryTests
    {
        [Fact]
        public void ABoughtSceneryIsKeptAndTheSetOneIsHomesBackground()
        {
            using var harness = new Harness();
            // The first ChangeButton tap happens before any scenery is chosen.
            var output = harness.Play(MissionTests.ToHome + "tap _menuButton; wait 30; tap SCENERY; wait 300; "
                // Nothing is chosen yet (the default background).
                + "tap sceneryTabController/ChangeButton; wait 10; tap confirmButton; "
                + "tap sceneryTabController/BuyTabButton; wait 30; tap SceneryIcon(Clone)/buttonEventController/pointer; tap sceneryTabController/BuyButton; wait 30; "
                + "tap SceneryGetComfirmPopup(Clone)/BuyButton; wait 60; tap SceneryGetCompletePopup(Clone)/CloseButton; wait 10; "
                // What is left costs more than the user holds.
                + "tap sceneryTabController/BuyButton; wait 10; tap confirmButton; "
                + "tap sceneryTabController/SetTabButton; wait 30; tap SceneryIcon(Clone)/buttonEventController/pointer; tap sceneryTabController/ChangeButton; wait 60; "
                + "tap SceneryChangeCompletePopup(Clone)/CloseButton; tap BackButton; wait 300; scene", debugBuild: true);
            // This dialog comes from tapping ChangeButton with nothing chosen.
            Assert.Contains("CommonDialog: 景観を選択してください。", output);
            // This dialog comes from the second buy, when nothing left is affordable.
            Assert.Contains("CommonDialog: 入手できる景観がありません。", output);
            Assert.Contains("> scene Home", output);
            // The log asks for scenery 1800's home background, its id padded to five digits.
            Assert.Matches(@"Required:\\nhome\\n[^\n]*background/01800\\n", output);
            var user = harness.Server.State.FindUser("101800");
            // One buy leaves two sceneries, so 1800 was held before and 1801 was bought.
            Assert.Equal(new[] { 1800, 1801 }, user.scenery.ConvertAll(a => a.scenery_id));
            Assert.Equal(2000, user.bill.Find(a => a.bill_id == 1).quantity);
            // The set tab's first icon, 1800, is now Home's background.
            Assert.Equal(1800, user.home.user.scenery_id);
        }

        [Fact]
        public void ABoughtSceneryIsNoLongerSelectedForTheNextBuy()
        {
            using var harness = new Harness();
            // Raising bills to 60,000 makes the remaining scenery affordable, so any refusal comes
            // from the selection alone.
            harness.Server.State.FindUser("101800").bill.Find(a => a.bill_id == 1).quantity = 60000;
            var output = harness.Play(MissionTests.ToHome + "tap _menuButton; wait 30; tap SCENERY; wait 300; "
                + "tap sceneryTabController/BuyTabButton; wait 30; tap SceneryIcon(Clone)/buttonEventController/pointer; tap sceneryTabController/BuyButton; wait 30; "
                + "tap SceneryGetComfirmPopup(Clone)/BuyButton; wait 60; tap SceneryGetCompletePopup(Clone)/CloseButton; wait 10; "
                // The other scenery is still affordable, but none is chosen.
                + "tap sceneryTabController/BuyButton; wait 10; tap confirmButton", debugBuild: true);
            // The buy cleared the selection, so the second BuyButton only asks for a choice.
            Assert.Contains("CommonDialog: 景観を選択してください。", output);
            var user = harness.Server.State.FindUser("101800");
            // No second scenery was bought.
            Assert.Equal(new[] { 1800, 1801 }, user.scenery.ConvertAll(a => a.scenery_id));
            // Only one buy is charged: 60,000 − 59,000 = 1,000.
            Assert.Equal(59000, user.bill.Find(a => a.bill_id == 1).quantity);
        }
    }
}
