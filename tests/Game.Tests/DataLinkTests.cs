/*
 * Tests the data link that carries an account to another data folder. A password set on Home is
 * stored on the server; after the folder is emptied, the title's link input with user 101800 and
 * that password logs the account back in. A wrong password gets an authentication error and no
 * confirm popup.
 */
using System.IO;
using Xunit;

namespace Game.Tests
{
    public class DataLinkTests
    {
        // From the title of a fresh data folder: the data link's input, the user id and a link password.
        static string TakeOver(string password) => "wait 5; tap bootButton; wait 60; tap linkageButton; wait 30; tap datalinkButton; wait 10; "
            + "tap datalinkDescriptionPopupPrefab(Clone)/inputButton; wait 10; type inputIDPopupPrefab(Clone)/id 101800; "
            + "type inputIDPopupPrefab(Clone)/password " + password + "; tap inputIDPopupPrefab(Clone)/okButton; wait 60; dump; ";

        [Fact]
        public void ALinkPasswordSetOnHomeTakesTheAccountOverFromAFreshDataFolder()
        {
            using var harness = new Harness();
            harness.Play(MissionTests.ToHome + "tap _menuButton; wait 30; tap LINKAGE; wait 30; tap datalinkButton; wait 10; "
                + "tap datalinkDescriptionPopupPrefab(Clone)/outputButton; wait 10; type password1 link-secret; type password2 link-secret; "
                + "tap outputPasswordPopupPrefab(Clone)/outputButton; wait 60", debugBuild: true);
            Assert.Equal("link-secret", harness.Server.State.FindUser("101800").datalink_password);

            // Recreating DataDir empty starts the second Play from a fresh data folder, as
            // TakeOver expects.
            Directory.Delete(harness.DataDir, true);
            Directory.CreateDirectory(harness.DataDir);
            var output = harness.Play(TakeOver("link-secret") + "tap inputConfirmPopupPrefab(Clone)/okButton; wait 60; "
                + "tap inputConfirmPopupPrefab(Clone)/closeSquareButton; wait 120; tap homeButton; wait 300; tap AgreeButton; wait 300; tap confirmButton; wait 300; scene; dump", debugBuild: true);
            Assert.Matches(@"playerName \[Text ""行者""\]\s+level \[Text ""12""\]", output);
            Assert.Contains("Login ok. user_id=101800", output);
            Assert.Contains("> scene Home", output);
            Assert.Contains("textUserName [Text \"行者\"]", output);
        }

        [Fact]
        public void AWrongLinkPasswordIsRefused()
        {
            using var harness = new Harness();
            // Set straight on the server record, so this test does not go through Home's output
            // popup.
            harness.Server.State.FindUser("101800").datalink_password = "link-secret";
            var output = harness.Play(TakeOver("wrong-secret"), debugBuild: true);
            Assert.Contains("API status=9", output);
            Assert.Contains("messageText [Text \"ユーザーの認証に失敗しました。\\nしばらくしてからアクセスしてみてください。\"]", output);
            Assert.DoesNotContain("inputConfirmPopupPrefab(Clone)", output);
        }
    }
}
