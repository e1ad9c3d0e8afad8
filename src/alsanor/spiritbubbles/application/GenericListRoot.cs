/*
 * A modal picker shows a list of strings, filters it by the search field's text and dismisses with
 * a UserAction describing the choice. Pressing an item dismisses with its name and index. The back
 * button or back action dismisses with an empty UserAction, whose item stays null and index -1.
 * Filtering always starts from the full list passed to Configure, so one search does not narrow
 * the next.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.foundation;
using UnityEngine.UI;
using System;

namespace alsanor.spiritbubbles.application
{
	public class GenericListRoot : ModalSceneRoot<GenericListRoot.UserAction>
	{
		public class UserAction
		{
			public string selectedItem;
			public int selectedItemIndex = -1;
		}

		public GenericListView listView;
		public InputField searchInputField;
		public Button searchClearButton;
		public Button backButton;
		List<string> _allItems = new List<string>();

		public override void OnPostConstruct()
		{
			listView.ShowItems(GetFilteredItems(string.Empty), true);
			listView.itemPressedSignal.AddListener(HandleItemSelected);
			backButton.onClick.AddListener(HandleBackButtonPressed);
			searchClearButton.onClick.AddListener(HandleSearchClearButtonPressed);
			searchInputField.onEndEdit.AddListener(HandleSearchButtonEndEdit);
		}

		public void Configure(List<string> allItems)
		{
			_allItems = allItems;
			// Passing true as isInitialCall makes the table controller store the new items without
			// calling ReloadData.
			listView.ShowItems(GetFilteredItems(string.Empty), true);
		}

		private void HandleBackButtonPressed()
		{
			HandleBackButton();
		}

		protected override bool HandleBackButton()
		{
			Dismiss(new UserAction());
			return true;
		}
			
		private void HandleItemSelected(string itemName, int itemIndex)
		{
			var action = new UserAction();
			action.selectedItem = itemName;
			action.selectedItemIndex = itemIndex;
			Dismiss(action);
		}

		private void HandleSearchClearButtonPressed()
		{
			searchInputField.text = string.Empty;
			listView.ShowItems(GetFilteredItems(string.Empty), false);
		}

		private void HandleSearchButtonEndEdit(string inputText)
		{
			listView.ShowItems(GetFilteredItems(inputText), false);
		}

		private List<string> GetFilteredItems(string filterText)
		{
			List<string> filteredItems = _allItems.FindAll(l => l.Contains(filterText, false));
			return filteredItems;
		}
	}
}
