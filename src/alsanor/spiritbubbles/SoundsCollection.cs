/*
 * Keeps sound ids as string constants grouped by game area, plus a ScriptableObject asset that
 * maps each id to one or more AudioClips. An id from Sounds, with an optional index for sounds
 * that have several takes, resolves through SoundsCollection.Get, which scans the asset's pairs
 * and returns the matching clip or null. SoundAndClipPair is marked Serializable so Unity can
 * store the list of pairs inside the asset and show it in the Inspector. Lookups compare the full
 * text exactly, so an id here only resolves if a pair in some collection carries the same string.
 */
using System.Collections.Generic;
using UnityEngine;

namespace alsanor.spiritbubbles
{
    /// <summary>
    /// Every id is a static readonly string, so it can't be reassigned at runtime, but unlike a
    /// const it can't serve as a switch case label or attribute argument.
    /// </summary>
    public static class Sounds
    {
        public static class Music
        {
            /// <summary>
            /// The volume values are plain static floats, not readonly, so any code can change them
            /// and every later reader sees the new value.
            /// </summary>
            public static float MAP_MUSIC_VOLUME = 0.3f;
            public static readonly string MAIN_THEME = "Main_theme";
            public static readonly string GAMEPLAY_BACKGROUND_MUSIC = "Gameplay_Background_Music";
            
            public static float GAMEPLAY_MUSIC_VOLUME = 0.2f;
            /// <summary>
            /// The fade-out level of 0.05 is a quarter of the 0.2 gameplay level above.
            /// </summary>
            public static float GAMEPLAY_MUSIC_FADE_OUT_VOLUME = 0.05f;
        };

        public static class Gameplay
        {
            //
            // Cannon & Bubbles
            //
            
            public static readonly string CANNON_SHOT = "GP_cannon_shot";
            /// <summary>
            /// Count of takes for CANNON_SHOT. Get returns a clip only when 0 &lt;= index &lt;
            /// clips.Count, so a count of 2 matches indices 0 and 1, and the pair in the asset
            /// needs at least two clips or Get returns null for index 1.
            /// </summary>
            public static readonly int CANNON_SHOT_VARIATIONS = 2;
            
            public static readonly string CANNON_SWAP = "GP_cannon_swap";
            /// <summary>
            /// A count of 1 allows index 0 only, which is Get's default.
            /// </summary>
            public static readonly int CANNON_SWAP_VARIATIONS = 1;
            
            public static readonly string BUBBLE_SNAP = "GP_bubble_snap";
            public static readonly string BUBBLE_BOUNCE_WALL = "GP_bubble_bounce_wall";
            public static readonly string BUBBLE_BOUNCE_BALLOON = "GP_bubble_bounce_balloon";
            public static readonly string BUBBLE_EXPLOSION = "GP_bubble_explosion";
            public static readonly string BUBBLE_EXPLOSION_TONE = "GP_bubble_explosion_tone";
            /// <summary>
            /// Eight takes means indices 0 through 7 for BUBBLE_EXPLOSION_TONE.
            /// </summary>
            public static readonly int BUBBLE_EXPLOSION_TONE_VARIATIONS = 8;
            public static readonly string BUBBLE_EXPLOSION_USELESS = "GP_bubble_explosion_useless";
            
            public static readonly string POWERUP_SPAWNING = "GP_powerup_spawning";
            
            public static readonly string DYNAMITE_EXPLOSION = "GP_dynamite_explosion";
            
            public static readonly string FIRECRACKER_START = "GP_firecracker_start";
            public static readonly string FIRECRACKER_EXPLOSION = "GP_firecracker_explosion";
            
            public static readonly string JUMPING_BOMB_START = "GP_jumping_bomb_start";
            public static readonly string JUMPING_BOMB_EXPLOSION = "GP_jumping_bomb_explosion";

            public static readonly string OUT_OF_SHOTS = "GP_out_of_shots";
            public static readonly string OBJECTIVE_COMPLETE = "GP_objective_complete";
            public static readonly string FIREWORKS = "GP_fireworks";
            public static readonly string LEVEL_WON = "GP_level_won";
            public static readonly string LEVEL_LOST = "GP_level_lost";
            
