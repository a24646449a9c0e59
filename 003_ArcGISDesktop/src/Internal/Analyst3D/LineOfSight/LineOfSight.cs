using System;
using System.CodeDom.Compiler;
using System.Collections.Immutable;
using System.Threading.Tasks;

using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3D.ServiceContracts;

using ArcGIS.Desktop.Internal.Framework.Utilities;

using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;

using RequiredServices = ArcGIS.Desktop.Internal.Analyst3D.ServiceContracts.ILineOfSightService;

using System.Threading;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.Analyst3D.LineOfSight
{
  /// <summary>
  /// Chart data for the line of sight graph, filled by the line of sight service through
  /// ILineOfSightSync. Each series is a list of (horizontal distance, elevation) pairs, with
  /// distance in Item1 and elevation in Item2, as the chart's XPath and YPath expect.
  /// </summary>
  internal class LineOfSight : PropertyChangedBase, ILineOfSightSync, IDisposable
  {
    #region Members

    /// <summary>
    /// Found and advised in the constructor; Dispose unadvises it.
    /// </summary>
    private ILineOfSightService _service;

    #region LineOfSight Values used by both Graph and 3D View

    // Graph Look/Feel
    private double _chartAxisMaximumX = 1.0;
    /// <summary>
    /// The grid intervals raise PropertyChanged when set. The axis bounds below are set during
    /// an update and raise PropertyChanged as well.
    /// </summary>
    private double _chartGridIntervalX = 1.0;
    private double _chartGridIntervalY = 1.0;
    private double _chartAxisMinimumY;
    private double _chartAxisMaximumY;

    // 3D View Line of Sight Coordinate Data
    private ObservableCollection<Tuple<double, double>> _directVisPolylineCoords = new ObservableCollection<Tuple<double, double>>();
    private ObservableCollection<Tuple<double, double>> _directInVisPolylineCoords = new ObservableCollection<Tuple<double, double>>();
    private ObservableCollection<Tuple<double, double>> _drapedVisPolylineCoords = new ObservableCollection<Tuple<double, double>>();
    private ObservableCollection<Tuple<double, double>> _drapedInVisPolylineCoords = new ObservableCollection<Tuple<double, double>>();
    private ObservableCollection<Tuple<double, double>> _observerPointCoords = new ObservableCollection<Tuple<double, double>>();
    private ObservableCollection<Tuple<double, double>> _targetPointCoords = new ObservableCollection<Tuple<double, double>>();
    private ObservableCollection<Tuple<double, double>> _obstructionPointCoords = new ObservableCollection<Tuple<double, double>>();

    // 3D View Line of Sight Coordinate Data - data exposed to UI

    private ReadOnlyObservableCollection<Tuple<double, double>> _directVisPolylineCoordsRO;
    private ReadOnlyObservableCollection<Tuple<double, double>> _directInVisPolylineCoordsRO;
    private ReadOnlyObservableCollection<Tuple<double, double>> _drapedVisPolylineCoordsRO;
    private ReadOnlyObservableCollection<Tuple<double, double>> _drapedInVisPolylineCoordsRO;
    private ReadOnlyObservableCollection<Tuple<double, double>> _observerPointCoordsRO;
    private ReadOnlyObservableCollection<Tuple<double, double>> _targetPointCoordsRO;
    private ReadOnlyObservableCollection<Tuple<double, double>> _obstructionPointCoordsRO;

    // cloning helpers
    private object _lockObj = new object();
    #endregion LineOfSight Values

    #region 3D View Line of Sight Coordinate Data

    /// <summary>
    /// Each writable list is wrapped once, so the read-only instances handed to bindings never
    /// change; only their contents are cleared and refilled. Both the lists and their wrappers are
    /// registered with WPF under one shared lock.
    /// </summary>
    internal LineOfSight()
    {
      // read-only collections used to extract the various 3D View Line of Sight Coordinate Datatype
      _directVisPolylineCoordsRO = new ReadOnlyObservableCollection<Tuple<double, double>>(_directVisPolylineCoords);
      _directInVisPolylineCoordsRO = new ReadOnlyObservableCollection<Tuple<double, double>>(_directInVisPolylineCoords);
      _drapedVisPolylineCoordsRO = new ReadOnlyObservableCollection<Tuple<double, double>>(_drapedVisPolylineCoords);
      _drapedInVisPolylineCoordsRO = new ReadOnlyObservableCollection<Tuple<double, double>>(_drapedInVisPolylineCoords);
      _observerPointCoordsRO = new ReadOnlyObservableCollection<Tuple<double, double>>(_observerPointCoords);
      _targetPointCoordsRO = new ReadOnlyObservableCollection<Tuple<double, double>>(_targetPointCoords);
      _obstructionPointCoordsRO = new ReadOnlyObservableCollection<Tuple<double, double>>(_obstructionPointCoords);

      // create locks for collection updating
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_directVisPolylineCoords, _lockObj);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_directInVisPolylineCoords, _lockObj);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_drapedVisPolylineCoords, _lockObj);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_drapedInVisPolylineCoords, _lockObj);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_observerPointCoords, _lockObj);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_targetPointCoords, _lockObj);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_obstructionPointCoords, _lockObj);

      // create locks for collection updating
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_directVisPolylineCoordsRO, _lockObj);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_directInVisPolylineCoordsRO, _lockObj);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_drapedVisPolylineCoordsRO, _lockObj);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_drapedInVisPolylineCoordsRO, _lockObj);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_observerPointCoordsRO, _lockObj);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_targetPointCoordsRO, _lockObj);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_obstructionPointCoordsRO, _lockObj);

      // advise the service
      _service = ServiceManager.Find<ILineOfSightService>();
      // Registers this instance for update callbacks; Dispose must run to stop them.
      IDesktopServiceRegisterSync registerSync = _service as IDesktopServiceRegisterSync;
      registerSync.Advise(this);
    }

    /// <summary>
    /// (Interface) Private resources that need to be explicitly disposed
    /// </summary>
    public void Dispose()
    {
      // Tolerates a service that was not found or does not support registration.
      IDesktopServiceRegisterSync registerSync = _service as IDesktopServiceRegisterSync;
      if (registerSync != null)
        registerSync.Unadvise();
    }

    #endregion 3D View Line of Sight Coordinate Data

    #endregion Members

    #region Graph Look/Feel

    /// <summary>
    /// Setting this raises PropertyChanged, which LineOfSightGraphViewModel forwards under the same
    /// name.
    /// </summary>
    public double ChartGridIntervalX
    {
      get { return _chartGridIntervalX; }
      set { SetProperty(ref _chartGridIntervalX, value, () => ChartGridIntervalX); }
    }

    public double ChartGridIntervalY
    {
      get { return _chartGridIntervalY; }
      set { SetProperty(ref _chartGridIntervalY, value, () => ChartGridIntervalY); }
    }

    public double ChartAxisMaximumX
    {
      get { return _chartAxisMaximumX; }
    }

    public double ChartAxisMinimumY
    {
      get { return _chartAxisMinimumY; }
    }

    public double ChartAxisMaximumY
    {
      get { return _chartAxisMaximumY; }
    }
    #endregion Graph Look/Feel

    #region 3D View Line of Sight Coordinate Data

    ///<summary>
    /// Polyline of direct-line visible section of the line of sight.  It is a 2-D line representing distance versus elevation.  
    /// Points are sorted in the from the observer.
    ///</summary>
    public ReadOnlyObservableCollection<Tuple<double, double>> DirectVisPolylineCoords
    {
      get { return _directVisPolylineCoordsRO; }
    }

    ///<summary>
    /// Polyline of direct-line invisible section of the line of sight.  It is a 2-D line representing distance versus elevation.  
    /// Points are sorted in the from the observer.
    ///</summary>
    public ReadOnlyObservableCollection<Tuple<double, double>> DirectInVisPolylineCoords
    {
      get { return _directInVisPolylineCoordsRO; }
    }

    ///<summary>
    /// Polyline of (draped) visible section of the line of sight.  It is a 2-D line representing distance versus elevation.  
    /// Points are sorted in the from the observer.
    ///</summary>
    public ReadOnlyObservableCollection<Tuple<double, double>> DrapedVisPolylineCoords
    {
      get { return _drapedVisPolylineCoordsRO; }
    }

    ///<summary>
    /// Polyline of (draped) invisible section of the line of sight.  It is a 2-D line representing distance versus elevation.  
    /// Points are sorted in the from the observer.
    ///</summary>
    public ReadOnlyObservableCollection<Tuple<double, double>> DrapedInVisPolylineCoords
    {
      get { return _drapedInVisPolylineCoordsRO; }
    }

    /// <summary>
    /// 2-D point of the observer (the observer is either a position in the 3-D Scene View or a marker location if a layer is selected.)
    /// </summary>
    public ReadOnlyObservableCollection<Tuple<double, double>> ObserverPointCoords
    {
      get { return _observerPointCoordsRO; }
    }

    /// <summary>
    /// 2-D point of the target (the target is either a position in the 3-D Scene View or a marker location if a layer is selected.)
    /// </summary>
    public ReadOnlyObservableCollection<Tuple<double, double>> TargetPointCoords
    {
      get { return _targetPointCoordsRO; }
    }

    /// <summary>
    /// 2-D point of the obstruction of the observer’s line of sight; empty if no obstruction was reported.
    /// </summary>
    public ReadOnlyObservableCollection<Tuple<double, double>> ObstructionPointCoords
    {
      get { return _obstructionPointCoordsRO; }
    }
    #endregion 3D View Line of Sight Coordinate Data

    //
    // (Interface) Update chart data for visibility polyline between positions of the feature to the viewing target.
    //

    void ILineOfSightSync.OnLineOfSightContentsUpdated(double[] directVisPolylineHorizDists, double[] directVisPolylineZs,
        double[] directInVisPolylineHorizDists, double[] directInVisPolylineZs,
        double[] drapedVisPolylineHorizDists, double[] drapedVisPolylineZs,
        double[] drapedInVisPolylineHorizDists, double[] drapedInVisPolylineZs,
        double[] observerPointHorizDists, double[] observerPointZs,
        double[] targetPointHorizDists, double[] targetPointZs,
        double[] obstructionPointHorizDists, double[] obstructionPointZs)
    {
      // The update is queued on QueuedTask.UIScheduler, and this method returns before it runs. It
      // cannot be cancelled, and an exception inside it is not seen by the caller.
      Task.Factory.StartNew(() =>
      {
        // Observer and target are required, and each must hold at least one value because index 0
        // is read below. Returning here keeps the previous chart data.
        if (observerPointHorizDists == null || observerPointZs == null || targetPointHorizDists == null || targetPointZs == null)
          return;
        // At least one direct section and at least one draped section must be reported. Only the
        // distance arrays are checked; a non-null distance array needs a non-null height array of
        // the same length.
        if ((directVisPolylineHorizDists == null && directInVisPolylineHorizDists == null)
          || (drapedVisPolylineHorizDists == null && drapedInVisPolylineHorizDists == null))
          return;

        double TargetX;

        // The elevation range covers the observer, the target, every polyline vertex and the first
        // obstruction point.
        double minY = Math.Min(observerPointZs[0], targetPointZs[0]);
        double maxY = Math.Max(observerPointZs[0], targetPointZs[0]);

        // Direct line between the observer and the target
        _directVisPolylineCoords.Clear();
        if (directVisPolylineHorizDists != null)
        {
          int visHorizDists = directVisPolylineHorizDists.GetLength(0);
          int visZs = directVisPolylineZs.GetLength(0);
          // A length mismatch ends the update here. This list stays empty, lists rebuilt earlier
          // keep their new data, and later lists keep the previous data. The grid and axis values
          // are not recalculated.
          if (visHorizDists != visZs)
            return;
          for (int i = 0; i < visHorizDists; i++)
          {
            Tuple<double, double> pt = new Tuple<double, double>(directVisPolylineHorizDists[i], directVisPolylineZs[i]);
            _directVisPolylineCoords.Add(pt);
            minY = Math.Min(minY, directVisPolylineZs[i]);
            maxY = Math.Max(maxY, directVisPolylineZs[i]);
          }
        }

        // Direct line between the observer and the target
        _directInVisPolylineCoords.Clear();
        if (directInVisPolylineHorizDists != null)
        {
          int directVisHorizDists = directInVisPolylineHorizDists.GetLength(0);
          int directVisZs = directInVisPolylineZs.GetLength(0);

          if (directVisHorizDists != directVisZs)
            return;

          for (int i = 0; i < directVisHorizDists; i++)
          {
            Tuple<double, double> pt = new Tuple<double, double>(directInVisPolylineHorizDists[i], directInVisPolylineZs[i]);
            _directInVisPolylineCoords.Add(pt);
            minY = Math.Min(minY, directInVisPolylineZs[i]);
            maxY = Math.Max(maxY, directInVisPolylineZs[i]);
          }
        }

        // DrapeVis line between the observer and the target
        _drapedVisPolylineCoords.Clear();
        if (drapedVisPolylineHorizDists != null)
        {
          int drapedVisHorizDists = drapedVisPolylineHorizDists.GetLength(0);
          int drapedVisZs = drapedVisPolylineZs.GetLength(0);

          if (drapedVisHorizDists != drapedVisZs)
            return;
          for (int i = 0; i < drapedVisHorizDists; i++)
          {
            Tuple<double, double> pt = new Tuple<double, double>(drapedVisPolylineHorizDists[i], drapedVisPolylineZs[i]);
            _drapedVisPolylineCoords.Add(pt);
            minY = Math.Min(minY, drapedVisPolylineZs[i]);
            maxY = Math.Max(maxY, drapedVisPolylineZs[i]);
          }
        }

        // Draped invisible line between the observer and the target
        _drapedInVisPolylineCoords.Clear();
        if (drapedInVisPolylineHorizDists != null)
        {
          int drapedInHorizDists = drapedInVisPolylineHorizDists.GetLength(0);
          int drapedInZs = drapedInVisPolylineZs.GetLength(0);

          if (drapedInHorizDists != drapedInZs)
            return;
          for (int i = 0; i < drapedInHorizDists; i++)
          {
            Tuple<double, double> pt = new Tuple<double, double>(drapedInVisPolylineHorizDists[i], drapedInVisPolylineZs[i]);
            _drapedInVisPolylineCoords.Add(pt);
            minY = Math.Min(minY, drapedInVisPolylineZs[i]);
            maxY = Math.Max(maxY, drapedInVisPolylineZs[i]);
          }
        }

        // Observer point
        _observerPointCoords.Clear();
        // All observer values are plotted, but only the first one enters the elevation range.
        int observerPointHorizDists1 = observerPointHorizDists.GetLength(0);
        int observerPointZs1 = observerPointZs.GetLength(0);
        if (observerPointHorizDists1 != observerPointZs1)
          return;
        for (int i = 0; i < observerPointHorizDists1; i++)
        {
          Tuple<double, double> pt = new Tuple<double, double>(observerPointHorizDists[i], observerPointZs[i]);
          _observerPointCoords.Add(pt);
        }
        // Target point
        _targetPointCoords.Clear();
        int targetPointHorizDists1 = targetPointHorizDists.GetLength(0);
        int targetPointZs1 = targetPointZs.GetLength(0);
        if (targetPointHorizDists1 != targetPointZs1)
          return;
        for (int i = 0; i < targetPointHorizDists1; i++)
        {
          Tuple<double, double> pt = new Tuple<double, double>(targetPointHorizDists[i], targetPointZs[i]);
          _targetPointCoords.Add(pt);
        }

        // Obstruction point (if the target point is visible, this list contains no values).
        _obstructionPointCoords.Clear();
        if (obstructionPointHorizDists != null)
        {
          int obstructionPointHorizDists1 = obstructionPointHorizDists.GetLength(0);
          int obstructionPointZs1 = obstructionPointZs.GetLength(0);
          if (obstructionPointHorizDists1 != obstructionPointZs1)
            return;
          for (int i = 0; i < obstructionPointHorizDists1; i++)
          {
            Tuple<double, double> pt = new Tuple<double, double>(obstructionPointHorizDists[i], obstructionPointZs[i]);
            _obstructionPointCoords.Add(pt);
          }

          // Only the first obstruction point widens the range, so a non-null obstruction array
          // must not be empty.
          minY = Math.Min(minY, obstructionPointZs[0]);
          maxY = Math.Max(maxY, obstructionPointZs[0]);
        }

        // Maximum of 5 verticle grid lines for X distance, Maximum of 5 horizontal grid lines for Y distance

        // X distance
        TargetX = (double)targetPointHorizDists[0];
        // The target's first distance is taken as the chart length, and the X axis ends at it
        // rounded up. Example: a target at 1234.5 gives an interval of 246.9, floored to 246, and
        // an axis maximum of 1235. Distances below 5 floor the interval to 0.
        double GridIntervalX = TargetX / 5.0;
        ChartGridIntervalX = Math.Floor(GridIntervalX);

        // Y elevation
        double GridIntervalY = (maxY - minY) / 5.0;
        // Example: heights from 100.2 to 163.9 span 63.7, giving 12.74, floored to 12; the axis
        // runs from 100 to 164. A span under 5, including a flat line, gives 0.
        ChartGridIntervalY = Math.Floor(GridIntervalY);

        SetProperty(ref _chartAxisMaximumX, Math.Ceiling(TargetX), () => ChartAxisMaximumX);
        SetProperty(ref _chartAxisMinimumY, Math.Floor(minY), () => ChartAxisMinimumY);
        SetProperty(ref _chartAxisMaximumY, Math.Ceiling(maxY), () => ChartAxisMaximumY);
      }, CancellationToken.None, TaskCreationOptions.AttachedToParent, QueuedTask.UIScheduler);
    }
  }
}
