/*
 * Holds the title and description text that each group button shows.
 */
using UnityEngine;
using UnityEngine.UI;

namespace alsanor.spiritbubbles
{
    public class ABTestsGroupButton : MonoBehaviour
    {
        public Text titleLabel;
        public Text descriptionLabel;
    }
}
