/*
 * Pool of score popups that also reports the prefab label's unscaled size and score scale. This
 * lets a popup's size be worked out before one is spawned.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class ScoreEffectsPool : BehaviourPool<ScoreEffect>
    {
        public Vector2 GetScoreEffectPrefabSize()
        {
            return new Vector2(prefab.label.textContainer.width, prefab.label.textContainer.height);
        }

        public float GetScoreScale(int points)
        {
            return prefab.GetScoreScale(points);
        }
    }
}
