using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alsanor.Services.Core.Storage;
using alsanor.spiritbubbles;
using alsanor.spiritbubbles.gameplay;
using alsanor.spiritbubbles.gameplay.config;
using alsanor.spiritbubbles.foundation;
using UnityEngine;
using Xunit;

namespace SpiritBubbles.Tests
{
    /// <summary>The level elements, each from a level of its own: the third tier of nodes 2-9 of the shipped city.</summary>
    public class ElementsTests
    {
        /// <summary>Starts the game on a save (signed as the game signs it) whose progress opens the third tier of the node,
        /// taps the node, its play button and (unless told not to) the objective dialog's continue.</summary>
        static Play Level(int node, bool go = true)
        {
            // A fresh folder per call, so no two tests share a save.
            string folder = Path.Combine(Path.GetTempPath(), "sb-elements-" + Guid.NewGuid().ToString("N"));
            // Each earlier node is saved as beaten at tier 3 and the node itself at tier 2, which
            // opens its third tier. For node 3 that gives "001-001-001" and "001-001-002" at 3 and
            // "001-001-003" at 2.
            var levels = string.Join(",", Enumerable.Range(1, node).Select(n => $"\"001-001-{n:D3}\":{{\"highestBeatenTier\":{(n < node ? 3 : 2)},\"highscore\":0}}"));
            // The progress goes through the signed storage so the game reads it back as its own
            // save. The tutorials listed as done keep their flows from covering the map and the
            // level.
            new SbsSignedStorage(new SbsBasePathStorage(folder, new SbsFileStorage()), "STORAGE_SIGNING_SECRET_PLACEHOLDER").Save("user_progress",
                "{\"worldProgress\":{\"currentCity\":1,\"citiesUnlocked\":1},\"cityProgresses\":{\"1\":{\"levelsProgress\":{" + levels + "}}},"
                + "\"tutorialsProgress\":{\"featuresUnlocked\":[\"TIERS\"],\"tutorialsCompleted\":[\"LAUNCH_LEVEL_FROM_MAP\",\"RESOURCE_COLLECTION\",\"CONSTRUCTION_SITES_AND_TIERS\"]}}", 4);
            var play = new Play(folder);
            // With go false the objective dialog stays open, so a test can check what happens
            // before the late start.
            play.Do($"wait 5\ntap Node 001-001-{node:D3}/button\nwait 2\ntap playButton\nwait 8" + (go ? "\ntap continueButton\nwait 2" : ""));
            return play;
        }

        /// <summary>
        /// This is looked up on every use and is null once the gameplay scene is gone, for example
        /// after a win. Get depends on it.
        /// </summary>
        static GameplayContextBootstrap Bootstrap => UnityEngine.Object.FindObjectOfType<GameplayContextBootstrap>();
        static T Get<T>() => Bootstrap.context.injectionBinder.GetInstance<T>();

        /// <summary>
        /// Grid nodes may hold no bubble, and a bubble may be in a state other than Grid. Only
        /// bubbles still sitting in the grid count.
        /// </summary>
        static IEnumerable<BubbleData> GridBubbles() => Get<LevelModel>().gridNodeList.Select(n => n.BubbleData).Where(b => b != null && b.state == BubbleState.Grid);
        static Vector3 At(BubbleData b) => Bootstrap.bubblesEngine.GetBubblePosition(b);
        /// <summary>
        /// Invariant formatting keeps the dot as decimal separator whatever the machine's culture,
        /// so 5.5 is written "5.50".
        /// </summary>
        static string Shoot(Play play, Vector3 target, float wait = 3) => play.Do(FormattableString.Invariant($"shoot {target.x:0.00} {target.y:0.00}\nwait {wait}"));

