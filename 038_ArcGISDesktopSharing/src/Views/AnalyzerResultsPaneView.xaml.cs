using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Catalog.Wizards;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Button = System.Windows.Controls.Button;
using VisualTreeHelperExtensions = ArcGIS.Desktop.Framework.UIHelper;

namespace ArcGIS.Desktop.Sharing.Views
{
    /// <summary>
    /// Interaction logic for AnalyzerResultsPaneView.xaml
    /// </summary>
    internal partial class AnalyzerResultsPaneView : UserControl
	{
		#region Ctor
		public AnalyzerResultsPaneView()
		{
			InitializeComponent();

		}

		#endregion
		#region Overrides

		/// <summary>
		/// Select and focus the row under the pointer before its context menu opens, so the menu
		/// works on the row that was right-clicked. A click outside any row finds no TreeViewItem
		/// and leaves the selection as it is.
		/// </summary>
		private void Row_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem item = VisualTreeHelperExtensions.FindAncestor<TreeViewItem>((DependencyObject)e.OriginalSource);
            if (item != null)
            {
                item.IsSelected = true;
                item.Focus();
            }
        }

        // Since configMapImageBtn is not in the context menu's visual tree
        // and the binding Path=PlacementTarget.Tag.DataContext only works within the visual tree of the ContextMenu,
        // here open the context menu directly.
        private void configMapImageBtn_Click(object sender, RoutedEventArgs e)
        {
            // The button has to sit inside a TreeViewItem that has a ContextMenu, or item or
            // contextMenu is null here.
            TreeViewItem item = VisualTreeHelperExtensions.FindAncestor<TreeViewItem>((DependencyObject)e.OriginalSource);
            ContextMenu contextMenu = item.ContextMenu;
            // Placing the menu on the button lets PlacementTarget.Tag resolve through the button.
            contextMenu.PlacementTarget = sender as Button;
            contextMenu.IsOpen = true;
        }

        #endregion

        /// <summary>
        /// This runs on every layout pass, so it should stay cheap.
        /// </summary>
        private void AnalyzerResultsPaneView_LayoutUpdated(object sender, EventArgs e)
        {
            AnalyzerResultsViewModel vm = DataContext as AnalyzerResultsViewModel;
            if (vm != null)
            {
				// Save the height of the detail part when it's updated to reset
				// after switching back from a different dock pane.
				double newHeight = analyzerResultsGrid.RowDefinitions[3].ActualHeight;
				// ActualHeight is 0 while the pane is hidden or not yet measured. Skipping 0 keeps
				// the last real height, and RowDefinitions[3] must remain the detail row.
				if (newHeight > 0)
					vm.UpdateDetailRowHeight(newHeight);
			}
        }
    }

}
