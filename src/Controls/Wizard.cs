/*
 * An items control that holds the wizard pages as its items and tracks one SelectedPage plus the
 * DataTemplate to render it with; both are plain dependency properties with null defaults,
 * registered in the static constructor alongside the default style key override.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace Ralsatra.Theme.Controls
{
	/// <summary>
	/// The control template is expected to contain a ContentPresenter named PART_SelectedPageHost.
	/// </summary>
	[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "Required to define dependency property.")]
	[TemplatePart(Name = "PART_SelectedPageHost", Type = typeof(ContentPresenter))]
	public class Wizard : ItemsControl
	{
		#region Static Constructor

		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "Required to define dependency property.")]
		static Wizard()
		{
			// Register properties
			SelectedPageProperty = DependencyProperty.Register("SelectedPage", typeof(Object), typeof(Wizard), new FrameworkPropertyMetadata(null));
			SelectedPageTemplateProperty = DependencyProperty.Register("SelectedPageTemplate", typeof(DataTemplate), typeof(Wizard), new FrameworkPropertyMetadata(null));

			// Override inherited properties
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Wizard), new FrameworkPropertyMetadata(typeof(Wizard)));
			
		}

		#endregion

		#region Dependency Properties

		public static readonly DependencyProperty SelectedPageProperty;
		/// <summary>
		/// Typed as object with no coercion, so it can hold any value, not only one of the Items.
		/// </summary>
		public object SelectedPage
		{
			get { return GetValue(SelectedPageProperty); }
			set { SetValue(SelectedPageProperty, value); }
		}

		public static readonly DependencyProperty SelectedPageTemplateProperty;
		public DataTemplate SelectedPageTemplate
		{
			get { return (DataTemplate)GetValue(SelectedPageTemplateProperty); }
			set { SetValue(SelectedPageTemplateProperty, value); }
		}

		#endregion
	}
}
