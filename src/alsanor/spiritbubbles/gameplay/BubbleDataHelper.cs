/*
 * MakeFalling puts a bubble into the Falling state and starts its falling timer at 5.5.
 */
namespace alsanor.spiritbubbles.gameplay {
    public static class BubbleDataHelper {

        private const float INITIAL_FALLING_TIME_LEFT = 5.5f;

        public static void MakeFalling(BubbleData bubble) {
            bubble.state = BubbleState.Falling;
            bubble.fallingTimeLeft = INITIAL_FALLING_TIME_LEFT;
        }

    }

}
