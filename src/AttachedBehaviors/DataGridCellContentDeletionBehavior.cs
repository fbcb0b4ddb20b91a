/*
 * Clears the text of Xceed DataGridControl cells when Backspace or Delete is pressed, working as a
 * behavior attached to the grid. Attaching subscribes a preview key handler that reads the two
 * boolean dependency properties; both default to false, so nothing happens until one is enabled.
 * Delete collects every selected cell in rows that have a DataRow container and empties the
 * editable string ones. Backspace empties the current cell when it is unselected; otherwise it
 * empties the cell at the end of the latest selection range, found by GetLastSelectionCellRange
 * and then GetLastSelectedCell. Every clear runs BeginEdit, assigns an empty string, then calls
 * EndEdit.
 */
#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

using Xceed.Wpf.DataGrid;

namespace Ralsatra.Theme.AttachedBehaviors
{
    /// <summary>
    /// This attached behavior facilitates cell content deletion using the Backspace key or Delete key.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DataGridCellContentDeletionBehavior : Behavior<DataGridControl>
    {
        /// <summary>
        /// Backspace dependency property
        /// </summary>
        public static readonly DependencyProperty IsBackspaceEnabledProperty = DependencyProperty.Register("IsBackspaceEnabled", typeof(Boolean), typeof(DataGridCellContentDeletionBehavior), new FrameworkPropertyMetadata(false));
        /// <summary>
        /// Delete dependency property
        /// </summary>
        public static readonly DependencyProperty IsDeletionEnabledProperty = DependencyProperty.Register("IsDeletionEnabled", typeof(Boolean), typeof(DataGridCellContentDeletionBehavior), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Subscribe the preview key down event handler
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            // The tunnelling preview event is raised before KeyDown, so marking it handled here
            // keeps the grid and its cells from acting on the key.
            this.AssociatedObject.PreviewKeyDown += AssociatedObject_PreviewKeyDown;
        }

        /// <summary>
        /// Unsubscribe the preview key down event handler
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            // Removing the same handler stops the grid from keeping this behavior alive and
            // calling it after detaching.
            this.AssociatedObject.PreviewKeyDown -= AssociatedObject_PreviewKeyDown;
        }