        /// <summary>Shoots, as a player would, at the lowest grid bubble of the loaded colour (else the lowest), until the
        /// objective is reached or the shots given are spent; returns the screen.</summary>
        internal static string PlayToGoal(Play play, int shots)
        {
            // The Bootstrap check must come before the Get calls, since they dereference it. The
            // loop also stops once the goal is reached or the cannon holds no bubble.
            for (int i = 0; i < shots && Bootstrap != null && Get<ObjectivesModel>().progress < Get<ObjectivesModel>().goal && Get<CannonModel>().CurrentBubble != null; i++) {
                BubbleColor color = Get<CannonModel>().CurrentBubble.color;
                // Lowest first. Ties go to the bubble nearest x 5.5, the column the straight shots
                // here aim up.
                var grid = GridBubbles().OrderBy(b => At(b).y).ThenBy(b => Math.Abs(At(b).x - 5.5f)).ToList();
                if (grid.Count == 0) {
                    break;
                }
                // Bubbles of the loaded colour come first and the whole list follows as a
                // fallback. First cannot throw because the list was checked non-empty.
                Shoot(play, At(grid.Where(b => b.color == color).Concat(grid).First()));
            }
            // Lets the last shot settle so the returned screen shows its outcome.
            return play.Do("wait 2");
        }

        [Theory]
        [InlineData(2, ObjectiveType.Balloon)]
        [InlineData(3, ObjectiveType.Collectibles)]
        [InlineData(4, ObjectiveType.Fire)]
        [InlineData(5, ObjectiveType.MineCart)]
        [InlineData(6, ObjectiveType.PigeonHouse)]
        public void Objectives(int node, ObjectiveType objective)
        {
            using (var play = Level(node)) {
                Assert.Contains($"Loading level: E", play.Log.ToString());
                Assert.DoesNotContain("[exception]", play.Log.ToString());
                var model = Get<ObjectivesModel>();
                Assert.Equal(objective, model.objectiveType);
                Assert.Equal(0, model.progress);
                int built = objective == ObjectiveType.Balloon ? Get<ObjectiveBalloonModel>().balloons.Count
                    : objective == ObjectiveType.Collectibles ? Get<LevelModel>().gridNodeList.Count(n => n.ObjectiveCollectibleData != null)
                    : objective == ObjectiveType.Fire ? Get<FireObjectiveModel>().roomsQueue.Count
                    : objective == ObjectiveType.MineCart ? Get<MineCartObjectiveModel>().waypoints.Count
                    : Get<PigeonHouseModel>().pigeonHouses.Count;
                // A count of zero means the level data produced no objective element, which would
                // make the win meaningless.
                Assert.True(built > 0, objective + " built nothing");
                // fire and mine cart: a straight shot passes the lit torch then the unlit ones / the next waypoints
                string screen = objective == ObjectiveType.Fire || objective == ObjectiveType.MineCart ? play.Do("shoot 5.5 13\nwait 5") : PlayToGoal(play, 25);
                Assert.Contains("CeremonialYouWonRoot", screen);
                // At least, not equal: the last shot may carry progress past the goal.
                Assert.True(model.progress >= model.goal);
                if (objective == ObjectiveType.PigeonHouse) {
                    Assert.Empty(Get<PigeonHouseModel>().pigeonHouses);   // its last bubble gone, the house is destroyed
                }
            }
        }

        [Fact]
        public void FireRoomsHoldTheTorchesBetweenTheirDelimiters()
        {
            using (var play = Level(4)) {
                var rooms = Get<FireObjectiveModel>().roomsQueue.ToList();
                // delimiters at y 12 and 17: the torches at y 4 (lit), 7 and 10 below the first, the lit one at y 16.5 above
                Assert.Equal(new[] { 3, 1 }, rooms.Select(r => r.flammables.Count));
                // Flattened room by room: the first room's three torches, then the second room's
                // one.
                Assert.Equal(new[] { true, false, false, true }, rooms.SelectMany(r => r.flammables).Select(f => f.isLit));
                Assert.Equal(new[] { 12f, 17f }, rooms.Select(r => r.delimiter.yPosition));
            }
        }

        [Fact]
        public void MineCartWaypointsRunInTheirEditorOrder()
        {
            using (var play = Level(5)) {
                var cart = Get<MineCartObjectiveModel>();
                // the level lists them as 2, 0, 1
                Assert.Equal(new[] { 0, 1, 2 }, cart.waypoints.Select(w => w.editorIndex));
                Assert.Equal(new[] { MineCartWaypointState.Passed, MineCartWaypointState.Next, MineCartWaypointState.NotPassed }, cart.waypoints.Select(w => w.state));
                // This must match the waypoint in state Next, the second in editor order.
                Assert.Equal(1, cart.nextWaypointIndex);
            }
        }

