/// <summary>
/// Provides string keys as public static readonly fields, grouped by an uppercase prefix such as
/// LOADING_, SHOP_, CITY_, GAMEPLAY_, TUTORIAL_ or NOTIFICATIONS_. Each field's value is its own
/// identifier written out, so the field name and the key text are the same. Callers read the fields
/// directly. The class has no methods and no state beyond these values, and it needs no particular
/// order of calls.
/// </summary>
public static class LocaKeys
{ 
    /// <summary>
    /// The value repeats the identifier character for character, so LOADING_loading holds
    /// "LOADING_loading" and nameof(LocaKeys.LOADING_loading) yields the same string. If a field is
    /// renamed without its value, or the value is changed without the name, that match breaks
    /// silently, because the compiler checks only the identifier.
    /// </summary>
    public static readonly string LOADING_waiting_for_configs = "LOADING_waiting_for_configs";
    /// <summary>
    /// Field initializers run in declaration order when the type is initialized, but no field reads
    /// another, so moving or regrouping lines changes no value.
    /// </summary>
    public static readonly string LOADING_loading = "LOADING_loading";
    public static readonly string LOADING_syncing_progress = "LOADING_syncing_progress";

    /// <summary>
    /// SHOP_ keys are not all in one place: this block sits near the top and more SHOP_ fields
    /// appear further down among the gameplay and city groups, so a search by prefix has to cover
    /// the whole class.
    /// </summary>
    public static readonly string SHOP_extra_label = "SHOP_extra_label";
    public static readonly string SHOP_best_offer = "SHOP_best_offer";
    public static readonly string SHOP_connecting = "SHOP_connecting";
    public static readonly string SHOP_could_not_connect = "SHOP_could_not_connect";

    /// <summary>
    /// The four already_built keys and the two last_monument keys differ only in their final words,
    /// so a caller choosing between next_city and no_next_city picks a field rather than building a
    /// suffix.
    /// </summary>
    public static readonly string CITY_already_built_monument = "CITY_already_built_monument";
    public static readonly string CITY_last_monument_next_city = "CITY_last_monument_next_city";
    public static readonly string CITY_last_monument_no_next_city = "CITY_last_monument_no_next_city";
    public static readonly string CITY_already_built_roadblock = "CITY_already_built_roadblock";
    public static readonly string CITY_already_built_restaurant = "CITY_already_built_restaurant";
    public static readonly string CITY_trader_name = "CITY_trader_name";
    public static readonly string CITY_already_built_trader = "CITY_already_built_trader";
    /// <summary>
    /// Identifiers keep the mixed case of the key, with an uppercase prefix and a lowercase rest,
    /// and C# string equality is ordinal and case-sensitive, so "city_collect_builders_from_to"
    /// would not equal this value.
    /// </summary>
    public static readonly string CITY_collect_builders_from_to = "CITY_collect_builders_from_to";
    public static readonly string CITY_factory_worksite = "CITY_factory_worksite";
    public static readonly string CITY_restaurant_worksite = "CITY_restaurant_worksite";

    /// <summary>
    /// These readonly fields are not compile-time constants, so unlike const they cannot be used
    /// directly as switch case labels or attribute arguments, and code must compare them with ==
    /// instead.
    /// </summary>
    public static readonly string CITY_upgrade_factory_label = "CITY_upgrade_factory_label";
    public static readonly string CITY_factory_tier_label = "CITY_factory_tier_label";
    public static readonly string CITY_factory_tap_empty_label = "CITY_factory_tap_empty_label";

