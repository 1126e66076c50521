/*
 * Tests of the upgrade screen's mandala boards and equip growth, checking the dumped UI and the
 * server's user records. ToBoard opens a hotoke's board from Home; a script then taps a square,
 * and OpenSquare opens it through the confirmation popup. ToGear opens the gear tab, and Compose
 * confirms a composition. ToHomeAs logs in other seeded users who share upgrade-password. Some
 * tests edit a user's records before Play so that the board starts in a chosen state.
 */
using Xunit;

namespace Game.Tests
{
    public class UpgradeTests
    {
        // Home -> Upgrade, the hotoke list sorted by level from the highest: 帝釈天 (level 10) first, and its board.
        const string ToBoard = "tap _centerBottomClose; wait 60; tap upgradeButton; wait 200; tap changeOrderByBtn; wait 5; "
            + "tap hotokeIconPref(Clone); wait 5; tap confrimButton; wait 200; tap MandalaRarityRarity_2; wait 90; ";
        /// <summary>
        /// A square must already be selected by a tap on its button; this opens it and confirms the
        /// popup.
        /// </summary>
        const string OpenSquare = "wait 5; tap OpenSquareButton; wait 10; tap mandalaOpenConfrimPopupPref(Clone)/confrimButton; wait 200; ";
        // The gear tab: the seed user's equips in the order held, serial 1300 (独鈷杵, level 1 of 5) the fifth.
        const string ToGear = "tap _centerBottomClose; wait 60; tap upgradeButton; wait 200; tap viewSelectTab/tab1; wait 30; ";
        const string Compose = "tap compositionButton; wait 10; tap compositionComfrimPopupPref(Clone)/confrimButton; wait 300; ";

        /// <summary>
        /// Both Replace calls rely on HomeTests.ToHome holding the seed user's id and password
        /// literally.
        /// </summary>
        static string ToHomeAs(string user) => HomeTests.ToHome.Replace("100000", user).Replace("seed-password", "upgrade-password");

        [Fact]
        public void OpeningASquareTakesItsCostAndRaisesTheHotoke()
        {
            using var harness = new Harness();
            // Square 2 is selected after square 1 opens only so the dump shows whether its button
            // is enabled.
            var output = harness.Play(HomeTests.ToHome + ToBoard + "tap 1/mandalaSquarePref(Clone)/button; " + OpenSquare
                + "tap 2/mandalaSquarePref(Clone)/button; wait 5; dump", debugBuild: true);
            // Square 1 raises attack by 20 for one 開悟の札 and 100 縁銭; square 2 opens next to it.
            Assert.Contains("attack [Text \"300\"]", output);
            // 20 - 1 = 19 cards.
            Assert.Contains("itemNum [Text \"19\"]", output);
            // 5,000 - 100 = 4,900 of bill 1.
            Assert.Contains("itemNum [Text \"4900\"]", output);
            // Now next to an open square, square 2 can be opened.
            Assert.Contains("OpenSquareButton [Button]", output);
            var user = harness.Server.State.FindUser("100000");
            // Hotoke 35 is the first of the level-sorted list.
            Assert.Equal(20, user.hotoke.Find(a => a.hotoke_id == 35).atk_plus);
            Assert.Equal(4900, user.bill.Find(a => a.bill_id == 1).quantity);
        }

        [Fact]
        public void AnotherHotokesBoardOpensASquare()
        {
            using var harness = new Harness();
            // The fourth of the list is 釈迦如来 (level 8): its own board, square 1 for its cost.
            var output = harness.Play(HomeTests.ToHome + ToBoard.Replace("hotokeIconPref(Clone);", "hotokeIconPref(Clone)#4;")
                + "tap 1/mandalaSquarePref(Clone)/button; " + OpenSquare + "dump", debugBuild: true);
            Assert.Contains("hotokeName [Text \"釈迦如来\"]", output);
            Assert.Contains("attack [Text \"320\"]", output);
            var user = harness.Server.State.FindUser("100000");
            // Hotoke 1 is the fourth of the list, and the cost is the same 100 of bill 1.
            Assert.Equal(20, user.hotoke.Find(a => a.hotoke_id == 1).atk_plus);
            Assert.Equal(4900, user.bill.Find(a => a.bill_id == 1).quantity);
        }

