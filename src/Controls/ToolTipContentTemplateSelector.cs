/*
 * Picks the tooltip template: string content gets FormattedRenderingTemplate, anything else gets
 * none.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ralsatra.Theme.Controls
{
	public class ToolTipContentTemplateSelector : DataTemplateSelector
	{
		#region Public Properties

		public DataTemplate FormattedRenderingTemplate { get; set; }

		#endregion

		#region Public Methods

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (item is string)
			{
				return this.FormattedRenderingTemplate;
			}

			// Null lets WPF fall back to its default presentation of the content.
			return null;
		}

		#endregion
	}
}
