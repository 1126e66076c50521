/*
 * Plays the garden through the player as several seeded users, then checks the dump, the story
 * voice lines, the dialogs and the server's garden records. ToGarden logs in as the given user by
 * text replacement and closes the home popups before entering the garden. Some tests edit server
 * state directly before playing (friend ids, the user list, the garden level) to set up their
 * case. Others run two plays on one harness so the second sees what the first stored, such as a
 * praise counted on a friend's post and later claimed by that friend.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class GardenTests
    {
        // Home as a seeded user, its day's popups closed, then the garden.
        static string ToGarden(string id = "100000", string password = "seed-password") =>
            HomeTests.ToHome.Replace("100000", id).Replace("seed-password", password)
            + "tap _centerBottomClose; wait 60; tap CloseButton; wait 30; tap CloseButton; wait 30; tap gardenButton; wait 300; ";

        /// <summary>
        /// Opens the furniture shop from the layout editor; callers must already be in the garden.
        /// </summary>
        const string ToShop = "tap editLayoutButton; wait 30; tap furnitureBuyButton; wait 30; ";

        [Fact]
        public void ADutyWithOneHotokeShowsTheDialogAndADutyOfTwoIsKeptByTheServer()
        {
            using var harness = new Harness();
            // A duty with one hotoke is refused with a dialog; after it is closed, a second hotoke
            // is set and the duty is started.
            var output = harness.Play(ToGarden("101601", "garden-password") + "tap dutyButton; wait 60; tap COOK1; tap inputImage#1; wait 10; tap buttonExecDuty; wait 30; "
                + "tap dialogConfirmButton; wait 30; tap COOK2; tap inputImage#3; wait 10; tap buttonExecDuty; wait 1200", debugBuild: true);
            Assert.Contains("CommonDialog: １つの当番につき２人設定する必要があります。", output);
            var garden = harness.Server.State.FindUser("101601").garden;
            // A non-empty start time marks a running duty.
            Assert.NotEqual("", garden.duty_started_at);
            // Only slots with a nonzero hotoke_id count as filled, and cooking (type 1) has two of
            // them.
            Assert.Equal(2, garden.duty.Single(a => a.type == 1).slot.Count(a => a.hotoke_id != 0));
            // The start story: each of the two says the duty's first line (voice 4901).
            Assert.Matches(@"Play:id=1000\d4901\s[\s\S]*Play:id=1000\d4901\s", output);
        }

        [Fact]
        public void ADutyPastItsTimeIsFinishedWithItsStoryAndItsReward()
        {
            using var harness = new Harness();
            // User 101600 gets no taps after the garden loads; the wait alone lets the duty finish
            // with its story and result.
            var output = harness.Play(ToGarden("101600", "garden-password") + "wait 1500; dump", debugBuild: true);
            // Cooking's end lines (voice 5101) of hotoke 1 and 2, then the result and the row's item.
            Assert.Contains("Play:id=100015101", output);
            Assert.Contains("Play:id=100025101", output);
            // The after value is the furniture coin total, the same 230 stored as bill 4 below.
            Assert.Contains("AfterValueText [Text \"230\"]", output);
            Assert.Contains("itemText [Text \"白檀×1　獲得!\"]", output);
            // Each cook in its own slot's place in the result.
            Assert.Contains("CookAnchor1\n      hotokeListPrefab(Clone)", output);
            Assert.Contains("CookAnchor2\n      hotokeListPrefab(Clone)", output);
            var user = harness.Server.State.FindUser("101600");
            // Finishing clears the start time back to empty.
            Assert.Equal("", user.garden.duty_started_at);
            Assert.Equal(230, user.bill.Single(a => a.bill_id == 4).quantity);
            Assert.Equal(1, user.item.Single(a => a.consumable_id == 1).quantity);
        }

        [Fact]
        public void ABoughtAndPlacedFurnitureIsKeptInTheLayout()
        {
            using var harness = new Harness();
            var output = harness.Play(ToGarden("101601", "garden-password") + ToShop + "tap buyButton#1; wait 10; tap furnitureDialogTradeView/buyButton; wait 10; "
                + "tap furnitureDialogTradeView/buyButton; wait 60; tap furnitureDialogTradeView/confirmButton; wait 30; tap shopFurnitureEditButton; wait 30; "
                + "tap placementButton; wait 30; tap furniturePlacementView/confirmButton; wait 30; tap furnitureEditBackButton; wait 60; "
                + "tap backButton; wait 200; tap gardenButton; wait 300; tap editLayoutButton; wait 30; tap furnitureListButton; wait 30; dump", debugBuild: true);
            var user = harness.Server.State.FindUser("101601");
            // The suggested 座卓 (1600) for 100 furniture coins, which are the garden's exp.
            Assert.Equal(400, user.bill.Single(a => a.bill_id == 4).quantity);
            Assert.Equal(140, user.garden.exp);
            // The placement is stored with the grid position chosen in the placement view, 16 and
            // 12.
            Assert.Contains(user.garden.layout, a => a.furniture_id == 1600 && a.position1 == 16 && a.position2 == 12);
            // Back in the garden it stands there again: the inventory counts it placed.
            Assert.Contains("footerText [Text \"すべて配置中\"]", output);
            // Exactly one furniture view appears, so the placed piece is not shown twice.
            Assert.Single(Regex.Matches(output, @"\nFurnitureView\(Clone\)\n"));
        }

        [Fact]
        public void AFurnitureHeldInTheEditorIsTakenAwayFromTheLayout()
        {
            using var harness = new Harness();
            // Holding the furniture for 40 frames switches the editor to the furniture setting
            // mode, where it can be removed.
            var output = harness.Play(ToGarden() + "tap editLayoutButton; wait 30; hold FurnitureView(Clone) 40; wait 10; tap removeButton; wait 10; "
                + "tap furnitureEditBackButton; wait 60", debugBuild: true);
            Assert.Contains("showMenuUI:currentViewModeType=FURNITURE_SETTING", output);
            // The seed user's layout held 1600 before the play, and the removal reaches the
            // server.
            Assert.DoesNotContain(harness.Server.State.FindUser("100000").garden.layout, a => a.furniture_id == 1600);
        }

        [Fact]
        public void VisitingAndPraisingAFriendsGardenReachesTheFriendsPost()
        {
            using var harness = new Harness();
            // The friend is set on the server before playing, so the visit list holds 101700.
            harness.Server.State.FindUser("100000").friend_ids = new List<string> { "101700" };
            var output = harness.Play(ToGarden() + "tap visitFriendButton; wait 60; tap friendListPrefab(Clone)/inputImage; wait 60; "
                + "tap otherUserDetailPopupGObjOriginal(Clone)/_gardenButton; wait 200; tap praiseButton; wait 60; dump", debugBuild: true);
            Assert.Contains("req={\"user_id\":\"101700\"}", output);
            Assert.Contains("nameText [Text \"縁友\"]", output);
            // One praise gives 10 points, and the button is then disabled for that visit.
            Assert.Contains("getPointText [Text \"10\"]", output);
            Assert.Contains("praiseButton [Button disabled]", output);
            // The praise is counted on the friend's post, waiting for the friend to collect it.
            Assert.Equal(1, harness.Server.State.FindUser("101700").garden.post_count);

            // The friend's post hands the praise over in its own garden.
            var post = harness.Play(ToGarden("101700", "friend-password") + "dump", debugBuild: true);
            // In its own garden the friend sees one user's praise and receives the coins, for a
            // total of 310.
            Assert.Contains("textGetUserCount [Text \"1\"]", post);
            Assert.Equal(310, harness.Server.State.FindUser("101700").bill.Single(a => a.bill_id == 4).quantity);
        }

        [Fact]
        public void ARandomVisitMeetsTheOneStrangerOrNobody()
        {
            using var harness = new Harness();
            var users = harness.Server.State.users;
            // Only the seed user, its friend and the stranger are left, so the random visit has
            // one candidate who is not a friend.
            users.RemoveAll(a => a.user_id != "100000" && a.user_id != "101700" && a.user_id != "101701");
            harness.Server.State.FindUser("100000").friend_ids = new List<string> { "101700" };
            var output = harness.Play(ToGarden() + "tap visitRandomFriendButton; wait 200; tap RequestButton; wait 30; tap _yesButton; wait 60; dump", debugBuild: true);
            Assert.Contains("nameText [Text \"行者\"]", output);
            Assert.Contains("101701", harness.Server.State.FindUser("100000").friend_request_ids);

            // With the stranger gone, only the seed user's friend remains, so the random visit
            // finds nobody.
            users.RemoveAll(a => a.user_id == "101701");
            // Starts from the boot button rather than ToGarden, with the data folder as the first
            // play left it.
            var nobody = harness.Play("wait 5; tap bootButton; wait 60; tap homeButton; wait 600; tap _centerBottomClose; wait 60; tap CloseButton; wait 30; tap CloseButton; wait 30; "
                + "tap gardenButton; wait 300; tap visitRandomFriendButton; wait 60", debugBuild: true);
            Assert.Contains("CommonDialog: ランダム訪問出来るユーザがいませんでした。", nobody);
        }

        [Fact]
        public void TheLindenIsHarvestedAndTheHonzonPartyIsSet()
        {
            using var harness = new Harness();
            var output = harness.Play(ToGarden("101601", "garden-password") + "tap lindenObj; wait 10; dump; "
                + "tap honzonButton; wait 60; tap RIGHT_UNASSIGN; wait 5; tap buttonConfirm; wait 60", debugBuild: true);
            // A harvest gives the garden level's drop (level 1: one fruit, bill 18).
            Assert.Contains("messageText [Text \"+1個\"]", output);
            var user = harness.Server.State.FindUser("101601");
            Assert.Equal(1, user.bill.Single(a => a.bill_id == 18).quantity);
            // Party slots are ordered by slot_id; after the unassign only hotokes 1 and 3 stay, in
            // the first and third slots.
            Assert.Equal(new[] { 1, 0, 3, 0, 0, 0 }, user.garden.party.OrderBy(a => a.slot_id).Select(a => a.hotoke_id));
        }

        [Fact]
        public void AGardenAtTheTopLevelOpensAndItsLindenIsHarvested()
        {
            using var harness = new Harness();
            var garden = harness.Server.State.FindUser("101601").garden;
            (garden.level, garden.exp) = (5, 1000);
            var output = harness.Play(ToGarden("101601", "garden-password") + "tap lindenObj; wait 10; dump", debugBuild: true);
            // No level follows the top one (5): the garden still opens and the linden gives level 5's drop.
            Assert.Contains("levelText [Text \"5\"]", output);
            // The harvest gives level 5's drop, 5 fruit, which matches the stored bill 18.
            Assert.Contains("messageText [Text \"+5個\"]", output);
            Assert.Equal(5, harness.Server.State.FindUser("101601").bill.Single(a => a.bill_id == 18).quantity);
        }

        [Fact]
        public void AHeldDutyIconShowsItsDetailAndTakesNoSeat()
        {
            using var harness = new Harness();
            // Holds the icon instead of tapping it, which opens the detail view.
            var output = harness.Play(ToGarden("101601", "garden-password") + "tap dutyButton; wait 60; tap COOK1; hold inputImage#1 40; wait 10; dump", debugBuild: true);
            Assert.Contains("hotokeDetailView", output);
            // No assign log line is printed, so the hold placed no hotoke in a slot.
            Assert.DoesNotContain("Assign slot=", output);
        }
    }
}