        ///<summary>
        /// Preview key down event handler that performs cell deletion or backspace depending on the IsBackspaceEnabled or IsDeletionEnabled property.
        ///</summary>
        ///<param name="sender">The source of the key press event</param>
        ///<param name="e">The KeyEventArgs that captures the key event</param>
        private void AssociatedObject_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Any other key falls through the switch untouched and reaches the grid as usual.
            switch (e.Key)
            {
                case Key.Back:
                    if (IsBackspaceEnabled)
                    {
                        // Without a current column there is no cell to index, so the key is passed
                        // on unchanged.
                        if(this.AssociatedObject.CurrentColumn == null)
                        {
                            return;
                        }
                        // A CurrentItemIndex of -1 means there is no current row; then neither the
                        // current cell nor the selection range is examined.
                        if (this.AssociatedObject.CurrentContext.CurrentItemIndex > -1)
                        {
                            if (this.AssociatedObject.CurrentColumn != null && this.AssociatedObject.CurrentContext != null)
                            {
                                // The cast yields null when the current item's container is not a
                                // DataRow, and the code then moves on to the selection range.
                                var containerContent = this.AssociatedObject.GetContainerFromItem(this.AssociatedObject.Items[this.AssociatedObject.CurrentContext.CurrentItemIndex]) as DataRow;
                                if (containerContent != null)
                                {
                                    var currentCell = containerContent.Cells[this.AssociatedObject.CurrentColumn.Index];
                                    // An unselected current cell is handled on its own; a selected
                                    // one means a selection exists, and the end of the latest
                                    // range is used instead.
                                    if (currentCell.IsSelected == false)
                                    {
                                        // Only enabled cells that are writable, in a writable
                                        // column, and hold a string are cleared; other content
                                        // types are left as they are.
                                        if (currentCell.IsEnabled == true && currentCell.ParentColumn.ReadOnly == false &&
                                            currentCell.ReadOnly == false && currentCell.HasContent == true &&
                                            currentCell.Content.GetType().FullName.Equals("System.String"))
                                        {
                                            // A cell already in edit mode is left to process
                                            // Backspace as ordinary text editing, and the event is
                                            // not marked handled.
                                            if (currentCell.IsBeingEdited == false)
                                            {
                                                // BeginEdit, the assignment and EndEdit run in this
                                                // order so the empty string is committed like a
                                                // normal edit.
                                                currentCell.BeginEdit();
                                                currentCell.Content = string.Empty;
                                                currentCell.EndEdit();
                                            }
                                        }
                                        else
                                        {
                                            // Marking the key handled stops Backspace from
                                            // reaching a cell that cannot be cleared.
                                            e.Handled = true;
                                        }
                                        // This break leaves the switch, so the selection range
                                        // below is not consulted when the current cell was
                                        // unselected.
                                        break;
                                    }
                                }
                            }
                            // Reached when the current cell is selected or its row has no DataRow
                            // container; the returned range is not used here.
                            FindLastSelectedCellInSelectedCellRange(e, GetLastSelectionCellRange());
                        }
                    }
                    break;

                case Key.Delete:
                    // The event is never marked handled for Delete, so the grid still receives the
                    // key after the cells are cleared.
                    if (IsDeletionEnabled)
                    {
                        PerformDeletion();
                    }
                    break;
            }
        }

        /// <summary>
        /// This method finds the last selected cell in the SelectionCellRange.
        /// </summary>
        /// <param name="e">The KeyEventArgs that captures the key event</param>
        /// <param name="lastSelectedCellRange">The last selected cell range.</param>
        /// <returns>The given cell range.</returns>
        private SelectionCellRange FindLastSelectedCellInSelectedCellRange(KeyEventArgs e, SelectionCellRange lastSelectedCellRange)
        {
            // A range of length zero means nothing is selected, and the key passes through
            // unhandled.
            if (lastSelectedCellRange.Length > 0)
            {
                var lastSelectedCell = GetLastSelectedCell(lastSelectedCellRange);

                if (lastSelectedCell != null)
                {
                    // The chosen cell is cleared only while it is still selected; otherwise the
                    // key is left unhandled.
                    if (lastSelectedCell.IsSelected == true)
                    {
                        if (lastSelectedCell.IsEnabled == true && lastSelectedCell.ParentColumn.ReadOnly == false &&
                            lastSelectedCell.ReadOnly == false && lastSelectedCell.HasContent == true &&
                            lastSelectedCell.Content.GetType().FullName.Equals("System.String"))
                        {
                            if (lastSelectedCell.IsBeingEdited == false)
                            {
                                lastSelectedCell.BeginEdit();
                                lastSelectedCell.Content = string.Empty;
                                lastSelectedCell.EndEdit();                               
                            }
                        }
                        else
                        {
                            // Marked handled when the cell is disabled, read-only, in a read-only
                            // column, without content or holding a non-string value.
                            e.Handled = true;
                        }
                    }
                }
            }

            // The range is handed back unchanged, whether or not a cell was cleared.
            return lastSelectedCellRange;
        }

        /// <summary>
        /// Reads or assigns the IsBackspaceEnabled property
        /// </summary>
        public bool IsBackspaceEnabled
        {
            get
            {
                // The cast is valid because the property is registered as Boolean with a false
                // default.
                return (bool)GetValue(IsBackspaceEnabledProperty);
            }
            set
            {
                SetValue(IsBackspaceEnabledProperty, value);
            }
        }

        /// <summary>
        /// Reads or assigns the IsDeletionEnabled property
        /// </summary>
        public bool IsDeletionEnabled
        {
            get
            {
                return (bool)GetValue(IsDeletionEnabledProperty);
            }
            set
            {
                SetValue(IsDeletionEnabledProperty, value);
            }
        }

        /// <summary>
        /// Removes the content in the selected cell.
        /// </summary>
        public void PerformDeletion()
        {
            // Selected cells are gathered in a first pass and cleared in a second, so no edit
            // happens while the rows and cells are being enumerated.
            List<Cell> selectedCells = new List<Cell>();
            selectedCells.Clear();
            foreach (var item in this.AssociatedObject.Items)
            {
                // Retrieve a data row
                var containerContent = this.AssociatedObject.GetContainerFromItem(item) as DataRow;

                // Items whose container is not a DataRow are skipped, so their cells are never
                // cleared.
                if (containerContent != null)
                {
                    foreach (Cell cell in containerContent.Cells)
                    {
                        if (cell.IsSelected == true)
                        {
                            selectedCells.Add(cell);
                        }
                    }
                }
            }

            // Delete cell content
            if (selectedCells.Count > 0)
            {
                foreach (Cell myCell in selectedCells)
                {
                    // Unlike Backspace, cells that are being edited or cannot be cleared are
                    // simply skipped, and the key is not marked handled.
                    if (myCell.IsEnabled == true && myCell.ParentColumn.ReadOnly == false && myCell.ReadOnly == false &&
                        myCell.HasContent == true && myCell.Content.GetType().FullName.Equals("System.String") && myCell.IsBeingEdited == false)
                    {
                        myCell.BeginEdit();
                        myCell.Content = string.Empty;
                        myCell.EndEdit();
                        
                    }
                }
            }
        }

        /// <summary>
        /// Gets the last selected cell in the given SelectionCellRange
        /// </summary>
        /// <param name="lastSelectedCellRange">The last selected cell range</param>
        /// <returns>The last selected cell, or null if its row has no container</returns>
        public Cell GetLastSelectedCell(SelectionCellRange lastSelectedCellRange)
        {
            // The row comes from the range's ItemRange EndIndex, the last row of the range, which
            // must be a valid index into Items.
            var row = this.AssociatedObject.GetContainerFromItem(this.AssociatedObject.Items[lastSelectedCellRange.ItemRange.EndIndex]) as DataRow;
            if (row != null)
            {
                ColumnBase currentColumn = this.AssociatedObject.CurrentColumn;
                // When the current column is the first visible column, the range's column end is
                // ignored and the row's last cell is chosen; a row of 5 cells gives cell 4.
                if (currentColumn.Index == this.AssociatedObject.VisibleColumns[0].Index)
                {
                    return row.Cells[row.Cells.Count - 1];
                }
                else
                {
                    // If the range ends past the row's cell count, the row's last cell is used.
                    // For example, 5 cells and a range of 3 to 7 gives cell 4.
                    if (lastSelectedCellRange.ColumnRange.EndIndex > row.Cells.Count - 1)
                    {
                        return row.Cells[row.Cells.Count - 1];
                    }
                    else
                    {
                        // A range whose columns end at index 2 gives cell 2 of the row.
                        return row.Cells[lastSelectedCellRange.ColumnRange.EndIndex];
                    }
                }
            }
            // Returned when the end row's container is not a DataRow.
            return null;
        }

        /// <summary>
        /// Gets the last selected SelectionCellRange
        /// </summary>
        /// <returns>The last SelectionCellRange</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This method performs the task of finding the correct SelectionCellRange.")]
        public SelectionCellRange GetLastSelectionCellRange()
        {
            // This default-constructed range is returned when SelectedCellRanges is null or empty.
            var lastSelectedCellRange = new SelectionCellRange();
            if (this.AssociatedObject.SelectedCellRanges != null)
            {
                if (this.AssociatedObject.SelectedCellRanges.Count > 1)
                {
                    // When the first and last ranges start on different rows, the last range is
                    // taken; ranges starting at rows 1 and 4 give the one starting at row 4.
                    if ((this.AssociatedObject.SelectedCellRanges[0].ItemRange.StartIndex) != (this.AssociatedObject.SelectedCellRanges[this.AssociatedObject.SelectedCellRanges.Count - 1].ItemRange.StartIndex))
                    {
                        lastSelectedCellRange = this.AssociatedObject.SelectedCellRanges[this.AssociatedObject.SelectedCellRanges.Count - 1];
                    }
                    else if ((this.AssociatedObject.SelectedCellRanges[0].ItemRange.EndIndex) == (this.AssociatedObject.SelectedCellRanges[this.AssociatedObject.SelectedCellRanges.Count - 1].ItemRange.EndIndex))
                    {
                        // When the first and last ranges share both start and end rows, the
                        // second-to-last range is chosen; three ranges all covering row 3 give the
                        // middle one.
                        lastSelectedCellRange = this.AssociatedObject.SelectedCellRanges[this.AssociatedObject.SelectedCellRanges.Count - 2];
                    }
                    else
                    {
                        // Same start row but different end rows: the last range is used.
                        lastSelectedCellRange = this.AssociatedObject.SelectedCellRanges[this.AssociatedObject.SelectedCellRanges.Count - 1];
                    }
                }
                else if (this.AssociatedObject.SelectedCellRanges.Count == 1)
                {
                    // A single range is used as it is.
                    lastSelectedCellRange = this.AssociatedObject.SelectedCellRanges[0];
                }
            }
            return lastSelectedCellRange;
        }
    }
}
