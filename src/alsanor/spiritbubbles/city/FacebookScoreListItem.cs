/*
 * Shows one leaderboard row: a friend's formatted score and name, and a cached picture whose id is
 * built from the user id. The row marks first place with a crown.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
	public class FacebookScoreListItem : MonoBehaviour
	{
		public TextMeshProUGUI scoreLabel;
		public TextMeshProUGUI nameLabel;
		public TextMeshProUGUI placeLabel;
		public ImageCacheSpriteBehaviour profilePicture;
		public Image crownImage;
		public int Score { get; private set; }

		public void SetupFromUserData(FacebookUserData data, int score)
		{
			Score = score;
			scoreLabel.text = L.FormatNumber(score);
			nameLabel.text = data.Name;
			// The cache id is the user id prefixed with "fb".
			profilePicture.ImageId = "fb" + data.UserId;
		}

		public void SetPlace(int place)
		{
			placeLabel.text = L.FormatNumber(place);
			crownImage.gameObject.SetActive(place == 1);
		}
	}
}
