/*
 * Drives the game's meta features end to end through scripted sessions. Each test builds a save
 * folder with Save, which runs a short first start and then rewrites the stored progress and
 * inventory through Edit. It then opens a Play session on that folder and sends it text commands
 * such as wait, tap, back, pause and resume. Results are checked against the returned screen dump,
 * the session log and the inventory read from the first injection context. Lives and Challenge
 * return inventory edits that plug into Save's inventory parameter.
 */
using System;
using System.Linq;
using Alsanor.Services.Core.Storage;
using Alsanor.Services.InAppPurchase;
using Area730.Notifications;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using alsanor.spiritbubbles;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay;
using Xunit;

namespace SpiritBubbles.Tests
{
    public class MetaTests
    {
        /// <summary>
        /// Resolves T from the injection binder of the city scene's bootstrap context, so it works
        /// only while a session has the city loaded; with no bootstrap in the scene,
        /// FindObjectOfType returns null and the member access throws.
        /// </summary>
        static T City<T>() => UnityEngine.Object.FindObjectOfType<CityContextBootstrap>().context.injectionBinder.GetInstance<T>();

        /// <summary>
        /// Reads the inventory the game itself holds, from the first context created cast to a
        /// cross context, so asserts see what scripted taps changed (coins after a purchase, lives
        /// after play) rather than what the save file said.
        /// </summary>
        static UserInventory Inventory => ((strange.extensions.context.impl.CrossContext)strange.extensions.context.impl.Context.firstContext).injectionBinder.GetInstance<UserDataModel>().inventory;

        /// <summary>A save made by a first start, then edited: the city's tutorials seen, coins earned before, the levels
        /// 1..beaten won (with the daily challenge unlocked when 10 or more), and whatever the test edits besides.</summary>
        static string Save(int coins = 5000, int beaten = 0, string[] features = null, Action<JObject> inventory = null)
        {
            // The folder is read while the first-start session is open and used after it is
            // disposed, so its files must outlive the session for Edit to load them.
            string folder;
            using (var play = new Play()) {
                // A few seconds of a fresh start let the game write the user_progress and
                // user_inventory entries that the two Edit calls below load and rewrite.
                play.Do("wait 5");
                folder = play.SaveFolder;
            }
            Edit(folder, "user_progress", p => {
                // Marks every city tutorial as completed, so the edited save starts the city
                // without its tutorials.
                p["tutorialsProgress"]["tutorialsCompleted"] = new JArray(Tutorials.GetCityTutorials().Select(t => t.tutorialId));
                // An explicit features list wins over the default; without one, beaten of 10 or
                // more unlocks the three listed features and fewer unlocks none. E.g. features
                // FIREBALL_BOOST with beaten 0 gives that one feature only.
                p["tutorialsProgress"]["featuresUnlocked"] = new JArray(features ?? (beaten >= 10 ? new[] { "RESOURCES", "TIERS", "DAILY_CHALLENGE" } : new string[0]));
                var levels = new JObject();
                // Level ids pad the number to three digits, so beaten 3 writes 001-001-001 to
                // 001-001-003, each at tier 1 with score 100; beaten 0 writes an empty map that
                // replaces whatever the first start saved.
                for (int i = 1; i <= beaten; i++) {
                    levels["001-001-" + i.ToString("D3")] = new JObject { ["highestBeatenTier"] = 1, ["highscore"] = 100 };
                }
                p["cityProgresses"]["1"]["levelsProgress"] = levels;
            });
            Edit(folder, "user_inventory", i => {
                // Coins are set before the caller's edit runs, so an inventory callback could
                // still change them.
                i["coins"] = coins;
                inventory?.Invoke(i);
            });
            return folder;
        }

