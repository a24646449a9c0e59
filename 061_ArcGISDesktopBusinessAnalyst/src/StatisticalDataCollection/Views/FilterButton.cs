/*
 * Burger-style button with an IsFiltered flag, false by default, that styles can react to.
 */
using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Views
{
	public class FilterButton : Button_Burger
	{
		static FilterButton()
		{
			// Overriding the default style key makes WPF look up a style keyed to FilterButton
			// instead of the base button's style.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(FilterButton), new FrameworkPropertyMetadata(typeof(FilterButton)));
		}

		public static readonly DependencyProperty IsFilteredProperty = DependencyProperty.Register("IsFiltered",
			typeof(bool), typeof(FilterButton), new PropertyMetadata(false));

		public bool IsFiltered
		{
			get => (bool)GetValue(IsFilteredProperty);
			set => SetValue(IsFilteredProperty, value);
		}
	}
}
