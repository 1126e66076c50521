/*
 * Drives the Quest scene from Home as the seed user and asserts on dumps and on the server's
 * stored quest state. The areas and missions, a sally and its resume on the next login, refusals,
 * daily quests, the tower event, the hotoke quest and the point event are covered. Most tests use
 * the seeded masters as they are, where the floor event is open and no hotoke quest is held. The
 * rest use a harness whose masters close the floor event and open the hotoke quest and the point
 * event. After each sally the user's stored quest resume is checked against the quest that was
 * chosen.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
    public class QuestTests
    {
        // Home, the day's login bonus closed, then the Quest scene.
        internal const string ToQuest = HomeTests.ToHome + "tap _centerBottomClose; wait 60; tap questButton; wait 200; ";
        // The first area's quest list, its selected quest (the last one reached) and that quest's detail.
        const string ToDetail = ToQuest + "tap areaNodeListView/selectButton; wait 30; tap mainQuestList/selectButton; wait 30; ";

        /// <summary>The seeded masters, with the hotoke quest and the point event held now (and the floor event not).</summary>
        internal static Harness HarnessHoldingTheHotokeQuestAndThePointEvent() => Harness.WithMasters(master =>
        {
            // Sets both ends of a row so that its window contains the present; the tuple assigns
            // start and end in one step.
            void Hold(JsonNode row) => (row["start_at"], row["end_at"]) = ("2020-01-01 00:00:00", "2099-12-31 23:59:59");
            // Event 901 is the floor event: its end is moved into the past so it closes, while
            // event 902, the point event, is held.
            foreach (var row in master["Event"].AsArray())
                if ((int)row["event_id"] == 901) row["end_at"] = "2021-01-01 00:00:00";
                else if ((int)row["event_id"] == 902) Hold(row);
            // Only the hotoke focus rows with serial 901 are held, which opens the hotoke quest
            // tab.
            foreach (var row in master["HotokeFocus"].AsArray().Where(a => (int)a["serial_id"] == 901)) Hold(row);
        });

        [Fact]
        public void MapListsTheSeededAreasQuestsAndMissions()
        {
            // The plain harness keeps the seeded masters, so the tower event is open and no hotoke
            // quest is held.
            using var harness = new Harness();
            var output = harness.Play(ToQuest + "dump; tap areaNodeListView/selectButton; wait 30; tap mainQuestList/missionButton; wait 30; dump; tap closeButton; wait 10; "
                + "tap _flowerButton; wait 200; scene", debugBuild: true);
            Assert.Contains("questName [Text \"第一戦場 迷いの森\"]", output);
            // The second area is not reached yet.
            Assert.Contains("elmentPref(Clone) [Button disabled]\n        contens\n        BG\n        questName [Text \"第二戦場 荒れ寺\"]", output);
            // The first area's first grade: one quest of three cleared, the second on its first route, the third locked (no route count).
            Assert.Contains("AreaName [Text \"第一戦場 迷いの森\"]", output);
            // One of three quests cleared shows as 33%, since 1/3 is about 0.333.
            Assert.Contains("1 [Text \"33%\"]", output);
            // The cleared quest shows all three routes reached.
            Assert.Contains("questName [Text \"森の入口\"]\n        elementSymbolImage\n        pollution [Text \"30\"]\n        routeNum [Text \"3/3\"]", output);
            // The select frame marks the second quest as the selected one, and one of its three
            // routes is reached.
            Assert.Contains("questName [Text \"霧の小径\"]\n        selectFrame\n        elementSymbolImage\n        pollution [Text \"80\"]\n        routeNum [Text \"1/3\"]", output);
            // The locked third quest shows star1 where the others show a route count.
            Assert.Contains("questName [Text \"古木の祠\"]\n        elementSymbolImage\n        pollution [Text \"40\"]\n        star1", output);
            // The selected quest's missions and what each gives.
            Assert.Contains("missionTitle [Text \"全員生存で勝利する\"]", output);
            // These two lines are the selected quest's mission rewards.
            Assert.Contains("rewardHolder [Text \"宝珠×20\"]", output);
            Assert.Contains("rewardHolder [Text \"檜×1\"]", output);
            // The header's flower leads back to Home.
            Assert.Contains("> scene Home", output);
        }

        [Fact]
        public void SallyReachesBattleAndHomeResumesTheQuestUnderWay()
        {
            using var harness = new Harness();
            // ToDetail has already selected the second quest of the first area, so the dump shows
            // it before the sally.
            var output = harness.Play(ToDetail + "dump; tap sallyButton; wait 60; scene", debugBuild: true);
            Assert.Contains("questName [Text \"霧の小径\"]\n    questPollutionText [Text \"80\"]", output);
            Assert.Contains("levelText [Text \"10/40\"]", output);
            // The request names area 1, grade 1, quest 2 and party 1.
            Assert.Contains("req={\"area_id\":1,\"grade\":1,\"quest_id\":2,\"party_no\":1}", output);
            Assert.Contains("> scene Battle", output);
            var user = harness.Server.State.FindUser("100000");
            // The server marks the user as having a quest to resume.
            Assert.Equal(1, user.home.is_quest_resume);
            var common = user.quest_resume.common;
            // The resume keeps area, grade, quest, route 2 and party 1, while the list showed one
            // route of three reached.
            Assert.Equal((1, 1, 2, 2, 1), (common.area_id, common.grade, common.quest_id, common.route_id, common.party.party_no));
            // Party 1 holds the single member with character id 35.
            Assert.Equal(new[] { 35 }, common.battle.member.player.ConvertAll(a => a.character_id));

            // The next login finds the quest under way: after the day's news, Home's popup goes on to Battle.
            output = harness.Play(HomeTests.ToHome + "tap _centerBottomClose; wait 60; tap CloseButton; wait 30; tap CloseButton; wait 30; dump; tap confirmButton; wait 120; scene", debugBuild: true);
            // Home asks to go on to the unfinished battle.
            Assert.Contains("messageText [Text \"未終了のバトルがあります。\\n浄戦に遷移します。\"]", output);
            // The resume response starts with event_id 0 and hotoke_id 0, since this is an area
            // quest.
            Assert.Contains("ResponseQuestResume>:\\ncommon:\\n{\"data\":{\"result\":{\"common\":{\"event_id\":0,\"hotoke_id\":0,\"area_id\":1,\"grade\":1,\"quest_id\":2", output);
            Assert.Contains("> scene Battle", output);
        }

        [Fact]
        public void APartyThatCannotSallyGetsTheCodesPopupsAndNoSally()
        {
            // Neither party passes the sally checks, so each tap only opens a popup.
            using var harness = new Harness();
            // Party 2's leader is below the quest's pollution; party 3 has no leader, and its popup leads to Formation.
            var output = harness.Play(ToDetail + "tap party2; wait 10; tap sallyButton; wait 30; dump; tap party3; wait 10; tap sallyButton; wait 30; dump; "
                + "tap formationTransitionPopupPref(Clone)/formationButton; wait 120; scene", debugBuild: true);
            // Party 2's refusal opens the pollution popup.
            Assert.Contains("PollutionTransitionPopupPref(Clone)", output);
            // Party 3's refusal opens the formation popup, whose button leads to the Formation
            // scene.
            Assert.Contains("formationTransitionPopupPref(Clone)", output);
            // No sally request was sent for either party.
            Assert.DoesNotContain("RequestQuestSally", output);
            Assert.Contains("> scene Formation", output);
            // Without a sally the resume flag stays 0.
            Assert.Equal(0, harness.Server.State.FindUser("100000").home.is_quest_resume);
        }

        [Fact]
        public void TodaysDailyQuestSallies()
        {
            using var harness = new Harness();
            // DayOfWeek counts from Sunday as 0, so the index picks today's character from the
            // seven; on a Wednesday it is index 3.
            var today = "日月火水木金土"[(int)DateTime.Now.DayOfWeek] + "曜の鍛錬";
            var output = harness.Play(ToQuest + "tap QuestTypeSelectTab/dailyQuestList; wait 30; dump; tap dailyQuestList/selectButton; wait 30; tap sallyButton; wait 60; scene", debugBuild: true);
            // Today's daily quest is selected, with pollution 20 and none of its single route
            // reached.
            Assert.Contains("questName [Text \"" + today + "\"]\n        selectFrame\n        elementSymbolImage\n        pollution [Text \"20\"]\n        routeNum [Text \"0/1\"]", output);
            Assert.Contains("> scene Battle", output);
            // Daily areas are numbered from 901 by weekday, so a Wednesday sally stores area 904.
            Assert.Equal(901 + (int)DateTime.Now.DayOfWeek, harness.Server.State.FindUser("100000").quest_resume.common.area_id);
        }

        [Fact]
        public void TheOpenEventsFirstFloorSallies()
        {
            // The plain harness leaves the tower event open.
            using var harness = new Harness();
            // The banner opens the event and rewardButton its reward list, before the current
            // floor is chosen.
            var output = harness.Play(ToQuest + "tap Banner(Clone); wait 30; tap rewardButton; wait 30; dump; tap TopView(Clone)/view/selectButton; wait 30; tap sallyButton; wait 60; scene", debugBuild: true);
            Assert.Contains("eventName [Text \"百八階の塔\"]", output);
            // No floor cleared yet: the first is current and its reward the next.
            Assert.Contains("maxLevel [Text \"0/3\"]", output);
            // With nothing cleared, the current floor is the first.
            Assert.Contains("questName [Text \"塔 1階\"]", output);
            // This is the next reward, for the first floor.
            Assert.Contains("itemName [Text \"宝珠 × 20\"]", output);
            // The clear rewards by floor.
            Assert.Contains("itemName [Text \"宝珠×60\"]\n        questName [Text \"3階    塔 3階\"]", output);
            // The sally goes to Battle.
            Assert.Contains("> scene Battle", output);
            var common = harness.Server.State.FindUser("100000").quest_resume.common;
            // The resume stores event 901, grade 1 and quest 1, the first floor.
            Assert.Equal((901, 1, 1), (common.event_id, common.grade, common.quest_id));
        }

        [Fact]
        public void TheTowerEventReopenedAfterAClearShowsTheNextFloor()
        {
            // User 101100 is logged in with its own password and clears the first floor on auto.
            using var harness = new Harness();
            // 101100 clears the first floor; its clear reward, then back to Quest and the event again.
            var output = harness.Play(ToQuest.Replace("100000", "101100").Replace("seed-password", "battle-password")
                + "tap Banner(Clone); wait 30; tap TopView(Clone)/view/selectButton; wait 30; tap sallyButton; wait 300; tap autoButton; wait 900; "
                + "tap nextButton; wait 200; tap TapScreen; wait 300; tap Banner(Clone); wait 30; dump", debugBuild: true);
            // Reopening the event after the clear must leave no ArgumentOutOfRangeException in the
            // output.
            Assert.DoesNotContain("ArgumentOutOfRangeException", output);
            // Only the view after the last reopen is checked, so the first view's floor 1 cannot
            // match.
            var view = output.Substring(output.LastIndexOf("eventName [Text"));
            // One of three floors is cleared, so floor 02 is current.
            Assert.Contains("questLevel [Text \"02\"]\n          maxLevel [Text \"1/3\"]\n          questName [Text \"塔 2階\"]", view);
            // The next reward shown is floor 2's.
            Assert.Contains("itemName [Text \"宝珠 × 40\"]", view);
            // The user's currency 1 after the clear and its reward.
            Assert.Equal(120, harness.Server.State.FindUser("101100").currency.Find(a => a.currency_id == 1).quantity);
        }

        [Fact]
        public void HotokeQuestTabWithNoneHeldSaysSoAndStaysOnQuest()
        {
            // No hotoke quest is held under the seeded masters.
            using var harness = new Harness();
            // The hotoke tab shows a message, and confirming it returns to Quest.
            var output = harness.Play(ToQuest + "tap QuestTypeSelectTab/chara; wait 30; dump; tap confirmButton; wait 30; scene; dump", debugBuild: true);
            // This is the message for no hotoke quest being held.
            Assert.Contains("messageText [Text \"仏クエストは開催されていません\"]", output);
            Assert.Contains("> scene Quest", output);
            // Back on the area map, without the hotoke-quest tab.
            var after = output.Substring(output.LastIndexOf("> scene Quest"));
            // The four-space indent right after dailyQuestList is a sibling of QuestTypeSelectTab,
            // so the daily tab is the tab list's only child.
            Assert.Contains("QuestTypeSelectTab\n      dailyQuestList [Button]\n    ", after);
            // The first area is listed again on the map.
            Assert.Contains("questName [Text \"第一戦場 迷いの森\"]", after);
        }

        [Fact]
        public void AHeldHotokeQuestShowsItsMissionsAndSallies()
        {
            // This harness holds the hotoke quest and the point event.
            using var harness = HarnessHoldingTheHotokeQuestAndThePointEvent();
            // The hotoke quest's missions are dumped, then its quest is selected and sallied.
            var output = harness.Play(ToQuest + "tap QuestTypeSelectTab/chara; wait 30; tap missionButton; wait 30; dump; tap closeButton; wait 10; "
                + "tap hotokeQuestView(Clone)/view/selectButton; wait 30; tap sallyButton; wait 60; scene", debugBuild: true);
            Assert.Contains("targetHotokeName [Text \"釈迦如来\"]", output);
            // The limit shows the end of the held window.
            Assert.Contains("limitDate [Text \"2099-12-31 23:59:59 まで\"]", output);
            Assert.Contains("questName [Text \"物資調達\"]", output);
            Assert.Contains("missionTitle [Text \"全員生存で勝利する\"]", output);
            Assert.Contains("> scene Battle", output);
            var common = harness.Server.State.FindUser("100000").quest_resume.common;
            // The resume stores hotoke 1, quest 1 and a party of one player.
            Assert.Equal((1, 1, 1), (common.hotoke_id, common.quest_id, common.battle.member.player.Count));
        }

        [Fact]
        public void AHeldPointEventShowsThePointsAndTheirRewardsAndSallies()
        {
            // With the point event held and the floor event closed, the banner opens the point
            // event.
            using var harness = HarnessHoldingTheHotokeQuestAndThePointEvent();
            var output = harness.Play(ToQuest + "tap Banner(Clone); wait 30; tap rewardButton; wait 30; dump; tap TopView(Clone)/view/selectButton; wait 30; tap sallyButton; wait 60; scene", debugBuild: true);
            // The user holds 150 points.
            Assert.Contains("itemName [Text \"祓い札\"]\n          itemNum [Text \"150\"]", output);
            Assert.Contains("questName [Text \"穢れ祓い 上級\"]", output);
            // The rewards not reached yet come first; the one reached (100 points) is marked.
            Assert.Contains("itemName [Text \"檜\"]\n        requiredItemNum [Text \"500\"]", output);
            // The 100-point reward is at or below the 150 held, so it carries the clear mark; 500
            // is above it and has none.
            Assert.Contains("requiredItemNum [Text \"100\"]\n        itemNum [Text \"1\"]\n        itemNumUnit [Text \"個\"]\n        pointItemIcon\n        clearMark", output);
            Assert.Contains("> scene Battle", output);
            var common = harness.Server.State.FindUser("100000").quest_resume.common;
            // The resume stores event 902, grade 1 and quest 1.
            Assert.Equal((902, 1, 1), (common.event_id, common.grade, common.quest_id));
        }
    }
}