        static void Edit(string folder, string key, Action<JObject> edit)
        {
            // Loads and saves through the same signing storage over the folder's base path, so the
            // edited entry is written back signed in the same way it was read.
            var store = new SbsSignedStorage(new SbsBasePathStorage(folder, new SbsFileStorage()), "STORAGE_SIGNING_SECRET_PLACEHOLDER");
            var data = store.Load(key);
            var json = JObject.Parse(data.Data);
            edit(json);
            // Writes compact JSON back under the format version that was loaded, so the entry
            // keeps its version.
            store.Save(key, json.ToString(Formatting.None), data.FormatVersion);
        }

        /// <summary>
        /// Builds an inventory edit for Save: lives count, when the next life is due, and whether
        /// extended lives were bought. Callers pass UTC times.
        /// </summary>
        static Action<JObject> Lives(int lives, DateTime next, bool extended = false) => i => {
            i["livesModel"]["lives"] = lives;
            i["livesModel"]["nextIncrementTime"] = next;
            i["livesModel"]["hasBoughtExtendedLives"] = extended;
        };

        /// <summary>A daily challenge in the save: in city `city`, the levels `levels` of branch 1 left, refreshing at `refresh`
        /// (local time, as the game keeps it), one bomb rush boost as its reward.</summary>
        static Action<JObject> Challenge(int city, int[] levels, DateTime refresh) => i => i["dailyChallengeModel"] = new JObject {
            ["uuid"] = "saved", ["refreshTime"] = refresh, ["creationTime"] = refresh.AddDays(-1), ["objective"] = 0, ["collected"] = false,
            ["city"] = city, ["valid"] = true, ["pastObjectives"] = new JArray(), ["reward"] = new JObject { ["type"] = 3, ["count"] = 1 },
            ["remainingNodes"] = new JArray(levels.Select(l => new JObject { ["city"] = city, ["branch"] = 1, ["level"] = l }))
        };

        /// <summary>
        /// Zero lives with the next due in 20 minutes: tapping play opens the out-of-lives dialog
        /// at 900, and refilling takes the default 5000 coins down to 4,100 with five lives.
        /// Playing then uses one life and no coins, leaving 4 and 4100.
        /// </summary>
        [Fact]
        public void Job1_WithNoLivesThePlayButtonOpensOutOfLivesWhoseCoinsRefillTheLivesThenPlayUsesOne()
        {
            using (var play = new Play(Save(beaten: 10, inventory: Lives(0, DateTime.UtcNow.AddMinutes(20))))) {
                string outOfLives = play.Do("wait 5\ntap Node 001-001-001/button\nwait 2\ntap playButton\nwait 2");
                Assert.Contains("OutOfLivesRoot/refillPriceLabel \"900\"", outOfLives);
                Assert.Contains("OutOfLivesRoot/watchVideoPanel/watchVideoButton [button, off]", outOfLives);
                Assert.DoesNotContain("buyExtendedLivesButton", outOfLives); // the store never connects: no offer
                // No gameplay scene loads while the lives are zero.
                Assert.DoesNotContain("scenes: Gameplay", outOfLives);

                string refilled = play.Do("tap refillLivesButton\nwait 2");
                Assert.DoesNotContain("OutOfLivesRoot/", refilled);
                Assert.Contains("buyLivesButton/amountLabel \"5\"", refilled);
                Assert.Contains("buyCoinsButton/coinsLabel \"4,100\"", refilled);

                // The same node and play taps as before now reach gameplay, since the refill left
                // lives.
                Assert.Contains("scenes: Gameplay", play.Do("tap Node 001-001-001/button\nwait 2\ntap playButton\nwait 5"));
                Assert.Equal(4, Inventory.livesModel.lives);
                Assert.Equal(4100, Inventory.coins);
            }
        }

