/*
 * Predicts the aimed bubble's path by circle-casting along each segment and choosing which hit
 * ends or bends it. The general cast uses the bubble's collision radius against default, grid,
 * bouncer and screen-top layers. A second, wider cast uses the pre-collision radius against the
 * grid layer only, looking for bubbles of the shot's color. ChooseFirstAppropriateHit takes the
 * first usable general hit and replaces it with the same-color hit when that one comes earlier
 * along the cast. BubbleColor must be set before a trajectory is requested, because both filters
 * read it.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
    public class BubbleAimingLineBuilder : BaseAimingLineBuilder
    {
        /// <summary>
        /// The radii are fixed for the builder's lifetime. Both masks are built once here from
        /// layer names and never change afterwards.
        /// </summary>
        public BubbleAimingLineBuilder(float collisionRadius, float preCollisionRadius)
        {
            _collisionRadius = collisionRadius;
            _preCollisionRadius = preCollisionRadius;
            string[] generalLayerNames = 
            {
                Layers.DEFAULT,
                Layers.GRID,
                Layers.BOUNCERS,
                Layers.SCREEN_TOP                
            };
            // Each name becomes one bit in the mask. The & 0b11111 keeps the shift count between 0
            // and 31, so the bit always fits in an int.
            foreach (var generalLayerName in generalLayerNames)
                _generalCastMask |= 1 << (LayerMask.NameToLayer(generalLayerName) & 0b11111);
            
            // The same-color cast looks only at the grid layer, so walls and bouncers can never be
            // reported as same-color hits.
            string[] sameColorLayerNames =
            {
                Layers.GRID
            };
            foreach (var generalLayerName in sameColorLayerNames)
                _sameColorCastMask |= 1 << (LayerMask.NameToLayer(generalLayerName) & 0b11111);
        }

        /// <summary>
        /// Write-only from outside. It is read by both hit filters on every cast, so it has to
        /// match the loaded bubble before each trajectory is built.
        /// </summary>
        public BubbleColor BubbleColor { private get; set; }

        protected override int PerformCast(RaycastHit2D[] castHits)
        {
            // The cast runs 30 units from the current segment start. It fills at most
            // castHits.Length entries and returns how many were written.
            return Physics2D.CircleCastNonAlloc(CurrentPosition, _collisionRadius, CurrentDirection, castHits, 30f, _generalCastMask);
        }

        protected override bool ChooseFirstAppropriateHit(RaycastHit2D[] rayCastHits, int hitsNumber, out RaycastHit2D hit)
        {
            // The second cast runs on every call, even when the general cast found nothing. It
            // uses the larger pre-collision radius, so a same-color bubble can be caught before
            // the narrower cast would touch it.
            var sameColorCastHitCount = Physics2D.CircleCastNonAlloc(CurrentPosition, _preCollisionRadius, CurrentDirection, 
                _sameColorCastHits, 30f, _sameColorCastMask);
            
            RaycastHit2D sameColorHit;
            var haveSameColorHit = ChooseFirstAppropriateSameColorHit(_sameColorCastHits, sameColorCastHitCount, BubbleColor, out sameColorHit);
            
            hit = new RaycastHit2D();
            bool haveHit = false;
            
            if (hitsNumber > 0)
            {
                for (int i = 0; i < hitsNumber; i++)
                {
                    var checkHit = rayCastHits[i];
                    GameObject hitObject = checkHit.collider.gameObject;
                    
                    // A pre-collision trigger is skipped only when its parent bubble has a
                    // different color. A same-color trigger passes this test and can end the line.
                    // The check reads the parent's BubbleBehaviour, so every trigger with this tag
                    // must sit under a bubble.
                    var isPreCollisionTrigger = hitObject.CompareTag(Tags.BUBBLE_PRE_COLLISION_TRIGGER) && 
                                                hitObject.transform.parent.GetComponent<BubbleBehaviour>().data.color != BubbleColor;
                    var isIgnored = TagsHelper.IsIgnoredByAimingLine(hitObject.tag);
                
                    // A hit closer than IGNORE_CLOSE_HIT_DISTANCE is passed over, so the segment's
                    // own starting contact does not stop it again. The first hit that passes all
                    // three tests wins and the loop stops.
                    if (!isPreCollisionTrigger && !isIgnored && checkHit.distance > IGNORE_CLOSE_HIT_DISTANCE)
                    {
                        hit = checkHit;
                        haveHit = true;
                        break;
                    }
                }
            }
            
            if (haveSameColorHit)
            {
                // Both casts share the same origin, direction and 30-unit length, so their
                // fractions can be compared. For example, a same-color hit at fraction 0.2 beats a
                // wall at 0.5, while a tie keeps the general hit.
                if (!haveHit || hit.fraction > sameColorHit.fraction)
                {
                    hit = sameColorHit;
                    haveHit = true;
                }
            }
            
            return haveHit;
        }
        
        /// <summary>
        /// Returns the first hit in cast order that is a bubble-tagged object whose own
        /// BubbleBehaviour has the given color. Hits on anything else in the grid layer are passed
        /// over.
        /// </summary>
        private static bool ChooseFirstAppropriateSameColorHit(RaycastHit2D[] rayCastHits, int hitsNumber, BubbleColor color, out RaycastHit2D hit)
        {
            hit = new RaycastHit2D();
            bool haveHit = false;
            
            if (hitsNumber > 0)
            {
                for (int i = 0; i < hitsNumber; i++)
                {
                    var checkHit = rayCastHits[i];
                    GameObject hitObject = checkHit.collider.gameObject;
                    
                    var isSameColor = hitObject.CompareTag(Tags.BUBBLE) && 
                                      hitObject.GetComponent<BubbleBehaviour>().data.color == color;

                    if (isSameColor)
                    {
                        hit = checkHit;
                        haveHit = true;
                        break;
                    }
                }
            }
            
            return haveHit;
        }

        private readonly int _generalCastMask;
        private readonly int _sameColorCastMask;
        
        /// <summary>
        /// Reused for every same-color cast. Any hits beyond the 20 entries are dropped by the cast
        /// itself.
        /// </summary>
        private readonly RaycastHit2D[] _sameColorCastHits = new RaycastHit2D[20];
        
        private readonly float _collisionRadius;
        private readonly float _preCollisionRadius;
    }
}