    /// <summary>
    /// SETTINGS_ is the largest single block, and stems that look alike are still separate keys:
    /// settings_button and settings_header, for example, never share a string.
    /// </summary>
    public static readonly string SETTINGS_menu_header = "SETTINGS_menu_header";
    public static readonly string SETTINGS_login_to_save = "SETTINGS_login_to_save";
    public static readonly string SETTINGS_connect_button = "SETTINGS_connect_button";
    public static readonly string SETTINGS_settings_button = "SETTINGS_settings_button";
    public static readonly string SETTINGS_credits_button = "SETTINGS_credits_button";
    public static readonly string SETTINGS_settings_header = "SETTINGS_settings_header";
    public static readonly string SETTINGS_music = "SETTINGS_music";
    public static readonly string SETTINGS_sfx = "SETTINGS_sfx";
    public static readonly string SETTINGS_sbs_user_id = "SETTINGS_sbs_user_id";
    public static readonly string SETTINGS_version = "SETTINGS_version";
    public static readonly string SETTINGS_help_button = "SETTINGS_help_button";
    public static readonly string SETTINGS_faq_button = "SETTINGS_faq_button";
    /// <summary>
    /// These SETTINGS_ notification keys are different strings from the NOTIFICATIONS_ keys near
    /// the end even where the words overlap, such as SETTINGS_notifications_lives and
    /// NOTIFICATIONS_lives_refilled_title, so editing one set leaves the other as it is.
    /// </summary>
    public static readonly string SETTINGS_local_notifications = "SETTINGS_local_notifications";
    public static readonly string SETTINGS_login = "SETTINGS_login";
    public static readonly string SETTINGS_logout = "SETTINGS_logout";
    public static readonly string SETTINGS_logging_in = "SETTINGS_logging_in";
    public static readonly string SETTINGS_ios_game_center_how_to_logout = "SETTINGS_ios_game_center_how_to_logout";
    public static readonly string SETTINGS_ios_game_center = "SETTINGS_ios_game_center";
    public static readonly string SETTINGS_notifications_header = "SETTINGS_notifications_header";
    public static readonly string SETTINGS_notifications_lives = "SETTINGS_notifications_lives";
    public static readonly string SETTINGS_notifications_factories = "SETTINGS_notifications_factories";
    public static readonly string SETTINGS_notifications_daily_challenge = "SETTINGS_notifications_daily_challenge";

    /// <summary>
    /// This block mixes prefixes: one CITY_ key, three GENERAL_ keys and three GAMEPLAY_ keys sit
    /// together, so a key's position says nothing about its group and only its name does.
    /// </summary>
    public static readonly string CITY_start_level_level_label = "CITY_start_level_level_label";
    public static readonly string GENERAL_x_of_y_label = "GENERAL_x_of_y_label";
    public static readonly string GENERAL_plus_label = "GENERAL_plus_label";
    public static readonly string GENERAL_x_label = "GENERAL_x_label";
    public static readonly string GAMEPLAY_level_failed = "GAMEPLAY_level_failed";
    public static readonly string GAMEPLAY_objective_complete = "GAMEPLAY_objective_complete";
    public static readonly string GAMEPLAY_tap_to_speed_up = "GAMEPLAY_tap_to_speed_up";

    /// <summary>
    /// Each of the three boost stems, magnet, fireball and bomb_rush, has one _header field and one
    /// _description field. Adding a boost means adding both, because nothing here builds a key from
    /// a stem at runtime.
    /// </summary>
    public static readonly string SHOP_boost_dialog_magnet_header = "SHOP_boost_dialog_magnet_header";
    public static readonly string SHOP_boost_dialog_magnet_description = "SHOP_boost_dialog_magnet_description";
    public static readonly string SHOP_boost_dialog_fireball_header = "SHOP_boost_dialog_fireball_header";
    public static readonly string SHOP_boost_dialog_fireball_description = "SHOP_boost_dialog_fireball_description";
    public static readonly string SHOP_boost_dialog_bomb_rush_header = "SHOP_boost_dialog_bomb_rush_header";
    public static readonly string SHOP_boost_dialog_bomb_rush_description = "SHOP_boost_dialog_bomb_rush_description";

    public static readonly string SHOP_extra_shots_dialog_header = "SHOP_extra_shots_dialog_header";
    public static readonly string SHOP_extra_shots_dialog_give_up = "SHOP_extra_shots_dialog_give_up";

    /// <summary>
    /// Six _verb keys follow the title and tap_continue keys, one each for hinges, balloon,
    /// collectibles, fire, mine_cart and pigeon_house. The class has no mapping from an objective
    /// to its verb, so the caller makes that choice.
    /// </summary>
    public static readonly string GAMEPLAY_objective_dialog_title = "GAMEPLAY_objective_dialog_title";
    public static readonly string GAMEPLAY_objective_dialog_tap_continue = "GAMEPLAY_objective_dialog_tap_continue";
    public static readonly string GAMEPLAY_objective_dialog_hinges_verb = "GAMEPLAY_objective_dialog_hinges_verb";
    public static readonly string GAMEPLAY_objective_dialog_balloon_verb = "GAMEPLAY_objective_dialog_balloon_verb";
    public static readonly string GAMEPLAY_objective_dialog_collectibles_verb = "GAMEPLAY_objective_dialog_collectibles_verb";
    public static readonly string GAMEPLAY_objective_dialog_fire_verb = "GAMEPLAY_objective_dialog_fire_verb";
    public static readonly string GAMEPLAY_objective_dialog_mine_cart_verb = "GAMEPLAY_objective_dialog_mine_cart_verb";
    public static readonly string GAMEPLAY_objective_dialog_pigeon_house_verb = "GAMEPLAY_objective_dialog_pigeon_house_verb";

