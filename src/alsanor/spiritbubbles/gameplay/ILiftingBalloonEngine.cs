/*
 * Creates one balloon from a CreateBalloonVO and destroys it by its LiftingBalloonData.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using foundation;

    public interface ILiftingBalloonEngine :
        IBaseEngine
    {
        void CreateBalloon(LiftingBalloonEngine.CreateBalloonVO balloons);
        void DestroyBalloon(LiftingBalloonData balloon);
    }
}
