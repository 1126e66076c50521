/*
 * Checks the option popup reached from Home's header menu. Settings made in one run must still
 * show after a restart on the same data folder, and the default buttons must reset them.
 * Download-all must report completion on its first run and say the data is current on its second.
 */
using Xunit;

namespace Game.Tests
{
    public class OptionTests
    {
        /// <summary>
        /// Header menu, then its option entry; each test appends its own taps after this.
        /// </summary>
        const string OpenOption = "tap _menuButton; wait 30; tap OPTION; wait 30; ";

        [Fact]
        public void TheSettingsAreKeptAcrossARestartAndTheDefaultButtonPutsThemBack()
        {
            using var harness = new Harness();
            // Sets the BGM slider to 0.8, switches from standard to fast mode and turns notices
            // off before closing.
            harness.Play(MissionTests.ToHome + OpenOption
                + "type volumeSlide_BGM/slider 0.8; tap standardModeButton; tap fastModeButton; tap noticeButton/button; tap closeButton; wait 10", debugBuild: true);
            // The same data folder: the saved login goes to Home.
            var output = harness.Play("wait 5; tap bootButton; wait 60; tap homeButton; wait 600; tap _centerBottomClose; wait 30; " + OpenOption
                + "dump; tap defaultButtonPraf(Clone); tap defaultButton(Clone); wait 5; dump", debugBuild: true);
            // The lazy match ties the first volume value after the BGM slider to 80, which is 0.8
            // shown as a percentage. Fast mode is on and notices show their off image.
            Assert.Matches(@"volumeSlide_BGM[\s\S]*?volumeValue \[Text ""80""\][\s\S]*fastModeButton \[Toggle on\][\s\S]*noticeButton\s+button \[Button\]\s+offToggleImage", output);
            // Slicing from the last option popup checks only the dump taken after both default
            // buttons: 50 and notices on.
            Assert.Matches(@"volumeSlide_BGM[\s\S]*?volumeValue \[Text ""50""\][\s\S]*noticeButton\s+button \[Button\]\s+onToggleImage\s", output[output.LastIndexOf("optionPopupPref(Clone)")..]);
        }

        [Fact]
        public void DownloadAllFetchesEveryBundleOfTheList()
        {
            using var harness = new Harness();
            // The second download-all runs after the first has fetched everything.
            var output = harness.Play(MissionTests.ToHome + OpenOption + "tap downloadAllButton; wait 30; tap yesButton; wait 900; tap downloadAllButton; wait 30", debugBuild: true);
            Assert.Contains("CommonDialog: データの一括ダウンロードが完了しました。", output);
            Assert.Contains("CommonDialog: データは最新の状態です。", output);
        }
    }
}
