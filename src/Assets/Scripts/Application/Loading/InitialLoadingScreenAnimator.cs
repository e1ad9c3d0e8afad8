/*
 * Animates the first loading screen, which shows key art, a logo and a dotted "loading" text. The
 * indicator loop starts in Awake. The show call starts the loop again and plays no tween. Hide
 * stops the loop and plays a short exit sequence that callers can yield on.
 */
using System.Collections;
using System.Text;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles;
using Ease = DG.Tweening.Ease;

namespace Assets.Scripts.Application.Loading
{
	public class InitialLoadingScreenAnimatorBehaviour : BaseLoadingScreenAnimator
	{
		public Image keyArt;
		public Image logo;
		public TextMeshProUGUI loadingTextMesh;
		
		private bool _isLoadingIndicatorAnimating;

		private void Awake()
		{
			StartCoroutine( LoadingIndicatorRoutine() );
		}
		
		public override Coroutine PlayShowAnimation()
		{
			// Returns null, so there is nothing to wait for. A caller that yields on it resumes on
			// the next frame.
			StartCoroutine( LoadingIndicatorRoutine() );
			return null;
		}

		public override Coroutine PlayHideAnimation()
		{
			// Ends the indicator loop after its current 0.1 s wait.
			_isLoadingIndicatorAnimating = false;

			return StartCoroutine( HideAnimationRoutine() );
		}

		private IEnumerator HideAnimationRoutine()
		{
			yield return null;

			// Key art fades over 0 to 0.3 s. The text drops 500 units from where it is over 0.05
			// to 0.35 s. The logo scales to 1.5 and fades over 0.15 to 0.45 s, so the sequence
			// lasts 0.45 s.
			Sequence sequence = DOTween.Sequence()
			                           .SetUpdate( true )
			                           .Insert( 0.00f , keyArt.DOFade( 0f , 0.3f ) )
			                           .Insert( 0.15f , logo.transform.DOScale( 1.5f , 0.3f ) )
			                           .Insert( 0.15f , logo.DOFade( 0f , 0.3f ) )
			                           .Insert( 0.05f , loadingTextMesh.transform.DOLocalMoveY( -500f , 0.3f )
			                                                           .SetRelative( true )
			                                                           .SetEase( Ease.InSine ) );
			
			yield return sequence.WaitForCompletion();
		}
		
		private IEnumerator LoadingIndicatorRoutine()
		{
			string loadingText = L.Format( LocaKeys.LOADING_loading );
			// Same cycle as the city-art animator: text of length n plus one to three dots, one
			// more dot every 0.1 s.
			var sb = new StringBuilder( loadingText , loadingText.Length + 3 );
			_isLoadingIndicatorAnimating = true;
			while ( _isLoadingIndicatorAnimating )
			{
				if ( sb.Length >= loadingText.Length + 3 )
				{
					sb.Length = loadingText.Length;
				}
				sb.Append( "." );
				loadingTextMesh.SetText( sb.ToString() );
				yield return new WaitForSeconds( 0.1f );
			}
		}
	}
}
