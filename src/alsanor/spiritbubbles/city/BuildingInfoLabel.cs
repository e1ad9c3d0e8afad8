/*
 * Pops a text label up from a point. Each Show grows it from 30% to full scale in the first
 * quarter of the duration while it rises 0.6 units, then deactivates it; for example, a duration
 * of 2 gives a 0.5 s scale-up.
 */
using UnityEngine;

using TMPro;

using DG.Tweening;

namespace alsanor.spiritbubbles.city
{
	public class BuildingInfoLabel : MonoBehaviour
	{
		private static Vector3 MOVE_OFFSET = Vector3.up * 0.6f;

		public TextMeshPro label;

		private Vector3 _initialScale;
		private Sequence _runningSequence;

		private void Awake()
		{
			// Captured once, before Show rescales it, so repeated calls don't compound the 0.3
			// shrink.
			_initialScale = transform.localScale;
		}

		public void Show(string text, float duration, Vector3 from)
		{
			// Killing the old sequence stops its deactivate callback from hiding the new text
			// early.
			if (_runningSequence != null)
			{
				_runningSequence.Kill();
			}

			label.text = text;
			transform.position = from;
			transform.localScale = _initialScale * 0.3f;
			gameObject.SetActive(true);
			_runningSequence = DOTween.Sequence().Insert(0, transform.DOMove(from + MOVE_OFFSET, duration))
				.Insert(0, transform.DOScale(_initialScale, duration / 4))
				.AppendCallback(() => { gameObject.SetActive(false); });
		}
	}
}
