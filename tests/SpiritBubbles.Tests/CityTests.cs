/*
 * Checks the city features by driving the running game through Play. Play takes scripted "wait"
 * and "tap" steps and returns the screen as text, which the asserts search. Earned prepares saved
 * progress by running the game once and executing the game's own commands. The save folder it
 * returns outlives that Play and is reopened by a new one. City<T> and Gameplay<T> resolve
 * services from whichever context bootstrap the live scene holds, so they work only while a Play
 * is open and that scene is loaded. The rule tests at the end instead build a bare CityModel over
 * the shipped config, which is read once and cached in static fields.
 */
using System;
using System.IO;
using alsanor.spiritbubbles;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.city.config;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay;
using alsanor.spiritbubbles.worldhub;
using Xunit;

namespace SpiritBubbles.Tests
{
    public class CityTests
    {
        // The first start's tutorial: welcome speech, highlighted node 1, the dialog's play button, the level.
        const string TUTORIAL_TO_LEVEL_1 = "wait 5\ntap continueButton\nwait 2\ntap continueButton\nwait 2\ntap continueButton\nwait 5";

        /// <summary>
        /// Takes the first CityContextBootstrap found in the scene and asks its injection binder
        /// for T. Once a level has loaded, services must come from Gameplay&lt;T&gt; instead.
        /// </summary>
        static T City<T>() => UnityEngine.Object.FindObjectOfType<CityContextBootstrap>().context.injectionBinder.GetInstance<T>();

        static T Gameplay<T>() => UnityEngine.Object.FindObjectOfType<GameplayContextBootstrap>().context.injectionBinder.GetInstance<T>();

        /// <summary>
        /// Reads the live model, so the result reflects every command and transaction already run
        /// in the current Play.
        /// </summary>
        static int Amount(Resource.Type type) => City<CityModel>().GetResources().GetAmountOfType(type);

        /// <summary>A save folder holding progress a player earned earlier, written by the game's own commands as a level's end
        /// and the tutorials write it: levels 1..levels beaten to tier, coins, resources, every city tutorial seen but the one named.</summary>
        static string Earned(int levels, int tier, int coins, int common, int rare = 0, int epic = 0, string unseen = null)
        {
            using (var play = new Play()) {
                // Gives the city scene time to start, so that the command factory can be resolved.
                play.Do("wait 5");
                var commands = City<CommandFactory>();
                for (int level = 1; level <= levels; level++) {
                    // Marks every level from 1 to levels with the same tier, so Earned(7, 1, ...)
                    // leaves nodes 001-001-001 to 001-001-007 each with one tier beaten.
                    commands.Get<SetLevelProgressCommand>().Execute(new NodePath(1, 1, level), new LevelProgress(tier, 100));
                }
                commands.Get<AwardOneTimeLevelRewardsCommand>().Execute(new LevelTierRewards { coins = coins });
                commands.Get<AwardGatheredResourcesCommand>().Execute(Resources(common, rare, epic));
                // With unseen left null, the comparison excludes no tutorial that has an id, so
                // each one gets completed.
                foreach (CityTutorial tutorial in Tutorials.GetCityTutorials()) {
                    if (tutorial.tutorialId != unseen) {
                        commands.Get<CompleteCityTutorialWithFeaturesCommand>().Execute(tutorial);
                    }
                }
                // The return sits inside the using block, so Play is disposed after SaveFolder is
                // read; the folder itself stays on disk for the next Play.
                return play.SaveFolder;
            }
        }

        /// <summary>
        /// Always adds all three types, even those with a zero amount.
        /// </summary>
        static ResourceCollection Resources(int common, int rare = 0, int epic = 0)
        {
            var resources = new ResourceCollection();
            resources.AddResource(new Resource(Resource.Type.Common, common));
            resources.AddResource(new Resource(Resource.Type.Rare, rare));
            resources.AddResource(new Resource(Resource.Type.Epic, epic));
            return resources;
        }