        /// <summary>
        /// Rows give saved lives, the next increment's offset from now in seconds, extended
        /// purchase, lives expected after start, and seconds until the next life, or -1 for full.
        /// First row, with a 30-minute interval: lives due at -3500 s and -1700 s are added, 1 + 2
        /// = 3, and the next falls at +100 s.
        /// </summary>
        [Theory]
        [InlineData(1, -3500, false, 3, 100)]       // two intervals passed: two lives, the next one due 100 s later
        [InlineData(0, -86400, false, 5, -1)]      // a day: full at the maximum
        [InlineData(2, -86400, true, 8, -1)]       // extended lives: the higher maximum
        [InlineData(4, 600, false, 4, 600)]        // not due yet
        public void Job1_LivesRefillOnePerIntervalUpToTheMaximum(int lives, int nextInSeconds, bool extended, int expected, int nextDueInSeconds)
        {
            // Lives times are kept in UTC here, unlike the challenge refresh times, which are
            // local.
            DateTime next = DateTime.UtcNow.AddSeconds(nextInSeconds);
            using (var play = new Play(Save(inventory: Lives(lives, next, extended)))) {
                string city = play.Do("wait 5");
                Assert.Contains("buyLivesButton/amountLabel \"" + expected + "\"", city);
                Assert.Equal(expected, Inventory.livesModel.lives);
                if (nextDueInSeconds > 0) {
                    // The 30-second window below the expected delay allows for the time the start
                    // and its wait take.
                    Assert.InRange((Inventory.livesModel.nextIncrementTime - DateTime.UtcNow).TotalSeconds, nextDueInSeconds - 30, nextDueInSeconds);
                } else {
                    Assert.Contains("buyLivesButton/timerLabel \"Full\"", city);
                }
            }
        }

        /// <summary>
        /// Without a connected store the coin tab shows a notice and the extras tab shows only once
        /// chosen, yet boost packs still sell for coins. A 300-coin Fireball pack takes 5000 to
        /// 4,700 and adds one boost.
        /// </summary>
        [Fact]
        public void Job2_ShopsOpenTabbedWithoutStoreAndBoostPacksCostCoins()
        {
            // The FIREBALL_BOOST feature is what puts Fireball in the boosts tab; beaten stays 0.
            using (var play = new Play(Save(features: new[] { "FIREBALL_BOOST" }))) {
                Assert.Contains("TabbedShopRoot/coinShopTab", play.Do("wait 5\ntap buyCoinsButton/buyButton\nwait 2")); // the resource bar's
                // Dismisses the shop opened from the resource bar before opening the city's own.
                string shop = play.Do("tap dismissButton\nwait 2\ntap shopButton\nwait 2"); // the city's
                Assert.Contains("TabbedShopRoot/coinShopTab/disabledLabel \"No connection to the store.\"", shop);
                Assert.DoesNotContain("TabbedShopRoot/extrasShopTab", shop);

                Assert.Contains("TabbedShopRoot/extrasShopTab/disabledLabel \"No connection to the store.\"", play.Do("tap extrasTabButton\nwait 1"));
                play.Do("tap extendedLivesElement/buyButton"); // hidden with the tab's list while there is no store
                // A tap that finds no active button is logged, not thrown, so the log is checked
                // instead.
                Assert.Contains("no active button: extendedLivesElement/buyButton", play.Log.ToString());
                string boosts = play.Do("tap boostsTabButton\nwait 1");
                Assert.Contains("contentPanel/elementPrefab(Clone)/boostNameLabel \"Fireball\"", boosts);

                // Opens the Fireball element's pack dialog; the shop item's own button then buys
                // the first pack.
                string packs = play.Do("tap elementPrefab(Clone)/buyButton\nwait 2");
                Assert.Contains("BoostShopDialogRoot/items/shopItem(Clone)/priceLabel \"300\"", packs);
                string bought = play.Do("tap items/shopItem(Clone)/button\nwait 2");
                Assert.Contains("Show Modal: PurchaseSuccessfulRoot", play.Log.ToString());
                Assert.Contains("buyCoinsButton/coinsLabel \"4,700\"", bought);
                Assert.Equal(1, Inventory.fireballBoostAmount);
                Assert.Equal(4700, Inventory.coins);
            }
        }

