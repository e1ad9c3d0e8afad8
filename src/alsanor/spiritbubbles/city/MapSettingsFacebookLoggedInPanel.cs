/*
 * Polls the login state every frame. While logged in, it updates the profile image and greeting
 * only when the user id or player name differs from the cached copy, so unchanged values cause no
 * reassignment.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using TMPro;

using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
	public class MapSettingsFacebookLoggedInPanel : FacebookLoggedInPanel {
		public ImageCacheSpriteBehaviour imageCacheSprite;
		public TextMeshProUGUI textMesh;

		string _userId;
		string _name;
        
		void Update() {
	
			// Outside LoggedIn the cached id and name are kept, and the text and image stay as
			// they were last set.
			if (FacebookUIDataProvider.facebookService.LoginState == LoginState.LoggedIn) {
				if (FacebookUIDataProvider.facebookService.UserId != _userId) {
					_userId = FacebookUIDataProvider.facebookService.UserId;
					// The image id is the user id with the prefix "fb".
					imageCacheSprite.ImageId = "fb" + _userId;
				}

				string name = null;
				if (FacebookUIDataProvider.facebookModel.PlayerData != null)
					name = FacebookUIDataProvider.facebookModel.PlayerData.Name;
				if (_name != name) {
					_name = name;
					// A null name clears the greeting instead of formatting it.
					if(name != null)
						textMesh.text = L.Format(LocaKeys.FACEBOOK_settings_hello_text, _name);
					else
						textMesh.text = string.Empty;
				}
			}
		}
	}
}
