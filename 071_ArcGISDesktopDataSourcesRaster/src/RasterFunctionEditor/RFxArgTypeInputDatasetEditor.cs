/*
 * Edits a raster function argument whose value is a dataset, where the value can come from three
 * sources. On initialization it builds a list of layers from the active view and exposes their
 * URIs for picking. Only raster layers are listed when the host is a raster function argument
 * editor; otherwise raster and feature layers are listed. Setting Input stores the raw value at
 * once. A picked layer, or a typed catalog string resolved to an item, is then opened through the
 * host on a delayed invoker, and the opened dataset replaces the raw value. Browsing opens the
 * first chosen catalog item as a raster input.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RategoryDictionary = System.Collections.Generic.Dictionary<ArcGIS.Core.CIM.RasterTypeCategory, System.Collections.Generic.Dictionary<string, System.Collections.Generic.IReadOnlyList<ArcGIS.Core.Internal.CIM.MetadataItemInfo>>>;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    // editor for most RasterFunctionArgument/FunctionArgument that is raster based, e.g. InputRaster/InputRasterCollection 
    internal class RFxArgTypeInputDatasetEditor : RFxArgTypeItem, IRFxArgumentProxyValueHelper
    {
        /// <summary>
        /// Stays null until InitializeAsync runs; the Input setter checks for null before looking
        /// up SelectedURI in it.
        /// </summary>
        private ActiveViewLayerListBuilder _layerListBuilder;
        /// <summary>
        /// Shared by both deferred open paths in the Input setter, so a layer pick and a typed path
        /// are queued through the same invoker.
        /// </summary>
        private DelayedInvoker _delayedInvoker = new DelayedInvoker(5);

        public override async Task InitializeAsync(IRFxArgumentsEditor host, RFxArgumentInfo argInfo)
        {
            // all _argTypeIsXXX properties should be set already at this stage
            await base.InitializeAsync(host, argInfo);

            HasCustomDragDropHandlers = true;

            // the host has a reference to the object, 
            // but this editor may need to extract information from the proxy
            this.Host = host;

            // build the BaseGeometry property entries
            // With the IRFXArgumentsEditor interface now having OpenRasterInputAsync(), OpenLayerAsTableInputAsync(), OpenTableInputAsync()
            //  and OpenDimensionedInputAsync(), we can eliminate RasterFxCore.RasterFxCore.DRasterFxArgSnippet and use it to remove 
            //  dependency on RasterFxCore.RasterFxCore.DArcGISSnippetMJF for creating MJF ArcGIS objects from PBJS
            if (host.GetIsRasterFunctionArgumentEditor())
            {
                // The two branches differ only in the layer predicates they pass. The callback
                // rebuilds URIs as a fresh read-only collection from the builder's current layer
                // URIs each time it runs.
                _layerListBuilder = new ActiveViewLayerListBuilder();
                HasURIs = true;
                _layerListBuilder.Initialize(delegate
                {
                    URIs = new ReadOnlyObservableCollection<string>(
                           new ObservableCollection<string>(_layerListBuilder.GetLayerURIs()));
                },
                    new List<Predicate<Layer>>()
                    {
                        ActiveViewLayerListBuilder.IsRasterLayer
                    });
            }
            else
            {
                // Feature layers are accepted as well on this path, so the URI list can hold both
                // raster and feature layers.
                _layerListBuilder = new ActiveViewLayerListBuilder();
                HasURIs = true;
                _layerListBuilder.Initialize(delegate
                {
                    URIs = new ReadOnlyObservableCollection<string>(
                           new ObservableCollection<string>(_layerListBuilder.GetLayerURIs()));
                },
                    new List<Predicate<Layer>>()
                    {
                        ActiveViewLayerListBuilder.IsRasterLayer,
                        ActiveViewLayerListBuilder.IsFeatureLayer
                    });
            }
        }

        /// <summary>
        /// Does nothing here; derived editors still call it through base.Uninitialize().
        /// </summary>
        public override void Uninitialize()
        {

        }

        public override object Input
        {
            get { return base.Input; }
            set
            {
                // Reassigning the current value returns early, so no second open is queued for the
                // same input.
                if (EqualityComparer<object>.Default.Equals(base.Input, value))
                {
                    return;
                }

                bool argSet = false;
                // A layer picked from the URI list takes priority over the assigned value, but
                // only if SelectedURI names a layer the builder knows.
                if (SelectedURI != null && SelectedURI is string &&
                    _layerListBuilder != null && _layerListBuilder.ContainsLayer(SelectedURI as string))
                {
                    argSet = true;

                    // The layer is looked up now, before the deferred callback runs, so a later
                    // change to SelectedURI does not affect this open.
                    ArcGIS.Desktop.Mapping.Layer selectedLayer = _layerListBuilder.GetLayer(SelectedURI as string);

                    _delayedInvoker.Invoke(async () =>
                    {
                        try
                        {
                            object layerInput = null;
                             // A picked layer is opened as a raster input here and stored only when
                             // the result is not null.
                             layerInput = await Host.OpenLayerAsRasterInputAsync(selectedLayer);

                            // StoreValueAsync(rasterInput) must be performed on managed thread to keep host's _managedArgValues in
                            //  sync with native (inside OpenRasterInputAsync) with PBJS objects
                            if (layerInput != null)
                            {
                                base.Input = layerInput;
                            }
                        }
                        catch
                        {
                        }
                    });

                    // Cleared so that the same pick is not applied again on the next assignment.
                    SelectedURI = null;
                }

                // A string that did not come from a layer pick is treated as a catalog path; it is
                // trimmed before being resolved to an item.
                string itemName = value as string;
                if (!argSet && !string.IsNullOrEmpty(itemName))
                {
                    _delayedInvoker.Invoke(async () =>
                    {
                        try
                        {
                            var item = await ItemInfoHelper.GetItemInfoValueAsync(itemName.Trim());

                            // Any exception from resolving or opening ends the attempt silently,
                            // leaving the raw string as Input.
                            var datasetInput = await Host.OpenRasterInputAsync(item.Value);
                            base.Input = datasetInput;
                        }
                        catch
                        { }
                    });
                }
                // The raw value is stored immediately; the deferred callbacks above overwrite it
                // with the opened dataset when they finish.
                base.Input = value;
            }
        }

        protected override async void OnBrowseInput(object o)
        {
            // A "featureclass" type ID switches the browser to feature classes; otherwise tables
            // and rasters are browsed.
            bool argIsFeatureClass = (ArgumentInfo.DataType.TypeID == "featureclass");
            IEnumerable<Item> browseItems = RFxEditorUtils.ShowTableBrowser(o, argIsFeatureClass, false);

            if (browseItems == null)
            { return; }

            object rasterInput = null;
                // Only the first selected item is opened, even if the browser returned several.
                rasterInput = await Host.OpenRasterInputAsync((browseItems.FirstOrDefault() as IItemInternal).ItemInfoValue);

            if (rasterInput == null)
            {
                return;
            }

            base.Input = rasterInput;
        }
    }

}
