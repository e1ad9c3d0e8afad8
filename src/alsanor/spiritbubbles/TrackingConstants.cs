using System;
using Object = UnityEngine.Object;

namespace alsanor.spiritbubbles
{
	/// <summary>
	/// Each string here is a form field name or value exactly as tracked. Renaming a C# member
	/// changes nothing that is sent, but changing a string does. Some field names repeat across
	/// groups: "loc" in HardCurrency, CityTransactions and PaymentFunnel; "uuid" in DailyChallenge
	/// and PaymentFunnel; and "lvl_id" as both Level.ID and Progress.LAST_PLAYED_LEVEL_ID. The
	/// "city" field in the examples is DailyChallenge.CITY's string, while Level.CITY is "lvl_cty".
	/// </summary>
	public static class TrackingConstants
	{
        #region Hard Currency events

        // Event: Client > Server
        // Source: HardCurrencyTrackingService.cs
        // Encoding: form-urlencoded
        // Example: "hac=True&hct=refill_lives&hci=life&ams=5100&loc=boost_shop"
        public static class HardCurrency
        {
            // The event name for hard currency.
            public const string HARD_CURRENCY = "hac";

            // Parameter for the hard currency event; sets the type of hard currency event (i.e. purchase of an item)
            public const string HACT_TYPE = "hct";
            // Parameter for the hard currency event; sets the item name.
            public const string HACT_ITEM_NAME = "hci";
            // Parameter for the hard currency event; sets the amount of items bought.
            public const string HACT_AMOUNT_BOUGHT = "amb";
            // Parameter for the hard currency event; sets the amount of coins spent.
            public const string HACT_COINS_SPENT = "ams";
            // Parameter for the hard currency event; sets the location of the tracking call.
            public const string HACT_LOCATION = "loc";
            // Parameter for the hard currency event; sets the origin of the tracking call to the resource bar within the UI.
            public const string HACT_LOCATION_RESOURCE_BAR = "resource_bar";
            // Parameter for the hard currency event; sets the origin of the tracking call to the boost shop.
            public const string HACT_LOCATION_BOOST_SHOP = "boost_shop";
            // Parameter for the hard currency event; sets the location of the tracking call to within the city.
            public const string HACT_LOCATION_CITY = "city";

            /// <summary>
            /// Values for the HACT_TYPE field "hct", e.g. "hct=refill_lives" in the example above.
            /// The three boost values share their prefixes with the GameStatistics boost fields,
            /// and UseBoost's example sends "boost_type=bst_bmb_rsh", the BOOST_BOMB_RUSH string.
            /// </summary>
            public static class Types
            {
                // Parameter value for the hard currency event; describes a refill of hearts (i.e. "lives").
                public const string REFILL_LIVES = "refill_lives";
                // Parameter value for the hard currency event; describes an upgrade of a factory.
                public const string UPGRADE_FACTORY = "upgrade_factory";
                // Parameter value for the hard currency event; describes the building of a factory.
                public const string BUILD_FACTORY = "build_factory";
                // Parameter value for the hard currency event; describes the purchase of extra shots (before a level round).
                public const string EXTRA_SHOTS = "extra_shots";
                // Parameter value for the hard currency event; describes a trader request.
                public const string TRADER_REQUEST = "trader_request";
                // Parameter value for the hard currency event; describes a "Remove hinge" boost purchase.
                public const string BOOST_REMOVE_HINGE = "bst_rm_hinge";
                // Parameter value for the hard currency event; describes a "Fireball" boost purchase.
                public const string BOOST_FIREBALL = "bst_fireball";
                // Parameter value for the hard currency event; describes a "Bomb rush" boost purchase.
                public const string BOOST_BOMB_RUSH = "bst_bmb_rsh";

