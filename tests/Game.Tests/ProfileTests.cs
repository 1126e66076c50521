/*
 * Edits the seed user's name and wears a title on the profile scene, checking the screen and the
 * server's stored user. A new name must show in both the header and the profile, while an empty
 * one is refused. Closing a cleared title mission grants its reward and lets its title be worn.
 */
using Xunit;

namespace Game.Tests
{
    public class ProfileTests
    {
        /// <summary>
        /// Closes the login bonus and opens Profile from the header menu.
        /// </summary>
        const string ToProfile = "tap _centerBottomClose; wait 60; tap _menuButton; wait 30; tap PROFILE; wait 200; ";

        [Fact]
        public void ANameChangeIsKeptAndAnEmptyNameIsRefused()
        {
            using var harness = new Harness();
            // The second edit types nothing after the field name, so it submits an empty name.
            var output = harness.Play(HomeTests.ToHome + ToProfile + "tap editNameButton; wait 10; type inputField 新しい名; tap confrimButton; wait 60; dump; "
                + "tap closeButton; wait 10; tap editNameButton; wait 10; type inputField ; tap confrimButton; wait 60; dump", debugBuild: true);
            Assert.Contains("textUserName [Text \"新しい名\"]", output);
            Assert.Contains("playerName [Text \"新しい名\"]", output);
            // The empty name gets this refusal message.
            Assert.Contains("messageText [Text \"名前に使用できない文言が含まれています。\"]", output);
            // The refused edit leaves the first new name stored.
            Assert.Equal("新しい名", harness.Server.State.FindUser("100000").home.user.name);
        }

        [Fact]
        public void ClosingAClearedTitleMissionGivesItsRewardAndItsTitleCanBeWorn()
        {
            using var harness = new Harness();
            // Tab 3 lists the title missions. The first row is opened and claimed, then the first
            // title row is set as the main title.
            var output = harness.Play(HomeTests.ToHome + ToProfile + "tap tab3; wait 60; tap elmentPref(Clone); wait 30; tap rewardButton; wait 60; tap closeButton; wait 30; "
                + "tap titleElementList/elmentPref(Clone); wait 30; tap mainTitleButton; wait 60; dump", debugBuild: true);
            Assert.Contains("titleNameText2 [Text \"称号「縁結び」を\"]", output);
            var user = harness.Server.State.FindUser("100000");
            // Status 3 is the closed state, the same value MissionTests expects for a claimed
            // mission.
            Assert.Equal(3, user.mission.Find(a => a.mission_id == 101700).status);
            Assert.Equal(300, user.currency.Find(a => a.currency_id == 1).quantity);
            // The worn title is stored in the first title slot.
            Assert.Equal(1700, user.home.user.title_id1);
        }
    }
}
