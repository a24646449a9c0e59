using System.Windows.Controls;

namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// The data engineering pane's contents (its view model is DEContentViewModel).
    /// </summary>
    internal partial class DEContentView : UserControl
    {
        public DEContentView()
        {
            this.InitializeComponent();
        }
    }
}
