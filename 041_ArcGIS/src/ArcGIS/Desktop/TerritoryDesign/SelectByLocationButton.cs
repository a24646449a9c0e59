/*
 * Provides a button that, while a territory level is active, opens the geoprocessing Select Layer
 * By Location tool dialog with the primary base-level layer's URI as its first value. The layer is
 * looked up inside QueuedTask.Run, and the dialog is opened only after that lookup completes.
 */
using System;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Windows;
using ServiceContracts;
using TDL = ArcGIS.Desktop.TerritoryDesign.LocalResources;

using System.Collections.Concurrent;
using System.ServiceModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Extensions;
using ArcGIS.Desktop.Framework.Dialogs;

namespace ArcGIS.Desktop.TerritoryDesign
{    
    internal class SelectByLocationButton : TDButton
    {
        internal SelectByLocationButton()
            : base()
        {
            Implementation = OpenSelectByLocationDialogAsync;
            // A null solution counts as level -1, so the button is enabled only when a solution
            // exists and its active level is zero or higher.
            Predicate = () => (_activeSolution?.ActiveLevel ?? -1) >= 0;
        }

        public async Task OpenSelectByLocationDialogAsync()
        {
            // Returns early when no level is active, because the lookup below dereferences
            // _activeSolution without a null check.
            if (!Predicate()) return;

            string baseLayerURI = "";
            await QueuedTask.Run(() =>
            {
                int level = _activeSolution.ActiveLevel;
                FeatureLayer layer = _activeSolution.GetBaseLevelLayer(
                    ServiceContracts.ETDTerritoryLayerType.esriTDTerritoryLevelPrimary);
                // Stays empty when no primary base-level layer is found, so the dialog then opens
                // with an empty first value.
                baseLayerURI = layer?.URI;
            });

            await ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing.OpenToolDialogAsync(
                "management.SelectLayerByLocation",
                ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing.MakeValueArray(baseLayerURI));
        }
    }
}
