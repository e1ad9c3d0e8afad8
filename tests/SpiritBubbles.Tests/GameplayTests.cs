using System.Linq;
using alsanor.spiritbubbles;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay;
using alsanor.spiritbubbles.gameplay.config;
using UnityEngine;
using Xunit;

namespace SpiritBubbles.Tests
{
    /// <summary>Level 1 (data/AssetBundles/01_sf__lvl_l01) played from the city: 19 bubbles in rows 15-17, blue and yellow
    /// loaded first; a straight shot (5.5, 13.4) meets the blues at (4,15) (5,15), a shot at (7.5, 13.4) the yellows under the
    /// right golden hinge, one at (3.5, 13.4) the pinks under the left one.</summary>
    public class GameplayTests
    {
        const string START = "wait 5\ntap continueButton\nwait 1\ntap Node 001-001-001/button\nwait 2\ntap playButton\nwait 8\ntap continueButton\nwait 3";
        const string BLUE = "shoot 5.5 13.4\nwait 3", YELLOW = "shoot 7.5 13.4\nwait 3", PINK = "shoot 3.5 13.4\nwait 3";

        static GameplayContextBootstrap Bootstrap => Object.FindObjectOfType<GameplayContextBootstrap>();
        static T Get<T>() => Bootstrap.context.injectionBinder.GetInstance<T>();
        static BubbleData[] Bubbles(BubbleState state) => Get<LevelModel>().gridNodeList.Select(n => n.BubbleData).Where(b => b != null && b.state == state).ToArray();
        static BubbleData At(int x, int y) => Bubbles(BubbleState.Grid).FirstOrDefault(b => Bootstrap.bubblesEngine.hexGrid.ToGridPosition(Bootstrap.bubblesEngine.GetBubblePosition(b)).Equals(new IntVector2(x, y)));

        [Fact]
        public void TheLevelIsBuiltFromItsConfigWithTheCannonLoadedAndTheObjectiveShown()
        {
            using (var play = new Play()) {
                string screen = play.Do(START);

                Assert.Equal(19, Bubbles(BubbleState.Grid).Length);
                Assert.Equal(BubbleColor.Pink, At(3, 15).color);
                Assert.Equal(HingeType.Golden, At(3, 15).hinge.hingeType);
                Assert.Equal(HingeType.Normal, At(2, 17).hinge.hingeType);
                Assert.Null(At(4, 15).hinge);
                Assert.Equal(new Vector3(5.5f, 14.29f), Bootstrap.bubblesEngine.GetBubblePosition(At(5, 16)), new Vec(0.01f));
                Assert.True(At(5, 16).GridNodeData.isOnScreen);
                Assert.Equal(new[] { BubbleColor.Blue, BubbleColor.Yellow }, Get<CannonModel>().queue.Select(b => b.color));
                Assert.Equal(2, Bootstrap.cannonEngine.GetComponentsInChildren<CannonBubbleBehaviour>().Length);
                Assert.Contains("cannonEngine/shotsLeftText \"28\"", screen);
                Assert.Contains("objectiveProgressView/progressLabel \"0/2\"", screen);
                Assert.DoesNotContain("[exception]", play.Log.ToString());
            }
        }

        [Fact]
        public void AShotTurnsTheCannonFliesSnapsAndPopsItsColourScoringAndDroppingWhatNoHingeHolds()
        {
            using (var play = new Play()) {
                play.Do(START + "\ntouch 4 -2.5\nrelease 4 -2.5\nwait 1");
                Assert.Equal(new[] { BubbleColor.Yellow, BubbleColor.Blue }, Get<CannonModel>().queue.Select(b => b.color));
                play.Do("touch 4 -2.5\nrelease 4 -2.5\nwait 1\ntouch 7.5 13.4\nframes 20");
                Assert.InRange(Bootstrap.cannonEngine.cannonBody.eulerAngles.z, 350f, 355f);

                string screen = play.Do("touch 5.5 13.4\nframes 10\nrelease 5.5 13.4\nwait 3");

                Assert.Null(At(4, 15));
                Assert.Null(At(6, 16));
                Assert.Equal(15, Bubbles(BubbleState.Grid).Length);
                Assert.Equal(50, Get<ScoreModel>().score);
                Assert.Contains("cannonEngine/shotsLeftText \"27\"", screen);
                Assert.Contains("topView/scoreLabel \"50\"", screen);

                screen = play.Do(YELLOW);
                Assert.Null(At(6, 15));
                Assert.Equal(1, Get<ScoreModel>().ComboIndex);
                Assert.Contains("objectiveProgressView/progressLabel \"1/2\"", screen);

                play.Do(PINK);
                Assert.Equal(2, Get<ObjectivesModel>().progress);
                Assert.DoesNotContain("[exception]", play.Log.ToString());
            }
        }

