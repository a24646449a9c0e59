/*
 * A ribbon button that opens the share-as-route-layers geoprocessing tool dialog for the current
 * network analysis layer. OnClick reads the map and child layer identifiers from the analysis
 * context and continues only when they resolve to exactly one layer. That layer's path within the
 * map and its name become the tool's parameters. The dialog opens in a modeless panel through a
 * non-awaited call. Exceptions thrown within OnClick are shown in a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Models;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using static ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.NetworkToolUtils;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.NetworkDataSource;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.NA;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
  internal sealed class NAShareAsRouteLayersButton : Button
  {
    public NAShareAsRouteLayersButton()
    {
    }

    protected override void OnClick()
    {
      try
      {
        NetworkAnalysisTransportationModule.AnalysisContext.QueryContextData
        (
          out Project project,
          out Map map,
          out IEnumerable<NALayerIdentifier> nAChildLayers,
          out NASolveType solveType,
          out NDDataSourceConnectionData cachedNDDataSourceConnection
        );

        // Resolves the context's identifiers to layers in the map.
        var nAChildLayerArray = AnalysisContext.TransformToLayers(map, nAChildLayers).ToArray() ?? Array.Empty<Layer>();

        // With zero layers or several, there is no single target, so the click does nothing.
        if (nAChildLayerArray.Length != 1)
          return;

        var lyr = nAChildLayerArray.First<Layer>();

        string dialogToolPath = "na.ShareAsRouteLayers";

        // Builds the layer's name qualified by its ancestor group layers, located by the layer's
        // internal map-member ID.
        string qualifiedLayerName = LayerHelperExtensions.FindLayerAncestorsAndSelfPath(map, ((IInternalMapMember)lyr).ID);

        var toolExecuteFlags = GPExecuteToolFlags.Default;
        var toolDialogFlags = GPToolDialogFlags.ShowInModelessPanel;

        // Tool parameters, in order: the qualified layer path, two empty positional values, then
        // the layer's display name. The open call is started without awaiting, tagged with this
        // method's name.
        Util.NonAwaitCall(() => Geoprocessing.OpenToolDialogAsync(dialogToolPath, new string[]
        {
          qualifiedLayerName,
          "",
          "",
          lyr.Name,
        },
        null, //environments
        null, //callback
        toolExecuteFlags,
        toolDialogFlags),
        nameof(OnClick));

      }
      catch (Exception ex)
      {
        // Only the exception message is shown to the user.
        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message);
      }
    }
  }
}
