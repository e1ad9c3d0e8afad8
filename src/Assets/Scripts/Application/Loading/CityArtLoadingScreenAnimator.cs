/*
 * Animates a loading screen built from a cut-out overlay, a background art image and a paper panel
 * with hint text, plus a looping "loading..." indicator. Awake hides the overlay and starts the
 * indicator. The background must be supplied through SetBackgroundArt before either animation is
 * played, because both tween sequences use it. Show grows the overlay in and slides the art and
 * paper into place; hide reverses this and stops the indicator.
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
	public class CityArtLoadingScreenAnimator : BaseLoadingScreenAnimator
	{
		public Image paper;
		public TextMeshProUGUI hintTextMesh;
		public TextMeshProUGUI loadingIndicatorTextMesh;
		public Transform backgroundContainer;
		public Image cutOutOverlayImage;

		private Image _backgroundImage;
		private bool _isLoadingIndicatorAnimating;
		/// <summary>
		/// Shader property id for the overlay material's "_Scale", resolved once in Awake.
		/// </summary>
		private int ID_Scale;

		private void Awake()
		{
			ID_Scale = Shader.PropertyToID( "_Scale" );
			
			// Keeps the overlay's color and zeroes only its alpha, so it stays invisible until the
			// show sequence fades it in.
			cutOutOverlayImage.color = new Color( cutOutOverlayImage.color.r , cutOutOverlayImage.color.g , cutOutOverlayImage.color.b , 0);

			StartCoroutine( LoadingIndicatorRoutine() );
		}

		public void SetBackgroundArt( Image image )
		{
			_backgroundImage = image;
			// The show and hide routines tween this image, so calling them before this method
			// leaves _backgroundImage null.
			_backgroundImage.transform.SetParent( backgroundContainer );
		}
		
		public void SetPaperOverlayText( string localizedText)
		{
			hintTextMesh.SetText( localizedText );
		}
		
		public override Coroutine  PlayShowAnimation()
		{
			return StartCoroutine( ShowAnimationRoutine() );
		}
		public override Coroutine  PlayHideAnimation()
		{
			// The indicator loop checks this flag only after its 0.1 s wait, so it can write one
			// more dot before it stops.
			_isLoadingIndicatorAnimating = false;
			return StartCoroutine( HideAnimationRoutine() );
		}
		
		private IEnumerator ShowAnimationRoutine()
		{
			// Starts the cut-out scale at 20, the same value the hide sequence ends on, and then
			// tweens it down to 0.1 over 0.5 s.
			cutOutOverlayImage.material.SetFloat( ID_Scale , 20 );
			
			// SetUpdate(true) runs the sequence on unscaled time, so it still plays when
			// Time.timeScale is 0. It lasts 0.9 s in all, ending with the paper slide from 0.6 s
			// to 0.9 s.
			Sequence sequence = DOTween.Sequence()
			                           .SetUpdate( true )
			                           .Insert( 0.0f , cutOutOverlayImage.DOFade( 1f , 0.05f ).SetEase( Ease.Linear ) )
			                           .Insert( 0.0f , DOTween.To( () => cutOutOverlayImage.material.GetFloat( ID_Scale ),
				                           sc => cutOutOverlayImage.material.SetFloat( ID_Scale , sc ) , 0.1f ,
				                           0.5f ).SetEase( Ease.OutSine ) )
			                           .Insert( 0.45f , _backgroundImage.DOFade( 1f , 0.05f ).SetEase( Ease.Linear ) )
			                           .Insert( 0.50f , _backgroundImage.rectTransform.DOAnchorPosY( 0f , 0.3f ) )
			                           .Insert( 0.60f , paper.rectTransform.DOAnchorPosY( 0f , 0.3f ) );

			yield return sequence.WaitForCompletion();

		}

		private IEnumerator HideAnimationRoutine()
		{
			// Waits one frame before building the hide sequence.
			yield return null;

			// Slides the art up and the paper down, fades the art at 0.2 s, and grows the cut-out
			// scale back to 20 from 0.2 s to 0.8 s before the overlay fades out by 0.8 s.
			Sequence sequence = DOTween.Sequence()
			                           .SetUpdate( true )
			                           .Insert( 0.10f , paper.rectTransform.DOAnchorPosY( -1024f , 0.3f ) )
			                           .Insert( 0.00f , _backgroundImage.rectTransform.DOAnchorPosY( 1024f , 0.3f ) )
			                           .Insert( 0.20f , _backgroundImage.DOFade( 0f , 0.05f ).SetEase( Ease.Linear ) )
			                           .Insert( 0.20f , DOTween.To( () => cutOutOverlayImage.material.GetFloat( ID_Scale ),
				                           sc => cutOutOverlayImage.material.SetFloat( ID_Scale , sc ) , 20f ,
				                           0.6f ).SetEase( Ease.InSine ) )
			                           .Insert( 0.75f , cutOutOverlayImage.DOFade( 0f , 0.05f ).SetEase( Ease.Linear ) );

			yield return sequence.WaitForCompletion();

		}

		private IEnumerator LoadingIndicatorRoutine()
		{
			string loadingText = L.Format( LocaKeys.LOADING_loading );
			// With loading text of length n, the builder starts at n characters and has capacity
			// for three dots.
			var sb = new StringBuilder( loadingText , loadingText.Length + 3 );
			_isLoadingIndicatorAnimating = true;
			while ( _isLoadingIndicatorAnimating )
			{
				// Gives the cycle ".", "..", "...", then back to ".": at length n+3 the builder is
				// cut back to n before the next dot is appended.
				if ( sb.Length >= loadingText.Length + 3 )
				{
					sb.Length = loadingText.Length;
				}
				sb.Append( "." );
				loadingIndicatorTextMesh.SetText( sb.ToString() );
				yield return new WaitForSeconds( 0.1f );
			}
		}
	}
}
