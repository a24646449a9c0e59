/*
 * Attached behaviour that lets a ListBox handle the Up and Down keys itself by moving the
 * selection one step and focusing the selected item's container. Setting UseArrowNavigation to
 * true on a ListBox subscribes the key handler, and setting it to false unsubscribes it.
 */
using System.Windows;
using System.Windows.Controls;

using ListBox = System.Windows.Controls.ListBox;

namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Views
{
	public class ArrowNavigationBehavior
	{
		public static readonly DependencyProperty UseArrowNavigationProperty =
			DependencyProperty.RegisterAttached(
				"UseArrowNavigation",
				typeof(bool),
				typeof(ArrowNavigationBehavior),
				new PropertyMetadata(false, OnUseArrowNavigationChanged));

		public static bool GetUseArrowNavigation(UIElement element) =>
			(bool)element.GetValue(UseArrowNavigationProperty);

		public static void SetUseArrowNavigation(UIElement element, bool value) =>
			element.SetValue(UseArrowNavigationProperty, value);

		/// <summary>
		/// Elements other than a ListBox are ignored. WPF only raises this callback when the value
		/// really changes, so the handler is not subscribed twice.
		/// </summary>
		private static void OnUseArrowNavigationChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var listBox = sender as ListBox;
			if (listBox == null)
				return;

			if ((e.NewValue is bool) && (bool)e.NewValue)
				listBox.PreviewKeyDown += OnPreviewKeyDown;
			else
				listBox.PreviewKeyDown -= OnPreviewKeyDown;
		}

		private static void OnPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			var listBox = sender as ListBox;
			if (listBox == null)
			{
				return;
			}

			if (e.Key == System.Windows.Input.Key.Up)
			{
				var nextIndex = listBox.SelectedIndex - 1;

				// With no selection (index -1), Up gives -2, which is clamped to 0 and selects the
				// first item.
				if (nextIndex < 0)
					nextIndex = 0;

				listBox.SelectedIndex = nextIndex;
				// If no container exists for the index, only the selection moves. Marking the key
				// handled stops the ListBox's own arrow handling.
				if (listBox.ItemContainerGenerator.ContainerFromIndex(listBox.SelectedIndex) is System.Windows.Controls.ListBoxItem item)
				{
					item.Focus();
				}
				e.Handled = true;
			}
			else if (e.Key == System.Windows.Input.Key.Down)
			{
				var nextIndex = listBox.SelectedIndex + 1;

				// On an empty list Down gives 0, which is clamped to -1 and so clears the
				// selection.
				if (nextIndex >= listBox.Items.Count)
					nextIndex = listBox.Items.Count - 1;

				listBox.SelectedIndex = nextIndex;
				if (listBox.ItemContainerGenerator.ContainerFromIndex(listBox.SelectedIndex) is System.Windows.Controls.ListBoxItem item)
				{
					item.Focus();
				}
				e.Handled = true;
			}
		}
	}
}
