/*
 * Drives the game through scripted Play sessions and checks the live models and the returned
 * screen text, and separately unit-tests the hex grid, flood fills, scoring, cannon input, random
 * picks, the cannon colour rule and the cannon queue. Scripts are newline-separated commands such
 * as tap, shoot, touch, release, wait and frames, and Play.Do returns a text dump of the screen
 * whose lines read path "text" or path [button]. The static helpers find the gameplay bootstrap
 * anew on each call and resolve models from its injection binder, so they read the same instances
 * the game mutates.
 */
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
        /// <summary>
        /// CITY dismisses the city's opening screen and PLAY opens level 1 from the map and starts
        /// it; START joins them with a newline so they run as one script.
        /// </summary>
        const string CITY = "wait 5\ntap continueButton\nwait 1", PLAY = "tap Node 001-001-001/button\nwait 2\ntap playButton\nwait 8\ntap continueButton\nwait 3";
        const string START = CITY + "\n" + PLAY;
        /// <summary>
        /// Each shot is followed by a wait so flight, popping and dropping settle before the next
        /// command or assert.
        /// </summary>
        const string BLUE = "shoot 5.5 13.4\nwait 3", YELLOW = "shoot 7.5 13.4\nwait 3", PINK = "shoot 3.5 13.4\nwait 3";

        /// <summary>
        /// Looked up on every access rather than cached, so after a restart it finds the bootstrap
        /// of the current scene.
        /// </summary>
        static GameplayContextBootstrap Bootstrap => Object.FindObjectOfType<GameplayContextBootstrap>();
        static T Get<T>() => Bootstrap.context.injectionBinder.GetInstance<T>();
        /// <summary>
        /// Nodes without a bubble are skipped, so only existing bubbles in the given state are
        /// counted.
        /// </summary>
        static BubbleData[] Bubbles(BubbleState state) => Get<LevelModel>().gridNodeList.Select(n => n.BubbleData).Where(b => b != null && b.state == state).ToArray();
        /// <summary>
        /// Converts each grid bubble's world position back to a cell and returns the first match,
        /// or null when the cell is empty; tests use null to assert a bubble was popped.
        /// </summary>
        static BubbleData At(int x, int y) => Bubbles(BubbleState.Grid).FirstOrDefault(b => Bootstrap.bubblesEngine.hexGrid.ToGridPosition(Bootstrap.bubblesEngine.GetBubblePosition(b)).Equals(new IntVector2(x, y)));

        [Fact]
        public void TheLevelIsBuiltFromItsConfigWithTheCannonLoadedAndTheObjectiveShown()
        {
            // The using block disposes the Play session even when an assert throws.
            using (var play = new Play()) {
                string screen = play.Do(START);

                Assert.Equal(19, Bubbles(BubbleState.Grid).Length);
                Assert.Equal(BubbleColor.Pink, At(3, 15).color);
                Assert.Equal(HingeType.Golden, At(3, 15).hinge.hingeType);
                Assert.Equal(HingeType.Normal, At(2, 17).hinge.hingeType);
                Assert.Null(At(4, 15).hinge);
                // Positions are floats, so the Vec comparer accepts up to 0.01 of distance.
                Assert.Equal(new Vector3(5.5f, 14.29f), Bootstrap.bubblesEngine.GetBubblePosition(At(5, 16)), new Vec(0.01f));
                Assert.True(At(5, 16).GridNodeData.isOnScreen);
                // The queue lists the loaded bubble first and the next one after it.
                Assert.Equal(new[] { BubbleColor.Blue, BubbleColor.Yellow }, Get<CannonModel>().queue.Select(b => b.color));
                Assert.Equal(2, Bootstrap.cannonEngine.GetComponentsInChildren<CannonBubbleBehaviour>().Length);
                Assert.Contains("cannonEngine/shotsLeftText \"28\"", screen);
                Assert.Contains("objectiveProgressView/progressLabel \"0/2\"", screen);
                // Errors raised during play only reach the log, so the log is searched for the
                // exception marker.
                Assert.DoesNotContain("[exception]", play.Log.ToString());
            }
        }

        [Fact]
        public void TheSwapAreaSwapsAndAShotTurnsTheCannonFliesSnapsPopsItsColourAndScores()
        {
            using (var play = new Play()) {
                // A touch and release inside the swap area at (4, -2.5) swaps the two loaded
                // bubbles, which reverses the queue order.
                play.Do(START + "\ntouch 4 -2.5\nrelease 4 -2.5\nwait 1");
                Assert.Equal(new[] { BubbleColor.Yellow, BubbleColor.Blue }, Get<CannonModel>().queue.Select(b => b.color));
                // Swaps back, then holds a touch over the yellows for 20 frames so the cannon
                // turns toward them without firing.
                play.Do("touch 4 -2.5\nrelease 4 -2.5\nwait 1\ntouch 7.5 13.4\nframes 20");
                // Euler z wraps, so a small clockwise turn toward the right reads as just under
                // 360.
                Assert.InRange(Bootstrap.cannonEngine.cannonBody.eulerAngles.z, 350f, 355f);

                // Touch, hold and release fires at the blues; 19 grid bubbles dropping to 15 means
                // four left the grid, and the shot counter goes from 28 to 27.
                string screen = play.Do("touch 5.5 13.4\nframes 10\nrelease 5.5 13.4\nwait 3");

                Assert.Null(At(4, 15));
                Assert.Null(At(6, 16));
                Assert.Equal(15, Bubbles(BubbleState.Grid).Length);
                Assert.Equal(50, Get<ScoreModel>().score);
                Assert.Contains("cannonEngine/shotsLeftText \"27\"", screen);
                Assert.Contains("topView/scoreLabel \"50\"", screen);

                // A second scoring shot in a row raises ComboIndex to 1, and clearing under the
                // right golden hinge frees it, so the objective reads 1/2.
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
        public void FreeingBothGoldenHingesWinsWithFireworksThatScoreThenTheResultsAndRewards()
        {
            using (var play = new Play()) {
                // Blue, yellow and pink in turn free both golden hinges.
                play.Do(START + "\n" + BLUE + "\n" + YELLOW + "\n" + PINK);
                // Two seconds after the win the gameplay scenes are still loaded and the win
                // ceremony is on screen.
                Assert.Contains("scenes: Gameplay GameplayUI", play.Do("wait 2"));
                Assert.Contains("CeremonialYouWonRoot", play.Game.Screen());
                int won = Get<ScoreModel>().score;

                // The long wait lets the remaining shots fly off as fireworks; 25 shots were left
                // before them because three of the 28 were used.
                string screen = play.Do("wait 30");
                Assert.Equal(0, Get<CannonModel>().shotsLeft);
                // The score must rise above the winning score, since each firework explodes and
                // scores.
                Assert.True(Get<ScoreModel>().score > won, "the fireworks scored nothing: " + won);   // each exploded in the air
                Assert.Equal(25, Get<CannonModel>().shotsLeftBeforeFireworks);
                Assert.Contains("GameplayResultsRoot/titlePanel/titleLabel \"Level 1\"", screen);
                Assert.Contains("rewardsPanelOnlyBuildersCoinsAndDailyItem/coinsLabel \"20\"", screen);
                Assert.Contains("GameplayResultsRoot/quitButton [button]", screen); // back to the city: CityTests.Job2
                Assert.DoesNotContain("[exception]", play.Log.ToString());
            }
        }

        [Fact]
        public void OutOfShotsOffersExtraShotsForCoinsAndRefusingLosesTheLevel()
        {
            using (var play = new Play()) {
                play.Do(START);
                // With 150 coins, buying the 100-coin package leaves 50.
                Get<CannonModel>().shotsLeft = 2; // the two loaded bubbles: then out of shots as after 28
                ((UserInventory)Get<UserDataModel>().GetInventory()).coins = 150;

                // Two shots at (3, 13) use up both shots, which brings up the out-of-shots offer.
                string screen = play.Do("shoot 3 13\nwait 4\nshoot 3 13\nwait 4");
                Assert.Contains("GameplayOutOfShotsRoot", screen);
                Assert.Contains("extraShotsPanel/package1/coinsElement/label \"100\"", screen);

                screen = play.Do("tap package1/button\nwait 3");
                Assert.Equal(50, Get<UserDataModel>().GetInventory().GetCoins());
                // The purchase must add shots, and the extra-shots dialog must close.
                Assert.True(Get<CannonModel>().shotsLeft > 0);
                Assert.DoesNotContain("GameplayExtraShotsDialogRoot/", screen);

                // The count is read before the script runs, so exactly the remaining shots are
                // fired and the cannon is empty again; cancelling the second offer then loses the
                // level.
                play.Do(string.Concat(Enumerable.Repeat("shoot 3 13\nwait 4\n", Get<CannonModel>().shotsLeft)));
                screen = play.Do("tap cancelButton\nwait 4");
                Assert.Contains("Show Modal: GameplayLostDialogRoot", play.Log.ToString());
                Assert.Contains("GameplayLostDialog", screen);
            }
        }

        [Fact]
        public void ThePauseButtonAndTheBackButtonPauseAndThePauseDialogContinuesRestartsWithALifeOrQuits()
        {
            using (var play = new Play()) {
                // The pause dialog shows the level's objective text.
                string screen = play.Do(START + "\ntap pauseButton\nwait 2");
                Assert.Contains("GameplayPauseDialogRoot/pausePanel/objectiveText \"Free the hinges 2\"", screen);
                Assert.DoesNotContain("GameplayPauseDialogRoot/", play.Do("tap continueButton\nwait 2"));
                // The back command reopens the same pause dialog that the pause button shows.
                Assert.Contains("GameplayPauseDialogRoot/pausePanel/restartButton [button]", play.Do("back\nwait 2"));

                // Restart reloads the level and needs the same continue tap as the first start;
                // the shot count returns to 28.
                play.Do("tap restartButton\nwait 10\ntap continueButton\nwait 3");
                Assert.Contains("Leave Gameplay: Restart", play.Log.ToString());
                Assert.Equal(28, Get<CannonModel>().shotsLeft);

                // Quitting from pause returns to the city scene, where the lives button shows its
                // amount.
                screen = play.Do("tap pauseButton\nwait 2\ntap quitButton\nwait 8");
                Assert.Contains("scenes: City", screen);
                Assert.Contains("buyLivesButton/amountLabel \"3\"", screen);
            }
        }

        [Fact]
        public void EachBoostFromItsButtonTakesOneFromTheInventoryAndTheBoostShopOpensWhenThereIsNone()
        {
            using (var play = new Play()) {
                play.Do(CITY);
                // Resolved from the first context rather than through Get, because the gameplay
                // bootstrap does not exist until PLAY runs.
                var user = ((strange.extensions.context.impl.CrossContext)strange.extensions.context.impl.Context.firstContext).injectionBinder.GetInstance<UserDataModel>();
                foreach (string feature in new[] { UnlockableFeatures.REMOVE_HINGE_BOOST, UnlockableFeatures.FIREBALL_BOOST, UnlockableFeatures.BOMB_RUSH_BOOST }) {
                    user.progress.UnlockFeature(feature);
                }
                var inventory = (UserInventory)user.GetInventory();
                // Boosts are unlocked and set to one each before PLAY, so the boost bar shows an
                // amount of 1 when the level opens.
                inventory.removeHingeBoostAmount = inventory.fireballBoostAmount = inventory.bombRushBoostAmount = 1;
                Assert.Contains("fireballButton/amountText \"1\"", play.Do(PLAY));

                // The remove-hinge boost followed by a shot near (3, 15.2) removes the normal
                // hinge at (2, 17), leaving three hinged bubbles.
                play.Do("tap removeHingeButton/button\nwait 1\nshoot 3 15.2\nwait 2");
                Assert.Equal(0, inventory.removeHingeBoostAmount);
                Assert.Null(At(2, 17).hinge);
                Assert.Equal(3, Get<LevelModel>().gridNodeList.Count(n => n.BubbleData?.hinge != null));

                play.Do("tap fireballButton/button\nwait 2\nshoot 5.5 13.4\nwait 6");
                Assert.Equal(0, inventory.fireballBoostAmount);
                // The fireball must pop at least one bubble but not all 19.
                Assert.InRange(Bubbles(BubbleState.Grid).Length, 1, 18);

                // Bomb rush is fired with the input button and places power-ups in the level.
                play.Do("tap bombRushButton/button\nwait 2\ntap inputButton\nwait 4");
                Assert.Equal(0, inventory.bombRushBoostAmount);
                Assert.NotEmpty(Get<LevelModel>().powerUpDataList);

                // With no fireballs left, the button opens the boost shop instead of firing.
                string screen = play.Do("tap fireballButton/button\nwait 2");
                Assert.Contains("Show Modal: BoostShopDialogRoot", play.Log.ToString());
                Assert.Contains("BoostShopDialogRoot/items/shopItem(Clone)/priceLabel", screen);
                Assert.DoesNotContain("[exception]", play.Log.ToString());
            }
        }

        // ---- the rules the loop rests on

        [Theory]
        [InlineData(0, 0, 0.5f, 0.433f)]
        [InlineData(0, 1, 1.0f, 1.299f)]
        [InlineData(3, 16, 3.5f, 14.289f)]
        [InlineData(7, 17, 8.0f, 15.155f)]
        public void HexGridPlacesOddRowsHalfACellRightAndReadsPositionsBack(int x, int y, float worldX, float worldY)
        {
            // Rows are 0.866 apart and start at 0.433; even rows add 0.5 to x and odd rows add
            // 1.0, so (3, 16) gives 3.5 and 16 × 0.866 + 0.433 = 14.289.
            Vector3 local = HexGrid.ToLocalPosition(new IntVector2(x, y));
            Assert.Equal(new Vector3(worldX, worldY), local, new Vec(0.001f));
            // The point is nudged by (0.3, -0.3) inside the cell to check that conversion still
            // lands on the same cell.
            Assert.Equal(new IntVector2(x, y), HexGrid.ConvertLocalToGridPosition(local + new Vector3(0.3f, -0.3f)));
        }

        [Theory]
        [InlineData(10, 0, true)]
        [InlineData(10, 1, false)]
        [InlineData(9, 1, true)]
        [InlineData(-1, 0, false)]
        [InlineData(0, -1, false)]
        public void HexGridHasElevenCellsInEvenRowsAndTenInOddOnes(int x, int y, bool valid)
        {
            // Even rows accept x from 0 to 10 and odd rows 0 to 9; negative coordinates are
            // invalid.
            Assert.Equal(valid, HexGrid.IsValidPosition(x, y));
        }

        [Fact]
        public void ColorFloodFillKeepsToOneColourWhileConnectivityFloodFillCrossesColoursAndRopes()
        {
            // blue a - blue b - red c - blue d, and a rope from d to blue e
            var nodes = new[] { BubbleColor.Blue, BubbleColor.Blue, BubbleColor.Red, BubbleColor.Blue, BubbleColor.Blue }
                .Select(c => new BubbleData { color = c }.GridNodeData).ToArray();
            // Links 0-1-2-3 as neighbours in both directions; the rope from 3 to 4 is added only
            // on node 3's side.
            for (int i = 0; i < 3; i++) {
                nodes[i].adjacentNodes.Add(nodes[i + 1]);
                nodes[i + 1].adjacentNodes.Add(nodes[i]);
            }
            nodes[3].ropeConnectedNodes.Add(nodes[4]);
            var fill = new System.Collections.Generic.HashSet<GridNodeData>();

            // From node 0 the colour fill stops at the red node, so only the two leading blues are
            // filled.
            new ColorFloodFill().FillFrom(nodes[0], fill);
            Assert.Equal(new[] { nodes[0], nodes[1] }, fill.OrderBy(n => System.Array.IndexOf(nodes, n)));
            // The same set is reused, and the assertion expects FillFrom to clear it first, so
            // only node 3 remains.
            new ColorFloodFill().FillFrom(nodes[3], fill);
            Assert.Equal(new[] { nodes[3] }, fill);
            // The connectivity fill crosses the red node and follows the rope, reaching all five
            // nodes.
            new ConnectivityFloodFill().FillFrom(nodes[0], fill);
            Assert.Equal(5, fill.Count);
        }

        [Fact]
        public void BubblesDropOnlyWhenNoHingeHoldsTheirGroup()
        {
            using (var play = new Play()) {
                play.Do(START);
                var commands = Get<GameplayNoAllocCommands>();
                var hinges = Get<LevelModel>().hingeDataList;

                // With every hinge but the first destroyed, no bubble drops, so one hinge holds
                // the whole connected group.
                commands.DestroyHingesCommand.Execute(hinges.Skip(1).ToList());
                commands.DropUnhingedGridNodesCommand.Execute();
                Assert.Equal(19, Bubbles(BubbleState.Grid).Length);

                // Once all hinges are gone every bubble falls, and the falling nodes are cut off
                // from their neighbours.
                commands.DestroyHingesCommand.Execute(hinges.ToList());
                commands.DropUnhingedGridNodesCommand.Execute();
                Assert.Empty(Bubbles(BubbleState.Grid));
                Assert.All(Get<LevelModel>().gridNodeList.Where(n => n.BubbleData?.state == BubbleState.Falling), n => Assert.False(n.IsConnectedToOtherNodes));
                // After six seconds the falling bubbles have all left the falling state.
                play.Do("wait 6");
                Assert.Empty(Bubbles(BubbleState.Falling));
            }
        }

        [Fact]
        public void ScoreChainsAndCombosClimbToTheirLastStepAndReset()
        {
            // Three chain steps, where dropping a bubble scores twice as much as exploding one.
            var config = new ScoringConfig {
                chainRewards = new[] { 10, 20, 30 }.Select(n => new ChainRewards { bubbleExplodedScore = n, bubbleDroppedScore = 2 * n }).ToList(),
                comboMultipliers = new System.Collections.Generic.List<float> { 1f, 1.5f, 2f }
            };
            var score = new ScoreModel();
            score.Setup(config);

            // The index stops at the last step, so a third increment still returns 2 and the
            // dropped score is 2 × 30 = 60.
            Assert.Equal(new[] { 1, 2, 2 }, new[] { score.IncrementChain(), score.IncrementChain(), score.IncrementChain() });
            Assert.Equal(60, score.CurrentChainRewards.bubbleDroppedScore);
            Assert.Equal(new[] { 1, 2, 2 }, new[] { score.IncrementCombo(), score.IncrementCombo(), score.IncrementCombo() });
            Assert.Equal(2f, score.CurrentComboMultiplier);
            // Resetting returns both to their first step: 10 points per explosion and a multiplier
            // of 1.
            score.ResetChain();
            score.ResetCombo();
            Assert.Equal(10, score.CurrentChainRewards.bubbleExplodedScore);
            Assert.Equal(1f, score.CurrentComboMultiplier);
        }

        [Fact]
        public void TheCannonInputSwapsInTheSwapAreaShootsTapsAboveAndAimsDragsInvertedBelowWithinItsCone()
        {
            // The camera sits at z = -10 so points at z = 0 project onto the screen.
            var camera = new GameObject("camera").AddComponent<Camera>();
            camera.orthographicSize = 10;
            camera.transform.position = new Vector3(0, 0, -10);
            var anchor = new GameObject("anchor").transform;
            var swap = new GameObject("swap").AddComponent<BubblesSwapArea>();
            // The queued and loaded swap areas share one transform at (-2, -1) with radius 0.6.
            swap.queuedBubbleSwapAreaCenter = swap.loadedBubbleSwapAreaCenter = new GameObject("queued").transform;
            swap.queuedBubbleSwapAreaCenter.position = new Vector3(-2, -1);
            swap.queuedBubbleSwapAreaRadius = swap.loadedBubbleSwapAreaRadius = 0.6f;
            var input = new CannonInputHelper(anchor, camera, swap);
            System.Func<float, float, Vector2> screen = (x, y) => camera.WorldToScreenPoint(new Vector3(x, y));

            // A tap inside the swap area swaps instead of aiming.
            Assert.Equal(CannonInputResultType.SwapBubbles, input.HandleTap(screen(-2, -1)).type);
            // With the anchor at the origin, a tap at (-5, 5) lies 45 degrees left of straight up
            // and aims and shoots at once; a tap below the anchor does nothing.
            var tap = input.HandleTap(screen(-5, 5));
            Assert.Equal(CannonInputResultType.AimAndShoot, tap.type);
            Assert.Equal(45f, tap.angle, 0.01f);
            Assert.Equal(CannonInputResultType.None, input.HandleTap(screen(0, -5)).type);

            // Starting a drag only begins it; the drag to (5, -5) below-right is mirrored to
            // up-left, giving the same 45 degrees as the tap at (-5, 5).
            Assert.Equal(CannonInputResultType.None, input.HandleDrag(screen(5, -5), GameplayInputEngine.DragInputState.Started).type);
            var aim = input.HandleDrag(screen(5, -5), GameplayInputEngine.DragInputState.InProgress);
            Assert.Equal(CannonInputResultType.Aim, aim.type);
            Assert.Equal(45f, aim.angle, 0.01f);
            // Ending the drag shoots at the last aimed angle.
            var shot = input.HandleDrag(screen(5, -5), GameplayInputEngine.DragInputState.Ended);
            Assert.Equal(CannonInputResultType.Shoot, shot.type);
            Assert.Equal(45f, shot.angle, 0.01f);
            // A tap almost level with the anchor lies outside the cone and is ignored.
            Assert.Equal(CannonInputResultType.None, input.HandleTap(screen(-9, 0.2f)).type);
        }

        [Theory]
        [InlineData(new float[] { 1, 0, 0 }, new[] { true, true, true }, new[] { 0 })]
        [InlineData(new float[] { 1, 1, 0 }, new[] { false, true, true }, new[] { 1 })]
        [InlineData(new float[] { 0, 0, 0 }, new[] { true, false, true }, new[] { 0, 2 })]
        public void RandomIndexGeneratorPicksOnlyMaskedInIndexesWithAChance(float[] probabilities, bool[] mask, int[] possible)
        {
            // Draws 200 indexes and keeps the distinct ones in order; when every weight is zero,
            // both masked-in indexes are expected to appear.
            var seen = Enumerable.Range(0, 200).Select(_ => RandomIndexGenerator.GetIndex(probabilities, mask)).Distinct().OrderBy(i => i);
            Assert.Equal(possible, seen);
        }

        [Fact]
        public void RandomIndexGeneratorRefusesMismatchedOrEmptyChoices()
        {
            // Mismatched array lengths, and a mask that leaves nothing, both throw.
            Assert.Throws<UnityException>(() => RandomIndexGenerator.GetIndex(new float[] { 1 }, new[] { true, true }));
            Assert.Throws<UnityException>(() => RandomIndexGenerator.GetIndex(new float[] { 0, 0 }, new[] { false, false }));
        }

        [Fact]
        public void TheCannonRuleDealsEachColourItsShareOfASequenceAndOnlyColoursStillOnScreen()
        {
            var groups = new System.Collections.Generic.Dictionary<ColorGroup, BubbleColor> {
                { ColorGroup.Group_0, BubbleColor.Blue }, { ColorGroup.Group_1, BubbleColor.Yellow }, { ColorGroup.Group_2, BubbleColor.Pink } };
            // Weights 2, 1 and 1 over a sequence of four; the two zeros stand for groups that have
            // no colour here.
            var rule = new CannonRule(new CannonSpawningRuleConfig { spawningProbabilities = new float[] { 2, 1, 1, 0, 0 } }, groups);
            var all = new System.Collections.Generic.HashSet<BubbleColor>(groups.Values);

            for (int sequence = 0; sequence < 5; sequence++) {
                // Each run of four draws must hold exactly two blues and one pink, hence one
                // yellow.
                var dealt = Enumerable.Range(0, 4).Select(_ => rule.GetNextColor(all)).ToList();
                Assert.Equal(2, dealt.Count(c => c == BubbleColor.Blue));
                Assert.Equal(1, dealt.Count(c => c == BubbleColor.Pink));
            }
            var pinkOnly = new System.Collections.Generic.HashSet<BubbleColor> { BubbleColor.Pink };
            // With only pink still on screen, every draw is pink.
            Assert.All(Enumerable.Range(0, 6), _ => Assert.Equal(BubbleColor.Pink, rule.GetNextColor(pinkOnly)));
            Assert.True(rule.ContainsColors(pinkOnly));
            Assert.False(rule.ContainsColors(new System.Collections.Generic.HashSet<BubbleColor> { BubbleColor.Red }));
        }

        [Fact]
        public void TheCannonSwapsOnlyWithTwoLoadedAndPutsExtraShotsInFront()
        {
            var cannon = new CannonModel();
            cannon.queue.Add(new CannonBubbleData { color = BubbleColor.Blue });
            // A single loaded bubble cannot swap, so blue stays current.
            cannon.SwapIfPossible();
            Assert.Equal(BubbleColor.Blue, cannon.CurrentBubble.color);
            // Red goes in front, so the queue is red then blue, and the swap turns it into blue
            // then red.
            cannon.PutInFront(new CannonBubbleData { color = BubbleColor.Red });
            cannon.SwapIfPossible();
            Assert.Equal(new[] { BubbleColor.Blue, BubbleColor.Red }, cannon.queue.Select(b => b.color));
            // The cannon counts as out of shots even with two bubbles queued.
            Assert.True(cannon.IsOutOfShots);
        }

        /// <summary>
        /// Compares vectors by distance within a tolerance, for use with Assert.Equal.
        /// </summary>
        sealed class Vec : System.Collections.Generic.IEqualityComparer<Vector3>
        {
            readonly float _tolerance;
            public Vec(float tolerance) { _tolerance = tolerance; }
            public bool Equals(Vector3 a, Vector3 b) => Vector3.Distance(a, b) <= _tolerance;
            /// <summary>
            /// A constant hash sends every comparison to Equals, which is needed because tolerance
            /// equality cannot be hashed consistently.
            /// </summary>
            public int GetHashCode(Vector3 v) => 0;
        }
    }
}
