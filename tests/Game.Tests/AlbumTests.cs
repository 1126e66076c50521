using System.Linq;
using CalbeTia;
using Xunit;

namespace Game.Tests
{
    public class AlbumTests
    {
        // From Home, its login bonus closed, through the header's menu to the Album.
        const string ToMenu = HomeTests.ToHome + "tap _centerBottomClose; wait 60; tap _menuButton; wait 30; ";

        [Fact]
        public void AMemoirPlaysItsScenarioToTheEndAndTheLogHoldsItsLines()
        {
            using var harness = new Harness();
            var output = harness.Play(ToMenu + "tap STORY; wait 300; tap mainMemoirListViewController/listView/iconHolder/iconPref(Clone); wait 30; "
                + "tap mainStoryMemoirListViewController/listView/iconHolder/iconPref(Clone); wait 120; "
                + "tap TapScreen; wait 60; tap TapScreen; wait 60; tap TapScreen; wait 60; tap logButton; wait 30; dump; "
                + "tap closeButton; wait 30; tap TapScreen; wait 90; tap TapScreen; wait 90; tap TapScreen; wait 120; dump", debugBuild: true);
            var log = output.Substring(output.IndexOf("advLogView(Clone)"));
            Assert.Contains("NameText [Text \"釈迦如来\"]", log);
            foreach (var line in new[] { "目が覚めましたか。", "ここは仏たちの集う寺。\\nあなたを待っていました。", "共に参りましょう。" })
                Assert.Contains("Message [Text \"" + line + "\"]", log);
            // The line that the scenario jumps over is never read.
            Assert.DoesNotContain("この行は読まれません", output);
            Assert.Contains("Scenario Play Complete", output);
            // At its end the player is gone and the album's memoirs are back.
            var end = output.Substring(output.LastIndexOf("FallbackResource"));
            Assert.DoesNotContain("advPrefab(Clone)", end);
            Assert.Contains("TitleText [Text \"序章 目覚め\"]", end);
        }

        [Fact]
        public void AMemoirSkippedAfterItsDialogWasOpenedTwiceEndsOnce()
        {
            using var harness = new Harness();
            // The skip dialog opened and closed with no, then opened again and confirmed.
            var output = harness.Play(ToMenu + "tap STORY; wait 300; tap mainMemoirListViewController/listView/iconHolder/iconPref(Clone); wait 30; "
                + "tap mainStoryMemoirListViewController/listView/iconHolder/iconPref(Clone); wait 120; tap TapScreen; wait 60; "
                + "tap skipButton; wait 30; tap NoButton; wait 30; tap skipButton; wait 30; tap YesButton; wait 300; dump", debugBuild: true);
            Assert.Single(output.Split("Scenario Play Complete").Skip(1));
            var end = output.Substring(output.LastIndexOf("FallbackResource"));
            Assert.DoesNotContain("advPrefab(Clone)", end);
            Assert.Contains("TitleText [Text \"序章 目覚め\"]", end);
        }

        [Fact]
        public void TheAlbumListsWhatTheUserHoldsAndHasMet()
        {
            using var harness = new Harness();
            var output = harness.Play(ToMenu + "tap TREASURE; wait 300; dump; "
                + "tap hotokeListView/sortButton/changeOrderByBtn; wait 30; tap hotokeListView/iconHolder/iconPref(Clone); wait 120; dump", debugBuild: true);
            var album = output.Substring(output.IndexOf("AlbumController\n"));
            // The character tab: the seed user's hotoke; 不動明王, met once but no longer held, shows as empty.
            foreach (var name in new[] { "釈迦如来", "文殊菩薩", "普賢菩薩", "帝釈天" }) Assert.Contains("Name [Text \"" + name + "\"]", album);
            Assert.DoesNotContain("不動明王", album);
            Assert.Contains("numText [Text \"4/8\"]", album);
            // The enemies met, the memoirs by their masters.
            Assert.Contains("Name [Text \"天邪鬼\"]", album);
            Assert.DoesNotContain("鵺", album);
            foreach (var title in new[] { "TitleText [Text \"第一戦場 迷いの森\"]", "TitleText [Text \"花祭りの記憶\"]", "titleText [Text \"釈迦と文殊の問答\"]" })
                Assert.Contains(title, album);
            // Sorted the other way the partner comes first: its detail opens and says its joining line (voice 35, 07301).
            var detail = output.Substring(output.IndexOf("HotokeAlbumView(Clone)"));
            Assert.Contains("Name [Text \"帝釈天\"]", detail);
            Assert.Contains("Play:id=100357301", output);
        }

        [Fact]
        public void AHotokesDetailListsItsRelatedEquips()
        {
            using var harness = new Harness();
            // In the list's first order 釈迦如来 comes first; of its two related equips one is held.
            var output = harness.Play(ToMenu + "tap TREASURE; wait 300; tap hotokeListView/iconHolder/iconPref(Clone); wait 120; dump", debugBuild: true);
            Assert.DoesNotContain("NullReferenceException", output);
            var detail = output.Substring(output.IndexOf("HotokeAlbumView(Clone)"));
            Assert.Contains("Name [Text \"釈迦如来\"]", detail);
            Assert.Matches(@"relatedEquipViewController\n[\s\S]*?numText \[Text ""1/2""\]", detail);
        }

        [Fact]
        public void AWonBattleAddsTheEnemiesAndTheStoryMetToTheAlbum()
        {
            using var harness = new Harness();
            // 101100 wins the first quest on its last route (the medium boss 鵺 and its story, the boss 大蛇), then the album.
            var output = harness.Play(BattleTests.ToDetail("101100", "battle-password") + BattleTests.Win + "tap _menuButton; wait 30; tap TREASURE; wait 300; dump", debugBuild: true);
            var enemies = output.Substring(output.LastIndexOf("enemyListView\n"));
            Assert.Contains("Name [Text \"鵺\"]", enemies);
            Assert.Contains("Name [Text \"大蛇\"]", enemies);
            Assert.Contains("numText [Text \"2/6\"]", enemies);
            var album = harness.Server.State.FindUser("101100").album;
            Assert.Equal(new[] { "1102", "1103" }, album.enemy.Select(a => a.image_id));
            Assert.Equal(new[] { 1100 }, album.scene.Select(a => a.scene_id));
        }

        [Fact]
        public void ABirthdayTodayShowsTheBirthdayStoryOnReachingHome()
        {
            using var harness = new Harness();
            harness.Server.State.FindUser("101000").home.user.game_birthday = Date.FromUnixTime(GameServer.Server.Now).ToString("MM-dd");
            var output = harness.Play("wait 5; tap bootButton; wait 60; type inputLoginUserID 101000; type inputLoginUserPass birthday-password; "
                + "tap homeButton; wait 300; tap AgreeButton; wait 300; tap confirmButton; wait 300; dump; tap tapScreen; wait 60; tap tapScreen; wait 90; dump", debugBuild: true);
            Assert.Contains("birtdaySerif(Clone)", output);
            Assert.Contains("talkText [Text \"お誕生日おめでとうございます。\"]", output);
            // Its last line read, the story closes and the login popups go on.
            var after = output.Substring(output.LastIndexOf("FallbackResource"));
            Assert.DoesNotContain("birtdaySerif(Clone)", after);
            Assert.Contains("LoginBonusPanel(Clone)", after);
        }
    }
}
