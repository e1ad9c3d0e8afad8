/*
 * Passes item lists to the table controller with indices turned off and sends its presses on as
 * itemPressedSignal.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Signals;

namespace alsanor.spiritbubbles.application
{
	public class GenericListView : MonoBehaviour
	{
		public GenericListTableViewController tableViewController;
		public readonly Signal<string, int> itemPressedSignal = new Signal<string, int>();

		void OnEnable()
		{
			// Because the listener is added in OnEnable and removed in OnDisable, presses are
			// forwarded only while this view is active.
			tableViewController.buttonPressedSignal.AddListener(HandleButtonPressed);
		}

		void OnDisable()
		{
			tableViewController.buttonPressedSignal.RemoveListener(HandleButtonPressed);
		}

		public void ShowItems(List<string> itemNames, bool isInitialCall)
		{
			tableViewController.ShowItems(itemNames, isInitialCall, false);
		}

		public void HandleButtonPressed(string itemName, int itemIndex)
		{
			itemPressedSignal.Dispatch(itemName, itemIndex);
		}
	}
}
