/*
 * Holds a menu path prefix ending in a slash, so item names append directly, and a key string.
 */
namespace alsanor.spiritbubbles.editor
{
    public static class EditorLocalizationConstants
    {
        public const string MENU_ROOT = "Spirit Bubbles/Localization/";
        public const string PREFERRED_EDITOR_LANGUAGE_KEY = "PREFERRED_EDITOR_LANGUAGE_KEY";
    }
}
