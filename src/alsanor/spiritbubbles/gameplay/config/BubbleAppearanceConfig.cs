/*
 * Unity asset that holds one sprite collection per bubble color and returns the one for a given
 * BubbleColor. Each color has its own serialized field, so the seven collections are set one by
 * one. GetCollection maps colors to fields by hand.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay.config
{
    [System.Serializable]
    public class BubbleAppearanceConfig : ScriptableObject
    {
        public SpriteCollection blueBubbleCollection;
        public SpriteCollection greenBubbleCollection;
        public SpriteCollection orangeBubbleCollection;
        public SpriteCollection pinkBubbleCollection;
        public SpriteCollection purpleBubbleCollection;
        public SpriteCollection redBubbleCollection;
        public SpriteCollection yellowBubbleCollection;

        /// <summary>
        /// Any BubbleColor value without a case here throws a UnityException that names the color.
        /// </summary>
        public SpriteCollection GetCollection(BubbleColor color)
        {
            switch (color)
            {
                case BubbleColor.Blue:
                    // Whatever the field holds is returned as is; an unassigned field is not
                    // checked here.
                    return blueBubbleCollection;
                case BubbleColor.Green:
                    return greenBubbleCollection;
                case BubbleColor.Orange:
                    return orangeBubbleCollection;
                case BubbleColor.Pink:
                    return pinkBubbleCollection;
                case BubbleColor.Purple:
                    return purpleBubbleCollection;
                case BubbleColor.Red:
                    return redBubbleCollection;
                case BubbleColor.Yellow:
                    return yellowBubbleCollection;
                default:
                    throw new UnityException("Cannot find collection for BubbleColor=" + color);
            }
        }
    }
}
