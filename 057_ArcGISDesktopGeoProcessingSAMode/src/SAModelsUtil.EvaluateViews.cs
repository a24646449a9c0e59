using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using QuaneniaSoftware.Windows.Controls.Docking;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;


namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  partial class SAModelsUtil
  {

    /// <summary>
    /// Returns (ramp, class colours keyed by count, unique colours, class colours with labels).
    /// Only the unique slot or the two class slots are filled, depending on needUniqueRamp. Every
    /// slot is null if the lookup returns null.
    /// </summary>
    internal async Task<Tuple<CIMColorRamp, Dictionary<int, CIMColor[]>, Dictionary<int, CIMColor>, Dictionary<int, Tuple<string, CIMColor>>>> GetColorInfo(Layer critLayer, bool needUniqueRamp)
    {
      //Find the color ramp to use
      CIMColorRamp ramp = null;
      Dictionary<int, CIMColor[]> colors = null;
      Dictionary<int, CIMColor> uniqColors = null;
      Dictionary<int, Tuple<string, CIMColor>> classColors = null;
      if (needUniqueRamp)
      {
        Tuple<CIMColorRamp, Dictionary<int, CIMColor>> colorInfo = await GetUniqueColorRampAndColors(critLayer);
        if (colorInfo != null)
        {
          ramp = colorInfo.Item1;
          uniqColors = colorInfo.Item2;
        }
      }
      else
      {
        Tuple<CIMColorRamp, Dictionary<int, CIMColor[]>, Dictionary<int, Tuple<string, CIMColor>>> colorInfo = await GetColorRampAndColors(critLayer);
        if (colorInfo != null)
        {
          ramp = colorInfo.Item1;
          colors = colorInfo.Item2;
          classColors = colorInfo.Item3;
        }
      }
      return new Tuple<CIMColorRamp, Dictionary<int, CIMColor[]>, Dictionary<int, CIMColor>, Dictionary<int, Tuple<string, CIMColor>>>(ramp, colors, uniqColors, classColors);
    }

    /// <summary>
    /// Category 0 uses a unique-value colorizer built from the raster; other categories use the
    /// class ramp from the layer. The colorizer slot is filled only for category 0.
    /// </summary>
    internal async Task<Tuple<CIMColorRamp, Dictionary<int, CIMColor[]>, Dictionary<int, Tuple<string, CIMColor>>, CIMRasterColorizer>> GetColorInfo(Layer critLayer, int xfmCategory, string rasterName, string dataConn, List<int> uniqValues)
    {
      //Find the color ramp to use
      CIMColorRamp ramp = null;
      Dictionary<int, CIMColor[]> colors = null;
      Dictionary<int, Tuple<string, CIMColor>> classColors = null;
      CIMRasterColorizer cimRC = null;
      if (xfmCategory == 0)
      {
        cimRC = await GetUniqueColorizerForEvaluate(rasterName, uniqValues, dataConn);
        if (cimRC != null && cimRC is CIMRasterUniqueValueColorizer)
        {
          ramp = (cimRC as CIMRasterUniqueValueColorizer).ColorRamp;
          // Only the first group's classes are read, and they are keyed by their count. For
          // example, 5 unique values give the single entry {5: five colours}. Groups being empty
          // would throw here.
          var colorList = (cimRC as CIMRasterUniqueValueColorizer).Groups[0].Classes.Select(x => x.Color).ToArray();
          colors = new Dictionary<int, CIMColor[]>()
            {
              {colorList.Count(), colorList }
            };
        }
      }
      else
      {
        Tuple<CIMColorRamp, Dictionary<int, CIMColor[]>, Dictionary<int, Tuple<string, CIMColor>>> colorInfo = await GetColorRampAndColors(critLayer);
        if (colorInfo != null)
        {
          ramp = colorInfo.Item1;
          colors = colorInfo.Item2;
          classColors = colorInfo.Item3;
        }
      }

      return new Tuple<CIMColorRamp, Dictionary<int, CIMColor[]>, Dictionary<int, Tuple<string, CIMColor>>, CIMRasterColorizer>(ramp, colors, classColors, cimRC);
    }

    internal void ActivateSuitabilityMainView()
    {
      SuitabilityDockPaneViewModel sdvm = GetSuitabilityPaneVM();
      SuitabilityParameters spVM = GetPanelParameters("Suitability") as SuitabilityParameters;
      if (sdvm == null || spVM == null)
        return;

      if ((sdvm.EvaluateLeftMapView == null) || (sdvm.EvaluateRightMapView == null))
        return;

      if ((sdvm.EvaluateLeftMapView.ViewWindow == null) || (sdvm.EvaluateRightMapView.ViewWindow == null))
        return;

      // Evaluate maps are looked up by view name. If no map has that name, nothing is activated or
      // moved.
      var foundMap = GetMapByName(sdvm.EvaluateRightMapView.Name);
      if (foundMap != null)
      {
        SetActiveMapView(foundMap);

        //Move this window to the previous group so we don't loose it
        if (sdvm.EvaluateRightMapView.ViewWindow.CanMoveToPreviousContainer && !sdvm.ClosingEvaluateWindows)
          sdvm.EvaluateRightMapView.ViewWindow.MoveToPreviousContainer();
        
        //Put our fav map back on top! Suitability is the default map
        var mapView = GetSuitabilityMapView();
        if (mapView != null)
          SetActiveMapView(mapView);
      }
    }

    internal void ActivateEvaluateMapViews()
    {
      SuitabilityDockPaneViewModel sdvm = GetSuitabilityPaneVM();
      if (sdvm == null)
        return;

      if ((sdvm.EvaluateLeftMapView == null) || (sdvm.EvaluateRightMapView == null))
        return;

      if ((sdvm.EvaluateLeftMapView.ViewWindow == null) || (sdvm.EvaluateRightMapView.ViewWindow == null))
        return;

      var foundMap = GetMapByName(sdvm.EvaluateRightMapView.Name);
      if (foundMap != null)
      {
        SetActiveMapView(foundMap);
      }

      //Move this window to another vertical container, creating a side-by-side view
      sdvm.EvaluateRightMapView.ViewWindow.MoveToNewVerticalContainer();

    }

    /// <summary>
    /// Maps an evaluate group number to the keys used in LeftViewEvaluateURIs and
    /// RightViewEvaluateURIs. Each group has its own pair, 4 apart: group 0 gives 4/5, group 1
    /// gives 8/9 and so on up to group 4, which gives 20/21. Any other value, negative included,
    /// falls back to the group 0 pair 4/5.
    /// </summary>
    internal void GetContainerGroupID(int groupID, out int leftGroup, out int rightGroup)
    {
      leftGroup = 4;  // the id for left side windows
      rightGroup = 5; // right side
      if (groupID == 1)
      {
        leftGroup = 8;  // the id for left side windows
        rightGroup = 9; // right side
      }

      if (groupID == 2)
      {
        leftGroup = 12;  // the id for left side windows
        rightGroup = 13; // right side
      }
      if (groupID == 3)
      {
        leftGroup = 16;  // the id for left side windows
        rightGroup = 17; // right side
      }
      if (groupID == 4)
      {
        leftGroup = 20;  // the id for left side windows
        rightGroup = 21; // right side
      }
    }

    internal async Task<bool> RefreshEvaluateMapViews(int groupID = 0)
    {
      //Re-display both views (left/right)
      //Since the map is already open, we don't have to add it back to the project
      //We just need to make sure the correct view is on the left/right

      SuitabilityDockPaneViewModel sdvm = GetSuitabilityPaneVM();
      if (sdvm == null)
        return false;

      //Get the container groups for the left/right layers
      int leftGroup;
      int rightGroup;
      GetContainerGroupID(groupID, out leftGroup, out rightGroup);

      //Get the active/foreground map view
      if (sdvm.EvaluateLeftMapView != null)
      {
        if (sdvm.EvaluateLeftMapView.ViewMap != null)
        {
          //Use this view just to make sure our layers are loaded
          var mapView = GetSuitabilityMapView();
          SetActiveMapView(mapView);

          //Open this map view (we don't add it to the Project)
          await OpenMapviewAndWaitForDrawComplete(sdvm.EvaluateLeftMapView.ViewMap);

          //Get the new docking window that was opened
          sdvm.EvaluateLeftMapView.ViewWindow
                        = ArcGIS.Desktop.Internal.Core.WpfUtil.GetChildOfType<DocumentWindow>(Application.Current.MainWindow);
        }
      }
      if (sdvm.EvaluateRightMapView != null)
      {
        if (sdvm.EvaluateRightMapView.ViewMap != null)
        {
          //Use the left-side map to make sure our layers are loaded
          SetActiveMapView(sdvm.EvaluateLeftMapView.ViewMap);

          //Open this map view (we don't add it to the Project)
          await OpenMapviewAndWaitForDrawComplete(sdvm.EvaluateRightMapView.ViewMap);

          //Get the new docking window that was opened
          sdvm.EvaluateRightMapView.ViewWindow
                         = ArcGIS.Desktop.Internal.Core.WpfUtil.GetChildOfType<DocumentWindow>(Application.Current.MainWindow);

          // Split the right view into its own vertical container (side by side)
          sdvm.EvaluateRightMapView.ViewWindow.MoveToNewVerticalContainer();
        }
      }

      //Find the 1st layer and zoom to it (left)
      string uri;
      // A missing key, or a layer no longer found by URI, leaves the view at its current extent.
      // The search is recursive, so layers inside groups are found.
      if (sdvm.LeftViewEvaluateURIs.TryGetValue(leftGroup, out uri))
      {
        SetActiveMapView(sdvm.EvaluateLeftMapView.ViewMap);
        Layer findEvalLayer = sdvm.EvaluateLeftMapView.ViewMap.FindLayer(uri, true);
        if (findEvalLayer != null)
        {
          // ZoomToLayer runs on MappingInternal.ActiveMapView, so the view must be made active
          // first; that is why SetActiveMapView comes right before it.
          MappingInternal.ActiveMapView.ZoomToLayer(findEvalLayer);
        }
      }
      //Find the 1st layer and zoom to it (right)
      if (sdvm.RightViewEvaluateURIs.TryGetValue(rightGroup, out uri))
      {
        SetActiveMapView(sdvm.EvaluateRightMapView.ViewMap);
        Layer findEvalLayer = sdvm.EvaluateRightMapView.ViewMap.FindLayer(uri, true);
        if (findEvalLayer != null)
        {
          MappingInternal.ActiveMapView.ZoomToLayer(findEvalLayer);
        }
      }
      return true;
    }

    /// <summary>
    /// Matches by URI against the maps in the project, so an open view of the same map that is not
    /// a project item gives null. GetMap has to run on the queued task thread.
    /// </summary>
    internal async Task<ArcGIS.Desktop.Mapping.Map> FindInternalMap(ArcGIS.Desktop.Mapping.Map findMap)
    {
      if (findMap == null)
        return null;

      //Find the MAP ONLY in the project (not layer or as an open view)
      MapContainer containerMaps = Project.Current.GetMaps();
      if (containerMaps == null)
        return null;

      //Get the project items for layers and views
      return await QueuedTask.Run<ArcGIS.Desktop.Mapping.Map>(() =>
      {
        foreach (var mapPI in containerMaps)
        {
          var testMap = mapPI.GetMap();
          if (testMap.URI == findMap.URI)
            return testMap;
        }
        return null;
      });
    }


    internal void InitializeEvaluateEnvironment()
    {
      //Cleanup the map and layer members in the Suitability module
      SuitabilityDockPaneViewModel sdvm = GetSuitabilityPaneVM();
      if (sdvm == null)
        return;

      // If either evaluate view holder is missing, none of the cleanup below runs. The pane is not
      // closed and the URI dictionaries are not cleared.
      if ((sdvm.EvaluateLeftMapView == null) || (sdvm.EvaluateRightMapView == null))
        return;

      if (sdvm.EvaluateLeftMapView != null)
      {
        sdvm.EvaluateLeftMapView.ViewMap = null;
        sdvm.EvaluateLeftMapView.ViewWindow = null;
      }
      if (sdvm.EvaluateRightMapView != null)
      {
        sdvm.EvaluateRightMapView.ViewMap = null;
        sdvm.EvaluateRightMapView.ViewWindow = null;
      }

      //Close the associated pane
      EvaluatePanelViewModel evalPane = GetSuitabilityEvaluatePaneVM();
      if (evalPane != null)
        evalPane.Close();

      // Only the local reference is cleared here; Close took the panel off the dock pane.
      evalPane = null;

      sdvm.LeftViewEvaluateURIs = null;
      sdvm.RightViewEvaluateURIs = null;
      sdvm.EvaluatePane = null;

      //Cleanup the evaluate panels
      var parameterListVM = GetPanelParameters("EvaluateSuitability") as EvaluateSuitabilityParameters;
      if (parameterListVM != null)
      {
        parameterListVM.ForceDispose();
      }
      var locateParameterListVM = GetPanelParameters("EvaluateLocate") as EvaluateLocateParameters;
      if (locateParameterListVM != null)
      {
        locateParameterListVM.ForceDispose();
      }
    }

    /// <summary>
    /// Removes every project map named as the left or right evaluate map, one queued removal at a
    /// time, and always returns true.
    /// </summary>
    internal async Task<bool> DeleteEvaluateViews()
    {
      //Delete the Internal Maps from the project (views=map+layers)
      MapContainer containerMaps = Project.Current.GetMaps();
      if (containerMaps != null)
      {
        foreach (var mapPI in containerMaps)
        {
          if ((mapPI.Name == LocalResources.SaModelsResources.EvaluateLeftMap) ||
                      (mapPI.Name == LocalResources.SaModelsResources.EvaluateRightMap))
          {
            await QueuedTask.Run(() =>
            {
              Project.Current.RemoveItem(mapPI);
            });
          }
        }
      }
      return true;
    }

    internal async Task<bool> DeleteEvaluateEnvironmentAndViews()
    {
      //Clean the Suitability environment
      SuitabilityDockPaneViewModel sdvm = GetSuitabilityPaneVM();
      if (sdvm == null)
        return false;

      //Close the EvaluatePanel
      EvaluatePanelViewModel evalPane = GetSuitabilityEvaluatePaneVM();
      if (evalPane != null)
        evalPane.Close();

      sdvm.LeftViewEvaluateURIs = null;
      sdvm.RightViewEvaluateURIs = null;
      sdvm.EvaluatePane = null;

      //Cleanup the evaluate panels
      var parameterListVM = GetPanelParameters("EvaluateSuitability") as EvaluateSuitabilityParameters;
      if (parameterListVM != null)
      {
        parameterListVM.ForceDispose();
      }
      var locateParameterListVM = GetPanelParameters("EvaluateLocate") as EvaluateLocateParameters;
      if (locateParameterListVM != null)
      {
        locateParameterListVM.ForceDispose();
      }

      // The panels and URI dictionaries are already cleared by this point, so a false return here
      // still leaves that cleanup done.
      if ((sdvm.EvaluateLeftMapView == null) || (sdvm.EvaluateRightMapView == null))
        return false;

      //Find each map and delete it (also delete the layers and closes the view if open)
      var internalMap = await FindInternalMap(sdvm.EvaluateLeftMapView.ViewMap);
      if (internalMap != null)
      {
        await MappingInternal.RemoveMapAsync(internalMap.URI, Progressor.None);
      }

      var rightInternalMap = await FindInternalMap(sdvm.EvaluateRightMapView.ViewMap);
      if (rightInternalMap != null)
      {
        await MappingInternal.RemoveMapAsync(rightInternalMap.URI, Progressor.None);
      }

      // These references are dropped only after both maps have been removed, because
      // FindInternalMap needs ViewMap.
      if (sdvm.EvaluateLeftMapView != null)
      {
        sdvm.EvaluateLeftMapView.ViewMap = null;
        sdvm.EvaluateLeftMapView.ViewWindow = null;
      }

      if (sdvm.EvaluateRightMapView != null)
      {
        sdvm.EvaluateRightMapView.ViewMap = null;
        sdvm.EvaluateRightMapView.ViewWindow = null;
      }
      return true;
    }

    internal void CloseEvaluateWindows()
    {
      //Cleanup the Suitability environment
      SuitabilityDockPaneViewModel sdvm = GetSuitabilityPaneVM();
      ControlParameters controlSettings = GetPanelParameters("Control") as ControlParameters;
      if (sdvm == null || controlSettings == null)
        return;


      //Cleanup the evaluate panels
      var parameterListVM = GetPanelParameters("EvaluateSuitability") as EvaluateSuitabilityParameters;
      if (parameterListVM != null)
      {
        parameterListVM.ForceDispose();
      }
      var locateParameterListVM = GetPanelParameters("EvaluateLocate") as EvaluateLocateParameters;
      if (locateParameterListVM != null)
      {
        locateParameterListVM.ForceDispose();
      }

      if ((sdvm.EvaluateLeftMapView == null) || (sdvm.EvaluateRightMapView == null))
        return;

      if ((sdvm.EvaluateLeftMapView.ViewWindow == null) || (sdvm.EvaluateRightMapView.ViewWindow == null))
        return;

      var mapView = GetSuitabilityMapView();
      if (mapView == null)
        return;

      // Raised for the span in which the evaluate windows are being closed;
      // ActivateSuitabilityMainView checks it and skips moving the right window back while it is
      // set. It is cleared at the end, so an exception before that leaves it set.
      sdvm.ClosingEvaluateWindows = true;

      //Close the Suitability Evaluate Panel if opened
      if (sdvm.IsVisible)
      {
        EvaluatePanelViewModel evalPane = GetSuitabilityEvaluatePaneVM();
        if (evalPane != null)
          evalPane.Close();
      }

      sdvm.ActivateTab(LocalResources.SaModelsResources.SettingsTab);

      //Always switch the active map back before closing the window - otherwise, we get random crashes on close
      SetActiveMapView(mapView);

      //Close the left/right evaluate map windows
      if (sdvm.EvaluateLeftMapView.ViewWindow.IsOpen)
      {
        sdvm.EvaluateLeftMapView.ViewWindow.Close();
      }

      if (sdvm.EvaluateRightMapView.ViewWindow.IsOpen)
      {
        sdvm.EvaluateRightMapView.ViewWindow.Close();
      }

      // The evaluate swipe state is turned off together with closing the windows, so the swipe
      // command is not left enabled without the side-by-side views.
      SetMapViewsState(true);
      //Deactivate the Evaluate swipe button-state
      FrameworkApplication.State.Deactivate("esri_geoprocessing_evaluate_swipe_enable");

      sdvm.ClosingEvaluateWindows = false;

    }

    /// <summary>
    /// A COM failure in the native delete is swallowed, so cleaning temporary data never throws
    /// COMException to the caller. A null property set skips the delete altogether.
    /// </summary>
    internal void CleanTempData()
    {
      try
      {
        var nativeProps = GeoprocessingModule.SAService.CreateNativePropertySet();
        if (nativeProps == null)
          return;
        nativeProps.SetValue("DeleteDataMethod", 2);
        GeoprocessingModule.SAService.DeleteDatasets(nativeProps);
      }
      catch (COMException)
      {
      }
    }

    /// <summary>
    /// Only layers under the group layer matching modelName are serialised. If there is no match or
    /// it is not a group, LayerDefs keeps its previous contents, yet true is still returned.
    /// </summary>
    internal async Task<bool> StoreEvaluateView(bool leftView, string modelName)
    {
      //Store all of the layers from the current tool execution					   
      SuitabilityDockPaneViewModel pane = GetSuitabilityPaneVM();
      if (pane == null)
        return false;

      if (leftView)
      {
        if (pane.EvaluateLeftMapView == null)
          return false;
      }
      else
      {
        if (pane.EvaluateRightMapView == null)
          return false;
      }

      if (leftView)
      {
        if (pane.EvaluateLeftMapView.ViewMap == null)
          return false;
      }
      else
      {
        if (pane.EvaluateRightMapView.ViewMap == null)
          return false;
      }

      await QueuedTask.Run(() =>
      {
        var storeView = pane.EvaluateLeftMapView;

        if (!leftView)
          storeView = pane.EvaluateRightMapView;

        var layers = storeView.ViewMap.GetLayersAsFlattenedList();
        if (layers != null)
        {
          var layer = FindMatchingLayerBasic(layers, modelName);
          GroupLayer gLayer = null;
          if (layer != null)
          {
            if (layer is GroupLayer)
            {
              gLayer = layer as GroupLayer;
              if (gLayer.Layers != null)
              {
                var flatLayers = gLayer.GetLayersAsFlattenedList();
                // The list is replaced rather than appended to, so each store holds only the
                // current group's definitions.
                storeView.LayerDefs = new List<string>();
                foreach (var fLayer in flatLayers)
                {
                  var cimlayer = fLayer.GetDefinition();
                  if (cimlayer != null)
                  {
                    storeView.LayerDefs.Add(XmlUtil.SerializeCartoXObject(cimlayer));
                  }
                }
              }
            }
          }
        }
      });

      return true;
    }

    /// <summary>
    /// Find the URI for the underlying Evaluate layer and store it
    /// </summary>
    private void AddEvaluateLayerURI(IReadOnlyList<Layer> layers, int evalID, string lyrName, Dictionary<int, string> URIs)
    {
      var lyrItem = layers.FirstOrDefault(x => x.Name == lyrName);
      if (lyrItem != null)
      {
        // Dictionary.Add throws if evalID is already present, so each evaluate ID can be recorded
        // only once per dictionary.
        URIs.Add(evalID, lyrItem.URI);
      }
    }

    /// <summary>
    /// Find the URI for the underlying Evaluate group sub-layer and store it
    /// </summary>
    private void AddEvaluateSubGroupLayerURI(IReadOnlyList<Layer> layers, string groupLyrName, int evalID, string lyrName, Dictionary<int, string> URIs)
    {
      // Only top-level layers are searched for the group, while its sub-layer is looked up through
      // all nesting levels.
      var groupLayer = layers.FirstOrDefault(x => x.Name == groupLyrName && x is GroupLayer);
      if (groupLayer != null)
      {
        var lyrItem = (groupLayer as GroupLayer).GetLayersAsFlattenedList().FirstOrDefault(x => x.Name == lyrName);
        if (lyrItem != null)
        {
          URIs.Add(evalID, lyrItem.URI);
        }
      }
    }
  }
}
