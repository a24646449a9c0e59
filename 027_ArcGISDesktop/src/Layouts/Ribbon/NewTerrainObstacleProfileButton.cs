/*
 * A ribbon button that inserts a terrain obstacle profile frame into the active layout view. Its
 * enabled state follows the table of contents: SelectedLayer is re-checked on every selection
 * change and yields a URI for one qualifying layer. On click, CreateAsync validates that layer's
 * fields, then asks the aviation layout service on the QueuedTask for runway centerline IDs, then
 * the specifications for the first ID, then obstacle sources. The frame is built from the first
 * value of each list. When the layer, its fields, a centerline or a specification is missing, an
 * empty frame is inserted instead, and any exception ends in a failure message box.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Layouts.Ribbon
{
  internal class NewTerrainObstacleProfileButton : Button
  {
    public NewTerrainObstacleProfileButton()
    {
      // CheckEnabled runs at once so the initial state is correct before any selection change
      // arrives.
      TOCSelectionChangedEvent.Subscribe(OnTOCSelectionChanged, false);
      CheckEnabled();
    }

    ~NewTerrainObstacleProfileButton()
    {
      TOCSelectionChangedEvent.Unsubscribe(OnTOCSelectionChanged);
    }

    private void OnTOCSelectionChanged(EventArgs e)
    {
      CheckEnabled();
    }

    protected void CheckEnabled()
    {
      // The button is enabled exactly when SelectedLayer returns a non-empty URI.
      Enabled = !string.IsNullOrEmpty(SelectedLayer);
    }

    /// <summary>
    /// Returns a URI only when exactly one layer is selected and it is connected, not composite,
    /// topology or parcel, and has a table. For example, two selected layers, or one group layer,
    /// give null and the button is disabled.
    /// </summary>
    internal static string SelectedLayer
    {
      get
      {
        MapMember mapmember = null;
        if (LayoutsModule.MappingInternal.ActiveTOC.SelectedLayers.Count == 1)
        {
          mapmember = LayoutsModule.MappingInternal.ActiveTOC.SelectedLayers[0];
        }
        if (mapmember == null)
          return null;
        if (mapmember.ConnectionStatus == ConnectionStatus.Broken)
          return null;
        if (mapmember as CompositeLayer != null)
          return null;
        if (mapmember is Layer layer)
        {
          if (layer is TopologyLayer)
            return null;
          if (layer is ParcelLayer)
            return null;
          if (((IInternalLayer)layer).HasTable)
          {
            return mapmember.URI;
          }
        }
        return null;
      }
    }

    /// <summary>
    /// CreateAsync catches every exception itself, so none escape this async void handler.
    /// </summary>
    protected override async void OnClick()
    {
      await CreateAsync();
    }

    public static async Task CreateAsync()
    {
      try
      {
        var layoutView = LayoutsModule.ActiveLayoutView;
        if (layoutView == null)
          return;

        string layerUri = SelectedLayer;

        // CreateAsync can also be called while no layer qualifies; it then inserts an empty frame
        // with a null layer URI.
        if (string.IsNullOrEmpty(layerUri))
        {
          await CreateEmptyTOP(layoutView, layerUri);
          return;
        }

        // Item1 tells whether the fields are valid; Item2 to Item4 give the runway designator,
        // specification and specification query field names used below.
        var fieldsValid = await ProfileFrame.CheckFields(layoutView, layerUri);
        if (fieldsValid.Item1 == false)
        {
          await CreateEmptyTOP(layoutView, layerUri);
          return;
        }

        string runwayDesignatorFieldName = fieldsValid.Item2;
        string specificationFieldName = fieldsValid.Item3;
        string specificationqueryFieldName = fieldsValid.Item4;

        // Every service call runs on the QueuedTask and passes the project ID, the layout URI and
        // the default map frame name, which is null when there is no default frame.
        var runwayCenterLineValues = await QueuedTask.Run(() =>
        {
          return LayoutsModule.AviationLayoutService.GetRunwayCenterlineValues(Project.Current.GetID(), layoutView.Layout.URI, layoutView.DefaultMapFrame?.Name, layerUri, runwayDesignatorFieldName, specificationqueryFieldName);
        });

        // Only the first centerline ID is used. If the service returns two IDs, specifications are
        // fetched for the first ID alone.
        string runwayCenterLineID = runwayCenterLineValues?.FirstOrDefault();
        if (string.IsNullOrEmpty(runwayCenterLineID))
        {
          await CreateEmptyTOP(layoutView, layerUri);
          return;
        }

        var specifications = await QueuedTask.Run(() =>
        {
          return LayoutsModule.AviationLayoutService.GetSpecificationValues(Project.Current.GetID(), layoutView.Layout.URI, layoutView.DefaultMapFrame?.Name, layerUri, runwayCenterLineID,
                                                                            runwayDesignatorFieldName, specificationFieldName, specificationqueryFieldName);
        });

        // The first specification is selected, but the frame still receives the full de-duplicated
        // list.
        string specification = specifications?.FirstOrDefault();
        if (string.IsNullOrEmpty(specification))
        {
          await CreateEmptyTOP(layoutView, layerUri);
          return;
        }

        // These two calls differ only in the final flag: the true result becomes the obstacle list
        // and the false result becomes the obstacle-map list.
        string[] obstacles = await QueuedTask.Run(() =>
        {
          return LayoutsModule.AviationLayoutService.GetPointObstacleSources(Project.Current.GetID(), layoutView.Layout.URI, layoutView.DefaultMapFrame?.Name, layerUri,
                                                                            runwayCenterLineID, specification, null, runwayDesignatorFieldName, specificationFieldName, true);
        });

        var obstacleMaps = await QueuedTask.Run(() =>
        {
          return LayoutsModule.AviationLayoutService.GetPointObstacleSources(Project.Current.GetID(), layoutView.Layout.URI, layoutView.DefaultMapFrame?.Name, layerUri,
                                                                              runwayCenterLineID, specification, null, runwayDesignatorFieldName, specificationFieldName, false);
        });

        // Distinct drops repeated values, and null lists are passed on as null.
        var newElement = await ElementFactory.CreateTerrainObstacleProfileFrameAsync(layoutView, layoutView.DefaultMapFrame?.Name, layerUri, null, runwayCenterLineID, specification, specifications?.Distinct().ToArray(), obstacles?.Distinct().ToArray(), obstacleMaps != null ? obstacleMaps.Distinct().ToArray() : null, Progressor.None);

        // If no element is created, nothing is inserted and no message is shown.
        if (newElement == null)
          return;

        await ElementFactory.InsertElement(layoutView, newElement);
      }
      catch (Exception)
      {
        DialogManager.ShowMessageBox(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.CreateFailure, "", MessageBoxButton.OK, MessageBoxImage.Question);
      }
    }

    /// <summary>
    /// Uses empty centerline and specification strings and empty arrays, so a frame is still
    /// inserted when no runway data could be found.
    /// </summary>
    private static async Task CreateEmptyTOP(ArcGIS.Desktop.Internal.Layouts.LayoutViewInternal layoutView, string layerUri)
    {
      var newElement = await ElementFactory.CreateTerrainObstacleProfileFrameAsync(layoutView, layoutView.DefaultMapFrame?.Name, layerUri, null, "", "", new string[0], new string[0], new string[0], Progressor.None);
      if (newElement == null)
        return;
      await ElementFactory.InsertElement(layoutView, newElement);
    }
  }
}
