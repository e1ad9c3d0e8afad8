/*
 * Holds the label the speech root measures into pages and reveals.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using DG.Tweening.Core.Enums;

namespace alsanor.spiritbubbles.application
{
	public class CharacterSpeechFullScreenSpeechBubble : MonoBehaviour
	{
		public TextMeshProUGUI label;
	}
}