        /// <summary>
        /// With purchases set to succeed and a user id present, the shop connects and the first
        /// coins element adds 500 to 100. The finally block puts both statics back, so later tests
        /// see the store unconnected again.
        /// </summary>
        [Fact]
        public void Job2_WhenTheStoreTakesPaymentACoinsPackFromTheShopAddsItsCoins()
        {
            StoreStandIn.TestSetPurchasesSucceed(true);
            Alsanor.Services.SBS.Authentication.GetUserContext().user_id = "signed-in"; // the purchase service waits for the backend's sign-in
            try {
                using (var play = new Play(Save(coins: 100))) {
                    string shop = play.Do("wait 5\ntap shopButton\nwait 2");
                    Assert.DoesNotContain("No connection to the store.", shop);
                    // A store purchase completes over several frames, so this waits longer than
                    // the coin-only buys.
                    string bought = play.Do("tap elementPrefab(Clone)/buyButton\nwait 8");
                    Assert.Contains("Show Modal: PurchaseSuccessfulRoot", play.Log.ToString());
                    Assert.Equal(600, Inventory.coins); // coins_tiny: 500
                    Assert.Contains("buyCoinsButton/coinsLabel \"600\"", bought);
                    // The purchase path must log no exception along the way.
                    Assert.DoesNotContain("[exception]", play.Log.ToString());
                }
            } finally {
                StoreStandIn.TestSetPurchasesSucceed(false);
                Alsanor.Services.SBS.Authentication.GetUserContext().user_id = null;
            }
        }

        /// <summary>
        /// With 100 coins a 300-coin pack opens the out-of-coins dialog. Its shop button leads to
        /// the coin shop without tabs, and coins and Fireball count stay as saved.
        /// </summary>
        [Fact]
        public void Job2_TooFewCoinsForABoostPackOpenOutOfCoinsThenTheCoinsShopAndNothingIsTaken()
        {
            using (var play = new Play(Save(coins: 100, features: new[] { "FIREBALL_BOOST" }))) {
                play.Do("wait 5\ntap shopButton\nwait 2\ntap boostsTabButton\nwait 1\ntap elementPrefab(Clone)/buyButton\nwait 2");
                Assert.Contains("OutOfCoinsRoot/shopButton [button]", play.Do("tap items/shopItem(Clone)/button\nwait 2"));
                // Both buttons are named shopButton; the tap reaches the dialog's because the
                // city's is covered.
                string coinsShop = play.Do("tap shopButton\nwait 2"); // the dialog's: the city's lies under it
                Assert.Contains("CoinsShopNoTabsRoot/", coinsShop);
                Assert.Contains("\"No connection to the store.\"", coinsShop);
                Assert.Equal(100, Inventory.coins);
                Assert.Equal(0, Inventory.fireballBoostAmount);
            }
        }

        /// <summary>
        /// A challenge with levels 7 and 3 left shows 3/5, since two of five remain. Show me closes
        /// the dialog and brings the camera to level 7's height. Completing 7 removes it;
        /// completing 8, not in the list, changes nothing, leaving only 3.
        /// </summary>
        [Fact]
        public void Job3_TheResourceBarPanelOpensTheDailyChallengeWhoseShowMeFocusesARemainingLevelAndWinsRemoveLevels()
        {
            // A refresh five hours ahead keeps the challenge running for the whole test.
            using (var play = new Play(Save(beaten: 10, inventory: Challenge(1, new[] { 7, 3 }, DateTime.Now.AddHours(5))))) {
                Assert.Contains("dailyChallengePanel/countLabel \"3/5\"", play.Do("wait 5"));
                string dialog = play.Do("tap getDetailsButton\nwait 2");
                Assert.Contains("DailyChallengeProgressDialogRoot/objectiveCountLabel \"3/5\"", dialog);
                Assert.Contains("DailyChallengeProgressDialogRoot/goToLevelText \"Show me\"", dialog);

                Assert.DoesNotContain("DailyChallengeProgressDialogRoot/", play.Do("tap goToLevelButton\nwait 2"));
                var camera = UnityEngine.Object.FindObjectOfType<PinchZoomBehaviour>().targetCamera.transform.position;
                var node = UnityEngine.GameObject.Find("Node 001-001-007").transform.position;
                // Only the height is compared, to one decimal place.
                Assert.Equal(node.y, camera.y, 1);

                // Commands are taken from the city's factory and run directly instead of playing
                // the levels.
                City<CommandFactory>().Get<DailyChallengeLevelCompleteCommand>().Execute(new NodePath(1, 1, 7));
                City<CommandFactory>().Get<DailyChallengeLevelCompleteCommand>().Execute(new NodePath(1, 1, 8)); // not in it
                Assert.Equal(new[] { new NodePath(1, 1, 3) }, Inventory.dailyChallengeModel.remainingNodes);
            }
        }

