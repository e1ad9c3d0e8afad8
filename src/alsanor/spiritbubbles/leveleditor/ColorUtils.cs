/*
 * Builds a Unity colour from 0–255 channel values, so 255 gives 1.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.leveleditor
{
	public static class ColorUtils
	{
		public static Color ColorFrom(int r, int g, int b)
		{
			return new Color(r / 255f, g / 255f, b / 255f);
		}
	}
}
