/*
 * Simulates a 2D rope hanging between two Rigidbody2D anchors with Verlet integration. Start lays
 * numPoints points evenly along the line between the two rotated anchor offsets and hands that
 * array to VerletRopeDescription; RopeMeshRenderer.Start reads it, so this Start has to run first.
 * Each LateUpdate pins both ends, applies gravity, runs three stretch-limiting passes and has
 * RopeMeshRenderer rebuild its vertices from the same array.
 */
using UnityEngine;
using alsanor.spiritbubbles.gameplay;


public class VerletRope : MonoBehaviour {
	public Rigidbody2D origin;
	public Vector2 originOffset;
	public Rigidbody2D target;
	public Vector2 targetOffset;
	public float length;
	public int numPoints;
	public VerletRopeDescription verletRopeDescription;
	public RopeMeshRenderer ropeMeshRenderer;
	public Vector2[] positions;

	private Vector2[] previous;
	private float segmentLength;

	void Start () {
		// Two points keep both ends present and numPoints - 1 nonzero; length 4 with 5 points
		// gives segmentLength 1.
		if (numPoints < 2)
			numPoints = 2;
		
		positions = new Vector2[numPoints];
		previous = new Vector2[numPoints];

		segmentLength = length / (numPoints - 1);

		
		float originRot = origin.transform.localRotation.eulerAngles.z / 180 * Mathf.PI;
		float targetRot = target.transform.localRotation.eulerAngles.z / 180 * Mathf.PI;

		float cosOrigin = Mathf.Cos(originRot);
		float sinOrigin = Mathf.Sin(originRot);

		// Rotates the offset by the anchor's angle; at 90 degrees an offset of (1, 0) becomes (0,
		// 1).
		var originOffsetWithRot = new Vector2(
			cosOrigin * originOffset.x - 1f * sinOrigin * originOffset.y,
			sinOrigin * originOffset.x + cosOrigin * originOffset.y);

		float cosTarget = Mathf.Cos(targetRot);
		float sinTarget = Mathf.Sin(targetRot);

		var targetOffsetWithRot = new Vector2(
			cosTarget * targetOffset.x - sinTarget * targetOffset.y,
			sinTarget * targetOffset.x + cosTarget * targetOffset.y);

		var startPos = new Vector2(origin.transform.position.x, origin.transform.position.y)
						+ originOffsetWithRot;
		var endPos = new Vector2(target.transform.position.x, target.transform.position.y)
					+ targetOffsetWithRot;
		
		for (int i = 0; i < numPoints; i++)
		{
			positions[i] = Vector2.Lerp(startPos, endPos, i / (float)(numPoints - 1));
			previous[i] = positions[i];
		}
		
		verletRopeDescription.Setup(positions, length);
	}

	/// <summary>
	/// The new position is twice the current minus the previous plus gravity times dt squared, so
	/// velocity comes from the last step. Point 0 is skipped, and the last point moves but is
	/// pinned back afterwards.
	/// </summary>
	void Verlet()
	{
		float dT = Time.deltaTime;
		var gravity = Vector2.down * 9.81f * dT * dT;

		for (int i = 1; i < numPoints; i++)
		{
			var position = positions[i];
			positions[i] = 2 * position - previous[i] + gravity;
			previous[i] = position;
		}
	}

	void Constraints()
	{
		for (int i = 0; i < numPoints - 1; i++)
		{
			var diff = positions[i + 1] - positions[i];
			var currentLength = diff.magnitude;
			var difference = (currentLength - segmentLength) / currentLength;
			// Only stretched segments are pulled back, each end by half the excess, so the rope
			// can slacken but not lengthen; segmentLength 1 and a 1.2 span move both ends 0.1.
			if (difference > 0) {
				positions[i] += 0.5f * difference * diff;
				positions[i + 1] -= 0.5f * difference * diff;
			}
		}
	}

	Vector2 VelocityAt(int index)
	{
		return 0.5f * (positions[index] - previous[index]) / Time.fixedDeltaTime;
	}

	void LateUpdate () {
		// At zero time scale deltaTime is zero, yet Verlet would still carry each point's last
		// displacement forward; returning freezes rope and mesh.
		if (Time.timeScale <= 0)
		{
			return;
		}
		
		float originRot = origin.transform.localRotation.eulerAngles.z / 180 * Mathf.PI;
		float targetRot = target.transform.localRotation.eulerAngles.z / 180 * Mathf.PI;

		float cosOrigin = Mathf.Cos(originRot);
		float sinOrigin = Mathf.Sin(originRot);

		var originOffsetWithRot = new Vector2(
			cosOrigin * originOffset.x - 1f * sinOrigin * originOffset.y,
			sinOrigin * originOffset.x + cosOrigin * originOffset.y);

		float cosTarget = Mathf.Cos(targetRot);
		float sinTarget = Mathf.Sin(targetRot);

		var targetOffsetWithRot = new Vector2(
			cosTarget * targetOffset.x - sinTarget * targetOffset.y,
			sinTarget * targetOffset.x + cosTarget * targetOffset.y);

		var startPos = new Vector2(origin.transform.position.x, origin.transform.position.y)
						+ originOffsetWithRot;
		var endPos = new Vector2(target.transform.position.x, target.transform.position.y)
					+ targetOffsetWithRot;
		
		positions[0] = startPos;
		positions[numPoints - 1] = endPos;

		Verlet();

		// Constraint passes also move the end points, so both are re-pinned after every pass.
		for (int i = 0; i < 3; i++)
		{
			Constraints();
			positions[0] = startPos;
			positions[numPoints - 1] = endPos;
		}
		
		verletRopeDescription.UpdatePositions(positions);
		ropeMeshRenderer.UpdateMesh();
	}
}