        /// <summary>
        /// A challenge in city 2 while city 1 is open makes Show me open the different-city dialog
        /// instead of moving the camera.
        /// </summary>
        [Fact]
        public void Job3_ShowMeForAChallengeOfAnotherCityTellsOfIt()
        {
            using (var play = new Play(Save(beaten: 10, inventory: Challenge(2, new[] { 1 }, DateTime.Now.AddHours(5))))) {
                Assert.Contains("DailyChallengeDifferentCityDialogRoot", play.Do("wait 5\ntap getDetailsButton\nwait 2\ntap goToLevelButton\nwait 2"));
            }
        }

        /// <summary>
        /// An empty remaining list makes the start show the reward at 5/5 and x1, add one bomb rush
        /// boost and mark it collected. A second session on the same folder shows no reward and the
        /// boost count stays 1, so the collected flag was saved.
        /// </summary>
        [Fact]
        public void Job3_AChallengeWithAllLevelsWonGivesItsRewardAtTheCityStartOnce()
        {
            string save = Save(beaten: 10, inventory: Challenge(1, new int[0], DateTime.Now.AddHours(5)));
            using (var play = new Play(save)) {
                string reward = play.Do("wait 5");
                Assert.Contains("DailyChallengeRewardDialogRoot/objectiveCountLabel \"5/5\"", reward);
                Assert.Contains("DailyChallengeRewardDialogRoot/rewardCountLabel \"x1\"", reward);
                Assert.Equal(1, Inventory.bombRushBoostAmount);
                Assert.True(Inventory.dailyChallengeModel.collected);
                Assert.DoesNotContain("DailyChallengeRewardDialogRoot/", play.Do("tap claimButton\nwait 2"));
            }
            using (var play = new Play(save)) {
                play.Do("wait 5");
                Assert.DoesNotContain("DailyChallengeRewardDialogRoot", play.Log.ToString());
                Assert.Equal(1, Inventory.bombRushBoostAmount);
            }
        }

        /// <summary>
        /// Moving refreshTime into the past mid-session hides the panel within two seconds. A save
        /// whose refresh passed a minute ago then gets a new challenge at the next start: a new
        /// uuid, five levels, 0/5, and a refresh time of 08:00 local.
        /// </summary>
        [Fact]
        public void Job3_AtItsHourTheChallengeEndsAndTheNextStartMakesANewOneEndingAtTheConfiguredHour()
        {
            string save = Save(beaten: 10, inventory: Challenge(1, new[] { 2 }, DateTime.Now.AddHours(5)));
            using (var play = new Play(save)) {
                Assert.Contains("ResourceBarRoot/dailyChallengePanel/", play.Do("wait 5"));
                Inventory.dailyChallengeModel.refreshTime = DateTime.Now.AddSeconds(-1);
                Assert.DoesNotContain("ResourceBarRoot/dailyChallengePanel/", play.Do("wait 2"));
            }
            // Rewrites the challenge after the first session has closed, over whatever that
            // session saved.
            Edit(save, "user_inventory", Challenge(1, new[] { 2 }, DateTime.Now.AddMinutes(-1)));
            using (var play = new Play(save)) {
                Assert.Contains("dailyChallengePanel/countLabel \"0/5\"", play.Do("wait 5"));
                var challenge = Inventory.dailyChallengeModel;
                Assert.NotEqual("saved", challenge.uuid);
                Assert.Equal(5, challenge.remainingNodes.Count);
                // At 07:30 this expects 08:00 today; at 09:00, 08:00 tomorrow.
                DateTime next = DateTime.Today.AddHours(8) > DateTime.Now ? DateTime.Today.AddHours(8) : DateTime.Today.AddDays(1).AddHours(8);
                Assert.Equal(next, challenge.refreshTime);
            }
        }