                /// <summary>
                /// Gets the hard currency type value for the given boost type.
                /// </summary>
                /// <param name="boostType">The type of boost to check.</param>
                /// <returns>The hard currency type value of that boost type.</returns>
                public static string ForBoost(gameplay.BoostType boostType)
				{
                    // Only RemoveHinge, Fireball and BombRush map to a value; every other
                    // BoostType falls into the default branch. Adding a boost type needs a new
                    // case here.
                    switch (boostType)
					{
                        case gameplay.BoostType.RemoveHinge:
                            return BOOST_REMOVE_HINGE;
                        case gameplay.BoostType.Fireball:
                            return BOOST_FIREBALL;
                        case gameplay.BoostType.BombRush:
                            return BOOST_BOMB_RUSH;
                        default:
                            SBDebug.LogError("Invalid boost type", boostType.ToString());
                            // Returns a marker string instead of throwing, so the caller always
                            // gets a value and the unknown type still shows up in the log.
                            return "___invalid_boost";
					}
				}
            }
        }

        #endregion

        #region City Transaction events

        // Event: Client > Server
        // Source: CityTransactionTracker.cs
        // Encoding: form-urlencoded
        public static class CityTransactions
        {
            // The transaction happened at such location (e.g. lvl_select)
            public const string LOCATION = "loc";
            // The transaction type (e.g. "factory_upgrade")
            public const string TRANSACTION_NAME = "ta";
            // The acquisition of coins (negative value indicates consumption)
            public const string NET_COINS = "nc";
            // The acquisition of the common resource (negative value indicates consumption)
            public const string NET_RESOURCE1 = "nr1";
            // The acquisition of the rare resource (negative value indicates consumption)
            public const string NET_RESOURCE2 = "nr2";
            // The acquisition of the epic resource (negative value indicates consumption)
            public const string NET_RESOURCE3 = "nr3";
            // The acquisition Remove Hinge boosts (negative value indicates consumption)
            public const string NET_BOOST1 = "nb1";
            // The acquisition Removed Fireball boosts (negative value indicates consumption)
            public const string NET_BOOST2 = "nb2";
            // The acquisition Remove Bomb Rush (negative value indicates consumption)
            public const string NET_BOOST3 = "nb3";
            // Amount of required builders
            public const string BUILDERS_REQUIRED = "bldr_req";
            // The current tier of the factory
            public const string FACTORY_CURRENT_TIER = "fac_tier";
            // The fill % of the factory, e.g. 60
            public const string FACTORY_FILL_PERCENT = "fac_fill";
            // Identifier of a building instance (e.g. "factory_02")
            public const string BUILDING_IDENTIFIER = "bldg_id";
        }
		#endregion

        #region Daily Challenge events

        // Event: Client > Server
        // Source: DailyChallengeTracker.cs
        // Encoding: form-urlencoded
        // Example: "hac=False&uuid=A31D0377-A391-4948-B4D3-41B50B0111CD&o_index=4&r_type=coin&r_amount=250&chl_state=in_progress&city=t01-b1-e1_city_1&itms_remain=1,1,1,1&start_ts=1522237788"
        public static class DailyChallenge
        {
            // The UUID of a daily challenge.
            public const string UUID = "uuid";
            // The objective index of a daily challenge.
            public const string OBJECTIVE_INDEX = "o_index";
            // The reward type of a daily challenge.
            public const string REWARD_TYPE = "r_type";
            // The reward amount of a daily challenge.
            public const string REWARD_AMOUNT = "r_amount";
            // The tracking step identifier.
            public const string STATE = "chl_state";
            // The city identifier.
            public const string CITY = "city";
            // The remaining items for this daily challenge.
            public const string ITEMS_REMAINING = "itms_remain";
            // The start timestamp of the challenge.
            public const string START_TIME = "start_ts";

            /// <summary>
            /// Values for the STATE field "chl_state". The example above sends
            /// "chl_state=in_progress".
            /// </summary>
            public static class Step
            {
	            // Step for expired challenges.
	            public const string TIME_UP = "timeup";
                // Step for invalid challenges.
                public const string INVALID = "invalid";
	            // Step for collected challenges.
	            public const string COLLECTED = "collected";
	            // Step for currently active challenges.
	            public const string IN_PROGRESS = "in_progress";
            }
        }
        #endregion

