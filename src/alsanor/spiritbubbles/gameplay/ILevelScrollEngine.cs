/*
 * Scrolls the level: Setup takes the level height and ObjectiveType, Move and StopWithDeceleration
 * take a frame delta, and queries give the screen and culling top Y and an integer completion
 * percent. Signals mark scrolling starting and stopping, the top being reached, and elements
 * staying in the trigger; only the grid node and flammable ones carry data.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using foundation;
    using Alsanor.Signals;
    using gameplay.config;

    /// <summary>
    /// Values run 0 to 4, so an unset state is WaitingForOverviewToFinish, not NotTriggered.
    /// </summary>
    public enum LevelScrollState
    {
        WaitingForOverviewToFinish,
        NotTriggered,
        Triggered,
        Moving,
        ReachedCeiling
    }

    public interface ILevelScrollEngine : IBaseEngine
    {
        float DistanceAllowedToMove { get; }

        Signal StartedScrollingSignal { get; }
        Signal StoppedScrollingSignal { get; }

        Signal<GridNodeData> GridNodeStaysInTriggerSignal { get; }
        Signal ObjectiveBalloonStaysInTriggerSignal { get; }
        Signal DelimiterStaysInTriggerSignal { get; }
        Signal ReachedLevelTopSignal { get; }
        Signal MineCartStaysInTriggerSignal { get; }
        Signal GameplayStoryElementStaysInTriggerSignal { get; }
        Signal PigeonHouseStaysInTriggerSignal { get; }
        Signal<FireObjectiveFlammableData> FlammableStaysInTriggerSignal { get; }

        void Setup(float levelHeight, ObjectiveType objectiveType);
        void Move(float dt);
        void StopWithDeceleration(float dt);
        void Stop();
        bool IsMoving();
        float GetCurrentScreenTopY();
        float GetCurrentCullingTopY();
        int GetLevelCompletionPercent();
    }
}