        /// <summary>
        /// First run: playing through the tutorial saves it as completed, so the second Play,
        /// opened on that folder, starts with no tutorial in the way. Third run: the save has seven
        /// levels beaten at tier 1, which shows the tiered dialog for node 7 instead of the
        /// no-tiers one.
        /// </summary>
        [Fact]
        public void Job1_LevelNodeOpensTheStartDialogWhoseCloseClosesItAndPlayUsesALifeAndLoadsTheLevel()
        {
            string seenTheCity;
            using (var play = new Play()) {
                play.Do(TUTORIAL_TO_LEVEL_1);
                seenTheCity = play.SaveFolder;
            }
            using (var play = new Play(seenTheCity)) {
                Assert.Contains("CityStartLevelDialogNoTiersRoot/titleLabel \"Level 1\"", play.Do("wait 5\ntap Node 001-001-001/button\nwait 2"));
                Assert.DoesNotContain("CityStartLevelDialogNoTiersRoot", play.Do("tap closeButton\nwait 2"));

                // Reopens the dialog and presses play, which loads the Gameplay scene; from there,
                // services come from Gameplay<T>.
                Assert.Contains("scenes: Gameplay", play.Do("tap Node 001-001-001/button\nwait 2\ntap playButton\nwait 5"));
                Assert.Contains("Loading level: L01, nodePath: 001-001-001, tier: 1", play.Log.ToString());
                // After play is pressed, the user's lives stand at 4.
                Assert.Equal(4, Gameplay<UserDataModel>().inventory.livesModel.lives);
            }
            using (var play = new Play(Earned(7, 1, 0, 0))) {
                string screen = play.Do("wait 5\ntap Node 001-001-007/button\nwait 2");
                Assert.Contains("rewardsPanel/tier1/completedTierPanel", screen);
                // With tier 1 beaten, tier 2 is the one offered: its coin reward is 40, and its
                // panel shows a builder icon.
                Assert.Contains("rewardsPanel/tier2/coinsLabel \"40\"\nCityStartLevelDialogRoot/rewardsPanel/tier2/builderIcon\nCityStartLevelDialogRoot/rewardsPanel/tier2/playThisTierPanel", screen);
                Assert.Contains("rewardsPanel/tier3/lockedTierPanel", screen);
            }
        }

        [Fact]
        public void Job2_ComingBackFromAWonLevelCountsTheRewardsUpKeepsTheProgressAndOpensTheNextLevel()
        {
            using (var play = new Play()) {
                play.Do("wait 5\ntap continueButton\nwait 1\ntap Node 001-001-001/button\nwait 2");
                play.WinLevel1();
                // Quitting the won level returns to the city, where the 20 earned coins, the
                // beaten tier, the saved file, node 2 and the Level 2 dialog are all checked.
                string city = play.Do("tap quitButton\nwait 10");

                Assert.Contains("coinsLabel \"20\"", city);
                Assert.Equal(1, City<CityModel>().GetTiersBeaten(new NodePath(1, 1, 1)));
                // Reads the save file directly, which proves the tier was written to disk as well
                // as held in the model.
                Assert.Contains("\"highestBeatenTier\":1", File.ReadAllText(Path.Combine(play.SaveFolder, "user_progress")));
                Assert.Contains("Node 001-001-002/button [button]", city);
                Assert.Contains("CityStartLevelDialogNoTiersRoot/titleLabel \"Level 2\"", city);
            }
        }

