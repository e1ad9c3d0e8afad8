/*
 * Holds the three tutorial characters of one facing direction; the speech root enables exactly one
 * of them.
 */
using System;
using TMPro;
using UnityEngine;
using alsanor.spiritbubbles.foundation;
using Object = UnityEngine.Object;

namespace alsanor.spiritbubbles.application
{
	public class CharacterSpeechFullScreenCharactersContainer : MonoBehaviour
	{
		public TutorialCharacter raccoon;
		public TutorialCharacter crocodile;
		public TutorialCharacter pelican;
	}
}