        #region Facebook events

        // Event: Client > Server
        // Encoding: form-urlencoded
        // Example:
        //  - login: hac=False&pfbf=4&action=login&pfbf_lvl=1-1-1-1-1&city=t01-b1-e1_city_1&fbf_r=2
        //  - invite: hac=False&pfbf=1&action=invite&pfbf_lvl=1-1-1-1-1&city=t01-b1-e1_city_1&fbf_r=2
        //  - delete: hac=False&pfbf=-1&action=logout&pfbf_lvl=1-1-1-1-1&city=t01-b1-e1_city_1&fbf_r=3
        public static class Facebook
        {
            // Parameter that tells the amount of friends the user *is friends with* (the user might have more friends on Facebook!).
            public const string FRIEND_AMOUNT = "pfbf";
            // Parameter that tells the amount of friends the user *is friends with* (the user might have more friends on Facebook!), summed up per level.
            public const string FRIEND_AMOUNT_LEVEL = "pfbf_lvl";
            // Parameter that stores the rank of the user among the Facebook friends.
			public const string LEVEL_RANK = "fbf_r";
            // Parameter to identify the given action.
            public const string ACTION = "action";

            /// <summary>
            /// Values for ACTION. The delete example above sends "action=logout", the Logout value.
            /// </summary>
            public static class Actions
            {
                // Action for someone who logged in to Facebook through the app.
                public const string Login = "login";
                // Action for someone who disconnected their Facebook account.
                public const string Logout = "logout";
                // Action for signaling that the login to Facebook failed.
                public const string LoginFailed = "login_failed";
            }
		}
        #endregion

        #region Funnel events

        // Event: Client > Server
        // Encoding: form-urlencoded
        // Example: "step_number=3&step_description=loaded_state"
        public static class Funnel
        {
            // Parameter that identifies the step number.
            public const string STEP_NUMBER = "step_number";
            // Parameter with the optional description of the step.
            public const string STEP_DESCRIPTION = "step_description";
        }
        #endregion

        #region Game Statistics

        // Event: Client > Server
        // Encoding: form-urlencoded
        public static class GameStatistics
        {
            // Remove hinge boosts bought
            public const string BOOST_REMOVE_HINGE_BOUGHT = "bst_rm_hinge_bought";
            // Remove hinge boosts used
            public const string BOOST_REMOVE_HINGE_USED = "bst_rm_hinge_used";
            // Fireball boosts bought
            public const string BOOST_FIREBALL_BOUGHT = "bst_fireball_bought";
            // Fireball boosts used
            public const string BOOST_FIREBALL_USED = "bst_fireball_used";
            // Bomb rush boosts bought
            public const string BOOST_BOMB_RUSH_BOUGHT = "bst_bmb_rsh_bought";
            // Bomb rush boosts used
            public const string BOOST_BOMB_RUSH_USED = "bst_bmb_rsh_used";
            // Coins spent
            public const string COINS_SPENT = "sp_coins";
        }
        #endregion

	    #region General Tracking Events

        // Event: Client > Server
        // Source: UserTrackingSignalService.cs
        // Encoding: form-urlencoded
        // Example: "hac=False&game_lng=de"
        public static class General
	    {
		    // The parameter for the current language code.
		    public const string GAME_LANGUAGE = "game_lng";
	    }

        #endregion

	    #region Generic Events

        /// <summary>
        /// Bare event names with no parameter constants of their own, unlike the other groups.
        /// </summary>
        public static class GenericEvents
        {
            public const string FORCE_UPDATE = "force_update";
            public const string SOFT_UPDATE_AFTER_ERROR = "soft_update_after_error";
            public const string SOFT_UPDATE_CLICKED = "soft_update_clicked";
            public const string APPLY_EXTENDED_LIVES_FROM_SHARED_INVENTORY = "apply_extended_lives_from_shared_inventory";
            public const string QUIT = "quit";
        }

