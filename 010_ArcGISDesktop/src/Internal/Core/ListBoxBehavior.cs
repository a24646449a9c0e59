using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Core
{
	/// <summary>
	/// Attached behavior: setting ClearSelectedItemsByClick on a ListBox makes a mouse click clear
	/// its selected items.
	/// </summary>
	public sealed class ListBoxBehavior
	{
		#region Fields

		public static readonly DependencyProperty ClearSelectedItemsByClickProperty =
			DependencyProperty.RegisterAttached("ClearSelectedItemsByClick", typeof(bool),
				typeof(ListBoxBehavior),
				new FrameworkPropertyMetadata(OnPropertyChanged));

		#endregion

		#region Methods

		public static void SetClearSelectedItemsByClick(FrameworkElement element, bool value)
		{
			element.SetValue(ClearSelectedItemsByClickProperty, value);
		}

		public static bool GetClearSelectedItemsByClick(UIElement element)
		{
			return (bool)element.GetValue(ClearSelectedItemsByClickProperty);
		}

		/// <summary>
		/// Runs on every value change; keeps a single MouseDown handler attached while the value
		/// is true and detaches it when the value is false.
		/// </summary>
		private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is ListBox lb)
			{
				lb.MouseDown -= OnMouseDown;
				if ((bool)e.NewValue)
					lb.MouseDown += OnMouseDown;
			}
		}

		private static void OnMouseDown(object sender, MouseButtonEventArgs e)
		{
			if (sender is ListBox lb)
			{
				// MouseDown bubbles, so clicks the ListBoxItems already handle for selection do
				// not reach this handler.
				lb.SelectedItems?.Clear();
			}
		}

		#endregion
	}
}