        [Fact]
        public void Job3_FactoryIsBuiltForCoinsCollectedAfterTimePassesAndUpgradedUntilCoinsRunOut()
        {
            // The save has 21 levels at tier 2 and 2000 coins, enough to reach Building11 and
            // Building21.
            using (var play = new Play(Earned(21, 2, 2000, 0))) {
                string select = play.Do("wait 5\ntap Building11\nwait 3\ntap buildButton\nwait 3");
                Assert.Contains("factory3/priceLabel \"2,000\"", select);
                // Two taps on factory1 leave 1500 of the 2000 coins, so building that factory
                // costs 500 and the second tap charges nothing.
                Assert.Contains("coinsLabel \"1,500\"", play.Do("tap factory1/button\ntap factory1/button\nwait 8"));

                // Half an hour later: one Common a minute.
                var factory = City<CityModel>().GetBuildingProgress(new NodePath(1, 1, 11)).factoryProgress;
                // Dating the last use 30.5 minutes back yields 30 Common when the building is
                // tapped: partial minutes are dropped, as FactoryFillsByTheMinuteUpToItsCapacity
                // also shows.
                factory.lastTimeUsed = DateTime.UtcNow.AddMinutes(-30.5);
                play.Do("tap Building11\nwait 4");
                Assert.Equal(30, Amount(Resource.Type.Common));

                Assert.Contains("upgradeButtonLabel \"1,500\"", play.Do("tap upgradeButtonRenderer\nwait 3"));
                // The upgrade costs 1500, which spends the remaining coins exactly, so no
                // out-of-coins dialog appears.
                string upgraded = play.Do("tap upgradeButton\ntap upgradeButton\nwait 6"); // a second tap does nothing more
                Assert.Contains("coinsLabel \"0\"", upgraded);
                Assert.DoesNotContain("OutOfCoinsRoot", upgraded);
                Assert.Equal(1, factory.upgradeTierIndex);
                // A further upgrade attempt with 0 coins opens the out-of-coins dialog instead,
                // and the tier index stays at 1.
                Assert.Contains("OutOfCoinsRoot/shopButton [button]", play.Do("tap upgradeButtonRenderer\nwait 3\ntap upgradeButton\nwait 3"));
                Assert.Equal(1, factory.upgradeTierIndex);

                // The one-option factory (levels 17 and 18 grant its builders) is built at once, without the select-type dialog.
                play.Do("tap dismissButton\nwait 3\ntap closeButton\nwait 3\ntap Building21\nwait 3\ntap buildButton\nwait 8");
                // Building21 gets Rare as its type without any type being chosen.
                Assert.Equal(Resource.Type.Rare, City<CityModel>().GetFactoryResourceType(new NodePath(1, 1, 21)));
            }
        }

        [Fact]
        public void Job4_MonumentIsRebuiltOnceTheCityHasItsResourcesThenShowsAlreadyBuilt()
        {
            // Ten levels beaten with 5 Common leave the monument's build button off. The 7 awarded
            // next raise the total to 12, and building then leaves 2, so the monument costs 10
            // Common.
            using (var play = new Play(Earned(10, 1, 0, 5))) {
                Assert.Contains("BuildMonumentDialogRoot/buildButton [button, off]", play.Do("wait 5\ntap Building10\nwait 3"));
                play.Do("tap closeButton\nwait 2");

                City<CommandFactory>().Get<AwardGatheredResourcesCommand>().Execute(Resources(7));
                Assert.Contains("BuildMonumentDialogRoot/buildButton [button]", play.Do("tap Building10\nwait 3"));
                string built = play.Do("tap buildButton\nwait 8");
                Assert.Equal(2, Amount(Resource.Type.Common));
                // Building the monument at node 10 opens node 11, which was locked until then.
                Assert.Contains("Node 001-001-011/button [button]", built);
                Assert.Contains("infoLabel \"You have already built this monument.\"", play.Do("tap Building10\nwait 3"));
            }
        }

        [Fact]
        public void Job4_RoadblockAndRestaurantAreBuiltWithTheirBuilders()
        {
            // With tier 2 beaten on every level, both builders have been collected (counter 2/2),
            // so the roadblock at Building15 and the restaurant at Building9 can be built.
            using (var play = new Play(Earned(15, 2, 0, 0))) {
                Assert.Contains("beaverCounterPanel/counterLabel \"2/2\"", play.Do("wait 5\ntap Building15\nwait 3"));
                play.Do("tap buildButton\nwait 8");
                Assert.True(City<CityModel>().IsBuildingBuilt(new NodePath(1, 1, 15)));

                Assert.Contains("BuildRestaurantDialogRoot/claimButton [button]", play.Do("tap Building9\nwait 3"));
                // Claiming the restaurant gives 100 coins and 5 Common.
                Assert.Contains("coinsLabel \"100\"", play.Do("tap claimButton\nwait 8"));
                Assert.Equal(5, Amount(Resource.Type.Common));
            }
        }

