/*
 * Acts as the data source for a TableView, showing a list of strings as reusable cells and
 * forwarding cell button presses through its own signal. ShowItems replaces the list and reloads
 * the table, except on an initial call. Every row takes the prefab's rect height.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using Alsanor.Signals;
using Tacticsoft;

namespace alsanor.spiritbubbles.application
{
	public class GenericListTableViewController :  MonoBehaviour, ITableViewDataSource
	{
		public TableView tableView;
		public GenericListTableViewCell cellPrefab;
		List<string> _itemNames = new List<string>();
		bool _isShowingIndices;
		public Signal<string, int> buttonPressedSignal = new Signal<string, int>();

		void Awake()
		{
			tableView.dataSource = this;
		}

		public void ShowItems(List<string> itemNames, bool isInitialCall, bool isShowingIndices)
		{
			_itemNames = itemNames;
			_isShowingIndices = isShowingIndices;

			if (!isInitialCall)
			{
				tableView.ReloadData();
			}
		}

		#region ITableViewDataSource implementation

		public int GetNumberOfRowsForTableView(TableView tableView)
		{
			return _itemNames.Count;
		}

		public float GetHeightForRowInTableView(TableView tableView, int row)
		{
			return ((RectTransform)cellPrefab.transform).rect.height;
		}

		public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
		{
			var cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GenericListTableViewCell;
			if (cell == null)
			{
				cell = Instantiate(cellPrefab);
				// The listener is attached only when a cell is newly instantiated, so a recycled
				// cell keeps its single subscription instead of gaining one per reuse.
				cell.buttonPressedSignal.AddListener(HandleCellButtonPressed);
			}

			// With indices shown, row 0 holding "Apples" is labelled "1 - Apples", while itemName
			// stays "Apples".
			string indexPrefix = _isShowingIndices ? (row + 1) + " - " : string.Empty;
			cell.label.text = indexPrefix + _itemNames[row];
			cell.itemName = _itemNames[row];
			cell.itemIndex = row;

			return cell;
		}

		private void HandleCellButtonPressed(string itemName, int itemIndex)
		{
			buttonPressedSignal.Dispatch(itemName, itemIndex);
		}

		#endregion
	}
}