    public static readonly string GAMEPLAY_out_of_shots = "GAMEPLAY_out_of_shots";
    public static readonly string GAMEPLAY_wait_for_it = "GAMEPLAY_wait_for_it";
    public static readonly string GAMEPLAY_give_up_waiting = "GAMEPLAY_give_up_waiting";

    /// <summary>
    /// The pause dialog has its own music and sfx keys, separate from SETTINGS_music and
    /// SETTINGS_sfx, so the two screens are keyed independently.
    /// </summary>
    public static readonly string GAMEPLAY_pause_dialog_header = "GAMEPLAY_pause_dialog_header";
    public static readonly string GAMEPLAY_pause_dialog_music = "GAMEPLAY_pause_dialog_music";
    public static readonly string GAMEPLAY_pause_dialog_sfx = "GAMEPLAY_pause_dialog_sfx";
    public static readonly string GAMEPLAY_pause_dialog_level_header = "GAMEPLAY_pause_dialog_level_header";

    /// <summary>
    /// The results dialog has two badge keys, badge_new and badge_highscore, as distinct fields
    /// rather than one key with a parameter.
    /// </summary>
    public static readonly string GAMEPLAY_results_dialog_header = "GAMEPLAY_results_dialog_header";
    public static readonly string GAMEPLAY_results_dialog_score_title = "GAMEPLAY_results_dialog_score_title";
    public static readonly string GAMEPLAY_results_dialog_you_won = "GAMEPLAY_results_dialog_you_won";
    public static readonly string GAMEPLAY_results_dialog_you_received = "GAMEPLAY_results_dialog_you_received";
    public static readonly string GAMEPLAY_results_dialog_badge_new = "GAMEPLAY_results_dialog_badge_new";
    public static readonly string GAMEPLAY_results_dialog_badge_highscore = "GAMEPLAY_results_dialog_badge_highscore";
    public static readonly string GAMEPLAY_results_dialog_claim = "GAMEPLAY_results_dialog_claim";

    public static readonly string GAMEPLAY_tutorial_aim_here = "GAMEPLAY_tutorial_aim_here";
    public static readonly string GAMEPLAY_tutorial_bubble_swap = "GAMEPLAY_tutorial_bubble_swap";
    public static readonly string GAMEPLAY_tutorial_pop_up_got_it = "GAMEPLAY_tutorial_pop_up_got_it";

    /// <summary>
    /// LOADING_ has two sets of three update keys: update_header, update_info and update_button
    /// here, and soft_update_header, soft_update_text and soft_update_button further down. Their
    /// middle members are named info and text, so one set's names cannot be turned into the other's
    /// by swapping the prefix.
    /// </summary>
    public static readonly string LOADING_update_header = "LOADING_update_header";
    public static readonly string LOADING_update_info = "LOADING_update_info";
    public static readonly string LOADING_update_button = "LOADING_update_button";

    public static readonly string SHOP_out_of_coins_header = "SHOP_out_of_coins_header";
    public static readonly string SHOP_out_of_coins_ok_button = "SHOP_out_of_coins_ok_button";
    public static readonly string SHOP_out_of_coins_shop_button = "SHOP_out_of_coins_shop_button";

    public static readonly string SHOP_purchase_failed = "SHOP_purchase_failed";
    public static readonly string SHOP_purchase_failed_button = "SHOP_purchase_failed_button";
    public static readonly string SHOP_purchase_successful = "SHOP_purchase_successful";

    /// <summary>
    /// SHOP_coin_shop_connecting and SHOP_coin_shop_no_connection are separate keys from
    /// SHOP_connecting and SHOP_could_not_connect near the top, even though the stems look alike.
    /// </summary>
    public static readonly string SHOP_coin_shop_header = "SHOP_coin_shop_header";
    public static readonly string SHOP_coin_shop_no_connection = "SHOP_coin_shop_no_connection";
    public static readonly string SHOP_coin_shop_connecting = "SHOP_coin_shop_connecting";

