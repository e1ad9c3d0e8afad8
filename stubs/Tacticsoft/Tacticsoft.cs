// Stand-in for Tacticsoft's TableView: a list view asking its data source for each row's cell.
using System.Collections.Generic;
using UnityEngine;

namespace Tacticsoft
{
    public interface ITableViewDataSource
    {
        int GetNumberOfRowsForTableView(TableView tableView);
        float GetHeightForRowInTableView(TableView tableView, int row);
        TableViewCell GetCellForRowInTableView(TableView tableView, int row);
    }

    public class TableViewCell : MonoBehaviour
    {
        public virtual string reuseIdentifier => GetType().Name;
    }

    public class TableView : MonoBehaviour
    {
        public ITableViewDataSource dataSource;
        readonly List<TableViewCell> visible = new List<TableViewCell>(), reusable = new List<TableViewCell>();
        bool loaded;

        void Update() { if (!loaded && dataSource != null) ReloadData(); }

        /// <summary>Asks the data source for every row's cell and stacks them downwards under this view.</summary>
        public void ReloadData()
        {
            loaded = true;
            foreach (var c in visible) if (c) { c.gameObject.SetActive(false); reusable.Add(c); }
            visible.Clear();
            float y = 0;
            int rows = dataSource.GetNumberOfRowsForTableView(this);
            // Unlike Tacticsoft's TableView, no row is skipped for lying outside the view and no
            // scroll content is sized; cells go back for reuse only on reload.
            for (int row = 0; row < rows; row++)
            {
                float h = dataSource.GetHeightForRowInTableView(this, row);
                var cell = dataSource.GetCellForRowInTableView(this, row);
                if (!cell) continue;
                cell.transform.SetParent(transform, false);
                cell.transform.localPosition = new Vector3(0, -y - h / 2, 0);
                cell.gameObject.SetActive(true);
                visible.Add(cell);
                y += h;
            }
        }

        public TableViewCell GetReusableCell(string reuseIdentifier)
        {
            var i = reusable.FindIndex(c => c && c.reuseIdentifier == reuseIdentifier);
            if (i < 0) return null;
            var cell = reusable[i];
            reusable.RemoveAt(i);
            return cell;
        }
    }
}
