/*
 * Boot-scene tests that each run a fresh Harness through a tap script and read its log: a first
 * launch reaches Title, a server in maintenance keeps the client on Boot with its dialog, and a
 * debug build turns down an unknown server name.
 */
using Xunit;

namespace Game.Tests
{
    public class BootTests
    {
        [Fact]
        public void FirstLaunchTapGetsTheServerEnvironmentAndOpensTitle()
        {
            using var harness = new Harness();
            // Run without debugBuild; tapping filterImage is the step expected to leave Boot for
            // Title.
            var output = harness.Play("wait 5; scene; tap filterImage; wait 60; scene");
            Assert.Contains("> scene Boot", output);
            Assert.Contains("> scene Title", output);
        }

        [Fact]
        public void MaintenanceStatusShowsItsDialogAndStaysOnBoot()
        {
            using var harness = new Harness();
            // Set on the server state before Play, so the client's first request already meets the
            // maintenance status.
            harness.Server.State.maintenance = true;
            var output = harness.Play("wait 5; tap bootButton; wait 60; scene; dump", debugBuild: true);
            Assert.Contains("API status=98", output);
            Assert.Contains("現在メンテナンス中です。", output);
            Assert.Contains("> scene Boot", output);
        }

        [Fact]
        public void DebugBuildRefusesAServerNameThatIsNoServer()
        {
            using var harness = new Harness();
            var output = harness.Play("wait 5; type serverEnvironmentInputField nosuch; tap setServerEnvironemntButton; wait 30; scene", debugBuild: true);
            Assert.Contains("invalid server name:nosuch", output);
            Assert.Contains("> scene Boot", output);
            Assert.DoesNotContain("> scene Title", output);
        }
    }
}
