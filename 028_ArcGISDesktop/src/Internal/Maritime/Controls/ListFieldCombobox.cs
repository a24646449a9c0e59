/*
 * A combo box whose Down key opens and Escape key closes the dropdown, and which swallows
 * selection changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Maritime.Controls;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
	class ListFieldCombobox : AttrEditorComboBox
	{
		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			if (e.Key == Key.Down)
			{
				IsDropDownOpen = true;
				// The key is marked handled before the base handler runs, so the base combo box
				// sees it as already handled.
				e.Handled = true;
			}
			else if (e.Key == Key.Escape)
			{
				IsDropDownOpen = false;
				e.Handled = true;
			}
			base.OnPreviewKeyDown(e);
		}

		protected override void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			// The base handler is not called, so the base combo box's selection handling is
			// skipped.
			e.Handled = true;
		}
	}
}