        /// <summary>
        /// Checks help, Facebook login, the music toggle, the lives notification opt-out, and that
        /// the language button shows only once the languageSwitch flag is turned on.
        /// </summary>
        [Fact]
        public void Job4_SettingsHelpFacebookSoundAndNotificationTogglesAndTheLanguageList()
        {
            using (var play = new Play(Save())) {
                // Opens settings, then tries the city's settings button, which lies under the
                // dialog, then help and the Facebook login.
                string general = play.Do("wait 5\ntap settingsButton\nwait 2\ntap cityRoot/settingsButton\ntap helpshiftHelpButton\nwait 1\ntap loggedOutPanel/button\nwait 2");
                Assert.Contains("no active button: cityRoot/settingsButton", play.Log.ToString()); // under the open dialog
                Assert.Contains("[log] Helpshift showFAQs", play.Log.ToString());
                Assert.Contains("FACEBOOK SERVICE: User cancelled login", play.Log.ToString());
                Assert.Contains("facebookPanel/loggedOutPanel/button [button]", general);
                Assert.DoesNotContain("languageButton", general); // the shipped languageSwitch flag is off

                Assert.Contains("MapSettingsDialogRoot/settingsPanel/musicToggle [toggle, on]", play.Do("tap generalPanel/settingsButton\nwait 1"));
                // Turning music off and the lives notification toggle off; the latter is stored
                // below as an opt-out set to true.
                Assert.Contains("settingsPanel/lifesRefilledNotificationsToggle [toggle, off]", play.Do("tap musicToggle\ntap lifesRefilledNotificationsToggle"));
                // Music level becomes 0 while the untouched sound effects level stays 1.
                Assert.Equal(0, UnityEngine.PlayerPrefs.GetInt("AUDIO_LEVEL_PERSISTENCE_Music"));
                Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("AUDIO_LEVEL_PERSISTENCE_SFX"));
                Assert.Contains("LivesRefilled\":true", UnityEngine.PlayerPrefs.GetString("PLAYER_PREFS_USER_SETTINGS"));

                DebugOptions.Instance.featureFlagsOverrideEnable.languageSwitch = true; // as the debug dialog's feature flag toggle does
                // Closes both dialogs and reopens settings so the language button is built with
                // the flag now on.
                string list = play.Do("tap closeButton\nwait 1\ntap closeButton\nwait 1\ntap settingsButton\nwait 2\ntap languageButton\nwait 2");
                Assert.Contains("GenericListRoot", list);
            }
        }

        /// <summary>
        /// Three sessions without a crash, two earlier rounds and a won level make the rate-me
        /// prompt appear after the win. No leads to feedback, then to a Helpshift conversation and
        /// thanks, and the answer is saved in the folder's PlayerPrefs.json.
        /// </summary>
        [Fact]
        public void Job6_AfterAWonLevelInTheThirdRoundRateMeAsksAndNoLeadsToFeedbackThenThanksAndIsKept()
        {
            using (var play = new Play(Save(beaten: 3))) {
                play.Do("wait 5");
                LocalHistory.Instance.sessionsSinceLastCrash = 3;
                LocalHistory.Instance.OnStartRound(1); // two rounds played before this one
                LocalHistory.Instance.OnStartRound(2);
                play.Do("tap Node 001-001-001/button\nwait 2");
                play.WinLevel1();
                string yesNo = play.Do("tap quitButton\nwait 8");
                Assert.Equal(5, Inventory.livesModel.lives); // the won level gives its life back
                Assert.Contains("RateMeYesNoRoot/noButton [button]", yesNo);
                // Cleared here so the check below sees only calls made from the feedback path.
                Helpshift.HelpshiftSdk.Calls.Clear();
                Assert.Contains("RateMeFeedbackRoot/okButton [button]", play.Do("tap noButton\nwait 2"));
                Assert.Contains("RateMeThankYouRoot/okButton [button]", play.Do("tap okButton\nwait 2"));
                Assert.Contains("showConversation", Helpshift.HelpshiftSdk.Calls);
                Assert.DoesNotContain("RateMeThankYouRoot/", play.Do("tap okButton\nwait 2"));
                // The flag sits escaped inside a JSON string in that file, hence the escaped
                // quotes.
                Assert.Contains("\\\"didNotLikeCurrentVersion\\\":true", System.IO.File.ReadAllText(System.IO.Path.Combine(play.SaveFolder, "PlayerPrefs.json")));
            }
        }