        [Fact]
        public void PigeonThrowsAHingeEveryThirdShot()
        {
            using (var play = Level(6)) {
                PigeonHouseData house = Get<PigeonHouseModel>().LowestPigeonHouse;
                Assert.True(house.HasValidBubble);
                var factory = Get<CommandFactory>();
                // Hinges are counted before the penalty runs, to compare after the throw.
                int hinges = Get<LevelModel>().gridNodeList.Count(n => n.BubbleData != null && n.BubbleData.hinge != null);
                factory.Get<UpdatePigeonHousePenaltyCommand>().Execute();
                factory.Get<UpdatePigeonHousePenaltyCommand>().Execute();
                // The counter steps once per execution: 1, then 2.
                Assert.Equal(2, house.penaltyCounter);
                factory.Get<UpdatePigeonHousePenaltyCommand>().Execute();
                // The third execution wraps it to 0, which is when the hinge is thrown.
                Assert.Equal(0, house.penaltyCounter);
                // Gives the thrown hinge time to land on the grid before counting.
                play.Do("wait 3");
                Assert.Equal(hinges + 1, Get<LevelModel>().gridNodeList.Count(n => n.BubbleData != null && n.BubbleData.hinge != null));
            }
        }

        /// <summary>The level's logic: at the start the cannon rule is overwritten, the power-up attractor and the story
        /// elements are switched on, the input blocked until the late start (after the objective dialog). The first shot pops
        /// the left grid group: the funnel step is tracked, the overwrite ends with the group, the story elements with the shot.</summary>
        [Fact]
        public void LevelLogic()
        {
            // The objective dialog is left open so the blocked input can be checked first.
            using (var play = Level(8, go: false)) {
                var logic = Get<LogicModel>();
                Assert.Equal(3, logic.triggers.Count);
                Assert.Equal(2, logic.gridGroups.Single().GridNodes.Count);
                // At the start only the third colour can load.
                Assert.Equal(new float[] { 0, 0, 1, 0, 0 }, Get<CannonModel>().CurrentCannonRule.config.spawningProbabilities);
                Assert.Equal(2, logic.powerUpAttractorSwitches[0].GetAttractingGridNodes().Count);
                var story = Bootstrap.gameplayStoryElementEngine.GetComponentsInChildren<GameplayStoryElementBehaviour>(true);
                Assert.Equal(3, story.Count(e => e.gameObject.activeSelf));
                int heard = 0;
                // Any drag or tap reaching the input engine counts. This must stay 0 while the
                // dialog is open.
                Get<IGameplayInputEngine>().DragSignal.AddListener((p, s) => heard++);
                Get<IGameplayInputEngine>().TapSignal.AddListener(p => heard++);
                play.Do("shoot 2 12\nwait 1");
                Assert.Equal(0, heard);   // the input engine refused the finger
                play.Do("tap continueButton\nwait 2");
                // Events are counted before the shot, so the Skip below looks only at what this
                // shot tracked.
                int events = Alsanor.Tracking.Tracking.Events.Count;
                string screen = Shoot(play, At(logic.gridGroups[0].GridNodes[0].BubbleData));
                Assert.True(heard > 0);
                Assert.Contains(Alsanor.Tracking.Tracking.Events.Skip(events), e => e.Key == "funnel" && e.Value.ContainsValue("level1_first_shot"));
                // With the group gone the overwrite ends, and the first three colours can load
                // again.
                Assert.Equal(new float[] { 1, 1, 1, 0, 0 }, Get<CannonModel>().CurrentCannonRule.config.spawningProbabilities);
                Assert.Equal(0, story.Count(e => e.gameObject.activeSelf));
                Assert.Contains("CeremonialYouWonRoot", screen);   // the group held the golden hinge
                Assert.DoesNotContain("[exception]", play.Log.ToString());
            }
        }

