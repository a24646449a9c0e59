using System.Windows.Controls;

namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// A data engineering tool's page (its view model is DEFunctionViewModel).
    /// </summary>
    internal partial class DEFunction : UserControl
    {
        public DEFunction()
        {
            this.InitializeComponent();
        }
    }
}
