/*
 * The loading screen shown at startup, made of key art, a logo and a loading label whose dots
 * start cycling in Awake. It has no show animation; PlayHideAnimation stops the dot loop and fades
 * and moves the elements out.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using TMPro;
using System.Text;
using UnityEngine.UI;

namespace alsanor.spiritbubbles.application
{
	public class InitialLoadingScreenAnimatorBehaviour : BaseLoadingScreenAnimator
	{
		public Image keyArt;
		public Image logo;
		public TextMeshProUGUI loadingTextMesh;
		
		private bool _isLoadingIndicatorAnimating;

		void Awake()
		{
			StartCoroutine(LoadingIndicatorRoutine());
		}

		public override Coroutine PlayShowAnimation()
		{
			StartCoroutine(LoadingIndicatorRoutine());
			// Returning null makes a caller that yields on it wait a single frame.
			return null;
		}

		public override Coroutine PlayHideAnimation()
		{
			_isLoadingIndicatorAnimating = false;
			return StartCoroutine(HideAnimationRoutine());
		}

		IEnumerator HideAnimationRoutine() 
		{
			yield return null; // wait a frame so that the texture is no longer used

			// The animation lasts 0.45 s in all, ignoring Time.timeScale. The key art fades over 0
			// to 0.3, and the logo grows to 1.5 and fades over 0.15 to 0.45. The loading text
			// drops 500 units from its current place over 0.05 to 0.35.
			var hideAnimation = DOTween.Sequence().SetUpdate(true)
				.Insert(0					, keyArt.DOFade(0, .3f))
				.Insert(.15f								, logo.transform.DOScale(1.5f, .3f))
				.Insert(.15f								, logo.DOFade(0, .3f))
				.Insert(.05f				, loadingTextMesh.transform.DOLocalMoveY(-500.0f, .3f).SetRelative().SetEase(Ease.InSine));
			yield return hideAnimation.WaitForCompletion();
		}

		IEnumerator LoadingIndicatorRoutine()
		{
			var loadingText = L.Format(LocaKeys.LOADING_loading);

			StringBuilder sb = new StringBuilder(loadingText, loadingText.Length + 3);
			_isLoadingIndicatorAnimating = true;
			// The flag is shared, so clearing it ends every running copy of this loop after its
			// current wait; the dots cycle from 1 to 3, one step every 0.1 s.
			while (_isLoadingIndicatorAnimating)
			{
				if (sb.Length >= loadingText.Length + 3) 
				{
					sb.Length = loadingText.Length;
				}
				sb.Append(".");

				loadingTextMesh.text = sb.ToString();

				yield return new WaitForSeconds(0.10f);
			}
		}
	}
}
