/*
 * Places score popups over exploded grid nodes and merges popups that would overlap.
 * ShowEarnedScore averages the node positions and clamps the result so the popup fits inside a
 * board rectangle. It then adds to an overlapping popup already on screen, or spawns a new one
 * from the pool. Spawned popups stay in the in-use list until their effect coroutine ends and they
 * are despawned. A popup's tilt depends on its horizontal position across the board.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using strange.extensions.injector.api;
using System;
using System.Collections.Generic;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class ScoreEffectsEngine : BaseEngine, IScoreEffectsEngine
    {
        /// <summary>
        /// One score award, passed from the scoring command to this engine.
        /// </summary>
        public struct EarnedScoreVO
        {
            public int score;
            public ScoreEarningReason scoreEarningReason;
            public GridNodesExplosionReason explosionReason;
            public List<GridNodeData> gridNodes;
        }

        /// <summary>
        /// Size of the board rectangle, centred at this transform plus the offset and drawn as a
        /// cyan gizmo when the engine is selected.
        /// </summary>
        public Vector2 gameBoardSize;
        public Vector3 gameBoardOffset;
        public ScoreEffectsPool scoreEffectsPool;

        /// <summary>
        /// Popups currently playing; they are searched for overlap before a new one is spawned.
        /// </summary>
        private List<ScoreEffect> scoreEffectsInUse = new List<ScoreEffect>();

        public void ShowEarnedScore(EarnedScoreVO earnedScoreVO)
        {
            Vector3 targetPos = GetCenterOfMass(earnedScoreVO.gridNodes);
            // The clamp uses the size for this award's score, because larger scores give larger
            // popups.
            targetPos = GetClampedPositionInView(earnedScoreVO.score, targetPos);

            ScoreEffect scoreEffect = FindScoreEffectNearby(earnedScoreVO.score, targetPos);
            if (scoreEffect != null)
            {
                scoreEffect.UpdateScore(earnedScoreVO);
                // After the merge the total is larger, so position and tilt are recomputed for the
                // bigger popup and tweened over 0.1 seconds.
                scoreEffect.transform.DOMove(GetClampedPositionInView(scoreEffect.TotalScore, targetPos), 0.1f);
                scoreEffect.transform.DORotate(GetTiltDependingOnPos(scoreEffect.TotalScore, targetPos), 0.1f);
            }
            else
            {
                StartCoroutine(ScoreEffectRoutine(earnedScoreVO, targetPos));
            }
        }

        private IEnumerator ScoreEffectRoutine(EarnedScoreVO earnedScoreVO, Vector3 pos)
        {
            ScoreEffect scoreEffect = scoreEffectsPool.Spawn(transform);

            scoreEffectsInUse.Add(scoreEffect);
            scoreEffect.transform.position = pos;
            // TotalScore has not been set by StartEffect yet, so the starting tilt uses the size
            // for zero points.
            scoreEffect.transform.localRotation = Quaternion.Euler(GetTiltDependingOnPos(scoreEffect.TotalScore, pos));

            yield return scoreEffect.StartEffect(earnedScoreVO);

            // The popup stays tracked, and so can still be merged into, until its effect coroutine
            // has finished.
            scoreEffectsPool.Despawn(scoreEffect);
            scoreEffectsInUse.Remove(scoreEffect);
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.cyan;
            Gizmos.DrawWireCube(transform.position + gameBoardOffset, gameBoardSize);
        }

        private ScoreEffect FindScoreEffectNearby(int score, Vector3 pos)
        {
            // Rect(position, size) treats the position as the minimum corner, not the centre. Both
            // rectangles are built the same way, and the first overlapping popup in list order is
            // returned.
            Rect originPos = new Rect(pos, GetScoreExtent(score));
            Rect playingScoreEffect = new Rect();

            for (int index = 0; index < scoreEffectsInUse.Count; index++)
            {
                playingScoreEffect.position = scoreEffectsInUse[index].transform.position;
                playingScoreEffect.size = scoreEffectsInUse[index].GetCurrentScoreExtent();

                if (originPos.Overlaps(playingScoreEffect))
                {
                    return scoreEffectsInUse[index];
                }
            }

            return null;
        }

        private Vector3 GetClampedPositionInView(int score, Vector3 pos)
        {
            Vector2 scoreExtent = GetScoreExtent(score) / 2;
            float halfWidth = gameBoardSize.x / 2;
            float middleX = transform.position.x + gameBoardOffset.x;
            // The allowed range shrinks by half the popup size on each side. For example, a board
            // 10 wide centred at x 0 with a popup 2 wide keeps x within -4 to 4.
            pos.x = Mathf.Clamp(pos.x, middleX - halfWidth + scoreExtent.x, middleX + halfWidth - scoreExtent.x);

            float halfHeight = gameBoardSize.y / 2;
            float middleY = transform.position.y + gameBoardOffset.y;
            pos.y = Mathf.Clamp(pos.y, middleY - halfHeight + scoreExtent.y, middleY + halfHeight - scoreExtent.y);

            return pos;
        }

        private Vector3 GetTiltDependingOnPos(int score, Vector3 pos)
        {
            Vector2 scoreExtent = GetScoreExtent(score) / 2;
            float halfWidth = gameBoardSize.x / 2;
            float middleX = transform.position.x + gameBoardOffset.x;

            float max = middleX + halfWidth - scoreExtent.x;
            float min = middleX - halfWidth + scoreExtent.x;
            // The left edge maps to 15 degrees of z rotation and the right edge to -15. For
            // example, with a range of -4 to 4, x = 2 gives t = 0.75 and a tilt of -7.5.
            float lerped = Mathf.Lerp(15, -15, (pos.x - min) / (max - min));

            return new Vector3(0, 0, lerped);
        }

        private Vector2 GetScoreExtent(int points)
        {
            return scoreEffectsPool.GetScoreEffectPrefabSize() * scoreEffectsPool.GetScoreScale(points);
        }

        private Vector3 GetCenterOfMass(List<GridNodeData> gridNodes)
        {
            if (gridNodes == null || gridNodes.Count == 0)
            {
                // An empty list would make the average divide by zero, so callers must check the
                // count first.
                throw new UnityException("Grid nodes count should be checked before to be > 0");
            }

            Vector3 position = Vector3.zero;
            foreach (GridNodeData gridNode in gridNodes)
            {
                GridNodeBehaviour behaviour = GetBehaviourFromData<GridNodeBehaviour>(gridNode);
                position += behaviour.transform.position;
            }

            position /= gridNodes.Count;
            // Z is flattened so the popup sits on the 2D plane.
            position.z = 0;

            return position;
        }
    }
}
