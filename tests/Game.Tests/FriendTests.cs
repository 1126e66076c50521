/*
 * Drives the player by scripted taps to the friends screen, then checks both the printed dump and
 * the user records the server stored. One test chains three plays on one harness. The seed user
 * sends a request, the stranger accepts it after a switch of login, and the seed user then sees
 * the result. ToFriends and RequestStranger are command fragments appended after HomeTests.ToHome,
 * so they assume the player is already at home.
 */
using System.IO;
using Xunit;

namespace Game.Tests
{
    public class FriendTests
    {
        const string ToFriends = "tap _centerBottomClose; wait 60; tap _menuButton; wait 30; tap FRIENDS; wait 200; ";
        const string RequestStranger = "tap 3; wait 60; tap _idSearchButton; wait 10; type _idInputField 101701; tap _searchButton; wait 60; tap _requestButton; wait 10; tap _yesButton; wait 60; ";

        // Home as another seeded user, from a fresh data folder.
        static string ToHomeAs(Harness harness, string id, string password)
        {
            // Deleting every file and folder in the data folder drops the earlier play's saved
            // state, so the next play logs in from scratch. The id and password are swapped by
            // plain text replacement in HomeTests.ToHome, so every "100000" and "seed-password" in
            // it changes.
            foreach (var entry in new DirectoryInfo(harness.DataDir).GetFileSystemInfos())
                if (entry is DirectoryInfo folder) folder.Delete(true); else entry.Delete();
            return HomeTests.ToHome.Replace("100000", id).Replace("seed-password", password);
        }

        [Fact]
        public void ARequestIsSeenAsReceivedAndAcceptingMakesBothFriends()
        {
            using var harness = new Harness();
            var sent = harness.Play(HomeTests.ToHome + ToFriends + RequestStranger + "tap 1; wait 60; dump", debugBuild: true);
            // One request is applying out of a limit of 30.
            Assert.Contains("_numApplyingText [Text \"1/30\"]", sent);
            // The sent request is kept on the sender's record, listing the receiver's id.
            Assert.Contains("101701", harness.Server.State.FindUser("100000").friend_request_ids);

            // Tab 2 holds the received request; approving it and then opening tab 0 shows the
            // friend list.
            var accepted = harness.Play(ToHomeAs(harness, "101701", "stranger-password") + ToFriends
                + "tap 2; wait 60; tap _approvalButton; wait 10; tap _yesButton; wait 60; tap 0; wait 60; dump", debugBuild: true);
            // Accepting takes the request out of the pending count and adds it to the friends
            // count.
            Assert.Contains("_numPendingText [Text \"0/30\"]", accepted);
            Assert.Contains("_numFriendText [Text \"1/30\"]", accepted);
            Assert.Contains("_nameText [Text \"種子\"]", accepted);

            var friends = harness.Play(ToHomeAs(harness, "100000", "seed-password") + ToFriends + "dump", debugBuild: true);
            // The seed user shows 2/30, so it already had one friend before accepting.
            Assert.Contains("_numFriendText [Text \"2/30\"]", friends);
            Assert.Contains("_nameText [Text \"行者\"]", friends);
            // Acceptance also clears the request from the sender's record.
            Assert.Empty(harness.Server.State.FindUser("100000").friend_request_ids);
        }

        [Fact]
        public void ARequestPastTheFriendLimitShowsTheLimitAndIsNotKept()
        {
            using var harness = new Harness();
            // With the limit at 1 and one friend already held (2/30 after accepting in the test
            // above), the user is at the limit before sending.
            harness.Server.State.FindUser("100000").home.user.max_friend = 1;
            var output = harness.Play(HomeTests.ToHome + ToFriends + RequestStranger + "dump", debugBuild: true);
            Assert.Contains("friendMaxText", output);
            Assert.Empty(harness.Server.State.FindUser("100000").friend_request_ids);
        }

        [Fact]
        public void ASearchForAnIdThatNoUserHasLeavesTheSearchListEmpty()
        {
            using var harness = new Harness();
            var output = harness.Play(HomeTests.ToHome + ToFriends + "tap 3; wait 60; tap _idSearchButton; wait 10; type _idInputField 999999; tap _searchButton; wait 60; dump", debugBuild: true);
            // The debug build prints the request body, which carries the searched id.
            Assert.Contains("req={\"user_id\":\"999999\"}", output);
            // The tab's suggestions (the user who is not a friend) are gone from the list.
            Assert.DoesNotContain("_nameText [Text \"行者\"]", output);
        }
    }
}