            public static readonly string KEY_COLLECTED = "GP_key_collected";
            public static readonly string CUPCAKE_COLLECTED = "GP_cupcake_collected";

            public static readonly string BUBBLE_LIT_TORCH = "GP_bubble_lit_torch";
            public static readonly string TORCH_LIT_BUBBLE = "GP_torch_lit_bubble";

            public static readonly string BALLOON_ACCELERATES_CAST = "GP_balloon_accelerates_cast";
            public static readonly string BALLOON_ACCELERATES_LOOP = "GP_balloon_accelerates_loop";

            public static readonly string BALLOON_FLAMETHROWER = "GP_balloon_flamethrower";
            public static readonly int BALLOON_FLAMETHROWER_VARIATIONS = 2;
            
            public static readonly string LIFTING_BALLOON_POPPED = "GP_lifting_balloon_popped";

            public static readonly string SLOWMOTION_START = "GP_slowmotion_start";
            public static readonly string SLOWMOTION_END = "GP_slowmotion_end";
            
            //
            // Boosts
            //
            
            public static readonly string REMOVE_HINGE_BOOST_ACTIVATION = "GP_remove_hinge_boost_activation";
            public static readonly string REMOVE_HINGE_BOOST_UNHINGE = "GP_remove_hinge_boost_unhinge";
            
            public static readonly string BOMB_RUSH_BOOST_ACTIVATION = "GP_bomb_rush_boost_activation";
            public static readonly string BOMB_RUSH_BOOST_BUTTON_PRESS = "GP_bomb_rush_boost_button_press";
            public static readonly string BOMB_RUSH_BOOST_SPAWNING_SEQUENCE = "GP_bomb_rush_spawning_sequence";
            public static readonly string BOMB_RUSH_BOOST_POWERUP_SPAWNING = "GP_bomb_rush_powerup_spawning";
            
            public static readonly string FIREBALL_BOOST_ACTIVATION = "GP_fireball_boost_activation";
            public static readonly string FIREBALL_BOOST_SHOT = "GP_fireball_boost_shot";
            public static readonly string FIREBALL_BOOST_BURN_LOOP = "GP_fireball_boost_burn_loop";
            public static readonly string FIREBALL_BOOST_EXPLOSION = "GP_fireball_boost_explosion";
            
            //
            // Backdrops
            //
            
            public static readonly string CANNON_SLIDE_IN = "GP_cannon_slide_in";
            
            public static readonly string IRON_ATTRACTOR_OPEN = "GP_iron_attractor_open";
            public static readonly string IRON_ATTRACTOR_CLOSE = "GP_iron_attractor_close";
            public static readonly string IRON_ATTRACTOR_OPEN_TAIL = "GP_iron_attractor_open_tail";

            public static readonly string METAL_BUBBLE_HIT = "GP_metal_bubble_hit";
            
            public static readonly string PIGEON_HOUSE_DESTROY_SUPPORT = "GP_pigeon_house_destroy_support";
            public static readonly int PIGEON_HOUSE_DESTROY_SUPPORT_VARIATIONS = 2;
            
            public static readonly string PIGEON_HOUSE_HINGE_THROW = "GP_pigeon_house_hinge_throw";
            public static readonly string PIGEON_HOUSE_HINGE_FLIGHT = "GP_pigeon_house_hinge_flight";
            public static readonly string PIGEON_HOUSE_HINGE_ATTACH = "GP_pigeon_house_hinge_attach";
            public static readonly string PIGEON_HOUSE_EXPLOSION = "GP_pigeon_house_explosion";
            
            public static readonly string PIGEON_LEAVE_HOUSE = "GP_pigeon_leave_house";
            public static readonly string PIGEON_ENTER_HOUSE = "GP_pigeon_enter_house";
            public static readonly string PIGEON_DISAPPOINTED = "GP_pigeon_disappointed";
            public static readonly int PIGEON_DISAPPOINTED_VARIATIONS = 2;
            
