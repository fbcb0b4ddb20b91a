namespace Ralsatra.Theme.AttachedBehaviors
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interactivity;
    using System.Windows.Threading;

    /// <summary>
    /// A behavior that allows binding the SelectedItem property of the <see cref="DataGrid"/> when using multi-selection.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DataGridSelectedItemHelper : Behavior<DataGrid>
    {
        /// <summary>
        /// DependencyProperty SelectedItem
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(DataGridSelectedItemHelper), new FrameworkPropertyMetadata(OnSelectedItemChanged));

        /// <summary>
        /// DependencyProperty IsDataGridSelectionDisabled
        /// </summary>
        public static readonly DependencyProperty IsDataGridSelectionDisabledProperty =
            DependencyProperty.Register("IsDataGridSelectionDisabled", typeof(bool), typeof(DataGridSelectedItemHelper), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Guards against re-entry: while set, the grid and the bound property can be written
        /// without each write echoing back to the other side.
        /// </summary>
        private bool isUpdatingSelection;

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        /// <value>The selected item.</value>
        public object SelectedItem
        {
            get { return this.GetValue(SelectedItemProperty); }

            set { this.SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Flag indicating whether the selection inside of the <see cref="DataGrid"/> is disabled.
        /// </summary>
        public bool IsDataGridSelectionDisabled
        {
            get { return (bool)this.GetValue(IsDataGridSelectionDisabledProperty); }

            set { this.SetValue(IsDataGridSelectionDisabledProperty, value); }
        }

        /// <inheritdoc />
        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.SelectionChanged += this.AssociatedObject_SelectionChanged;
        }

        /// <inheritdoc />
        protected override void OnDetaching()
        {
            this.AssociatedObject.SelectionChanged -= this.AssociatedObject_SelectionChanged;
            base.OnDetaching();
        }

        private void AssociatedObject_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changes this class itself pushes into the grid raise SelectionChanged again; they
            // are ignored here so they are not copied back or revoked.
            if (this.isUpdatingSelection)
            {
                return;
            }

            // When blocked, SelectedItem keeps its old value, so the deferred revoke puts the grid
            // back on the last accepted item.
            if (this.IsDataGridSelectionDisabled)
            {
                // Use BeginInvoke to revoke the selection, because changing the selection inside the SelectionChanged event fails
                this.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(this.RevokeSelection));
            }
            else
            {
                // Writing SelectedItem raises OnSelectedItemChanged; the flag stops that callback
                // from writing the same item back into the grid.
                this.isUpdatingSelection = true;
                try
                {
                    // With multi-selection the grid reports only one item here, so a single
                    // SelectedItem binding can follow it.
                    this.SelectedItem = this.AssociatedObject.SelectedItem;
                }
                finally
                {
                    this.isUpdatingSelection = false;
                }
            }
        }

        /// <summary>
        /// Runs later on the dispatcher, at Render priority, once the grid has finished its own
        /// SelectionChanged handling.
        /// </summary>
        private void RevokeSelection()
        {
            // Resetting the grid raises SelectionChanged again; the flag keeps that change from
            // being revoked once more.
            this.isUpdatingSelection = true;
            try
            {
                this.AssociatedObject.SelectedItem = this.SelectedItem;
            }
            finally
            {
                this.isUpdatingSelection = false;
            }
        }

        /// <summary>
        /// Defines what should occur when the SelectedItem Dependency Property has changed.
        /// </summary>
        /// <param name="d"><see cref="DependencyObject"/> where the <see cref="DependencyProperty"/> has been changed.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> containing the DependencyProperty change data.</param>
        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DataGridSelectedItemHelper dataGridSelectedItemHelper = d as DataGridSelectedItemHelper;
            // The check returns early when the change came from the grid itself, which breaks the
            // grid-to-property-to-grid cycle.
            if (dataGridSelectedItemHelper == null || dataGridSelectedItemHelper.isUpdatingSelection)
            {
                return;
            }

            dataGridSelectedItemHelper.isUpdatingSelection = true;
            try
            {
                // AssociatedObject is null before attach and after detach, so a binding that
                // updates at those times would fail here.
                dataGridSelectedItemHelper.AssociatedObject.SelectedItem = e.NewValue;
            }
            finally
            {
                dataGridSelectedItemHelper.isUpdatingSelection = false;
            }
        }
    }
}
