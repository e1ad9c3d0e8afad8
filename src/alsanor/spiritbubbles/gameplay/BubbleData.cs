/*
 * Mutable record for one bubble: its colour, state, shot health and screen flags, optional
 * attached features, and turbine lists that start empty. It takes part in the grid through a
 * GridNodeData that the constructor builds around this instance. ToString reports only the colour.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay {
    public class BubbleData : BehaviourData<BubbleBehaviour>, ICompanionCollectible, IGridNodeData {

        public BubbleColor color;
        public BubbleState state;
        public int shotHealth;
        public int predictedBouncesCounter;
        /// <summary>
        /// BubbleDataHelper.MakeFalling sets this to 5.5 when the bubble starts falling.
        /// </summary>
        public float fallingTimeLeft;
        public bool isFireworkBubble;
        public bool isCompletelyOnScreen;

        public HingeData hinge;

        public PowerUpData powerUp;

        public PigeonHouseData pigeonHouse;

        public FireBombBurningEffectData fireBombBurningEffect;

        public System.Collections.Generic.List<TurbineData> turbines = new System.Collections.Generic.List<TurbineData>();
        public System.Collections.Generic.List<TurbineData> cloggedTurbines = new System.Collections.Generic.List<TurbineData>();

        public BubbleData() {
            // Created once per bubble and tied back to it, and the private setter keeps it from
            // being replaced.
            GridNodeData = new GridNodeData(this);
        }

        public GridNodeData GridNodeData { get; private set; }

        public override string ToString() {
            string s = "[BubbleData] color=" + color;
            return s;
        }

    }

}
