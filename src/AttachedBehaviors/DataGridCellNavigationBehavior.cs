#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

using Xceed.Wpf.DataGrid;

namespace Ralsatra.Theme.AttachedBehaviors
{
    /// <summary>
    /// This attached behavior facilitates cell navigation using the Return key or the Tab key.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DataGridCellNavigationBehavior : Behavior<DataGridControl>
    {
        /// <summary>
        /// Tab key cell navigation dependency property
        /// </summary>
        public static readonly DependencyProperty IsTabNavigationEnabledProperty = DependencyProperty.Register("IsTabNavigationEnabled", typeof(Boolean), typeof(DataGridCellNavigationBehavior), new FrameworkPropertyMetadata(false));
        /// <summary>
        /// Return key cell navigation dependency property
        /// </summary>
        public static readonly DependencyProperty IsReturnNavigationEnabledProperty = DependencyProperty.Register("IsReturnNavigationEnabled", typeof(Boolean), typeof(DataGridCellNavigationBehavior), new FrameworkPropertyMetadata(false));
        /// <summary>
        /// First column dependency property
        /// </summary>
        public static readonly DependencyProperty FirstColumnIndexProperty = DependencyProperty.Register("FirstColumnIndex", typeof(int), typeof(DataGridCellNavigationBehavior), new FrameworkPropertyMetadata(0));
        /// <summary>
        /// Last column dependency property 
        /// </summary>
        public static readonly DependencyProperty LastColumnIndexProperty = DependencyProperty.Register("LastColumnIndex", typeof(int), typeof(DataGridCellNavigationBehavior), new FrameworkPropertyMetadata(Int32.MaxValue));

        /// <summary>
        /// Subscribe the preview key down event handler
        /// </summary>
        protected override void OnAttached()
        {
            // The preview event lets arrow, Enter and Tab keys be intercepted before the grid's
            // own navigation runs.
            base.OnAttached();
            this.AssociatedObject.PreviewKeyDown += AssociatedObject_PreviewKeyDown;
        }

        /// <summary>
        /// Unsubscribe the preview key down event handler
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.PreviewKeyDown -= AssociatedObject_PreviewKeyDown;
        }

        /// <summary>
        /// Preview key down event handler that performs cell navigation depending on the IsReturnNavigationEnabled and IsTabNavigationEnabled properties.
        /// </summary>
        /// <param name="sender">The source of the key press event</param>
        /// <param name="e">The KeyEventArgs that captures the key event</param>
        private void AssociatedObject_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // When there is no current column or the current row has no container, all keys fall
            // through to the grid's default handling.
            var activeCell = GetActiveCell();

            if (activeCell == null)
            {
                return;
            }
            var currentColumn = this.AssociatedObject.CurrentColumn;
            var currentRow = this.AssociatedObject.CurrentItem;
            // dataGridControl is read for IsBeingEdited below; sender is expected to be the
            // attached grid.
            var dataGridControl = sender as DataGridControl;