        /// <summary>Each power-up from play: a shot pops the red column that alone holds the mass beside it; what falls into
        /// the cauldron charges the companion, which spawns its power-up on a bubble the filters chose (the bomb: no hinge, beside
        /// a hinged one of another colour; elsewhere the red pair the level's attractor offers, the cannon loading red until it
        /// goes); a shot popping that bubble launches the power-up, which acts on the grid and is gone once its time has run out.</summary>
        [Theory]
        [InlineData(2, PowerUpType.FireBomb)]
        [InlineData(3, PowerUpType.JumpingBomb)]
        [InlineData(4, PowerUpType.Bomb)]
        [InlineData(6, PowerUpType.Firecracker)]
        public void APowerUpChargedByPlayIsLaunchedByAShot(int node, PowerUpType type)
        {
            using (var play = Level(node)) {
                Assert.Equal(type, Get<CompanionModel>().powerUpType);
                int bubbles = 0, shards = 0;
                Get<ICauldronsEngine>().BubbleCollectedSignal.AddListener(b => bubbles++);
                Get<ICauldronsEngine>().ShardCollectedSignal.AddListener(s => shards++);
                // The longer wait lets everything the pop cut loose fall into the cauldron before
                // counting.
                Shoot(play, At(GridBubbles().OrderBy(b => At(b).y).First()), 5);
                Assert.True(bubbles >= 17 && shards > 0, $"caught {bubbles} bubbles, {shards} shards");
                PowerUpData powerUp = Get<LevelModel>().powerUpDataList.Single();
                Assert.Equal(PowerUpState.OnBubble, powerUp.state);
                BubbleData holder = GridBubbles().Single(b => b.powerUp == powerUp);
                Assert.Null(holder.hinge);
                if (type == PowerUpType.Bomb) {
                    Assert.Contains(holder.GridNodeData.adjacentNodes, n => n.BubbleData?.hinge != null && n.BubbleData.color != holder.color);
                }
                // Taken before the launch, because the bomb acts on these bubbles and the list is
                // compared afterwards.
                var hinged = GridBubbles().Where(b => b.hinge != null).ToList();
                // No wait, so the frames below can catch the power-up as it turns Active, before
                // its timer can run out.
                Shoot(play, At(holder), 0);
                // Single frames, at most 60, stepping until the power-up leaves the bubble.
                for (int f = 0; f < 60 && powerUp.state == PowerUpState.OnBubble; f++) {
                    play.Game.Run(new StringReader("frames 1"));
                }
                Assert.Equal(PowerUpState.Active, powerUp.state);
                int grid = GridBubbles().Count();   // as the holder's pop launches it
                // Three seconds past its expiration timer, written with a dot whatever the
                // culture.
                play.Do("wait " + (powerUp.expirationTimer + 3).ToString(System.Globalization.CultureInfo.InvariantCulture));
                Assert.Empty(Get<LevelModel>().powerUpDataList);
                // it acted on the grid: the bomb at once on the hinged bubbles no match reaches, the others after their launch
                Assert.True(type == PowerUpType.Bomb ? hinged.Any(b => b.state != BubbleState.Grid) : GridBubbles().Count() < grid);
                // the jumping bomb and the firecracker fly and explode where they meet a bubble, before their time runs out
                Assert.True(type != PowerUpType.JumpingBomb && type != PowerUpType.Firecracker || powerUp.expirationTimer > 0, "it exploded only as its time ran out");
                Assert.DoesNotContain("[exception]", play.Log.ToString());
            }
        }

