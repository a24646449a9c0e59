/*
 * Static helpers tie ArcGIS link charts to a yFiles graph control and share only a few static
 * fields. The outer class does map-side work: color parsing, overlay links, pane creation, map
 * selection, a repeated-value test on a field, and load events counted per URI, so start and
 * completion calls must be paired. The nested yFilesService turns edges into layer and object ID
 * tuples, builds per-layer backing field lists, syncs node selection and edge labels, and copies
 * positions, bends and labels from a GraphML-loaded graph onto the live one. The innermost
 * LayoutService lists the layout algorithms and wraps them in partial or edge-only routers with
 * matching LayoutData.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using static ArcGIS.Desktop.Framework.Utilities.EventLog;
using ArcGIS.Desktop.Intelligence.Common.Models;
using ArcGIS.Desktop.Intelligence.Events;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Interfaces;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.ViewModels;
using ArcGIS.Desktop.Intelligence.yFiles.Extensions;
using ArcGIS.Desktop.Intelligence.yFiles.InputModes;
using ArcGIS.Desktop.Intelligence.yFiles.Models;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Intelligence.yFiles.Models;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using yWorks.Controls;
using yWorks.Controls.Input;
using yWorks.Geometry;
using yWorks.Graph;
using yWorks.Graph.LabelModels;
using yWorks.Graph.Styles;
using yWorks.Layout;
using yWorks.Layout.Circular;
using yWorks.Layout.Hierarchic;
using yWorks.Layout.Labeling;
using yWorks.Layout.Organic;
using yWorks.Layout.Partial;
using yWorks.Layout.Radial;
using yWorks.Layout.Router;
using yWorks.Layout.Router.Polyline;
using yWorks.Layout.Tree;
using static ArcGIS.Desktop.Intelligence.yFiles.Helpers.GraphStyler;
using LayoutOrientation = yWorks.Layout.LayoutOrientation;
using LinkChart = ArcGIS.Desktop.Internal.Mapping.LinkChart;
using IMapMember = ArcGIS.Desktop.Intelligence.Configuration.Interfaces.IMapMember;
using LinkChartModule = ArcGIS.Desktop.Intelligence.ICAPToolsModule;
using ImageSourceUtilities = ArcGIS.Desktop.Intelligence.Models.ImageSourceUtilities;

namespace ArcGIS.Desktop.Intelligence.Services
{
  internal partial class LinkChartService
  {
    #region Fields

    /// <summary>
    /// Nesting counter per link chart URI. The start method increments it and the completion method
    /// decrements it, so the started event fires only when a count goes from 0 to 1 and the
    /// completed event only when it returns to 0. It is a plain Dictionary shared by every caller
    /// of those two methods.
    /// </summary>
    private static readonly Dictionary<string, int> _linkChartLoadStartedPublishCountDictionary =
      new Dictionary<string, int>();

    #endregion Fields

    #region Methods

    /// <summary>
    /// Parses the color with GetColor and hands it to WPFHelper, so the same "R G B" format and the
    /// same exceptions apply.
    /// </summary>
    internal static SolidColorBrush GetBrush(string colorValue)
    {
      return WPFHelper.GetSolidColorBrushAsFrozen(GetColor(colorValue));
    }

    /// <summary>
    /// Expects three decimal byte values separated by single spaces, e.g. "255 128 0" gives R=255,
    /// G=128, B=0 with FromRgb's opaque alpha. Tokens after the third are ignored. Fewer than three
    /// tokens throw IndexOutOfRangeException, a value above 255 throws OverflowException, and a
    /// doubled space yields an empty token that Convert.ToByte rejects with a FormatException.
    /// </summary>
    internal static System.Windows.Media.Color GetColor(string colorValue)
    {
      // Splitting on a single space means the string must have no leading space or extra spacing
      // between the three numbers.
      string[] rgbValues = colorValue.Split(' ');
      var r = System.Convert.ToByte(rgbValues[0]);
      var g = System.Convert.ToByte(rgbValues[1]);
      var b = System.Convert.ToByte(rgbValues[2]);
      return System.Windows.Media.Color.FromRgb(r, g, b);
    }

    /// <summary>
    /// The overlay is always cleared first, so passing false hides links drawn earlier and passing
    /// true redraws from scratch without stacking a second copy. A null manager makes the call a
    /// no-op. linkInfo is the tuple list GetLinks produces.
    /// </summary>
    internal static async Task UpdateShowLinksOnMap(
      string mapURI,
      ILinkChartOverlayManager linkChartOverlayManager,
      bool showLinksOnMap,
      List<(string entitySourceMapUri, string, long, string, long, bool, LinkChartLinkDrawingInfo)> linkInfo
      )
    {
      if (linkChartOverlayManager == null) return;
      linkChartOverlayManager.ClearOverlayObjects();
      // Returning after the clear is how "show links" off is applied; no drawing call is made.
      if (!showLinksOnMap) return;
      await linkChartOverlayManager.ShowLinksOnMapAsync(mapURI, linkInfo);
    }

    /// <summary>
    /// Writes the link chart URI into the view's properties under the same "LinkChartUriKey" key
    /// that Create sets, so a saved view can be tied back to its chart. Views that are not
    /// CIMGenericView are left alone, and a blank URI keeps whatever value was stored before.
    /// </summary>
    internal static void SaveViewState(CIMView cimView, string linkChartUri)
    {
      if (!(cimView is CIMGenericView cimGenericView)) return;
      if (!string.IsNullOrWhiteSpace(linkChartUri))
        cimGenericView.ViewProperties["LinkChartUriKey"] = linkChartUri;
    }

    internal static void PublishLinkChartLoadStartedEvent(string linkChartUri)
    {
      // Blank URIs are ignored here and in the completion method, so they never reach the counter.
      if (string.IsNullOrWhiteSpace(linkChartUri)) return;
      if (!_linkChartLoadStartedPublishCountDictionary.ContainsKey(linkChartUri))
        _linkChartLoadStartedPublishCountDictionary.Add(linkChartUri, 0);
      // Only the first start for a URI publishes. Example: two overlapping loads of chart X. The
      // first call sees 0, publishes and leaves 1; the second sees 1, stays silent and leaves 2.
      if (_linkChartLoadStartedPublishCountDictionary[linkChartUri] == 0)
        LinkChartLoadStartedEvent.Publish(new LinkChartLoadEventArgs(linkChartUri));
      _linkChartLoadStartedPublishCountDictionary[linkChartUri]++;
    }

    /// <summary>
    /// Counterpart of the start method. Continuing the example, the first completion takes 2 to 1
    /// and stays silent; the second takes 1 to 0 and publishes the completed event. Each call must
    /// follow a start call for the same URI, because the indexer needs the key to exist.
    /// </summary>
    internal static void PublishLinkChartLoadCompletedEvent(string linkChartUri)
    {
      if (string.IsNullOrWhiteSpace(linkChartUri)) return;
      _linkChartLoadStartedPublishCountDictionary[linkChartUri]--;
      if (_linkChartLoadStartedPublishCountDictionary[linkChartUri] == 0)
        LinkChartLoadCompletedEvent.Publish(new LinkChartLoadEventArgs(linkChartUri));
    }

    /// <summary>
    /// Opens a link chart pane for a map view. It returns a completed task holding null when the
    /// map URI or link chart URI is blank, or when the created pane is not a
    /// LinkChartMapPaneViewModel. The work is synchronous and the Task only wraps the result.
    /// </summary>
    internal static Task<LinkChartMapPaneViewModel> Create(MapView mapView, LinkChart linkChart)
    {
      if (string.IsNullOrWhiteSpace(mapView?.Map?.URI) || string.IsNullOrWhiteSpace(linkChart?.URI))
        return Task.FromResult<LinkChartMapPaneViewModel>(null);
      // The view properties carry both the map URI and the link chart URI, the latter under the
      // key SaveViewState writes, so a restored view can locate both.
      var viewInfo = new CIMGenericView {
        ViewType = "esri_intel_linkchart_MapPane",
        ViewableObjectPath = mapView.Map.URI,
        ViewProperties = new Dictionary<string, object> {
          {"MAPURI", mapView.Map.URI},
          {"LinkChartUriKey", linkChart.URI}
        }
      };
      // The CIMGenericView is the single argument passed to the pane factory; the "as" cast turns
      // any other pane type into null.
      var linkChartMapPaneVM =
        FrameworkApplication.Panes.Create("esri_intel_linkchart_MapPane", new object[] {viewInfo}) as
          LinkChartMapPaneViewModel;
      if (linkChartMapPaneVM == null) return Task.FromResult<LinkChartMapPaneViewModel>(null);
      // Set its caption to the name of the link chart.
      linkChartMapPaneVM.Caption =
        string.IsNullOrWhiteSpace(linkChart.Name) ? LinkChartRes.LinkChart : linkChart.Name;
      // The URI is also set directly on the view model, besides the copy inside the view
      // properties.
      linkChartMapPaneVM.LinkChartUri = linkChart.URI;
      return Task.FromResult(linkChartMapPaneVM);
    }

    /// <summary>
    /// Selects rows in map members on the MCT through QueuedTask. An empty dictionary does nothing.
    /// The modifier keys override the method: Control and Shift both force Add, and any other key
    /// combination, including Control+Shift, keeps the method passed in, which defaults to New.
    /// </summary>
    internal static async Task SetSelectionOnMapMembersAsync(
      Dictionary<MapMember, List<long>> dict,
      ModifierKeys modifierKeys,
      SelectionCombinationMethod method = SelectionCombinationMethod.New
      )
    {
      if (!dict.Any()) return;
      await QueuedTask.Run(() => {
        switch (modifierKeys) {
          case ModifierKeys.Control:
            // With Control, each listed member that is an IDisplayTable loses its selection before
            // the Add, so the rows in the dictionary replace those members' old selection; members
            // not in the dictionary are not cleared here.
            foreach (var mapMember in dict.Keys)
              if (mapMember is IDisplayTable displayTable)
                displayTable.ClearSelection();
            method = SelectionCombinationMethod.Add;
            break;
          case ModifierKeys.Shift:
            method = SelectionCombinationMethod.Add;
            break;
        }

        // Select rows in applicable MapMembers.
        var map = dict.Keys.FirstOrDefault()?.Map;
        // A first member without a map ends the work with nothing selected.
        if (map == null) return;
        map.SetSelection(SelectionSet.FromDictionary(dict), method);
      });
    }

    /// <summary>
    /// Returns true when no non-blank value of the field repeats across the table's rows, and false
    /// on the first repeat. Null or blank input, and members that are neither a FeatureLayer nor a
    /// StandaloneTable, give false. A field that cannot be found gives true, and so does a query
    /// that throws, after logging. Example: "A", "", "B" gives true; "A", "B", "A" gives false at
    /// the third row.
    /// </summary>
    internal static Task<bool> CheckForDistinctValuesAsync(MapMember mapMember, string fieldName)
    {
      if (mapMember == null || string.IsNullOrWhiteSpace(fieldName))
        return Task.FromResult(false);

      // The pattern variables are not used; the checks only filter by type.
      if (!(mapMember is FeatureLayer ft) && !(mapMember is StandaloneTable st))
        return Task.FromResult(false);

      return QueuedTask.Run(() => {
        var values = new List<string>();
        using var table = (mapMember as IDisplayTable)?.GetTable();
        // The field matches by exact, case-sensitive name or alias, so callers may pass either
        // form.
        var field = table?.GetDefinition()?.GetFields()?.FirstOrDefault(p =>
          string.Equals(p.Name, fieldName) || string.Equals(p.AliasName, fieldName));
        if (field == null) return true;
        // The field is looked up again by its real name, because the query and cursor below use
        // field.Name and not the alias the caller may have given.
        if ((table.GetDefinition()?.FindField(field.Name) ?? -1) < 0) return true;
        // SubFields limits the query to the one field being tested.
        var queryFilter = new ArcGIS.Core.Data.QueryFilter {SubFields = field.Name};
        try {
          using var rowCursor = table.Search(queryFilter);
          var fieldIndex = rowCursor.FindField(field.Name);
          if (fieldIndex < 0) return true;
          while (rowCursor.MoveNext()) {
            using var row = rowCursor.Current;
            object valueObj = row[fieldIndex];
            // The value is turned into a string before the object is released below, so the
            // comparison never touches a disposed object. Convert.ToString gives an empty string
            // for null, which the blank check then skips.
            string value = Convert.ToString(valueObj);
            if (valueObj != null) {
              // Values that hold resources, such as blob streams or COM objects, are released at
              // once so a long cursor does not keep one open per row.
              if (valueObj is MemoryStream memoryStream)
                memoryStream.Close();
              if (valueObj is IDisposable disposable)
                disposable.Dispose();
              if (Marshal.IsComObject(valueObj))
                Marshal.ReleaseComObject(valueObj);
            }

            if (string.IsNullOrWhiteSpace(value)) continue;
            // values holds every distinct non-blank string seen so far. The first repeat returns
            // false at once, and the using declarations dispose the row, cursor and table on the
            // way out.
            if (!values.Contains(value))
              values.Add(value);
            else
              return false;
          }
        }
        catch (Exception ex) {
          // Errors are logged and the method falls through to true, so a failed read counts as "no
          // repeats found".
          ProDiagnosticsEventLogger.Instance?.EventLogException(ex, nameof(CheckForDistinctValuesAsync));
        }

        return true;
      });
    }

    /// <summary>
    /// Turns graph edges into map link tuples of (link set URI, source layer URI, source OID,
    /// target layer URI, target OID, selected, drawing info); the first element, named
    /// entitySourceMapUri, holds the edge's link set URI. Only edges whose two end nodes both
    /// resolve to LinkChartNodes of spatial entities are kept. A null linkChart or an entity not
    /// found makes the NonSpatial test false, so no tuple is added.
    /// </summary>
    internal static List<(string entitySourceMapUri, string, long, string, long, bool, LinkChartLinkDrawingInfo)> GetLinks(
      LinkChart linkChart,
      IGraph graph,
      IGraphSelection graphSelection,
      bool overrideIsSelected = false,
      bool overrideIsSelectedValue = false
      )
    {
      var ret =
        new List<(string entitySourceMapUri, string, long, string, long, bool, LinkChartLinkDrawingInfo)>();
      var linkChartNodeMapper = graph.GetLinkChartNodeMapper();
      // Cache from link set URI to drawing info, so Relationships is searched once per link set
      // and not once per edge. A null drawing info is cached too, since ContainsKey is already
      // true for it.
      var dictionaryEntityRelationMapUri2DrawingInfo = new Dictionary<string, LinkChartLinkDrawingInfo>();
      // Without a node mapper the graph cannot be tied to entities, so an empty list is returned.
      if (linkChartNodeMapper == null) return ret;
      foreach (var edge in graph.Edges) {
        var sourceNode = edge.GetSourceNode();
        var targetNode = edge.GetTargetNode();
        if (sourceNode == null || targetNode == null) continue;
        var sourceNodeLinkChartNode = linkChartNodeMapper[sourceNode];
        var targetNodeLinkChartNode = linkChartNodeMapper[targetNode];
        if (sourceNodeLinkChartNode == null || targetNodeLinkChartNode == null) continue;
        if (linkChart?.GetEntityFromUri(sourceNodeLinkChartNode.EntitySourceMapUri)?.NonSpatial == false)
          if (linkChart.GetEntityFromUri(targetNodeLinkChartNode.EntitySourceMapUri)?.NonSpatial == false) {
            var source = sourceNodeLinkChartNode.Oid;
            var target = targetNodeLinkChartNode.Oid;
            // Layer URIs come from the entity whose ID equals the node's EntitySourceMapUri; no
            // match gives a null layer URI in the tuple.
            var sourceLayerUri = linkChart.Entities
              .FirstOrDefault(esm => esm.ID.Equals(sourceNodeLinkChartNode.EntitySourceMapUri))?.LayerURI;
            var targetLayerUri = linkChart.Entities
              .FirstOrDefault(esm => esm.ID.Equals(targetNodeLinkChartNode.EntitySourceMapUri))?.LayerURI;
            // The override lets callers mark every link selected or unselected at once;
            // graphSelection is read only when it is off.
            var isEdgeSelected = overrideIsSelected
              ? overrideIsSelectedValue
              : graphSelection.SelectedEdges.Contains(edge);

            var entityRelationMapUri = edge.GetLinkSetUri();
            if (!dictionaryEntityRelationMapUri2DrawingInfo.ContainsKey(entityRelationMapUri))
              dictionaryEntityRelationMapUri2DrawingInfo.Add(
                entityRelationMapUri,
                linkChart.Relationships.FirstOrDefault(x => x.ID.Equals(entityRelationMapUri))?.DrawingInfo);
            var linkProperties =
              (entityRelationMapUri, sourceLayerUri, source, targetLayerUri, target, isEdgeSelected,
                dictionaryEntityRelationMapUri2DrawingInfo[entityRelationMapUri]);
            ret.Add(linkProperties);
          }
      }

      return ret;
    }

    /// <summary>
    /// Returns the relationship that is the current link set of the active link chart pane, or of
    /// the module's last active one when the active pane is something else. It returns null when
    /// neither pane has a chart or no relationship ID equals the pane's CurrentLinkSetUri.
    /// </summary>
    internal static LinkChartRelationship GetCurrentLinkSet()
    {
      var linkChartMapPaneVM = FrameworkApplication.Panes?.ActivePane as LinkChartMapPaneViewModel ??
                               LinkChartModule.Instance.LastActiveLinkChartMapPane;
      var linkChart = linkChartMapPaneVM?.LinkChartMapping;
      if (linkChart == null) return null;
      return linkChart.Relationships?.FirstOrDefault(p => p.ID.Equals(linkChartMapPaneVM.CurrentLinkSetUri));
    }

    #endregion Methods

    internal static partial class yFilesService
    {
      private static CIMColor defaultCIMColor = null;
      /// <summary>
      /// A single shared empty list returned by GetExpandSelectionNodes for a null graph; callers
      /// get the same instance each time and must not add to it.
      /// </summary>
      private static List<INode> _emptyList = new List<INode>();
      /// <summary>
      /// Shared empty snapshot that GetBeforeSelectionItems returns for New selections;
      /// ProcessOnMultiSelectionFinished only reads it, so it stays empty.
      /// </summary>
      private static List<IModelItem> _emptyListIModelItem = new List<IModelItem>();

      #region Methods

      /// <summary>
      /// A symbol index outside the buffer array gives the module's default images; a highlight
      /// index outside it gives no highlighted buffer, so the symbol's own image is used for it.
      /// </summary>
      internal static async Task<ImageSourceCacheItem> GetPreviewImagesFromNativeObject(
        TempNodeDetails tempNodeDetails,
        NodeDataEntityDetails entityDetails
        )
      {
        // The color is created once, on the first preview request, and kept in the static field
        // for later calls.
        if (defaultCIMColor == null)
          defaultCIMColor = CIMColor.CreateRGBColor(255, 0, 0, 100);

        // Check if this TipObject supports previews.
        var symbolReferenceIndex = tempNodeDetails.SymbolIndex;
        var highlightedSymbolReferenceIndex = tempNodeDetails.HighlightedSymbolIndex;
        if (symbolReferenceIndex < 0 || symbolReferenceIndex >= entityDetails.SymbolBuffers.Length)
          return LinkChartModule.Instance.DefaultSymbolImageSources;

        IPreviewBufferInterop symbolPreview = entityDetails.SymbolBuffers[symbolReferenceIndex];
        // Both indices point into the same SymbolBuffers array; an unselected highlight index
        // leaves the second buffer null.
        IPreviewBufferInterop highlightedsymbolPreview = highlightedSymbolReferenceIndex >= 0 && highlightedSymbolReferenceIndex < entityDetails.SymbolBuffers.Length ? entityDetails.SymbolBuffers[highlightedSymbolReferenceIndex] : null;
        // The module's default images go along as the fallback the helper can use when a buffer
        // gives no image.
        return await ImageSourceUtilities.GetPreviewImageFromSymbolReferencePreviewBufferAsync(
          symbolPreview, highlightedsymbolPreview, LinkChartModule.Instance.DefaultSymbolImageSources);
      }

      /// <summary>
      /// Lets the dispatcher run pending UI work during long loops. The first call only starts the
      /// stopwatch. Later calls yield once more than the threshold has elapsed and then reset it.
      /// Example with the default 45 ms: a loop calling this for each item yields about every 45 ms
      /// of its own work. It should be awaited from code on the UI dispatcher, as
      /// UpdateEntitySourceMapSelectedItems does.
      /// </summary>
      internal static async Task RegulateThread(Stopwatch stopwatch, int threshHoldInMilliseconds = 45)
      {
        if (!stopwatch.IsRunning) {
          stopwatch.Start();
        }
        else {
          if (stopwatch.ElapsedMilliseconds > threshHoldInMilliseconds) {
            // SET AN ARBITRARY SMALL THRESHOLD TO RELEASE THE UI THREAD ONCE THIS VALUE IS PASSED
            await Dispatcher.Yield();
            // Reset also stops the stopwatch, so the next call takes the Start branch without
            // yielding and a fresh 45 ms window begins.
            stopwatch.Reset();
          }
        }
      }

      /// <summary>
      /// Merges a link chart's layer-to-field lists into the module-wide lookup keyed by link chart
      /// URI. A chart seen for the first time gets a copy of the new dictionary. For a known chart,
      /// each layer's fields are unioned with the stored ones, so fields are added here and never
      /// removed. A null chart is ignored.
      /// </summary>
      internal static void HandleRebuildOfLinkChartLayerUri2BackingFieldNames(LinkChart linkChart)
      {
        if (linkChart == null)
          return;
        Dictionary<string, List<string>>
          layerUri2BackingFieldNames = BuildLayerUri2BackingFieldNames(linkChart); // get information from new layers
        LinkChartModule.Instance.LinkChart2LayerUri2BackingFieldNames.AddOrUpdate(linkChart.URI,
          _ => new ConcurrentDictionary<string, List<string>>(layerUri2BackingFieldNames),
          (_, oldValue) => {
            foreach (var layerUri in layerUri2BackingFieldNames.Keys) {
              // A layer that is new to the chart gets its own copied list. For a known layer the
              // new names are appended and duplicates dropped, e.g. stored ["A","B"] plus new
              // ["B","C"] gives ["A","B","C"].
              oldValue.AddOrUpdate(layerUri,
                layerUri2BackingFieldNames[layerUri].ToList(),
                (_, oldValue2) => {
                  oldValue2.AddRange(layerUri2BackingFieldNames[layerUri]);
                  return oldValue2 = oldValue2.Distinct().ToList();
                });
            }

            return oldValue;
          }); // add it to our lookup

        // The GraphML is marked dirty on every rebuild, even when no new field was added.
        linkChart.IsGraphMLDirty = true;
      }

      /// <summary>
      /// Combines the relationship fields and the entity fields into one dictionary whose keys are
      /// the data sources (layer URIs, or the map member URIs of foreign-key relationships). Lists
      /// under the same key are flattened and de-duplicated with the relationship fields first.
      /// Example: relationships {L1: [ID, ParentID]} and entities {L1: [Name, ID]} give {L1: [ID,
      /// ParentID, Name]}.
      /// </summary>
      internal static Dictionary<string, List<string>> BuildLayerUri2BackingFieldNames(LinkChart linkChart)
      {
        // these 3 contain all of the information we need
        var entitySourceMapUri2BackingFieldName =
          BuildEntitySourceMapUri2BackingFieldName(linkChart.Entities, linkChart.Relationships); // mp1 -> wildfire01
        // Maps each entity ID to its layer URI. Going through ToLookup keeps duplicate IDs from
        // breaking ToDictionary; the first entity's layer wins.
        Dictionary<string, string> entitySourceMapUriToLayerUriDictionary =
          linkChart.Entities.ToLookup(x => x.ID)
            .ToDictionary(grp => grp.Key, grp => grp.Select(v => v.LayerURI).FirstOrDefault());
        var entityRelationMapUri2BackingFieldName =
          BuildEntityRelationMapUri2BackingFieldName(linkChart.Relationships,
            entitySourceMapUriToLayerUriDictionary); // esm1:esm2 => wildfire04
        // combine them all together using any Data sources as the Keys
        return new[] {
            entityRelationMapUri2BackingFieldName,
            entitySourceMapUri2BackingFieldName
          }.SelectMany(x => x).ToLookup(x => x.Key, x => x.Value)
          .ToDictionary(x => x.Key, x => x.SelectMany(d => d).Distinct().ToList());
      }

      /// <summary>
      /// Builds the fields each entity layer needs, keyed by layer URI. Entities without a layer
      /// URI are dropped. For each entity it takes its valid key fields, with the label field
      /// passed along when both exist, or only the key fields, or only the label field. Foreign-key
      /// relationships that name both key fields then add their source and target key fields to the
      /// layers of those entities. Any exception is logged and an empty dictionary returned.
      /// </summary>
      internal static Dictionary<string, List<string>> BuildEntitySourceMapUri2BackingFieldName(
        IEnumerable<LinkChartEntity> entities,
        IEnumerable<LinkChartRelationship> relationships
        )
      {
        if (entities == null)
          return new Dictionary<string, List<string>>();
        try {
          var currentEntities = entities.ToList();
          if (!currentEntities.Any())
            return new Dictionary<string, List<string>>();

          // Entities that share a layer pool their fields into one de-duplicated list for that
          // layer.
          var dictionary = currentEntities.Where(x => !string.IsNullOrWhiteSpace(x.LayerURI))
            .ToLookup(x => x.LayerURI).ToDictionary(x => x.Key,
              x => x.SelectMany(v => {
                var hasKeyFields = v.GetValidKeyFieldNames().Any();
                var hasLabelField = !string.IsNullOrWhiteSpace(v.LabelFieldName);
                if (hasKeyFields && hasLabelField)
                  return v.GetValidKeyFieldNames(new List<string> {v.LabelFieldName});
                if (hasKeyFields)
                  return v.GetValidKeyFieldNames();
                if (hasLabelField)
                  return new List<string> {v.LabelFieldName};
                return new List<string>();
              }).Distinct().ToList());
          // Only foreign-key relationships with both key fields set add fields here; the other key
          // types are handled by BuildEntityRelationMapUri2BackingFieldName.
          var currentRelationships =
            relationships.Where(p =>
                p.KeyType == LinkChartRelationshipKeyType.Foreign &&
                !string.IsNullOrWhiteSpace(p.SourceEntityKeyField) &&
                !string.IsNullOrWhiteSpace(p.TargetEntityKeyField))
              .ToList();
          if (!currentRelationships.Any())
            return dictionary;
          // Source key fields are merged before target key fields, so on a shared layer the source
          // field names come first after the entity fields.
          MergeEntityUri2BackingFieldNames(
            GetFieldDictionary(currentRelationships, currentEntities, true),
            dictionary);
          MergeEntityUri2BackingFieldNames(
            GetFieldDictionary(currentRelationships, currentEntities, false),
            dictionary);

          return dictionary;
        }
        catch (Exception ex) {
          ProDiagnosticsEventLogger.Instance?.EventLogException(ex, nameof(BuildEntitySourceMapUri2BackingFieldName));
          return new Dictionary<string, List<string>>();
        }
      }

      /// <summary>
      /// Groups relationships by the layer URI of their source entity (isSource true) or target
      /// entity (false), found by entity ID, and lists the matching key field names de-duplicated.
      /// Relationships whose entity is missing or has no layer URI are skipped, so no group has a
      /// blank key.
      /// </summary>
      private static Dictionary<string, List<string>> GetFieldDictionary(
        List<LinkChartRelationship> currentRelationships,
        List<LinkChartEntity> currentEntities,
        bool isSource)
      {
        return currentRelationships.Where(x =>
            !string.IsNullOrWhiteSpace(currentEntities
              .Find(e => e.ID.Equals(isSource ? x.SourceEntityId : x.TargetEntityId))?.LayerURI))
          .ToLookup(x => currentEntities.Find(e => e.ID.Equals(isSource ? x.SourceEntityId : x.TargetEntityId))?.LayerURI).ToDictionary(x => x.Key, x => x.SelectMany(v =>
              new List<string> {isSource ? v.SourceEntityKeyField : v.TargetEntityKeyField}).Distinct()
            .ToList());
      }

      /// <summary>
      /// Appends the source's field names to the target's list for keys already present, keeping
      /// the existing order and skipping names already there; a new key takes the source's list
      /// object itself. A null or empty dictionary makes it a no-op.
      /// </summary>
      private static void MergeEntityUri2BackingFieldNames(
        Dictionary<string, List<string>> sourceDictionary,
        Dictionary<string, List<string>> targetDictionary)
      {
        if (sourceDictionary == null || targetDictionary == null || !sourceDictionary.Any())
          return;
        foreach (var pair in sourceDictionary)
          if (targetDictionary.ContainsKey(pair.Key)) {
            foreach (var item in pair.Value)
              if (!targetDictionary[pair.Key].Contains(item))
                targetDictionary[pair.Key].Add(item);
          }
          else
            targetDictionary.Add(pair.Key, pair.Value);
      }

      /// <summary>
      /// Collects backing fields needed by relationships. Relationship-class links (KeyType
      /// Entities) are keyed by the layer URIs of their two entities; foreign-key links are keyed
      /// by the relationship's MapMemberURI and list both backing fields. Any exception is logged
      /// and an empty dictionary returned.
      /// </summary>
      internal static Dictionary<string, List<string>> BuildEntityRelationMapUri2BackingFieldName(
        IEnumerable<LinkChartRelationship> relationships,
        Dictionary<string, string> entitySourceMapUriToLayerUriDictionary
        )
      {
        var entityRelationMapUri2BackingFieldName =
          new Dictionary<string, List<string>>(); // esm1:esm2 -> originnodeid

        if (relationships == null)
          return entityRelationMapUri2BackingFieldName;

        try {
          var relationshipClassRelationships = relationships.Where(r => r.KeyType == LinkChartRelationshipKeyType.Entities)
            .ToList();
          if (relationshipClassRelationships.Count > 0) { // RelationshipClass only
            // Entity IDs with no known layer become an empty key here; the blank filter below
            // drops those pairs.
            IEnumerable<(string, string)> sourceFields = relationshipClassRelationships.Select(x => (
                entitySourceMapUriToLayerUriDictionary.TryGetValue(x.SourceEntityId, out var item)
                  ? item
                  : string.Empty,
                x.SourceEntityBackingField));
            IEnumerable<(string, string)> targetFields = relationshipClassRelationships.Select(x => (
                entitySourceMapUriToLayerUriDictionary.TryGetValue(x.TargetEntityId, out var item)
                  ? item
                  : string.Empty,
                x.TargetEntityBackingField));
            // Groups the (layer, field) pairs by layer. Example: one relationship from E1 on layer
            // L1 with backing field "KeyA" to E2 on layer L2 with "KeyB" gives {L1: [KeyA], L2:
            // [KeyB]}.
            var relationshipClassFields = sourceFields.Concat(targetFields)
              .Where(x => !string.IsNullOrWhiteSpace(x.Item1) && !string.IsNullOrWhiteSpace(x.Item2))
              .ToLookup(x => x.Item1)
              .Select(grp => {
                var key = grp.Key;
                return (key, value: grp
                  .Select(val => val.Item2)
                  .Distinct()
                  .Where(x => !string.IsNullOrWhiteSpace(x))
                  .ToList());
              })
              .ToDictionary(p => p.key, p => p.value);
            // The result is rebuilt as a new dictionary; at this point it is still empty, so this
            // is a copy of the relationship-class fields.
            entityRelationMapUri2BackingFieldName = entityRelationMapUri2BackingFieldName
              .Concat(relationshipClassFields)
              .ToDictionary(p => p.Key, p => p.Value);
          }

          var joinPropertyRelationships = relationships.Where(r => r.KeyType == LinkChartRelationshipKeyType.Foreign)
            .ToList();
          if (joinPropertyRelationships.Count > 0) {
            // For a foreign-key relationship both backing fields sit in the one table behind
            // MapMemberURI, so source and target fields share that key.
            IEnumerable<(string, string)> mapMemberSourceFields = joinPropertyRelationships.Select(x => (x.MapMemberURI, x.SourceEntityBackingField));
            IEnumerable<(string, string)> mapMemberTargetFields = joinPropertyRelationships.Select(x => (x.MapMemberURI, x.TargetEntityBackingField));
            var joinPropertyFields = mapMemberSourceFields.Concat(mapMemberTargetFields)
              .Where(x => !string.IsNullOrWhiteSpace(x.Item1) &&
                          !string.IsNullOrWhiteSpace(x.Item2)).ToLookup(x => x.Item1)
              .Select(grp => (
                key: grp.Key,
                value: grp
                  .Select(val => val.Item2)
                  .Distinct()
                  .Where(x => !string.IsNullOrWhiteSpace(x))
                  .ToList()))
              .ToDictionary(p => p.key, p => p.value);
            // Appends the foreign-key entries to any relationship-class entries through a fresh
            // ToDictionary.
            entityRelationMapUri2BackingFieldName = entityRelationMapUri2BackingFieldName
              .Concat(joinPropertyFields)
              .ToDictionary(p => p.Key, p => p.Value);
          }
        }
        catch (Exception ex) {
          ProDiagnosticsEventLogger.Instance?.EventLogException(ex, nameof(BuildEntityRelationMapUri2BackingFieldName));
          return new Dictionary<string, List<string>>();
        }

        return entityRelationMapUri2BackingFieldName;
      }

      /// <summary>
      /// Clears only the view models' IsSelected flags; the graph selection itself is not changed.
      /// </summary>
      internal static void ClearSelectionOnAllLinkChartNodeViewModels(IGraph graph)
      {
        foreach (INode node in graph.Nodes)
          SetNodeTagSelection(node, false);
      }

      /// <summary>
      /// Completes synchronously; the Task only wraps HasIntersectingOIDs.
      /// </summary>
      internal static Task<bool> HasIntersectingOIDsAsync(LinkChartNode linkChartNode, IList<long> oidList)
      {
        return Task.FromResult(HasIntersectingOIDs(linkChartNode, oidList));
      }

      /// <summary>
      /// Decides whether a node stands for any of the given object IDs. A node with more than one
      /// related OID matches when any of them is in the list; otherwise its own Oid must be in the
      /// list. Example: related {3, 7} and list [7] gives true; related {5}, Oid 5 and list [7]
      /// gives false. A null node, a null list or an empty list gives false.
      /// </summary>
      internal static bool HasIntersectingOIDs(LinkChartNode linkChartNode, IList<long> oidList)
      {
        if (linkChartNode == null || oidList == null || oidList.Count == 0)
          return false;
        var relatedOIDCollection = linkChartNode.RelatedOIDCollection;
        if (relatedOIDCollection != null && relatedOIDCollection.Count > 1) {
          if (!linkChartNode.RelatedOIDCollection.Intersect(oidList).Any())
            return false;
        }
        else if (!oidList.Contains(linkChartNode.Oid))
          return false;

        return true;
      }

      /// <summary>
      /// Syncs graph node selection with the OIDs selected in the entities' sources. For each
      /// entity, its nodes are selected when HasIntersectingOIDs matches, and deselected when they
      /// do not match but their view model is selected. The result is true whenever any node
      /// matched or was deselected, including a node that was already selected.
      /// </summary>
      internal static async Task<bool> UpdateEntitySourceMapSelectedItems(
        IList<LinkChartEntity> entities,
        IGraph graph,
        IGraphSelection graphSelection,
        IMapper<INode, LinkChartNode> linkChartNodeMapper,
        IList<long> oidsToSelect
        )
      {
        var hasSelectionChanges = false;
        var stopwatch = new Stopwatch();
        foreach (var entity in entities) {
          var entitySourceMapUri = entity.ID;
          // Every graph node is scanned once per entity; nodes without a LinkChartNode count as no
          // match.
          foreach (var node in graph.Nodes.Where(node => linkChartNodeMapper[node]?.EntitySourceMapUri.Equals(entitySourceMapUri) ?? false)) {
            // One stopwatch serves the whole double loop, so the UI gets a turn roughly every 45
            // ms however the nodes are spread across entities.
            await RegulateThread(stopwatch);
            if (HasIntersectingOIDs(linkChartNodeMapper[node], oidsToSelect)) {
              graphSelection.SetSelected(node, true);
              SetNodeTagSelection(node, true);
              hasSelectionChanges = true;
            }
            else if (node.Tag is LinkChartNodeViewModel linkChartNodeVM &&
                     linkChartNodeVM.IsSelected) {
              graphSelection.SetSelected(node, false);
              SetNodeTagSelection(node, false);
              hasSelectionChanges = true;
            }
          }
        }

        return hasSelectionChanges;
      }

      internal static void SetNodeTagSelection(INode node, bool isSelected)
      {
        // A null node or a tag of another type is ignored.
        if ((node?.Tag as LinkChartNodeViewModel) is LinkChartNodeViewModel linkChartNodeVM)
          linkChartNodeVM.IsSelected = isSelected;
      }

      /// <summary>
      /// Returns the selection grown by one hop. The result holds the starting nodes, the selected
      /// nodes, and every successor and predecessor of each parent, where parents are the starting
      /// nodes when given and the selection otherwise. Example: selection {A}, edges A-&gt;B and
      /// C-&gt;A, no starting nodes gives [A, B, C]. With starting nodes, the neighbours of
      /// selected nodes are not added unless they are starting nodes too.
      /// </summary>
      internal static List<INode> GetExpandSelectionNodes(IGraph graph, IGraphSelection graphSelection, IList<INode> startingNodes = null)
      {
        if (graph == null)
          return _emptyList;
        var selectedNodes = graphSelection.SelectedNodes.ToList();
        var parents = startingNodes ?? selectedNodes;
        var nodes = new List<INode>();
        if (startingNodes != null)
          nodes.AddRange(startingNodes);

        nodes.AddRange(selectedNodes);
        for (var i = 0; i < parents.Count; i++) {
          var parentNode = parents[i];
          var successors = graph.Successors(parentNode);
          var predecessors = graph.Predecessors(parentNode);
          nodes.AddRange(successors);
          nodes.AddRange(predecessors);
        }

        // Distinct keeps the first occurrence, so starting and selected nodes stay at the front.
        nodes = nodes.Distinct().ToList();
        return nodes;
      }

      /// <summary>
      /// Only exact combinations match; for example Alt+Shift or Alt alone fall to New. Each case
      /// also writes a debug log line.
      /// </summary>
      internal static SelectionCombinationMethod GetLinkChartSelectionCombinationMethod(ModifierKeys modifierKeys)
      {
        // ctrl+shift ==> subset
        // shift ==> add
        // ctrl ==> remove
        switch (modifierKeys) {
          case ModifierKeys.Control | ModifierKeys.Shift:
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Debug, "Selection Action = Subset");
            return SelectionCombinationMethod.And;
          case ModifierKeys.Shift:
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Debug, $"Selection Action = {nameof(SelectionCombinationMethod.Add)}");
            return SelectionCombinationMethod.Add;
          case ModifierKeys.Control:
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Debug, $"Selection Action = {nameof(SelectionCombinationMethod.Subtract)}");
            return SelectionCombinationMethod.Subtract;
          default:
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Debug, $"Selection Action = {nameof(SelectionCombinationMethod.New)}");
            return SelectionCombinationMethod.New;
        }
      }

      /// <summary>
      /// Takes the selection snapshot before a multi-select gesture. ToList copies it, so later
      /// changes to the selection do not alter the snapshot. New needs no snapshot and gets the
      /// shared empty list.
      /// </summary>
      internal static List<IModelItem> GetBeforeSelectionItems(ISelectionModel<IModelItem> selectionModel,
        SelectionCombinationMethod selectionCombinationMethod)
      {
        return selectionCombinationMethod == SelectionCombinationMethod.New
          ? _emptyListIModelItem
          : selectionModel.ToList();
      }

      /// <summary>
      /// After a gesture has replaced the selection with its own items, recombines them with the
      /// snapshot taken before. Example with before {A, B} and gesture {B, C}: Add gives {A, B, C},
      /// Subtract gives {A}, And gives {B}. Returns true only for New, meaning nothing was
      /// recombined; every other method returns false, and one other than these three leaves the
      /// selection as the gesture set it.
      /// </summary>
      internal static bool ProcessOnMultiSelectionFinished(ISelectionModel<IModelItem> selectionModel,
        SelectionCombinationMethod selectionCombinationMethod,
        List<IModelItem> beforeSelection)
      {
        ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Debug, "MultiSelectionFinished()");
        var currentSelection = selectionModel.ToList();
        ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Debug, $"before  selection count {beforeSelection.Count}");
        ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Debug, $"current selection count {currentSelection.Count}");

        if (selectionCombinationMethod == SelectionCombinationMethod.New)
          return true;

        switch (selectionCombinationMethod) {
          case SelectionCombinationMethod.Add:
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Debug, "Add handler");
            // Reselecting the snapshot on top of the gesture's items forms the union.
            for (var i = 0; i < beforeSelection.Count; i++) {
              var item = beforeSelection[i];
              selectionModel.SetSelected(item, true);
            }

            break;
          case SelectionCombinationMethod.Subtract: {
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Debug, "Subtract handler");
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Debug, $"Subtract current selection : before count {beforeSelection.Count}, current count {currentSelection.Count}");
            // The gesture's items are deselected first so none survive; then only snapshot items
            // the gesture did not hit are reselected.
            for (var i = 0; i < currentSelection.Count; i++) {
              var item = currentSelection[i];
              selectionModel.SetSelected(item, false);
            }

            for (var i = 0; i < beforeSelection.Count; i++) {
              var item = beforeSelection[i];
              selectionModel.SetSelected(item, !currentSelection.Contains(item));
            }

            break;
          }
          case SelectionCombinationMethod.And: {
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Debug, "Subset handler");
            // Clearing the snapshot items leaves only the gesture's new items; the next loop keeps
            // those that were also in the snapshot and deselects the rest, which leaves the
            // intersection.
            for (var i = 0; i < beforeSelection.Count; i++) {
              var item = beforeSelection[i];
              selectionModel.SetSelected(item, false);
            }

            for (var i = 0; i < currentSelection.Count; i++) {
              var item = currentSelection[i];
              selectionModel.SetSelected(item, beforeSelection.Contains(item));
            }

            break;
          }
        }

        return false;
      }

      /// <summary>
      /// Builds the bounding box of the nodes' layouts and grows it by the padding on every side.
      /// Example: one 30×30 node at (0,0) with 20×20 padding gives (-20,-20) with size 70×70. A
      /// null sequence gives RectD.Empty; an empty sequence returns the empty Rect unpadded.
      /// </summary>
      internal static RectD GetZoomToRectangle(IEnumerable<INode> nodesToZoomTo, Size padding)
      {
        if (nodesToZoomTo == null)
          return RectD.Empty;
        var rect = Rect.Empty;
        foreach (var node in nodesToZoomTo) {
          var controlRect = node.Layout.ToRectD().ToRect();
          // Rect is a struct, so the first node seeds the box and Union grows the local copy in
          // place.
          if (rect.IsEmpty)
            rect = controlRect;
          else
            rect.Union(controlRect);
        }

        if (rect.IsEmpty)
          return (RectD)rect;
        rect.Inflate(padding);
        return (RectD)rect;
      }

      internal static RectD GetZoomToRectangle(IEnumerable<INode> nodesToZoomTo)
      {
        // Default padding of 20 units on each side.
        return GetZoomToRectangle(nodesToZoomTo, new Size(20, 20));
      }

      /// <summary>
      /// Single-node form with the default padding; a null node gives RectD.Empty.
      /// </summary>
      internal static RectD GetZoomToRectangle(INode node)
      {
        if (node != null)
          return GetZoomToRectangle(new List<INode> {node});
        return RectD.Empty;
      }

      /// <summary>
      /// Single-node form with the caller's padding; a null node gives RectD.Empty.
      /// </summary>
      internal static RectD GetZoomToRectangle(INode node, Size padding)
      {
        if (node != null)
          return GetZoomToRectangle(new List<INode> {node}, padding);
        return RectD.Empty;
      }

      /// <summary>
      /// Hands each mapped member and the modifier keys to SelectionManager.ClearSelection; the
      /// effect of the keys is decided there.
      /// </summary>
      internal static void ClearAllEntityMapMembersSelection(
        ConcurrentDictionary<string, IMapMember> dictionaryEntitySourceMapUri2IMapMembers,
        ModifierKeys modifierKeys = ModifierKeys.None)
      {
        foreach (var keyValuePair in dictionaryEntitySourceMapUri2IMapMembers)
          ArcGIS.Desktop.Intelligence.Configuration.Helpers.SelectionManager.ClearSelection(keyValuePair.Value, modifierKeys);
      }

      /// <summary>
      /// Copies node positions from a graph loaded from GraphML onto the live control graph. Nodes
      /// are paired through the LinkChartNode each maps to, and a live node takes the center of its
      /// GraphML twin. With setFixed, moved nodes are also marked fixed for partial layouts. Either
      /// graph being empty makes it a no-op; GraphML nodes without a mapped LinkChartNode or
      /// without a live twin are skipped, and live nodes absent from the GraphML keep their place.
      /// </summary>
      internal static void ValidateGraphMLNodes(
        IGraph controlGraph,
        DefaultGraph defaultGraph,
        ILookup<LinkChartNode, INode> controlNodesLookUp,
        bool setFixed = false)
      {
        if (controlGraph.Nodes.Count < 1 ||
            defaultGraph.Nodes.Count < 1)
          return;
        var partialNodesMapper = controlGraph.GetPartialNodesMapper();
        IMapper<INode, LinkChartNode>
          defaultGraphLinkChartNodeMapper =
            defaultGraph.GetLinkChartNodeMapper(); // upsert - update node locations and ensure edges have a source or target
        foreach (var defaultNode in defaultGraph.Nodes) {
          LinkChartNode defaultLinkChartNode = defaultGraphLinkChartNodeMapper[defaultNode];
          if (defaultLinkChartNode == null)
            continue;
          var matchingControlNode =
            controlNodesLookUp[defaultLinkChartNode]
              .FirstOrDefault(); // ***pairedControlNode can now be null once TipObject-tab is added 2nd time around ***
          if (matchingControlNode == null)
            continue;
          {
            controlGraph.SetNodeCenter(matchingControlNode, defaultNode.Layout.GetCenter());
            if (setFixed)
              SetFixed(matchingControlNode, true, partialNodesMapper);
          }
        }
      }

      /// <summary>
      /// The partial-layout mapper stores "affected", the inverse of fixed:
      /// GetPartialLayoutAlgorithm feeds these mappers to PartialLayoutData, where true marks an
      /// item the layout may move, so fixing an item writes false.
      /// </summary>
      internal static void SetFixed<T>(T item, bool isFixed, IMapper<T, bool> mapper) where T : IModelItem
      {
        mapper[item] = !isFixed;
      }

      /// <summary>
      /// Same inversion for many items at once.
      /// </summary>
      internal static void SetFixed<T>(IEnumerable<T> items, bool isFixed, IMapper<T, bool> mapper) where T : IModelItem
      {
        foreach (T modelItem in items)
          mapper[modelItem] = !isFixed;
      }

      /// <summary>
      /// Restores edges from a graph loaded from GraphML onto the live graph. Live edges are
      /// indexed by (link set URI, source LinkChartNode, target LinkChartNode). A user-drawn
      /// GraphML edge is recreated between the paired live nodes; a data-drawn one updates the
      /// existing live edge with the same key. Direction counts: a GraphML edge n2-&gt;n1 does not
      /// match a live edge n1-&gt;n2.
      /// </summary>
      internal static void ValidateGraphMLEdges(
        IGraph controlGraph,
        DefaultGraph defaultGraph,
        ILookup<LinkChartNode, INode> controlNodesLookUp,
        bool markLabelsAsOverridden = false)
      {
        IMapper<INode, LinkChartNode> controlLinkChartNodeMapper = controlGraph.GetLinkChartNodeMapper();
        IMapper<IEdge, bool> partialEdgesMapper = controlGraph.GetPartialEdgesMapper();
        IMapper<INode, LinkChartNode> defaultNodeLinkChartNodeMapper = defaultGraph.GetLinkChartNodeMapper();
        // The lookup is built before the loop, so user-drawn edges created below are not in it.
        var edgesLookUp = controlGraph.Edges.ToLookup(p => {
          var linkSetUri = p.GetLinkSetUri();
          var sourceNode = controlLinkChartNodeMapper[p.GetSourceNode()];
          var targetNode = controlLinkChartNodeMapper[p.GetTargetNode()];
          return (linkSetUri, sourceNode, targetNode);
        }, p => p);

        foreach (var edgeFromGraphML in defaultGraph.Edges) {
          var entityRelationshipMapUri = edgeFromGraphML.GetLinkSetUri();
          var sourceLinkChartNode = defaultNodeLinkChartNodeMapper[edgeFromGraphML.GetSourceNode()];
          var targetLinkChartNode = defaultNodeLinkChartNodeMapper[edgeFromGraphML.GetTargetNode()];
          if (edgeFromGraphML.IsUserDrawn())
            ValidateUserDrawnEdge(controlGraph, entityRelationshipMapUri, sourceLinkChartNode, targetLinkChartNode,
              edgeFromGraphML, partialEdgesMapper, controlNodesLookUp);
          else
            ValidateDataDrawnEdge(controlGraph, entityRelationshipMapUri, sourceLinkChartNode, targetLinkChartNode,
              edgeFromGraphML, partialEdgesMapper, edgesLookUp, markLabelsAsOverridden);
        }
      } // end ValidateGraphMLEdges

      /// <summary>
      /// Finds the live edge with the same link set and end nodes and, if found, copies the label
      /// override flag, labels and bends onto it. A missing match does nothing.
      /// </summary>
      private static void ValidateDataDrawnEdge(IGraph controlGraph,
        string entityRelationshipMapUri,
        LinkChartNode sourceLinkChartNode,
        LinkChartNode targetLinkChartNode,
        IEdge edgeFromGraphML,
        IMapper<IEdge, bool> partialEdgesMapper,
        ILookup<(string entityRelationshipMapUri, LinkChartNode sourceLinkChartNode, LinkChartNode targetLinkChartNode),
          IEdge> edgesLookUp,
        bool markLabelsAsOverridden = false
      )
      {
        var matchingControlEdge =
          edgesLookUp[(entityRelationshipMapUri, sourceLinkChartNode, targetLinkChartNode)].FirstOrDefault();

        if (matchingControlEdge == null)
          return;

        LinkChartLinkViewModel vmControlEdge = matchingControlEdge.GetTagAsLinkChartLinkViewModel();
        // The live edge becomes overridden when the GraphML edge was, or when
        // markLabelsAsOverridden is set and the GraphML edge carried any label; a false flag is
        // never copied over a true one.
        if (edgeFromGraphML.GetTagAsLinkChartLinkViewModel().IsDefaultLabelOverridden ||
            (markLabelsAsOverridden && edgeFromGraphML.Labels.Count > 0))
          vmControlEdge.IsDefaultLabelOverridden = true;

        // Labels and bends are added on top of what the live edge already has, not swapped for it.
        CloneEdgeLabels(controlGraph, edgeFromGraphML, matchingControlEdge);
        CloneEdgeBends(controlGraph, edgeFromGraphML, matchingControlEdge);

        // An edge that ends up with bends is fixed, so a partial layout keeps its saved route.
        if (matchingControlEdge.Bends.Any())
          SetFixed(matchingControlEdge, true, partialEdgesMapper);
      }

      /// <summary>
      /// Recreates a user-drawn edge in the live graph with the GraphML edge's style and tag,
      /// copying its labels and bends. Nothing is created unless both end nodes have live twins.
      /// </summary>
      private static void ValidateUserDrawnEdge(IGraph controlGraph,
        string entityRelationshipMapUri,
        LinkChartNode sourceLinkChartNode,
        LinkChartNode targetLinkChartNode,
        IEdge edgeFromGraphML,
        IMapper<IEdge, bool> partialEdgesMapper,
        ILookup<LinkChartNode, INode> controlNodesLookUp)
      {
        var sourceNode = controlNodesLookUp[sourceLinkChartNode].FirstOrDefault();
        if (sourceNode == null)
          return;
        var targetNode = controlNodesLookUp[targetLinkChartNode].FirstOrDefault();
        if (targetNode == null)
          return;
        var newEdge = controlGraph.CreateEdge(sourceNode, targetNode, edgeFromGraphML.Style,
          edgeFromGraphML.Tag);
        CloneEdgeLabels(controlGraph, edgeFromGraphML, newEdge);
        CloneEdgeBends(controlGraph, edgeFromGraphML, newEdge);

        // As for data-drawn edges, a restored route with bends is fixed for partial layouts.
        if (newEdge.Bends.Any())
          SetFixed(newEdge, true, partialEdgesMapper);
      }

      /// <summary>
      /// Copies text, layout parameter, style, preferred size and tag of each label; null labels
      /// and labels with blank text are skipped.
      /// </summary>
      private static void CloneEdgeLabels(IGraph targetGraph, IEdge sourceEdge, IEdge targetEdge)
      {
        foreach (ILabel sourceLabel in sourceEdge.Labels)
          if (sourceLabel != null && !string.IsNullOrWhiteSpace(sourceLabel.Text))
            targetGraph.AddLabel(targetEdge, sourceLabel.Text, sourceLabel.LayoutParameter,
              sourceLabel.Style, sourceLabel.PreferredSize, sourceLabel.Tag);
      }

      private static void CloneEdgeBends(IGraph targetGraph, IEdge sourceEdge, IEdge targetEdge)
      {
        // Bends are added in their original order, so the copied route keeps its shape.
        targetGraph.AddBends(targetEdge, sourceEdge.Bends.Select(x => x.Location.ToPointD()));
      }

      /// <summary>
      /// Brings edge labels in line with each relationship's default label, skipping edges with no
      /// matching relationship or an overridden label. A blank default removes all labels.
      /// Otherwise the first label equal to the default is kept and every other label removed; if
      /// none matched, a new default label is added with the relationship's style and parameter
      /// from edgeStyles, or the global defaults. Example: default "Owns" with labels ["Owns",
      /// "Owns", "Note"] keeps the first "Owns" only.
      /// </summary>
      internal static void UpdateEdgeLabels(IGraph graph,
        List<LinkChartRelationship> relationships,
        Dictionary<string, (IEdgeStyle NormalEdgeStyle, IEdgeStyle SelectedEdgeStyle, IEdgeStyle PathEdgeStyle,
          ILabelStyle LabelStyle, ILabelModelParameter LabelModelParameter)> edgeStyles)
      {
        // Linear search of relationships by ID; a blank ID returns null without searching.
        LinkChartRelationship GetMatchingRelationship(string relationshipId)
        {
          if (string.IsNullOrWhiteSpace(relationshipId))
            return null;
          for (var s = 0; s < relationships.Count; s++) {
            var currentRelationship = relationships[s];
            if (string.Equals(relationshipId, currentRelationship.ID)) {
              return currentRelationship;
            }
          }

          return null;
        }

        if (graph.Edges.Count == 0) return;
        // The edges and each edge's labels are copied to lists because labels are removed and
        // added while iterating.
        var edgeList = graph.Edges.ToList();
        for (var i = 0; i < edgeList.Count; i++) {
          var edge = edgeList[i];
          var vmEdge = edge.GetTagAsLinkChartLinkViewModel();
          var currentRelationship = GetMatchingRelationship(vmEdge.LinkSetUri);
          if (currentRelationship == null || vmEdge.IsDefaultLabelOverridden) continue;

          var defaultLabel = currentRelationship.LabelingInfo.DefaultLabel ?? string.Empty;
          var reuseInitialLabel = false;
          var labels = edge.Labels.ToList();

          if (string.IsNullOrWhiteSpace(defaultLabel))
          {
            for (var x = 0; x < labels.Count; x++)
            {
              ILabel label = labels[x];
              graph.Remove(label);
            }

            // A blank default counts as reuse, so no label is added and the override flag is
            // cleared.
            reuseInitialLabel = true;
          }
          else
          {
            for (var x = 0; x < labels.Count; x++)
            {
              ILabel label = labels[x];
              if (string.Equals(label.Text, defaultLabel) && !reuseInitialLabel)
                reuseInitialLabel = true;
              else
                graph.Remove(label);
            }
          }

          // Keeping an existing default label clears the override flag; adding a new label leaves
          // the flag false, as this edge was only reached because it was not overridden.
          if (reuseInitialLabel)
            vmEdge.IsDefaultLabelOverridden = false;
          else
          {
            // Item5 is the label model parameter and Item4 the label style of the stored tuple.
            if (edgeStyles.TryGetValue(currentRelationship.ID, out (IEdgeStyle, IEdgeStyle, IEdgeStyle, ILabelStyle,
                  ILabelModelParameter)
                  edgeStyleLabelStyleLabelModelParameterTuple)) // esm1:esm2
              graph.AddLabel(edge, defaultLabel,
                edgeStyleLabelStyleLabelModelParameterTuple.Item5,
                edgeStyleLabelStyleLabelModelParameterTuple.Item4);
            else
              graph.AddLabel(edge, defaultLabel,
                LabelStyler.LabelPlacement
                  .DefaultLabelModelParameter, // just use defaults because we don't know better
                LabelStyler.DefaultLabelStyle);
          }
        }
      }

      /// <summary>
      /// Sets an edge's override flag from a label's new text. Blank default and blank text give
      /// false; blank text against a non-blank default gives true; text different from the default
      /// gives true; text equal to the default gives false. Labels of nodes are ignored, and an
      /// edge whose link set has no relationship is left unchanged.
      /// </summary>
      internal static void SetIsDefaultLabelIsOverridden(ILabel label, LinkChart linkChart)
      {
        // Only relevant for edge labels
        if ((label?.Owner as IEdge) is IEdge selectedEdgeItem) {
          var vmEdge = selectedEdgeItem.GetTagAsLinkChartLinkViewModel();
          var currentRelationship = linkChart.Relationships?.Where(x => string.Equals(x.ID, vmEdge.LinkSetUri))
            .FirstOrDefault();
          if (currentRelationship == null) return;
          var isLabelNameEmpty = string.IsNullOrWhiteSpace(currentRelationship.LabelingInfo.DefaultLabel);
          var isNewLabelValueEmpty = string.IsNullOrWhiteSpace(label.Text);
          if (isLabelNameEmpty && isNewLabelValueEmpty)
            vmEdge.IsDefaultLabelOverridden = false;
          else if (isNewLabelValueEmpty)
            vmEdge.IsDefaultLabelOverridden = true;
          else if (!string.Equals(label.Text, currentRelationship.LabelingInfo.DefaultLabel))
            vmEdge.IsDefaultLabelOverridden = true;
          else
            vmEdge.IsDefaultLabelOverridden = false;
        }
      }

      /// <summary>
      /// Label-adding handler for graph input. A label owner that is not an edge cancels the add,
      /// so nodes do not get labels this way. When the chart has relationships, the new label takes
      /// the style from the edge's relationship labeling info; with no matching relationship a null
      /// labeling info is passed to LabelStyler. With a SelectAndMoveInputMode sender, the graph's
      /// default edge label parameter is set from the stored tuple's fifth item.
      /// </summary>
      internal static void HandleOnAddingLabel(object sender, LabelEditingEventArgs e)
      {
        // take the current selectededge we know that the edge is currently selected when we start this process
        var selectedEdge = e.Owner as IEdge;
        if (selectedEdge == null) {
          e.Cancel = true;
          return;
        }

        var entityRelationMapUri = selectedEdge.GetLinkSetUri();
        // The link chart is found through the URI stored in the graph's Tag as
        // LinkChartDocumentInfo.
        var linkChart =
          LinkChartModule.FindLinkChartInternal(
            (e.Context.GetGraph().Tag as LinkChartDocumentInfo)?.LinkChartUri);
        // With no relationships the event is marked handled without setting a style.
        if (linkChart?.Relationships == null || !linkChart.Relationships.Any()) {
          e.Handled = true;
          return;
        }

        var labelStyle = LabelStyler.GetLabelStyleFromLinkChartLinkLabelingInfo(linkChart.Relationships
          .FirstOrDefault(x => x.ID.Equals(entityRelationMapUri))?.LabelingInfo);
        e.Style = labelStyle;

        var selectAndMoveInputMode = sender as SelectAndMoveInputMode;
        if (selectAndMoveInputMode != null) {
          var edgesStylesLabelStylesLabelModelParametersDictionary =
            linkChart.GetEdgeStylesLabelStylesLabelModelParameters();
          if (edgesStylesLabelStylesLabelModelParametersDictionary?.ContainsKey(entityRelationMapUri) == true)
            selectAndMoveInputMode.Graph.EdgeDefaults.Labels.LayoutParameter =
              edgesStylesLabelStylesLabelModelParametersDictionary[entityRelationMapUri]
                .Item5; // esm1:esm2 // probably always will be null
        }

        e.Handled = true;
      }

      /// <summary>
      /// Hover handler. Highlights are cleared on every hover change; when highlighting is off, it
      /// stops after clearing. A hovered node highlights itself, every edge touching it and those
      /// edges' other ends; a hovered edge highlights itself and both ends. Only one hop is shown,
      /// and a null item leaves nothing highlighted.
      /// </summary>
      internal static void HandleOnHoveredItemChanged(object sender,
        HoveredItemChangedEventArgs hoveredItemChangedEventArgs)
      {
        if (!(sender is IInputMode inputMode))
          return;
        if (!(inputMode.InputModeContext.CanvasControl is GraphControl graph))
          return;
        var highlightIndicatorManager = graph.HighlightIndicatorManager;
        highlightIndicatorManager.ClearHighlights();
        if (!highlightIndicatorManager.Enabled)
          return;
        var hoveredItem = hoveredItemChangedEventArgs.Item;
        if (hoveredItem == null)
          return;
        highlightIndicatorManager.AddHighlight(hoveredItem);
        switch (hoveredItem) {
          case INode node: {
            foreach (var adjacentEdge in graph.Graph.EdgesAt(node))
            {
              highlightIndicatorManager.AddHighlight(adjacentEdge);
              highlightIndicatorManager.AddHighlight(adjacentEdge.GetSourceNode());
              highlightIndicatorManager.AddHighlight(adjacentEdge.GetTargetNode());
            }

            break;
          }

          case IEdge edge:
            highlightIndicatorManager.AddHighlight(edge);
            highlightIndicatorManager.AddHighlight(edge.GetSourceNode());
            highlightIndicatorManager.AddHighlight(edge.GetTargetNode());
            break;
        }
      }

      /// <summary>
      /// Restricts where a new edge may start and end to nodes of the current link set's source and
      /// target entities. The IDs are read at call time and held by the hit-testables, so the call
      /// must be repeated when the current link set changes.
      /// </summary>
      internal static void SetCreateEdgeInputModeHitTestables(GraphEditorInputMode mode)
      {
        mode.CreateEdgeInputMode.BeginHitTestable = new ValidNodeOfNodeSetUriHitTestable(mode, GetCurrentLinkSet()?.SourceEntityId);
        mode.CreateEdgeInputMode.EndHitTestable = new ValidNodeOfNodeSetUriHitTestable(mode, GetCurrentLinkSet()?.TargetEntityId);
      }

      /// <summary>
      /// Apply the current Edge and EdgeLabel Style to existing Edges using the entityRelationMapUri2Styles Dictionary
      /// </summary>
      internal static void UpdateEdgeAndEdgeLabelStyles(
        IGraph graph,
        Dictionary<string, (IEdgeStyle NormalEdgeStyle, IEdgeStyle SelectedEdgeStyle, IEdgeStyle PathEdgeStyle,
          ILabelStyle LabelStyle, ILabelModelParameter LabelModelParameter)> labelStyleAndModelParameterDictionary,
        bool updateOnlyUserDrawnEdgeStyles,
        List<string> forSpecificIds)
      {
        // An empty ID list means every edge is considered; a non-empty one limits the update to
        // those link set URIs.
        var speicificIds = forSpecificIds.ToHashSet();
        var filterOnIds = speicificIds.Count > 0;
        foreach (var edge in graph.Edges) {
          var edgeTag = edge.Tag as LinkChartLinkViewModel;
          var entityRelationMapUri = edgeTag?.LinkSetUri;
          if (string.IsNullOrWhiteSpace(entityRelationMapUri)) continue; // user drawn

          if (filterOnIds && !speicificIds.Contains(entityRelationMapUri)) continue;

          // With updateOnlyUserDrawnEdgeStyles set, edges not drawn by the user are skipped.
          if (updateOnlyUserDrawnEdgeStyles && !edgeTag.IsUserDrawn)
            continue;
          // Edges whose link set has no stored style tuple keep their current style and labels;
          // the selected-edge style in the tuple is not applied here.
          if (labelStyleAndModelParameterDictionary.TryGetValue(entityRelationMapUri,
                out (IEdgeStyle NormalEdgeStyle, IEdgeStyle SelectedEdgeStyle, IEdgeStyle PathEdgeStyle, ILabelStyle
                    LabelStyle,
                    ILabelModelParameter LabelModelParameter)
                  edgeStyleAndEdgeLabelStyle)) {
            // esm1:esm2
            var edgeStyle = edgeStyleAndEdgeLabelStyle.NormalEdgeStyle;
            var pathEdgeStyle = edgeStyleAndEdgeLabelStyle.PathEdgeStyle;
            var labelStyle = edgeStyleAndEdgeLabelStyle.LabelStyle;
            var labelModelParameter = edgeStyleAndEdgeLabelStyle.LabelModelParameter;
            // Update Edge Style
            var edgeStyleNew = edgeTag.IsInPath
              ? pathEdgeStyle ?? EdgeStyler.DefaultEdgeStyle
              : edgeStyle ?? EdgeStyler.DefaultEdgeStyle;
            graph.SetStyle(edge, edgeStyleNew);
            // Update Edge Labels
            var labelStyleNew = labelStyle ?? LabelStyler.DefaultLabelStyle;
            var labelModelParam =
              labelModelParameter ?? LabelStyler.LabelPlacement
                .DefaultLabelModelParameter;
            foreach (var label in edge.Labels) {
              graph.SetStyle(label, labelStyleNew);
              graph.SetLabelLayoutParameter(label, labelModelParam);
            }
          } // end if stored an Edge Label Style for the current LinkSetURI
        } // end foreach
      }

      #endregion Methods

      internal static partial class LayoutService
      {
        #region Fields

        /// <summary>
        /// Duration limit of the layout algorithm.
        /// This can be used to limit the maximum layout calculation time.
        /// </summary>
        private static int _maximumDuration = 300000; // arbitrary
        /// <summary>
        /// This and the next three fields set up every PartialLayout that GetPartialLayout builds.
        /// </summary>
        private static bool _routeInterEdgesImmediately = false;
        private static yWorks.Layout.Partial.EdgeRoutingStrategy _edgeRoutingStrategy = yWorks.Layout.Partial.EdgeRoutingStrategy.Straightline;
        private static bool _componentCompaction = true;
        /// <summary>
        /// Minimum distance between nodes in partial layouts.
        /// </summary>
        private static int _minimumNodeDistance = 100;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Builds a fresh labeling stage that places only edge labels, deterministically, with no
        /// optimization strategy and capped at _maximumDuration. GetLinkChartLayouts shares one
        /// instance among all its algorithms, while CreateTreeReductionStage gets its own.
        /// </summary>
        private static GenericLabeling GetLayoutStageForLabels()
        {
          var result = new GenericLabeling { AutoFlipping = true, EdgeGroupOverlapAllowed = false, PlaceEdgeLabels = true, PlaceNodeLabels = false, ReduceAmbiguity = true, ReduceLabelOverlaps = true, RemoveEdgeOverlaps = true, RemoveNodeOverlaps = true, MaximumDuration = _maximumDuration, OptimizationStrategy = OptimizationStrategy.None, Deterministic = true };
          return result;
        }

        /// <summary>
        /// Configures a ParallelEdgeRouter and ignores any other stage. Undirected mode treats
        /// A-&gt;B and B-&gt;A as parallel, and LineDistance 0 places parallel edges with no gap
        /// between them.
        /// </summary>
        private static void SetParallelEdgeRouter(ILayoutStage layoutStage)
        {
          if (layoutStage is ParallelEdgeRouter router)
          {
            router.DirectedMode = false;
            router.AdaptiveLineDistances = false;
            router.AdjustLeadingEdge = false;
            router.JoinEnds = false;
            router.AbsJoinEndDistance = 20;
            router.LineDistance = 0;
          }
        }

        /// <summary>
        /// Picks the LayoutData builder for the algorithm's family, casting the algorithm with
        /// "as". When the algorithm is wrapped, as GetLayoutAlgorithm does for fixed nodes, the
        /// cast gives null: circular then returns null and radial returns empty data. Hierarchic
        /// always returns null, tree builds data from the graph alone, and an unknown value returns
        /// null.
        /// </summary>
        internal static LayoutData CreateLayoutData(IGraph graph, IGraphSelection graphSelection, ILayoutAlgorithm layoutAlgorithm,
            LinkChartLayoutAlgorithm linkChartLayoutAlgorithm)
        {
          switch (linkChartLayoutAlgorithm)
          {
            case LinkChartLayoutAlgorithm.Hierarchy_LeftToRight:
            case LinkChartLayoutAlgorithm.Hierarchy_RightToLeft:
            case LinkChartLayoutAlgorithm.Hierarchy_TopToBottom:
            case LinkChartLayoutAlgorithm.Hierarchy_BottomToTop:
            case LinkChartLayoutAlgorithm.Hierarchy_Curves_LeftToRight:
            case LinkChartLayoutAlgorithm.Hierarchy_Curves_RightToLeft:
            case LinkChartLayoutAlgorithm.Hierarchy_Curves_TopToBottom:
            case LinkChartLayoutAlgorithm.Hierarchy_Curves_BottomToTop:
            case LinkChartLayoutAlgorithm.Hierarchy_Flowchart_LeftToRight:
            case LinkChartLayoutAlgorithm.Hierarchy_Flowchart_RightToLeft:
            case LinkChartLayoutAlgorithm.Hierarchy_Flowchart_TopToBottom:
            case LinkChartLayoutAlgorithm.Hierarchy_Flowchart_BottomToTop:
              return CreateLayoutData_Hierarchic(graph, graphSelection,
                                                 layoutAlgorithm as HierarchicLayout, linkChartLayoutAlgorithm);
            case LinkChartLayoutAlgorithm.Circular_Default:
            case LinkChartLayoutAlgorithm.Circular_Substructures:
              return CreateLayoutData_Circular(graph, graphSelection,
                                               layoutAlgorithm as CircularLayout, linkChartLayoutAlgorithm);
            case LinkChartLayoutAlgorithm.Organic:
            case LinkChartLayoutAlgorithm.Organic_Substructures:
            case LinkChartLayoutAlgorithm.Organic_Clustered_Substructures:
            case LinkChartLayoutAlgorithm.Organic_Clustered:

              return CreateLayoutData_Organic(graph, graphSelection,
                                              layoutAlgorithm as OrganicLayout, linkChartLayoutAlgorithm);
            case LinkChartLayoutAlgorithm.Tree_Multi_Parent_Tree_LeftToRight:
            case LinkChartLayoutAlgorithm.Tree_Multi_Parent_Tree_RightToLeft:
            case LinkChartLayoutAlgorithm.Tree_Multi_Parent_Tree_TopToBottom:
            case LinkChartLayoutAlgorithm.Tree_Multi_Parent_Tree_BottomToTop:
            case LinkChartLayoutAlgorithm.Tree_Mindmap_LeftToRight:
            case LinkChartLayoutAlgorithm.Tree_Mindmap_RightToLeft:
            case LinkChartLayoutAlgorithm.Tree_Mindmap_TopToBottom:
            case LinkChartLayoutAlgorithm.Tree_Mindmap_BottomToTop:
            case LinkChartLayoutAlgorithm.Tree_Compact_LeftToRight:
            case LinkChartLayoutAlgorithm.Tree_Compact_RightToLeft:
            case LinkChartLayoutAlgorithm.Tree_Compact_TopToBottom:
            case LinkChartLayoutAlgorithm.Tree_Compact_BottomToTop:
              return CreateLayoutData_Tree(graph, linkChartLayoutAlgorithm);
            case LinkChartLayoutAlgorithm.Balloon_Default:
            case LinkChartLayoutAlgorithm.Balloon_Ray_Like:
              return CreateLayoutData_Balloon(graph, graphSelection, layoutAlgorithm,
                                              linkChartLayoutAlgorithm);

            case LinkChartLayoutAlgorithm.Radial_Default:
            case LinkChartLayoutAlgorithm.Radial_Dendrogram:
              return CreateLayoutData_Radial(graph, graphSelection, layoutAlgorithm as RadialLayout,
                                             linkChartLayoutAlgorithm);
            default:
              return null;
          }
        }

        /// <summary>
        /// Builds the catalog of layouts offered to the user, one LayoutItem per algorithm and enum
        /// value. Each tree and hierarchic family is added four times, in this order: default
        /// orientation, BottomToTop, then LeftToRight and RightToLeft passed through
        /// GetCorrectedLayoutOrientation, paired with the enum values LeftToRight, RightToLeft,
        /// TopToBottom and BottomToTop.
        /// </summary>
        internal static List<LayoutItem> GetLinkChartLayouts()
        {
          LayoutOrientation GetCorrectedLayoutOrientation(LayoutOrientation layoutOrientation)
          {
            // Under a left-to-right application flow the orientation is kept; otherwise
            // LeftToRight and RightToLeft swap so the layout mirrors with the UI, and other
            // orientations stay as they are.
            if (FrameworkApplication.FlowDirection == System.Windows.FlowDirection.LeftToRight) return layoutOrientation;
            switch (layoutOrientation)
            {
              case LayoutOrientation.RightToLeft:
                return LayoutOrientation.LeftToRight;
              case LayoutOrientation.LeftToRight:
                return LayoutOrientation.RightToLeft;
              default:
                return layoutOrientation;
            }
          }

          List<LayoutItem> layouts = new List<LayoutItem>();
          // One labeling stage instance is shared by every algorithm in the list.
          GenericLabeling layoutStageForLabels = GetLayoutStageForLabels();

          // Items are named from the enum through GetIntelLayoutAlgorithm; a name already in the
          // list is not added again, so the first item with a name wins.
          void AddToLayouts(ILayoutAlgorithm layoutAlgorithm, LinkChartLayoutAlgorithm linkChartLayoutAlgorithm)
          {
            var name = ArcGIS.Desktop.Intelligence.Helpers.ExtensionsForLinkChart.SharedCIMAndMappingConversions
              .GetIntelLayoutAlgorithm(linkChartLayoutAlgorithm);
            LayoutItem layoutItem = new LayoutItem(name, linkChartLayoutAlgorithm, layoutAlgorithm);
            if (!layouts.Any(x => string.Equals(x.LayoutName, layoutItem.LayoutName)))
              layouts.Add(layoutItem);
          }

          AddToLayouts(GetCircularLayout_Default(layoutStageForLabels), LinkChartLayoutAlgorithm.Circular_Default);
          AddToLayouts(GetCircularLayout_Substructures(layoutStageForLabels),
                       LinkChartLayoutAlgorithm.Circular_Substructures);
          AddToLayouts(GetOrganicLayout_Default(layoutStageForLabels), LinkChartLayoutAlgorithm.Organic);
          AddToLayouts(GetOrganicLayout_Substructures(layoutStageForLabels),
                       LinkChartLayoutAlgorithm.Organic_Substructures);
          AddToLayouts(GetOrganicLayout_ClusteredSubstructures(layoutStageForLabels),
                       LinkChartLayoutAlgorithm.Organic_Clustered_Substructures);
          AddToLayouts(GetOrganicLayout_Clustered_Default(layoutStageForLabels),
                       LinkChartLayoutAlgorithm.Organic_Clustered);

          AddToLayouts(GetTreeLayout_MultiParentTree(layoutStageForLabels),
                       LinkChartLayoutAlgorithm.Tree_Multi_Parent_Tree_LeftToRight);
          AddToLayouts(GetTreeLayout_MultiParentTree(layoutStageForLabels, LayoutOrientation.BottomToTop),
                       LinkChartLayoutAlgorithm.Tree_Multi_Parent_Tree_RightToLeft);
          AddToLayouts(
            GetTreeLayout_MultiParentTree(layoutStageForLabels,
                                          GetCorrectedLayoutOrientation(LayoutOrientation.LeftToRight)),
            LinkChartLayoutAlgorithm.Tree_Multi_Parent_Tree_TopToBottom);
          AddToLayouts(
            GetTreeLayout_MultiParentTree(layoutStageForLabels,
                                          GetCorrectedLayoutOrientation(LayoutOrientation.RightToLeft)),
            LinkChartLayoutAlgorithm.Tree_Multi_Parent_Tree_BottomToTop);

          AddToLayouts(GetTreeLayout_Mindmap(layoutStageForLabels), LinkChartLayoutAlgorithm.Tree_Mindmap_LeftToRight);
          AddToLayouts(GetTreeLayout_Mindmap(layoutStageForLabels, LayoutOrientation.BottomToTop),
                       LinkChartLayoutAlgorithm.Tree_Mindmap_RightToLeft);
          AddToLayouts(
            GetTreeLayout_Mindmap(layoutStageForLabels,
                                  GetCorrectedLayoutOrientation(LayoutOrientation.LeftToRight)),
            LinkChartLayoutAlgorithm.Tree_Mindmap_TopToBottom);
          AddToLayouts(
            GetTreeLayout_Mindmap(layoutStageForLabels,
                                  GetCorrectedLayoutOrientation(LayoutOrientation.RightToLeft)),
            LinkChartLayoutAlgorithm.Tree_Mindmap_BottomToTop);

          AddToLayouts(GetTreeLayout_Compact(layoutStageForLabels), LinkChartLayoutAlgorithm.Tree_Compact_LeftToRight);
          AddToLayouts(GetTreeLayout_Compact(layoutStageForLabels, LayoutOrientation.BottomToTop),
                       LinkChartLayoutAlgorithm.Tree_Compact_RightToLeft);
          AddToLayouts(
            GetTreeLayout_Compact(layoutStageForLabels,
                                  GetCorrectedLayoutOrientation(LayoutOrientation.LeftToRight)),
            LinkChartLayoutAlgorithm.Tree_Compact_TopToBottom);
          AddToLayouts(
            GetTreeLayout_Compact(layoutStageForLabels,
                                  GetCorrectedLayoutOrientation(LayoutOrientation.RightToLeft)),
            LinkChartLayoutAlgorithm.Tree_Compact_BottomToTop);

          AddToLayouts(GetBalloonLayout_Default(layoutStageForLabels),
                       LinkChartLayoutAlgorithm.Balloon_Default);
          AddToLayouts(GetBalloonLayout_RayLike(layoutStageForLabels),
                       LinkChartLayoutAlgorithm.Balloon_Ray_Like);

          AddToLayouts(GetRadialLayout_Default(layoutStageForLabels), LinkChartLayoutAlgorithm.Radial_Default);
          AddToLayouts(GetRadialLayout_Dendrogram(layoutStageForLabels),
                       LinkChartLayoutAlgorithm.Radial_Dendrogram);

          AddToLayouts(GetHierarchicLayout_Default(layoutStageForLabels),
                       LinkChartLayoutAlgorithm.Hierarchy_LeftToRight);
          AddToLayouts(GetHierarchicLayout_Default(layoutStageForLabels, LayoutOrientation.BottomToTop),
                       LinkChartLayoutAlgorithm.Hierarchy_RightToLeft);
          AddToLayouts(
            GetHierarchicLayout_Default(layoutStageForLabels,
                                        GetCorrectedLayoutOrientation(LayoutOrientation.LeftToRight)),
            LinkChartLayoutAlgorithm.Hierarchy_TopToBottom);
          AddToLayouts(
            GetHierarchicLayout_Default(layoutStageForLabels,
                                        GetCorrectedLayoutOrientation(LayoutOrientation.RightToLeft)),
            LinkChartLayoutAlgorithm.Hierarchy_BottomToTop);
          AddToLayouts(GetHierarchicLayout_Curves(layoutStageForLabels), LinkChartLayoutAlgorithm.Hierarchy_Curves_LeftToRight);
          AddToLayouts(GetHierarchicLayout_Curves(layoutStageForLabels, LayoutOrientation.BottomToTop),
                       LinkChartLayoutAlgorithm.Hierarchy_Curves_RightToLeft);
          AddToLayouts(
            GetHierarchicLayout_Curves(layoutStageForLabels,
                                       GetCorrectedLayoutOrientation(LayoutOrientation.LeftToRight)),
            LinkChartLayoutAlgorithm.Hierarchy_Curves_TopToBottom);
          AddToLayouts(
            GetHierarchicLayout_Curves(layoutStageForLabels,
                                       GetCorrectedLayoutOrientation(LayoutOrientation.RightToLeft)),
            LinkChartLayoutAlgorithm.Hierarchy_Curves_BottomToTop);
          AddToLayouts(GetHierarchicLayout_Flowchart(layoutStageForLabels),
                       LinkChartLayoutAlgorithm.Hierarchy_Flowchart_LeftToRight);
          AddToLayouts(GetHierarchicLayout_Flowchart(layoutStageForLabels, LayoutOrientation.BottomToTop),
                       LinkChartLayoutAlgorithm.Hierarchy_Flowchart_RightToLeft);
          AddToLayouts(
            GetHierarchicLayout_Flowchart(layoutStageForLabels,
                                          GetCorrectedLayoutOrientation(LayoutOrientation.LeftToRight)),
            LinkChartLayoutAlgorithm.Hierarchy_Flowchart_TopToBottom);
          AddToLayouts(
            GetHierarchicLayout_Flowchart(layoutStageForLabels,
                                          GetCorrectedLayoutOrientation(LayoutOrientation.RightToLeft)),
            LinkChartLayoutAlgorithm.Hierarchy_Flowchart_BottomToTop);

          return layouts;
        }

        /// <summary>
        /// Wraps a core layout in a PartialLayout that lays out only affected items while the rest
        /// stay put. Components are assigned by clustering, no orientation is forced, and the other
        /// settings come from the fields above.
        /// </summary>
        private static PartialLayout GetPartialLayout(ILayoutAlgorithm coreLayout,
          SubgraphPlacement subgraphPlacement = SubgraphPlacement.AroundGroupedItems)
        {
          var partialLayout = new PartialLayout()
          {
            EdgeRoutingStrategy = _edgeRoutingStrategy,
            ComponentAssignmentStrategy = ComponentAssignmentStrategy.Clustering,
            MaximumDuration = _maximumDuration,
            LayoutOrientation = yWorks.Layout.Partial.LayoutOrientation.None,
            SubgraphPlacement = subgraphPlacement,
            ComponentCompaction = _componentCompaction,
            RouteInterEdgesImmediately = _routeInterEdgesImmediately,
            MinimumNodeDistance = _minimumNodeDistance,
            CoreLayout = coreLayout
          };
          return partialLayout;
        }

        /// <summary>
        /// Returns the algorithm, data and viewport animation flag for a layout run. Without
        /// fixedNodes the item's own algorithm and data are used. With fixedNodes the algorithm is
        /// replaced by the partial one and its PartialLayoutData is combined with any algorithm
        /// data. fixedEdges only takes effect together with fixedNodes here.
        /// </summary>
        internal static LayoutConfiguration GetLayoutAlgorithm(IGraph graph, IGraphSelection graphSelection, LayoutItem layoutItem, bool fixedNodes, bool fixedEdges, bool animateViewPort = true)
        {
          LayoutData partialLayoutData = null;
          ILayoutAlgorithm algorithmToApply = layoutItem.LayoutAlgorithm;
          bool viewPortAnimation = animateViewPort;
          if (fixedNodes)
          {
            // create a reduced layout algorithm using the PartialLayout class and the given (selced) algorithm
            LayoutConfiguration configuration = GetPartialLayoutAlgorithm(graph, layoutItem, fixedNodes, fixedEdges);
            algorithmToApply = configuration.LayoutAlgorithmToApply;
            partialLayoutData = configuration.LayoutDataToApply;
            viewPortAnimation = configuration.AnimateViewPort;
          }
          LayoutData layoutData = CreateLayoutData(graph, graphSelection, algorithmToApply, layoutItem.LinkChartLayoutAlgorithm);
          if (partialLayoutData == null)
            partialLayoutData = layoutData;
          else if (layoutData != null)
            partialLayoutData = partialLayoutData.CombineWith(layoutData);
          return new LayoutConfiguration(algorithmToApply, partialLayoutData, viewPortAnimation);
        }

        /// <summary>
        /// Wraps the item's algorithm in a PartialLayout inside a ParallelEdgeRouter. The flags
        /// decide which partial mappers become PartialLayoutData: both, nodes only or edges only.
        /// Items the mappers mark true (not fixed) are the ones that move. The result always asks
        /// for viewport animation.
        /// </summary>
        internal static LayoutConfiguration GetPartialLayoutAlgorithm(IGraph graph, LayoutItem layoutItem, bool fixedNodes, bool fixedEdges)
        {
          var partialNodesMapper = graph.GetPartialNodesMapper();
          var partialEdgesMapper = graph.GetPartialEdgesMapper();
          ILayoutAlgorithm coreLayout = null;
          PartialLayoutData partialLayoutData = null;
          if (fixedNodes & fixedEdges)
          {
            partialLayoutData = new PartialLayoutData
            {
              AffectedNodes = { Mapper = partialNodesMapper },
              AffectedEdges = { Mapper = partialEdgesMapper }
            };
            coreLayout = layoutItem.LayoutAlgorithm;
          }
          else if (fixedNodes)
          {
            partialLayoutData = new PartialLayoutData
            {
              AffectedNodes = { Mapper = partialNodesMapper }
            };
            coreLayout = layoutItem.LayoutAlgorithm;
          }
          else if (fixedEdges)
          {
            partialLayoutData = new PartialLayoutData
            {
              AffectedEdges = { Mapper = partialEdgesMapper }
            };
            coreLayout = layoutItem.LayoutAlgorithm;
          }
          PartialLayout partialLayout = GetPartialLayout(coreLayout, SubgraphPlacement.AroundGroupedItems);
          ParallelEdgeRouter layoutStage = new ParallelEdgeRouter();
          layoutStage.CoreLayout = partialLayout;
          SetParallelEdgeRouter(layoutStage);
          return new LayoutConfiguration(layoutStage, partialLayoutData, true);
        }

        /// <summary>
        /// Lays out only the current selection: with fixedNodes the selected nodes are affected,
        /// with fixedEdges the selected edges, using SelectionOnly placement. No parallel router is
        /// added and the viewport is not animated.
        /// </summary>
        internal static LayoutConfiguration GetSelectionLayoutAlgorithm(IGraphSelection graphSelection, LayoutItem layoutItem, bool fixedNodes, bool fixedEdges)
        {
          var algorithm = layoutItem.LayoutAlgorithm;
          var partialLayoutData = new PartialLayoutData();
          if (fixedNodes)
          {
            partialLayoutData.AffectedNodes.Source = graphSelection.SelectedNodes;
          }

          if (fixedEdges)
          {
            partialLayoutData.AffectedEdges.Source = graphSelection.SelectedEdges;
          }
          LayoutConfiguration configuration = new LayoutConfiguration(GetPartialLayout(algorithm, SubgraphPlacement.SelectionOnly), partialLayoutData, false);
          return configuration;
        }

        /// <summary>
        /// Reroutes edges without moving nodes, choosing a router by family: bus routing for
        /// hierarchic and tree layouts, organic routing for the plain organic and radial layouts,
        /// and straight lines at affected nodes for every other value. The router is wrapped in a
        /// ParallelEdgeRouter limited to the affected edges, and its data is combined with the
        /// router's.
        /// </summary>
        internal static LayoutConfiguration GetEdgeOnlyLayoutAlgorithm(IMapper<INode, bool> partialNodesMapper, IMapper<IEdge, bool> partialEdgesMapper, LayoutItem layoutItem)
        {
          LayoutConfiguration layout;
          switch (layoutItem.LinkChartLayoutAlgorithm)
          {
            // a bus router
            case LinkChartLayoutAlgorithm.Hierarchy_LeftToRight:
            case LinkChartLayoutAlgorithm.Hierarchy_RightToLeft:
            case LinkChartLayoutAlgorithm.Hierarchy_TopToBottom:
            case LinkChartLayoutAlgorithm.Hierarchy_BottomToTop:
            case LinkChartLayoutAlgorithm.Hierarchy_Curves_LeftToRight:
            case LinkChartLayoutAlgorithm.Hierarchy_Curves_RightToLeft:
            case LinkChartLayoutAlgorithm.Hierarchy_Curves_TopToBottom:
            case LinkChartLayoutAlgorithm.Hierarchy_Curves_BottomToTop:
            case LinkChartLayoutAlgorithm.Hierarchy_Flowchart_LeftToRight:
            case LinkChartLayoutAlgorithm.Hierarchy_Flowchart_RightToLeft:
            case LinkChartLayoutAlgorithm.Hierarchy_Flowchart_TopToBottom:
            case LinkChartLayoutAlgorithm.Hierarchy_Flowchart_BottomToTop:
            case LinkChartLayoutAlgorithm.Tree_Mindmap_LeftToRight:
            case LinkChartLayoutAlgorithm.Tree_Mindmap_RightToLeft:
            case LinkChartLayoutAlgorithm.Tree_Mindmap_TopToBottom:
            case LinkChartLayoutAlgorithm.Tree_Mindmap_BottomToTop:
            case LinkChartLayoutAlgorithm.Tree_Compact_LeftToRight:
            case LinkChartLayoutAlgorithm.Tree_Compact_RightToLeft:
            case LinkChartLayoutAlgorithm.Tree_Compact_TopToBottom:
            case LinkChartLayoutAlgorithm.Tree_Compact_BottomToTop:
            case LinkChartLayoutAlgorithm.Tree_Multi_Parent_Tree_LeftToRight:
            case LinkChartLayoutAlgorithm.Tree_Multi_Parent_Tree_RightToLeft:
            case LinkChartLayoutAlgorithm.Tree_Multi_Parent_Tree_TopToBottom:
            case LinkChartLayoutAlgorithm.Tree_Multi_Parent_Tree_BottomToTop:
              layout = GetBusEdgeRouter(partialEdgesMapper);
              break;

            case LinkChartLayoutAlgorithm.Organic:
            case LinkChartLayoutAlgorithm.Radial_Default:
            case LinkChartLayoutAlgorithm.Radial_Dendrogram:
              layout = GetOrganicEdgeRouter(partialEdgesMapper);
              break;
            case LinkChartLayoutAlgorithm.Balloon_Default:
            case LinkChartLayoutAlgorithm.Balloon_Ray_Like:
            case LinkChartLayoutAlgorithm.Circular_Default:
            case LinkChartLayoutAlgorithm.Circular_Substructures:
            case LinkChartLayoutAlgorithm.Organic_Substructures:
            case LinkChartLayoutAlgorithm.Organic_Clustered_Substructures:
            case LinkChartLayoutAlgorithm.Organic_Clustered:
            default:
              layout = GetStraightLineEdgeRouter(partialNodesMapper);
              break;
          }

          ParallelEdgeRouter layoutStage = new ParallelEdgeRouter();
          layoutStage.CoreLayout = layout.LayoutAlgorithmToApply;
          SetParallelEdgeRouter(layoutStage);
          LayoutData layoutData = new ParallelEdgeRouterData { AffectedEdges = { Mapper = partialEdgesMapper } }.CombineWith(layout.LayoutDataToApply);
          return new LayoutConfiguration(layoutStage, layoutData, false);
        }

        /// <summary>
        /// Organic routing of the affected edges, with edges not allowed to run through nodes.
        /// </summary>
        private static LayoutConfiguration GetOrganicEdgeRouter(IMapper<IEdge, bool> partialEdgesMapper)
        {
          var router = new OrganicEdgeRouter();
          router.EdgeNodeOverlapAllowed = false;
          var data = new OrganicEdgeRouterData();
          data.AffectedEdges.Mapper = partialEdgesMapper;
          return new LayoutConfiguration(router, data, false);
        }

        /// <summary>
        /// Straight-line routing of edges that touch affected nodes, so this router reads the node
        /// mapper and not the edge mapper.
        /// </summary>
        private static LayoutConfiguration GetStraightLineEdgeRouter(IMapper<INode, bool> partialNodesMapper)
        {
          var router = new StraightLineEdgeRouter();
          router.Scope = yWorks.Layout.Router.Scope.RouteEdgesAtAffectedNodes;
          var data = new StraightLineEdgeRouterData();
          data.AffectedNodes.Mapper = partialNodesMapper;
          return new LayoutConfiguration(router, data, false);
        }

        /// <summary>
        /// Bus routing of affected edges on a grid, with collinear bends removed and existing
        /// routes recomputed. Strong port constraints make edges leave the source's south side and
        /// enter the target's north side, matching the top-to-bottom look of the tree and
        /// hierarchic layouts.
        /// </summary>
        private static LayoutConfiguration GetBusEdgeRouter(IMapper<IEdge, bool> partialEdgesMapper)
        {
          var router = new BusRouter();
          router.Scope = yWorks.Layout.Router.Scope.RouteAffectedEdges;
          router.RemoveCollinearBends = true;
          router.GridRouting = true;
          router.MinimumBackboneSegmentLength = 1;
          router.MinimumBusConnectionsCount = 1;
          router.MinimumDistanceToEdge = 4;
          router.MinimumDistanceToNode = 10;
          router.Rerouting = true;
          BusRouterData data = new BusRouterData();
          data.AffectedEdges.Mapper = partialEdgesMapper;
          data.SourcePortConstraints.Constant = PortConstraint.Create(PortSide.South, true);
          data.TargetPortConstraints.Constant = PortConstraint.Create(PortSide.North, true);
          return new LayoutConfiguration(router, data, false);
        }

        /// <summary>
        /// Builds an orthogonal EdgeRouter over the affected edges, with the same south-to-north
        /// port constraints as the bus router.
        /// </summary>
        private static LayoutConfiguration GetPolylineEdgeRouter(IMapper<INode, bool> partialNodesMapper, IMapper<IEdge, bool> partialEdgesMapper, yWorks.Layout.Router.Polyline.EdgeRoutingStyle edgeRoutingStyle = yWorks.Layout.Router.Polyline.EdgeRoutingStyle.Orthogonal)
        {
          var router = new EdgeRouter();
          router.Scope = yWorks.Layout.Router.Scope.RouteAffectedEdges;
          router.DefaultEdgeLayoutDescriptor.RoutingStyle = yWorks.Layout.Router.Polyline.EdgeRoutingStyle.Orthogonal;
          router.Rerouting = true;
          EdgeRouterData data = new EdgeRouterData();
          data.AffectedEdges.Mapper = partialEdgesMapper;
          data.SourcePortConstraints.Constant = PortConstraint.Create(PortSide.South, true);
          data.TargetPortConstraints.Constant = PortConstraint.Create(PortSide.North, true);
          return new LayoutConfiguration(router, data, false);
        }

        /// <summary>
        /// Balloon layout drawn top to bottom with the shared label stage; the appended
        /// TreeReductionStage lets graphs that are not trees be laid out as trees.
        /// </summary>
        private static yWorks.Layout.Tree.BalloonLayout GetBalloonLayout_Default(ILayoutStage labelLayoutStage)
        {
          var result = new yWorks.Layout.Tree.BalloonLayout { Labeling = labelLayoutStage, LayoutOrientation = LayoutOrientation.TopToBottom };
          TreeReductionStage treeReductionStage = new TreeReductionStage();
          result.AppendStage(treeReductionStage);
          return result;
        }

        /// <summary>
        /// Ray-like variant: children share a 100-degree wedge, all nodes are interleaved, and node
        /// and edge labels follow the rays.
        /// </summary>
        private static yWorks.Layout.Tree.BalloonLayout GetBalloonLayout_RayLike(ILayoutStage labelLayoutStage)
        {
          var result = GetBalloonLayout_Default(labelLayoutStage);
          result.PreferredChildWedge = 100;
          result.InterleavedMode = yWorks.Layout.Tree.InterleavedMode.AllNodes;
          result.NodeLabelingPolicy = yWorks.Layout.NodeLabelingPolicy.RayLike;
          result.IntegratedEdgeLabeling = true;
          return result;
        }

        /// <summary>
        /// Balloon data is empty unless SelectedNodesAsRootNodes is set; CreateLayoutData does not
        /// pass it, so balloon runs get empty data. With the flag, the first selected node becomes
        /// the tree root.
        /// </summary>
        private static LayoutData CreateLayoutData_Balloon(IGraph graph,
          IGraphSelection graphSelection,
          ILayoutAlgorithm layout,
          LinkChartLayoutAlgorithm linkChartLayoutAlgorithm,
          bool SelectedNodesAsRootNodes = false)
        {
          var layoutData = new BalloonLayoutData();
          if (!SelectedNodesAsRootNodes) return layoutData;
          // The selected node(s)
          if (graphSelection == null) return layoutData;
          ISelectionModel<INode> nodes = graphSelection.SelectedNodes;
          if (nodes.Count > 0)
            layoutData.TreeRoot.Item = nodes.FirstOrDefault();

          return layoutData;
        }

        /// <summary>
        /// The shared label stage is set on the circular layout and on its inner balloon and
        /// single-cycle layouts, so labels are placed whichever one runs.
        /// </summary>
        private static CircularLayout GetCircularLayout_Default(ILayoutStage labelLayoutStage)
        {
          var result = new CircularLayout
          {
            Labeling = labelLayoutStage,
            BalloonLayout = { Labeling = labelLayoutStage },
            SingleCycleLayout = { Labeling = labelLayoutStage },
            LayoutOrientation = LayoutOrientation.TopToBottom
          };
          return result;
        }
        private static CircularLayout GetCircularLayout_Substructures(ILayoutStage labelLayoutStage)
        {
          // Same as the default, with star substructures arranged radially.
          var result = GetCircularLayout_Default(labelLayoutStage);
          result.StarSubstructureStyle = yWorks.Layout.Circular.StarSubstructureStyle.Radial;
          return result;
        }

        /// <summary>
        /// Circular data is built only when needed: custom groups take each node's parent as its
        /// group, and the marked-exterior policy routes the selected edges outside the circle.
        /// Otherwise null is returned, as it is for a null layout.
        /// </summary>
        private static LayoutData CreateLayoutData_Circular(IGraph graph,
          IGraphSelection graphSelection,
          CircularLayout layout,
          LinkChartLayoutAlgorithm linkChartLayoutAlgorithm)
        {
          if (layout == null)
            return null;
          CircularLayoutData layoutData = null;
          if (layout.LayoutStyle == yWorks.Layout.Circular.LayoutStyle.CustomGroups && graph != null)
          {
            layoutData = new CircularLayoutData
            {
              CustomGroups = { Delegate = graph.GetParent }
            };
          }
          if (layout.EdgeRoutingPolicy == yWorks.Layout.Circular.EdgeRoutingPolicy.MarkedExterior && graphSelection != null)
          {
            if (layoutData == null)
              layoutData = new CircularLayoutData();
            layoutData.ExteriorEdges.Source = graphSelection.SelectedEdges;
          }
          return layoutData;
        }

        /// <summary>
        /// The hierarchic layouts built here lay the whole graph out from scratch (no incremental
        /// mode), so they take no hints from the graph or the selection and need no data; null is
        /// returned, as for a circular layout without custom groups or marked edges.
        /// </summary>
        private static LayoutData CreateLayoutData_Hierarchic(IGraph graph,
          IGraphSelection graphSelection,
          HierarchicLayout layout,
          LinkChartLayoutAlgorithm linkChartLayoutAlgorithm)
        {
          return null;
        }

        /// <summary>
        /// Shared base for the three hierarchic variants: label stage plus orientation.
        /// </summary>
        private static HierarchicLayout GetHierarchicLayout_Base(ILayoutStage labelLayoutStage, LayoutOrientation layoutOrientation = LayoutOrientation.TopToBottom)
        {
          var layout = new HierarchicLayout
          {
            Labeling = labelLayoutStage,
            LayoutOrientation = layoutOrientation
          };
          return layout;
        }

        private static HierarchicLayout GetHierarchicLayout_Default(ILayoutStage labelLayoutStage, LayoutOrientation layoutOrientation = LayoutOrientation.TopToBottom)
        {
          // Polyline routing with automatic edge grouping, so edges sharing an end can be bundled.
          var result = GetHierarchicLayout_Base(labelLayoutStage, layoutOrientation);
          result.EdgeLayoutDescriptor.RoutingStyle = new yWorks.Layout.Hierarchic.RoutingStyle(yWorks.Layout.Hierarchic.EdgeRoutingStyle.Polyline, false);
          result.AutomaticEdgeGrouping = true;
          return result;
        }

        private static HierarchicLayout GetHierarchicLayout_Curves(ILayoutStage labelLayoutStage, LayoutOrientation layoutOrientation = LayoutOrientation.TopToBottom)
        {
          // Curved routing with shortcuts and symmetric U-turns; a minimum slope of 0.1 keeps
          // segments from lying flat.
          var result = GetHierarchicLayout_Base(labelLayoutStage, layoutOrientation);
          result.EdgeLayoutDescriptor.MinimumSlope = 0.1;
          result.EdgeLayoutDescriptor.RoutingStyle = new yWorks.Layout.Hierarchic.RoutingStyle(yWorks.Layout.Hierarchic.EdgeRoutingStyle.Curved, false)
          {
            CurveShortcuts = true,
            CurveUTurnSymmetry = 1d
          };

          return result;
        }

        private static HierarchicLayout GetHierarchicLayout_Flowchart(ILayoutStage labelLayoutStage, LayoutOrientation layoutOrientation = LayoutOrientation.TopToBottom)
        {
          // Curved routing without shortcuts or U-turn symmetry and a steeper 0.25 minimum slope,
          // giving a flowchart look.
          var result = GetHierarchicLayout_Base(labelLayoutStage, layoutOrientation);
          result.EdgeLayoutDescriptor.MinimumSlope = 0.25;
          result.EdgeLayoutDescriptor.RoutingStyle = new yWorks.Layout.Hierarchic.RoutingStyle(yWorks.Layout.Hierarchic.EdgeRoutingStyle.Curved, false)
          {
            CurveShortcuts = false,
            CurveUTurnSymmetry = 0
          };
          return result;
        }

        /// <summary>
        /// Base for every organic variant: deterministic results, multithreading allowed, node
        /// sizes respected, no node overlaps, and edges kept off nodes.
        /// </summary>
        private static OrganicLayout GetOrganicLayout_Default(ILayoutStage labelLayoutStage)
        {
          var layout = new OrganicLayout
          {
            Labeling = labelLayoutStage,
            LayoutOrientation = LayoutOrientation.TopToBottom,
            Deterministic = true,
            MultiThreadingAllowed = true,
            ConsiderNodeSizes = true,
            NodeOverlapsAllowed = false,
            NodeEdgeOverlapAvoided = true
          };

          return layout;
        }

        /// <summary>
        /// Adds substructure styles: cycles and chains from 4 nodes become circles and straight
        /// lines, parallel structures from 3 nodes become arcs, and trees from 4 nodes become arcs.
        /// </summary>
        private static OrganicLayout GetOrganicLayout_Substructures(ILayoutStage labelLayoutStage)
        {
          var layout = GetOrganicLayout_Default(labelLayoutStage);
          layout.CycleSubstructureStyle = CycleSubstructureStyle.Circular;
          layout.CycleSubstructureSize = 4;
          layout.ChainSubstructureStyle = ChainSubstructureStyle.StretchedStraightLine;
          layout.ChainSubstructureSize = 4;
          layout.ParallelSubstructureStyle = ParallelSubstructureStyle.CircularArc;
          layout.ParallelSubstructureSize = 3;
          layout.TreeSubstructureStyle = TreeSubstructureStyle.CircularArc;
          layout.TreeSubstructureSize = 4;
          return layout;
        }

        private static OrganicLayout GetOrganicLayout_ClusteredSubstructures(ILayoutStage labelLayoutStage)
        {
          // Clusters by edge betweenness and lets clusters without inter-edges from 4 nodes be
          // laid out as group substructures.
          var layout = GetOrganicLayout_Default(labelLayoutStage);
          layout.ClusteringPolicy = ClusteringPolicy.EdgeBetweenness;
          layout.GroupSubstructureScope = GroupSubstructureScope.GroupsWithoutInterEdges;
          layout.GroupSubstructureSize = 4;
          layout.ClusterAsGroupSubstructureAllowed = true;
          return layout;
        }

        private static OrganicLayout GetOrganicLayout_Clustered_Default(ILayoutStage labelLayoutStage, double compactness = .5)
        {
          // Clusters by edge betweenness and favors quality with a ratio of 1, so the 60000 ms
          // limit set here replaces the default duration. Group substructures are off and the
          // compactness defaults to 0.5.
          var layout = GetOrganicLayout_Default(labelLayoutStage);
          layout.ClusteringPolicy = ClusteringPolicy.EdgeBetweenness;
          layout.QualityTimeRatio = 1;
          layout.MaximumDuration = 60000;
          layout.CompactnessFactor = compactness;
          layout.GroupSubstructureScope = GroupSubstructureScope.NoGroups;
          layout.GroupSubstructureSize = 4;
          return layout;
        }

        /// <summary>
        /// Organic data is empty unless EdgeDirectednessItem is set; CreateLayoutData does not pass
        /// it. With the flag, edges whose style has a target arrow are treated as directed (1) and
        /// all others as undirected (0).
        /// </summary>
        private static LayoutData CreateLayoutData_Organic(IGraph graph, IGraphSelection graphSelection, OrganicLayout layout, LinkChartLayoutAlgorithm linkChartLayoutAlgorithm, bool EdgeDirectednessItem = false)
        {
          OrganicLayoutData layoutData = new OrganicLayoutData();
          if (EdgeDirectednessItem)
            layoutData.EdgeDirectedness.Delegate = edge =>
            {
              var arrowOwner = edge.Style as IArrowOwner;
              if (arrowOwner != null && !Equals(arrowOwner.TargetArrow, Arrows.None))
                return 1;
              return 0;
            };
          return layoutData;
        }

        private static RadialLayout GetRadialLayout_Default(ILayoutStage labelLayoutStage)
        {
          // Radial layout with the shared label stage, oriented top to bottom.
          var layout = new RadialLayout();
          layout.Labeling = labelLayoutStage;
          layout.LayoutOrientation = LayoutOrientation.TopToBottom;
          return layout;
        }

        private static RadialLayout GetRadialLayout_Dendrogram(ILayoutStage labelLayoutStage)
        {
          // Dendrogram variant: hierarchical layers, polyline edges, child sectors up to a full
          // 360 degrees, 5 units between nodes and ray-like labels on leaves.
          var result = GetRadialLayout_Default(labelLayoutStage);
          result.MinimumNodeToNodeDistance = 5;
          result.MaximumChildSectorAngle = 360;
          result.EdgeRoutingStrategy = yWorks.Layout.Radial.EdgeRoutingStrategy.Polyline;
          result.LayeringStrategy = yWorks.Layout.Radial.LayeringStrategy.HierarchicalLayers;
          result.NodeLabelingPolicy = yWorks.Layout.NodeLabelingPolicy.RayLikeLeaves;
          return result;
        }

        /// <summary>
        /// Radial data is empty unless the center policy is Custom, in which case the selected
        /// nodes become the centers.
        /// </summary>
        private static LayoutData CreateLayoutData_Radial(IGraph graph, IGraphSelection graphSelection,
          RadialLayout layout, LinkChartLayoutAlgorithm linkChartLayoutAlgorithm)
        {
          var layoutData = new RadialLayoutData();
          if (layout == null)
            return layoutData;
          if (layout.CenterNodesPolicy == CenterNodesPolicy.Custom && graphSelection != null)
            layoutData.CenterNodes.Source = graphSelection.SelectedNodes;
          return layoutData;
        }

        /// <summary>
        /// Base tree layout with the shared label stage, grouping support and the given
        /// orientation. Multi-parent trees are allowed only when asked. The shared default node
        /// placer is set unless setDefaultNodePlacer is false, and a tree reduction stage with the
        /// same multi-parent setting is prepended so graphs that are not trees can still be laid
        /// out.
        /// </summary>
        private static TreeLayout GetTreeLayout_Default(ILayoutStage labelLayoutStage, bool allowMultiParent = false,
          bool setDefaultNodePlacer = true, LayoutOrientation layoutOrientation = LayoutOrientation.TopToBottom)
        {
          // Create a new tree layout algorithm
          var result = new TreeLayout
          {
            Labeling = labelLayoutStage,
            MultiParentAllowed = allowMultiParent, // set this for MultiParent Trees
            GroupingSupported = true,
            LayoutOrientation = layoutOrientation
          };

          if (setDefaultNodePlacer)
            // Define a default node placer
            result.DefaultNodePlacer = DefaultNodePlacer;

          // Create the preprocessing stage
          TreeReductionStage treeReductionStage = CreateTreeReductionStage(result.IntegratedEdgeLabeling, allowMultiParent);
          result.PrependStage(treeReductionStage);
          return result;
        }

        private static TreeLayout GetTreeLayout_MultiParentTree(ILayoutStage labelLayoutStage, LayoutOrientation layoutOrientation = LayoutOrientation.TopToBottom)
        {
          var treeLayout = GetTreeLayout_Default(labelLayoutStage, true, layoutOrientation: layoutOrientation);
          // Multi-parent trees get a horizontal distance of 50 on their node placer.
          if (treeLayout.DefaultNodePlacer is DefaultNodePlacer defaultNodePlacer)
          {
            defaultNodePlacer.HorizontalDistance = 50;
          }
          return treeLayout;
        }

        private static TreeLayout GetTreeLayout_Mindmap(ILayoutStage labelLayoutStage,
          LayoutOrientation layoutOrientation = LayoutOrientation.TopToBottom)
        {
          // The mindmap layout sets no default placer; CreateTreeLayoutData_Mindmap supplies
          // per-node placers through its NodePlacers delegate.
          return GetTreeLayout_Default(labelLayoutStage, false, false, layoutOrientation);
        }

        private static TreeLayout GetTreeLayout_Compact(ILayoutStage labelLayoutStage,
          LayoutOrientation layoutOrientation = LayoutOrientation.TopToBottom)
        {
          // Uses the compact placer; its required strategy mementos come from the default branch
          // of CreateLayoutData_Tree.
          var treeLayout = GetTreeLayout_Default(labelLayoutStage, false, false, layoutOrientation);
          treeLayout.DefaultNodePlacer = CompactNodePlacer;
          return treeLayout;
        }

        /// <summary>
        /// Classic tree layout with the shared label stage, the given orientation and a prepended
        /// tree reduction stage.
        /// </summary>
        private static ClassicTreeLayout GetTreeLayout_Classic(ILayoutStage labelLayoutStage,
          LayoutOrientation layoutOrientation = LayoutOrientation.TopToBottom)
        {
          // Create a new tree layout algorithm
          var result = new ClassicTreeLayout
          {
            Labeling = labelLayoutStage,
            LayoutOrientation = layoutOrientation
          };

          // Create the preprocessing stage

          TreeReductionStage treeReductionStage = CreateTreeReductionStage(result.IntegratedEdgeLabeling);
          result.PrependStage(treeReductionStage);
          return result;
        }

        /// <summary>
        /// When edge labels are placed by the layout itself, the reduction stage gets its own label
        /// stage for the edges it removes.
        /// </summary>
        private static TreeReductionStage CreateTreeReductionStage(bool integratedEdgeLabeling, bool allowMultiParent = false)
        {
          var treeReductionStage = new TreeReductionStage();

          if (integratedEdgeLabeling)
            // Set the algorithm that places non-tree edge labels
            treeReductionStage.NonTreeEdgeLabelingAlgorithm = GetLayoutStageForLabels();
          treeReductionStage.MultiParentAllowed = allowMultiParent;
          return treeReductionStage;
        }

        /// <summary>
        /// https://github.com/yWorks/yFiles-for-WPF-demos/blob/master/YFilesLayoutWPF/Hierarchic/Grid.cs
        /// https://github.com/yWorks/yFiles-for-WPF-demos/blob/master/YFilesLayoutWPF/Tree/MindmapLeafAlignment.cs
        /// </summary>
        private static yWorks.Layout.LayoutData CreateLayoutData_Tree(IGraph graph, LinkChartLayoutAlgorithm linkChartLayoutAlgorithm)
        {
          // Mindmap layouts get their own data. Every other tree value gets row indices for a grid
          // placer, left/right choices for a left-right placer and a memento store for the compact
          // placer, so the one data object fits whichever placer is in use.
          LayoutData layoutData;
          switch (linkChartLayoutAlgorithm) {
            case LinkChartLayoutAlgorithm.Tree_Mindmap_LeftToRight:
            case LinkChartLayoutAlgorithm.Tree_Mindmap_RightToLeft:
            case LinkChartLayoutAlgorithm.Tree_Mindmap_TopToBottom:
            case LinkChartLayoutAlgorithm.Tree_Mindmap_BottomToTop:
              layoutData = CreateTreeLayoutData_Mindmap(graph);
              break;
            default:
              layoutData = new yWorks.Layout.Tree.TreeLayoutData { GridNodePlacerRowIndices = {
                                                     Delegate = node => {
                                                       // Estimate that the nodes are distributed equally among the outgoing nodes of its parent, with a square grid of k shown on the first rows.
                                                       var parent = graph.Predecessors(node).FirstOrDefault();
                                                       // A node's row is its index among its parent's
                                                       // children modulo round(sqrt(count)). Example: 9
                                                       // children give k = 3, so indices 0..8 land in rows
                                                       // 0,1,2,0,1,2,0,1,2; with 1 or 2 children k rounds
                                                       // to 1 and every child is in row 0. A node without a
                                                       // parent gets row 0.
                                                       if (parent != null) {
                                                         var siblings = graph.Successors(parent).ToList();
                                                         return siblings.IndexOf(node)
                                                           % (int)Math.Round(Math.Sqrt(siblings.Count));
                                                       }

                                                       return 0;
                                                     }
                                                   },
                                                   LeftRightNodePlacerLeftNodes = {
                                                     Delegate = node => {
                                                       // Estimate that the nodes are distributed equally among the outgoing nodes of its parent.
                                                       var parent = graph.Predecessors(node).FirstOrDefault();
                                                       // Children at odd positions among their siblings go
                                                       // left, e.g. of four children the second and fourth;
                                                       // roots go right.
                                                       return parent != null
                                                              && graph.Successors(parent).ToList().IndexOf(node) % 2 != 0;
                                                     }
                                                   },
                                                   CompactNodePlacerStrategyMementos =
                                                     new DictionaryMapper<INode, object>()
                                                 };
              break;
          }

          return layoutData;
        }

        /// <summary>
        /// Splits the mindmap into left and right halves. The root is the first node with no
        /// incoming edge; First throws when every node has one. Subtrees of the root's children
        /// alternate sides, starting left. A node reached from both a left and a right subtree
        /// counts as left, since membership is only ever added.
        /// </summary>
        private static yWorks.Layout.Tree.TreeLayoutData CreateTreeLayoutData_Mindmap(IGraph graph)
        {
          var leftNodes = new HashSet<INode>();
          // The root placer and TreeRoot below both use this node.
          var root = graph.Nodes.First(node => graph.InDegree(node) == 0);
          var currentLeftNode = true;
          foreach (var child in graph.Successors(root)) {
            // This list is used as a stack. Items are taken from the end, so each subtree is
            // walked depth first. A node already walked in this subtree is skipped, so a cycle
            // below the root ends the walk.
            var @queue = new List<INode> {child};
            var visited = new HashSet<INode>();
            while (@queue.Count > 0) {
              var item = @queue[@queue.Count - 1];
              @queue.RemoveAt(@queue.Count - 1);
              if (!visited.Add(item))
                continue;
              if (currentLeftNode)
                leftNodes.Add(item);
              @queue.AddRange(graph.Successors(item));
            }

            // Flipping after each child sends the first, third and later odd-position subtrees
            // left and the others right.
            currentLeftNode = !currentLeftNode;
          }

          return new yWorks.Layout.Tree.TreeLayoutData {
                                           DelegatingNodePlacerPrimaryNodes = {Delegate = leftNodes.Contains},
                                           NodePlacers = {
                                                           Delegate = node => node != root
                                                                        ? leftNodes.Contains(node)
                                                                            ? DelegatingLeftPlacer
                                                                            : DelegatingRightPlacer
                                                                        : DelegatingRootPlacer
                                                         },
                                           TreeRoot = {Item = root}
                                         };
        }

        /// <summary>
        /// Aspect ratio 1 asks the compact placer for square subtrees; 50 is the mindmap spacing
        /// and 20 the spacing of the default and compact placers.
        /// </summary>
        private const double NodePlacerAspectRatioItem = 1d;
        private const int LargeSpacingItem = 50;
        private const int DefaultSpacingItem = 20;

        private static readonly RotatableNodePlacerBase.RootAlignment RootAlignment =
          RotatableNodePlacerBase.RootAlignment.Center;

        private const bool AlignPorts = false;

        /// <summary>
        /// Mindmap placer for left-side nodes, rotated 270 degrees, with orthogonal routing and
        /// 50-unit spacing between siblings and layers.
        /// </summary>
        private static readonly INodePlacer DelegatingLeftPlacer =
          new LayeredNodePlacer(RotatableNodePlacerBase.Matrix.Rot270, RotatableNodePlacerBase.Matrix.Rot270)
          {
            VerticalAlignment = .0,
            RoutingStyle = LayeredRoutingStyle.Orthogonal,
            Spacing = LargeSpacingItem,
            LayerSpacing = LargeSpacingItem,
            RootAlignment = RootAlignment,
            AlignPorts = AlignPorts
          };

        /// <summary>
        /// Mirror of the left placer for right-side nodes, rotated 90 degrees; only its layer
        /// spacing is set, so sibling spacing keeps the library default.
        /// </summary>
        private static readonly INodePlacer DelegatingRightPlacer =
          new LayeredNodePlacer(RotatableNodePlacerBase.Matrix.Rot90, RotatableNodePlacerBase.Matrix.Rot90)
          {
            VerticalAlignment = .0,
            RoutingStyle = LayeredRoutingStyle.Orthogonal,
            LayerSpacing = LargeSpacingItem,
            RootAlignment = RootAlignment,
            AlignPorts = AlignPorts
          };

        /// <summary>
        /// Root placer for the mindmap: it sends the primary nodes, the left set chosen by
        /// DelegatingNodePlacerPrimaryNodes, to the left placer and the rest to the right placer.
        /// </summary>
        private static readonly INodePlacer DelegatingRootPlacer =
          new DelegatingNodePlacer(RotatableNodePlacerBase.Matrix.Default, DelegatingLeftPlacer, DelegatingRightPlacer)
          {
            AlignPorts = AlignPorts
          };

        /// <summary>
        /// Shared default placer with 20 units between nodes and the root centered over its
        /// children.
        /// </summary>
        private static readonly INodePlacer DefaultNodePlacer = new DefaultNodePlacer
        {
          HorizontalDistance = DefaultSpacingItem,
          VerticalDistance = DefaultSpacingItem,
          RootAlignment = yWorks.Layout.Tree.RootAlignment.Center,
          AlignPorts = AlignPorts
        };

        /// <summary>
        /// Shared compact placer with 20 units between nodes, aiming for square subtrees.
        /// </summary>
        private static readonly INodePlacer CompactNodePlacer = new CompactNodePlacer
        {
          HorizontalDistance = DefaultSpacingItem,
          VerticalDistance = DefaultSpacingItem,
          PreferredAspectRatio = NodePlacerAspectRatioItem
        };

        #endregion Methods
      }
    }
  }
}