        [Fact]
        public void FreeingBothGoldenHingesWinsWithFireworksResultsRewardsAndTheNextLevelInTheCity()
        {
            using (var play = new Play()) {
                play.Do(START + "\n" + BLUE + "\n" + YELLOW + "\n" + PINK);
                Assert.Contains("scenes: Gameplay GameplayUI", play.Do("wait 2"));
                Assert.Contains("CeremonialYouWonRoot", play.Game.Screen());
                Assert.NotEmpty(Bubbles(BubbleState.Falling).Where(b => b.isFireworkBubble));

                string screen = play.Do("wait 30");
                Assert.Contains("GameplayResultsRoot/titlePanel/titleLabel \"Level 1\"", screen);
                Assert.Contains("rewardsPanelOnlyBuildersCoinsAndDailyItem/coinsLabel \"20\"", screen);
                Assert.Contains("GameplayResultsRoot/quitButton [button]", screen);

                screen = play.Do("tap quitButton\nwait 8");
                Assert.Contains("Leave Gameplay: GoToCity", play.Log.ToString());
                Assert.Contains("scenes: City", screen);
                Assert.Contains("buyCoinsButton/coinsLabel \"20\"", screen);
                Assert.Contains("HandleLevelSelected 001-001-002", play.Log.ToString());
                Assert.DoesNotContain("[exception]", play.Log.ToString());
            }
        }

        [Fact]
        public void OutOfShotsOffersExtraShotsForCoinsAndRefusingLosesTheLevel()
        {
            using (var play = new Play()) {
                play.Do(START);
                Get<CannonModel>().shotsLeft = 2; // the two loaded bubbles: then out of shots as after 28
                ((UserInventory)Get<UserDataModel>().GetInventory()).coins = 150;

                string screen = play.Do("shoot 3 13\nwait 8\nshoot 3 13\nwait 8");
                Assert.Contains("GameplayOutOfShotsRoot", screen);
                Assert.Contains("extraShotsPanel/package1/coinsElement/label \"100\"", screen);

                screen = play.Do("tap package1/button\nwait 3");
                Assert.Equal(50, Get<UserDataModel>().GetInventory().GetCoins());
                Assert.True(Get<CannonModel>().shotsLeft > 0);
                Assert.DoesNotContain("GameplayExtraShotsDialogRoot/", screen);

                play.Do(string.Concat(Enumerable.Repeat("shoot 3 13\nwait 8\n", Get<CannonModel>().shotsLeft)));
                screen = play.Do("tap cancelButton\nwait 4");
                Assert.Contains("Show Modal: GameplayLostDialogRoot", play.Log.ToString());
                Assert.Contains("GameplayLostDialog", screen);
            }
        }

        [Fact]
        public void ThePauseButtonAndTheBackButtonPauseAndThePauseDialogContinuesRestartsWithALifeOrQuits()
        {
            using (var play = new Play()) {
                string screen = play.Do(START + "\ntap pauseButton\nwait 2");
                Assert.Contains("GameplayPauseDialogRoot/pausePanel/objectiveText \"Free the hinges 2\"", screen);
                Assert.DoesNotContain("GameplayPauseDialogRoot/", play.Do("tap continueButton\nwait 2"));
                Assert.Contains("GameplayPauseDialogRoot/pausePanel/restartButton [button]", play.Do("back\nwait 2"));

                play.Do("tap restartButton\nwait 10\ntap continueButton\nwait 3");
                Assert.Contains("Leave Gameplay: Restart", play.Log.ToString());
                Assert.Equal(28, Get<CannonModel>().shotsLeft);

                screen = play.Do("tap pauseButton\nwait 2\ntap quitButton\nwait 8");
                Assert.Contains("scenes: City", screen);
                Assert.Contains("buyLivesButton/amountLabel \"3\"", screen);
            }
        }

        [Fact]
        public void BoostProbe()
        {
            using (var play = new Play()) {
                play.Do("wait 5\ntap continueButton\nwait 1");
                var user = ((strange.extensions.context.impl.CrossContext)strange.extensions.context.impl.Context.firstContext).injectionBinder.GetInstance<UserDataModel>();
                foreach (string feature in new[] { UnlockableFeatures.REMOVE_HINGE_BOOST, UnlockableFeatures.FIREBALL_BOOST, UnlockableFeatures.BOMB_RUSH_BOOST }) {
                    user.progress.UnlockFeature(feature);
                }
                var inventory = (UserInventory)user.GetInventory();
                inventory.removeHingeBoostAmount = inventory.fireballBoostAmount = 1;
                play.Do("tap Node 001-001-001/button\nwait 2\ntap playButton\nwait 8\ntap continueButton\nwait 3");
                string s1 = play.Do(System.Environment.GetEnvironmentVariable("GP9_CMDS") ?? "tap removeHingeButton/button\nwait 1\nshoot 3 15.2\nwait 2");
                System.IO.File.WriteAllText("/tmp/gp9/boost.txt", $"rh {inventory.removeHingeBoostAmount} fb {inventory.fireballBoostAmount} br {inventory.bombRushBoostAmount} hinges {Get<LevelModel>().gridNodeList.Count(n => n.BubbleData?.hinge != null)} grid {Bubbles(BubbleState.Grid).Length} shots {Get<CannonModel>().shotsLeft}\n" + play.Log + s1);
            }
        }

        sealed class Vec : System.Collections.Generic.IEqualityComparer<Vector3>
        {
            readonly float _tolerance;
            public Vec(float tolerance) { _tolerance = tolerance; }
            public bool Equals(Vector3 a, Vector3 b) => Vector3.Distance(a, b) <= _tolerance;
            public int GetHashCode(Vector3 v) => 0;
        }
    }
}
