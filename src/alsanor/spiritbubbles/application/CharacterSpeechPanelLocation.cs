/*
 * Speech panel positions; the host makes one anchor per name, in this order.
 */
namespace alsanor.spiritbubbles.application
{
    public enum CharacterSpeechPanelLocation {
        Top = 0,
        Middle = 1,
        Bottom = 2
    }
}
