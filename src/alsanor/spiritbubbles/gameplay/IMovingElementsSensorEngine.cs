/*
 * Answers one yes-or-no query: whether any element is still moving.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using foundation;

    public interface IMovingElementsSensorEngine :
        IBaseEngine
    {
        bool HasMovingElements();
    }
}
