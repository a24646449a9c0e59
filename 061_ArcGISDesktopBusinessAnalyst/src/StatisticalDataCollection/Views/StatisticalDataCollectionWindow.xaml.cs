/*
 * Main window for the statistical data collection, built on StorableSettingsWindow. It gives the
 * base class a fixed WindowId, sets a minimum height, and closes with a true result when OK is
 * clicked.
 */
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.View.Window;
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;

namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Views
{
    /// <summary>
    /// Interaction logic for StatisticalDataCollectionWindow.xaml
    /// </summary>
    internal partial class StatisticalDataCollectionWindow : StorableSettingsWindow
    {
        public StatisticalDataCollectionWindow()
        {
            InitializeComponent();
            // This is set after InitializeComponent, so it replaces any MinHeight given in the
            // XAML.
            MinHeight = 550;
        }
		protected override string WindowId { get; } = "StatisticalDataCollectionWindow_Id";

        private void Ok_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

    }
}