    /// <summary>
    /// The lives group splits the watch-video texts into button_available and button_not_available
    /// variants and into line_1 and line_2, each its own key, so a caller that shows both lines
    /// reads both fields.
    /// </summary>
    public static readonly string SHOP_shop_lives_header = "SHOP_shop_lives_header";
    public static readonly string SHOP_shop_lives_text = "SHOP_shop_lives_text";
    public static readonly string SHOP_shop_lives_full = "SHOP_shop_lives_full";
    public static readonly string SHOP_shop_lives_watch_video_button_available = "SHOP_shop_lives_watch_video_button_available";
    public static readonly string SHOP_shop_lives_watch_video_button_not_available = "SHOP_shop_lives_watch_video_button_not_available";
    public static readonly string SHOP_shop_lives_watch_video_available_line_1 = "SHOP_shop_lives_watch_video_available_line_1";
    public static readonly string SHOP_shop_lives_watch_video_available_line_2 = "SHOP_shop_lives_watch_video_available_line_2";
    public static readonly string SHOP_shop_lives_watch_video_come_back_later = "SHOP_shop_lives_watch_video_come_back_later";
    public static readonly string SHOP_video_ad_successful_title = "SHOP_video_ad_successful_title";
    public static readonly string SHOP_video_ad_successful_life_refilled = "SHOP_video_ad_successful_life_refilled";

    public static readonly string CITY_start_level_mastered = "CITY_start_level_mastered";
    public static readonly string CITY_start_level_rewards = "CITY_start_level_rewards";
    public static readonly string CITY_start_level_select_booster = "CITY_start_level_select_booster";
    public static readonly string CITY_end_of_content_dialog = "CITY_end_of_content_dialog";
    public static readonly string CITY_end_of_content_ok = "CITY_end_of_content_ok";

    /// <summary>
    /// The quit dialog has four keys, header, text, yes and no, and a caller reads them one by one.
    /// </summary>
    public static readonly string CITY_quit_dialog_header = "CITY_quit_dialog_header";
    public static readonly string CITY_quit_dialog_text = "CITY_quit_dialog_text";
    public static readonly string CITY_quit_dialog_yes = "CITY_quit_dialog_yes";
    public static readonly string CITY_quit_dialog_no = "CITY_quit_dialog_no";

    public static readonly string LOADING_soft_update_header = "LOADING_soft_update_header";
    public static readonly string LOADING_soft_update_text = "LOADING_soft_update_text";
    public static readonly string LOADING_soft_update_button = "LOADING_soft_update_button";

    /// <summary>
    /// Factory, roadblock and not_enough_builders each pair a _requirements key with a
    /// _build_button key, and factory also has produces. Monument has only a build button key, and
    /// restaurant has a claim key and a build button key.
    /// </summary>
    public static readonly string CITY_character_speech_tap_button = "CITY_character_speech_tap_button";
    public static readonly string CITY_build_factory_produces = "CITY_build_factory_produces";
    public static readonly string CITY_build_factory_requirements = "CITY_build_factory_requirements";
    public static readonly string CITY_build_factory_build_button = "CITY_build_factory_build_button";
    public static readonly string CITY_build_monument_build_button = "CITY_build_monument_build_button";
    public static readonly string CITY_build_restaurant_claim = "CITY_build_restaurant_claim";
    public static readonly string CITY_build_restaurant_build_button = "CITY_build_restaurant_build_button";
    public static readonly string CITY_build_roadblock_requirements = "CITY_build_roadblock_requirements";
    public static readonly string CITY_build_roadblock_build_button = "CITY_build_roadblock_build_button";
    public static readonly string CITY_not_enough_builders_requirements = "CITY_not_enough_builders_requirements";
    public static readonly string CITY_not_enough_builders_build_button = "CITY_not_enough_builders_build_button";
    public static readonly string CITY_trader_header = "CITY_trader_header";
    public static readonly string CITY_trader_you_give = "CITY_trader_you_give";
    public static readonly string CITY_trader_you_get = "CITY_trader_you_get";
    public static readonly string CITY_trader_deal = "CITY_trader_deal";
    /// <summary>
    /// The third upgrade_factory key, CITY_upgrade_factory_label, is declared further up; all three
    /// share the prefix despite the distance.
    /// </summary>
    public static readonly string CITY_upgrade_factory_produces = "CITY_upgrade_factory_produces";
    public static readonly string CITY_upgrade_factory_capacity = "CITY_upgrade_factory_capacity";

    /// <summary>
    /// There is one factory name key for each of the suffixes common, rare and epic. Code that
    /// holds a tier as text must map it to one of these fields itself, since the class offers no
    /// lookup by suffix.
    /// </summary>
    public static readonly string CITY_factory_name_common = "CITY_factory_name_common";
    public static readonly string CITY_factory_name_rare = "CITY_factory_name_rare";
    public static readonly string CITY_factory_name_epic = "CITY_factory_name_epic";

    public static readonly string CITY_choosable_factory_worksite = "CITY_choosable_factory_worksite";
    public static readonly string CITY_chose_your_factory = "CITY_chose_your_factory";