        #endregion

        #region Level events

        // Event: Client > Server
        // Encoding: form-urlencoded
        // Example: "hac=False&lvl_brch=E1&city=t01-b1-e1_city_1&lvl_id=91&lvl_ep=1&lvl_lvl=10&lvl_cty=1"
        public static class Level
        {
            // Current city nodes
            public const string CITY = "lvl_cty";
            // Current level branch
            public const string BRANCH = "lvl_brch";
            // Current level node in the current level branch
            public const string LEVEL = "lvl_lvl";
            // Current tier node in the level branch
            public const string TIER = "lvl_ep";
            // Current id of the level that was started
            public const string ID = "lvl_id";
        }
        #endregion

        #region Payment Funnel events

        // Event: Client > Server
        // Source: *Events.cs
        // Encoding: form-urlencoded
        public static class PaymentFunnel
        {
            // A shared UUID generated at the beginning of each payment flow
            public const string PAYMENT_FUNNEL_UUID = "uuid";
            // Normal or hard currency flow
            public const string PAYMENT_FUNNEL_FLOW = "flow";
            // Amount of coins that were required to be able to purchase the good (value = 0 if it was not a hard currency event)
            public const string PAYMENT_FUNNEL_COINS_REQUIRED = "coins_req";
            // Whether the product that was purchased was 'Extended Lives' which comes with additional tracking parameters attached
            public const string PAYMENT_FUNNEL_IS_EXTENDED_LIVES_PURCHASE = "ext_lvs";
            // The location where the purchase event took place (e.g. 'boost shop')
            public const string PAYMENT_FUNNEL_LOCATION = "loc";
            // The message that the event is supposed to carry (e.g. direct message from Fyber, or the error messaeg from PayPal)
            public const string PAYMENT_FUNNEL_MESSAGE = "message";
            // Product id of the purchased product
            public const string PAYMENT_FUNNEL_PRODUCT_ID = "prodid";
            // The transaction id of the payment / purchase event
            public const string PAYMENT_FUNNEL_ORDER_ID = "order_id";
            // The payment funnel step
            public const string PAYMENT_FUNNEL_STEP = "step";
            // Step index of the tracking step
            public const string PAYMENT_FUNNEL_STEP_INDEX = "step_index";

            /// <summary>
            /// Values for PAYMENT_FUNNEL_STEP, sent under the field name "step".
            /// </summary>
            public static class Step
            {
                public const string OPEN_SHOP = "open_shop";
                public const string CANCELLED = "cancelled";
                public const string BUY_PRODUCT = "buy_product";
                public const string BUY_PRODUCT_FAILED = "buy_product_failed";
                public const string CANCELLED_DURING_BUY = "cancelled_during_buy";
                public const string VALIDATE_PRODUCT = "validate_product";
                public const string VALIDATE_PRODUCT_RESULT = "validate_product_result";
                public const string BUY_PRODUCT_SUCCESS = "buy_product_success";
            }
        }
        #endregion

        #region Performance events

        // Event: Client > Server
        // Encoding: form-urlencoded
        // Example: "hac=False&op=level_overview&dur=60&hft=13&at=2&spbk=3080&srt=parser&src=level_parser&city=t01-b1-e1_city_1&lang=EN&spbs=5197"
        public static class Performance
        {
            // Current operation (e.g. LevelOverview)
            public const string OPERATION = "op";
            // Processing parameter (if any)
            public const string PARAMETER = "param";
            // Processing duration in milliseconds
            public const string DURATION = "dur";
            // The worst time a frame needed in milliseconds
            public const string HIGHEST_FRAMETIME = "hft";
            // Percentage of time where the frame time was above 1/30 fps
            public const string ABOVE_THRESHOLD = "at";

