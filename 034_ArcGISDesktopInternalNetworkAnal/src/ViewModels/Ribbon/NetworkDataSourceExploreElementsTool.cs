/*
 * A ribbon button base that follows another tool's state, plus a concrete button and the network
 * dataset explore-elements sketch tool it activates. On each update, the button looks up that
 * tool's plug-in wrapper by ID and copies its enabled and checked state; on click it makes that
 * tool current. When a sketch finishes, the tool shows the explore dock pane and publishes an
 * element query event carrying the sketch geometry and both views. If the active network
 * connection becomes undefined, the tool switches to the map explore tool.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using ArcGIS.Core.Geometry;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;

using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping;

using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using static ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.NetworkToolUtils;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.NetworkDataSource;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping.NA;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
  #region AssociatedToolActivateButtonBase

  /// <summary>
  /// A button that activates an associated tool and mirrors its enabled and checked state.
  /// </summary>
  internal abstract class AssociatedToolActivateButtonBase : Button
  {
    /// <summary>
    /// Cached after the first successful lookup. A null result is looked up again on the next
    /// update.
    /// </summary>
    private IPlugInWrapper _wrapper;

    protected internal abstract string AssociatedToolID { get; }

    protected override void OnUpdate()
    {
      if (_wrapper == null)
      {
        // A null ID is passed as an empty string instead.
        _wrapper = FrameworkApplication.GetPlugInWrapper(AssociatedToolID ?? string.Empty, true);
      }

      if (_wrapper != null)
      {
        this.Enabled = _wrapper.Enabled;
        this.IsChecked = _wrapper.Checked;
        return;
      }

      // With no wrapper found, the button stays disabled and unchecked.
      this.Enabled = false;
      this.IsChecked = false;
    }

    protected override void OnClick()
    {
      // The tool switch is started without awaiting, so OnClick returns before the tool becomes
      // current.
      ThreadHelper.NonAwaitCall(() => FrameworkApplication.SetCurrentToolAsync(AssociatedToolID), null, nameof(OnClick));
    }
  }

  #endregion

  #region NetworkDataSourceExploreElementsToolActivateButton

  internal sealed class NetworkDataSourceExploreElementsToolActivateButton
      : AssociatedToolActivateButtonBase
  {
    protected internal override string AssociatedToolID
    {
      get
      {
        // Matches NetworkDataSourceExploreElementsTool.ToolID, so this button mirrors and
        // activates that tool.
        return "esri_networkanalysis_transportation_NetworkDataSource_ExploreElements_Tool";
      }
    }
  }

  #endregion

  #region NetworkDataSourceExploreElementsTool

  /// <summary>
  /// The tool that allows the user to select existing elements from a network dataset.
  /// </summary>
  internal sealed class NetworkDataSourceExploreElementsTool :
      ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.NetworkToolUtils.NetworkDataSourceSketchToolBase
  {
    #region Constructors

    internal NetworkDataSourceExploreElementsTool()
    {
      // Cursor resource for this tool, given as a component resource path.
      base._cursorFile = "/ArcGIS.Desktop.Resources;component/Cursors/Network-Analyst-Identify-Network-Data-Source-Cursor.cur";
    }

    #endregion

    #region Internal constant calls

    internal static readonly string ToolID = "esri_networkanalysis_transportation_NetworkDataSource_ExploreElements_Tool";

    /// <summary>
    /// The tool made current when the active network connection is no longer defined.
    /// </summary>
    internal static readonly string FallbackToolID = "esri_mapping_exploreTool";

    #endregion

    #region Base class overrides

    protected override Task<ArcGIS.Desktop.Internal.Mapping.Controls.IViewerFeedback> CreateViewerFeedbackAsync(ArcGIS.Desktop.Internal.Mapping.View view)
    {
      // Passes the base tool's cursor as a WPF Cursor; if _cursor is some other type, the as-cast
      // hands null to the feedback.
      return Task.FromResult((ArcGIS.Desktop.Internal.Mapping.Controls.IViewerFeedback)new NetworkExploreItemsViewerFeedback(view, false, base._cursor as System.Windows.Input.Cursor));
    }

    protected override Task OnMapSketchFinishedAsync(MapSketchFinishedEventArgs e)
    {
      NetworkElementsExploreDockPaneViewModel.Show();

      // Converts the internal active map view into its public MapView so it can travel with the
      // query event.
      var mapModule = NetworkAnalysisTransportationModule.MappingInternal;
      var targetMapView = mapModule.GetPublicMapView(mapModule.ActiveMapView);

      //do query
      ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource.NetworkDatasetQuerySketchCompletedEvent.Publish(ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource.NetworkQueryCategory.Elements, base.GetTargetView(), targetMapView, e.GeometryString);

      return Task.CompletedTask;
    }

    /// <summary>
    /// Nothing to do on tool change; a completed task satisfies the override.
    /// </summary>
    protected override Task OnToolChangedAsync(ToolEventArgs e)
    {
      return Task.CompletedTask;
    }

    protected override async Task OnActiveNetworkConnectionDataChangedAsync(NetworkConnectionDataChangedEventArgs e)
    {
      // Leaves this tool once the connection it would query is no longer defined.
      if (!NDDataSourceConnectionsManager.IsDefined(e.DSCD))
      {
        await FrameworkApplication.SetCurrentToolAsync(FallbackToolID);
      }
    }

    #endregion
  }

  #endregion
}
