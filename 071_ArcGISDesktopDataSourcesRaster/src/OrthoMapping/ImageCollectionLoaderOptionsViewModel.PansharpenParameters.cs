/*
 * Copies the pansharpen settings onto the data loader options object and then sets the pansharpen
 * weights through SetPansharpenWeights. It returns early, changing nothing, when Settings or the
 * options object is null or the settings do not support pansharpening.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Microsoft.Win32;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Page = ArcGIS.Desktop.Framework.Contracts.Page;
using System.ComponentModel.DataAnnotations;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using Microsoft.Win32;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class ImageCollectionLoaderOptionsViewModel : ViewModelBase, IContentProviderSubPage
    { 
         /// <summary>
        /// make sure we set the pansharpen parameters on the definition (who needs them)
        /// </summary>
        /// <param name="dataLoaderOptionsObj"></param>
        private void EnsureSetPansharpenParameters(ObservableDynamicObject dataLoaderOptionsObj)
        {
            // Settings is checked for null before any of its members are read, so the
            // SupportsPansharpen check below cannot run on a null Settings.
            dynamic x = Settings;
            if (x == null || dataLoaderOptionsObj == null)
                return;

            if (!Settings.SupportsPansharpen)
                return;

            dynamic dataLoaderOptions = dataLoaderOptionsObj;
            if (dataLoaderOptions == null)
                return;

            // Assigning through the dynamic reference binds PansharpenType and SharpenFilterType
            // by name at runtime.
            dataLoaderOptions.PansharpenType = Settings.PansharpenType;
            dataLoaderOptions.SharpenFilterType = Settings.SharpenFilterType;

            // The weights step receives the original typed options object, not the dynamic alias.
            SetPansharpenWeights(dataLoaderOptionsObj);
        }
    }
}