            //
            // Paw UI
            //
            
            public static readonly string UI_PAW_TIER_UNLOCK = "GP_ui_paw_tier_unlock";
            public static readonly string UI_PAW_ALL_TIERS_UNLOCK = "GP_ui_paw_all_tiers_unlock";
        };

        /// <summary>
        /// The nested class name is not part of an id; only the string value is matched against the
        /// asset's pairs, so moving a constant between these classes changes nothing at lookup.
        /// </summary>
        public static class City
        {
            public static readonly string BUILDING_BUILT = "MG_building_built";
            
            public static readonly string BEAVER_WALK = "MG_beaver_walk";
            public static readonly string TRADER_SUCCESFULL_TRADE = "MG_trader_succesfull_trade";
            
            public static readonly string MONUMENT_SELECTED = "MG_monument_selected";
            public static readonly string RESTAURANT_SELECTED = "MG_restaurant_selected";
            public static readonly string TRADER_SELECTED = "MG_trader_selected";
            public static readonly string FACTORY_SELECTED = "MG_factory_selected";
        };

        public static class UI
        {
            public static readonly string MENU_OPEN = "UI_menu_open";
            public static readonly string SMALL_BUTTON_CLICK = "UI_small_button_click";
            public static readonly string BIG_BUTTON_CLICK = "UI_big_button_click";
            /// <summary>
            /// Four takes means indices 0 through 3 for BIG_BUTTON_CLICK.
            /// </summary>
            public static readonly int BIG_BUTTON_CLICK_VARIATIONS = 4;
            public static readonly string PURCHASE_SUCCESFULL = "UI_purchase_succesfull";
            public static readonly string PURCHASE_COINS = "UI_purchase_coins";
            public static readonly string GENERIC_ERROR = "UI_generic_error";
            public static readonly string COUNTER_UP_LOOP = "UI_counter_up_loop";
            public static readonly string COUNTER_UP_END = "UI_counter_up_end";
            
            public static readonly string OUT_OF_LIVES = "UI_out_of_lives";
            public static readonly string LIVES_REFILLED = "UI_lives_refilled";
            
            public static readonly string TYPEWRITER_TYPED = "UI_typewriter_typed";
            public static readonly string TYPEWRITER_FINISHED = "UI_typewriter_finished";
            
            public static readonly string RESOURCE_COLLECTED = "UI_resource_collected";
        };
        
        public static class Voice
        {
            public static readonly string RACCOON_DUCKING = "VO_raccoon_ducking";
            public static readonly string RACCOON_CELEBRATION = "VO_raccoon_celebration";
            public static readonly string RACCOON_CELEBRATION_LEVEL_WON = "VO_raccoon_celebration_level_won";
        };
    }
}

[System.Serializable]
public class SoundAndClipPair
{
    public string id;
    public List<AudioClip> clips = new List<AudioClip>(1);
}

/// <summary>
/// Stored as an asset; sounds is filled from serialized data and must be non-null before Get runs,
/// because foreach over a null list throws.
/// </summary>
public class SoundsCollection : ScriptableObject
{
    public List<SoundAndClipPair> sounds;

    /// <summary>
    /// Scans pairs in list order and returns the first clip whose pair id equals soundId and whose
    /// list has an element at index. A pair with the right id but too few clips is passed over, so
    /// a later pair with the same id can still answer. A negative index, an unknown id or no
    /// long-enough pair gives null. Example: an id with clips [a, b] returns b for index 1 and null
    /// for index 2.
    /// </summary>
    public AudioClip Get(string soundId, int index = 0) 
    {
        foreach (var pair in sounds)
        {
            // The static string.Equals compares ordinally and case-sensitively, and treats two
            // null strings as equal.
            if (string.Equals(pair.id, soundId) && 0 <= index && index < pair.clips.Count)
            {
                return pair.clips[index];
            }
        }
        return null;
    }
}