        /// <summary>
        /// Rows give levels beaten, sessions since the last crash, rounds this session and the
        /// expected failure string. The config needs level 3, three sessions and three rounds, so
        /// each row falls short on at most one. The -1 row fails only minRounds, so -1 sessions
        /// passes the crash check.
        /// </summary>
        [Theory]
        [InlineData(3, 3, 3, "")]
        [InlineData(2, 3, 3, "minLevel")]
        [InlineData(3, 2, 3, "recentCrash")]
        [InlineData(3, -1, 2, "minRounds")]
        public void Job6_RateMeConditions(int beaten, int sessionsSinceCrash, int rounds, string failed)
        {
            var progress = new UserProgress();
            for (int i = 1; i <= beaten; i++) {
                // Beaten levels go on city 1, branch 1, at tier 1, meeting minTierOnLevel.
                progress.GetCityProgress(1).SetLevelProgress(new NodePath(1, 1, i), new LevelProgress(1, 100));
            }
            var history = new LocalHistorySerialized { sessionsSinceLastCrash = sessionsSinceCrash, roundsInCurrentSession = rounds };
            var config = new RateMeConditions { isEnabled = true, minSessionsWithoutCrash = 3, minCity = 1, minLevelOnMainInCity = 3, minTierOnLevel = 1, minRoundsInSession = 3, minHoursBetweenDisplay = 24 };
            Assert.Equal(failed, new RateMeConditionsCalculator(config, history, progress).FailureString);

            // Shown 23 hours ago, inside the 24-hour gap, so the failure names time.
            history.rateMe.lastShowedAt = DateTime.UtcNow.AddHours(-23);
            Assert.Contains("time", new RateMeConditionsCalculator(config, history, progress).FailureString);
            // 25 hours clears the gap, so neverShowAgain comes first in the comma-separated
            // failures.
            history.rateMe.lastShowedAt = DateTime.UtcNow.AddHours(-25);
            history.rateMe.neverShowAgain = true;
            Assert.Equal("never", new RateMeConditionsCalculator(config, history, progress).FailureString.Split(',')[0]);
        }

