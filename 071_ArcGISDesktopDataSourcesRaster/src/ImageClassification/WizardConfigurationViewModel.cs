/*
 * Adds two private boolean flags, both starting false, to a partial view model class that derives
 * from WizardPageBase and is split across several declarations.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
#nullable disable

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
    internal partial class WizardConfigurationViewModel : WizardPageBase
    {
        #region Fields

        private bool _isValidating = false;
        private bool _inputsAreValid = false;

        #endregion
    }
}
