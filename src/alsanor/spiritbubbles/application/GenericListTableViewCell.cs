/*
 * A table cell that sends the item name and index stored on it through buttonPressedSignal when
 * its button is clicked; the controller fills both fields when it binds a row.
 */
using UnityEngine.UI;
using UnityEngine;
using Tacticsoft;
using Alsanor.Signals;

namespace alsanor.spiritbubbles.application
{
	public class GenericListTableViewCell : TableViewCell
	{
		public Button startButton;
		public Text label;
		public string itemName;
		public int itemIndex;
		public Signal<string, int> buttonPressedSignal = new Signal<string, int>();

		void Awake()
		{
			startButton.onClick.AddListener(HandleButtonPressed);
		}

		private void HandleButtonPressed()
		{
			buttonPressedSignal.Dispatch(itemName, itemIndex);
		}
	}
}
