/*
 * Draws the rope as a strip of quads along its description's points. Start sets sorting, reparents
 * to the global parent and builds vertex, color, uv and triangle arrays once, sized by the point
 * count, which must not change afterwards. UpdateMesh rewrites vertex positions, plus alpha while
 * collapsing. CreateCollapseCoroutine tweens collapseProgress to 1, fading the strip from the ends
 * inward, then deactivates this object.
 */
using System.Collections;

using DG.Tweening;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
	public class RopeMeshRenderer : MonoBehaviour
	{
		public MeshRenderer meshRenderer;
		public BaseRopeDescription ropeDescription;
		public float halfThickness = 0.1f;

		public MeshFilter meshFilter;
		private int vertexCount;
		private Vector3[] vertices;
		private Color32[] colors32;
		private float collapseProgress = 0f;

		private void Start()
		{
			meshRenderer.sortingLayerName = SortingLayers.GAMEPLAY_ELEMENTS;
			meshRenderer.sortingOrder = -1;
			// Vertices are written in world coordinates straight from the rope points, so the
			// renderer's transform is reset to identity under a parent that stays at the origin.
			MeshRendererGlobalParent.Instance.Attach(transform);

			int pointCount = ropeDescription.Points.Length;
			float ropeTotalLength = ropeDescription.Length;

			Mesh mesh = new Mesh();
			mesh.MarkDynamic();

			// we need different vertices with different uv
			// these vertices represents two vertical quads
			// it requires N/2=2*p-1-2=2p-3 faces, where p is number of points
			vertexCount = 2 + (pointCount - 2) * 4 + 2;
			// Four vertices per inner point plus two per end, 4p - 4 in all; 4 points give 12
			// vertices, 5 quads and 30 triangle indices.
			int faceVerticesCount = (pointCount - 2) * 4 + 2;

			vertices = new Vector3[vertexCount];
			mesh.vertices = vertices;

			// prepare all vertices with their color
			colors32 = new Color32[vertexCount];
			for (int i = 0; i < vertexCount; i++)
			{
				colors32[i].r = colors32[i].g = colors32[i].b = 255;
				colors32[i].a = 255;
			}
			mesh.colors32 = colors32;

			// prepare uvs
			Vector2[] uvs = new Vector2[vertexCount];
			uvs[0] = new Vector2(0, 0);
			uvs[1] = new Vector2(1, 0);

			float acumulateUVSegmentLength = 0;
			// v is the distance along the points at Start, plus or minus halfThickness around each
			// inner point; u spans the width.
			for (int i = 1; i < pointCount - 1; i++)
			{
				acumulateUVSegmentLength += (ropeDescription.Points[i - 1] - ropeDescription.Points[i]).magnitude;

				float uvVForCurentRingOfVertices = acumulateUVSegmentLength;
				float uvHalfThickness = halfThickness;
				uvs[4 * i - 2] = new Vector2(0, uvVForCurentRingOfVertices - uvHalfThickness);
				uvs[4 * i - 2 + 1] = new Vector2(1, uvVForCurentRingOfVertices - uvHalfThickness);
				uvs[4 * i - 2 + 2] = new Vector2(0, uvVForCurentRingOfVertices + uvHalfThickness);
				uvs[4 * i - 2 + 3] = new Vector2(1, uvVForCurentRingOfVertices + uvHalfThickness);
			}

			uvs[vertexCount - 2] = new Vector2(0, ropeTotalLength);
			uvs[vertexCount - 1] = new Vector2(1, ropeTotalLength);
			mesh.uv = uvs;

			// prepare triangles you can imagine vertices in 2 columns
			// [ 0  2] [ 6]  8	[10]
			// [ 1  3] [ 7]  9	[11]
			// so we have 2 vertices in first ring
			// then 4 vertices in each inner ring
			// and finally 2 in last ring
			int[] triangles = new int[faceVerticesCount * 3];
			// Quad i joins vertex pairs (2i, 2i+1) and (2i+2, 2i+3); the last quad ends at
			// vertexCount - 1.
			for (int i = 0; i < faceVerticesCount / 2; i++)
			{
				triangles[6 * i] = 2 * i;
				triangles[6 * i + 1] = 2 * i + 1;
				triangles[6 * i + 2] = 2 * i + 2;

				triangles[6 * i + 3] = 2 * i + 1;
				triangles[6 * i + 4] = 2 * i + 3;
				triangles[6 * i + 5] = 2 * i + 2;
			}

			mesh.triangles = triangles;
			meshFilter.mesh = mesh;

			UpdateMesh();
		}

		public void UpdateMesh()
		{
			Mesh mesh = meshFilter.mesh;
			Vector2[] points = ropeDescription.Points;

			int pointCount = points.Length;

			Vector2 firstRingPoint1 = points[0];
			Vector2 firstRingPoint2 = points[1];
			// (y, -x) turns the direction a quarter turn, placing the end pair across the first
			// segment; a zero-length segment normalizes to zero and collapses the pair onto the
			// point.
			Vector2 firstRingOffset = (firstRingPoint2 - firstRingPoint1).normalized * halfThickness;
			Vector2 firstRingPerpendicularOffset = new Vector2(firstRingOffset.y, -1f * firstRingOffset.x);
			Vector2 firstRingP1 = firstRingPoint1 + firstRingPerpendicularOffset,
				firstRingP2 = firstRingPoint1 - firstRingPerpendicularOffset;

			vertices[0] = firstRingP1;
			vertices[1] = firstRingP2;

			for (int i = 1; i < pointCount - 1; i++)
			{
				// Each inner point gets a pair halfThickness back along the incoming segment and a
				// pair halfThickness ahead along the outgoing one; the quad between them covers
				// the bend.
				Vector2 p0 = points[i - 1], p1 = points[i], p2 = points[i + 1];

				Vector2 offset01 = (p1 - p0).normalized * halfThickness;
				Vector2 perpendicularOffset01 = new Vector2(offset01.y, -1f * offset01.x);
				Vector2 p1_1 = p1 - offset01 + perpendicularOffset01,
					p1_2 = p1 - offset01 - perpendicularOffset01;

				Vector2 offset12 = (p2 - p1).normalized * halfThickness;
				Vector2 perpendicularOffset12 = new Vector2(offset12.y, -1f * offset12.x);
				Vector2 p2_1 = p1 + offset12 + perpendicularOffset12,
					p2_2 = p1 + offset12 - perpendicularOffset12;

				// Shifts all four so their average lands on the point; on a straight rope the
				// shift is zero.
				Vector2 average = (p1_1 + p1_2 + p2_1 + p2_2) / 4f;
				Vector2 averageToPoint = p1 - average;

				vertices[4 * i - 2] = p1_1 + averageToPoint;
				vertices[4 * i - 2 + 1] = p1_2 + averageToPoint;
				vertices[4 * i - 2 + 2] = p2_1 + averageToPoint;
				vertices[4 * i - 2 + 3] = p2_2 + averageToPoint;
			}

			Vector2 lastRingPoint1 = points[pointCount - 2];
			Vector2 lastRingPoint2 = points[pointCount - 1];
			Vector2 lastRingOffset = (lastRingPoint2 - lastRingPoint1).normalized * halfThickness;
			Vector2 lastRingPerpendicularOffset =
				new Vector2(lastRingOffset.y, -1f * lastRingOffset.x);
			Vector2 lastRingP1 = lastRingPoint2 + lastRingPerpendicularOffset,
				lastRingP2 = lastRingPoint2 - lastRingPerpendicularOffset;

			vertices[vertexCount - 2] = lastRingP1;
			vertices[vertexCount - 1] = lastRingP2;

			if (collapseProgress > 0)
			{
				UpdateMeshColors();
				mesh.colors32 = colors32;
			}

			mesh.vertices = vertices;
			// false keeps the CPU copy so later calls can rewrite vertices; bounds are recomputed
			// so culling follows the moved rope.
			mesh.UploadMeshData(false);
			mesh.RecalculateBounds();
		}

		private void UpdateMeshColors()
		{
			for (int i = 0; i < vertexCount; i++)
			{
				// Maps index to roughly -2..2: with 12 vertices index 0 gives -2 and index 6 gives
				// 0. At progress 0.5 vertices with |x| up to 1 stay opaque and beyond about 1.41
				// vanish; at 1 all are transparent.
				float xCoord = (i - vertexCount / 2) / (float)vertexCount * 4;
				float newColorAlpha = (4 * (1f - collapseProgress) - xCoord * xCoord) * 255f;

				colors32[i].a = (byte)(newColorAlpha > 255
					? 255
					: (newColorAlpha < 0 ? 0 : newColorAlpha));
			}
		}

		public Coroutine CreateCollapseCoroutine()
		{
			return StartCoroutine(CollapseRoutine());
		}

		private IEnumerator CollapseRoutine()
		{
			const float duration = 0.3f;

			// The fade only shows while UpdateMesh keeps running, which VerletRope calls from
			// LateUpdate when time is not paused.
			yield return DOTween.To(() => collapseProgress, x => collapseProgress = x, 1f,
					duration)
				.SetId(TweenCategory.GAMEPLAY)
				.SetAutoKill(true)
				.SetRecyclable(true)
				.WaitForCompletion();


			gameObject.SetActive(false);
		}
	}
}
