using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class BattleTests
    {
        // The first area's selected quest (its first), as user 101100 (strong enough for its last route, two jintsu) or 101101 (too weak).
        internal static string ToDetail(string user, string password) => HomeTests.ToHome.Replace("100000", user).Replace("seed-password", password)
            + "tap _centerBottomClose; wait 60; tap questButton; wait 200; tap areaNodeListView/selectButton; wait 30; tap mainQuestList/selectButton; wait 30; ";
        // 101100's win of that quest: the item square's dialog, the story on the medium boss's square, then from the result back to the map.
        internal const string Win = "tap sallyButton; wait 300; tap autoButton; tap autoButton; tap continueButton; wait 300; tap TapScreen; wait 60; tap TapScreen; wait 900; tap nextButton; wait 200; ";

        [Fact]
        public void AWonBattleGrantsTheQuestsRewardsAndMarksItCleared()
        {
            using var harness = new Harness();
            var before = harness.Server.State.FindUser("101100");
            var expBefore = before.hotoke.Find(a => a.hotoke_id == 1).exp;
            // Auto with jintsu; the item square's dialog, then the story on the medium boss's square, then the result
            // and a friend request to the helper, then back to the quest map.
            var output = harness.Play(ToDetail("101100", "battle-password") + "tap sallyButton; wait 300; tap autoButton; tap autoButton; tap continueButton; wait 300; dump; "
                + "tap TapScreen; wait 60; tap TapScreen; wait 900; dump; tap rewardElementList/elmentPref(Clone)/detaillButton#2; wait 30; dump; tap popupPrefab(Clone)/closeButton; wait 30; tap friendReqButton; wait 30; tap _yesButton; wait 60; tap confirmButton; wait 10; tap nextButton; wait 200; scene", debugBuild: true);
            Assert.Contains("dialogText [Text \"この祠の奥に、\\n強い穢れを感じ\\nます。\"]", output);
            Assert.Contains("Scenario Play Complete", output);
            // Both jintsu (a blow of 600, the party's attack raised for three turns, shown on the members with the
            // turns left after the next turn).
            Assert.Contains("req={\"action\":1,\"hotoke_id\":1,\"target_slot\":1}", output);
            Assert.Contains("\"skill_id\":1101,\"receiver\":[{\"is_enemy\":0,\"target_slot\":1,\"skill_type\":3,\"hit\":1,\"value\":3}", output);
            Assert.Contains("statusEffectViewPref(Clone)\n          turn [Text \"2\"]", output);
            // The result: the item square's 白檀 ×2 and coins 300 with the last boss's 500, the player's new level.
            var result = output.Substring(output.LastIndexOf("resultControllerPref(Clone)\n"));
            Assert.Contains("rewardNum [Text \"×2\"]", result);
            Assert.Contains("rewardNum [Text \"×800\"]", result);
            Assert.Contains("playerLevelNum [Text \"10\"]", result);
            // The coins' detail, though no bill holds them.
            Assert.Contains("ItemName [Text \"宝珠\"]\n    ItemDescription [Text \"宝珠\"]\n    ItemNum [Text \"\"]\n    ItemExpireAt [Text \"期限なし\"]", output);
            Assert.Contains("CommonDialog: 仏友申請を行いました。", output);
            Assert.Contains("> scene Quest", output);

            var user = harness.Server.State.FindUser("101100");
            Assert.Equal(3, user.quest.Single(a => a.area_id == 1 && a.grade == 1 && a.quest_id == 1).route_num);
            Assert.Contains(user.quest, a => a.area_id == 1 && a.grade == 1 && a.quest_id == 2 && a.route_num == 0);
            Assert.Equal(7, user.item.Single(a => a.consumable_id == 1).quantity);
            Assert.Equal((10, expBefore + 160), (user.home.user.level, user.hotoke.Find(a => a.hotoke_id == 1).exp));
            Assert.Null(user.quest_resume);
            Assert.Equal(0, user.home.is_quest_resume);
            // The helper, not a friend, holds the request.
            Assert.DoesNotContain(user.helper_id, user.friend_ids);
            Assert.Contains(user.helper_id, user.friend_request_ids);
        }

        [Fact]
        public void AWinClearsTheQuestsMissionsAndGrantsTheirRewardsOnce()
        {
            using var harness = new Harness();
            // Two wins of the first quest, everyone standing, within five turns; back on the map its node is picked again.
            var output = harness.Play(ToDetail("101100", "battle-password") + Win + "tap mainQuestList/elmentPref(Clone); wait 30; tap mainQuestList/selectButton; wait 30; " + Win + "dump", debugBuild: true);
            Assert.Contains("\"mission\":[{\"number\":1,\"clear_status\":1},{\"number\":2,\"clear_status\":1},{\"number\":3,\"clear_status\":1}]", output);
            Assert.Contains("\"mission\":[{\"number\":1,\"clear_status\":2},{\"number\":2,\"clear_status\":2},{\"number\":3,\"clear_status\":2}]", output);
            // The gems: 100 held and the missions' 10 and 20 once, with the two wins' 800 coins each on the 1,100 free ones.
            Assert.Contains("textDiamond [Text \"2,830\"]", output);
            var user = harness.Server.State.FindUser("101100");
            Assert.Equal(130, user.currency.Find(a => a.currency_id == 1).quantity);
            Assert.Equal(1, user.item.Single(a => a.consumable_id == 3).quantity);
            Assert.All(user.quest.Single(a => a.area_id == 1 && a.grade == 1 && a.quest_id == 1).mission, a => Assert.Equal(1, a.is_clear));
        }

        [Fact]
        public void ALostBattleShowsTheDefeatDialogAndGrantsNothing()
        {
            using var harness = new Harness();
            var output = harness.Play(ToDetail("101101", "weak-password") + "tap sallyButton; wait 300; tap autoButton; wait 600; dump; tap nextButton; wait 200; scene", debugBuild: true);
            Assert.Contains("\"clear_rank\":4", output);
            Assert.Contains("battleDefeatDialogView\n      continueButton [Button]\n      returnButton [Button]", output);
            Assert.DoesNotContain("battleVictoryDialogView\n      returnButton", output);
            Assert.Contains("> scene Quest", output);
            var user = harness.Server.State.FindUser("101101");
            Assert.Equal(0, user.quest.Single(a => a.area_id == 1 && a.grade == 1 && a.quest_id == 1).route_num);
            Assert.DoesNotContain(user.quest, a => a.quest_id == 2);
            Assert.Equal(5, user.item.Single(a => a.consumable_id == 1).quantity);
            Assert.Equal((3, 60), (user.home.user.level, user.home.user.exp));
            Assert.Equal(0, user.home.is_quest_resume);
        }

        [Fact]
        public void ABattleLeftUnderWayResumesFromHomeAndGoesOnToItsEnd()
        {
            using var harness = new Harness();
            // Left on the medium boss's square (its story told), then the next login resumes it from Home.
            harness.Play(ToDetail("101100", "battle-password") + "tap sallyButton; wait 300; tap continueButton; wait 100", debugBuild: true);
            var output = harness.Play(HomeTests.ToHome.Replace("100000", "101100").Replace("seed-password", "battle-password")
                + "tap _centerBottomClose; wait 60; tap CloseButton; wait 30; tap CloseButton; wait 30; tap confirmButton; wait 300; tap autoButton; wait 900; tap nextButton; wait 200; scene", debugBuild: true);
            Assert.Contains("\"square_id\":5,\"resume_status\":2", output);
            Assert.Contains("\"enemy\":[{\"slot_id\":1,\"character_id\":1102,\"hp\":900", output);
            Assert.Contains("RequestQuestFinish", output);
            Assert.Contains("> scene Quest", output);
            Assert.Equal(3, harness.Server.State.FindUser("101100").quest.Single(a => a.area_id == 1 && a.grade == 1 && a.quest_id == 1).route_num);
        }

        /// <summary>The seeded masters, with the second hotoke's jintsu (the party's attack raised) on one member picked by a tap.</summary>
        static Harness HarnessWithAJintsuOnAPickedMember() =>
            Harness.WithMasters(master => master["SkillEffect"].AsArray().Single(a => (int)a["skill_id"] == 1101)["target"] = 3);

        [Fact]
        public void ACancelledJintsuTargetLeavesTheBattleGoingOn()
        {
            using var harness = HarnessWithAJintsuOnAPickedMember();
            // By hand: three attacks fill the second member's gauge; its jintsu asks for a member, the mask cancels it,
            // then the attack button attacks again.
            var output = harness.Play(ToDetail("101100", "battle-password") + "tap sallyButton; wait 300; tap continueButton; wait 300; tap TapScreen; wait 60; tap TapScreen; wait 300; "
                + "tap attackButton; wait 300; tap attackButton; wait 300; tap attackButton; wait 300; tap member2/jintsuImage; wait 60; tap jintsuTargetMask; wait 30; tap attackButton; wait 300", debugBuild: true);
            Assert.Contains("skill_id:1101 effectType:3 effectTarget:3", output);
            Assert.DoesNotContain("req={\"action\":1", output);
            Assert.Equal(4, output.Split("req={\"action\":2,").Length - 1);
        }

        [Fact]
        public void ADailyBattleGoesBackToTheDailyQuests()
        {
            using var harness = new Harness();
            var output = harness.Play(HomeTests.ToHome.Replace("100000", "101100").Replace("seed-password", "battle-password")
                + "tap _centerBottomClose; wait 60; tap questButton; wait 200; tap QuestTypeSelectTab/dailyQuestList; wait 30; tap dailyQuestList/selectButton; wait 30; "
                + "tap sallyButton; wait 300; tap autoButton; tap autoButton; wait 1200; tap nextButton; wait 300; scene; dump", debugBuild: true);
            Assert.Contains("RequestQuestFinish", output);
            Assert.DoesNotContain("NullReferenceException", output);
            var quest = output.Substring(output.LastIndexOf("> scene Quest"));
            Assert.Matches(@"\n    dailyQuestList\n[\s\S]*routeNum \[Text ""1/1""\]", quest);
        }

        [Fact]
        public void APointEventBattleGivesTheBeatenEnemiesPointsAndTheRewardsReached()
        {
            using var harness = QuestTests.HarnessHoldingTheHotokeQuestAndThePointEvent();
            var output = harness.Play(QuestTests.ToQuest + "tap Banner(Clone); wait 30; tap TopView(Clone)/view/selectButton; wait 30; tap sallyButton; wait 300; tap autoButton; wait 900; "
                + "tap nextButton; wait 60; dump; tap TapScreen; wait 200; scene", debugBuild: true);
            Assert.Contains("RequestEventFinish", output);
            // The seed user's 150 points and the two enemies' 60 and 90 reach the reward at 300: 朴 ×2.
            Assert.Contains("eventPointName [Text \"祓い札\"]\n        achievementPoint [Text \"300\"]", output);
            Assert.Contains("RewardItemName [Text \"朴\"]\n        getItemNum [Text \"2\"]", output);
            Assert.Contains("> scene Quest", output);
            var user = harness.Server.State.FindUser("100000");
            Assert.Equal(300, user.event_point.Single(a => a.event_id == 902).point);
            Assert.Equal(2, user.item.Single(a => a.consumable_id == 2).quantity);
        }

        [Fact]
        public void APointEventBattleLostReachesNoRewardAndGoesBackToQuest()
        {
            using var harness = QuestTests.HarnessHoldingTheHotokeQuestAndThePointEvent();
            var output = harness.Play(QuestTests.ToQuest.Replace("100000", "101101").Replace("seed-password", "weak-password")
                + "tap Banner(Clone); wait 30; tap TopView(Clone)/view/selectButton; wait 30; tap sallyButton; wait 300; tap autoButton; wait 900; "
                + "tap nextButton; wait 200; scene", debugBuild: true);
            Assert.Contains("\"clear_rank\":4", output);
            Assert.DoesNotContain("InvalidOperationException", output);
            Assert.Contains("> scene Quest", output);
            Assert.DoesNotContain(harness.Server.State.FindUser("101101").event_point, a => a.event_id == 902 && a.point >= 300);
        }

        [Fact]
        public void AHotokeQuestBattleGoesThroughTheHotokeQuestPaths()
        {
            using var harness = QuestTests.HarnessHoldingTheHotokeQuestAndThePointEvent();
            var output = harness.Play(QuestTests.ToQuest + "tap QuestTypeSelectTab/chara; wait 30; tap hotokeQuestView(Clone)/view/selectButton; wait 30; tap sallyButton; wait 300; tap autoButton; wait 900; "
                + "dump; tap nextButton; wait 200; scene", debugBuild: true);
            Assert.Contains("RequestHotokequestForward", output);
            Assert.Contains("RequestHotokequestBattle", output);
            // The quest's own hotoke fought it, as the result shows.
            var result = output.Substring(output.LastIndexOf("resultControllerPref(Clone)\n"));
            Assert.Contains("nameText [Text \"釈迦如来\"]", result);
            Assert.Contains("> scene Quest", output);
            Assert.Contains(harness.Server.State.FindUser("100000").quest, a => a.hotoke_id == 1 && a.quest_id == 1 && a.route_num == 1);
            // Its hotoke won standing: both missions (their types 1 and 2) cleared.
            Assert.Contains("\"mission\":[{\"number\":1,\"clear_status\":1},{\"number\":2,\"clear_status\":1}]", output);
        }
    }
}
