/*
 * Cuts a highlight hole into a full-screen overlay. The screen-pixel rectangle is scaled about its
 * centre and converted into canvas units. It is then used as the visible round-rect or circle area
 * and surrounded by four blocking rectangles. The math treats (0, 0) as the canvas's bottom-left
 * corner.
 */
using UnityEngine;
using UnityEngine.UI;

namespace alsanor.spiritbubbles.application
{
    public class HighlightPanel : MonoBehaviour {

        public Canvas canvas;
        public RectTransform curvesPanel;
        public Image roundRectHighlight;
        public Image circleHighlight;

        public RectTransform blockingRect_B;
        public RectTransform blockingRect_T;
        public RectTransform blockingRect_L;
        public RectTransform blockingRect_R;

        /// <summary>
        /// Margin by which the blocking rectangles reach past the canvas edges, so no uncovered
        /// strip is left along the borders.
        /// </summary>
        const float OVERSHOT = 20.0f;

        public void Configure(Rect screenHighlightArea, float highlightScale, HighlightShape shape) {
            SetupHighlightShape(shape);
            SetupHighlightArea(screenHighlightArea, highlightScale);
        }

        void SetupHighlightShape(HighlightShape shape) {
            switch (shape) {
                case HighlightShape.RoundRect:
                    this.roundRectHighlight.gameObject.SetActive(true);
                    this.circleHighlight.gameObject.SetActive(false);
                    break;
                case HighlightShape.Circle:
                    this.roundRectHighlight.gameObject.SetActive(false);
                    this.circleHighlight.gameObject.SetActive(true);
                    break;
                default:
                    // An unknown shape only logs, and both highlight images keep their previous
                    // active state.
                    SBDebug.LogError("Unsupported highlight type " + shape);
                    break;
            }
        }

        void SetupHighlightArea(Rect screenHighlightArea, float highlightScale) {
            
            //Fullscreen size in screenspace
            Vector2 screenCanvasSize = (canvas.transform as RectTransform).sizeDelta;

            //Make sure we align the pixels to avoid weird effects
            screenCanvasSize = new Vector2( Mathf.RoundToInt( screenCanvasSize.x ), Mathf.RoundToInt( screenCanvasSize.y ) );

            screenHighlightArea = ScaleHighlightArea( screenHighlightArea, highlightScale );

            //Convert the screenspace highlight area rect to ui canvas rect
            float heightHighlightScale = screenCanvasSize.y / Screen.height;

            // Only the height ratio is used, for both axes. A 1080-high canvas on a 2160-pixel
            // screen gives 0.5, so (400, 600, 200, 100) becomes (200, 300, 100, 50).
            Rect highlightArea = new Rect(
                Mathf.RoundToInt( screenHighlightArea.x * heightHighlightScale ),	   
                Mathf.RoundToInt( screenHighlightArea.y * heightHighlightScale ),
                Mathf.RoundToInt( screenHighlightArea.width * heightHighlightScale ),
                Mathf.RoundToInt( screenHighlightArea.height * heightHighlightScale )
            );

            //Size in screen space of the highlighted UI element
            Vector2 highlightPosition = highlightArea.position;
            Vector2 highlightSize = highlightArea.size;

            //The highlight area will be highlighted
            curvesPanel.anchoredPosition = highlightPosition;
            curvesPanel.sizeDelta = highlightSize;

            //The shell around the highlight area has the blocking areas
            blockingRect_B.anchoredPosition = new Vector2(-1.0f * OVERSHOT, -1.0f * OVERSHOT);
            // With that example and a 1920x1080 canvas, bottom spans y -20 to 300 and top spans
            // 350 to 1100. Left spans x -20 to 200 and right spans 300 to 1940, both between y 300
            // and 350, so exactly the highlight stays open.
            blockingRect_B.sizeDelta = new Vector2(screenCanvasSize.x + 2 * OVERSHOT, highlightPosition.y + OVERSHOT);

            blockingRect_T.anchoredPosition = new Vector2(-1.0f * OVERSHOT, highlightPosition.y + highlightSize.y );
            blockingRect_T.sizeDelta = new Vector2(screenCanvasSize.x + 2 * OVERSHOT, screenCanvasSize.y - highlightPosition.y - highlightSize.y + OVERSHOT);

            blockingRect_L.anchoredPosition = new Vector2(-1.0f * OVERSHOT, highlightPosition.y);
            blockingRect_L.sizeDelta = new Vector2(highlightPosition.x + OVERSHOT, highlightSize.y);

            blockingRect_R.anchoredPosition = new Vector2(highlightPosition.x + highlightSize.x, highlightPosition.y);
            blockingRect_R.sizeDelta = new Vector2(screenCanvasSize.x - highlightPosition.x - highlightSize.x + OVERSHOT, highlightSize.y);
        }

        /// <summary>
        /// Scales about the centre. For example, (100, 100, 50, 40) at 1.3 becomes size (65, 52)
        /// with offset (-7.5, -6), so the position (92.5, 94) keeps the centre at (125, 120). A
        /// scale of exactly 1 returns the rect unchanged.
        /// </summary>
        Rect ScaleHighlightArea(Rect screenRect, float scale ) {
            if ( scale == 1.0f ) {
                return screenRect;
            }

            Vector2 sizeDelta = (scale * screenRect.size);
            Vector2 offset = (1.0f - scale) * 0.5f * screenRect.size;
            Vector2 position = screenRect.position + offset;

            Rect result = new Rect(position, sizeDelta);

            return result;
        }
    }
}
