/*
 * Builds one toggle button per A/B test group by cloning a template, and reports the key of the
 * selected group through GroupChangedSignal.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Signals;
using System.Collections.Generic;

namespace alsanor.spiritbubbles
{
    public class ABTestsToggle : MonoBehaviour
    {
        public Text titleLabel;
        public ABTestsGroupButton groupButtonPrefab;

        public Signal<string> GroupChangedSignal = new Signal<string>();

        private List<Toggle> _toggles = new List<Toggle>();

        public void ConfigureWithABTest(string title, List<List<string>> groups)
        {
            titleLabel.text = title;

            foreach (List<string> group in groups)
            {
                var groupButton = Instantiate(groupButtonPrefab);
                groupButton.transform.SetParent(groupButtonPrefab.transform.parent);
                groupButton.transform.localScale = Vector3.one;
                groupButton.titleLabel.text = group[0];
                groupButton.descriptionLabel.text = group[1];
                // The object name is the group key, used both when dispatching and in
                // SetActiveGroup; each inner list needs at least two entries: key first,
                // description second.
                groupButton.name = group[0];
                Toggle toggle = groupButton.GetComponent<Toggle>();
                _toggles.Add(toggle);
                toggle.onValueChanged.AddListener((arg0) => {
                    // Any toggle change rescans every toggle and dispatches the first one that is
                    // on; when all are off, nothing is sent.
                    Toggle selectedToggle = _toggles.Find(t => t.isOn);
                    if (selectedToggle == null)
                        return;
                    string groupKey = selectedToggle.name;
                    GroupChangedSignal.Dispatch(groupKey);
                });
            }

            // The template is destroyed after cloning, so ConfigureWithABTest can run only once
            // per instance.
            Destroy(groupButtonPrefab.gameObject);
        }

        public void SetActiveGroup(string groupKey)
        {
            foreach (Toggle toggle in _toggles)
                toggle.isOn = false;

            Toggle targetToggle = _toggles.Find(t => t.name == groupKey);
            // Find returns null for an unknown key, so this line throws after every toggle has
            // already been switched off.
            targetToggle.isOn = true;
        }
    }
}
