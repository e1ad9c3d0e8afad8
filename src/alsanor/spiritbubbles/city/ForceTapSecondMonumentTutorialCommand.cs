/*
 * Makes the player tap the monument at building node (1, 1, 20). With pinch zoom off, the camera
 * focuses on it, and its screen rect is highlighted with only a centered hand and no character
 * speech. After the highlight, the monument selection flow runs for that node, and zoom is
 * restored when it returns.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
    public class ForceTapSecondMonumentTutorialCommand : BaseTutorialCommand
    {
        [Inject]
        public ICityEngine _cityEngine { private get; set; }

        protected override IEnumerator Run()
        {
            NodePath focusedNodePath = new NodePath(1, 1, 20);

            _cityEngine.SetPinchZoomEnabled(false);

            yield return _commandFactory.Get<FocusOnBuildingNodeCommand>()
                .ExecuteAsync(focusedNodePath);

            Rect monumentRect = _cityEngine.ScreenRectOfBuildingNode(focusedNodePath);
            HighlightAreaRoot.Data highlightData = new HighlightAreaRoot.Data()
                .SetupHighlightArea(monumentRect,
                    HighlightConstants.BUILDING_SCALE,
                    HighlightShape.RoundRect)
                .SetupHandInCenter();

            yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

            yield return _commandFactory.Get<SelectMonumentCommand>().ExecuteAsync(focusedNodePath);
            _cityEngine.SetPinchZoomEnabled(true);
        }
    }
}
