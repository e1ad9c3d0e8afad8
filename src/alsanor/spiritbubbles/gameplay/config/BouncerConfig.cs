/*
 * Transformable bouncer config whose shape comes from a Type enum; the first value, and so the
 * default, is Invalid.
 */
namespace alsanor.spiritbubbles.gameplay.config
{
    [System.Serializable]
    public class BouncerConfig : BaseTransformableConfig
    {
        public enum Type
        {
            Invalid,
            Rect,
            Round,
            RoundRect,
            Square,
            Triangle
        }

        public Type type;
    }
}
