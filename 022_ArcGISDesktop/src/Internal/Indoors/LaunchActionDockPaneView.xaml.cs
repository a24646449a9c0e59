using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Catalog;

namespace ArcGIS.Desktop.Internal.Indoors
{
	/// <summary>
	/// Interaction logic for LaunchActionDockPaneView.xaml
	/// </summary>
	public partial class LaunchActionDockPaneView : UserControl
	{
		public LaunchActionDockPaneView()
		{
			InitializeComponent();
		}

		private void RepairInvalidTargets_Click(object sender, RoutedEventArgs e)
		{
			// when user clicks repair on an item, select and edit this item
			if (sender is Button button)
			{
				var dataItem = button.DataContext as AppLaunchActionItem;
				if (dataItem != null)
				{
					if (ArcGIS.Desktop.Framework.UIHelper.FindAncestor<ListBox>(button) is ListBox listBox)
					{
						// The ListBox's SelectedItem is bound to the view model's SelectedItem, so
						// selecting first makes this row the item the edit acts on.
						listBox.SelectedItem = dataItem;
						dataItem.EditItemCommand.Execute(null);
					}
				}
			}
		}
	}

}
