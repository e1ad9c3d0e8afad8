/*
 * Modal dialog telling the player that the daily challenge belongs to another city.
 * OnPostConstruct reads the current challenge, puts the objective's localized name into the info
 * text, and looks up the challenge city's name through the content service's world city list. The
 * OK and close buttons both just dismiss the dialog.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city
{
    public class DailyChallengeDifferentCityDialogRoot : AnimatedModalSceneRoot {
		[Inject]
		public UserDataModel _userDataModel { private get; set; }
		[Inject]
		public ContentService _contentService { private get; set; }
		[Inject]
		public IDailyChallengeItemDescriptionsConfig _dailyChallengeItemDescriptionConfig { private get; set; }

		public TextMeshProUGUI titleLabel;
		public TextMeshProUGUI infoLabel;
		public TextMeshProUGUI cityNameLabel;
		public UnityEngine.UI.Button okButton;
		public TextMeshProUGUI okButtonLabel;
		public UnityEngine.UI.Button closeButton;
		public override void OnPostConstruct() {
			DailyChallengeModel dailyChallengeModel = _userDataModel.GetInventory().GetDailyChallengeModel();

			// The objective value is cast to an index into the item descriptions, the same lookup
			// DailyChallengePanel uses for its icon.
			DailyChallengeItemDescription dailyChallengeItemDescription = _dailyChallengeItemDescriptionConfig.GetDescriptionByIndex((int)dailyChallengeModel.objective);
			titleLabel.text = L.Format(LocaKeys.DAILY_CHALLENGE_title);
			infoLabel.text = L.Format(LocaKeys.DAILY_CHALLENGE_different_city, L.Format(dailyChallengeItemDescription.nameKey));
			WorldCitiesContentHelper worldCitiesContentHelper = _contentService.GetWorldCities();
			// model.city is the index of the city that was current when the challenge was created,
			// used here to find that city's config.
			WorldCityConfig worldCityConfiguration = worldCitiesContentHelper.GetCityContentForIndex(dailyChallengeModel.city).GetWorldCityConfig();
			cityNameLabel.text = L.Format(worldCityConfiguration.cityLocaKey);
			closeButton.AddClickListener(HandleOkOrCloseButtonClicked);
			okButton.AddClickListener(HandleOkOrCloseButtonClicked);
		}

		void HandleOkOrCloseButtonClicked() {
			Dismiss();
		}
	}
}
