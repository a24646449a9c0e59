using System.Windows.Controls;

namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// The function pane's page while it is linked to no data engineering pane.
    /// </summary>
    internal partial class DEEmptyFunction : UserControl
    {
        public DEEmptyFunction()
        {
            this.InitializeComponent();
        }
    }
}
