/*
 * Shows or hides a tap target; hiding also says whether it was the selected one.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using foundation;

    public interface ITapTargetOverlayEngine : IBaseEngine
    {
        void ShowTapTarget(TapTargetData targetData);
        void HideTapTarget(TapTargetData targetData, bool isSelectedTarget);
    }
}
