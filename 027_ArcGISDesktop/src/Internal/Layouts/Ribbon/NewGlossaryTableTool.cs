using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  /// <summary>
  /// Rectangle-drawn layout tool that places a glossary table, tracking the user's chosen source
  /// and picking the best-scoring frame and layer.
  /// </summary>
  internal class NewGlossaryTableTool : NewProductionToolBase
  {
    public NewGlossaryTableTool() :
        base(SketchGeometryType.Rectangle, ServiceContracts.LayoutElementType.GlossaryTable,
            "/ArcGIS.Desktop.Resources;component/Images/crosshair.cur",
            new[] { LicenseCode.TopographicMapping , LicenseCode.ProductionMapping})
    { }

    /// <summary>
    /// Static, so the last seen source is shared by every instance of this tool.
    /// </summary>
    internal static MapMember Source { get; set; }

    /// <summary>
    /// Called by Framework when the ArcGIS Pro user interface is idle.
    /// This method can be called very frequently; any expensive computation or
    /// logic should be performed asynchronously.
    /// </summary>
    protected override void OnUpdate()
    {
      CheckSource();
      base.OnUpdate();
    }

    /// <summary>
    /// Checks if the source layer has been changed or removed during new glossary table creation
    /// </summary>
    private void CheckSource()
    {
      // In test mode the chosen source is never synced or dropped.
      if (FrameworkApplication.TestMode)
        return;

      var selectedSource = GlossaryTable.SelectedLayerOrTable;
      // Unchanged selection skips the frame and layer lookups that run on every idle update.
      if (Source == selectedSource)
        return;

      Source = selectedSource;
      if (Source == null)
        return;

      var activeLayoutView = LayoutsModule.ActiveLayoutView;
      var activeLayout = activeLayoutView?.Layout;
      var mapFrame = MapFrame.FindMapFrame(activeLayout, selectedSource.Map);
      // A source whose map has no frame on the active layout is dropped; with no active layout the
      // lookup is given a null layout.
      if (mapFrame == null)
      {
        Source = null;
        return;
      }

      Layer layer = selectedSource.Map.FindLayer(selectedSource.URI, true);
      StandaloneTable standTable = selectedSource.Map.FindStandaloneTable(selectedSource.URI);
      // Dropped when the URI resolves to neither a layer nor a standalone table in its map.
      if (layer == null && standTable == null)
      {
        Source = null;
        return;
      }
    }

    internal override MapSurroundInfo MapSurroundInfo {
      get {
        List<string> expectedNames = new List<string>() { "GlossaryTable"};
        List<string> expectedFieldNames = new List<string>() { "Term", "Definition" };
        List<FieldType> expectedFieldTypes = new List<FieldType>() { FieldType.String, FieldType.String };

        // Matches the expected fields in order and stops at the first miss, so a Definition match
        // counts only if Term matched first. Result has 0 to 2 names, or null when there are no
        // field descriptions.
        Func<MapMember, List<string>> iterateOverFields = (MapMember layer) => {
          // check if layer is a table
          if (layer is IDisplayTable) {
            return QueuedTask.Run(() => {
              // Only feature layers give field descriptions; any other table returns null here.
              var layerFields = (layer as BasicFeatureLayer)?.GetFieldDescriptions();
              if (layerFields == null)
                return null;

              List<FieldDescription> remainingFields = new List<FieldDescription>();
              remainingFields.AddRange(layerFields);

              List<string> matchedNames = new List<string>();
              for (int i = 0; i < expectedFieldNames.Count; i++) {
                // Name is compared ignoring case, type must match exactly; the stored name keeps
                // the layer's own casing.
                var @field = remainingFields.Find((FieldDescription item) => {
                  return string.Equals(item.Name, expectedFieldNames[i], StringComparison.OrdinalIgnoreCase) && item.Type == expectedFieldTypes[i];
                });

                // didn't find a match
                if (@field == null)
                  break;

                // add the match
                matchedNames.Add(@field.Name);
              }

              return matchedNames;
            }).Result;
          }

          return null;
        };

        // track the highest scoring mapInfo found so far
        Func<GlossaryTableInfo, double> scoreMapInfo = (GlossaryTableInfo scoreInfo) => {
          // Weights 0.4, 0.3, 0.2, 0.1: frame with layer and Term only scores 0.9, all four give
          // 1.0.
          return 0.4 * ((!string.IsNullOrEmpty(scoreInfo.MapFrameName)) ? 1 : 0) + 0.3 * ((!string.IsNullOrEmpty(scoreInfo.MapMemberUri)) ? 1 : 0)
              + 0.2 * ((!string.IsNullOrEmpty(scoreInfo.TermField)) ? 1 : 0) + 0.1 * ((!string.IsNullOrEmpty(scoreInfo.DefinitionField)) ? 1 : 0);
        };
        var highestScoringMapInfo = new GlossaryTableInfo();

        var layoutView = LayoutsModule.ActiveLayoutView;
        Layout activeLayout = layoutView?.Layout;
        if (activeLayout != null) {
          foreach (var mf in activeLayout.Elements.Where(elem => elem is MapFrame).OfType<MapFrame>()) {
            // track available information for each map frame
            var trialMapInfo = new GlossaryTableInfo(mf?.Name, null);
            if (mf?.Map?.Layers != null)
              foreach (var layer in mf.Map.Layers) {
                // only consider feature layers that can be found locally
                if (layer is FeatureLayer && layer.ConnectionStatus == ConnectionStatus.Connected && !string.IsNullOrEmpty(layer.URI) &&
                    !layer.URI.Equals("X") && expectedNames.Contains(layer.Name, StringComparer.OrdinalIgnoreCase)) {
                  // first check if there are valid values from the fields
                  var res = iterateOverFields(layer);
                  // A null result (no field descriptions) would throw here; an empty list falls
                  // through to the fallback.
                  if (res.Count != 0) {
                    trialMapInfo.MapMemberUri = layer.URI;
                    // Always true once Count is nonzero.
                    if (res.Count >= 1) {
                      trialMapInfo.TermField = res[0];
                    }
                    if (res.Count < 2) {
                      break;
                    }
                    trialMapInfo.DefinitionField = res[1];
                    break;
                  }

                  // if not, just take it as a fallback source
                  if (string.IsNullOrEmpty(trialMapInfo.MapMemberUri)) {
                    // Only the first qualifying layer without matching fields is kept; a later
                    // layer with matching fields still replaces it.
                    trialMapInfo.MapMemberUri = layer.URI;
                  }
                }
              }

            // then select if it's higher scoring than what we already have
            if (scoreMapInfo(highestScoringMapInfo) < scoreMapInfo(trialMapInfo)) {
              highestScoringMapInfo = trialMapInfo;
            }
          }
        }

        return highestScoringMapInfo;
      }
    }

    ~NewGlossaryTableTool() { }
  }
}
