/*
 * A logic switch that carries a cannon spawning rule, and that rule: a reduction type and spawning
 * probabilities, five by default.
 */
namespace alsanor.spiritbubbles.gameplay.config
{
    [System.Serializable]
    public class CannonRuleOverwriteSwitchConfig : BaseLogicSwitchConfig
    {
        public CannonSpawningRuleConfig ruleConfig;
    }

    [System.Serializable]
    public class CannonSpawningRuleConfig
    {
        public RepeatedColorsReductionType repeatedColorsReductionType;
        public float[] spawningProbabilities = new float[5];
    }
}