        /// <summary>A shot aimed at the round bouncer's left side meets it and bounces off up-left; one aimed at the round spikes
        /// bursts there (the spike rule), joining nothing.</summary>
        [Fact]
        public void AShotBouncesOffABouncerAndBurstsOnSpikes()
        {
            using (var play = Level(7)) {
                Vector3 hit = default;
                // Only the first collision is kept; the bounces after it do not overwrite it.
                Get<IBubblesEngine>().BubbleObstacleCollidesSignal.AddListener((b, t) => hit = hit == default ? At(b) : hit);
                // The aim point is a unit left of where the hit is expected, at (9.5, 6).
                Vector3 bounced = Fly(play, new Vector3(8.5f, 6));
                Assert.True(Vector3.Distance(hit, new Vector3(9.5f, 6)) < 1.1f, "hit at " + hit);
                Assert.True(bounced.x < hit.x - 1 && bounced.y > hit.y + 2, "bounced to " + bounced);   // came up-right, left up-left
                int grid = GridBubbles().Count();
                Vector3 end = Fly(play, new Vector3(1, 9));
                Assert.True(Vector3.Distance(end, new Vector3(1, 9)) < 1.2f, "ended at " + end);
                // The spikes destroy the shot itself, so the grid count below stays the same.
                Assert.Equal(BubbleState.Destroyed, Get<GameplayStateModel>().lastShotBubble.state);
                Assert.Equal(grid, GridBubbles().Count());
            }
        }

        /// <summary>A shot aimed up-right at the string stretched between the pins at (8, 2) and (10, 2) (its box turned along
        /// them) meets it from below and comes back down.</summary>
        [Fact]
        public void AShotBouncesOffAStringBouncer()
        {
            using (var play = Level(7)) {
                var hits = new List<Vector3>();
                Get<IBubblesEngine>().BubbleObstacleCollidesSignal.AddListener((b, t) => hits.Add(At(b)));
                Vector3 back = Fly(play, new Vector3(9, 2));
                // The string is at y 2, so a hit from below lands near y 1.4, between the pins at
                // x 8 and 10.
                Assert.True(hits.Count > 0 && hits[0].x > 8 && hits[0].x < 10 && Math.Abs(hits[0].y - 1.4f) < 0.2f, "hit at " + string.Join(" ", hits));
                Assert.True(back.y < hits[0].y - 2, "went to " + back);
            }
        }

        /// <summary>Shoots and runs the frames while the shot flies; returns where its flight ended.</summary>
        static Vector3 Fly(Play play, Vector3 target)
        {
            // A short wait hands control back while the shot is still in flight, so it can be
            // stepped frame by frame.
            Shoot(play, target, 0.05f);
            BubbleData shot = Get<GameplayStateModel>().lastShotBubble;
            Transform body = ((alsanor.spiritbubbles.foundation.IBehaviourData<BubbleBehaviour>)shot).Behaviour.transform;
            // At most 300 frames, stopping as soon as the bubble leaves the Shot state.
            for (int f = 0; f < 300 && shot.state == BubbleState.Shot; f++) {
                play.Game.Run(new StringReader("frames 1"));
            }
            // Read before the wait, while the body is still where the flight ended.
            Vector3 end = body.position;
            play.Do("wait 2");
            return end;
        }

