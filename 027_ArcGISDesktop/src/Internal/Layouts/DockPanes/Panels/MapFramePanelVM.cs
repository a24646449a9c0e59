/*
 * A panel view model for selected map frame elements that lets the user choose the map a frame
 * shows and whether the frame overrides layer visibility. Query copies the elements' starting
 * "URI" and "OverrideLayerVisibility" values into backing fields and raises notifications for the
 * properties that depend on them. Setting MapURI may first ask for confirmation when a map series
 * map frame is selected. It then runs CommitMapAsync on the queued CIM thread, which writes the
 * URI, keeps or resets each frame's camera through PreserveView, and commits the change as one
 * named operation. Whether the container layout belongs to a report decides which controls are
 * enabled or shown.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts.Dialogs;
using ArcGIS.Desktop.Internal.Reports;
using System.Windows;
using ArcGIS.Desktop.Reports;
using System.Linq.Expressions;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal class MapFramePanelVM : GeneralPanelVM
  {
    #region Overrides

    internal override void Create()
    {
      base.Create();

      // The command is built here and released in Dispose, so the two calls must be paired.
      this.ShowHelpCmd = new RelayCommand(() => OnShowHelp(), true);
    }

    internal override void Dispose()
    {
      // The null check lets Dispose run safely a second time, or without a prior Create.
      if (this.ShowHelpCmd != null)
      {
        this.ShowHelpCmd.Disconnect();
        this.ShowHelpCmd = null;
      }

      base.Dispose();
    }

    internal override Task Query()
    {
      // With no selected elements, nothing is read and base.Query is not called; a completed task
      // is returned.
      if (_elements == null || _elements.Length < 1)
        return Task.FromResult(0);

      // The backing field is written directly rather than through MapURI, so loading the value
      // neither opens the replace dialog nor commits a map change.
      _mapUri = this.InitialValue<string>("URI", null);
      NotifyPropertyChanged("MapURI");
      NotifyPropertyChanged("Only2D");
      NotifyPropertyChanged("EnableMapComboBox");
      NotifyPropertyChanged("ShowLayerVisibilityOverrideCheckbox");

      // The value is nullable, so a null here leaves the checkbox without a definite state, and
      // the setter ignores null.
      _overrideLayerVisibility = this.InitialValue<bool?>("OverrideLayerVisibility");
      NotifyPropertyChanged("OverrideLayerVisibility");

      return base.Query();
    }

    internal override string Caption
    {
      get
      {
        return Properties.Resources.MapFrameOptions;
      }
    }

    #endregion Overrides

    #region Properties

    private string _mapUri;

    public string MapURI
    {
      get { return _mapUri; }
      set
      {
        // ask before replacing the map of a map series map frame
        //
        if (_elements?.OfType<MapFrame>().Any(mf => mf.IsMapSeriesMapFrame()) == true)
        {
          // The dialog appears only when the URI actually changes, MapSeries.ClearOnMapFrameChange
          // is set and the application is not in test mode. On Cancel, raising MapURI again makes
          // the bound control fall back to the unchanged _mapUri.
          if ((_mapUri != value) && MapSeries.ClearOnMapFrameChange && (!FrameworkApplication.TestMode))
          {
            var replaceMapFrameDialogViewModel = new ReplaceMapFrameDialogViewModel(Properties.Resources.RemoveMapSeriesMsg);
            DialogManager.ShowDialog(replaceMapFrameDialogViewModel);

            if (replaceMapFrameDialogViewModel.UserResult == MessageBoxResult.Cancel)
            {
              NotifyPropertyChanged("MapURI");
              return;
            }
          }
        }

        // SetProperty returns true only for a new value, and CommitMapAsync is started without
        // being awaited, so the setter returns before the map is committed.
        if (SetProperty(ref _mapUri, value, () => MapURI))
          CommitMapAsync(_mapUri);
      }
    }

    private bool? _overrideLayerVisibility;

    public bool? OverrideLayerVisibility
    {
      get { return _overrideLayerVisibility; }
      set
      {
        // The returned task is not awaited, so the getter keeps the old value until the override
        // has been applied to the frames.
        SetOverrideLayerVisibility(value);
      }
    }

    /// <summary>
    /// timing issue - suspend/resume setting of this property at the start/end of the command
    /// </summary>
    /// <param name="value"></param>
    internal async Task SetOverrideLayerVisibility(bool? value)
    {
      // A null value has no definite state to apply and is ignored.
      if (!value.HasValue)
        return;

      // The backing field changes only when the frames report success, so a failed change leaves
      // the displayed value as it was.
      if (await MapFrame.SetOverrideLayerVisibility(_elements.OfType<MapFrame>().ToArray(), value.Value))
      {
        // update this value after action is complete
        SetProperty(ref _overrideLayerVisibility, value, "OverrideLayerVisibility");
      }
    }

    /// <summary>
    /// True as soon as any selected CIM map frame has at least one grid, and false when there are
    /// no CIM elements.
    /// </summary>
    public bool Only2D
    {
      get
      {
        if (_cimElements?.Any() == true)
        {
          foreach (var element in _cimElements)
          {
            if (((element as CIMMapFrame)?.Grids != null) && ((element as CIMMapFrame).Grids.Count() > 0))
              return true;
          }
        }
        return false;
      }
    }

    public bool EnableMapComboBox
    {
      get
      {
        var lyt = _container as Layout;

        // The map combo box is disabled only when the container is a layout whose report is a
        // template; other containers leave it enabled.
        bool isTemplate = (lyt != null) && (lyt.FindReport()?.IsTemplate == true);

        return !isTemplate;
      }
    }

    public bool ShowLayerVisibilityOverrideCheckbox
    {
      get
      {
        var lyt = _container as Layout;

        // The checkbox is shown unless the container is a layout that belongs to a report; a
        // container that is not a layout gives a null report, so it is shown.
        Report report = (lyt != null) ? lyt.FindReport() : null;

        return (report == null);
      }
    }

    #endregion Properties

    #region Commands

    public RelayCommand ShowHelpCmd { get; private set; }

    internal void OnShowHelp()
    {
      FrameworkApplication.ShowHelpTopic("120005488");
    }

    #endregion Commands

    #region Private methods

    /// <summary>
    /// preserves the camera parameters if the extent of the new map contains the camera position of the old map
    /// </summary>
    /// <param name="camera"></param>
    /// <param name="oldMap"></param>
    /// <param name="newMap"></param>
    /// <returns>true is camera parameters of the old map are preserved</returns>
    private bool PreserveView(CIMViewCamera camera, Map oldMap, Map newMap)
    {
      // Must be run on the cim thread
      LayoutUtil.EnsureCIMThread();
      // Both comparisons use null-propagation, so a null old map compares unequal to a loaded new
      // map and the method returns false, which leads to a zoom to extent.
      if (oldMap?.DefaultViewingMode != newMap?.DefaultViewingMode)
        return false;
      if (oldMap?.SpatialReference?.Wkid != newMap?.SpatialReference?.Wkid)
        return false;
      var domain = newMap?.SpatialReference?.Domain;
      // The camera position is built in the old map's spatial reference, projected into the new
      // one and tested against the new reference's domain. For example, two maps with the same
      // WKID and a camera point inside that domain keep the old view.
      var point = ArcGIS.Core.Geometry.MapPointBuilder.CreateMapPoint(camera.X, camera.Y, camera.Z, oldMap.SpatialReference);
      if ((domain == null) || (point == null))
        return false;

      var projected = GeometryEngine.Instance.Project(point, newMap.SpatialReference);
      if (projected == null)
        return false;

      if (!GeometryEngine.Instance.Contains(domain, projected))
        return false;

      return true;
    }

    internal async Task CommitMapAsync(string mapUri)
    {
      // PreserveView requires the CIM thread, and QueuedTask.Run provides it for the whole update.
      await QueuedTask.Run(async () =>
      {
        try
        {
          // Without a container or CIM elements nothing is written or committed, though Only2D is
          // still notified afterwards.
          if ((_container == null) || (_cimElements?.Any() != true))
            return;

          // The old URI is read before WriteValue replaces it, because the old map is needed to
          // decide whether its camera can be kept.
          string lastMapUri = this.InitialValue<string>("URI", null);

          this.WriteValue<string>("URI", mapUri);

          var map = await LayoutsModule.MappingInternal.GetMapAsync(mapUri);
          if (map != null)
          {
            var oldMap = await LayoutsModule.MappingInternal.GetMapAsync(lastMapUri);
            // update the view in the cim
            foreach (var cimElement in _cimElements)
            {
              // use the camera from the oldMap if it is still within the domain of the new map
              // otherwise do a zoom to extent

              CIMMapFrame cimmf = cimElement as CIMMapFrame;

              // Frames without a camera are skipped and keep their current view.
              if ((cimmf?.View?.Camera != null))
              {
                
                if (!PreserveView(cimmf.View?.Camera, oldMap, map))
                {
                  // default zoom to extent
                  ElementFactoryInternal.OnCreateMapFrame(_container as Layout, cimElement, map);
                }
                else
                {
                  // we still need to set the heading to -DefaultRotation
                  cimmf.View.Camera.Heading = -map.GetDefinition().DefaultRotation;
                }
                    
                // save a viewing parameter clone
                cimElement.SetValue("View", (cimElement as CIMMapFrame)?.View);
              }
            }
          }
          // The commit runs even when the new map cannot be found, so the written URI is still
          // committed.
          await CommitAsync(Properties.Resources.OperationUpdateAssociatedMap, false);
        }
        catch (Exception ex)
        {
          // Errors are logged and not rethrown, so the awaited task still completes and Only2D is
          // still notified.
          EventLog.Write(EventLog.EventType.Error, "MapFramePanelVM.CommitMapAsync: " + ex.Message);
        }
      });

      // Only2D reads the CIM frames' grids, which the map change may have altered, so it is
      // refreshed here.
      NotifyPropertyChanged("Only2D");
    }
    #endregion Private methods
  }
}
