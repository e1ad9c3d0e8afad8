/*
 * Applies a bubble's color by giving the fake-lighting component the matching sprite collection
 * from the config and refreshing its lighting; culling just switches that component off.
 */
using UnityEngine;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class BubbleAppearanceBehaviour : MonoBehaviour
    {
        public FakeLightingBehaviour fakeLightingBehaviour;

        public BubbleAppearanceConfig config;

        public void Setup(BubbleColor color)
        {
            fakeLightingBehaviour.spriteCollection = config.GetCollection(color);
            fakeLightingBehaviour.UpdateLighting();
        }

        public void SetAppearanceIsCulled(bool isCulled)
        {
            fakeLightingBehaviour.enabled = !isCulled;
        }
    }
}
