/*
 * Code-behind for the batch editor wizard window, whose constructor only loads the XAML layout
 * through InitializeComponent.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    /// <summary>
    /// Interaction logic for RFxBatchEditorWizardView.xaml
    /// </summary>
    internal partial class RFxBatchEditorWizardView : MetroWindow
    {
        public RFxBatchEditorWizardView()
        {
            InitializeComponent();
        }
    }
}