        [Fact]
        public void Job4_RestaurantWithoutBuildersSaysSoAndTheTraderTradesResources()
        {
            // With tier 1 only, no builders have been collected (0/2). The trader turns the 10
            // Common into 5 Rare, 50 coins and one remove-hinge boost. Since only 0 Common remain
            // after the first tap, the second tap changes nothing.
            using (var play = new Play(Earned(19, 1, 0, 10))) {
                Assert.Contains("beaverCounterPanel/counterLabel \"0/2\"", play.Do("wait 5\ntap Building9\nwait 3"));
                play.Do("tap closeButton\nwait 3");

                Assert.Contains("TraderDialogRoot/tradeButton [button]", play.Do("tap Building19\nwait 3"));
                Assert.Contains("coinsLabel \"50\"", play.Do("tap tradeButton\ntap tradeButton\nwait 6"));
                Assert.Equal(0, Amount(Resource.Type.Common));
                Assert.Equal(5, Amount(Resource.Type.Rare));
                Assert.Equal(1, City<UserDataModel>().inventory.removeHingeBoostAmount);
            }
        }

        [Fact]
        public void Job5_FirstStartTutorialSpeaksHighlightsLevelOneAndPlaysItThenSavesItCompleted()
        {
            using (var play = new Play()) {
                Assert.Contains("label \"Welcome to the city! Let's bring it back to life.\"", play.Do("wait 5"));
                Assert.Contains("speechLabel \"Tap the level to start playing.\"", play.Do("tap continueButton\nwait 2"));
                Assert.Contains("CityStartLevelDialogNoTiersRoot/playButton [button]", play.Do("tap continueButton\nwait 2"));
                Assert.Contains("scenes: Gameplay", play.Do("tap continueButton\nwait 5"));
                Assert.Contains("Completed tutorial: LAUNCH_LEVEL_FROM_MAP", play.Log.ToString());
                Assert.Contains("\"tutorialsCompleted\":[\"LAUNCH_LEVEL_FROM_MAP\"]", File.ReadAllText(Path.Combine(play.SaveFolder, "user_progress")));
            }
        }

        [Fact]
        public void Job5_MonumentTutorialExplainsHighlightsAndOpensTheRealBuildDialog()
        {
            using (var play = new Play(Earned(10, 1, 0, 10, unseen: Tutorials.MONUMENTS))) {
                // The "Starting tutorial" line may be in either the screen text or the log, so
                // both are searched together.
                Assert.Contains("Starting tutorial: MONUMENTS", play.Do("wait 5") + play.Log);
                Assert.Contains("HighlightAreaRoot/continueButton [button]", play.Do("tap continueButton\nwait 2"));
                Assert.Contains("BuildMonumentDialogRoot/buildButton [button]", play.Do("tap continueButton\nwait 3"));
                play.Do("tap buildButton\nwait 8");
                Assert.Contains("Completed tutorial: MONUMENTS", play.Log.ToString());
                Assert.True(City<CityModel>().IsBuildingBuilt(new NodePath(1, 1, 10)));
                Assert.Contains("\"MONUMENTS\"", File.ReadAllText(Path.Combine(play.SaveFolder, "user_progress")));
            }
        }

        [Fact]
        public void Job6_TheLastMonumentUnlocksParisWhichTheWorldHubOpens()
        {
            // Twenty-four levels plus 40 Common, 15 Rare and 5 Epic give enough for the last
            // monument, Building24. The save is then reopened, because the world button shows only
            // on a new start after it has been built.
            string folder = Earned(24, 1, 0, 40, 15, 5);
            using (var play = new Play(folder)) {
                Assert.DoesNotContain("worldButton", play.Do("wait 5"));
                play.Do("tap Building24\nwait 3\ntap buildButton\nwait 8");
            }
            using (var play = new Play(folder)) {
                string hub = play.Do("wait 5\ntap worldButton\nwait 5");
                // The hub loads one miniature scene per city; Paris is the second miniature, and
                // the third is locked.
                Assert.Contains("scenes: WorldHub CityMiniature CityMiniature CityMiniature", hub);
                Assert.Contains("Miniature2/cityNameLabel \"Paris\"", hub);
                Assert.Contains("Miniature3/selectButton [button, off]", hub);
                // Selecting the locked city does nothing.
                UnityEngine.Object.FindObjectOfType<WorldHubEngine>().MiniatureSelectedSignal.Dispatch(3);
                Assert.Contains("scenes: WorldHub ", play.Do("wait 5"));
                string paris = play.Do("tap Miniature2/selectButton\nwait 8");
                Assert.Contains("Node 002-001-001/button [button]", paris);
                // Selecting Paris loads city 2, whose first node is 002-001-001.
                Assert.Equal(2, City<CityModel>().city);
            }
        }

