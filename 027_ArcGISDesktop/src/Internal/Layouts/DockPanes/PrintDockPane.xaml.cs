/*
 * Code-behind for the print dock pane that forwards view events to its PrintDockPaneVM data
 * context. Whenever the tiling grid's size changes, its measured size is pushed into the tiling
 * view model. Finishing a splitter drag re-initializes the tiling control for the active layout.
 * The selection-symbology checkbox enables or disables the matching checkbox in the map series
 * control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Layouts;
namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
    /// <summary>
    /// Interaction logic for PrintDockPane.xaml
    /// </summary>
    internal partial class PrintDockPane : UserControl
    {
        public PrintDockPane()
        {
            InitializeComponent();

            // Handlers are attached after InitializeComponent because the named elements are
            // assigned there.
            TilingGrid.SizeChanged += TilingGrid_SizeChanged;
            GridSplitter.DragCompleted += GridSplitter_DragCompleted;
            checkboxShowSelectionSymbology.Click += CheckboxShowSelectionSymbology_Click;
        }

        private void CheckboxShowSelectionSymbology_Click(object sender, RoutedEventArgs e)
        {
            // An indeterminate (null) checkbox state is treated as unchecked.
            if (checkboxShowSelectionSymbology.IsChecked ?? false)
            {
                ctrlMapSeries.chkShowSymbology.IsEnabled = true;
            }
            else
            {
                ctrlMapSeries.chkShowSymbology.IsEnabled = false;
            }
        }

        private async void GridSplitter_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            if (DataContext is PrintDockPaneVM)
                await (DataContext as PrintDockPaneVM).InitializeTilingControl(LayoutsModule.ActiveLayoutView?.Layout);
        }

        private void TilingGrid_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            // Nothing happens until the data context is a PrintDockPaneVM.
            if(DataContext is PrintDockPaneVM)
            {
                (DataContext as PrintDockPaneVM).TilingViewModel.ViewHeight = TilingGrid.ActualHeight;
                (DataContext as PrintDockPaneVM).TilingViewModel.ViewWidth = TilingGrid.ActualWidth;
            }
        }
    }
}
