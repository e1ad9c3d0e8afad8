/*
 * Sets up balloons from a SetupBalloonVO array. Signals pair a passing bubble or iron bubble with
 * its balloon, or a balloon with a new float height. Per-balloon calls show a side flame, make it
 * escape the bottom or read its 3D position.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using UnityEngine;
    using Alsanor.Signals;
    using foundation;

    public interface IObjectiveBalloonEngine :
        IBaseEngine
    {
        Signal<BubbleData, ObjectiveBalloonData> BubblePassedBalloon { get; }
        Signal<IronBubbleData, ObjectiveBalloonData> IronBubblePassedBalloon { get; }
        Signal<ObjectiveBalloonData, float> BalloonReachedNewHeight { get; }

        void Setup(ObjectiveBalloonEngine.SetupBalloonVO[] balloons);
        void ShowSideFlameEffect(ObjectiveBalloonData balloonData);
        void EscapeLevelBottom(ObjectiveBalloonData objectiveBalloon);

        Vector3 GetBalloonPosition(ObjectiveBalloonData objectiveBalloonData);
    }
}
