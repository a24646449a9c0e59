/*
 * Drives the delete-calibration-point tool. SetModelAsync copies a selected calibration point's
 * network, route, dates and measure into bindable properties, draws a labelled marker for it and
 * tries to lock its route. ValidateRunnable allows a run only when that lock is held, a network
 * name is set and a real measure exists. ExecuteAsync checks that the network and calibration
 * point layers are present and visible, that a route ID exists and that the delete will not leave
 * the route uncalibrated. It takes a route lock when conflict prevention is on, then deletes the
 * point with the edit listener paused. After a delete, or when the network layer check fails, the
 * marker is cleared and the model reset, so SetModelAsync must run again before the next delete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Indoors;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.LocationReferencing.Models;
using ArcGIS.Desktop.LocationReferencing.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing
{
  internal class DeleteCalibrationPointViewModel : BaseRouteEditViewModel, IDisposable
  {
    #region Member variables

    /// <summary>
    /// The point being edited. It is null until SetModelAsync receives one and again after
    /// ResetModel; ValidateRouteId reports null as no map point selected.
    /// </summary>
    private CalibrationPointModel _calibrationPointModel;
    private Network _network;
    private string _networkName;
    private string _lineID;
    private string _routeID;
    private string _routeName;

    private DateTime? _fromDate;
    private DateTime? _toDate;

    private double? _measure;

    /// <summary>
    /// True when SetModelAsync took the route lock, or when no related route was found.
    /// ValidateRunnable refuses to run while it is false.
    /// </summary>
    private bool _isRelatedRouteLockedByCurrentUser;
    private bool _routeIdVisibility;
    private bool _routeNameVisibility;

    /// <summary>
    /// Marker drawn on the active map view at the point and labelled with its measure. It is
    /// cleared after a delete or a failed network layer check, and cleared wholly on Dispose.
    /// </summary>
    private readonly CalibrationGraphic _calibrationGraphics = new CalibrationGraphic();
    /// <summary>
    /// Starts as the plain resource text; SetModelAsync replaces it with a version that includes
    /// the network's unit name.
    /// </summary>
    private string _measureLabel = EditRouteViewRes.Measure;

    #endregion

    #region Properties bound to the view

    public Network Network
    {
      get { return _network; }
      set { SetProperty(ref _network, value, () => Network); }
    }

    public string NetworkName
    {
      get { return _networkName; }
      private set { SetProperty(ref _networkName, value, () => NetworkName); }
    }

    public string LineId
    {
      get { return _lineID; }
      set { SetProperty(ref _lineID, value, () => LineId); }
    }

    public string RouteId
    {
      get { return _routeID; }
      set { SetProperty(ref _routeID, value, () => RouteId); }
    }

    public string RouteName
    {
      get { return _routeName; }
      private set { SetProperty(ref _routeName, value, () => RouteName); }
    }

    public DateTime? FromDate
    {
      get { return _fromDate; }
      private set { SetProperty(ref _fromDate, value, () => FromDate); }
    }

    public DateTime? ToDate
    {
      get { return _toDate; }
      private set { SetProperty(ref _toDate, value, () => ToDate); }
    }

    public double? Measure
    {
      get { return _measure; }
      private set { SetProperty(ref _measure, value, () => Measure); }
    }

    public string MeasureLabel
    {
      get { return _measureLabel; }
      set { SetProperty(ref _measureLabel, value, () => MeasureLabel); }
    }

    public bool IsRelatedRouteLockedByCurrentUser
    {
      get { return _isRelatedRouteLockedByCurrentUser; }
      set { SetProperty(ref _isRelatedRouteLockedByCurrentUser, value, () => IsRelatedRouteLockedByCurrentUser); }
    }

    public bool RouteIdVisibility
    {
      get => _routeIdVisibility;
      set => SetProperty(ref _routeIdVisibility, value, () => RouteIdVisibility);
    }

    public bool RouteNameVisibility
    {
      get => _routeNameVisibility;
      set => SetProperty(ref _routeNameVisibility, value, () => RouteNameVisibility);
    }

    #endregion

    #region Methods

    /// <summary>
    /// This is async void, so callers cannot await it. The bound properties are set before the
    /// first await, but the lock flag updates only after the marker is drawn and the lock attempt
    /// finishes. A null model just stores null and leaves the bound properties unchanged.
    /// </summary>
    public async void SetModelAsync(CalibrationPointModel calibrationPointModel)
    {
      _calibrationPointModel = calibrationPointModel;

      if (_calibrationPointModel != null)
      {
        Network = _calibrationPointModel.Network;
        NetworkName = _calibrationPointModel.Network.Name;
        RouteName = _calibrationPointModel.RouteName;
        RouteId = calibrationPointModel.RouteId;
        LineId = calibrationPointModel.LineId;
        FromDate = _calibrationPointModel.FromDate;
        ToDate = _calibrationPointModel.ToDate;
        Measure = _calibrationPointModel.Measure;
        // The unit name comes from the network's units of measure and is formatted into the
        // MeasureWithUnit resource.
        MeasureLabel = string.Format(EditRouteViewRes.MeasureWithUnit, LrsUnits.GetUnitName(_calibrationPointModel.Network.UnitsOfMeasure, false));
        // The marker label is the nullable measure's text; for example, a measure of 12.5 gives a
        // marker labelled 12.5 in the current culture.
        await _calibrationGraphics.Add(MapUtilities.ActiveMapViewInternal, _calibrationPointModel.PointProjectedInMapSR, Measure.ToString());
        if (_calibrationPointModel.RouteFound)
        {
          bool routeLocked = await LockUtilities.TryRouteLock(_calibrationPointModel.RelatedRoute);
          IsRelatedRouteLockedByCurrentUser = routeLocked;
        }
        else
        {
          // With no related route there is nothing to lock, so the flag is set true to keep
          // ValidateRunnable from blocking the run.
          IsRelatedRouteLockedByCurrentUser = true;
        }
      }
    }

    #endregion

    #region Implementation of BaseRouteEditViewModel abstract methods

    /// <summary>
    /// Returns true only after the service delete completes. Every validation failure or caught
    /// exception returns false, with a message shown.
    /// </summary>
    public override async Task<bool> ExecuteAsync()
    {
      // Single-element lists in the form TryRouteLockReleaseOnDefault takes in the finally block.
      // For a line network the released ID is LineId with isLines 1; otherwise it is RouteId with
      // 0.
      List<int> networkLayerIds = new List<int>(new[] { _calibrationPointModel.NetworkLayerId });
      List<int> serviceLayerIds = new List<int>(new[] { Network.ServiceLayerId });
      List<int> isLines = new List<int>(new[] { Network.SupportsLines() ? 1 : 0 });
      List<string> routeOrLineIds = new List<string>(new[] { Network.SupportsLines() ? LineId : RouteId });

      // The first editable network layer info in the active map whose network ID matches the
      // point's network. A null result fails the first check below.
      var networkLayerInfo = LocationReferencingModule.LocationReferencing.LRExtension.ActiveMapLrsLayerInfos
        .FirstOrDefault(obj => obj.LrsEntityType == LrsEntityType.network && obj.AllowEditing && obj.Network.NetworkId == _calibrationPointModel.Network.NetworkId);

      try
      {
        Parent.ShowProgress(true, EditRouteViewRes.Validating);

        // When the view model is instantiated, the layers are enabled for selection of calibration point features, so we only need to check that the Network layer is currently present and visible
        if (!(await ToolUtilities.IsNetworkLayerPresentAndVisible(_calibrationPointModel.NetworkLayerId, LocationReferencingModule.LocationReferencing.LRExtension, ToolRes.PleaseAddLayerMessage, ToolNameRes.DeleteCalibrationPoint)) || networkLayerInfo == null)
        {
          // Clearing the marker and the model means the user must pick a point again before
          // retrying.
          await _calibrationGraphics.Clear(MapUtilities.ActiveMapViewInternal);
          ResetModel();
          return false;
        }

        // check that the calibration point layer is present and visible
        Tuple<bool, bool> calibrationPointLayerPresentAndVisible =
          ToolUtilities.IsCalibrationPointLayerPresentAndVisible(networkLayerInfo.Lrs.CalibrationPointServiceLayerId, LocationReferencingModule.LocationReferencing.LRExtension);

        // Item1 is presence and Item2 is visibility, so a missing layer is reported before a
        // hidden one.
        if (!calibrationPointLayerPresentAndVisible.Item1)
        {
          SetValidationMessage(string.Format(ToolRes.PleaseAddLayerMessage, ToolRes.CalibrationPoint), ValidationMessageType.Error);
          return false;
        }
        if (!calibrationPointLayerPresentAndVisible.Item2)
        {
          SetValidationMessage(string.Format(ToolRes.MakeLayerVisibleMessage, ToolRes.CalibrationPoint), ValidationMessageType.Error);
          return false;
        }

        // This also clears any earlier validation message before it checks.
        if (!ValidateRouteId())
        {
          return false;
        }

        // Refuses the delete when the service reports that removing this point would leave its
        // route uncalibrated.
        if (await ServiceMethods.IsRouteBecomesUncalibratedAsync(_calibrationPointModel.NetworkLayerId, _calibrationPointModel.ObjectId))
        {
          SetValidationMessage(DeleteCalibrationPointViewRes.UnableToDeleteNonCalibratedRoute, ValidationMessageType.Error);
          return false;
        }

        // Stays true when conflict prevention is off, because the lock step is skipped.
        bool lockingSucceeded = true;

        var networkLayer = MapUtilities.ActiveMap.GetLayer(networkLayerIds.First());
        var networkFeatureClass = await networkLayer.GetFeatureClass();

        if (networkLayerInfo.Lrs.ConflictPreventionEnabled)
        {
          var queryFilter = new QueryFilter();
          // The where clause matches the route ID field to RouteId, passed through
          // EscapeSingleQuotes and Enquote to form the literal.
          queryFilter.WhereClause = networkLayerInfo.Network.PersistedFeatureClassRouteIdFieldName + "=" + RouteId.EscapeSingleQuotes().Enquote();
          await QueuedTask.Run(async () =>
          {
            // The temporal filter limits the query to route records valid as of today's date.
            var today = DateTime.Today;
            var dataConfiguration = new TemporalViewDateImplementation(networkLayerInfo.Network.FromDateFieldName,
              networkLayerInfo.Network.ToDateFieldName, today, WorkspaceUtilities.GetDBMSType(networkFeatureClass));
            dataConfiguration.AddTemporalFilter(queryFilter, false);
            var testRoute = Route.GetRoute(networkLayerInfo.Network, networkFeatureClass, queryFilter);

            // If no matching route is found, lockingSucceeded stays true and the delete goes ahead
            // without a lock.
            if (testRoute != null)
            {
              testRoute.NetworkLayerInfo = networkLayerInfo;
              testRoute.NetworkLayerId = networkLayerInfo.LayerId;
              if (!await LockUtilities.TryRouteLock(testRoute))
              {
                lockingSucceeded = false;
              }
            }

          });
        }

        if (!lockingSucceeded)
        {
          return false;
        }

        // pause the edit listener
        LocationReferencingModule.EditListener.Pause();

        Parent.ShowProgress(true, EditRouteViewRes.Running);

        // Deletes by the calibration point's own layer ID and object ID, not by the network layer.
        await ServiceMethods.DeleteCalibrationPointAsync(_calibrationPointModel.LayerId, _calibrationPointModel.ObjectId);

        await _calibrationGraphics.Clear(MapUtilities.ActiveMapViewInternal);
        ResetModel();

        Parent.ShowValidationMessage(ValidationMessageType.Success, string.Format(EditRouteViewRes.CompletedSuccessfully, ToolNameRes.DeleteCalibrationPoint));
      }
      catch (Exception error)
      {
        // set output message
        if (error.Message.IsEmpty())
        {
          // An empty exception message falls back to the generic failure text that names the tool.
          Parent.ShowValidationMessage(ValidationMessageType.Error, string.Format(EditRouteViewRes.FailedUnexpectedly, ToolNameRes.DeleteCalibrationPoint));
        }
        else
        {
          Parent.ShowValidationMessage(ValidationMessageType.Error, error.Message);
        }

        return false;
      }
      finally
      {
        // The finally block runs on every return path, including the early validation returns. So
        // Resume, hiding the progress display and the lock release happen even when Pause was
        // never reached.
        LocationReferencingModule.EditListener.Resume();

        Parent.ShowProgress(false, "");
        // release the locks
        await LockUtilities.TryRouteLockReleaseOnDefault(networkLayerInfo, networkLayerIds, routeOrLineIds, serviceLayerIds, isLines);
      }

      return true;
    }

    /// <summary>
    /// Clears the point and its bound fields, so ValidateRouteId and ValidateRunnable fail until a
    /// new point is set. LineId, MeasureLabel and the lock flag keep their values.
    /// </summary>
    private void ResetModel()
    {
      _calibrationPointModel = null;

      Network = null;
      NetworkName = null;
      RouteName = null;
      RouteId = null;
      FromDate = null;
      ToDate = null;
      Measure = null;
    }

    /// <summary>
    /// The checks run in order and stop at the first failure. Only a missing or NaN measure raises
    /// an error on a property; the other two checks just return false.
    /// </summary>
    public override bool ValidateRunnable()
    {
      if (!IsRelatedRouteLockedByCurrentUser)
      {
        return false;
      }

      if (string.IsNullOrWhiteSpace(NetworkName))
      {
        return false;
      }

      if (!Measure.HasValue || double.IsNaN(Measure.Value))
      {
        RaiseError(() => Measure, ErrorMessageRes.MeasureNotSpecified);
        return false;
      }

      return true;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Reads the stored model rather than the RouteId property, so editing the bound RouteId does
    /// not change the result.
    /// </summary>
    private bool ValidateRouteId()
    {
      ClearValidationMessage();

      if (_calibrationPointModel == null)
      {
        SetValidationMessage(ErrorMessageRes.MapPointNotSelected, ValidationMessageType.Error);
        return false;
      }

      if (string.IsNullOrWhiteSpace(_calibrationPointModel.RouteId))
      {
        SetValidationMessage(ErrorMessageRes.EmptyRouteID, ValidationMessageType.Error);
        return false;
      }

      return true;
    }

    #endregion

    #region IDispose Implementation

    public async void Dispose()
    {
      await _calibrationGraphics.ClearAll();
    }

    #endregion
  }
}
