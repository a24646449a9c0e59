/*
 * Sets up and handles the processing-extent choice for the change detection wizard, and fills the
 * from/to raster pickers after browsing. ConstructProcessingExtentTypesList stores in Settings an
 * extent type list and a layer picker. The picker sends selections to OnSelectProcessingExtent and
 * its browse button to OnBrowseProcessingExtentAsync. Those handlers write
 * Settings.ProcessingExtent as an envelope or null, a LayerURI, or an item value.
 * OnSelectProcessingExtent also updates CanUseIndividualFeatures to match the kind of extent
 * chosen. SetupChangeDetectionType switches the method to categorical change when the input raster
 * is thematic.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ArcGIS.Desktop.DataSourcesRaster.ChangeDetection
{
    internal partial class CDWizardConfigurationViewModel : WizardPageBase
    {
        #region Processing Extent

        private void ConstructProcessingExtentTypesList()
        {
            // The list is wrapped with AsReadOnly, so consumers of Settings cannot add or remove
            // extent types.
            Settings.ProcessingExtentTypes = (new List<KeyValuePair<int, string>>()
            {
              new KeyValuePair<int, string>(0, RasterResources.CurrentDisplayExtent), 
              new KeyValuePair<int, string>(1, ChangeDetectionResources.FeatureClass)
            }).AsReadOnly();
            // The picker lists layers matched by the polygon-feature, raster, mosaic and
            // image-service predicates. Its browse command runs OnBrowseProcessingExtentAsync, and
            // its custom options come from the delegate below.
            Settings.ProcessingExtentPicker = (new LayerListViewModel(new Action<object, string>(OnSelectProcessingExtent), new List<Predicate<Layer>>()
            {
              new Predicate<Layer>(ActiveViewLayerListBuilder.IsPolygonFeatureLayer),
              new Predicate<Layer>(ActiveViewLayerListBuilder.IsRasterLayer),
              new Predicate<Layer>(ActiveViewLayerListBuilder.IsMosaicLayer),
              new Predicate<Layer>(ActiveViewLayerListBuilder.IsImageServiceLayer)
            }, (ICommand)new RelayCommand(new Action(OnBrowseProcessingExtentAsync), true), "", "", "_procExtentLayerPicker", "_procExtentBrowse", "", (Func<IReadOnlyDictionary<object, string>>)(() =>
            {
                // The option dictionary is rebuilt on every call of the delegate, so the
                // display-extent entry follows whether a map view is active at that moment.
                Dictionary<object, string> dictionary = new Dictionary<object, string>()
                {
                  {
                    (object) "FULL_EXTENT",
                    SpectralAnalysisResources.FullExtent
                  }
                };
                // With no active map view, only FULL_EXTENT is offered.
                if (DataSourcesRasterModule.MappingInternal.ActiveMapView != null)
                    dictionary.Add((object) "DISPLAY_EXTENT", RasterResources.CurrentDisplayExtent);
                return (IReadOnlyDictionary<object, string>)dictionary;
            }), "", false));
            Settings.ProcessingExtentPicker.SetSelectedItemByCustomOptionKey("FULL_EXTENT");
        }

        private async void OnSelectProcessingExtent(object o, string s)
        {
            try
            {
                // String keys come from the custom options, not from layers, so a feature-based
                // extent is impossible here and individual features are turned off.
                if (o is string extentKey)
                {
                    // The key comparison ignores case. DISPLAY_EXTENT stores the active view's
                    // envelope, or null if the view has gone. Any other key, such as FULL_EXTENT,
                    // stores null.
                    Settings.ProcessingExtent = (object)(string.Compare(extentKey, "DISPLAY_EXTENT", true) == 0 ? DataSourcesRasterModule.MappingInternal.ActiveMapView?.GetExtent() : (Envelope)null);
                    Settings.CanUseIndividualFeatures = (dynamic)false;
                }
                else if (o is Layer layer)
                {
                    // The layer is stored as a reference built from the project ID, the map URI
                    // and the layer URI. MapURI is null if the layer has no map.
                    Settings.ProcessingExtent = (object)new LayerURI()
                    {
                        ProjectID = Project.Current.GetID(),
                        MapURI = ((MapMember)layer).Map?.URI,
                        URI = ((MapMember)layer).URI
                    };
                    dynamic settings = Settings;
                    bool isPolygonLayer;
                    if (layer is FeatureLayer featureLayer)
                    {
                        // The shape type is read inside QueuedTask.Run because ArcGIS Pro
                        // geodatabase calls must run on its worker thread. Only a polygon feature
                        // layer sets isPolygonLayer to true; raster, mosaic and image service
                        // layers fall to false.
                        isPolygonLayer = await QueuedTask.Run<GeometryType>((Func<GeometryType>)(() => featureLayer.GetFeatureClass().GetDefinition().GetShapeType()), TaskCreationOptions.None) == GeometryType.Polygon;
                    }
                    else
                        isPolygonLayer = false;
                    settings.CanUseIndividualFeatures = (dynamic)isPolygonLayer;
                }
                else if (o is ESRI.ArcGIS.ItemIndex.ItemInfoValue ivalue)
                {
                    Settings.ProcessingExtent = (object)ivalue;
                    // For a browsed catalog item, IsFeatureItem decides whether individual
                    // features may be used.
                    Settings.CanUseIndividualFeatures = (dynamic)RFxEditorUtils.IsFeatureItem(new ESRI.ArcGIS.ItemIndex.ItemInfoValue?(ivalue));
                }
            }
            catch (Exception ex)
            {
                DataSourcesRasterUtils.ProcessException("CDWizardConfigurationViewModel", "OnSelectProcessingExtent", ex, "");
            }
        }

        private void OnBrowseProcessingExtentAsync()
        {
            try
            {
                BrowseProjectFilter.GetFilter("esri_browseDialogFilters_featureClasses_polygon");
                // Only the first selected item is used. A cancelled dialog gives null, and the
                // method returns with Settings unchanged.
                IItemInternal featureClassItem = RFxEditorUtils.ShowClippingGeometryBrowser(false)?.FirstOrDefault();
                if (featureClassItem == null)
                    return;

                dynamic settings = Settings;
                // The extent is assigned directly, without going through OnSelectProcessingExtent,
                // so CanUseIndividualFeatures keeps its previous value. catalogPath is resolved at
                // runtime through dynamic.
                var procExtent = settings.ProcessingExtent = featureClassItem.ItemInfoValue;
                if (settings.ProcessingExtentPicker is LayerListViewModel listViewModel)
                    listViewModel.TextInput = procExtent.catalogPath;
            }
            catch (Exception ex)
            {
                DataSourcesRasterUtils.ProcessException("CDWizardConfigurationViewModel", "OnBrowseProcessingExtentAsync", ex, "");
            }
        }

        #endregion Processing Extent

        #region Change Detection Type
        private void SetupChangeDetectionType(IInternalBasicRasterLayer rasterLayer)
        {
            // A null layer leaves the selected method unchanged.
            if (rasterLayer == null) return;

            // Only a thematic raster changes the method; for other rasters the current selection
            // stays.
            if (rasterLayer.IsThematic)
            {
                Settings.SelectedMethod = ChangeDetectionMethod.CategoricalChange;
            }
        }
        #endregion Change Detection Type

        #region Required Input Browse
        private void OnBrowseFromRaster()
        {
            // Only the first raster picked in the browser is used.
            var layer = RFxEditorUtils.ShowRasterBrowser(null, false, ArcGIS.Desktop.DataSourcesRaster.LocalResources.ChangeDetectionResources.InputRaster, true)?.FirstOrDefault();
            if (layer == null)
                return;
            // Image services are shown by URL and every other type by path, so the picker text can
            // locate either kind.
            if (Settings.FromRasterPicker is ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor.LayerListViewModel listViewModel)
                listViewModel.TextInput = layer.Type == "Image Service" ? layer.Url : layer.Path;
        }
        private void OnBrowseToRaster()
        {
            // Does the same as OnBrowseFromRaster, but fills the to-raster picker.
            var layer = RFxEditorUtils.ShowRasterBrowser(null, false, ArcGIS.Desktop.DataSourcesRaster.LocalResources.ChangeDetectionResources.InputRaster, true)?.FirstOrDefault();
            if (layer == null)
                return;
            if (Settings.ToRasterPicker is ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor.LayerListViewModel listViewModel)
                listViewModel.TextInput = layer.Type == "Image Service" ? layer.Url : layer.Path;
        }
        #endregion Required Input Browse
    }
}
