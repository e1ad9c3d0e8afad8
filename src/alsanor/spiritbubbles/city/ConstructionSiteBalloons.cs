/*
 * Sways a set of balloon sprites on sine waves around their rest pose. Once released, it detaches
 * them, drifts them away, fades them out and destroys itself.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.city
{
	public class ConstructionSiteBalloons : MonoBehaviour
	{
		private static readonly Vector3 RELEASE_DIRECTION = Vector3.right;

		public SpriteRenderer[] balloons;

		public float speed = 2f;
		public float amplitude = 4f;
		public float offset = 1f;
		public float trailingRotationOffset = 0.5f;

		private Vector3[] initialPositions;
		private Quaternion[] initialRotations;

		private Vector3 _releaseOffset = Vector3.zero;
		private Color _releaseColor = Color.white;

		private bool _isReleased;
		private float _releaseTime;

		private void OnEnable() // called every time the object becomes active
		{
			// Captures the rest pose that Update rotates around; it is captured again on each
			// activation.
			int balloonCount = balloons.Length;
			initialPositions = new Vector3[balloonCount];
			initialRotations = new Quaternion[balloonCount];

			for (int i = 0; i < balloons.Length; i++)
			{
				var renderer = balloons[i];
				initialPositions[i] = renderer.transform.localPosition;
				initialRotations[i] = renderer.transform.localRotation;
			}
		}

		private void Update()
		{
			if (_isReleased)
			{
				_releaseTime += Time.deltaTime;

				// Alpha stays 1 for the first 3 s after release, then falls linearly to 0 over one
				// second, for example 0.5 at 3.5 s. Past 4 s the object is destroyed below.
				_releaseColor.a = _releaseTime <= 3
					? 1
					: 1 - Mathf.Min(1, _releaseTime - 3);

				_releaseOffset.y += Time.time / 1000;
			}

			for (int i = 0; i < balloons.Length; i++)
			{
				var renderer = balloons[i];
				// Adding i * offset gives each balloon its own phase, so they sway out of step.
				float time = Time.time * speed + i * offset; // sine wave argument

				var rotationOffset = Quaternion.AngleAxis(Mathf.Sin(time) * amplitude, Vector3.forward);
				var trailRotationOffset = Quaternion.AngleAxis(Mathf.Sin(time - trailingRotationOffset) * amplitude * 0.5f,
					Vector3.forward);

				// Before release the offset and release time are zero, so only the sway rotation
				// applies. After release, each balloon also drifts along its rotated right
				// direction by the elapsed release time.
				renderer.transform.localPosition =
					rotationOffset * initialPositions[i] + _releaseOffset + rotationOffset * RELEASE_DIRECTION * _releaseTime;

				renderer.transform.localRotation = trailRotationOffset * initialRotations[i];
				balloons[i].color = _releaseColor;
			}
			if (_releaseTime > 4)
			{
				Destroy(gameObject); // Destroy the balloons once they are off screen
			}
		}

		public void ReleaseBalloons()
		{
			_isReleased = true;
			// Detaching while keeping the world position means deactivating the former parent no
			// longer hides the balloons.
			transform.SetParent(null, true);
		}
	}
}
