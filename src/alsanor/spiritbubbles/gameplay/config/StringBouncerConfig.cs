/*
 * Referencing config with nothing beyond the inherited reference id and transform.
 */
namespace alsanor.spiritbubbles.gameplay.config
{
    [System.Serializable]
    public class StringBouncerConfig : BaseReferencingConfig
    {
    }
}
