/*
 * Overrides item clicks in extended-selection list boxes. The handler climbs the visual tree to
 * the owning ListBox. A Ctrl+click then toggles just that item and stops the event, while a plain
 * click leaves the item as the only one selected. Other selection modes are not touched.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Geoprocessing.Controls
{
	internal partial class ListItemEventHandler : ResourceDictionary
	{
		private void HandlePreviewMouseDown(object sender, RoutedEventArgs e)
		{
			DependencyObject element = (DependencyObject)sender;
			while (element != null && !(element is ListBox))
				element = VisualTreeHelper.GetParent(element);

			var listBox = element as ListBox;
			if (listBox == null)
				return;

			if (listBox.SelectionMode == SelectionMode.Extended)
			{
				object item = (sender as ContentPresenter).Content;
				if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
				{
					if (listBox.SelectedItems.Contains(item))
						listBox.SelectedItems.Remove(item);
					else
						listBox.SelectedItems.Add(item);
					e.Handled = true;
					return;
				}
				listBox.UnselectAll();
				listBox.SelectedItems.Add(item);
			}
		}
	}
}
