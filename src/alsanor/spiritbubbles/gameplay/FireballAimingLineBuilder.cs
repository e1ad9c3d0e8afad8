/*
 * Predicts a fireball's path with a fixed-size circle cast over the same four layers the bubble
 * line uses. The path passes through grid nodes and stops only at other, non-ignored hits. Spikes
 * bounce the line in addition to whatever the base class bounces from.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
    public class FireballAimingLineBuilder : BaseAimingLineBuilder
    {
        /// <summary>
        /// A fixed cast radius, unlike the bubble builder, which takes its radii from a bubble
        /// prefab.
        /// </summary>
        private const float FIREBALL_RADIUS = 0.5f;
        public FireballAimingLineBuilder()
        {
            string[] layerNames = 
            {
                Layers.DEFAULT,
                Layers.GRID,
                Layers.BOUNCERS,
                Layers.SCREEN_TOP                
            };
            // Masking to five bits keeps the shift count between 0 and 31.
            foreach (var layerName in layerNames)
                _castMask |= 1 << (LayerMask.NameToLayer(layerName) & 0b11111);
        }

        protected override int PerformCast(RaycastHit2D[] castHits)
        {
            return Physics2D.CircleCastNonAlloc(CurrentPosition, FIREBALL_RADIUS, CurrentDirection, castHits, 30f, _castMask);
        }

        protected override bool ChooseFirstAppropriateHit(RaycastHit2D[] rayCastHits, int hitsNumber, out RaycastHit2D hit)
        {
            hit = new RaycastHit2D();
            bool haveHit = false;
            
            if (hitsNumber > 0)
            {
                for (int i = 0; i < hitsNumber; i++)
                {
                    var checkHit = rayCastHits[i];
                    GameObject hitObject = checkHit.collider.gameObject;
                    // Any object that has a GridNodeBehaviour is passed through, so grid bubbles
                    // never end the fireball line.
                    var isGridNode = hitObject.GetComponent<GridNodeBehaviour>() != null;
                    var isIgnored = TagsHelper.IsIgnoredByAimingLine(hitObject.tag);
                
                    if (!isGridNode && !isIgnored && checkHit.distance > IGNORE_CLOSE_HIT_DISTANCE)
                    {
                        hit = checkHit;
                        haveHit = true;
                        break;
                    }
                }
            }
            
            return haveHit;
        }

        protected override bool IsBouncingFromHit(RaycastHit2D hit)
        {
            // Spikes are added to the base bounce rules, so they reflect the line instead of
            // ending it.
            return base.IsBouncingFromHit(hit) || hit.collider.gameObject.CompareTag(Tags.SPIKE);
        }

        private readonly int _castMask;
    }
}
