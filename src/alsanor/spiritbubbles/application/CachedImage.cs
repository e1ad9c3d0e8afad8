/*
 * Pairs a sprite with an integer hash and holds no logic of its own.
 */
using Alsanor.Localization;
using Alsanor.Localization.LanguageDetection;

using UnityEngine;

namespace alsanor.spiritbubbles.application
{
	public class CachedImage
	{
		public Sprite sprite;
		public int hash;
	}

}