    /// <summary>
    /// DAILY_CHALLENGE_ is a two-word prefix, so splitting a key at its first underscore gives
    /// DAILY rather than the group name.
    /// </summary>
    public static readonly string DAILY_CHALLENGE_title = "DAILY_CHALLENGE_title";
    public static readonly string DAILY_CHALLENGE_collect_for = "DAILY_CHALLENGE_collect_for";
    public static readonly string DAILY_CHALLENGE_reward = "DAILY_CHALLENGE_reward";
    public static readonly string DAILY_CHALLENGE_confuzius_says = "DAILY_CHALLENGE_confuzius_says";
    public static readonly string DAILY_CHALLENGE_claim_button = "DAILY_CHALLENGE_claim_button";
    public static readonly string DAILY_CHALLENGE_show_me_button = "DAILY_CHALLENGE_show_me_button";
    public static readonly string DAILY_CHALLENGE_requirements = "DAILY_CHALLENGE_requirements";
    public static readonly string DAILY_CHALLENGE_rewards_to_win = "DAILY_CHALLENGE_rewards_to_win";
    public static readonly string DAILY_CHALLENGE_different_city = "DAILY_CHALLENGE_different_city";
    /// <summary>
    /// Each of the three stems mustache, party_hat and sunglasses has a plain key and a _quote key.
    /// These are separate strings, so adding a stem needs both.
    /// </summary>
    public static readonly string DAILY_CHALLENGE_mustache = "DAILY_CHALLENGE_mustache";
    public static readonly string DAILY_CHALLENGE_party_hat = "DAILY_CHALLENGE_party_hat";
    public static readonly string DAILY_CHALLENGE_sunglasses = "DAILY_CHALLENGE_sunglasses";
    public static readonly string DAILY_CHALLENGE_mustache_quote = "DAILY_CHALLENGE_mustache_quote";
    public static readonly string DAILY_CHALLENGE_party_hat_quote = "DAILY_CHALLENGE_party_hat_quote";
    public static readonly string DAILY_CHALLENGE_sunglasses_quote = "DAILY_CHALLENGE_sunglasses_quote";

    /// <summary>
    /// TUTORIAL_ keys split into speech_ and popup_ subgroups. The speech_ subgroup comes back in
    /// several later blocks, pockets_intro, worldhub, new_city and daily_challenge_intro, instead
    /// of forming one block.
    /// </summary>
    public static readonly string TUTORIAL_speech_welcome_intro = "TUTORIAL_speech_welcome_intro";
    public static readonly string TUTORIAL_speech_welcome_tap_level = "TUTORIAL_speech_welcome_tap_level";
    public static readonly string TUTORIAL_speech_resources_collected_ui = "TUTORIAL_speech_resources_collected_ui";
    public static readonly string TUTORIAL_speech_resources_collection_concept = "TUTORIAL_speech_resources_collection_concept";
    public static readonly string TUTORIAL_speech_resources_to_collect_ui = "TUTORIAL_speech_resources_to_collect_ui";
    public static readonly string TUTORIAL_speech_restaurant_site_appears = "TUTORIAL_speech_restaurant_site_appears";
    public static readonly string TUTORIAL_speech_restaurant_concept = "TUTORIAL_speech_restaurant_concept";
    public static readonly string TUTORIAL_speech_restaurant_ready = "TUTORIAL_speech_restaurant_ready";
    public static readonly string TUTORIAL_speech_tiers_concept = "TUTORIAL_speech_tiers_concept";
    public static readonly string TUTORIAL_speech_tiers_ui = "TUTORIAL_speech_tiers_ui";
    public static readonly string TUTORIAL_speech_trader_concept = "TUTORIAL_speech_trader_concept";
    public static readonly string TUTORIAL_speech_trader_tap_incentive = "TUTORIAL_speech_trader_tap_incentive";
    public static readonly string TUTORIAL_speech_monument_concept = "TUTORIAL_speech_monument_concept";
    public static readonly string TUTORIAL_speech_monument_tap_incentive = "TUTORIAL_speech_monument_tap_incentive";
    public static readonly string TUTORIAL_speech_factory_concept = "TUTORIAL_speech_factory_concept";
    public static readonly string TUTORIAL_speech_factory_tap_incentive = "TUTORIAL_speech_factory_tap_incentive";

