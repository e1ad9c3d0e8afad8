/*
 * Referencing config that adds a single float force value.
 */
namespace alsanor.spiritbubbles.gameplay.config
{
    [System.Serializable]
    public class LiftingBalloonConfig : BaseReferencingConfig
    {
        public float force;
    }
}
