/*
 * Code-behind for the SingleUse view, bound to the given ConfigureViewModel; on first load it
 * stretches the list's first column into the leftover width.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Core.Licensing.Configuration;

namespace ArcGIS.Desktop.Core.Licensing.Configuration
{
    /// <summary>
    /// Interaction logic for SingleUse.xaml
    /// </summary>
    internal partial class SingleUse : UserControl
    {
        public SingleUse(ConfigureViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
            this.Loaded += SingleUse_Loaded;
        }

        private void SingleUse_Loaded(object sender, RoutedEventArgs e)
        {
            // Unhooking first makes the sizing run once, even if the control is loaded again.
            this.Loaded -= SingleUse_Loaded;
            GridView gview = listView.View as GridView;

            // E.g. a list 600 wide with a 17 scrollbar gives 563; other columns of 150 and 100
            // leave 313.
            var width = listView.ActualWidth - SystemParameters.VerticalScrollBarWidth - 20;
            for (var i = 1; i < gview.Columns.Count; i++)
            {
                var colWidth = gview.Columns[i].ActualWidth;
                width -= colWidth;
            }
            if (width < 100)
                width = 100;
            // The floor above keeps at least 100, and column 0 is only widened here, never
            // narrowed.
            if (width > gview.Columns[0].ActualWidth)
                gview.Columns[0].Width = width;
        }
    }
}
