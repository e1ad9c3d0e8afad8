/*
 * Lists the command kinds. None comes first, so it is the default value.
 */
namespace alsanor.spiritbubbles.application
{
    public enum SbsCommandType
    {
        None,
        AddMessage,
        AddCoins,
        SetLives,
        AddLives,
        UnlockLevel,
        ResetPlayer,
        AddResource,
        UnlockExtendedLives,
        TriggerRateScreen,
        SetCitiesUnlocked
    }
}