            /// <summary>
            /// Values for OPERATION "op", e.g. "op=level_overview" in the example above.
            /// </summary>
            public static class Operations
            {
                // this track the overall load time. Track added to bus_dispatcher only
                public const string LOAD_LEVEL = "load_level";
                // Track the time to build the level selection screen. Track added to bus_dispatcher only
                public const string LEVEL_OVERVIEW = "level_overview";
            }
        }
        #endregion

	    #region Progress events

        // Event: Client > Server
        // Source: City.cs
        // Encoding: form-urlencoded
        // Example1: "hac=False&max_c=1&lvl_id=-1&c_c=1&r1=5&r2=0&r3=0&max_lvs=10&max_l=0&city=t01-b1-e1_city_1"
        // Example2: "hac=False&max_c=1&lvl_id=41&c_c=1&r1=5&r2=0&r3=0&max_lvs=10&max_l=4&city=t01-b1-e1_city_1"
        public static class Progress
        {
            // The city identifier.
            public const string CURRENT_CITY = "c_c";
            // The TierPath to the latest known city.
            public const string MAX_CITY = "max_c";
            // The maximum number of unlocked levels.
            public const string MAX_LEVEL = "max_l";
            // The max unlocked level ID
            public const string MAX_LEVEL_ID = "max_id";
            // The maximum amount of lives.
            public const string MAX_LIVES = "max_lvs";
            // The most recently played level ID
            public const string LAST_PLAYED_LEVEL_ID = "lvl_id";
            // The amount of the first resource (common resource)
            public const string RESOURCE1 = "r1";
            // The amount of the second resource (diamonds)
            public const string RESOURCE2 = "r2";
            // The amount of the third resource
            public const string RESOURCE3 = "r3";
        }
        #endregion

        #region Rating Funnel events

        // Event: Client > Server
        // Source: *Events.cs
        // Encoding: form-urlencoded
        public static class RatingFunnel
        {
            /// <summary>
            /// Step values only. "start" is also the string of VideoAds.UserActions.START, so only
            /// the event they belong to tells the two apart.
            /// </summary>
            public static class Step
            {
                public const string START = "start";
                public const string NO = "no_dont_like";
                public const string SUBMITTED_FEEDBACK = "submitted_feedback";
                public const string NO_FEEDBACK = "no_feedback";
                public const string YES = "yes_like";
                public const string RATE_NOW = "rate_app_now";
                public const string NEVER = "never";
                public const string LATER = "later";
                public const string CANCEL = "cancel";
            }
        }
        #endregion

        #region Round Tracking events

        // Event: Client > Server
        // Encoding: form-urlencoded
        // Example: "hac=False&lives=5&drsr=settings&in_dc=True&srt=round&city=t01-b1-e1_city_1&bldr=1&s_c1=250&obj_t=kill_monsters&s_c2=1000&obj=1&s_c3=9999&s_y=674.5714285714286&s_x=20480&nlive=-1&mmove=3&mvsleft=0&comp_t=3_cloth_type&move=3&mobj=1"

        // Event: Client > Server
        // Encoding: form-urlencoded
        // Example: "hac=False&mvs_xtra=0&adtime=2018-03-19_15:11:54.000&srt=round&mvsleft=2&seg=1&spbk=3080&orgn=round&bldr=1&src=0&spbs=5197&s_c1=50&s_c2=0&s_c3=0&s_y=0&s_x=10240&city=t01-b1-e5_city_1&dur=35&nlive=5&mmove=5&adplid=Spiritbubbles_Product_1500&move=0&lang=EN&provider=Fyber"
        public static class Round
        {
            // PARAMETERS