        // ---- the rules the jobs rest on, on the shipped city config ----

        static CityConfig _config;
        /// <summary>
        /// These caches are shared by every rule test in the class. Whichever test runs first pays
        /// for the one game start that fills them.
        /// </summary>
        static BalancingGeneralConfig _balancing;

        /// <summary>
        /// Each call returns a new CityModel over the given progress, with empty tutorial progress
        /// and null as the last argument, so models from different tests share only the cached
        /// config.
        /// </summary>
        static CityModel Model(CityProgress progress)
        {
            if (_config == null) {
                using (var play = new Play()) {
                    play.Do("wait 3");
                    _config = City<CityModel>().cityConfig;
                    _balancing = City<ConfigService>().GetConfig<BalancingGeneralConfig>();
                }
            }
            var model = new CityModel();
            model.Setup(_config, progress, new TutorialsProgress(), _balancing, null);
            return model;
        }

        /// <summary>
        /// Sets every level from 1 to levels to the same tier, with 0 as the second value instead
        /// of Earned's 100.
        /// </summary>
        static CityProgress Beaten(int levels, int tier)
        {
            var progress = new CityProgress();
            for (int level = 1; level <= levels; level++) {
                progress.SetLevelProgress(new NodePath(1, 1, level), new LevelProgress(tier, 0));
            }
            return progress;
        }

        [Fact]
        public void LevelsOpenOneAfterAnotherButNotPastAnUnbuiltMonumentOrRoadblock()
        {
            // With 14 levels beaten, levels up to 10 are open, but 11 waits for the monument at
            // node 10. Once it is built, levels 11 to 15 open, and 16 waits for the roadblock at
            // node 15. With only level 1 beaten, level 3 stays shut.
            CityModel model = Model(Beaten(14, 1));
            Assert.True(model.IsLevelUnlocked(new NodePath(1, 1, 1)));
            Assert.True(model.IsLevelUnlocked(new NodePath(1, 1, 10)));
            Assert.False(model.IsLevelUnlocked(new NodePath(1, 1, 11)));
            model.ModifyCity(new BuildMonumentTransaction(new NodePath(1, 1, 10)), null);
            Assert.True(model.IsLevelUnlocked(new NodePath(1, 1, 11)));
            Assert.True(model.IsLevelUnlocked(new NodePath(1, 1, 15)));
            Assert.False(model.IsLevelUnlocked(new NodePath(1, 1, 16)));
            Assert.False(Model(Beaten(1, 1)).IsLevelUnlocked(new NodePath(1, 1, 3)));
        }

        /// <summary>
        /// Beating 0, 1 or 2 tiers of node 7 makes the current tier 1, 2 or 3, and a third beaten
        /// tier still leaves it at 3. Node 9's two builders are counted once node 7's second tier
        /// has been beaten.
        /// </summary>
        [Theory]
        [InlineData(0, 1, 0)]
        [InlineData(1, 2, 0)]
        [InlineData(2, 3, 2)]
        [InlineData(3, 3, 2)]
        public void TiersAdvanceUpToTheLastAndTheSecondTierHoldsTheBuilders(int tiersBeaten, int currentTier, int restaurantBuilders)
        {
            CityModel model = Model(Beaten(7, tiersBeaten));
            Assert.Equal(currentTier, model.GetCurrentTier(new NodePath(1, 1, 7)));
            Assert.Equal(restaurantBuilders, model.GetAmountOfBuildersCollectedForBuilding(new NodePath(1, 1, 9)));
            Assert.Equal(restaurantBuilders == 2, model.HasEnoughBuildersForBuilding(new NodePath(1, 1, 9)));
        }

