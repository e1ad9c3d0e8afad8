/*
 * Transformable config that holds only a free info text string.
 */
namespace alsanor.spiritbubbles.gameplay.config
{
    [System.Serializable]
    public class PendingMigrationConfig : BaseTransformableConfig
    {
        public string infoText;
    }
}
