// Project class (SuperCalendar, missing from the first commit): lays the picker cells out in a grid and reports its content size.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Paroxe.SuperCalendar.Internal
{
    /// <summary>
    /// Places each active RectTransform child in a row-major grid that starts at the top-left,
    /// sizes every child to the cell size, and works out the content size from the number of cells
    /// placed. The layout runs again whenever the component is enabled or its rect changes. Each
    /// run then raises LayoutChanged with the component as sender, so listeners can resize to
    /// ContentSize.
    /// </summary>
    public class CalendarLayoutGroup : UIBehaviour
    {
        public int m_ColumnCount = 7;
        public Vector2 m_CellSize = new Vector2(40f, 30f);
        public Vector2 m_Spacing = new Vector2(2f, 2f);

        public event Action<object> LayoutChanged;

        public Vector2 ContentSize { get; private set; }

        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateLayout();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();
            UpdateLayout();
        }

        public void UpdateLayout()
        {
            // Clamping to at least one keeps the division and modulo below from failing when the
            // column count is zero or negative.
            int columns = Mathf.Max(1, m_ColumnCount);
            int index = 0;
            for (int i = 0; i < transform.childCount; i++)
            {
                RectTransform child = transform.GetChild(i) as RectTransform;
                if (child == null || !child.gameObject.activeSelf)
                    continue;
                // Rows grow downward, so y is negative; with default sizes, index 8 over 7 columns
                // lands at column 1, row 1, giving (42, -32).
                child.anchoredPosition = new Vector2((index % columns) * (m_CellSize.x + m_Spacing.x), -(index / columns) * (m_CellSize.y + m_Spacing.y));
                child.sizeDelta = m_CellSize;
                index++;
            }

            // Ceiling division, so 8 cells over 7 columns gives 2 rows.
            int rows = (index + columns - 1) / columns;
            int usedColumns = Mathf.Min(index, columns);
            // The trailing spacing is subtracted, and Max keeps an empty grid at zero; with 8
            // cells, width is 7*42-2=292 and height is 2*32-2=62.
            ContentSize = new Vector2(Mathf.Max(0f, usedColumns * (m_CellSize.x + m_Spacing.x) - m_Spacing.x), Mathf.Max(0f, rows * (m_CellSize.y + m_Spacing.y) - m_Spacing.y));
            if (LayoutChanged != null)
                LayoutChanged(this);
        }
    }
}
