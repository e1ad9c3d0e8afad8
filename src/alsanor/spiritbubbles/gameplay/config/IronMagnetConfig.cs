namespace alsanor.spiritbubbles.gameplay.config
{
    [System.Serializable]
    public class IronMagnetConfig : BaseTransformableConfig
    {
        /// <summary>
        /// When unset, state and strength take their first enum value and radius is zero.
        /// </summary>
        public IronMagnetState state;
        public IronMagnetStrength strength;
        public float radius;
    }
}
