/*
 * Code-behind for a user control whose key-down handler sets the view model's selection mode:
 * Multiple while Ctrl is held, Single otherwise.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
	/// <summary>
	/// Interaction logic for GridEdgeVisibilityControl.xaml
	/// </summary>
	public partial class GridEdgeVisibilityControl : UserControl
	{
		public GridEdgeVisibilityControl()
		{
			InitializeComponent();
		}

		protected override void ParentLayoutInvalidated(UIElement child)
		{
			base.ParentLayoutInvalidated(child);
		}

		protected override void OnVisualParentChanged(DependencyObject oldParent)
		{
			base.OnVisualParentChanged(oldParent);
		}

		private void _allEdges_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
		}

		// update mode based on keys pressed
		private void ItemsControl_KeyDown(object sender, KeyEventArgs e)
		{
			// Modifiers is a flag set, so this bitwise test still finds Ctrl alongside Shift or
			// Alt. For example, Ctrl+Shift+A gives Multiple, while a plain A press switches back
			// to Single.
			if ((e.KeyboardDevice.Modifiers & ModifierKeys.Control) != 0)
				(this.DataContext as GridEdgeVisibilityControlVM).SelectionMode = SelectionMode.Multiple;
			else
				(this.DataContext as GridEdgeVisibilityControlVM).SelectionMode = SelectionMode.Single;
		}
	}
}
