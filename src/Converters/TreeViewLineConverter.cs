using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Ralsatra.Theme.Converters
{
	// Used to know when to hide the vertical line below tree view item that is the last child
	// of the owning parent tree view item.
	[ValueConversion(typeof(TreeViewItem), typeof(bool))]
	public class TreeViewLineConverter : IValueConverter
	{
		// VisibleWhenLastItem
		public object Convert(object value, Type targetType,
			object parameter, CultureInfo culture)
		{
			// If value is null, then the last tree view item always shows its line.
			if (value == null)
				return true;

			// Any non-null value other than a TreeViewItem makes this cast throw.
			TreeViewItem item = (TreeViewItem) value;

			// This is the parent TreeViewItem or TreeView that generated the item; it is null when
			// the item is not hosted by one.
			ItemsControl itemsControl = ItemsControl.ItemsControlFromItemContainer(item);
			// True only for the last container. For example, with 3 children, index 2 gives true.
			if (itemsControl != null)
				return (itemsControl.ItemContainerGenerator.IndexFromContainer(item) == itemsControl.Items.Count - 1);

			// An item with no owning ItemsControl is treated like the last child.
			return true;
		}

		public object ConvertBack(object value, Type targetType,
			object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
