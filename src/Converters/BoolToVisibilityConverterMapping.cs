/*
 * Names four Visibility pairings, two using Collapsed and two using Hidden.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace Ralsatra.Theme.Converters
{
	public enum BoolToVisibilityConverterMapping
	{
		VisibleCollapsed,
		CollapsedVisible,
		VisibleHidden,
		HiddenVisible
	}
}
