/*
 * Transformable objective balloon with no settings beyond its id and transform.
 */
namespace alsanor.spiritbubbles.gameplay.config
{
    [System.Serializable]
    public class ObjectiveBalloonConfig : BaseTransformableConfig
    {
    }
}