    public static readonly string TUTORIAL_popup_match_three = "TUTORIAL_popup_match_three";
    public static readonly string TUTORIAL_popup_bubble_bounce = "TUTORIAL_popup_bubble_bounce";
    public static readonly string TUTORIAL_popup_chain_reaction = "TUTORIAL_popup_chain_reaction";
    public static readonly string TUTORIAL_popup_golden_hinge = "TUTORIAL_popup_golden_hinge";
    public static readonly string TUTORIAL_popup_collectible = "TUTORIAL_popup_collectible";
    public static readonly string TUTORIAL_popup_companion = "TUTORIAL_popup_companion";

    /// <summary>
    /// TUTORIAL_popup_hinge and the boost popups sit among the objective_ popups. A key's subgroup
    /// is shown by the word after popup_, not by where it sits.
    /// </summary>
    public static readonly string TUTORIAL_popup_objective_balloon_block = "TUTORIAL_popup_objective_balloon_block";
    public static readonly string TUTORIAL_popup_objective_balloon_bounce = "TUTORIAL_popup_objective_balloon_bounce";
    public static readonly string TUTORIAL_popup_objective_fire = "TUTORIAL_popup_objective_fire";
    public static readonly string TUTORIAL_popup_remove_hinge_boost = "TUTORIAL_popup_remove_hinge_boost";
    public static readonly string TUTORIAL_popup_fireball_boost = "TUTORIAL_popup_fireball_boost";
    public static readonly string TUTORIAL_popup_bomb_rush_boost = "TUTORIAL_popup_bomb_rush_boost";
    public static readonly string TUTORIAL_popup_hinge = "TUTORIAL_popup_hinge";
    public static readonly string TUTORIAL_popup_objective_pigeon_house = "TUTORIAL_popup_objective_pigeon_house";
    public static readonly string TUTORIAL_popup_objective_pigeon_screw = "TUTORIAL_popup_objective_pigeon_screw";

    /// <summary>
    /// The three replica_ keys are separate fields numbered 1 to 3, followed by a tap_incentive
    /// key. There is no array, so a caller that steps through them must name each field.
    /// </summary>
    public static readonly string TUTORIAL_speech_pockets_intro_replica_1 = "TUTORIAL_speech_pockets_intro_replica_1";
    public static readonly string TUTORIAL_speech_pockets_intro_replica_2 = "TUTORIAL_speech_pockets_intro_replica_2";
    public static readonly string TUTORIAL_speech_pockets_intro_replica_3 = "TUTORIAL_speech_pockets_intro_replica_3";
    public static readonly string TUTORIAL_speech_pockets_intro_tap_incentive = "TUTORIAL_speech_pockets_intro_tap_incentive";

    public static readonly string TUTORIAL_speech_worldhub_last_monument_built = "TUTORIAL_speech_worldhub_last_monument_built";
    public static readonly string TUTORIAL_speech_worldhub_button_incentive = "TUTORIAL_speech_worldhub_button_incentive";
    public static readonly string TUTORIAL_speech_worldhub_current_city = "TUTORIAL_speech_worldhub_current_city";
    public static readonly string TUTORIAL_speech_worldhub_next_city = "TUTORIAL_speech_worldhub_next_city";

    public static readonly string TUTORIAL_speech_new_city_intro = "TUTORIAL_speech_new_city_intro";
    public static readonly string TUTORIAL_speech_new_city_no_resources = "TUTORIAL_speech_new_city_no_resources";

    /// <summary>
    /// The words daily_challenge appear under four prefixes, TUTORIAL_speech_, DAILY_CHALLENGE_,
    /// SETTINGS_notifications_ and NOTIFICATIONS_, and every one of those keys is a distinct
    /// string.
    /// </summary>
    public static readonly string TUTORIAL_speech_daily_challenge_intro_concept = "TUTORIAL_speech_daily_challenge_intro_concept";
    public static readonly string TUTORIAL_speech_daily_challenge_intro_click_here = "TUTORIAL_speech_daily_challenge_intro_click_here";

    /// <summary>
    /// City-specific keys use a numbered prefix, CITY01_ or CITY02_, with no underscore between
    /// CITY and the digits. This sets them apart from the shared CITY_ keys:
    /// "CITY01_lime_fish".StartsWith("CITY_") is false.
    /// </summary>
    public static readonly string CITY01_park_snack_stand = "CITY01_park_snack_stand";
    public static readonly string CITY01_all_flavor_donut_shop = "CITY01_all_flavor_donut_shop";
    public static readonly string CITY01_lime_fish = "CITY01_lime_fish";
    public static readonly string CITY01_rosis_dinner = "CITY01_rosis_dinner";
    public static readonly string CITY01_grilled_cheese_plaza = "CITY01_grilled_cheese_plaza";

