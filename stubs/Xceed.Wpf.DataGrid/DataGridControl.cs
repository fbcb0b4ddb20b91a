// Stand-in for Xceed's DataGrid for WPF (assembly Xceed.Wpf.DataGrid), a third-party grid control
// that the package registry here does not serve and that is not rebuilt. It holds only what the
// behaviors in src/AttachedBehaviors call, as plain members: a value set comes back.
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.DataGrid
{
    public enum SelectionUnit
    {
        Row,
        Cell
    }

    public class DataGridControl : ItemsControl
    {
        public DataGridControl()
        {
            this.CurrentContext = new DataGridContext(this);
        }

        public ColumnBase CurrentColumn { get; set; }

        public object CurrentItem { get; set; }

        public DataGridContext CurrentContext { get; }

        public IList<ColumnBase> Columns { get; } = new List<ColumnBase>();

        public IList<ColumnBase> VisibleColumns { get; } = new List<ColumnBase>();

        public bool IsBeingEdited { get; set; }

        public IList<SelectionCellRange> SelectedCellRanges { get; } = new List<SelectionCellRange>();

        public IList<SelectionRange> SelectedItemRanges { get; } = new List<SelectionRange>();

        public IList SelectedItems { get; } = new ArrayList();

        public SelectionUnit SelectionUnit { get; set; }

        public DependencyObject GetContainerFromItem(object item)
        {
            return this.ItemContainerGenerator.ContainerFromItem(item);
        }
    }

    public class DataGridContext
    {
        private readonly DataGridControl dataGridControl;

        internal DataGridContext(DataGridControl dataGridControl)
        {
            this.dataGridControl = dataGridControl;
        }

        public int CurrentItemIndex
        {
            get { return this.dataGridControl.Items.IndexOf(this.dataGridControl.CurrentItem); }
        }
    }

    public class ColumnBase
    {
        public int Index { get; set; }

        public bool ReadOnly { get; set; }
    }

    public class Row : Control
    {
        public IList<Cell> Cells { get; } = new List<Cell>();
    }

    public class DataRow : Row
    {
    }

    public class Cell : ContentControl
    {
        public bool IsSelected { get; set; }

        public ColumnBase ParentColumn { get; set; }

        public bool ReadOnly { get; set; }

        public bool IsBeingEdited { get; private set; }

        public void BeginEdit()
        {
            this.IsBeingEdited = true;
        }

        public void EndEdit()
        {
            this.IsBeingEdited = false;
        }
    }

    /// <summary>
    /// A range of indexes, both ends included. The default range is empty: its Length is 0.
    /// </summary>
    public struct SelectionRange
    {
        public SelectionRange(int startIndex, int endIndex)
        {
            this.StartIndex = startIndex;
            this.EndIndex = endIndex;
            this.Length = System.Math.Abs(endIndex - startIndex) + 1;
        }

        public int StartIndex { get; }

        public int EndIndex { get; }

        public int Length { get; }
    }

    /// <summary>
    /// A block of cells: a range of items by a range of columns. The default block is empty.
    /// </summary>
    public struct SelectionCellRange
    {
        public SelectionCellRange(int itemIndex, int columnIndex)
            : this(itemIndex, columnIndex, itemIndex, columnIndex)
        {
        }

        public SelectionCellRange(int itemRangeStartIndex, int columnRangeStartIndex, int itemRangeEndIndex, int columnRangeEndIndex)
        {
            this.ItemRange = new SelectionRange(itemRangeStartIndex, itemRangeEndIndex);
            this.ColumnRange = new SelectionRange(columnRangeStartIndex, columnRangeEndIndex);
        }

        public SelectionRange ItemRange { get; }

        public SelectionRange ColumnRange { get; }

        public int Length
        {
            get { return this.ItemRange.Length * this.ColumnRange.Length; }
        }
    }
}
