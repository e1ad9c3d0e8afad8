/*
 * Raises ten signals, one per element kind: spikes, bouncers, string bouncers and their
 * connections, grid nodes, flammables, delimiters, mine cart waypoints, objective balloons and
 * iron magnets. Each signal carries that element's data object when the bottom sensor triggers on
 * it.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using Alsanor.Signals;
    using foundation;

    public interface ILevelBottomSensorEngine :
        IBaseEngine
    {
        Signal<SpikesData> SpikesTriggerSignal { get; }
        Signal<BouncerData> BouncerTriggerSignal { get; }
        Signal<StringBouncerData> StringBouncerTriggerSignal { get; }
        Signal<StringBouncerConnectionData> StringBouncerConnectionTriggerSignal { get; }
        Signal<GridNodeData> GridNodeTriggerSignal { get; }
        Signal<FireObjectiveFlammableData> FlammableTriggerSignal { get; }
        Signal<FireObjectiveDelimiterData> DelimiterTriggerSignal { get; }
        Signal<MineCartWaypointData> MineCartWaypointTriggerSignal { get; }
        Signal<ObjectiveBalloonData> ObjectiveBalloonTriggerSignal { get; }
        Signal<IronMagnetData> IronMagnetTriggerSignal { get; }
    }
}
