/*
 * Carries each GridNodeData reported as entering the screen on its single signal.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using Alsanor.Signals;
    using foundation;

    public interface IGridNodeOnScreenSensorEngine :
        IBaseEngine
    {
        Signal<GridNodeData> GridNodeEnteredScreenSignal { get; }
    }
}
