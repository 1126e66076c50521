/*
 * Login tests of the title screen: the seeded user with its password, a new user made from an
 * empty id, and a wrong password followed by the right one. Each script starts with ToTitle, and a
 * closing scene command writes "> scene" and the scene reached.
 */
using Xunit;

namespace Game.Tests
{
    public class TitleTests
    {
        const string ToTitle = "wait 5; tap bootButton; wait 60; ";

        [Fact]
        public void SeedUserLogsInReadsMasterDataAndEntersHome()
        {
            using var harness = new Harness();
            var output = harness.Play(ToTitle + "type inputLoginUserID 100000; type inputLoginUserPass seed-password; tap homeButton; wait 300; tap AgreeButton; wait 300; tap confirmButton; wait 300; scene", debugBuild: true);
            Assert.Contains("Login ok. user_id=100000", output);
            // The store is set up from the downloaded master data's products.
            Assert.Contains("Iap.OnInitialized", output);
            Assert.Contains("> scene Home", output);
        }

        [Fact]
        public void NewUserLandsInTutorial()
        {
            using var harness = new Harness();
            // Nothing is typed, so the login makes a user, expected here as 100001.
            var output = harness.Play(ToTitle + "tap homeButton; wait 300; tap AgreeButton; wait 300; tap confirmButton; wait 300; scene", debugBuild: true);
            Assert.Contains("Login ok. user_id=100001", output);
            Assert.Contains("> scene Tutorial", output);
        }

        [Fact]
        public void WrongPasswordShowsLoginFailedAndStaysOnTitle()
        {
            using var harness = new Harness();
            var output = harness.Play(ToTitle + "type inputLoginUserID 100000; type inputLoginUserPass wrong; tap homeButton; wait 300; scene; dump", debugBuild: true);
            Assert.Contains("messageText [Text \"ログインに失敗しました。\"]", output);
            Assert.Contains("> scene Title", output);
            // A failed login never goes on to the first Home request.
            Assert.DoesNotContain("RequestHomeFirst", output);
        }

        [Fact]
        public void AfterAWrongPasswordTheRightOneReachesHome()
        {
            using var harness = new Harness();
            // The confirm tap closes the failure dialog; the id is still typed, so only the
            // password is typed again.
            var output = harness.Play(ToTitle + "type inputLoginUserID 100000; type inputLoginUserPass wrong; tap homeButton; wait 300; tap confirmButton; wait 30; "
                + "type inputLoginUserPass seed-password; tap homeButton; wait 300; tap AgreeButton; wait 300; tap confirmButton; wait 300; scene", debugBuild: true);
            Assert.Contains("ログインに失敗しました。", output);
            Assert.Contains("Login ok. user_id=100000", output);
            Assert.Contains("> scene Home", output);
        }
    }
}
