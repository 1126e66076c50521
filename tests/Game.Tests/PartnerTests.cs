/*
 * Picks the first icon in the partner list as the main partner, goes back to Home, and checks that
 * Home shows it and that the server stored it.
 */
using Xunit;

namespace Game.Tests
{
    public class PartnerTests
    {
        [Fact]
        public void AChosenPartnerIsKeptAndShownOnHome()
        {
            using var harness = new Harness();
            var output = harness.Play(HomeTests.ToHome + "tap _centerBottomClose; wait 60; tap partnerButton; wait 200; tap MainPartnerButton; wait 60; "
                + "tap hotokeSortBase/elmentPref(Clone)/hotokeIconHolder/HotokeIconPrefab(Clone); wait 60; tap HotokeDecisionButton; wait 60; "
                + "tap BackButton; wait 30; tap BackButton; wait 200; scene; dump", debugBuild: true);
            Assert.Contains("> scene Home", output);
            // Searching only after the Home scene line keeps the partner scene's own dump out of
            // the match.
            Assert.Contains("00001_prefab(Clone)", output.Substring(output.IndexOf("> scene Home")));
            // The choice is stored on the server's user, not only on screen.
            Assert.Equal(1, harness.Server.State.FindUser("100000").home.user.partner_id);
        }
    }
}
