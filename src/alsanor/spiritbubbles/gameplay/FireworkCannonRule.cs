/*
 * A cannon rule that, while its preferred color list is non-empty, picks from that list and
 * reports colors as not allowed to be made useful. Once the list is empty, it behaves as the base
 * rule.
 */
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class FireworkCannonRule : CannonRule
    {
        private readonly List<BubbleColor> _preferredBubbleColors;

        public FireworkCannonRule( List<BubbleColor> bubbleColorsWithMultiplicity, CannonSpawningRuleConfig config, Dictionary<ColorGroup, BubbleColor> groupToColorMap ) : base( config, groupToColorMap )
        {
            // The caller's list is kept by reference, so emptying it later switches the rule back
            // to base behaviour.
            _preferredBubbleColors = bubbleColorsWithMultiplicity;
        }

        public override BubbleColor GetNextColor( HashSet<BubbleColor> colorsToChooseFrom )
        {
            return HasPreferedColors() ? GetRandomPreferredColor() : base.GetNextColor( colorsToChooseFrom );
        }

        public override bool IsAllowedToMakeColorUseful => !HasPreferedColors();

        private BubbleColor GetRandomPreferredColor()
        {
            if ( _preferredBubbleColors.Count == 0 )
            {
                // Not reached through GetNextColor, its only caller, which checks for preferred
                // colors first.
                throw new UnityException( "At least one prefered color is required" );
            }

            return _preferredBubbleColors.Any();
        }

        private bool HasPreferedColors()
        {
            return _preferredBubbleColors.Count > 0;
        }
    }
}
