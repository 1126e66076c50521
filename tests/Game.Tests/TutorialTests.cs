using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class TutorialTests
    {
        // Title with empty id and password: the server makes a new user, who lands in the Tutorial scene.
        const string NewUser = "wait 5; tap bootButton; wait 60; tap homeButton; wait 300; tap AgreeButton; wait 300; tap confirmButton; wait 300; ";
        // The profile: first sent empty (the birthday is checked first), then a name and February 29, confirmed.
        const string Profile = "tap tutorialProfileControllerPref(Clone)/confrimButton; wait 10; dump; tap confirmButton; wait 10; "
            + "type userName 新参; type month 2; type day 29; tap tutorialProfileControllerPref(Clone)/confrimButton; wait 30; "
            + "tap signUpConfirmPopup(Clone)/confrimButton; wait 120; ";

        // The two tutorial battles: the balloons closed, the attacks and the jintsu that the guide points at.
        const string Battles = "tap TapScreen; wait 60; tap TapScreen; wait 400; tap ballonClose; wait 10; tap BattleTutorialPref(Clone)/attackButton; wait 400; "
            + "tap BattleTutorialPref(Clone)/attackButton; wait 400; tap ballonClose; wait 300; "
            + "tap TapScreen; wait 400; tap ballonClose; wait 10; tap BattleTutorialPref(Clone)/attackButton; wait 400; tap ballonClose; wait 10; "
            + "tap BattleTutorialPref(Clone)/attackButton; wait 400; tap ballonClose; wait 10; tap zintuButton; wait 600; ";
        // Taishakuten joins; the second of the characters (文殊菩薩) chosen and joining; the gacha top's ten draw, its results closed.
        const string JoinAndDraw = "tap TapScreen; wait 300; tap TapScreen; wait 300; tap _listParent/CharaSelectColumn(Clone)/_button#2; wait 10; tap _btnDecision; wait 10; "
            + "tap _popupDecision; wait 600; tap TEN_PLAY; wait 600; tap returnButton; wait 300; ";
        // The formation's guide (each button it lifts above its cover): a member into the second slot, an equip, a seat.
        const string Formation = "wait 200; tap TapScreen; wait 10; tap TapScreen; wait 120; tap UISpace/topContens; wait 120; tap UISpace/hotokeIconPref(Clone)(Clone); wait 60; "
            + "tap UISpace/confrimButtonPref(Clone)(Clone); wait 240; tap TapScreen; wait 10; tap TapScreen; wait 120; tap UISpace/displayChangeButton; wait 30; "
            + "tap UISpace/equipSlotHolder; wait 120; tap UISpace/equipSlotPref(Clone)(Clone); wait 30; tap UISpace/elmentPref(Clone)(Clone); wait 30; tap UISpace/decisionButton; wait 300; "
            + "tap UISpace/displayChangeButton; wait 30; tap UISpace/seatSlotHolderObj; wait 120; tap UISpace/seatIconPref(Clone)(Clone); wait 30; tap UISpace/elmentPref(Clone)(Clone); wait 30; "
            + "tap UISpace/decisionButton; wait 200; tap TapScreen; wait 10; tap TapScreen; wait 300; ";
        // The first sally (auto battle, its result), then Home by the menu, its popups closed (the summary first).
        const string SallyToHome = "tap TapScreen; wait 300; tap areaNodeListView/selectButton; wait 30; tap mainQuestList/selectButton; wait 30; tap sallyButton; wait 420; "
            + "tap autoButton; wait 2100; tap nextButton; wait 300; tap _menuButton; wait 30; tap HOME; wait 360; tap SumallyPopup(Clone)/closeButton; wait 120; "
            + "tap _centerBottomClose; wait 60; tap CloseButton; wait 30; tap CloseButton; wait 30; ";
        // The upgrade's guide: Taishakuten, the board's first circle, its first square opened.
        const string Upgrade = "tap upgradeButton; wait 300; tap TapScreen; wait 10; tap TapScreen; wait 60; tap UISpace/hotokeIconPref(Clone)(Clone); wait 30; tap UISpace/confrimButton; wait 200; "
            + "tap TapScreen; wait 10; tap TapScreen; wait 60; tap UISpace/MandalaRarityRarity_2(Clone); wait 120; tap UISpace/button; wait 30; tap UISpace/OpenSquareButton; wait 60; "
            + "tap UISpace/confrimButton(Clone); wait 300; tap TapScreen; wait 10; tap TapScreen; wait 300; ";
        // The garden's guide: the furniture placed, the honzon's leader, the linden; back to Home.
        const string Garden = "tap _menuButton; wait 30; tap HOME; wait 300; tap gardenButton; wait 400; tap TapScreen; wait 10; tap TapScreen; wait 60; tap UISpace/editLayoutButton; wait 30; "
            + "tap UISpace/furnitureListButton; wait 120; tap UISpace/placementButton; wait 60; tap furniturePlacementView/confirmButton; wait 120; tap TapScreen; wait 10; tap TapScreen; wait 60; "
            + "tap UISpace/honzonButton; wait 60; tap UISpace/LEADER_SLOT; wait 60; tap UISpace/gardenHotokeIconPrefab(Clone)0(Clone)/inputImage; wait 60; tap UISpace/buttonConfirm(Clone); wait 200; "
            + "tap TapScreen; wait 10; tap TapScreen; wait 200; tap lindenButton; wait 200; tap TapScreen; wait 10; tap TapScreen; wait 400; tap TapScreen; wait 400; tap backButton; wait 300; ";

        [Fact]
        public void ANewUserReachesHomeThroughTheWholeTutorial()
        {
            using var harness = new Harness();
            var output = harness.Play(NewUser + Profile + Battles + JoinAndDraw + Formation + SallyToHome + Upgrade + Garden + "scene", debugBuild: true);
            // Each step's request, in the order of the code's flags, the summary's before the mandala's.
            var steps = new[] { "RequestTutorialProfile", "\"flag\":2}", "\"flag\":4}", "\"flag\":8}", "RequestTutorialHotoke", "RequestTutorialGacha", "RequestTutorialParty",
                "RequestTutorialEquip", "RequestTutorialSeat", "RequestTutorialSally", "RequestQuestFinish", "\"flag\":65536}", "RequestTutorialMandala", "RequestTutorialFurniture",
                "RequestTutorialGardenparty", "RequestTutorialLinden" };
            var at = 0;
            foreach (var step in steps)
            {
                at = output.IndexOf(step, at);
                Assert.True(at > 0, step);
            }
            Assert.DoesNotContain("\nException:", output);
            Assert.EndsWith("> scene Home", output.TrimEnd());

            var user = harness.Server.State.FindUser("100001");
            // Every flag but the equip forge's and purify's (help popups of their own screens).
            Assert.Equal((1 << 17) - 1 - (1 << 11) - (1 << 12), user.home.user.tutorial);
            // The chosen hotoke and the tutorial draw's joined Taishakuten; the guide's party, equip, seat and square.
            Assert.Equal(new[] { 2, 3, 35 }, user.hotoke.ConvertAll(a => a.hotoke_id).OrderBy(a => a));
            var leader = user.hotoke.Find(a => a.hotoke_id == 35);
            Assert.Equal((35, 1900, 1901), (user.party[0].slot[0].hotoke_id, leader.equip_slot1, leader.seat_slot1));
            Assert.Equal(new[] { 1 }, user.mandala.Single(a => a.hotoke_id == 35).status.rarity_boards[0].circles[0].square_ids);
            Assert.Contains(user.garden.layout, a => a.furniture_id == 62);
            Assert.Equal(35, user.garden.party[0].hotoke_id);

            // With the last flag set, the next start goes to Home, with no error dialog (the server's birthday "02-29" is read in any year).
            var restart = harness.Play("wait 5; tap bootButton; wait 60; tap homeButton; wait 600; scene; dump", debugBuild: true);
            Assert.Contains("> scene Home", restart);
            Assert.DoesNotContain("エラーが発生しました。", restart);
        }

        [Fact]
        public void ATutorialLeftInTheMiddleGoesOnFromTheServersStepAfterANewLogin()
        {
            using var harness = new Harness();
            var first = harness.Play(NewUser + Profile, debugBuild: true);
            Assert.Contains("messageText [Text \"誕生日の内容が正しくありません。\"]", first);
            var user = harness.Server.State.FindUser("100001");
            Assert.Equal(("新参", "02-29", 1), (user.home.user.name, user.home.user.game_birthday, user.home.user.tutorial));

            // The same data folder: the saved account logs in again, and the story after the profile plays.
            var second = harness.Play("wait 5; tap bootButton; wait 60; tap homeButton; wait 600; scene; dump", debugBuild: true);
            Assert.Contains("> scene Tutorial", second);
            Assert.Contains("dialogText [Text \"目覚めたか。ま\\nずは名を聞かせ\\nてもらった。\"]", second);
            Assert.DoesNotContain("RequestTutorialProfile", second);
        }
    }
}
