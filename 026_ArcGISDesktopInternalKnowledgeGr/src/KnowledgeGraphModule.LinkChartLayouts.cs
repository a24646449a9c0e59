/*
 * Builds the catalog of link chart layouts, keeps knowledge graph layer sublayers in sync with
 * their link charts, and resizes link chart symbols and labels. LoadLinkChartLayouts fills
 * LinkChartLayouts, keyed by each layout's Name, and sets ActiveLinkChartLayout to the plain
 * force-directed entry. Link chart work passes a struct from ToLinkChartStruct to
 * KnowledgeLinkChartService, then calls UpdateLinkChartKGLSublayers so KnowledgeGraphService can
 * refresh the layer's sublayers for the project and map. Creating a chart from an existing one and
 * appending one chart into another both build a new map through the service before registering or
 * merging the result. The symbol helpers scale renderer symbols by a factor, while label sizes are
 * changed by adding an offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Search;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Diagnostics;
using ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Mapping.Controls;
using ArcGIS.Desktop.Framework.Controls;
using System.Windows.Threading;
using System.Windows.Media.Effects;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
    {
  public sealed partial class KnowledgeGraphModule : Module, IInternalKnowledgeGraphModule, IKnowledgeGraphSync, IKnowledgeLinkChartServiceSync
    {
    #region IInternalKnowledgeGraphModule
    /// <summary>
    /// Replaces any earlier LinkChartLayouts with a new dictionary and fills it in a fixed order,
    /// one entry per algorithm. Dictionary.Add throws on a repeated key, so every layout Name must
    /// stay unique. The method ends by looking up "ForceDirectedRegular" with the indexer, so
    /// renaming or removing that entry makes the load throw. Icons come from application resources
    /// through "as", so an entry whose resource is missing or is not an ImageSource gets a null
    /// icon instead of an error.
    /// </summary>
    private void LoadLinkChartLayouts()
      {
      LinkChartLayouts = new Dictionary<string, LinkChartLayout>();

      // grid
      LinkChartLayout layout = new LinkChartLayout(
        "GridLayout",
        LinkChartRes.GridLayoutTitle,
        LinkChartRes.GridLayoutTooltip,
        LinkChartRes.SimpleLayoutGroup,
        Application.Current.Resources["GridRandomLinkChartLayout32"] as ImageSource,
        KnowledgeLinkChartLayoutAlgorithm.Basic_Grid);
      // Parameters map a display name to a value; the grid layout carries only this code, passed
      // on as it stands.
      layout.Parameters.Add("Layout Type", 3);
      LinkChartLayouts.Add(layout.Name, layout);

      // Organic
      // force directed : no enhancements
      layout = new LinkChartLayout(
        "ForceDirectedRegular",
        LinkChartRes.ForceDirected1Title,
        LinkChartRes.ForceDirected1Tooltip,
        LinkChartRes.OrganicLayoutGroup,
        Application.Current.Resources["ForceDirectedLinkChartLayout32"] as ImageSource,
        KnowledgeLinkChartLayoutAlgorithm.Organic_Standard);
      // The three organic force-directed variants share one group and differ only in this
      // "Enhancements" value: 1 here, 2 for leaf circle and 3 for fusiform.
      layout.Parameters.Add("Enhancements", 1);
      LinkChartLayouts.Add(layout.Name, layout);

      // leaf circle
      layout = new LinkChartLayout(
        "ForceDirectedLeafCircle",
        LinkChartRes.ForceDirected2Title,
        LinkChartRes.ForceDirected2Tooltip,
        LinkChartRes.OrganicLayoutGroup,
        Application.Current.Resources["LeafCircleLinkChartLayout32"] as ImageSource,
        KnowledgeLinkChartLayoutAlgorithm.Organic_LeafCircle);
      layout.Parameters.Add("Enhancements", 2);
      LinkChartLayouts.Add(layout.Name, layout);

      // fusiform
      layout = new LinkChartLayout(
        "ForceDirectedFusiform",
        LinkChartRes.ForceDirected3Title,
        LinkChartRes.ForceDirected3Tooltip,
        LinkChartRes.OrganicLayoutGroup,
        Application.Current.Resources["FusiformLinkChartLayout32"] as ImageSource,
        KnowledgeLinkChartLayoutAlgorithm.Organic_Fusiform);
      layout.Parameters.Add("Enhancements", 3);
      LinkChartLayouts.Add(layout.Name, layout);

      // community
      layout = new LinkChartLayout(
        "Community",
        LinkChartRes.CommunityLayoutTitle,
        LinkChartRes.CommunityLayoutTooltip,
        LinkChartRes.OrganicLayoutGroup,
        Application.Current.Resources["CommunityLinkChartLayout32"] as ImageSource,
        KnowledgeLinkChartLayoutAlgorithm.Organic_Community);
      // The community layout adds no parameters, so its Parameters collection stays empty; the
      // geographic and chronological entries work the same way.
      LinkChartLayouts.Add(layout.Name, layout);

      // geographic
      layout = new LinkChartLayout(
        "GeographicForceDirected",
        LinkChartRes.GeographicLayoutTitle,
        LinkChartRes.GeographicLayoutTooltip,
        LinkChartRes.OrganicLayoutGroup,
        Application.Current.Resources["GeographicLinkChartLayout32"] as ImageSource,
        KnowledgeLinkChartLayoutAlgorithm.Geographic_Organic_Standard);
      LinkChartLayouts.Add(layout.Name, layout);

      // tree
      // left to right
      layout = new LinkChartLayout(
        "SmartTreeLR",
        LinkChartRes.TreeLeftRightTitle,
        LinkChartRes.TreeLeftRightTooltip,
        LinkChartRes.TreeLayoutGroup,
        Application.Current.Resources["LeftToRightLinkChartLayout32"] as ImageSource,
        KnowledgeLinkChartLayoutAlgorithm.Tree_LeftToRight);
      // The four smart-tree layouts use identical spacing and breakpoint values and differ only in
      // "Tree Direction": 2 for left-to-right, 0 for right-to-left, 1 for top-to-bottom and 3 for
      // bottom-to-top. Spacing values are added as doubles (2.0, not 2), so their boxed type
      // differs from the integer codes.
      layout.Parameters.Add("Tree Direction", 2);
      layout.Parameters.Add("Link Type", 0);
      layout.Parameters.Add("Along Spacing", 2.0);
      layout.Parameters.Add("Perpendicular Spacing", 2.0);
      layout.Parameters.Add("Subtree Spacing", 2.0);
      layout.Parameters.Add("Graph Spacing", 4.0);
      layout.Parameters.Add("Breakpoint Position", 0.3);
      LinkChartLayouts.Add(layout.Name, layout);
      // right to left
      layout = new LinkChartLayout(
        "SmartTreeRL",
        LinkChartRes.TreeRightLeftTitle,
        LinkChartRes.TreeRightLeftTooltip,
        LinkChartRes.TreeLayoutGroup,
        Application.Current.Resources["RightToLeftLinkChartLayout32"] as ImageSource,
        KnowledgeLinkChartLayoutAlgorithm.Tree_RightToLeft);
      layout.Parameters.Add("Tree Direction", 0);
      layout.Parameters.Add("Link Type", 0);
      layout.Parameters.Add("Along Spacing", 2.0);
      layout.Parameters.Add("Perpendicular Spacing", 2.0);
      layout.Parameters.Add("Subtree Spacing", 2.0);
      layout.Parameters.Add("Graph Spacing", 4.0);
      layout.Parameters.Add("Breakpoint Position", 0.3);
      LinkChartLayouts.Add(layout.Name, layout);
      // top to bottom
      layout = new LinkChartLayout(
        "SmartTreeTB",
        LinkChartRes.TreeTopBottomTitle,
        LinkChartRes.TreeTopBottomTooltip,
        LinkChartRes.TreeLayoutGroup,
        Application.Current.Resources["TopToBottomLinkChartLayout32"] as ImageSource,
        KnowledgeLinkChartLayoutAlgorithm.Tree_TopToBottom);
      layout.Parameters.Add("Tree Direction", 1);
      layout.Parameters.Add("Link Type", 0);
      layout.Parameters.Add("Along Spacing", 2.0);
      layout.Parameters.Add("Perpendicular Spacing", 2.0);
      layout.Parameters.Add("Subtree Spacing", 2.0);
      layout.Parameters.Add("Graph Spacing", 4.0);
      layout.Parameters.Add("Breakpoint Position", 0.3);
      LinkChartLayouts.Add(layout.Name, layout);
      // bottom to top
      layout = new LinkChartLayout(
        "SmartTreeBT",
        LinkChartRes.TreeBottomTopTitle,
        LinkChartRes.TreeBottomTopTooltip,
        LinkChartRes.TreeLayoutGroup,
        Application.Current.Resources["BottomToTopLinkChartLayout32"] as ImageSource,
        KnowledgeLinkChartLayoutAlgorithm.Tree_BottomToTop);
      layout.Parameters.Add("Tree Direction", 3);
      layout.Parameters.Add("Link Type", 0);
      layout.Parameters.Add("Along Spacing", 2.0);
      layout.Parameters.Add("Perpendicular Spacing", 2.0);
      layout.Parameters.Add("Subtree Spacing", 2.0);
      layout.Parameters.Add("Graph Spacing", 4.0);
      layout.Parameters.Add("Breakpoint Position", 0.3);
      LinkChartLayouts.Add(layout.Name, layout);

      // radial
      // root centric
      layout = new LinkChartLayout(
        "RadialTreeRC",
        LinkChartRes.RadialRootCentricTitle,
        LinkChartRes.RadialRootCentricTooltip,
        LinkChartRes.RadialLayoutGroup,
        Application.Current.Resources["RadialTreeLinkChartLayout32"] as ImageSource,
        KnowledgeLinkChartLayoutAlgorithm.RadialTree_RootCentric);
      // The two radial layouts differ only in "Radial Type": 0 for root centric and 1 for node
      // centric. Both share radius factor 0.8 and initial radius 2.0.
      layout.Parameters.Add("Radial Type", 0);
      layout.Parameters.Add("Link Type", 0);
      layout.Parameters.Add("Radius Factor", 0.8);
      layout.Parameters.Add("Initial Radius", 2.0);
      layout.Parameters.Add("Graph Spacing", 4.0);
      layout.Parameters.Add("Breakpoint Position", 0.3);
      LinkChartLayouts.Add(layout.Name, layout);
      // node centric
      layout = new LinkChartLayout(
        "RadialTreeNC",
        LinkChartRes.RadialNodeCentricTitle,
        LinkChartRes.RadialRootNodeCentricTooltip,
        LinkChartRes.RadialLayoutGroup,
        Application.Current.Resources["NodeCentricLinkChartLayout32"] as ImageSource,
        KnowledgeLinkChartLayoutAlgorithm.RadialTree_NodeCentric);
      layout.Parameters.Add("Radial Type", 1);
      layout.Parameters.Add("Link Type", 0);
      layout.Parameters.Add("Radius Factor", 0.8);
      layout.Parameters.Add("Initial Radius", 2.0);
      layout.Parameters.Add("Graph Spacing", 4.0);
      layout.Parameters.Add("Breakpoint Position", 0.3);
      LinkChartLayouts.Add(layout.Name, layout);

      // hierarchical
      // top to bottom
      layout = new LinkChartLayout(
        "HierarchicalTB",
        LinkChartRes.HierarchicTopBottomTitle,
        LinkChartRes.HierarchicTopBottomTooltip,
        LinkChartRes.HierarchicLayoutGroup,
        Application.Current.Resources["TopToBottomHierarchyLinkChartLayout32"] as ImageSource,
        KnowledgeLinkChartLayoutAlgorithm.Hierarchical_TopToBottom);
      // Hierarchical layouts reuse the smart-tree direction codes (1 top-to-bottom, 3
      // bottom-to-top) but omit "Subtree Spacing" and "Breakpoint Position".
      layout.Parameters.Add("Tree Direction", 1);
      layout.Parameters.Add("Link Type", 0);
      layout.Parameters.Add("Along Spacing", 2.0);
      layout.Parameters.Add("Perpendicular Spacing", 2.0);
      layout.Parameters.Add("Graph Spacing", 4.0);
      LinkChartLayouts.Add(layout.Name, layout);

      // bottom to top
      layout = new LinkChartLayout(
        "HierarchicalBT",
        LinkChartRes.HierarchicBottomTopTitle,
        LinkChartRes.HierarchicBottomTopTooltip,
        LinkChartRes.HierarchicLayoutGroup,
        Application.Current.Resources["BottomToTopHierarchyLinkChartLayout32"] as ImageSource,
        KnowledgeLinkChartLayoutAlgorithm.Hierarchical_BottomToTop);
      layout.Parameters.Add("Tree Direction", 3);
      layout.Parameters.Add("Link Type", 0);
      layout.Parameters.Add("Along Spacing", 2.0);
      layout.Parameters.Add("Perpendicular Spacing", 2.0);
      layout.Parameters.Add("Graph Spacing", 4.0);
      LinkChartLayouts.Add(layout.Name, layout);

      // chronological
      layout = new LinkChartLayout(
        "ChronologicalMultiTimeline",
        LinkChartRes.MultiTimelineTitle,
        LinkChartRes.MultiTimelineChronologicalLayoutTooltip,
        LinkChartRes.ChronologicalLayoutGroup,
        Application.Current.Resources["MultiTimeline32"] as ImageSource,
        KnowledgeLinkChartLayoutAlgorithm.Chronological_MultiTimeline);
      // Both chronological layouts are registered without parameters, in the same group, and
      // differ only in algorithm and icon.
      LinkChartLayouts.Add(layout.Name, layout);
      layout = new LinkChartLayout(
        "ChronologicalMonoTimeline",
        LinkChartRes.TimelineTitle,
        LinkChartRes.TimelineChronologicalLayoutTooltip,
        LinkChartRes.ChronologicalLayoutGroup,
        Application.Current.Resources["SingleTimeline32"] as ImageSource,
        KnowledgeLinkChartLayoutAlgorithm.Chronological_MonoTimeline);
      LinkChartLayouts.Add(layout.Name, layout);

      // set default active layout; needed by the pane
      ActiveLinkChartLayout = LinkChartLayouts["ForceDirectedRegular"];
      }

    /// <summary>
    /// Static helper that checks its inputs, prunes sublayers the link chart no longer needs, then
    /// asks KnowledgeGraphService to rebuild the sublayers for the current project ID and the
    /// layer's map URI. Every failure is rethrown as one generic exception, so the specific cause
    /// appears only in the trace output.
    /// </summary>
    internal static void UpdateLinkChartKGLSublayers(ArcGIS.Desktop.Internal.Mapping.KnowledgeGraphLayer kgl)
      {
      // Wraps each failure message between begin and end markers so it can be found among other
      // trace output.
      void logOnFailure(string message)
        {
        Trace.WriteLine("-- - UpdateLinkChartKGLSublayers : begin ---");
        Trace.WriteLine(message);
        Trace.WriteLine("--- UpdateLinkChartKGLSublayers : end ---");
        }
      // The thread check runs before any layer or map property is read.
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      if (null == kgl)
        {
        logOnFailure("KGL must not be null");
        throw new Exception("Update knowledge graph layer failed");
        }
      var map = kgl.Map;
      if (null == map)
        {
        logOnFailure("Map must not be null");
        throw new Exception("Update knowledge graph layer failed");
        }
      // When the layer has no link chart, the pruning step is skipped but the service update below
      // still runs.
      var linkChart = GetLinkChart(kgl);
      if (null != linkChart)
        {
        try
          {
          // try clean useless sublayers
          var hlqImpl = KnowledgeLinkChartService;
          // The struct is passed by ref, but nothing here writes linkChartRef back to linkChart.
          // The two out flags are discarded.
          var linkChartRef = linkChart.ToLinkChartStruct();
          bool updateKGLneeded, updateMaprenderneeded;
          hlqImpl.TryRemoveObsoleteSublayers(ref linkChartRef, out updateKGLneeded, out updateMaprenderneeded);
          }
        catch (System.Exception excep)
          {
          logOnFailure(excep.Message);
          throw new Exception("Update knowledge graph layer failed");
          }
        }
      try
        {
        // Runs whether or not pruning happened; a failure here is logged and rethrown the same way
        // as pruning failures.
        KnowledgeGraphService.UpdateLinkChartKGLSublayers(Project.Current.ID, map.URI);
        }
      catch (System.Exception excep)
        {
        logOnFailure(excep.Message);
        throw new Exception("Update knowledge graph layer failed");
        }
      }

    /// <summary>
    /// Returns the service's pair of flags (layer update needed, map render needed). It returns
    /// (false, false) when there is nothing to update, and also after any exception has been passed
    /// to HandleCommandError.
    /// </summary>
    private async Task<(bool, bool)> UpdateLinkChartAsync(
      LinkChart linkChart,
      CancelableProgressor cancelableProgressor)
      {
      // A null link chart, or one whose UpdateNeeded is false, returns immediately without queuing
      // work.
      if (!(linkChart?.UpdateNeeded ?? false)) return (false, false);
      try
        {
        return await QueuedTask.Run(
          () =>
          {
            // The flag is cleared before the service call, so if Update throws, UpdateNeeded stays
            // false.
            linkChart.UpdateNeeded = false;
            var hlqImpl = KnowledgeLinkChartService;
            bool updateKGLneeded, updateMaprenderneeded;
            var linkChartRef = linkChart.ToLinkChartStruct();
            hlqImpl.Update(ref linkChartRef, out updateKGLneeded, out updateMaprenderneeded);
            // Cancellation is checked only after Update has finished. The resulting exception
            // reaches the catch below, and the caller gets (false, false) even though the update
            // ran.
            cancelableProgressor?.ThrowOperationCanceledExceptionIfCanceled();
            return (updateKGLneeded, updateMaprenderneeded);
          },
          cancelableProgressor);
        }
      catch (Exception exc)
        {
        HandleCommandError(exc, "Update LinkChart", "UpdateLinkChartAsync");
        }
      return (false, false);
      }

    // append from selection
    private void AppendToLinkChartAsync(
      NamedObjectSelection selection,
      ArcGIS.Desktop.Internal.Mapping.KnowledgeGraphLayer knowledgeGraphLayer,
      LinkChart linkChart,
      CancelableProgressor cancelableProgressor)
      {
      // Runs synchronously and returns nothing. A null chart makes "!linkChart?.IsValid()" null,
      // and "?? true" turns that into a throw, just as for an invalid chart.
      if (!linkChart?.IsValid() ?? true) throw new Exception("Link Chart is invalid.");
      var hlq1 = knowledgeGraphLayer?.GetDataConnection() as CIMKnowledgeGraphDataConnection;
      var uri1 = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(hlq1);
      // Both the layer's data connection and the selection's data connection must resolve to the
      // chart's ServiceURI; otherwise the method returns quietly without appending anything.
      if (uri1 != linkChart.ServiceURI) return;
      var uri2 = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(selection.DataConnection);
      if (uri2 != linkChart.ServiceURI) return;
      // Turns the per-type selection into a flag, entity type names and object IDs, which are what
      // AppendToLinkChartImpl takes.
      ConvertSelectionToLinkChartSelection(selection.SelectionByType, out bool isEntitySelection, out List<string> entityNames, out List<long> ids);
      AppendToLinkChartImpl(knowledgeGraphLayer, linkChart, isEntitySelection, entityNames, ids, cancelableProgressor);
      }

    // for adding Link Chart from Existing (existing link chart)
    private async Task<(LinkChart, Map, ArcGIS.Desktop.Internal.Mapping.KnowledgeGraphLayer)> AddLinkChartFromExisting(LinkChartRef sourceLC)
      {
      // The service creates a new map from the source chart and reports its URI. The map is looked
      // up among loaded maps first, then loaded asynchronously only if the URI is not blank. A
      // missing map or knowledge graph layer ends in an exception.
      var hlq = KnowledgeLinkChartService;
      string map_uri;
      hlq.CreateLinkChartMapFromExisting(sourceLC, out map_uri);
      var map = MappingInternal.FindMap(map_uri);
      if (null == map && !String.IsNullOrWhiteSpace(map_uri)) map = await MappingInternal.GetMapAsync(map_uri);
      if (null == map) throw new Exception("null map");
      // Takes the first knowledge graph layer in the new map, whereas AppendFromLinkChartAsync
      // uses SingleOrDefault and fails when there is more than one.
      var kgl = map.Layers.FirstOrDefault(ly => ly is ArcGIS.Desktop.Internal.Mapping.KnowledgeGraphLayer);
      if (null == kgl) throw new Exception("null kgl");
      var lc = MakeLinkChartObjectFromExisting(sourceLC, map.URI, map.Name, kgl.URI);
      // Marking the chart as needing an update makes the next UpdateLinkChartAsync call run the
      // service Update instead of returning (false, false).
      lc.UpdateNeeded = true;
      AddLinkChart(kgl, lc, true);
      // This cast cannot yield null here, because kgl was selected by that exact type and null was
      // already rejected.
      ArcGIS.Desktop.Internal.Mapping.KnowledgeGraphLayer kgLayer = kgl as ArcGIS.Desktop.Internal.Mapping.KnowledgeGraphLayer;
      UpdateLinkChartKGLSublayers(kgLayer);
      return (lc, map, kgLayer);
      }

    // from link chart
    private async Task<ArcGIS.Desktop.Internal.Mapping.KnowledgeGraphLayer> AppendFromLinkChartAsync(
      ArcGIS.Desktop.Internal.Mapping.KnowledgeGraphLayer fromKGLayer,
      ArcGIS.Desktop.Internal.Mapping.KnowledgeGraphLayer toKGLayer,
      CancelableProgressor cancelableProgressor)
      {
      // Copies the source chart into a new map, removes the source chart from its layer, and
      // merges the new map into the target layer. On success the new map's layer takes the
      // target's URI, data connection and overrides, and both layers get their sublayers
      // refreshed. The new layer is returned, or null on any failure.
      try
        {
        var fromLC = GetLinkChart(fromKGLayer);
        if (!fromLC?.IsValid() ?? true) throw new Exception("'from' Link Chart is null or invalid");

        Map newLinkChartMap = null;
        // Starts as the target layer but is reassigned inside the queued work; the return value
        // depends only on success, so a failure returns null whatever kgLayer holds.
        var kgLayer = toKGLayer;
        bool success = false;

        await QueuedTask.Run(
          async () =>
          {
            var hlqImpl = KnowledgeLinkChartService;
            var linkChartRef = fromLC.ToLinkChartStruct();
            string map_uri;
            hlqImpl.CreateLinkChartMapFromExisting(linkChartRef, out map_uri);

            newLinkChartMap = MappingInternal.FindMap(map_uri);
            if (null == newLinkChartMap && !string.IsNullOrWhiteSpace(map_uri)) newLinkChartMap = await MappingInternal.GetMapAsync(map_uri);
            // If no map can be found or loaded, success stays false and the method returns null.
            if (null == newLinkChartMap) return;
            // SingleOrDefault throws when the new map holds more than one knowledge graph layer;
            // the catch below reports it, and null is returned.
            kgLayer = newLinkChartMap.Layers.SingleOrDefault(ly => ly is ArcGIS.Desktop.Internal.Mapping.KnowledgeGraphLayer)
              as ArcGIS.Desktop.Internal.Mapping.KnowledgeGraphLayer;
            if (null == kgLayer)
              {
              success = false;
              return;
              }

            // if we do not remove the 'from' link chart at that point, if the toKGLayer is the same as this one, we could 'loop'
            // as adding the dropped link chart will trigger this method
            RemoveLinkChart(fromKGLayer, fromLC);
            // When the merge reports false, the method returns null. By then the source chart has
            // already been removed and is not re-added here.
            if (hlqImpl.MergeLinkCharts(newLinkChartMap.URI, toKGLayer.URI))
              {
              kgLayer.URI = toKGLayer.URI;
              kgLayer.SetDataConnection(toKGLayer.GetDataConnection());
              kgLayer.URI = toKGLayer.URI;
              kgLayer.SetOverrides(toKGLayer.GetOverrides());
              // After taking the target's overrides, label overrides are reset and the schema is
              // cleared on the new layer.
              kgLayer.ResetLabelOverrides();
              kgLayer.SetSchema(null);
              }
            else
              {
              success = false;
              return;
              }

            // Both the target layer and the new map's layer are refreshed, each checked for a link
            // chart and pruned separately.
            UpdateLinkChartKGLSublayers(toKGLayer);
            UpdateLinkChartKGLSublayers(kgLayer);

            success = true;
            }, cancelableProgressor);

        return success ? kgLayer : null;
        }
      catch (Exception exc)
        {
        HandleCommandError(exc, LinkChartRes.AppendToLinkChartTitle, "AppendFromLinkChartAsync");
        }
      return null;
      }

    // change link chart symbol via project items
    private Task ChangeLinkChartSymbolAsync(
      SymbolActionOnLinkChart action)
      {
      // Queues ChangeLinkChartSymbol on the worker thread with no progressor, so the work cannot
      // be cancelled from here.
      return QueuedTask.Run(
        () =>
        {
          ChangeLinkChartSymbol(action);
        });
      }

    // update symbol
    private void UpdateSymbolSize(CIMSymbol symbol, double sizeFactor)
      {
      // Multiplies the symbol's overall size, for example 8 × 1.5 gives 12. A null symbol is
      // ignored.
      if(null != symbol)
        {
        symbol.SetSize(symbol.GetSize() * sizeFactor);
        }
      }

    // update multi-layer symbol
    private void UpdateMultiSymbolLayerSize(CIMSymbol symbol, double sizeFactor)
      {
      // For a multi-layer symbol, each stroke width and marker size is scaled on its own, and
      // fills and other layer types keep their size. For example, a width-1 stroke and a size-10
      // marker with factor 2 become 2 and 20. Any other symbol, including null, falls back to
      // UpdateSymbolSize.
      if (symbol is CIMMultiLayerSymbol multiLayerSymbol)
        {
        foreach(var symbolLayer in multiLayerSymbol.SymbolLayers)
          {
          if (symbolLayer is CIMStroke cimStroke)
            {
            cimStroke.Width *= sizeFactor;
            }
          if (symbolLayer is CIMMarker cimMarker)
            {
            cimMarker.Size *= sizeFactor;
            }
          }
        }
      else UpdateSymbolSize(symbol, sizeFactor);
      }

    // change symbol size
    private void ChangeLinkChartSymbolSize(
      ArcGIS.Desktop.Mapping.FeatureLayer featureLayer,
      double factor)
      {
      // Only simple, unique value and class breaks renderers have their symbols scaled; any other
      // renderer is written back unchanged. A null symbol reference passes through harmlessly,
      // because UpdateSymbolSize ignores null.
      var renderer = featureLayer.GetRenderer();

      if (renderer is CIMSimpleRenderer srenderer3)
        {
        UpdateMultiSymbolLayerSize(srenderer3.Symbol?.Symbol, factor);
        }
      if (renderer is CIMUniqueValueRenderer urenderer3)
        {
        foreach (var group in urenderer3.Groups)
          {
          foreach (var klass in group.Classes)
            {
            UpdateMultiSymbolLayerSize(klass.Symbol?.Symbol, factor);
            }
          }
        }
      if (renderer is CIMClassBreaksRendererBase brenderer3)
        {
        foreach (var brenderer in brenderer3.Breaks)
          {
          UpdateMultiSymbolLayerSize(brenderer.Symbol?.Symbol, factor);
          }
        }
      // Changes to the renderer take effect only once it is set back on the layer.
      featureLayer.SetRenderer(renderer);
      }

    // change label size
    private void ChangeLinkCharLabelSize(
      ArcGIS.Desktop.Mapping.FeatureLayer featureLayer,
      double factor)
      {
      // Nothing changes when the layer's labels are hidden, and hidden label classes are skipped.
      // Unlike symbols, the factor is added to the text size rather than multiplied, so 10 with
      // factor 2 becomes 12.
      if (!featureLayer.IsLabelVisible) return;
      var labelClasses = featureLayer.LabelClasses;
      foreach(var labelClass in featureLayer.LabelClasses)
        {
        if(labelClass.Visibility)
          {
          var textSymbol = labelClass.GetTextSymbol();
          textSymbol.SetSize(textSymbol.GetSize() + factor);
          // The edited text symbol must be set back on the label class for the new size to apply.
          labelClass.SetTextSymbol(textSymbol);
          }
      }
      }
    }
  #endregion
  }
