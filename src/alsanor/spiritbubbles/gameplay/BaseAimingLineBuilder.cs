/*
 * Builds an aiming trajectory as a list of points: the origin, then one point per cast, with at
 * most three casts. Each cast either stops at a hit, reflects off it, or runs on for the remaining
 * length out of a total of 18 units. Subclasses supply the physics cast and choose which hit
 * counts. The returned list is a shared buffer that the next call clears and refills.
 */
using UnityEngine;
using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay {

    public abstract class BaseAimingLineBuilder {

        protected const float AIMING_LINE_MAX_LENGTH = 18f;
        protected const float MAX_CAST_DISTANCE = 30f;
        protected const float IGNORE_CLOSE_HIT_DISTANCE = 0.001f;
        protected const int MAXIMUM_CAST_COUNT = 3;


        protected Vector2 CurrentPosition { get; private set; }
        protected Vector2 CurrentDirection { get; private set; }

        private float _distanceLeft;
        private bool _reachedEnd;

        private readonly RaycastHit2D[] _castHits = new RaycastHit2D[20];
        private readonly List<Vector3> _trajectory = new List<Vector3>(MAXIMUM_CAST_COUNT+1);

        public List<Vector3> GetTrajectory(Vector3 origin, float angle) {
            _trajectory.Clear();
            _trajectory.Add(origin);

            // An angle of 0 gives the direction (0, 1), straight up. An angle of 90 gives (-1, 0),
            // to the left.
            CurrentDirection = new Vector3(-Mathf.Sin(angle * Mathf.Deg2Rad), Mathf.Cos(angle * Mathf.Deg2Rad));
            CurrentPosition = origin;
            _distanceLeft = AIMING_LINE_MAX_LENGTH;
            _reachedEnd = false;

            int iterations = 0;
            // Ends when a non-bouncing hit is reached, when the remaining length runs out before a
            // hit, or after three casts.
            while (!_reachedEnd) {
                CalculateNextPosition();
                _trajectory.Add(CurrentPosition);
                iterations++;
                if (iterations >= MAXIMUM_CAST_COUNT) {
                    _reachedEnd = true;
                }
            }

            return _trajectory;
        }

        private void CalculateNextPosition() {
            int hitCount = PerformCast(_castHits);

            RaycastHit2D hit;
            bool foundHit = false;
            if (ChooseFirstAppropriateHit(_castHits, hitCount, out hit)) {
                // hit.fraction is treated as a share of 30 units, so subclasses are expected to
                // cast over MAX_CAST_DISTANCE. A fraction of 0.2 gives 6 units.
                float distance = hit.fraction * MAX_CAST_DISTANCE;
                if (distance <= _distanceLeft) {
                    foundHit = true;
                    _distanceLeft -= distance;
                    // The cast shape's centre at contact becomes the start of the next cast.
                    CurrentPosition = hit.centroid;
                    if (IsBouncingFromHit(hit)) {
                        // Mirror reflection d − 2(n·d)n about the surface normal.
                        CurrentDirection -= (2 * hit.normal * Vector2.Dot(hit.normal, CurrentDirection));
                    } else {
                        _reachedEnd = true;
                    }
                }
            }

            if (!foundHit) {
                // With no usable hit in range, the line runs straight for the remaining length and
                // ends.
                CurrentPosition = CurrentPosition + (CurrentDirection.normalized * _distanceLeft);
                _reachedEnd = true;
            }
        }

        protected virtual bool IsBouncingFromHit(RaycastHit2D hit) {
            return hit.collider.gameObject.CompareTag(Tags.BOUNCER);
        }

        protected abstract int PerformCast(RaycastHit2D[] castHits);
        protected abstract bool ChooseFirstAppropriateHit(RaycastHit2D[] rayCastHits, int hitsNumber, out RaycastHit2D hit);

    }
}
