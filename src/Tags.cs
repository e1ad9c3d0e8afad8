/// <summary>
/// Names the tag strings used to label game objects, so that code compares tags against fields
/// instead of repeating literals. The first seven values are tags that a Unity project has built
/// in, and the rest are tags this game adds. Each value is the PascalCase form of its identifier.
/// </summary>
public static class Tags
{
    public static readonly string UNTAGGED = "Untagged";
    public static readonly string RESPAWN = "Respawn";
    public static readonly string FINISH = "Finish";
    public static readonly string EDITOR_ONLY = "EditorOnly";
    public static readonly string MAIN_CAMERA = "MainCamera";
    public static readonly string PLAYER = "Player";
    public static readonly string GAME_CONTROLLER = "GameController";

    /// <summary>
    /// The custom tags from here on must also exist in the project's tag list, because Unity
    /// rejects an undefined tag name in calls such as GameObject.FindWithTag. Comparison is
    /// case-sensitive, so "bubble" does not match BUBBLE.
    /// </summary>
    public static readonly string BUBBLE = "Bubble";
    public static readonly string BUBBLE_PRE_COLLISION_TRIGGER = "BubblePreCollisionTrigger";
    public static readonly string SENSOR = "Sensor";
    public static readonly string OBJECTIVE_BALLOON = "ObjectiveBalloon";

    /// <summary>
    /// The blank line splits the custom tags into two runs, but the split has no effect in code,
    /// since every field is an independent string.
    /// </summary>
    public static readonly string BOUNCER = "Bouncer";
    public static readonly string SPIKE = "Spike";
    public static readonly string LEVEL_BOTTOM = "LevelBottom";
    public static readonly string BUBBLE_SHARD = "BubbleShard";
    public static readonly string OBJECTIVE_COLLECTIBLE = "ObjectiveCollectible";
    public static readonly string LIFTING_BALLOON = "LiftingBalloon";
    public static readonly string DELIMITER = "Delimiter";
    public static readonly string FLAMMABLE = "Flammable";
    public static readonly string MINE_CART_WAYPOINT = "MineCartWaypoint";
    public static readonly string MINE_CART = "MineCart";
    public static readonly string INTERACTIVE_ELEMENT = "InteractiveElement";
    public static readonly string WALL = "Wall";
    public static readonly string CAULDRON = "Cauldron";
    public static readonly string POWER_UP = "PowerUp";
    public static readonly string MAP_NODE = "MapNode";
    public static readonly string MAP_NODE_CONTAINER = "MapNodeContainer";
    public static readonly string GAMEPLAY_STORY_ELEMENT = "GameplayStoryElement";
    public static readonly string IRON_BUBBLE = "IronBubble";
    public static readonly string PIGEON_HOUSE = "PigeonHouse";
    public static readonly string IRON_MAGNET = "IronMagnet";
    public static readonly string TURBINE = "Turbine";

}
