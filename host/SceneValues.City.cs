// The City area's scene values (see SceneValues.cs).
using UnityEngine;
using UnityEngine.SceneManagement;
using alsanor.spiritbubbles.city;

namespace SpiritBubbles.Host
{
    static partial class SceneValues
    {
        static partial void City(Scene scene, GameObject root)
        {
            foreach (CityStartLevelDialogRoot dialog in root.GetComponentsInChildren<CityStartLevelDialogRoot>(true)) {
                // City tutorials (level 1): the dialog's canvas renders with its UI camera, where the tutorial finds the play button.
                dialog.canvas.worldCamera = dialog.uiCamera;
            }
        }
    }
}