    /// <summary>
    /// The CITY01_ keys come in three runs separated by blank lines. The runs have no type or
    /// marker of their own, since every entry is the same kind of string field.
    /// </summary>
    public static readonly string CITY01_golden_gate_bridge = "CITY01_golden_gate_bridge";
    public static readonly string CITY01_city_hall = "CITY01_city_hall";
    public static readonly string CITY01_chinatown_gate = "CITY01_chinatown_gate";
    public static readonly string CITY01_alcatraz = "CITY01_alcatraz";
    public static readonly string CITY01_pier_39 = "CITY01_pier_39";
    public static readonly string CITY01_transamerica_tower = "CITY01_transamerica_tower";
    public static readonly string CITY01_port_authority = "CITY01_port_authority";

    public static readonly string CITY01_automatic_tomato_plantation = "CITY01_automatic_tomato_plantation";
    public static readonly string CITY01_cabbage_greenhouse = "CITY01_cabbage_greenhouse";
    public static readonly string CITY01_orange_slush_fountain = "CITY01_orange_slush_fountain";
    public static readonly string CITY01_cable_car = "CITY01_cable_car";

    /// <summary>
    /// The CITY02_ run ends with le_croissant. The GENERAL_ name keys right after it belong to the
    /// GENERAL_ prefix, not to CITY02_.
    /// </summary>
    public static readonly string CITY02_eiffel_tower = "CITY02_eiffel_tower";
    public static readonly string CITY02_arc_de_triomphe = "CITY02_arc_de_triomphe";
    public static readonly string CITY02_sacre_coeur = "CITY02_sacre_coeur";
    public static readonly string CITY02_the_louvre = "CITY02_the_louvre";
    public static readonly string CITY02_notredame = "CITY02_notredame";
    public static readonly string CITY02_gare_du_lyon = "CITY02_gare_du_lyon";
    public static readonly string CITY02_le_croissant = "CITY02_le_croissant";
    public static readonly string GENERAL_raccoon_name = "GENERAL_raccoon_name";
    public static readonly string GENERAL_crocodile_name = "GENERAL_crocodile_name";
    public static readonly string GENERAL_pelican_name = "GENERAL_pelican_name";

    /// <summary>
    /// RATE_ME_ keys fall into the stems do_you_like, yes_screen, thank_you_screen and no_screen,
    /// and do_you_like_update is a separate variant next to do_you_like itself.
    /// </summary>
    public static readonly string RATE_ME_do_you_like = "RATE_ME_do_you_like";
    public static readonly string RATE_ME_do_you_like_update = "RATE_ME_do_you_like_update";
    public static readonly string RATE_ME_do_you_like_yes = "RATE_ME_do_you_like_yes";
    public static readonly string RATE_ME_do_you_like_no = "RATE_ME_do_you_like_no";
    public static readonly string RATE_ME_yes_screen_title = "RATE_ME_yes_screen_title";
    public static readonly string RATE_ME_yes_screen_label = "RATE_ME_yes_screen_label";
    public static readonly string RATE_ME_yes_screen_rate_now = "RATE_ME_yes_screen_rate_now";
    public static readonly string RATE_ME_yes_screen_later = "RATE_ME_yes_screen_later";
    public static readonly string RATE_ME_yes_screen_no_thanks = "RATE_ME_yes_screen_no_thanks";
    public static readonly string RATE_ME_thank_you_screen_label = "RATE_ME_thank_you_screen_label";
    public static readonly string RATE_ME_thank_you_screen_ok = "RATE_ME_thank_you_screen_ok";
    public static readonly string RATE_ME_no_screen_title = "RATE_ME_no_screen_title";
    public static readonly string RATE_ME_no_screen_label = "RATE_ME_no_screen_label";
    public static readonly string RATE_ME_no_screen_feedback = "RATE_ME_no_screen_feedback";

    public static readonly string SHOP_general_shop_header = "SHOP_general_shop_header";
    public static readonly string SHOP_coming_soon = "SHOP_coming_soon";
    /// <summary>
    /// There are three extended_lives keys, _product, _in_out_of_lives and _in_shop, each a
    /// separate field.
    /// </summary>
    public static readonly string SHOP_extended_lives_product = "SHOP_extended_lives_product";
    public static readonly string SHOP_extended_lives_in_out_of_lives = "SHOP_extended_lives_in_out_of_lives";
    public static readonly string SHOP_extended_lives_in_shop = "SHOP_extended_lives_in_shop";