        [Fact]
        public void ObstaclesAndHelpers()
        {
            using (var play = Level(7)) {
                var nodes = Get<LevelModel>().gridNodeList;
                var bubbles = nodes.Where(n => n.BubbleData != null).Select(n => n.BubbleData).ToList();
                // This shadows the static At. It finds the bubble at a hex grid cell, and Single
                // throws if none or several are there.
                BubbleData At(int x, int y) => bubbles.Single(b => Bootstrap.bubblesEngine.hexGrid.ToGridPosition(Bootstrap.bubblesEngine.GetBubblePosition(b)).Equals(new IntVector2(x, y)));
                // Distinct and sorted by enum value, so the order of the bubbles in the grid does
                // not matter.
                Assert.Equal(new[] { HingeType.Normal, HingeType.Helicopter, HingeType.GoldenHelicopter }, bubbles.Where(b => b.hinge != null).Select(b => b.hinge.hingeType).Distinct().OrderBy(h => h));
                GridNodeData iron = nodes.Single(n => n.IronBubbleData != null);
                Assert.Contains(iron, At(2, 15).GridNodeData.ropeConnectedNodes);
                Assert.Single(At(8, 16).turbines);
                Assert.Single(At(7, 15).cloggedTurbines);
                Assert.Single(At(4, 15).GridNodeData.attachedBalloons);
                BubbleData clogging = At(7, 15), lifted = At(4, 15), inFlame = At(7, 16);
                IronMagnetData magnet = Get<IronMagnetModel>().ironMagnets.Single();
                Assert.Equal(IronMagnetState.On, magnet.state);
                // Each finished shot toggles the magnet: off after the first, on again after the
                // second.
                PlayToGoal(play, 1);
                Assert.Equal(IronMagnetState.Off, magnet.state);
                PlayToGoal(play, 1);
                Assert.Equal(IronMagnetState.On, magnet.state);
                // removing the clogging bubble unclogs the turbine, which fires: the bubble its flame meets explodes; the lifted
                // bubble's going pops its balloon
                var burnt = new List<IGridNodeData>();
                Bootstrap.turbineEngine.OnBubblePassedTurbineSignal.AddListener(burnt.Add);
                // Only the bubbles still in the grid are exploded; the two shots before may
                // already have popped either of them.
                Get<GameplayNoAllocCommands>().ExplodeGridNodesCommand.Execute(new ExplodeGridNodesEffectData(new[] { clogging, lifted }.Where(b => b.state == BubbleState.Grid).Select(b => b.GridNodeData).ToList(), GridNodesExplosionReason.ObjectiveObstacleCleared));
                Assert.Contains("turbinePrefab 0/flame", play.Do("wait 2"));
                Assert.Empty(clogging.cloggedTurbines);
                Assert.Contains(inFlame, burnt);
                Assert.Equal(BubbleState.Destroyed, inFlame.state);
                Assert.Empty(lifted.GridNodeData.attachedBalloons);
                string screen = PlayToGoal(play, 25);
                Assert.Contains("CeremonialYouWonRoot", screen);
                Assert.DoesNotContain("[exception]", play.Log.ToString());
            }
        }

        [Fact]
        public void InLevelTutorials()
        {
            using (var play = Level(9)) {
                // level start: the golden hinge popup with its animation scene, and the aim-here overlay
                string screen = play.Game.Screen();
                Assert.Contains("GameplayTutorialPopupRoot/label \"Free the golden hinges to win.\"", screen);
                Assert.Contains("GoldenHingeGameplayTutorialPopupAnimation", screen);
                Assert.NotNull(UnityEngine.Object.FindObjectOfType<TutorialGoldenHingeSceneAnimator>());
                Assert.Contains("Show Modal: GameplayTutorialAimHereRoot", play.Log.ToString());
                play.Do("tap closeButton\nwait 2\ntap continueButton\nwait 2");
                // the first shot finished: the bubble swap; the second: the remove-hinge boost unlocked with three boosts
                PlayToGoal(play, 1);
                Assert.Contains("Tutorial: OverlayBubbleSwap", play.Log.ToString());
                play.Do("touch 4 -2.5\nrelease 4 -2.5\nwait 2");
                PlayToGoal(play, 1);
                Assert.Contains("Tutorial: PopupRemoveHingeBoost", play.Log.ToString());
                // Unlocking the remove-hinge boost grants three of them.
                Assert.Equal(3, Get<alsanor.spiritbubbles.application.UserDataModel>().inventory.removeHingeBoostAmount);
                Assert.Contains("RemoveHingeBoostGameplayTutorialPopupAnimation", play.Game.Screen());
                play.Do("tap closeButton\nwait 2");
                Assert.Contains("Show root: HighlightAreaRoot", play.Log.ToString());
                Assert.DoesNotContain("[exception]", play.Log.ToString());
            }
        }

        // ---- the rules the elements rest on ----

        static LevelConfig Logic(params (int sender, int[] receivers)[] lines)
        {
            var config = new LevelConfig();
            foreach (var line in lines) {
                config.logic.logicSenders.Add(new LogicConnectionSenderConfig { id = line.sender, receiverRefs = line.receivers.ToList() });
            }
            // A receiver shared by several senders is added once.
            foreach (int receiver in lines.SelectMany(l => l.receivers).Distinct()) {
                config.logic.logicReceivers.Add(new LogicConnectionReceiverConfig { id = receiver });
            }
            return config;
        }

