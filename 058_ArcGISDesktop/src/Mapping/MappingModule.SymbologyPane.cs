/*
 * Opens the symbology dock pane for the layer selected in the table of contents or timeline, and
 * applies custom raster colorizers. Each entry point resolves a selected layer, gets the pane's
 * view model from RetrieveSymbologyDockPane, and looks up the content provider registered for that
 * layer. It then reuses or replaces that provider, tells it which page to show, and finally
 * activates the pane. All entry points except InitSymbologyDockPaneContentProvider and
 * SetRasterCustomColorizer catch every exception and write its message to Trace, so their tasks
 * finish normally even when nothing is shown. SetRasterCustomColorizer adjusts the rendering rule
 * or multidimensional slice before it sets the colorizer name and XML.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Metadata;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Mapping
{
  internal sealed partial class MappingModule : Module,
                                        IDesignViewItem,
                                        IInternalDesignView,
                                        ILinkChartSync,
                                        _ILabelingServiceCallback,
                                        _IAnalyst3DLayerServiceCallback,
                                        _IMapAuthoringServiceCallback,
                                        _IRendererServiceCallback,
                                        IInternalMappingItemInfo,
                                        IInternalMappingModule,
                                        IArcGISModuleMetadata,
                                        IDataSourcesContentProvider,
                                        IMappingSettingsInternal,
                                        IPreplannedMapAreasHelper,
                                        _IObject3DRenderingFilterServiceCallback,
                                        IOrientedImagerySync,
                                        IPointCloudLayerSync,
                                        ITimelineSync,
                                        IVoxelLayerSync
  {
    /// <summary>
    /// Reuses the provider already registered for the selected layer when it is a
    /// LayerSymbologyContentProvider, otherwise registers a new one, then opens its display filters
    /// page. A failure at any step jumps to the catch block, which skips activation of the pane.
    /// </summary>
    internal static async Task InternalShowDisplayFilters()
    {
      try
      {
        // get the selected TOC layer
        //
        var selectedLayer = MapTOC_MostRecentlySelectedRasterLayer;

        // get teh symbology dock pane VM
        //
        var symbologyDockPaneVM = RetrieveSymbologyDockPane();

        // get the symbology layer ViewModel
        //
        var cp = symbologyDockPaneVM.GetLayerContent(new LayerContentIdentifier(selectedLayer)) as LayerSymbologyContentProvider;
        // The existing provider is kept rather than replaced; only when the lookup finds none of
        // this type is a new one created and registered under the same identifier before the page
        // is requested.
        if (cp != null)
        {
          await cp.ShowSymbologyDisplayFilters();
        }
        else
        {
          cp = new LayerSymbologyContentProvider(selectedLayer);
          symbologyDockPaneVM.ShowLayerContent(new LayerContentIdentifier(selectedLayer), cp);
          await cp.ShowSymbologyDisplayFilters();
        }

        // activate the symbology pane
        //
        ActivateSymbologyDockPane(symbologyDockPaneVM, false);
      }
      catch (Exception ex)
      {
        //Log
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        // Only the message is traced; the exception is swallowed, so callers awaiting this task
        // never see the failure.
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
      }
    }

    /// <summary>
    /// Same lookup-or-create pattern as InternalShowDisplayFilters, but the provider is asked for
    /// its layer effects page.
    /// </summary>
    internal static async Task InternalShowSymbologyPaneForLayerEffects()
    {
      try
      {
        // get the selected TOC layer
        //
        var selectedLayer = MapTOC_MostRecentlySelectedRasterLayer;

        // get teh symbology dock pane VM
        //
        var symbologyDockPaneVM = RetrieveSymbologyDockPane();

        // get the symbology layer ViewModel
        //
        var cp = symbologyDockPaneVM.GetLayerContent(new LayerContentIdentifier(selectedLayer))
                 as LayerSymbologyContentProvider;
        // A provider of another type, or none at all, leads to a new LayerSymbologyContentProvider
        // registered for the layer.
        if (cp != null)
        {
          await cp.ShowLayerEffects();
        }
        else
        {
          cp = new LayerSymbologyContentProvider(selectedLayer);
          symbologyDockPaneVM.ShowLayerContent(new LayerContentIdentifier(selectedLayer), cp);
          await cp.ShowLayerEffects();
        }

        // activate the symbology pane
        //
        ActivateSymbologyDockPane(symbologyDockPaneVM, false);
      }
      catch (Exception ex)
      {
        //Log
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
      }
    }

    /// <summary>
    /// Unlike the filter and effects entry points, this discards any existing
    /// LayerSymbologyContentProvider for the layer and registers a new one whose renderer target is
    /// Bins, so the pane opens on the bin renderer.
    /// </summary>
    internal static async Task InternalShowBinsSymbologyPane()
    {
      try
      {
        // get the selected TOC layer
        //
        var selectedLayer = MapTOC_MostRecentlySelectedRasterLayer;
        if (selectedLayer == null)
          throw new Exception("MappingModule:InternalShowBinsSymbologyPane failed : selected TOC layer is null");

        // get teh symbology dock pane VM
        //
        var symbologyDockPaneVM = RetrieveSymbologyDockPane();

        // get the symbology layer ViewModel
        //
        var oldCP = symbologyDockPaneVM.GetLayerContent(new LayerContentIdentifier(selectedLayer));
        // The type check runs after the lookup but before Dispose, so a selection that is not a
        // BinningLayer throws and leaves the registered provider untouched.
        if (!(selectedLayer is BinningLayer))
        {
          throw new Exception("MappingModule:InternalShowBinsSymbologyPane failed : selected layer is not a binning layer");
        }

        if (oldCP is LayerSymbologyContentProvider oldCPasLSCP)
        {
          oldCPasLSCP.Dispose();
        }

        var cp = new LayerSymbologyContentProvider(selectedLayer);
        symbologyDockPaneVM.ShowLayerContent(new LayerContentIdentifier(selectedLayer), cp);
        var target = RendererTarget.Bins;
        // The target is assigned before ShowFeatureRenderer is awaited, so that call runs with
        // Bins selected.
        cp.SelectedRendererTarget = target;
        await cp.ShowFeatureRenderer();

        // activate the symbology pane
        //
        ActivateSymbologyDockPane(symbologyDockPaneVM, false);
      }
      catch (Exception ex)
      {
        //Log
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
      }
    }

    /// <summary>
    /// Mirrors the bins entry point with the Clusters renderer target, and adds a check on the
    /// layer's aggregation type.
    /// </summary>
    internal static async Task InternalShowClustersSymbologyPane()
    {
      try
      {
        // get the selected TOC layer
        //
        var selectedLayer = MapTOC_MostRecentlySelectedRasterLayer;
        if (selectedLayer == null)
          throw new Exception("MappingModule:InternalShowClustersSymbologyPane failed : selected TOC layer is null");

        // get teh symbology dock pane VM
        //
        var symbologyDockPaneVM = RetrieveSymbologyDockPane();

        // get the symbology layer ViewModel
        //
        var oldCP = symbologyDockPaneVM.GetLayerContent(new LayerContentIdentifier(selectedLayer));
        if (!(selectedLayer is FeatureLayer selectedFeatureLayer))
        {
          throw new Exception("MappingModule:InternalShowClustersSymbologyPane failed : selected layer is not a feature layer");
        }
        // Example: a FeatureLayer whose AggregationType is anything other than Clustering throws
        // here, so the pane is not opened and no provider is disposed.
        if (selectedFeatureLayer.AggregationType != FeatureLayerAggregationType.Clustering)
        {
          throw new Exception("MappingModule:InternalShowClustersSymbologyPane failed : selected layer does have clustering enabled");
        }

        if (oldCP is LayerSymbologyContentProvider oldCPasLSCP)
        {
          oldCPasLSCP.Dispose();
        }

        var cp = new LayerSymbologyContentProvider(selectedLayer);
        symbologyDockPaneVM.ShowLayerContent(new LayerContentIdentifier(selectedLayer), cp);
        var target = RendererTarget.Clusters;
        cp.SelectedRendererTarget = target;
        await cp.ShowFeatureRenderer();

        // activate the symbology pane
        //
        ActivateSymbologyDockPane(symbologyDockPaneVM, false);
      }
      catch (Exception ex)
      {
        //Log
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
      }
    }

    /// <summary>
    /// Resolves the layer from the raster-aware TOC selection first, then from the selected
    /// timeline swimlane, then from the selected timeline layer, and hands it to
    /// InitSymbologyDockPaneContentProvider.
    /// </summary>
    internal static async Task InternalShowSymbologyPane()
    {
      try
      {
        // get the selected TOC layer
        //
        Layer selectedLayer = null;
        if (MapTOC_MostRecentlySelectedRasterLayer != null)
          selectedLayer = MapTOC_MostRecentlySelectedRasterLayer;
        else
        {
          // The null-conditional call yields null when nothing is selected, and the != true test
          // treats null and false alike, so the search falls through to the timeline layer and
          // finally throws.
          if (ActiveTOC.MostRecentlySelectedTimelineSwimlane?.TryGetSourceMapMember<Layer>(out selectedLayer) != true)
          {
            if (ActiveTOC.MostRecentlySelectedTimelineLayer?.TryGetSourceMapMember<Layer>(out selectedLayer) != true)
              throw new Exception("MappingModule:ShowSymbologyPane failed : selected TOC layer is null");
          }
        }
        // Exceptions thrown by the dispatch below are caught here, because
        // InitSymbologyDockPaneContentProvider has no handler of its own.
        await InitSymbologyDockPaneContentProvider(selectedLayer);
      }
      catch (Exception ex)
      {
        //Log
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
      }
    }

    /// <summary>
    /// Picks the content provider and page by the layer's runtime type, testing the types in the
    /// order written. It has no catch block, so failures reach the caller.
    /// </summary>
    internal static async Task InitSymbologyDockPaneContentProvider(Layer selectedLayer)
    {
      // get the symbology dock pane VM
      //
      var symbologyDockPaneVM = RetrieveSymbologyDockPane();

      // get the layer content provider
      //
      var cp = symbologyDockPaneVM.GetLayerContent(ArcGIS.Desktop.Internal.Mapping.Symbology.SymbolizerUtils.CreateLayerContentIdentifier(selectedLayer));

      if (selectedLayer is FeatureLayer)
      {
        // check if the layer is from a feature layer template
        //
        var cimLayerTemplate = selectedLayer.LayerTemplate;
        // A feature layer created from a layer template takes one of three paths: the simple
        // layers pane, the normal renderer path, or an early return.
        if (cimLayerTemplate != null)
        {
          //is this a TreeLayer template
          if (cimLayerTemplate.LayerTemplateId.ToLower() == "esrirealistictreelayertemplate" ||
              cimLayerTemplate.LayerTemplateId.ToLower() == "esrithematictreelayertemplate" ||
              cimLayerTemplate.LayerTemplateId.ToLower() == "esrirealistictreelayeruniquevaluetemplate" ||
              cimLayerTemplate.LayerTemplateId.ToLower() == "esrithematictreelayeruniquevaluetemplate" ||
              cimLayerTemplate.LayerTemplateId.ToLower() == "esriiconslayertemplate" ||
              cimLayerTemplate.LayerTemplateId.ToLower() == "esrithematicshapeslayertemplate")
          {
            // get the renderer symbology content provider
            //
            var tcp = cp as SimpleLayersContentProvider;
            // Any existing SimpleLayersContentProvider is disposed and a new one registered, so
            // the pane always starts from the layer's current template state.
            if (tcp != null)
            {
              tcp.Dispose();
            }

            tcp = new SimpleLayersContentProvider(selectedLayer);
            symbologyDockPaneVM.ShowLayerContent(new LayerContentIdentifier(selectedLayer), tcp);
            ActivateSymbologyDockPane(symbologyDockPaneVM, false);
            // Returning here skips both the renderer setup below and the activation at the end of
            // the method; this branch activates the pane itself.
            return;
          }

          //is this a Parcel template
          string[] parcelLayerNames = {"esrihistoricparcels", "esrihistoricparcellines",
                          "esriparcels", "esriparcellines", "esriparcelpoints", "esriconnectionlines",
                          "esriadjustmentpoints", "esriadjustmentlines", "esriadjustmentvectors","suitabilityanalysissublayer","spacetimecubelayer"};
          string templateIDLower = cimLayerTemplate.LayerTemplateId.ToLower();
          // Example: "EsriParcelLines" lowercases to "esriparcellines", which is in the list, so
          // it continues; an id starting with "esriparcelpredefined" also continues; any other
          // template id returns without showing or activating the pane.
          if (!(parcelLayerNames.Contains(templateIDLower)) && !templateIDLower.StartsWith("esriparcelpredefined"))
            return;
        }

        // get the renderer symbology content provider
        // 
        var flcp = cp as LayerSymbologyContentProvider;
        if (flcp != null)
        {
          flcp.Dispose();
        }

        // Feature layers without a template, or with one of the listed templates, get a fresh
        // provider.
        flcp = new LayerSymbologyContentProvider(selectedLayer);
        symbologyDockPaneVM.ShowLayerContent(new LayerContentIdentifier(selectedLayer), flcp);

        // The renderer target is derived from the current TOC selection and set before
        // ShowFeatureRenderer runs.
        var target = ArcGIS.Desktop.Internal.Mapping.Symbology.SymbolizerUtils.GetRendererTargetBasedOnTOCSelection();
        flcp.SelectedRendererTarget = target;
        await flcp.ShowFeatureRenderer();
      }
      else if (selectedLayer is BasicRasterLayer)
      {
        // get the raster symbology content provider
        // 
        var rlcp = cp as LayerSymbologyContentProvider;
        if (rlcp != null)
        {
          rlcp.Dispose();
        }

        // Raster layers get a fresh provider that opens on the raster colorizer page.
        rlcp = new LayerSymbologyContentProvider(selectedLayer);
        symbologyDockPaneVM.ShowLayerContent(new LayerContentIdentifier(selectedLayer), rlcp);
        await rlcp.ShowRasterColorizer();
      }
      else if (selectedLayer is GroupLayer)
      {
        // get the group layer symbology content provider
        // 
        var glcp = cp as LayerSymbologyContentProvider;
        if (glcp != null)
        {
          glcp.Dispose();
        }

        // Group layers open on the group layer SLD page of a fresh provider.
        glcp = new LayerSymbologyContentProvider(selectedLayer);
        symbologyDockPaneVM.ShowLayerContent(new LayerContentIdentifier(selectedLayer), glcp);
        await glcp.ShowGroupLayerSLD();
      }
      else if (selectedLayer is WMSSubLayer)
      {
        // get the WMS Renderer  content provider
        // 
        var wcp = cp as LayerSymbologyContentProvider;
        if (wcp != null)
        {
          wcp.Dispose();
        }

        // WMS sublayers open on the WMS renderer page.
        wcp = new LayerSymbologyContentProvider(selectedLayer);
        symbologyDockPaneVM.ShowLayerContent(new LayerContentIdentifier(selectedLayer), wcp);
        await wcp.ShowWMSRenderer();
      }
      else if (selectedLayer is AnnotationLayer)
      {
        // get the renderer symbology content provider
        // 
        var alcp = cp as LayerSymbologyContentProvider;
        if (alcp != null)
        {
          alcp.Dispose();
        }

        // Annotation layers open on the annotation page.
        alcp = new LayerSymbologyContentProvider(selectedLayer);
        symbologyDockPaneVM.ShowLayerContent(new LayerContentIdentifier(selectedLayer), alcp);

        await alcp.ShowAnnotation();
      }
      else if (selectedLayer is GraphicsLayer)
      {
        // get the renderer symbology content provider
        // 
        var glcp = cp as LayerSymbologyContentProvider;
        if (glcp != null)
        {
          glcp.Dispose();
        }

        // Graphics layers open on the graphics layer symbolizer page.
        glcp = new LayerSymbologyContentProvider(selectedLayer);
        symbologyDockPaneVM.ShowLayerContent(new LayerContentIdentifier(selectedLayer), glcp);
        await glcp.ShowGraphicsLayerSymbolizer();
      }
      else if (selectedLayer is FeatureSceneLayer || selectedLayer is IntegratedMeshSceneLayer)
      {
        // assume that the below renderer is suitable for IntegratedMeshSceneLayer and FeatureSceneLayer
        // get the renderer symbology content provider
        // 
        var scsLcp = cp as LayerSymbologyContentProvider;
        if (scsLcp != null)
        {
          scsLcp.Dispose();
        }

        // Scene layers of both kinds follow the feature layer path: a fresh provider, a target
        // from the TOC selection, then the feature renderer.
        scsLcp = new LayerSymbologyContentProvider(selectedLayer);
        symbologyDockPaneVM.ShowLayerContent(new LayerContentIdentifier(selectedLayer), scsLcp);
        var target = ArcGIS.Desktop.Internal.Mapping.Symbology.SymbolizerUtils.GetRendererTargetBasedOnTOCSelection();
        scsLcp.SelectedRendererTarget = target;
        await scsLcp.ShowFeatureRenderer();
      }
      else if (selectedLayer is ENCLayer enc)
      {
        var encLcp = cp as LayerSymbologyContentProvider;
        if (encLcp != null)
        {
          encLcp.Dispose();
        }

        // ENC layers open on the ENC symbolizer page.
        encLcp = new LayerSymbologyContentProvider(selectedLayer);
        symbologyDockPaneVM.ShowLayerContent(new LayerContentIdentifier(selectedLayer), encLcp);
        await encLcp.ShowENCSymbolizer();
      }
      else if (selectedLayer is ServiceSubLayer ssl)
      {
        var sscp = cp as LayerSymbologyContentProvider;
        if (sscp != null)
        {
          sscp.Dispose();
        }

        // Service sublayers use the map image sublayer provider, registered under the identifier
        // from SymbolizerUtils.CreateLayerContentIdentifier, the same helper used for the lookup
        // above.
        sscp = new MapImageSubLayerSymbologyContentProvider(ssl);
        symbologyDockPaneVM.ShowLayerContent(ArcGIS.Desktop.Internal.Mapping.Symbology.SymbolizerUtils.CreateLayerContentIdentifier(selectedLayer), sscp);
        await sscp.ShowFeatureRenderer();
      }
      else
      {
        // For any other layer type, a provider is requested from the module; when it is non-null
        // it is initialized once if needed and then shown. When it is null, nothing is registered,
        // but the pane is still activated below.
        if (Current.GetDockPaneProvider(selectedLayer) is { } contentProvider)
        {
          if (!(contentProvider as IDockPaneContentsProvider).Initialized)
          {
            await (contentProvider as IDockPaneContentsProvider).Initialize();
          }
          symbologyDockPaneVM.ShowLayerContent(new LayerContentIdentifier(selectedLayer), contentProvider as IDockPaneContentsProvider);
        }
      }
      // Reached by every branch except the two early returns in the template block.
      ActivateSymbologyDockPane(symbologyDockPaneVM, false);
    }

    /// <summary>
    /// Only nudges an already created symbology pane by activating its visibility state; it never
    /// creates the pane.
    /// </summary>
    internal static void RefreshSymbologyPane()
    {
      try
      {
        // get the selected TOC layer
        //
        var selectedLayer = MapTOC_MostRecentlySelectedRasterLayer;

        // The negated pattern is also true for a null selection, so nothing is selected or a layer
        // that is neither raster nor feature returns quietly.
        if (selectedLayer is not (BasicRasterLayer or FeatureLayer))
        {
          return;
        }

        // If the pane was never created, the call does nothing, so a refresh never opens the pane
        // on its own.
        if (FrameworkApplication.DockPaneManager.IsDockPaneCreated("esri_mapping_symbologyDockPane"))
        {
          FrameworkApplication.State.Activate("esri_mapping_symbologyPaneVisibility");
        }
      }
      catch (Exception ex)
      {
        //Log
        Trace.WriteLine("--- Symbology dock pane refresh : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane refresh : end ---");
      }
    }

    /// <summary>
    /// Builds a new renderer of the given type for the selected layer, passing on the previous
    /// renderer target and view model id, an optional class name, and a flag to remove clustering.
    /// </summary>
    internal static async Task CreateFeatureContentInSymbologyDockPane(ArcGIS.Desktop.Internal.Mapping.FeatureRendererType type, RendererTarget oldRendererTarget, string oldRendererViewModelID, string repClassName = null, bool removeClustering = false)
    {
      try
      {
        // Uses the plain TOC selection, then the timeline swimlane, then the timeline layer; each
        // fallback yields null when its source is missing or TryGetSourceMapMember fails.
        var selectedLayer = ActiveTOC.MostRecentlySelectedLayer ?? (ActiveTOC.MostRecentlySelectedTimelineSwimlane?.TryGetSourceMapMember<Layer>(out var layer) == true ? layer : null) ?? (ActiveTOC.MostRecentlySelectedTimelineLayer?.TryGetSourceMapMember<Layer>(out var target) == true ? target : null);

        // A null layer also fails this pattern test, so an empty selection throws here and is
        // traced below.
        if (selectedLayer is not ArcGIS.Desktop.Internal.Mapping.IInternalFeatureRendererInfo)
        {
          throw new Exception("MappingModule:CreateFeatureContentInSymbologyDockpane failed : selected TOC layer does not implement IInternalFeatureRendererInfo");
        }

        // get the current renderer symbology content provider
        //
        ArcGIS.Desktop.Internal.Mapping.Symbology.LayerSymbologyContentProvider contentProvider;
        // A new provider is always created here; any provider already registered for the layer is
        // replaced without being disposed in this method.
        if (selectedLayer is ServiceSubLayer ssl)
        {
          contentProvider = new ArcGIS.Desktop.Internal.Mapping.Symbology.MapImageSubLayerSymbologyContentProvider(ssl);
        }
        else
        {
          contentProvider = new ArcGIS.Desktop.Internal.Mapping.Symbology.LayerSymbologyContentProvider(selectedLayer);
        }
        // get the symbology dock pane VM
        var symbologyDockPaneVM = RetrieveSymbologyDockPane();

        // The previous target is restored before the provider is shown and before
        // CreateFeatureRenderer runs, so the new renderer is built for the same target the user
        // had.
        contentProvider.SelectedRendererTarget = oldRendererTarget;
        // show the new content provider in the symbology dock pane
        //
        symbologyDockPaneVM.ShowLayerContent(ArcGIS.Desktop.Internal.Mapping.Symbology.SymbolizerUtils.CreateLayerContentIdentifier(selectedLayer), contentProvider);
        await contentProvider.CreateFeatureRenderer(type, repClassName, oldRendererViewModelID, removeClustering);

        // activate the symbology pane
        //
        ActivateSymbologyDockPane(symbologyDockPaneVM, false);
      }
      catch (Exception ex)
      {
        //Log
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
      }
    }

    /// <summary>
    /// Creates a colorizer of the given type for the selected raster layer in a new provider.
    /// </summary>
    internal static async Task CreateRasterContentInSymbologyDockPane(RasterColorizerType type)
    {
      try
      {
        // get the selected TOC layer
        //
        var selectedLayer = MapTOC_MostRecentlySelectedRasterLayer;
        if (selectedLayer == null)
          throw new Exception("MappingModule:CreateFeatureContentInSymbologyDockpane failed : selected TOC layer is null");

        if (!(selectedLayer is BasicRasterLayer))
        {
          throw new Exception("MappingModule:CreateFeatureContentInSymbologyDockpane failed : selected TOC layer is not raster layer");
        }

        // create a new symbology dock pane content provider
        //
        var contentProvider = new LayerSymbologyContentProvider(selectedLayer);
        // Here the colorizer is created before the provider is shown, the reverse of the feature
        // path above.
        await contentProvider.CreateRasterColorizer(type);

        // show the symbology dock pane
        //
        var symbologyDockPaneVM = RetrieveSymbologyDockPane();
        symbologyDockPaneVM.ShowLayerContent(new LayerContentIdentifier(selectedLayer), contentProvider);

        // activate the symbology pane
        //
        ActivateSymbologyDockPane(symbologyDockPaneVM, false);
      }
      catch (Exception ex)
      {
        //Log
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
      }
    }

    /// <summary>
    /// Applies a named custom colorizer to a raster layer in three steps: adjust the rendering
    /// rule, apply either a multidimensional variable or a raster function, then set the colorizer
    /// name and XML.
    /// </summary>
    internal static async Task SetRasterCustomColorizer(IInternalBasicRasterLayer rasterLayer, string variableName, string rftName, string colorizerName, string colorizerXml)
    {
      // With no raster function name, any active rendering rule other than the one named
      // RasterLayerRes.None is replaced by that None function, if the layer lists one.
      if (string.IsNullOrEmpty(rftName))
      {
        var renderingRule = await rasterLayer.GetRenderingRuleAsync();
        if (renderingRule != null)
        {
          if (renderingRule?.Name != RasterLayerRes.None)
          {
            CIMRenderingRule noneRenderingRule = null;
            if (rasterLayer is IInternalRasterLayer internalRasterLayer)
            {
              var rftInfos = await internalRasterLayer.QueryRasterFunctionInfosAsync();
              if (!string.IsNullOrWhiteSpace(rftInfos))
              {
                // The function list arrives as JSON and is read case-insensitively into
                // RasterFunctionInfo records; the first record named RasterLayerRes.None wins.
                var lstInfos = JsonSerializer.Deserialize<RasterFunctionInfo[]>(rftInfos, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
                foreach (var info in lstInfos)
                {
                  if (info.Name == RasterLayerRes.None)
                  {
                    noneRenderingRule = info.ToRenderingRule(null);
                    break;
                  }
                }
              }

              // If no None function exists, the current rendering rule is left in place.
              if (noneRenderingRule != null)
              {
                await rasterLayer.SetRenderingRuleAsync(noneRenderingRule);
              }
            }
          }
        }
      }

      // A variable name takes precedence: when it is set, the raster function branch is skipped
      // even if rftName is also given. Example: variableName "Temp" with rftName "" first resets
      // the rule to None, then switches the slice to "Temp".
      if (!string.IsNullOrEmpty(variableName))
      {
        // Multidimension Raster Layer
        //
        var mdDefinition = rasterLayer.GetActiveSliceAsync().Result;
        if (mdDefinition != null)
        {
          mdDefinition.VariableName = variableName;
        }

        // The updated slice is pushed to the layer, and the raster module's slice UI is then
        // synced to the same definition.
        await rasterLayer.UpdateMultidimensionalDisplayAsync(mdDefinition, true, true, false);
        var dataSourcesRasterModule = ArcGIS.Desktop.Internal.Mapping.Utilities.FindDataSourcesRasterModule();
        dataSourcesRasterModule.UpdateCurrentDisplaySliceUI(mdDefinition);
      }
      else if (!string.IsNullOrEmpty(rftName))
      {
        // Image service layers read their function list from the service info; other raster layers
        // use their function templates.
        if (rasterLayer is IInternalImageServiceLayer imageServiceLayer)
        {
          var properties = await imageServiceLayer.GetImageServiceInfoAsync();
          // The service info entry is treated as an enumerable of RasterFunctionInfo objects,
          // matched by exact, case-sensitive name.
          if (properties.ContainsKey("RASTERFUNCTION_INFOS"))
          {
            var rasterFunctionInfos = properties.GetValue("RASTERFUNCTION_INFOS") as System.Collections.IEnumerable;
            foreach (var info in rasterFunctionInfos)
            {
              var rfInfo = info as RasterFunctionInfo;
              if (rfInfo.Name == rftName)
              {
                var rfRenderingRule = rfInfo.ToRenderingRule(null);
                var renderingRule = await rasterLayer.GetRenderingRuleAsync();
                if (renderingRule != null)
                {
                  // When the active rule already has the requested name, the loop moves on and the
                  // rule is not set again.
                  if (renderingRule?.Name == rfRenderingRule.Name)
                  {
                    continue;
                  }
                }

                await rasterLayer.SetRenderingRuleAsync(rfRenderingRule);
              }
            }
          }
        }
        else if (rasterLayer is IInternalRasterLayer internalRasterLayer && internalRasterLayer.HasFunctionTemplates)
        {
          // Same by-name matching as above, but the JSON function list is used for layers with
          // function templates.
          var rftInfos = internalRasterLayer.QueryRasterFunctionInfosAsync().Result;
          if (!string.IsNullOrWhiteSpace(rftInfos))
          {
            var lstInfos = JsonSerializer.Deserialize<RasterFunctionInfo[]>(rftInfos, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
            foreach (var info in lstInfos)
            {
              if (info.Name == rftName)
              {
                var rfRenderingRule = info.ToRenderingRule(null);
                var renderingRule = await rasterLayer.GetRenderingRuleAsync();
                if (renderingRule != null)
                {
                  if (renderingRule?.Name == rfRenderingRule.Name)
                  {
                    continue;
                  }
                }

                await rasterLayer.SetRenderingRuleAsync(rfRenderingRule);
              }
            }
          }
        }
      }

      // The name is set both on the property and through the async setter before the colorizer is
      // applied.
      rasterLayer.CustomSymbologyName = colorizerName;
      await rasterLayer.SetCustomSymbologyNameAsync(colorizerName);
      // The XML is deserialized into a CIMRasterColorizer and assigned; SetColorizerAsync then
      // applies it to the layer.
      rasterLayer.Colorizer = XmlUtil.DeserializeXMLEx<CIMRasterColorizer>(colorizerXml, false);
      await rasterLayer.SetColorizerAsync();
    }
  }
}
