/*
 * Party-screen tests. Each Play starts at Home, opens the formation view as the seed user 100000,
 * runs a tap script, then checks both the dumped UI and the user record held by the harness's
 * server. Test setup may first edit that record. A harness may be played twice, and the second
 * Play sees the record the first one changed. The string constants are script pieces joined in
 * order, each ending with a wait so the next tap finds its target.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class FormationTests
    {
        // Home's formation button: the party screen on the first party (帝釈天 alone in it).
        const string ToFormation = HomeTests.ToHome + "tap _centerBottomClose; wait 60; tap formationButton; wait 200; ";
        // The second member card, the second hotoke of the list (文殊菩薩, level 5), confirmed.
        const string PutTheSecondHotokeInSlot2 = "tap topContens#2; wait 30; tap hotokeIconPref(Clone)#2; wait 30; tap confrimButtonPref(Clone); wait 60; ";
        // The first member's equip slots, the third equip of the list (金剛杵, serial 3) into its first slot, decided.
        const string EquipSerial3OnTheFirstMember = "tap equipSlotHolder#1; wait 30; tap elmentPref(Clone)#3; wait 10; tap decisionButton; wait 60; ";

        /// <summary>
        /// Returns the live record, so a test can seed it before Play and read what the server kept
        /// afterwards.
        /// </summary>
        static GameServer.UserRecord SeedUser(Harness harness) => harness.Server.State.FindUser("100000");

        [Fact]
        public void OrganizedPartyAndEquippedEquipAreKeptByTheServerAndShownAfterReentering()
        {
            using var harness = new Harness();
            var output = harness.Play(ToFormation + PutTheSecondHotokeInSlot2 + EquipSerial3OnTheFirstMember
                + "tap formationView/returnButton; wait 200; tap formationButton; wait 200; scene; tap equipSlotHolder#1; wait 30; dump", debugBuild: true);
            // Everything after the last scene command, which is the re-entered formation screen,
            // so the first visit cannot satisfy these checks.
            var again = output.Substring(output.LastIndexOf("> scene"));
            Assert.StartsWith("> scene Formation", again);
            Assert.Contains("charaName [Text \"文殊菩薩\"]", again);
            Assert.Contains("equipNameText [Text \"金剛杵\"]", again);
            // Six slots in order, 0 marking an empty one: 帝釈天 (35) stays first and 文殊菩薩 (2) fills
            // the second.
            Assert.Equal(new[] { 35, 2, 0, 0, 0, 0 }, SeedUser(harness).party[0].slot.Select(a => a.hotoke_id));
            Assert.Equal(3, SeedUser(harness).hotoke.Single(a => a.hotoke_id == 35).equip_slot1);
        }

        [Fact]
        public void AnEquipWornByAnotherHotokeMovesAfterTheWarningAndEquipsAreProtectedAndCastOff()
        {
            using var harness = new Harness();
            // Hotoke 1 wears serial 3 before Play, which is what makes choosing it raise the
            // change warning.
            SeedUser(harness).hotoke.Single(a => a.hotoke_id == 1).equip_slot2 = 3;
            // Worn equips come last in the list: serial 3 is the sixth.
            var output = harness.Play(ToFormation + "tap equipSlotHolder#1; wait 30; tap elmentPref(Clone)#6; wait 10; tap decisionButton; wait 30; dump; "
                + "tap equipChangeWarnningPopupPref(Clone)/confrimButton; wait 60; "
                + "tap equipSlotHolder#1; wait 30; hold elmentPref(Clone)#2 40; wait 30; tap protectedOff; wait 30; tap equipDetailPopUpPref(Clone)/closeButton; wait 10; "
                + "tap equipListView/returnButton; wait 30; tap removeAllEquipButton; wait 60", debugBuild: true);
            Assert.Contains("equipChangeWarnningPopupPref(Clone)", output);
            // After the warning is confirmed, serial 3 has left hotoke 1's second slot, and
            // removeAllEquipButton then empties 35's first.
            Assert.Equal(0, SeedUser(harness).hotoke.Single(a => a.hotoke_id == 1).equip_slot2);
            Assert.Equal(0, SeedUser(harness).hotoke.Single(a => a.hotoke_id == 35).equip_slot1);
            // The long press on the second equip opens its detail, where the toggle leaves serial
            // 2 protected.
            Assert.Equal(1, SeedUser(harness).equip.Single(a => a.serial_id == 2).is_protected);
        }
            [Fact]
        public void SeatsAreEquippedProtectedAndCastOff()
        {
            using var harness = new Harness();
            var output = harness.Play(ToFormation + "tap seatSlotHolderObj#1; wait 30; tap elmentPref(Clone)#1; wait 10; tap decisionButton; wait 60; "
                + "tap seatSlotHolderObj#1; wait 30; dump; hold elmentPref(Clone)#2 40; wait 30; tap protectedOff; wait 30; "
                + "tap seatDetailPopupPref(Clone)/closeButton; wait 10; tap seatListView/returnButton; wait 30; scene", debugBuild: true);
            Assert.Contains("seatName [Text \"蓮華座\"]", output);
            // The first seat of the list lands in 帝釈天's first seat slot as serial 5.
            Assert.Equal(5, SeedUser(harness).hotoke.Single(a => a.hotoke_id == 35).seat_slot1);
            Assert.Equal(1, SeedUser(harness).seat.Single(a => a.serial_id == 6).is_protected);

            // A second Play on the same harness starts from the record the first one left, so the
            // cast-off is checked against the seat just equipped.
            harness.Play(ToFormation + "tap removeAllSeatButton; wait 60", debugBuild: true);
            Assert.Equal(0, SeedUser(harness).hotoke.Single(a => a.hotoke_id == 35).seat_slot1);
        }

        [Fact]
        public void AutoEquipPutsTheBestSeatInTheFirstSlotAndTheCardShowsBothSeatSlots()
        {
            using var harness = new Harness();
            var output = harness.Play(ToFormation + "tap autoEquiqButton; wait 30; tap totalStatus; wait 100; dump", debugBuild: true);
            // 帝釈天 (two seat slots): 蓮華座 (serial 5, rarity 3) in slot 1, 獅子座 (serial 6) in slot 2, both shown on its card.
            var hotoke = SeedUser(harness).hotoke.Single(a => a.hotoke_id == 35);
            Assert.Equal((5, 6), (hotoke.seat_slot1, hotoke.seat_slot2));
            var card = output.Substring(output.LastIndexOf("charaName [Text \"帝釈天\"]"));
            // Counts contens entries between the card's name and its typeSymbolImage, one for each
            // seat slot shown. Taking the text from the last occurrence of the name reads the card
            // dumped after totalStatus.
            Assert.Equal(2, Regex.Matches(card.Substring(0, card.IndexOf("typeSymbolImage")), "contens").Count);
        }

        [Fact]
        public void TheLeaderNameAndIconOfAPartyAreKept()
        {
            using var harness = new Harness();
            var output = harness.Play(ToFormation + PutTheSecondHotokeInSlot2 + "tap leaderSymbolButton#2; wait 30; "
                + "tap partyNameChangeButton; wait 30; type inputPartyNameField 護法部隊; tap checkCircle#2; wait 5; "
                + "tap partyNameChangePopupPref(Clone)/confrimButton; wait 60; dump", debugBuild: true);
            Assert.Contains("partyName [Text \"護法部隊\"]", output);
            // The leader's skill is 文殊菩薩's (type 2, rarity 4).
            Assert.Contains("leaderSkillText [Text \"味方全体の防御力が10%上がる\"]", output);
            var party = SeedUser(harness).party[0];
            // Leader on slot 2 (文殊菩薩), the typed name, and icon 2 from checkCircle#2.
            Assert.Equal((2, "護法部隊", 2), (party.leader_slot, party.name, party.icon));

            // The popup's setting button keeps the entered name and the chosen icon too.
            harness.Play(ToFormation + "tap partyNameChangeButton; wait 30; type inputPartyNameField 降魔部隊; tap checkCircle#3; wait 5; "
                + "tap internalSettingButton; wait 60", debugBuild: true);
            // party was fetched before this Play; the check reads the same object afterwards and
            // expects the setting button's name and icon 3 on it.
            Assert.Equal(("降魔部隊", 3), (party.name, party.icon));
        }

        [Fact]
        public void ALongPressOnAMemberShowsItsDetailAndOnAnEmptySlotNothing()
        {
            using var harness = new Harness();
            // 帝釈天 (rarity 4) at its rarity's max level, 40.
            var hotoke = SeedUser(harness).hotoke.Single(a => a.hotoke_id == 35);
            (hotoke.level, hotoke.exp) = (40, 3900);
            // eyeImage#2 is held first, on the empty second slot; the scene command then splits
            // the log so the first hold's part can be checked for no popup.
            var output = harness.Play(ToFormation + "hold eyeImage#2 40; wait 30; dump; scene; hold topContens#1 40; wait 60; dump", debugBuild: true);
            var empty = output.Substring(0, output.LastIndexOf("> scene"));
            Assert.DoesNotContain("HotokeDetailPopupPref(Clone)", empty);
            var detail = output.Substring(output.LastIndexOf("HotokeDetailPopupPref(Clone)"));
            Assert.Contains("hotokeName [Text \"帝釈天\"]", detail);
            // The seeded level and exp make the detail show MAX where the exp figure would go.
            Assert.Contains("exp [Text \"MAX\"]", detail);
        }

        [Fact]
        public void PurifyingUsesTheItemsAndRestoresTheGauge()
        {
            using var harness = new Harness();
            var user = SeedUser(harness);
            // Hotoke 2 is put in the second slot with its gauge at 20, so purifying has room to
            // rise.
            user.party[0].slot[1].hotoke_id = 2;
            user.hotoke.Single(a => a.hotoke_id == 2).pollution = 20;
            // Hinoki (檜, the second single item window) restores 50 each; the confirm dialog says so.
            var output = harness.Play(ToFormation + "tap purifyButton; wait 30; tap viewFrameImage#2; wait 10; tap plusButton#2; wait 5; "
                + "tap view/purifyButton; wait 30; dump; tap purifyConfirmDialogGObjOriginal(Clone)/confrimButton; wait 60; dump", debugBuild: true);
            Assert.Contains("浄化灸を使い、文殊菩薩 の清心力を 50 回復します。", output);
            Assert.Contains("messageText [Text \"浄化しました。\"]", output);
            // 20 plus the 50 restored gives 70 out of 100, in the view and on the record.
            Assert.Contains("taintAmountText [Text \"70/100\"]", output);
            Assert.Equal(70, user.hotoke.Single(a => a.hotoke_id == 2).pollution);
            Assert.Equal(4, user.item.Single(a => a.consumable_id == 3).quantity);

            // The whole party with one byakudan (白檀): every member full.
            harness.Play(ToFormation + "tap purifyButton; wait 30; tap entirePartyButton; wait 5; tap plusButton#4; wait 5; "
                + "tap view/purifyButton; wait 30; tap purifyConfirmDialogGObjOriginal(Clone)/confrimButton; wait 60", debugBuild: true);
            // One byakudan brings the gauge from 70 to its cap of 100.
            Assert.Equal(100, user.hotoke.Single(a => a.hotoke_id == 2).pollution);
            Assert.Equal(2, user.item.Single(a => a.consumable_id == 1).quantity);
        }

        [Fact]
        public void PurifyingWithNothingChosenOrNoneHeldShowsTheDialogAndSendsNothing()
        {
            using var harness = new Harness();
            SeedUser(harness).party[0].slot[1].hotoke_id = 2;
            SeedUser(harness).item.RemoveAll(a => a.consumable_id == 1);
            // Each refusal shows a common dialog that must be closed before the next try.
            const string Close = "tap BrasatiaCommonDialog(Clone)/confirmButton; wait 10; ";
            // Three tries in turn: no target, then a target but no item chosen, then the whole
            // party with no byakudan held, since the test removed item 1.
            var output = harness.Play(ToFormation + "tap purifyButton; wait 30; tap view/purifyButton; wait 30; " + Close
                + "tap viewFrameImage#2; wait 10; tap view/purifyButton; wait 30; " + Close
                + "tap entirePartyButton; wait 5; tap view/purifyButton; wait 30; " + Close, debugBuild: true);
            Assert.Contains("CommonDialog: 対象の仏が選択されていません。", output);
            Assert.Contains("CommonDialog: 浄化アイテムが選択されていません。", output);
            Assert.Contains("CommonDialog: 浄化アイテムを所持していません。", output);
            Assert.DoesNotContain("RequestPurify", output);
            // 60 is the seed value this test never changes: none of the refusals reached the
            // server.
            Assert.Equal(60, SeedUser(harness).hotoke.Single(a => a.hotoke_id == 2).pollution);
        }
    }
}