        [Fact]
        public void LogicNodeSendsOnlyWhenAllItsReceiversWereTriggered()
        {
            var lines = new LogicLineDeserializer(Logic((1, new[] { 10 }), (2, new[] { 11 }), (3, new[] { 12 })));
            var node = new LogicNodeBlock();
            node.Setup(new LogicNodeConfig { receiverRefs = new List<int> { 10, 11 }, senderRef = 3 }, lines);
            LogicReceiver output = lines.ResolveReceiverLines(12);
            lines.ResolveSenderLines(1).Trigger();
            // One of the node's two receivers is not enough.
            Assert.False(output.WasTriggered());
            lines.ResolveSenderLines(2).Trigger();
            Assert.True(output.WasTriggered());
            // The node adds no lines of its own.
            Assert.Equal(3, lines.LogicLines.Count);
        }

        [Fact]
        public void ADisabledLineNeverTriggersAndALineTriggersOnce()
        {
            var line = new LogicLine();
            int count = 0;
            line.onTriggered.AddListener(() => count++);
            line.Trigger();
            // The second trigger adds nothing.
            line.Trigger();
            Assert.Equal(1, count);
            var disabled = new LogicLine();
            disabled.Disable();
            disabled.Trigger();
            Assert.False(disabled.IsTriggered());
        }

        [Fact]
        public void ATriggerFiresOnlyOnceItsReceiverArmsItAndThenDisarms()
        {
            var lines = new LogicLineDeserializer(Logic((1, new[] { 10 }), (2, new[] { 11 })));
            var trigger = new LogicTriggerBlock();
            trigger.Setup(new LogicTriggerConfig { triggerType = LogicTriggerType.ShotFinished, senderRef = 1, receiverRef = 11 }, lines);
            LogicReceiver output = lines.ResolveReceiverLines(10);
            // Not yet armed, so nothing is sent.
            trigger.Trigger();
            Assert.False(output.WasTriggered());
            lines.ResolveSenderLines(2).Trigger();
            Assert.True(trigger.IsActive);
            trigger.Trigger();
            Assert.True(output.WasTriggered());
            Assert.False(trigger.IsActive);
        }

        [Theory]
        [InlineData(false, true)]  // on: attracting
        [InlineData(true, false)]  // off after on: no longer
        public void ASwitchTurnsOnAndOff(bool off, bool attracting)
        {
            var config = Logic((1, new[] { 10 }), (2, new[] { 11 }));
            var bubble = new BubbleData();
            // The group's all-destroyed sender feeds the switch-on receiver 10 and its
            // any-destroyed sender the switch-off receiver 11. The test triggers those lines
            // directly.
            config.logic.gridGroups.Add(new GridGroupConfig { id = 5, bubbleIds = { 0 }, onDestroyedAllSenderId = 1, onDestroyedAnySenderId = 2 });
            var lines = new LogicLineDeserializer(config);
            var group = new GridGroupBlock();
            group.Setup(config.logic.gridGroups[0], lines, new Dictionary<int, BubbleData> { { 0, bubble } }, new Dictionary<int, ObjectiveCollectibleData>());
            var attractor = new PowerUpAttractorSwitchBlock();
            attractor.Setup(new PowerUpAttractorSwitchConfig { switchOnRef = 10, switchOffRef = 11, gridGroupRef = 5 }, lines, new Dictionary<int, GridGroupBlock> { { 5, group } });
            lines.ResolveSenderLines(1).Trigger();
            if (off) {
                lines.ResolveSenderLines(2).Trigger();
            }
            // While on, the attractor offers the group's one node.
            Assert.Equal(attracting ? 1 : 0, attractor.GetAttractingGridNodes().Count);
        }

