/*
 * Opens the contact confirmation from Home's header menu, cancels it, then uses the menu's
 * title-back entry and expects the Boot scene.
 */
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        [Fact]
        public void ContactOpensItsConfirmationAndTitleBackGoesToBoot()
        {
            using var harness = new Harness();
            var output = harness.Play(MissionTests.ToHome + "tap _menuButton; wait 30; tap CONTACT; wait 30; dump; tap ContactConfirmPopup(Clone)/cancelButton; wait 5; dump; "
                + "tap _menuButton; wait 30; tap TITLE_BACK; wait 300; scene", debugBuild: true);
            // The popup must hold both buttons, confirm before cancel.
            Assert.Matches(@"ContactConfirmPopup\(Clone\)\s+confirmButton \[Button\]\s+cancelButton \[Button\]", output);
            // A single match across both dumps shows that cancelling removed the popup before the
            // second dump.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, @"ContactConfirmPopup\(Clone\)\n"));
            Assert.Contains("> scene Boot", output);
        }
    }
}
