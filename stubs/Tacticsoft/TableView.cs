// Stand-in for the Tacticsoft TableView asset (Unity UI list with reusable cells), written from the
// game's callers. Nothing is drawn: the viewport height and the scroll position are plain fields.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Tacticsoft
{
	[RequireComponent(typeof(RectTransform))]
	public class TableView : MonoBehaviour
	{
		/// <summary>
		/// Height of the visible area; 0 or less shows every row.
		/// </summary>
		public float m_viewportHeight = 0f;
		/// <summary>
		/// Distance scrolled from the top of the first row.
		/// </summary>
		public float m_scrollY = 0f;

		ITableViewDataSource m_dataSource;
		Action<int, bool> m_visibilityChanged;
		bool m_requiresReload;

		float[] m_rowHeights = new float[0];
		Range m_visibleRowRange;
		float m_appliedScrollY;
		float m_appliedViewportHeight;

		Dictionary<int, TableViewCell> m_visibleCells = new Dictionary<int, TableViewCell>();
		Dictionary<string, List<TableViewCell>> m_reusableCells = new Dictionary<string, List<TableViewCell>>();

		/// <summary>
		/// Setting it reloads the table on the next frame; ReloadData does it at once. A data source
		/// that has a public TableViewCellVisibilityChanged(int, bool) is told when rows come and go.
		/// </summary>
		public ITableViewDataSource dataSource
		{
			get { return m_dataSource; }
			set
			{
				m_dataSource = value;
				m_visibilityChanged = null;
				if (value != null) {
					MethodInfo mi = value.GetType().GetMethod("TableViewCellVisibilityChanged", new Type[] { typeof(int), typeof(bool) });
					if (mi != null) {
						m_visibilityChanged = (Action<int, bool>)Delegate.CreateDelegate(typeof(Action<int, bool>), value, mi);
					}
				}
				m_requiresReload = true;
			}
		}

		public Range visibleRowRange
		{
			get { return m_visibleRowRange; }
		}

		void Update()
		{
			if (m_requiresReload) {
				ReloadData();
			} else if (m_scrollY != m_appliedScrollY || m_viewportHeight != m_appliedViewportHeight) {
				RefreshVisibleRows();
			}
		}

		/// <summary>
		/// Every shown cell goes back to the pool, then row count, heights and visible cells are
		/// asked again.
		/// </summary>
		public void ReloadData()
		{
			m_requiresReload = false;

			List<int> rows = new List<int>(m_visibleCells.Keys);
			for (int i = 0; i < rows.Count; ++i) {
				HideRow(rows[i]);
			}

			int num = (m_dataSource != null) ? m_dataSource.GetNumberOfRowsForTableView(this) : 0;
			m_rowHeights = new float[num];
			for (int i = 0; i < num; ++i) {
				m_rowHeights[i] = m_dataSource.GetHeightForRowInTableView(this, i);
			}

			m_visibleRowRange = new Range();
			RefreshVisibleRows();
		}

		/// <summary>
		/// A pooled cell of that identifier, taken out of the pool, or null when none is free.
		/// </summary>
		public TableViewCell GetReusableCell(string reuseIdentifier)
		{
			List<TableViewCell> pool;
			if (m_reusableCells.TryGetValue(reuseIdentifier, out pool) == false || pool.Count == 0) {
				return null;
			}

			TableViewCell cell = pool[pool.Count - 1];
			pool.RemoveAt(pool.Count - 1);
			return cell;
		}

		/// <summary>
		/// The shown cell of that row, or null when the row is not visible.
		/// </summary>
		public TableViewCell GetCellAtRow(int row)
		{
			TableViewCell cell;
			if (m_visibleCells.TryGetValue(row, out cell)) {
				return cell;
			}
			return null;
		}

		void RefreshVisibleRows()
		{
			m_appliedScrollY = m_scrollY;
			m_appliedViewportHeight = m_viewportHeight;

			Range range = CalculateVisibleRowRange();
			List<int> rows = new List<int>(m_visibleCells.Keys);
			for (int i = 0; i < rows.Count; ++i) {
				if (rows[i] < range.from || rows[i] >= range.from + range.count) {
					HideRow(rows[i]);
				}
			}

			m_visibleRowRange = range;
			for (int row = range.from; row < range.from + range.count; ++row) {
				if (m_visibleCells.ContainsKey(row) == false) {
					ShowRow(row);
				}
			}

			// Shown cells are kept in row order among the table's children.
			for (int row = range.from; row < range.from + range.count; ++row) {
				m_visibleCells[row].transform.SetAsLastSibling();
			}
		}

		Range CalculateVisibleRowRange()
		{
			Range range = new Range();
			if (m_viewportHeight <= 0f) {
				range.from = 0;
				range.count = m_rowHeights.Length;
				return range;
			}

			float top = 0f;
			int from = 0;
			while (from < m_rowHeights.Length && top + m_rowHeights[from] <= m_scrollY) {
				top += m_rowHeights[from];
				from++;
			}

			int to = from;
			while (to < m_rowHeights.Length && top < m_scrollY + m_viewportHeight) {
				top += m_rowHeights[to];
				to++;
			}

			range.from = from;
			range.count = to - from;
			return range;
		}

		void ShowRow(int row)
		{
			TableViewCell cell = m_dataSource.GetCellForRowInTableView(this, row);
			cell.transform.SetParent(transform);
			cell.gameObject.SetActive(true);
			m_visibleCells[row] = cell;

			if (m_visibilityChanged != null) {
				m_visibilityChanged(row, true);
			}
		}

		void HideRow(int row)
		{
			TableViewCell cell = m_visibleCells[row];
			m_visibleCells.Remove(row);
			cell.gameObject.SetActive(false);

			List<TableViewCell> pool;
			if (m_reusableCells.TryGetValue(cell.reuseIdentifier, out pool) == false) {
				pool = new List<TableViewCell>();
				m_reusableCells.Add(cell.reuseIdentifier, pool);
			}
			pool.Add(cell);

			if (m_visibilityChanged != null) {
				m_visibilityChanged(row, false);
			}
		}
	}
}