            switch (e.Key)
            {
                case Key.Up:
                    // Handling Up on the first row keeps focus from leaving the grid at its top
                    // edge.
                    if (this.AssociatedObject.Items.IndexOf(currentRow) == 0)
                    {
                        e.Handled = true;
                        return;
                    }
                    break;
                case Key.Down:
                    // Down on the last row is blocked only outside edit mode, so an editor can
                    // still receive the key.
                    if (this.AssociatedObject.Items.IndexOf(currentRow) == this.AssociatedObject.Items.Count - 1 && !dataGridControl.IsBeingEdited)
                    {
                        e.Handled = true;
                        return;
                    }
                    break;
                case Key.Left:
                    // Left is blocked in the first visible column even during editing; Right is
                    // blocked in the last only outside editing.
                    if (currentColumn.Index == this.AssociatedObject.VisibleColumns[0].Index)
                    {
                        e.Handled = true;
                        return;
                    }
                    break;
                case Key.Right:
                    if (currentColumn.Index == this.AssociatedObject.VisibleColumns[this.AssociatedObject.VisibleColumns.Count - 1].Index && !dataGridControl.IsBeingEdited)
                    {
                        e.Handled = true;
                        return;
                    }
                    break;
                case Key.Return:
                    if (IsReturnNavigationEnabled)
                    {
                        if (activeCell.IsBeingEdited)
                        {
                            // Ending the edit first commits the cell's value before the current
                            // cell moves.
                            activeCell.EndEdit();
                        }

                        // On the last row Enter does not move down, but the selection is still
                        // reset to the current cell.
                        if (this.AssociatedObject.Items.IndexOf(currentRow) != this.AssociatedObject.Items.Count - 1)
                        {
                            this.AssociatedObject.CurrentItem = this.AssociatedObject.Items[this.AssociatedObject.Items.IndexOf(currentRow) + 1];
                        }
                        SelectActiveCell();
                        e.Handled = true;
                    }
                    break;
                case Key.Tab:
                    if (IsTabNavigationEnabled)
                    {
                        if (activeCell.IsBeingEdited)
                        {
                            activeCell.EndEdit();
                        }

                        // Tab stops advancing at whichever comes first: the last visible column or
                        // LastColumnIndex. The default Int32.MaxValue means no limit.
                        if (currentColumn.Index != this.AssociatedObject.VisibleColumns[this.AssociatedObject.VisibleColumns.Count - 1].Index && currentColumn.Index != this.LastColumnIndex)
                        {
                            // The next column is found by its position in VisibleColumns, not by
                            // its Index, so hidden columns are skipped.
                            this.AssociatedObject.CurrentColumn = this.AssociatedObject.VisibleColumns[this.AssociatedObject.VisibleColumns.IndexOf(currentColumn) + 1];
                            e.Handled = true;
                        }
                        else if (this.AssociatedObject.Items.IndexOf(currentRow) != this.AssociatedObject.Items.Count - 1)
                        {
                            this.AssociatedObject.CurrentItem = this.AssociatedObject.Items[this.AssociatedObject.Items.IndexOf(currentRow) + 1];
                            this.AssociatedObject.CurrentColumn = this.AssociatedObject.Columns[this.FirstColumnIndex];
                            e.Handled = true;
                        }
                        // On the last cell of the last row, e is not handled, so the grid's own
                        // Tab behavior also runs.
                        SelectActiveCell();
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the Cell matching the current row and column.
        /// </summary>
        private Cell GetActiveCell()
        {
            if (this.AssociatedObject.CurrentColumn == null) { return null; }
            if (this.AssociatedObject.GetContainerFromItem(this.AssociatedObject.CurrentItem) as Row == null) { return null; }
            // Cells are indexed by the column's Index, so this assumes a row's cells line up with
            // column indexes.
            return (this.AssociatedObject.GetContainerFromItem(this.AssociatedObject.CurrentItem) as Row).Cells[this.AssociatedObject.CurrentColumn.Index];
        }

        /// <summary>
        /// Moves the cell selection range to the position of the active cell.
        /// </summary>
        private void SelectActiveCell()
        {
            // Clearing first leaves exactly one selected range, covering only the new current
            // cell.
            this.AssociatedObject.SelectedCellRanges.Clear();
            this.AssociatedObject.SelectedCellRanges.Add(new SelectionCellRange(this.AssociatedObject.Items.IndexOf(this.AssociatedObject.CurrentItem), this.AssociatedObject.CurrentColumn.Index));
        }

        /// <summary>
        /// Reads or assigns the IsTabNavigationEnabled property
        /// </summary>
        public bool IsTabNavigationEnabled
        {
            get
            {
                return (bool)GetValue(IsTabNavigationEnabledProperty);
            }
            set
            {
                SetValue(IsTabNavigationEnabledProperty, value);
            }
        }

        /// <summary>
        /// Reads or assigns the IsReturnNavigationEnabled property
        /// </summary>
        public bool IsReturnNavigationEnabled
        {
            get
            {
                return (bool)GetValue(IsReturnNavigationEnabledProperty);
            }
            set
            {
                SetValue(IsReturnNavigationEnabledProperty, value);
            }
        }

        /// <summary>
        /// Reads or assigns the property that indicates the column index of the first navigable column.
        /// </summary>
        public int FirstColumnIndex
        {
            get
            {
                return (int)GetValue(FirstColumnIndexProperty);
            }
            set
            {
                SetValue(FirstColumnIndexProperty, value);
            }
        }

        /// <summary>
        /// Reads or assigns the property that indicates the column index of the last navigable column.
        /// </summary>
        public int LastColumnIndex
        {
            get
            {
                return (int)GetValue(LastColumnIndexProperty);
            }
            set
            {
                SetValue(LastColumnIndexProperty, value);
            }
        }
    }
}