        [Fact]
        public void ASquareWhoseNeighboursAreClosedCannotBeOpened()
        {
            using var harness = new Harness();
            // Square 3 of the first ring opens only next to an open square.
            var output = harness.Play(HomeTests.ToHome + ToBoard + "tap 3/mandalaSquarePref(Clone)/button; " + OpenSquare + "dump", debugBuild: true);
            // The disabled button keeps the open request from being sent.
            Assert.Contains("OpenSquareButton [Button disabled]", output);
            Assert.DoesNotContain("RequestMandalaOpensquare", output);
        }

        [Fact]
        public void OpeningTheNextBoardPlaysItsEffect()
        {
            using var harness = new Harness();
            // 101300's 帝釈天 has every square of the first board open.
            var output = harness.Play(ToHomeAs("101300") + "tap _centerBottomClose; wait 60; tap upgradeButton; wait 200; tap hotokeIconPref(Clone); wait 5; "
                + "tap confrimButton; wait 200; tap MandalaRarityRarity_3; wait 90; tap OpenCircleButton; wait 600; dump", debugBuild: true);
            Assert.Contains("Initialize完了:name=KaigoEffectController(Clone)", output);
            var user = harness.Server.State.FindUser("101300");
            // Only the rarity 3 board is checked for is_open.
            Assert.Equal(1, user.mandala[0].status.rarity_boards.Find(a => a.rarity == 3).is_open);
            Assert.Equal(15, user.bill.Find(a => a.bill_id == 1300).quantity);
        }

        [Fact]
        public void TheBonusOfACompletedMandalaSendsItsEquipToTheMailbox()
        {
            using var harness = new Harness();
            // 101301's 帝釈天 is at level 99 with every board open.
            var output = harness.Play(ToHomeAs("101301") + "tap _centerBottomClose; wait 60; tap upgradeButton; wait 200; tap hotokeIconPref(Clone); wait 5; "
                + "tap confrimButton; wait 200; tap awakeButton; wait 400; tap ExJintsuEffectController(Clone); wait 60; dump", debugBuild: true);
            Assert.Contains("「金剛杵」\\nを獲得しました。", output);
            var user = harness.Server.State.FindUser("101301");
            Assert.Equal(1, user.mandala[0].status.is_got_bonus);
            // The equip is not given directly: it waits in the mailbox as type 5, object 3, not
            // yet received.
            Assert.Contains(user.mailbox, a => a.object_type == 5 && a.object_id == 3 && string.IsNullOrEmpty(a.received_at));

            // Received, it carries its master's numbers (attack 45, defence 15), shown on the formation's equip list.
            output = harness.Play(ToHomeAs("101301") + "tap _centerBottomClose; wait 60; tap _receiveButton; wait 120; tap receiveButton; wait 120; "
                + "tap dialogConfirmButton; wait 30; tap boxCloseButton; wait 30; tap CloseButton; wait 30; tap formationButton; wait 200; "
                + "tap equipSlotHolder#1; wait 30; tap elmentPref(Clone)#1; wait 10; dump", debugBuild: true);
            Assert.Contains("atkPlusNumText [Text \"(＋45)\"]", output);
            Assert.Contains("defPlusNumText [Text \"(＋15)\"]", output);
            // Equip 3 is the mailed object, with 45 attack and 15 defence.
            Assert.Contains(user.equip, a => a.equip_id == 3 && a.atk == 45 && a.def == 15);
        }