        [Fact]
        public void AGridGroupSendsOnAnyAndOnAllDisconnected()
        {
            var config = Logic((1, new[] { 10 }), (2, new[] { 11 }));
            config.logic.gridGroups.Add(new GridGroupConfig { bubbleIds = { 0, 1 }, onDestroyedAllSenderId = 1, onDestroyedAnySenderId = 2 });
            var lines = new LogicLineDeserializer(config);
            var bubbles = new Dictionary<int, BubbleData> { { 0, new BubbleData() }, { 1, new BubbleData() } };
            var group = new GridGroupBlock();
            group.Setup(config.logic.gridGroups[0], lines, bubbles, new Dictionary<int, ObjectiveCollectibleData>());
            // The first of two bubbles gone fires only the any line.
            group.GridNodeWasDisconnected(bubbles[0].GridNodeData);
            Assert.True(lines.ResolveReceiverLines(11).WasTriggered() || lines.LogicLines[1].IsTriggered());
            // LogicLines[0] is the all line, which waits for the second bubble.
            Assert.False(lines.LogicLines[0].IsTriggered());
            group.GridNodeWasDisconnected(bubbles[1].GridNodeData);
            Assert.True(lines.LogicLines[0].IsTriggered());
        }

        /// <summary>A row of bubbles (colors by letter: r, g, b), each adjacent to the next; '*' a power-up, 'h' a hinge on the one before.</summary>
        static List<BubbleData> Row(string spec)
        {
            // Only neighbours in the string are adjacent. A marker changes the bubble before it,
            // so a spec must not start with one, or Last throws. For "rg*b": red, then green
            // holding a power-up, then blue.
            var bubbles = new List<BubbleData>();
            foreach (char c in spec) {
                if (c == '*') {
                    bubbles.Last().powerUp = new BombPowerUpData().PowerUpData;
                } else if (c == 'h') {
                    bubbles.Last().hinge = new HingeData();
                } else {
                    var bubble = new BubbleData { color = c == 'r' ? BubbleColor.Red : c == 'g' ? BubbleColor.Green : BubbleColor.Blue };
                    if (bubbles.Count > 0) {
                        bubble.GridNodeData.adjacentNodes.Add(bubbles.Last().GridNodeData);
                        bubbles.Last().GridNodeData.adjacentNodes.Add(bubble.GridNodeData);
                    }
                    bubbles.Add(bubble);
                }
            }
            return bubbles;
        }

        static string Pick(BaseSpawnPowerUpFilter filter, string spec)
        {
            var bubbles = Row(spec);
            // One digit per bubble, markers giving none, so "rg*b" yields three digits.
            return string.Concat(bubbles.Select(b => filter.GetFilterResult(bubbles).Contains(b) ? "1" : "0"));
        }

        [Theory]
        [InlineData("NoPowerUp", "rg*b", "101")]           // never the bubble holding one; may end empty
        [InlineData("NoPowerUp", "r*", "0")]
        [InlineData("NoHinge", "rhgb", "011")]
        [InlineData("NoHinge", "rhgh", "11")]              // nothing passes: all stay
        [InlineData("AdjacentToOtherColor", "rrgg", "0110")]
        [InlineData("AdjacentToHingeOfOtherColor", "rghrr", "1010")]
        [InlineData("NotAdjacentToPowerUp", "rg*bb", "0101")]
        [InlineData("FarFromHinges", "rrhgg", "0101")]             // the hinged bubble itself passes
        [InlineData("CloseToPowerUpOnOtherColor2", "r*gbr", "1110")]
        [InlineData("CloseToPowerUp1", "r*gbr", "0100")]
        public void SpawnFiltersChooseWhereAPowerUpGoes(string filter, string row, string chosen)
        {
            // Any name not listed falls through to CloseToPowerUpOnOtherColor with 2.
            BaseSpawnPowerUpFilter f = filter == "NoPowerUp" ? new NoPowerUpFilter()
                : filter == "NoHinge" ? new NoHingeFilter()
                : filter == "AdjacentToOtherColor" ? new AdjacentToOtherColorFilter()
                : filter == "AdjacentToHingeOfOtherColor" ? new AdjacentToHingeOfOtherColorFilter()
                : filter == "NotAdjacentToPowerUp" ? new NotAdjacentToPowerUpFilter()
                : filter == "FarFromHinges" ? new FarFromHingesFilter()
                : filter == "CloseToPowerUp1" ? new CloseToPowerUpFilter(1)
                : (BaseSpawnPowerUpFilter)new CloseToPowerUpOnOtherColorFilter(2);
            Assert.Equal(chosen, Pick(f, row));
        }
    }
}
