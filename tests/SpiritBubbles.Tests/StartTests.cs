/*
 * Drives the game's startup through the Play helper and checks the screen text and the captured
 * log. Play points the game at a save folder of its own and runs typed commands. The tests cover a
 * first start, a restart that reloads saved progress, recovery from a corrupted progress file, a
 * config that forces an update screen, and how exceptions thrown during a frame are handled.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace SpiritBubbles.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartReachesTheCityMapWithLevelOneOpenAndFullLives()
        {
            using (var play = new Play()) {
                // Waiting five seconds lets startup finish loading the city map before the screen
                // is read.
                string screen = play.Do("wait 5");

                Assert.Contains("scenes: City ResourceBar", screen);
                Assert.Contains("Node 001-001-001/button [button]", screen);
                // A newly created inventory shows 5 on the lives counter in the resource bar.
                Assert.Contains("ResourceBarRoot/buyLivesButton/amountLabel \"5\"", screen);
                Assert.Contains("Creating new UserInventory", play.Log.ToString());
                Assert.DoesNotContain("[exception]", play.Log.ToString());
            }
        }

        [Fact]
        public void SecondStartFindsTheSavedProgressAndACorruptSaveFallsBackToTheBackup()
        {
            // The same folder is passed to all three starts, so the second and third read what the
            // first one saved; their order matters.
            string folder;
            using (var first = new Play()) {
                first.Do("wait 5");
                folder = first.SaveFolder;
            }
            using (var second = new Play(folder)) {
                Assert.Contains("Node 001-001-001/button [button]", second.Do("wait 5"));
                Assert.DoesNotContain("Creating new", second.Log.ToString());
            }
            // Overwriting the progress file with unparseable text makes loading fall back to the
            // backup, and level one must still be open.
            File.WriteAllText(Path.Combine(folder, "user_progress"), "garbage");
            using (var third = new Play(folder)) {
                Assert.Contains("Node 001-001-001/button [button]", third.Do("wait 5"));
                Assert.Contains("Using PlayerPrefs backup for progress", third.Log.ToString());
                Assert.DoesNotContain("[exception]", third.Log.ToString());
            }
        }

        [Fact]
        public void AConfigThatForcesAnUpdateShowsTheForceUpdateScreenInsteadOfTheCity()
        {
            string folder = Path.Combine(Path.GetTempPath(), "sb-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "Configs"));
            string general = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "Configs", "general.json"));
            // The replacement only happens if the bundled config contains this exact text with no
            // spaces; otherwise the copy is unchanged and the test fails.
            File.WriteAllText(Path.Combine(folder, "Configs", "general.json"), general.Replace("\"forceUpdateTo\":\"1.0.0\"", "\"forceUpdateTo\":\"9.0.0\""));
            using (var play = new Play(folder)) {
                string screen = play.Do("wait 5");

                Assert.Contains("scenes: ForceUpdate", screen);
                Assert.Contains("ForceUpdateRoot/updateButton [button]", screen);
                Assert.DoesNotContain("CityContextBootstrap", screen);
                play.Do("tap updateButton");
                Assert.Contains("[log] Application.OpenURL market://details?id=net.examplegames.berrybandits", play.Log.ToString());
            }
        }

        /// <summary>
        /// Lets a test throw a chosen exception from inside the game loop on the next frame.
        /// </summary>
        class Thrower : MonoBehaviour
        {
            public Exception exception;

            void Update()
            {
                Exception thrown = exception;
                // The field is cleared before throwing so the exception is thrown once and not
                // again on every later frame.
                exception = null;
                if (thrown != null) {
                    throw thrown;
                }
            }
        }

        [Fact]
        public void AWhitelistedExceptionOnlyLeavesABreadcrumbAnotherShowsTheErrorOverlayWhoseDismissRestartsTheGame()
        {
            using (var play = new Play()) {
                play.Do("wait 5");
                var thrower = new GameObject("thrower").AddComponent<Thrower>();

                thrower.exception = new Alsanor.Services.Core.Exceptions.SbsNetworkingRequestFailedException("offline");
                // This networking exception is expected to be logged as a breadcrumb only, with no
                // overlay shown.
                Assert.DoesNotContain("ErrorOverlay", play.Do("frames 5"));
                Assert.Contains("ERR(white) : SbsNetworkingRequestFailedException", play.Log.ToString());

                thrower.exception = new InvalidOperationException("broken");
                Assert.Contains("ErrorOverlay/dismissButton [button]", play.Do("frames 5"));

                string screen = play.Do("tap dismissButton\nwait 8");
                Assert.Contains("ApplicationController::Reset", play.Log.ToString());
                Assert.Contains("Node 001-001-001/button [button]", screen);
                // After the reset, exactly one application bootstrap line must remain, so the
                // restart did not leave a second root.
                Assert.Single(Array.FindAll(screen.Split('\n'), line => line == "ApplicationContextBootstrap"));
                Assert.DoesNotContain("Audio not found", play.Log.ToString());
            }
        }
    }
}
