using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Ralsatra.Theme.Controls
{
    /// <summary>
    /// Extension to the DataGridTextColumn that allows to bind  the cell content to the ToolTipProperty.
    /// </summary>
    public class DataGridToolTipTextColumn : DataGridTextColumn
    {
        /// <summary>
        /// Initializes a new instance of the DataGridToolTipTextColumn class.
        /// </summary>
        public DataGridToolTipTextColumn()
            : base()
        {
        }

        /// <summary>
        /// Generates the display element of the cell with trimmed text and the content bound to its tooltip.
        /// </summary>
        /// <param name="cell">An instance of the DataGridCell class.</param>
        /// <param name="dataItem">The data item that is represented by the row that contains the intended cell.</param>
        /// <returns>The generated text element.</returns>
        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            // The cast depends on the base DataGridTextColumn producing a TextBlock for the
            // display element.
            var element = (TextBlock)base.GenerateElement(cell, dataItem);

            // Remove ValidationError indication
            Validation.SetErrorTemplate(element, null);

            // Text that is too long ends with an ellipsis, and the full value is still available
            // through the tooltip bound below.
            element.TextTrimming = TextTrimming.CharacterEllipsis;

            // The tooltip reuses the column's own cell binding, so it always shows the same value
            // as the cell text.
            ApplyBinding(element, FrameworkElement.ToolTipProperty);

            return element;
        }

        /// <summary>
        /// Applies the content binding to the ToolTipProperty.
        /// </summary>
        /// <param name="target">The binding target object.</param>
        /// <param name="property">The binding target property.</param>
        internal void ApplyBinding(DependencyObject target, DependencyProperty property)
        {
            // Any BindingBase, such as a MultiBinding, is applied as it is.
            var binding = this.Binding;

            if (binding == null)
            {
                // With no column binding, any tooltip binding the element had before is removed,
                // so no stale tooltip remains.
                BindingOperations.ClearBinding(target, property);
                return;
            }

            BindingOperations.SetBinding(target, property, binding);
        }
    }
}
