/*
 * Maps each BubbleColor value to the display Color used for it, and falls back to white for any
 * value without its own case.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
	public static class BubbleColorExensions
	{
		public static Color ToColor(this BubbleColor bubbleColor)
		{
			switch (bubbleColor)
			{
				case BubbleColor.Blue:
					return blue;
				case BubbleColor.Green:
					return green;
				case BubbleColor.Orange:
					return orange;
				case BubbleColor.Pink:
					return pink;
				case BubbleColor.Purple:
					return purple;
				case BubbleColor.Red:
					return red;
				case BubbleColor.Yellow:
					return yellow;
				default:
					return Color.white;
			}
		}

		/// <summary>
		/// Each colour is built once from three integer components by
		/// leveleditor.ColorUtils.ColorFrom. C# runs these static initializers before ToColor can
		/// read them, even though they are declared below it.
		/// </summary>
		private static Color blue = leveleditor.ColorUtils.ColorFrom(65, 157, 255);
		private static Color green = leveleditor.ColorUtils.ColorFrom(157, 230, 94);
		private static Color orange = leveleditor.ColorUtils.ColorFrom(242, 105, 8);
		private static Color pink = leveleditor.ColorUtils.ColorFrom(255, 70, 180);
		private static Color purple = leveleditor.ColorUtils.ColorFrom(170, 63, 233);
		private static Color red = leveleditor.ColorUtils.ColorFrom(200, 52, 48);
		private static Color yellow = leveleditor.ColorUtils.ColorFrom(255, 239, 11);
	}
}
