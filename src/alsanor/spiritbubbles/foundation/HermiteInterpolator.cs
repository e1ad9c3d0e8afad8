/*
 * Builds a smooth curve through the given points and resamples it at even spacing. The constructor
 * derives a tangent for each point from its neighbours, and PointAt evaluates the curve at a
 * parameter t. Interpolate steps PointAt by sampleStep to measure arc length, then places points
 * at equal distances along it. The points and offsets arrays must be the same length, with at
 * least one entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace alsanor.spiritbubbles.foundation
{
    // A cubic Hermite curve through points, each placed at an offset (0..1, ascending) along the curve.
    public class HermiteInterpolator
    {
        private readonly Vector2[] _points;
        private readonly float[] _offsets;
        private readonly Vector2[] _tangents;
        private readonly float _sampleStep;

        public HermiteInterpolator(Vector2[] points, float[] offsets, float sampleStep)
        {
            _points = points;
            _offsets = offsets;
            // The floor keeps the sampling loop in Interpolate from never advancing when given a
            // zero or negative step.
            _sampleStep = Mathf.Max(sampleStep, 0.0001f);

            int count = points.Length;
            _tangents = new Vector2[count];
            for (int i = 0; i < count; i++)
            {
                // Each tangent is a difference across the neighbouring points, and it is one-sided
                // at the two ends. With offsets 0, 0.5, 1 and points (0,0), (1,2), (2,0), the
                // middle tangent is ((2,0)-(0,0))/1 = (2,0), and the first is ((1,2)-(0,0))/0.5 =
                // (2,4).
                int previous = Mathf.Max(i - 1, 0);
                int next = Mathf.Min(i + 1, count - 1);
                float span = offsets[next] - offsets[previous];
                // Equal neighbouring offsets give a zero tangent instead of a division by zero.
                _tangents[i] = span > 0f ? (points[next] - points[previous]) / span : Vector2.zero;
            }
        }

        public Vector2 PointAt(float t)
        {
            int last = _points.Length - 1;
            // A t outside the offset range clamps to the first or last point; a single point
            // always returns here.
            if (t <= _offsets[0])
            {
                return _points[0];
            }
            if (t >= _offsets[last])
            {
                return _points[last];
            }

            int i = 0;
            // A linear scan leaves i at the segment where offsets[i] < t <= offsets[i+1].
            while (i < last - 1 && t > _offsets[i + 1])
            {
                i++;
            }

            float h = _offsets[i + 1] - _offsets[i];
            // A repeated offset makes a zero-length segment, which returns its end point.
            if (h <= 0f)
            {
                return _points[i + 1];
            }

            // Tangents are per unit of offset, so they are scaled by h to match the local
            // parameter u in 0..1. At u = 0 the result is points[i], and at u = 1 it is
            // points[i+1].
            float u = (t - _offsets[i]) / h;
            float u2 = u * u;
            float u3 = u2 * u;
            return (2 * u3 - 3 * u2 + 1) * _points[i]
                   + (u3 - 2 * u2 + u) * h * _tangents[i]
                   + (-2 * u3 + 3 * u2) * _points[i + 1]
                   + (u3 - u2) * h * _tangents[i + 1];
        }

        // Points along the curve, first and last included, spaced evenly at about segmentLength apart.
        public List<Vector2> Interpolate(float segmentLength)
        {
            var samples = new List<Vector2>();
            var distances = new List<float>();
            float totalLength = 0f;
            // Sampling covers t from 0 to 1 only. If the offsets span less than that, the clamped
            // ends in PointAt add samples with no length.
            Vector2 previous = PointAt(0f);
            // The last step is clamped to t = 1, so the curve's end is always sampled. With
            // sampleStep 0.25 the samples fall at 0, 0.25, 0.5, 0.75 and 1.
            for (float t = 0f; ; t += _sampleStep)
            {
                Vector2 point = PointAt(Mathf.Min(t, 1f));
                totalLength += (point - previous).magnitude;
                samples.Add(point);
                distances.Add(totalLength);
                previous = point;
                if (t >= 1f)
                {
                    break;
                }
            }

            // The segment count rounds length / segmentLength and is at least 1. For example,
            // length 10 with segmentLength 3 gives 3 segments with targets at about 3.33 and 6.67,
            // so the real spacing is length / segments.
            int segments = Mathf.Max(1, Mathf.RoundToInt(totalLength / Mathf.Max(segmentLength, 0.0001f)));
            var result = new List<Vector2>(segments + 1) { samples[0] };
            int sample = 1;
            for (int s = 1; s < segments; s++)
            {
                float target = totalLength * s / segments;
                // Distances never decrease and each target stays below totalLength, so the scan
                // stays in range. It also never moves back, because the targets rise.
                while (distances[sample] < target)
                {
                    sample++;
                }
                float span = distances[sample] - distances[sample - 1];
                // Points are placed by linear interpolation between the two bracketing samples, by
                // distance. A zero-length span takes the earlier sample.
                float k = span > 0f ? (target - distances[sample - 1]) / span : 0f;
                result.Add(Vector2.Lerp(samples[sample - 1], samples[sample], k));
            }
            // The end point is taken from the last sample, so the result ends exactly on the
            // curve's end; zero length gives just the start and end.
            result.Add(samples[samples.Count - 1]);
            return result;
        }
    }
}
