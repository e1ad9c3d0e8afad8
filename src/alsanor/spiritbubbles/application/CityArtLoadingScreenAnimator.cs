/*
 * Plays the city-art loading screen: a cut-out overlay shrinks its shader scale to close over the
 * screen, then the city background art and the text panels slide in. The hide animation runs these
 * steps in reverse. A caller must hand over the background image and the hint text before
 * PlayShowAnimation, because both animations and the dot loop use them. The dot loop runs until
 * PlayHideAnimation clears its flag.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using System.Collections;
using UnityEngine.UI;
using System.Text;

namespace alsanor.spiritbubbles.application
{
	public class CityArtLoadingScreenAnimator : BaseLoadingScreenAnimator 
	{
		public TextMeshProUGUI hintTextMesh;
		public Transform backgroundContainer;
		public Image cutOutOverlayImage;
		public RectTransform textPanelsContainer;
		public CityArtLoadingScreenAnimatorTextPanel textPanelWithHints;
		public CityArtLoadingScreenAnimatorTextPanel textPanelNoHints;

		private Image _backgroundImage;
		private bool _isLoadingIndicatorAnimating;
		private Material _cutOutMaterial;
		private CityArtLoadingScreenAnimatorTextPanel _activeTextPanel;
		private int ID_Scale;

		void Awake()
		{
			// The overlay gets its own copy of the material so that animating _Scale does not
			// change the shared material asset.
			_cutOutMaterial = GameObject.Instantiate(cutOutOverlayImage.material);
			cutOutOverlayImage.material = _cutOutMaterial;
			ID_Scale = Shader.PropertyToID("_Scale");
			// The overlay starts invisible, and the show animation fades it in.
			cutOutOverlayImage.color = new Color(cutOutOverlayImage.color.r, cutOutOverlayImage.color.g, cutOutOverlayImage.color.b, 0f);
		}

		public void SetBackgroundArt(Image image) 
		{
			_backgroundImage = image;
			// SetParent keeps the image's world position here; the show animation later moves it
			// to anchored Y 0.
			_backgroundImage.transform.SetParent(backgroundContainer);
		}

		public void SetHintAndStartLoadingLabelAnimation(string localizedHintText) 
		{
			// A null or empty hint picks the panel without hints, and the two panels are switched
			// so that only one is visible.
			bool showHints = !string.IsNullOrEmpty(localizedHintText);
			textPanelWithHints.gameObject.SetActive(showHints);
			textPanelNoHints.gameObject.SetActive(!showHints);
			_activeTextPanel = showHints ? textPanelWithHints : textPanelNoHints;
			_activeTextPanel.SetHintText(localizedHintText);

			StartCoroutine(LoadingIndicatorRoutine());
		}

		public override Coroutine PlayShowAnimation()
		{
			return StartCoroutine(ShowAnimationRoutine());
		}

		public override Coroutine PlayHideAnimation()
		{
			_isLoadingIndicatorAnimating = false;
			return StartCoroutine(HideAnimationRoutine());
		}

		IEnumerator ShowAnimationRoutine() 
		{		
			_cutOutMaterial.SetFloat(ID_Scale, 20f);

			// Timeline in seconds, ignoring Time.timeScale: the overlay fades in over 0 to 0.05
			// while _Scale eases from 20 to 0.1 over 0 to 0.5. The background fades in at 0.45 and
			// slides to Y 0 over 0.5 to 0.8, and the text panels slide up over 0.6 to 0.9.
			var showAnimation =  DOTween.Sequence().SetUpdate(true)
				.Insert(0								, cutOutOverlayImage.DOFade(1, .05f).SetEase(Ease.Linear))
				.Insert(0		    , DOTween.To(delegate () 	{	return _cutOutMaterial.GetFloat(ID_Scale);	},
				delegate(float sc) 	{ 	_cutOutMaterial.SetFloat(ID_Scale, sc); }, .1f, .5f).SetEase(Ease.OutSine))
					.Insert(.45f							, _backgroundImage.DOFade(1, .05f).SetEase(Ease.Linear))
					.Insert(.5f			, _backgroundImage.rectTransform.DOAnchorPosY(0, .3f))
					.Insert(.6f									, textPanelsContainer.DOAnchorPosY(0, .3f));
			yield return showAnimation.WaitForCompletion();
		}

		IEnumerator HideAnimationRoutine() 
		{		
			yield return null; // wait a frame so that the texture is no longer used

			// The reverse timeline lasts 0.8 s in all. The background slides up 1024 over 0 to 0.3
			// and the text panels slide down 1024 over 0.1 to 0.4. The background fades out at
			// 0.2, _Scale grows back to 20 over 0.2 to 0.8, and the overlay fades out over 0.75 to
			// 0.8.
			var hideAnimation = DOTween.Sequence().SetUpdate(true)
				.Insert(.1f			, textPanelsContainer.DOAnchorPosY(-1024, .3f))
				.Insert(0			, _backgroundImage.rectTransform.DOAnchorPosY(1024, .3f))
				.Insert(.2f								, _backgroundImage.DOFade(0, .05f).SetEase(Ease.Linear))
				.Insert(.2f		    , DOTween.To(delegate () 	{	return _cutOutMaterial.GetFloat(ID_Scale);	},
				delegate(float sc) 	{ 	_cutOutMaterial.SetFloat(ID_Scale, sc); }, 20, .6f).SetEase(Ease.InSine))
					.Insert(.75f								, cutOutOverlayImage.DOFade(0, .05f).SetEase(Ease.Linear));
			yield return hideAnimation.WaitForCompletion();
		}

		IEnumerator LoadingIndicatorRoutine()
		{
			// SetHintAndStartLoadingLabelAnimation chooses the panel before it starts this
			// routine, so the panel is expected to be set here; a null panel is logged.
			if (_activeTextPanel == null) 
			{
				SBDebug.LogError("Active text pannel shouldn't be null", null);
			}

			var loadingText = L.Format(LocaKeys.LOADING_loading);

			// The capacity fits the loading text plus three dots.
			StringBuilder sb = new StringBuilder(loadingText, loadingText.Length + 3);
			_isLoadingIndicatorAnimating = true;
			while (_isLoadingIndicatorAnimating)
			{
				// The dots cycle 1, 2, 3: from n characters, the appends give n+1, n+2 and n+3,
				// and at n+3 the builder is cut back to n before the next dot is added.
				if (sb.Length >= loadingText.Length + 3) 
				{
					sb.Length = loadingText.Length;
				}
				sb.Append(".");

				_activeTextPanel.loadingLabel.text = sb.ToString();

				// WaitForSeconds uses scaled time, unlike the tweens; the loop exits at the first
				// check after PlayHideAnimation clears the flag.
				yield return new WaitForSeconds(0.10f);
			}
		}
	}
}
