/*
 * Creates spikes from a CreateSpikesVO, removes them by SpikesData, and signals when they collide
 * with a grid node or a lifting balloon.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using Alsanor.Signals;
    using foundation;

    public interface ISpikesEngine :
        IBaseEngine
    {
        void CreateSpikes(SpikesEngine.CreateSpikesVO spikes);
        void RemoveSpikes(SpikesData spikes);

        Signal<GridNodeData> CollidesWithGridNodeSignal { get; }
        Signal<LiftingBalloonData> CollidesWithLiftingBalloonSignal { get; }
    }
}
