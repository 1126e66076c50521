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
