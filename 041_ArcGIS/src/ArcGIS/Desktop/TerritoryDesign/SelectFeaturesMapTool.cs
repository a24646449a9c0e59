using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.TerritoryDesign.Utils;
using ServiceContracts;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.TerritoryDesign
{
  /// <summary>
  /// Rectangle-drag selection tool; enabled only with a SyriTro license, a selected
  /// SyriTro layer and an active solution whose ActiveLevel is not negative.
  /// </summary>
  internal class SelectFeaturesMapTool : MapTool
  {
    private TerritoryDesignSolution _activeSolution;
    private string _previousTool = "";

    // Constructor
    public SelectFeaturesMapTool()
    {      
      // Configure the map tool
      SetupTool();
    }

    // Destructor
    ~SelectFeaturesMapTool()
    {
      // The subscription is on the shared module model and is otherwise removed when the tool
      // deactivates.
      TerritoryDesignModule.Model.ActiveSolutionChanged -= ActiveSolutionChangedHandlerAsync;
    }

    #region Overrides

    protected override void OnUpdate()
    {
      // The framework updates a tool just before making it current, so the tool current then is
      // the one a cleared solution hands control back to.
      if (FrameworkApplication.CurrentTool != "esri_territorydesign_SelectFeatures_MapTool")
        _previousTool = FrameworkApplication.CurrentTool;

      // Update it's enabled status based on the availability of the TD Extension
      Enabled = LicensingUtils.HasTerritoryDesignExtensionLicense();
      if (!Enabled)
        return;

      // Update base type version of the property
      base.OnUpdate();
      // base.OnUpdate may clear Enabled again, so it is rechecked before reading the active
      // solution.
      if (!Enabled)
        return;

      // Cached here so the sketch handler uses the solution seen at the last update.
      _activeSolution = TerritoryDesignModule.Model.ActiveSolution;

      // SyriTro layer is not selected or there is no active solution or it is unsolved
      if (!TerritoryDesignModel.IsTerritoryDesignLayerSelectedInTOC || _activeSolution == null || _activeSolution.ActiveLevel < 0)
        // Disable map tool
        Enabled = false;
      else
      {
        // Restored on every update because SetupTool also runs on activation.
        CompleteSketchOnMouseUp = true;
      }
    }

    protected override Task OnToolActivateAsync(bool active)
    {
      // Setup tool
      SetupTool();

      // Also called when the tool moves to another map view, so any earlier subscription is
      // removed first.
      TerritoryDesignModule.Model.ActiveSolutionChanged -= ActiveSolutionChangedHandlerAsync;
      TerritoryDesignModule.Model.ActiveSolutionChanged += ActiveSolutionChangedHandlerAsync;
      return base.OnToolActivateAsync(active);
    }

    protected override Task OnToolDeactivateAsync(bool hasMapViewChanged)
    {
      // The tool stays current when it only leaves a map view, and keeps its subscription then.
      if (!hasMapViewChanged)
        TerritoryDesignModule.Model.ActiveSolutionChanged -= ActiveSolutionChangedHandlerAsync;
      return base.OnToolDeactivateAsync(hasMapViewChanged);
    }

    protected override Task<bool> OnSketchCompleteAsync(Geometry geometry)
    {
      // if the solution exists, do a spatial query on the primary layer to add the selections to the control
      if (_activeSolution != null)
      {

        return QueuedTask.Run(() =>
        {
          // Selection always targets the primary base-level layer; without one the sketch reports
          // false.
          var layer = _activeSolution.GetBaseLevelLayer(ETDTerritoryLayerType.esriTDTerritoryLevelPrimary);

          if (layer == null)
            return false;

          // Spatial query
          SpatialQueryFilter spatialFilter = new SpatialQueryFilter()
          {
            FilterGeometry = geometry,
            SpatialRelationship = SpatialRelationship.Intersects,
          };

          // Make the selection
          layer.Select(spatialFilter, SelectionCombinationMethod.Add);

          return true;
        });
      }
      else
        return base.OnSketchCompleteAsync(geometry);
    }

    private async void ActiveSolutionChangedHandlerAsync(TerritoryDesignSolution newSolution)
    {
      // if the newly assigned solution does not exist and the current map tool is this tool, revert the tool back to the default tool
      if (newSolution == null && FrameworkApplication.CurrentTool == "esri_territorydesign_SelectFeatures_MapTool")
      {
        // Clearing the tool before restoring the previous one makes the switch take effect even if
        // the two ids are the same.
        await FrameworkApplication.SetCurrentToolAsync("");
        await FrameworkApplication.SetCurrentToolAsync(_previousTool);
      }
    }

    #endregion

    #region Private Functions
    private void SetupTool()
    {
      UseSnapping = false;
      IsSketchTool = true;
      SketchType = SketchGeometryType.Rectangle;
      SketchOutputMode = SketchOutputMode.Map;
      CompleteSketchOnMouseUp = true;

      // Context menu
      ContextMenuID = "esri_territorydesign_SelectFeatures_MapTool_Menu";
    }
    #endregion
  }
}