    /// <summary>
    /// Every NOTIFICATIONS_ stem here has a _title and _body pair. Adding a stem without its
    /// partner still compiles, since nothing in the class ties the two together.
    /// </summary>
    public static readonly string NOTIFICATIONS_lives_refilled_title = "NOTIFICATIONS_lives_refilled_title";
    public static readonly string NOTIFICATIONS_lives_refilled_body = "NOTIFICATIONS_lives_refilled_body";
    public static readonly string NOTIFICATIONS_factories_full_title = "NOTIFICATIONS_factories_full_title";
    public static readonly string NOTIFICATIONS_factories_full_body = "NOTIFICATIONS_factories_full_body";
    public static readonly string NOTIFICATIONS_daily_challenge_begins_title = "NOTIFICATIONS_daily_challenge_begins_title";
    public static readonly string NOTIFICATIONS_daily_challenge_begins_body = "NOTIFICATIONS_daily_challenge_begins_body";
    public static readonly string NOTIFICATIONS_daily_challenge_ends_title = "NOTIFICATIONS_daily_challenge_ends_title";
    public static readonly string NOTIFICATIONS_daily_challenge_ends_body = "NOTIFICATIONS_daily_challenge_ends_body";
    /// <summary>
    /// The retention stems put a day count right after the prefix: 3d, 7d, 13d and 30d. The prefix
    /// is what makes these legal identifiers, because a C# identifier cannot begin with a digit.
    /// </summary>
    public static readonly string NOTIFICATIONS_3d_retention_title = "NOTIFICATIONS_3d_retention_title";
    public static readonly string NOTIFICATIONS_3d_retention_body = "NOTIFICATIONS_3d_retention_body";
    public static readonly string NOTIFICATIONS_7d_retention_title = "NOTIFICATIONS_7d_retention_title";
    public static readonly string NOTIFICATIONS_7d_retention_body = "NOTIFICATIONS_7d_retention_body";
    public static readonly string NOTIFICATIONS_13d_retention_title = "NOTIFICATIONS_13d_retention_title";
    public static readonly string NOTIFICATIONS_13d_retention_body = "NOTIFICATIONS_13d_retention_body";
    public static readonly string NOTIFICATIONS_30d_retention_title = "NOTIFICATIONS_30d_retention_title";
    public static readonly string NOTIFICATIONS_30d_retention_body = "NOTIFICATIONS_30d_retention_body";

    /// <summary>
    /// The five general tips are numbered fields, not an array. Picking one by index means listing
    /// the fields in calling code, and adding HINT_tip_general_6 needs the same change wherever
    /// such a list exists.
    /// </summary>
    public static readonly string HINT_tip_general_1 = "HINT_tip_general_1";
    public static readonly string HINT_tip_general_2 = "HINT_tip_general_2";
    public static readonly string HINT_tip_general_3 = "HINT_tip_general_3";
    public static readonly string HINT_tip_general_4 = "HINT_tip_general_4";
    public static readonly string HINT_tip_general_5 = "HINT_tip_general_5";

    /// <summary>
    /// City name keys keep the mixed case of their suffixes, as in CITY_NAME_02_Paris. Comparison
    /// is case-sensitive, so "CITY_NAME_02_PARIS" would not match.
    /// </summary>
    public static readonly string CITY_NAME_01_SF = "CITY_NAME_01_SF";
    public static readonly string CITY_NAME_02_Paris = "CITY_NAME_02_Paris";
    public static readonly string CITY_NAME_03_HK = "CITY_NAME_03_HK";
    /// <summary>
    /// These four CITY_NAME_ keys have no number after the prefix, unlike the three above, so code
    /// that reads a city index out of the key would find none for them.
    /// </summary>
    public static readonly string CITY_NAME_Abandoned = "CITY_NAME_Abandoned";
    public static readonly string CITY_NAME_Stash = "CITY_NAME_Stash";
    public static readonly string CITY_NAME_Test = "CITY_NAME_Test";
    public static readonly string CITY_NAME_WIP = "CITY_NAME_WIP";

    /// <summary>
    /// The login, connecting, logout and hello keys in this last group are separate from
    /// SETTINGS_login, SETTINGS_logout and SETTINGS_logging_in even where the words match.
    /// </summary>
    public static readonly string FACEBOOK_settings_login_button = "FACEBOOK_settings_login_button";
    public static readonly string FACEBOOK_settings_login_text = "FACEBOOK_settings_login_text";
    public static readonly string FACEBOOK_settings_connecting_button = "FACEBOOK_settings_connecting_button";
    public static readonly string FACEBOOK_settings_logout_button = "FACEBOOK_settings_logout_button";
    public static readonly string FACEBOOK_settings_hello_text = "FACEBOOK_settings_hello_text";
    public static readonly string FACEBOOK_hsl_name_me = "FACEBOOK_hsl_name_me";
}