            // The number of shots to start with
            public const string SHOTS_GIVEN = "mmove";
            // The number of shots fired in an operation.
            public const string SHOTS_FIRED = "move";
            // The number of shots not yet fired after the event occurred.
            public const string SHOTS_LEFT = "mvsleft";
            // The amount of extra shots bought (e.g. by watching ads)
            public const string EXTRA_SHOTS_BOUGHT = "mvs_xtra";
            // The type of the currently active objective
            public const string OBJECTIVE_TYPE = "obj_t";
            // The amount of objectives assigned
            public const string OBJECTIVES_GIVEN = "mobj";
            // The amount of objectives completed
            public const string OBJECTIVES_DONE = "obj";
            // The type of the companion
            public const string COMPANION_TYPE = "comp_t";
            // The percentage of the board covered by fire.
            public const string PERCENT_COMPLETE = "s_y";
            // Flag to control if the round is a daily challenge or not
            public const string IS_IN_DAILY_CHALLENGE = "in_dc";
            // Flag to control if the round has a builder reward
            public const string HAS_BUILDER_REWARD = "bldr";
        }
        #endregion

        #region Soft Currency events

        // Event: Client > Server
        // Source: FyberVideoAdsService.cs
        // Encoding: form-urlencoded
        // Example: "hac=False&lvs=5&nlive=5&class=videoend&srt=round&city=t01-b1-e1_city_1"
        public static class SoftCurrency
        {
            /// <summary>
            /// Both fields also appear in the Round examples, e.g. "lives=5" together with
            /// "nlive=-1".
            /// </summary>
            public const string LIVES = "lives";
            public const string NET_LIVES = "nlive";
        }
        #endregion

        #region Use-Boost events

        // Event: Client > Server
        // Source: BubblesStateController.cs
        // Encoding: form-urlencoded
        // Example: "hac=False&boosts_left=5&boost_type=bst_bmb_rsh&srt=bst_use&city=t01-b1-e1_city_1"
        public static class UseBoost
        {
            // The amount of boosts left after using a boost.
            public const string BOOSTS_LEFT = "boosts_left";
            // The type of boost that was used.
            public const string BOOST_TYPE = "boost_type";
        }
        #endregion

        #region Video Ads events

	    // Event: Client > Server
        // Encoding: form-urlencoded
	    // Example: "hac=False&adtime=2017-12-08_15:42:01.361&orgn=out_of_lives&srt=video_ads&provider=fyber&user_action=start&city=t01-b1-e1_city_1"
        // Description: Collects data about video ads usage
	    public static class VideoAds
	    {
		    // The time when the event occurred.
		    public const string AD_TIME = "adtime";
		    // Parameter to identify where the video ads were seen.
		    public const string ORIGIN = "orgn";
            /// <summary>
            /// Values for ORIGIN "orgn", e.g. "orgn=out_of_lives" in the example above.
            /// </summary>
            public static class Origins
            {
                // Origin for the location where the user was out of lives.
                public const string OUT_OF_LIVES = "out_of_lives";
            }

            // Parameter to decide what network was used to show the video.
            public const string PROVIDER = "provider";
            /// <summary>
            /// Values for PROVIDER, e.g. "provider=fyber" in the example above.
            /// </summary>
            public static class Providers
            {
                // Use the Fyber video ads network.
                public const string FYBER = "fyber";
            }
            // Parameter to the event to decide what action was taken on the video ad.
            public const string USER_ACTION = "user_action";
            /// <summary>
            /// Values for USER_ACTION. VIDE_CAP_REACHED sends "viewcapreached", so the member name
            /// and the tracked string differ; match tracked data by the string.
            /// </summary>
            public static class UserActions
            {
                // Action for the start of a video
                public const string START = "start";
                // Action for the successful end of a video
                public const string END = "end";
                // Action for the cancellation of a video
                public const string CANCEL = "cancel";
                // Action for a video that failed (e.g. no connection to the host)
                public const string FAIL = "fail";
                // Action for the user having seen the maximum amount of videos for that category
                public const string VIDE_CAP_REACHED = "viewcapreached";
                // Action for no video inventory available (this is our own check, since calling against an empty inventory will yield "NoFill" by the sdk.
                public const string NO_INVENTORY = "noinventory";
            }
	    }
	    #endregion
    }
}
