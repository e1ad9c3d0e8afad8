/*
 * Maps a scene root's type to a fixed UI camera depth, where a higher depth draws over a lower
 * one. Any other root logs an error and falls back to 0.
 */
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.gameplay;

namespace alsanor.spiritbubbles.city
{
	public static class UICameraDepthHelper 
	{
		public static int GetUICameraDepthViaSceneRoot (SceneRoot sceneRoot)
		{
			// The checks run in order and the first matching type wins, which matters if any of
			// these types derives from another.
			if (sceneRoot is CityRoot)
			{
				return 1;
			}	
			else if (sceneRoot is ResourceBarRoot)
			{
				return 2;
			}
			else if (sceneRoot is GameplayUIRoot)
			{
				return 3;
			}
			else if (sceneRoot is GameplayScrollSkipDialogRoot)
			{
				return 98;
			}
			else if (sceneRoot is ModalDialogBackgroundRoot)
			{
				return 99;
			}
			else if (sceneRoot is FlyingIconOverlayRoot)
			{
				return 1000;
			}

			SBDebug.LogError("Tried to get a camera depth with unknown scene root");
			return 0;
		}
	}
}