        [Fact]
        public void OpeningTheLastSquareThenTakingTheBonusRefreshesTheBoard()
        {
            using var harness = new Harness();
            // 101301's 帝釈天 (level 99) with the last square of its last board still closed, and its cost held.
            var user = harness.Server.State.FindUser("101301");
            // Circle 2 of the rarity 5 board is given squares 1 to 7, so square 8 is the only one
            // still closed.
            var circle = user.mandala[0].status.rarity_boards.Find(a => a.rarity == 5).circles.Find(a => a.circle_step == 2);
            circle.square_ids = new[] { 1, 2, 3, 4, 5, 6, 7 };
            // Three of bill 1300 are added so the last square can be paid for.
            user.bill.Add(new Brasatia.Protocol.DataFormat.UserData.UserBill { bill_id = 1300, quantity = 3 });
            var output = harness.Play(ToHomeAs("101301") + "tap _centerBottomClose; wait 60; tap upgradeButton; wait 200; tap hotokeIconPref(Clone); wait 5; "
                + "tap confrimButton; wait 200; tap MandalaRarityRarity_5; wait 90; tap 8/mandalaSquarePref(Clone)/button; " + OpenSquare
                + "wait 300; tap awakeButton; wait 400; tap ExJintsuEffectController(Clone); wait 60; dump", debugBuild: true);
            // Square 8 was added by the opening.
            Assert.Equal(8, circle.square_ids.Length);
            Assert.Equal(1, user.mandala[0].status.is_got_bonus);
            // The open-panel effect plays once, for the square; the bonus's refresh shows the completed board.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "startOpenPanel"));
            // SetUpMandala must be called after the bonus request; IndexOf returning -1 would make
            // Substring throw.
            Assert.Contains("call SetUpMandala", output.Substring(output.IndexOf("RequestMandalaBonus")));
        }

        [Fact]
        public void GrowingAnEquipRaisesItsLevel()
        {
            using var harness = new Harness();
            // #5 is the fifth equip, serial 1300; the material list's first entry is serial 1301.
            var output = harness.Play(HomeTests.ToHome + ToGear + "tap elmentPref(Clone)#5; wait 5; tap equipListController/confrimButton; wait 60; "
                + "tap equipMaterialListView/elmentPref(Clone); wait 5; " + Compose + "dump", debugBuild: true);
            // One material: level 2, for 2 x 150 縁銭.
            Assert.Contains("lv [Text \"2/5\"]", output);
            // 5,000 - 2 x 150 = 4,700.
            Assert.Contains("currenCurrency [Text \"4700\"]", output);
            var user = harness.Server.State.FindUser("100000");
            Assert.Equal(2, user.equip.Find(a => a.serial_id == 1300).level);
            // The material equip is used up.
            Assert.DoesNotContain(user.equip, a => a.serial_id == 1301);
        }

        [Fact]
        public void GrowingToTheMaxLevelWithBillsAwakensTheEquip()
        {
            using var harness = new Harness();
            // All three 神通玉・参: level 4 of 5, then the equip too: level 5, awakened, its awake skill shown.
            var output = harness.Play(HomeTests.ToHome + ToGear + "tap elmentPref(Clone)#5; wait 5; tap equipListController/confrimButton; wait 60; "
                + "tap compositionViewPref(Clone)/tab/tab1; wait 10; tap maxButton; wait 5; " + Compose
                + "tap compositionViewPref(Clone)/tab/tab0; wait 10; tap equipMaterialListView/elmentPref(Clone); wait 5; " + Compose + "dump", debugBuild: true);
            Assert.Contains("lv [Text \"5/5\"]", output);
            Assert.Contains("skillDescription [Text \"敵一体に攻撃力の200%のダメージ\"]", output);
            var equip = harness.Server.State.FindUser("100000").equip.Find(a => a.serial_id == 1300);
            Assert.Equal(1, equip.is_awakened);
            // After awakening at level 5, the stored attack is 90.
            Assert.Equal(90, equip.atk);
        }

        [Fact]
        public void AGrowthWithoutAMaterialIsRefusedAsTheCodeChecks()
        {
            using var harness = new Harness();
            // 智慧の剣 (rarity 2): no second one, no 神通玉 of its rarity.
            var output = harness.Play(HomeTests.ToHome + ToGear + "tap elmentPref(Clone)#2; wait 5; tap equipListController/confrimButton; wait 30; dump", debugBuild: true);
            Assert.Contains("合通に必要な素材を持っていないため強化できません。", output);
            Assert.DoesNotContain("compositionViewPref(Clone)", output);
            Assert.DoesNotContain("RequestEquipEquipgrow", output);
        }
    }
}
