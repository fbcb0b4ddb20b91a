/*
 * A clickable marker built on ButtonBase that exposes three flags a template can style by: whether
 * it is selected, whether its step is valid, and whether the user may jump straight to it. The
 * static constructor registers the dependency properties and redirects the default style key to
 * this type, and the CLR properties just forward to GetValue and SetValue.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Ralsatra.Theme.Controls
{
	public class StepMarker : ButtonBase
	{
		#region Static Constructor

		/// <summary>
		/// Fields are assigned here rather than inline so that registration and the style key
		/// override run together, before any instance is created.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "Required to define dependency property.")]
		static StepMarker()
		{
			// Register properties
			CanNavigateDirectlyToPageProperty = DependencyProperty.Register("CanNavigateDirectlyToPage", typeof(System.Boolean), typeof(StepMarker), new FrameworkPropertyMetadata(false));
			// Defaults to true, so an unset marker shows as valid, while the other two flags
			// default to false.
			IsValidProperty = DependencyProperty.Register("IsValid", typeof(System.Boolean), typeof(StepMarker), new FrameworkPropertyMetadata(true));
			IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(System.Boolean), typeof(StepMarker), new FrameworkPropertyMetadata(false));

			// Override inherited properties
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(StepMarker), new FrameworkPropertyMetadata(typeof(StepMarker)));
		}

		#endregion

		#region Dependency Properties

		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "Required to define dependency property.")]
		public static readonly DependencyProperty CanNavigateDirectlyToPageProperty;

		public bool CanNavigateDirectlyToPage
		{
			get { return (bool)GetValue(CanNavigateDirectlyToPageProperty); }
			set { SetValue(CanNavigateDirectlyToPageProperty, value); }
		}

		public static readonly DependencyProperty IsValidProperty;

		public bool IsValid
		{
			get { return (bool)GetValue(IsValidProperty); }
			set { SetValue(IsValidProperty, value); }
		}

		public static readonly DependencyProperty IsSelectedProperty;

		public bool IsSelected
		{
			get { return (bool)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}

		#endregion
	}
}
