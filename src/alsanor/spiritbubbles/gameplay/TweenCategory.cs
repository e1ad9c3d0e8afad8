using System;
using DG.Tweening;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
	/*
		This can be used as a tween id category.

		<example>
			Tween tween = tweenGameObject.transform.DOMove(targetPosition, moveDuration);
			tween.SetId(TweenCategory.GAMEPLAY);
		</example>
	*/
	public class TweenCategory
	{
		/// <summary>
		/// Shared id that lets all gameplay tweens be addressed together through DOTween's id-based
		/// calls.
		/// </summary>
		public const String GAMEPLAY = "Gameplay";
	}
}
