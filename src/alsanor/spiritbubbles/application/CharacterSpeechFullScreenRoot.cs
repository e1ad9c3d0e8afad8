/*
 * Shows a full-screen tutorial speech: a character in one of two layouts and a bubble that types
 * out localized text page by page. Configure must run before the root is shown. It picks the
 * layout, enables one character and splits the text into pages using the label's own layout. Then
 * it starts a coroutine that reveals the first page. Each continue tap either finishes the page
 * being typed or moves to the next page. A tap after the last page marks the root completed.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using DG.Tweening.Core.Enums;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay;

namespace alsanor.spiritbubbles.application
{
	public class CharacterSpeechFullScreenRoot : NonModalTutorialSceneRoot
	{
		//region - classes -
		public struct Data
		{
			public CharacterType characterType;
			public string speechKey;
			public bool isFacingRight;
			public SpineCharacterWrapper spineCharacter;
		}
		//endregion
		//region - fields -
		public static int CANVAS_Z_INDEX = 500;

		/// <summary>
		/// Index 0 is the layout used when facing right and index 1 the other layout, so both
		/// arrays need at least two entries.
		/// </summary>
		public CharacterSpeechFullScreenCharactersContainer[] characters;
		public CharacterSpeechFullScreenSpeechBubble[] speechBubbles;

		public Camera uiCamera;

		CharacterSpeechFullScreenCharactersContainer _charactersContainer;
		CharacterSpeechFullScreenSpeechBubble _speechBubble;

		string _text;
		/// <summary>
		/// Page ranges index into the full text, not into the page text shown on the label.
		/// </summary>
		TMP_PageInfo[] _pages;
		int _pageCount;
		int _currentPageIndex;

		/// <summary>
		/// Read by the continue handler to decide whether a tap finishes the current page or
		/// advances.
		/// </summary>
		bool _isRevealingText;
		Coroutine _currentRoutine;

		Color _tapToContinueLabelColor;

		TutorialCharacter _tutorialCharacter;
		//endregion
		//region - methods -
		public void Configure(Data data)
		{
			ConfigureDirection(data);
			ConfigureTalkingCharacter(data);
			PrepareTextInfo(data);

			_currentRoutine = StartCoroutine(RevealCurrentPage());
		}

		public override void SetZIndex(int zIndex)
		{
			base.SetZIndex(zIndex);
			// Keeps the UI camera's depth equal to the z index, so a higher index renders this
			// root's camera after lower ones.
			this.uiCamera.depth = zIndex;
		}

		void ConfigureDirection(Data data)
		{
			// Every layout is disabled first so only the chosen one stays visible.
			foreach (CharacterSpeechFullScreenCharactersContainer container in this.characters)
			{
				container.gameObject.SetActive(false);
			}
			foreach (CharacterSpeechFullScreenSpeechBubble bubble in this.speechBubbles)
			{
				bubble.gameObject.SetActive(false);
			}

			if (data.isFacingRight)
			{
				this._charactersContainer = this.characters[0];
				this._speechBubble = this.speechBubbles[0];
			}
			else
			{
				this._charactersContainer = this.characters[1];
				this._speechBubble = this.speechBubbles[1];
			}
			
			this._charactersContainer.gameObject.SetActive(true);
			this._speechBubble.gameObject.SetActive(true);
		}

		void ConfigureTalkingCharacter(Data data)
		{
			_charactersContainer.raccoon.gameObject.SetActive(false);
			_charactersContainer.crocodile.gameObject.SetActive(false);
			_charactersContainer.pelican.gameObject.SetActive(false);

			TutorialCharacter showingCharacter = null;
			switch (data.characterType)
			{
				case CharacterType.Crocodile:
					showingCharacter = _charactersContainer.crocodile;
					break;
				case CharacterType.Raccoon:
					showingCharacter = _charactersContainer.raccoon;
					break;
				case CharacterType.Pelican:
					showingCharacter = _charactersContainer.pelican;
					break;
				default:
					throw new UnityException("Showing CharacterSpeechRoot with unsupported type: "+data.characterType);
			}

			// Without a loaded spine character, the character keeps whatever wrapper it already
			// has.
			if (data.spineCharacter != null)
			{
				showingCharacter.ConfigureWithCharacter(data.spineCharacter);
			}

			showingCharacter.gameObject.SetActive(true);
			_tutorialCharacter = showingCharacter;
		}

		void PrepareTextInfo(Data data)
		{
			string text = L.Format(data.speechKey);

			// The label lays out the full text to find page breaks, so pages match what the bubble
			// can fit.
			TMP_TextInfo textInfo = _speechBubble.label.GetTextInfo(text);

			_text = text;
			_pages = textInfo.pageInfo;
			_pageCount = textInfo.pageCount;
			_currentPageIndex = 0;
		}

		IEnumerator RevealCurrentPage()
		{
			_isRevealingText = true;

			_tutorialCharacter.PlayTalkAnimation();

			TMP_PageInfo currentPageInfo = _pages[this._currentPageIndex];
			// Inclusive character range, for example first index 10 and last index 24 give 15
			// characters.
			int currentPageTextLength = currentPageInfo.lastCharacterIndex - currentPageInfo.firstCharacterIndex + 1;

			string currentPageText = this._text.Substring(currentPageInfo.firstCharacterIndex, currentPageTextLength);
			_speechBubble.label.text = currentPageText;

			// Hack because maxVisibleCharacters works offseted one frame
			_speechBubble.label.ForceMeshUpdate();

			int totalVisibleCharacters = _speechBubble.label.textInfo.characterCount;
			int counter = 0;
			_speechBubble.label.maxVisibleCharacters = counter;
			while (true)
			{
				// About 36 characters per second, so a 50-character page takes roughly 1.4
				// seconds.
				yield return new WaitForSecondsRealtime(0.028f);
				counter++;
				// Clamping keeps the count within the page, and with zero characters the loop ends
				// on its first step.
				counter = Mathf.Clamp (counter, 0, totalVisibleCharacters);
				_speechBubble.label.maxVisibleCharacters = counter;

				if (counter >= totalVisibleCharacters)
				{
					AudioEngine.Instance.PlaySFX(Sounds.UI.TYPEWRITER_FINISHED);
					break;
				}

				// counter is at least 1 here, so counter - 1 indexes the character just revealed;
				// spaces make no typing sound.
				if ((char.IsWhiteSpace(currentPageText, counter - 1)) == false)
				{
					AudioEngine.Instance.PlaySFX(Sounds.UI.TYPEWRITER_TYPED, pitch: UnityEngine.Random.Range (0.2f,0.8f));
				}
			}

			_isRevealingText = false;

			_tutorialCharacter.PlayIdleAnimation();
		}

		protected override void HandleContinueButtonClicked()
		{
			// The first tap during typing completes the page; a later tap advances, so skipping
			// never jumps past unread text.
			if (_isRevealingText)
			{
				RevealCurrentPageImmediately();
			}
			else
			{
				RevealNextPageOrDismiss();
			}
		}

		void RevealCurrentPageImmediately()
		{
			_isRevealingText = false;
			_tutorialCharacter.PlayIdleAnimation();

			if (_currentRoutine != null)
			{
				// Stops the typing coroutine so it cannot overwrite the fully revealed count or
				// play more sounds.
				StopCoroutine(_currentRoutine);
			}
			_speechBubble.label.maxVisibleCharacters = _speechBubble.label.textInfo.characterCount;
			AudioEngine.Instance.PlaySFX(Sounds.UI.TYPEWRITER_FINISHED);
		}

		void RevealNextPageOrDismiss()
		{
			// After the last page, the root is marked completed instead of starting another
			// reveal.
			if (_currentPageIndex == _pageCount - 1)
			{
				this._isCompleted = true;
				_tutorialCharacter.gameObject.SetActive(false);
				return;
			}

			if (_currentRoutine != null)
			{
				StopCoroutine(_currentRoutine);
			}

			_currentPageIndex++;
			
			_currentRoutine = StartCoroutine(RevealCurrentPage());
		}
		//endregion
	}
}