        /// <summary>
        /// Going to the background schedules lives, daily and retention notifications at the
        /// expected times. After opting out of lives and daily notifications, only retention is
        /// scheduled. A brief return does not schedule it a second time.
        /// </summary>
        [Fact]
        public void Job7_GoingToTheBackgroundSchedulesTheNotificationsTheOptOutsAllowAtTheirTimes()
        {
            using (var play = new Play(Save(beaten: 10, inventory: Lives(2, DateTime.UtcNow.AddMinutes(10))))) {
                play.Do("wait 8"); // the engine cancels what was scheduled 5 s after the start
                // Cleared so that only what the pause schedules is counted.
                AndroidNotifications.Scheduled.Clear();
                play.Do("pause\nwait 1");
                // Keys each notification by its title's first word; ToDictionary would throw on
                // two with the same word.
                var scheduled = AndroidNotifications.Scheduled.ToDictionary(n => n.Title.Split(' ')[0], n => n.Delay);
                Assert.All(AndroidNotifications.Scheduled, n => Assert.Contains($"[log] AndroidNotifications.scheduleNotification id {n.Id} \"{n.Title}\" in {n.Delay}", play.Log.ToString()));
                // Compares the keys in the order the notifications were scheduled.
                Assert.Equal(new[] { "Lives", "Daily", "San" }, scheduled.Keys);
                Assert.Equal(70, scheduled["Lives"].TotalMinutes, 0); // 10 min, then 2 × 30
                Assert.InRange(DateTime.Now.Add(scheduled["Daily"]).Hour, 10, 13);        // after 48 h, in the morning
                Assert.InRange(scheduled["Daily"].TotalHours, 34, 60);
                Assert.InRange(DateTime.Now.Add(scheduled["San"]).Hour, 18, 22);          // retention: after 7 days, in the evening
                Assert.InRange(scheduled["San"].TotalDays, 6.4, 7.9);

                // Opts out through the settings service rather than the toggles.
                City<IUserSettingsService>().SetNotificationOptOutFor(NotificationReason.LivesRefilled, true);
                City<IUserSettingsService>().SetNotificationOptOutFor(NotificationReason.DailyChallenge, true);
                // Kept so the resume can be shown to clear exactly once.
                int cleared = AndroidNotifications.ClearCount;
                play.Do("resume\nwait 6"); // coming back clears what was shown
                Assert.Equal(cleared + 1, AndroidNotifications.ClearCount);
                play.Do("pause\nwait 1");
                // With both opt-outs set, only the retention notification is scheduled.
                Assert.Equal(new[] { "San" }, AndroidNotifications.Scheduled.Select(n => n.Title.Split(' ')[0]));
                play.Do("resume\nwait 1\npause\nwait 1"); // back too briefly to clear them: they are not scheduled twice
                Assert.Equal(new[] { "San" }, AndroidNotifications.Scheduled.Select(n => n.Title.Split(' ')[0]));
            }
        }

        /// <summary>
        /// Outside CI the city has no debug button. In CI it opens debug options, where
        /// dont-use-lives keeps all five lives through a played level.
        /// </summary>
        [Fact]
        public void Job8_InTheCiEnvironmentTheCityDebugButtonOpensDebugOptionsWhoseDontUseLivesKeepsTheLives()
        {
            using (var play = new Play(Save())) {
                // With the environment the build ships with, the debug button is absent.
                Assert.DoesNotContain("debugOptionsButton", play.Do("wait 5"));
            }
            using (var play = new Play(Save())) {
                // The environment comes from Resources/Config/SbsEnvironmentId (production as shipped); a CI build sets CI.
                SbsEnvironment.CurrentEnvironment = SbsEnvironment.Environment.CI;
                string debug = play.Do("wait 5\ntap debugOptionsButton\nwait 2");
                Assert.Contains("DebugOptionsRoot/dismissButton [button]", debug);
                // The toggle's state is matched as a prefix, since more may follow on after it.
                Assert.Contains("dontUseLivesToggle [toggle, on", play.Do("tap dontUseLivesToggle"));
                Assert.DoesNotContain("DebugOptionsRoot/", play.Do("tap dismissButton\nwait 2"));
                Assert.True(DebugOptions.Instance.dontUseLives);
                Assert.Contains("scenes: Gameplay", play.Do("tap Node 001-001-001/button\nwait 2\ntap playButton\nwait 5"));
                // The level started but the lives stayed at five.
                Assert.Equal(5, Inventory.livesModel.lives);
            }
        }

        /// <summary>
        /// The back key opens the quit dialog, and the application quits only after its quit button
        /// is tapped.
        /// </summary>
        [Fact]
        public void Job5_TheBackButtonOnTheCityOpensTheQuitDialogWhoseQuitEndsTheApplication()
        {
            using (var play = new Play(Save())) {
                Assert.Contains("QuitDialogRoot/quitButton [button]", play.Do("wait 5\nback\nwait 2"));
                Assert.False(play.Game.Quit);
                play.Do("tap quitButton\nwait 2");
                Assert.True(play.Game.Quit);
            }
        }
    }
}
