/*
 * Sets the results title to a localized header formatted with the level number from the started
 * level's node path; when the start parameters are null, the label keeps its existing text.
 */
using alsanor.spiritbubbles;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.gameplay.config;

public class GameplayResultsTitlePanel : MonoBehaviour
{
    public Image objectiveIcon;
    public TextMeshProUGUI titleLabel;
    public ObjectiveDescriptionsConfig objectiveDescriptionsConfig;

    public void ConfigureTitleToLevel(GameplayResultsParameters data)
    {
        if (data.startParameters != null)
        {
            titleLabel.text = L.Format(LocaKeys.GAMEPLAY_results_dialog_header, data.startParameters.tierPath.nodePath.level);
        }
    }
}