        [Theory]
        [InlineData(0.0, 0)]
        [InlineData(30.5, 30)]
        [InlineData(600.0, 60)]
        public void FactoryFillsByTheMinuteUpToItsCapacity(double minutes, int amount)
        {
            DateTime now = DateTime.UtcNow;
            // At one unit a minute with capacity 60: 0 minutes gives 0, 30.5 minutes gives 30
            // because partial minutes are dropped, and 600 minutes stops at the capacity of 60.
            Assert.Equal(amount, FactoryResourceCalculator.GetAmount(1f, 60, now.AddMinutes(-minutes), now));
        }

        [Fact]
        public void AFakeLastUseFillsTheFactoryToTheAskedFractionAndAZeroRateIsRefused()
        {
            DateTime now = DateTime.UtcNow;
            var tier = new FactoryUpgradeTier { resourcesPerMinute = 2f, capacity = 150 };
            // At 2 per minute with capacity 150, a last use faked for half fill reads back as 75.
            // A tier left at the default rate of zero makes the same call throw UnityException.
            Assert.Equal(75, FactoryResourceCalculator.GetAmount(2f, 150, FactoryResourceCalculator.FakeLastTimeUsedForTargetFillRate(0.5f, tier, now), now));
            Assert.Throws<UnityEngine.UnityException>(() => FactoryResourceCalculator.FakeLastTimeUsedForTargetFillRate(0.5f, new FactoryUpgradeTier { capacity = 60 }, now));
        }

        /// <summary>
        /// The 25 awarded Common minus the monument's 10 leaves 15. The trader then takes 10 Common
        /// for 5 Rare, and the restaurant adds 5 Common, giving 10 Common and 5 Rare.
        /// </summary>
        [Fact]
        public void TransactionsSpendAndEarnTheCitysResourcesOnceEach()
        {
            var progress = Beaten(24, 1);
            CityModel model = Model(progress);
            model.ModifyCity(new AwardGatheredResourcesTransaction(new Resource(Resource.Type.Common, 25)), null);
            model.ModifyCity(new BuildMonumentTransaction(new NodePath(1, 1, 10)), null);
            Assert.Equal(15, model.GetResources().GetAmountOfType(Resource.Type.Common));
            model.ModifyCity(new ProcessTraderDealResourcesTransaction(new NodePath(1, 1, 19), _config.GetTraderNodeConfig(new NodePath(1, 1, 19))), null);
            model.ModifyCity(new ClaimRestaurantResourcesTransaction(new NodePath(1, 1, 9), _config.GetRestaurantNodeConfig(new NodePath(1, 1, 9))), null);
            Assert.Equal(10, model.GetResources().GetAmountOfType(Resource.Type.Common));
            Assert.Equal(5, model.GetResources().GetAmountOfType(Resource.Type.Rare));
            // A second build of the same monument throws, and so does upgrading the factory at
            // node 11, which was never built.
            Assert.Throws<UnityEngine.UnityException>(() => model.ModifyCity(new BuildMonumentTransaction(new NodePath(1, 1, 10)), null));
            Assert.Throws<UnityEngine.UnityException>(() => model.ModifyCity(new UpgradeFactoryTransaction(new NodePath(1, 1, 11)), null));
        }

        [Fact]
        public void ANewFactoryStartsAThirdFullAndUpgradesOneTierAtATime()
        {
            var factoryPath = new NodePath(1, 1, 11);
            CityModel model = Model(Beaten(11, 2));
            model.ModifyCity(new BuildFactoryTransaction(factoryPath, _balancing, Resource.Type.Rare), null);
            FactoryProgress factory = model.GetBuildingProgress(factoryPath).factoryProgress;
            Assert.Equal(Resource.Type.Rare, model.GetFactoryResourceType(factoryPath));
            // Read at rate 0.5 and capacity 30, the fill that the new factory's stored last use
            // gives is 9.
            Assert.Equal(9, FactoryResourceCalculator.GetAmount(0.5f, 30, factory.lastTimeUsed, DateTime.UtcNow));
            model.ModifyCity(new UpgradeFactoryTransaction(factoryPath), null);
            Assert.Equal(1, factory.upgradeTierIndex);
            // Building again on a node that already holds a factory throws, whatever resource type
            // is asked for.
            Assert.Throws<UnityEngine.UnityException>(() => model.ModifyCity(new BuildFactoryTransaction(factoryPath, _balancing, Resource.Type.Common), null));
        }
    }
}
