/*
 * Adds one private field holding a MultidimensionalInfoHelper2 to this partial wizard page view
 * model, which derives from WizardPageBase and can use the imported raster, geoprocessing, mapping
 * and JSON libraries.
 */
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster;
using ArcGIS.Desktop.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using Microsoft.Xaml.Behaviors.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Windows;

namespace ArcGIS.Desktop.DataSourcesRaster.ChangeDetection
{
    internal partial class CDWizardConfigurationViewModel : WizardPageBase
    {
        /// <summary>
        /// With no initializer this field starts as null, so any code reading it must expect null
        /// until it is assigned.
        /// </summary>
        private MultidimensionalInfoHelper2 _mdimInfoHelper;
    }
}
