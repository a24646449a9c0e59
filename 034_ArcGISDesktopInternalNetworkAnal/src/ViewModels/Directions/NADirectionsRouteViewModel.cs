/*
 * Loads one route's turn-by-turn directions from network analysis output and turns them into item
 * view models, running all geodatabase reads inside QueuedTask.Run. LoadTotals fills the
 * route-level properties first. Direction points are then read in Sequence order, given their
 * direction lines, and turned into a multipoint and one extent per point. Each maneuver point is
 * grouped with the event points that follow it and matched to a stop feature in one of three ways:
 * from a sequence-sorted merged stop list, through a renewal lookup when the context is WC, or by
 * trying each stop ID column in turn. The last-ID fields and the united-stop counter carry state
 * from one item to the next and are never reset, so items must be built in sequence order.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;

using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Directions;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Directions;

internal sealed class NADirectionsRouteViewModel : ViewModelBase
{
  /// <summary>
  /// Direction types at or above this value count as events, and types below it count as maneuvers.
  /// Both LoadDirections grouping and UpdateRouteDay rely on this split.
  /// </summary>
  private const int EsriDPTEvent = 1000;

  private FeatureClass _routesFeatureClass;

  private FeatureClass _pointFeatureClass;

  private FeatureClass _lineFeatureClass;

  private IEnumerable<NADirectionsStopFeature> _UnitedStopFeatures;

  private NADirectionsStopsFeatureClasses _stopsFeatureClasses;

  private NADirectionsDataContext _context;

  /// <summary>
  /// Each last-ID field holds the ID last returned for one stop source, with -1 meaning none yet.
  /// FindStopFeature compares against it so consecutive direction points that reference the same
  /// stop attach it only once.
  /// </summary>
  private long _lastStopID;

  private long _lastIncidentID;

  private long _lastFacilityID;

  private long _lastOrderID;

  private long _lastBreakID;

  private long _lastDepotVisitID;
  /// <summary>
  /// In united-stop mode this is the StopID of the previous matched point; a change in StopID
  /// advances _currentUnitedStop.
  /// </summary>
  private long _lastUnitedStopID;
  /// <summary>
  /// Index into _UnitedStopFeatures of the next stop to hand out; it only ever increases.
  /// </summary>
  private int _currentUnitedStop;
  /// <summary>
  /// The last and first direction point sequences, or null when there are no points.
  /// FindStopFeatureWC uses them to detect the route's start and end.
  /// </summary>
  private long? _lastSequence;
  private long? _firstSequence;
  /// <summary>
  /// Set by CheckUnitedStopID. When true, stops are matched by position in a merged, sorted list
  /// instead of by per-source ID.
  /// </summary>
  private bool _UnitedStopID;
  public long ID { get; private set; }

  public IReadOnlyList<NADirectionsItemViewModel> Directions
  { get; private set; }

  private string _name;
  public string Name
  {
    get => _name;
    private set => SetProperty(ref _name, value, () => Name);
  }

  private double? _totalMeters;
  public double? TotalMeters
  {
    get => _totalMeters;
    private set => SetProperty(ref _totalMeters, value, () => TotalMeters);
  }

  private double? _totalMinutes;
  public double? TotalMinutes
  {
    get => _totalMinutes;
    private set => SetProperty(ref _totalMinutes, value, () => TotalMinutes);
  }

  private double? _totalViolationMinutes;
  public double? TotalViolationMinutes
  {
    get => _totalViolationMinutes;
    private set => SetProperty(ref _totalViolationMinutes, value, () => TotalViolationMinutes);
  }

  private double? _totalWaitMinutes;
  public double? TotalWaitMinutes
  {
    get => _totalWaitMinutes;
    private set => SetProperty(ref _totalWaitMinutes, value, () => TotalWaitMinutes);
  }

  private DateTime? _start;
  public DateTime? Start
  {
    get => _start;
    private set => SetProperty(ref _start, value, () => Start);
  }

  private DateTime? _end;
  public DateTime? End
  {
    get => _end;
    private set => SetProperty(ref _end, value, () => End);
  }

  private TimeOnly? _startTimeOnly;
  public TimeOnly? StartTimeOnly
  {
    get => _startTimeOnly;
    private set => SetProperty(ref _startTimeOnly, value, () => StartTimeOnly);
  }

  private TimeOnly? _endTimeOnly;
  public TimeOnly? EndTimeOnly
  {
    get => _endTimeOnly;
    private set => SetProperty(ref _endTimeOnly, value, () => EndTimeOnly);
  }

  /// <summary>
  /// Holds one point per direction point, in the same order as Extents; a missing geometry becomes
  /// an empty point so the indexes stay aligned.
  /// </summary>
  public Multipoint Points { get; private set; }

  /// <summary>
  /// One envelope per direction point, covering the point and all of its direction lines.
  /// </summary>
  public IEnumerable<Envelope> Extents { get; private set; }

  public NADirectionsRouteViewModel(FeatureClass routeFeatureClass, long id, NADirectionsDataContext context,
                                    FeatureClass pointFeatureClass, FeatureClass lineFeatureClass,
                                    NADirectionsStopsFeatureClasses stopsFeatureClasses)
  {
    _routesFeatureClass = routeFeatureClass;
    _pointFeatureClass = pointFeatureClass;
    _lineFeatureClass = lineFeatureClass;
    _stopsFeatureClasses = stopsFeatureClasses;
    _context = context;
    // -1 marks "no stop seen yet" for every source, so the first non-null ID always differs from
    // it.
    _lastStopID = -1;
    _lastIncidentID = -1;
    _lastFacilityID = -1;
    _lastOrderID = -1;
    _lastBreakID = -1;
    _lastDepotVisitID = -1;
    _lastUnitedStopID = -1;
    _currentUnitedStop = 0;
    ID = id;
  }

  public Task LoadDirections()
  {
    return QueuedTask.Run(() =>
    {
      try
      {
        // Must run first because it sets Name, and GetUnitedStopFeatures filters stops by
        // RouteName == Name.
        LoadTotals();
        List<NADirectionsItemViewModel> directions = [];
        CheckUnitedStopID();
        if(_UnitedStopID)
        {
          _UnitedStopFeatures = GetUnitedStopFeatures();
        }
        // The order matters: FindDirectionLines fills each point's Lines, which GetGeometry then
        // reads to build the extents.
        List<NADirectionsPointFeature> directionPoints = FindDirectionPoints();
        FindDirectionLines(directionPoints);
        GetGeometry(directionPoints);
        UpdateRouteDay(directionPoints);

        NADirectionsPointFeature maneuver = null;
        bool hasManeuver = false;
        List<NADirectionsPointFeature> events = [];
        // Events attach to the maneuver before them. Types [1, 1000, 1001, 2, 1000] give two
        // items: (1, [1000, 1001]) and (2, [1000]). Events before the first maneuver are not
        // cleared, so they join the first maneuver's item.
        foreach(NADirectionsPointFeature directionPoint in directionPoints)
        {
          if(directionPoint.DirectionType >= EsriDPTEvent)
          {
            events.Add(directionPoint);
          }
          else
          {
            if(hasManeuver)
            {
              directions.Add(MakeDirectionsItemViewModel(maneuver, events));
              events.Clear();
            }
            maneuver = directionPoint;
            hasManeuver = true;
          }
        }

        // Flushes the final maneuver. If there was no maneuver at all, any collected events are
        // dropped and Directions is an empty list.
        if(hasManeuver)
        {
          directions.Add(MakeDirectionsItemViewModel(maneuver, events));
        }

        Directions = directions;
        // Directions is an auto-property with no SetProperty call, so the change is announced by
        // hand.
        NotifyPropertyChanged(nameof(Directions));
      }
      catch(Exception)
      {
        // Any failure is swallowed outside the debugger. Directions then keeps its previous value,
        // which is null on a first load, and some totals or geometry may already be set.
        if(Debugger.IsAttached)
        {
          throw;
        }
      }
    });

  }
  private void CheckUnitedStopID()
  {
    NADirectionsPointFeatureFields fields = new(_pointFeatureClass.GetDefinition());
    // An index of -1 means the field is absent. The per-source IDs are usable only when all three
    // of OrderID, BreakID and DepotVisitID exist.
    bool hasLMDSpecific = fields.OrderIDIndex != -1 && fields.BreakIDIndex != -1 && fields.DepotVisitIDIndex != -1 ;
    _UnitedStopID =!hasLMDSpecific && (_context.IsVRP || _context.IsLMD);
  }
  private void LoadTotals()
  {
    // The flag is true only for solvers other than VRP, LMD and WC. In that case the network
    // attribute units are used; otherwise the stored field units are.
    bool adjustedForVRP = !(_context.IsVRP || _context.IsLMD || _context.IsWC);
    NADirectionsRouteFeatureFields fields = new(_routesFeatureClass.GetDefinition(),
                                                _context.TimeAttributeName, _context.LengthAttributeName,
                                                adjustedForVRP);
    esriNetworkAttributeUnits timeUnits = adjustedForVRP ? _context.TimeUnits : _context.TimeFieldUnits;
    esriNetworkAttributeUnits lengthUnits = adjustedForVRP ? _context.LengthUnits : _context.LengthFieldUnits;

    using RowCursor rowCursor = _routesFeatureClass.Search(new QueryFilter { WhereClause = "ObjectID=" + ID }, true);
    // ID is the route's ObjectID. If no row matches, every total stays at its prior value, null on
    // a new instance.
    if(rowCursor.MoveNext())
    {
      TimeOnly? startTimeOnly = _context.HasStartTimeOnly ? TimeOnly.FromDateTime(_context.StartTimeOnly) : null;
      NADirectionsRouteFeature feature = new(rowCursor.Current, fields, timeUnits, lengthUnits,
                                             _context.IsLMD,  _context.IsWC, startTimeOnly);
      Name = feature.Name;
      TotalMeters = feature.TotalDistance;
      TotalMinutes = feature.TotalTime;
      TotalWaitMinutes = feature.TotalWaitMinutes;
      TotalViolationMinutes = feature.TotalViolationMinutes;

      Start = feature.Start;
      End = feature.End;

      StartTimeOnly = feature.StartTimeOnly;
      EndTimeOnly = feature.EndTimeOnly;
    }
  }

  private List<NADirectionsPointFeature> FindDirectionPoints()
  {
    List<NADirectionsPointFeature> directionPoints = [];
    // With no point feature class, the result is empty and both sequence fields keep their earlier
    // values.
    if(_pointFeatureClass == null)
    {
      return directionPoints;
    }

    using(RowCursor rowCursor = _pointFeatureClass.Search(new QueryFilter
          {
            WhereClause = "RouteID=" + ID,
            PostfixClause = "ORDER BY Sequence"
          }, true))
    {
      NADirectionsPointFeatureFields fields = new(_pointFeatureClass.GetDefinition());
      while(rowCursor.MoveNext())
      {
        NADirectionsPointFeature directionPoint = new(rowCursor.Current, fields);
        directionPoints.Add(directionPoint);
      }
    }

    // Computed after the sorted read, so these are the smallest and largest sequences, or null
    // when the route has no points.
    _lastSequence = directionPoints.LastOrDefault()?.Sequence;
    _firstSequence = directionPoints.FirstOrDefault()?.Sequence;
    return directionPoints;
  }

  private void GetGeometry(List<NADirectionsPointFeature> directionPoints)
  {
    List<MapPoint> mapPoints = [];
    List<Envelope> directionExtent = [];
    foreach(NADirectionsPointFeature directionPoint in directionPoints)
    {
      // An empty point stands in for a missing geometry so that Points and Extents keep one entry
      // per direction point.
      MapPoint mapPoint = directionPoint.Geometry != null ? directionPoint.Geometry : MapPointBuilder.CreateMapPoint();
      mapPoints.Add(mapPoint);

      Envelope extent = mapPoint.Extent;
      if(directionPoint.Lines != null)
      {
        foreach(NADirectionsLineFeature line in directionPoint.Lines)
        {
          if(line.Geometry != null)
          {
            // Union grows the envelope so that zooming to this direction shows the whole line
            // geometry.
            extent = extent.Union(line.Geometry.Extent);
          }
        }
      }

      directionExtent.Add(extent);
    }

    Points = MultipointBuilder.CreateMultipoint(mapPoints);
    Extents = directionExtent;
  }

  /// <summary>
  /// Runs one query per direction point, matching on both RouteID and DirectionPointID.
  /// </summary>
  private void FindDirectionLines(List<NADirectionsPointFeature> directionPoints)
  {
    if(_lineFeatureClass != null)
    {
      foreach(NADirectionsPointFeature directionPoint in directionPoints)
      {
        List<NADirectionsLineFeature> lines = [];
        using(RowCursor rowCursor = _lineFeatureClass.Search(new QueryFilter
              {
                WhereClause = "RouteID=" + ID + " AND DirectionPointID=" + directionPoint.ID
              }, true))
        {
          NADirectionsLineFeatureFields fields = new(_lineFeatureClass.GetDefinition());
          while(rowCursor.MoveNext())
          {
            NADirectionsLineFeature line = new(rowCursor.Current, fields);
            lines.Add(line);
          }
        }
        // A point with no lines gets null rather than an empty list, and GetGeometry checks for
        // null.
        directionPoint.Lines = lines.Count > 0 ? lines : null;
      }
    }
  }

  private NADirectionsItemViewModel MakeDirectionsItemViewModel(NADirectionsPointFeature pointFeature, IEnumerable<NADirectionsPointFeature> events)
  {
    NADirectionsStopFeature stopFeature = null;

    // The united path needs the merged list. If it is null, the code falls back to the WC or
    // explicit-ID lookups.
    if (_UnitedStopID && _UnitedStopFeatures != null)
    {
      stopFeature = FindUnitedStopFeature(pointFeature, _UnitedStopFeatures);
    }
    else
    {
      if(_context.IsWC)
      {
        stopFeature = FindStopFeatureWC(pointFeature);
      }
      else
      {
        stopFeature = FindStopFeatureByExplicitIndex(pointFeature);
      }

    }

    if(stopFeature != null)
    {

        // Only order, depot visit or united-mode stops get a time window picked from the point's
        // arrival time and UTC offset.
        if (_UnitedStopID || (pointFeature.OrderID != null || pointFeature.DepotVisitID != null))
        {
          stopFeature.ChooseCorrectTimeWindow(pointFeature.ArrivalTime, pointFeature.ArrivalUTCOffset, _context.TimeFieldsAreUTC);
        }
    }
    return new NADirectionsItemViewModel(pointFeature, events, stopFeature);
  }

  /// <summary>
  /// Reads the row whose ObjectID equals id. VRP and LMD use the common-name fields with field time
  /// units, while other solvers use attribute-based fields with the point's UTC offset.
  /// </summary>
  private NADirectionsStopFeature FindStopFeature(ref long lastID, NADirectionsPointFeature pointFeature, long? id,
                                                  FeatureClass featureClass)
  {
    NADirectionsStopFeature stopFeature = null;
    if(id != null && featureClass != null)
    {

      using (RowCursor rowCursor = featureClass.Search(new QueryFilter { WhereClause = "ObjectID=" + id }, true))
      {
         if(rowCursor.MoveNext())
         {
          if (_context.IsVRP || _context.IsLMD )
          {
            // Has common name field
            NADirectionsCommonNamesStopFeatureFields fields = new(featureClass.GetDefinition());
            stopFeature = new NADirectionsStopFeature(rowCursor.Current, fields, _context.TimeFieldUnits, _context.LengthUnits);
          }
          else
          {

            NADirectionsStopFeatureFields fields = new(featureClass.GetDefinition(), _context.TimeAttributeName, _context.LengthAttributeName);
            stopFeature = new NADirectionsStopFeature(rowCursor.Current, fields, _context.TimeUnits, _context.LengthUnits, pointFeature.ArrivalUTCOffset, _context.TimeFieldsAreUTC);

          }

        }
      }

      // Repeats are suppressed. For StopIDs 5, 5, 7 on three points, the stop is returned for the
      // first and third but null for the second. lastID is updated even when no row was found.
      if(id == lastID)
      {
        stopFeature = null;
      }
      else
      {
        lastID = (long)id;
      }
    }
    return stopFeature;
  }

  private void FindDepot(NADirectionsStopFeature stopFeature)
  {
    if (stopFeature != null && _stopsFeatureClasses.DepotsSource != null)
    {
      // Depots are matched by Name, with single quotes doubled so names containing apostrophes
      // still query correctly. Only the first matching depot sets the time windows.
      using (RowCursor rowCursor = _stopsFeatureClasses.DepotsSource.Search(new QueryFilter { WhereClause = "Name='" + stopFeature.Name?.Replace("'", "''") + "'" }, true))
      {
        NADirectionsDepotFeatureFields fields = new(_stopsFeatureClasses.DepotsSource.GetDefinition());
        if(rowCursor.MoveNext())
        {
          NADirectionsDepotFeature depotFeature = new(rowCursor.Current, fields);
          stopFeature.InitializeDepotTimeWindows(depotFeature);
        }
      }
    }
  }

  /// <summary>
  /// Gathers the breaks, orders and depot visits whose RouteName equals this route's Name, skipping
  /// rows without a Sequence. Depot visits also need a Name and receive their depot's time windows.
  /// </summary>
  private IEnumerable<NADirectionsStopFeature> GetUnitedStopFeatures()
  {
    List<NADirectionsStopFeature> stopFeatures = [];
    if (_stopsFeatureClasses.BreaksSource != null)
    {
      using (RowCursor rowCursor = _stopsFeatureClasses.BreaksSource.Search(null, true))
      {
        NADirectionsCommonNamesStopFeatureFields fields = new (_stopsFeatureClasses.BreaksSource.GetDefinition());
        while (rowCursor.MoveNext())
        {
          NADirectionsStopFeature stopFeature = new (rowCursor.Current, fields, _context.TimeFieldUnits, _context.LengthUnits);
          if(stopFeature.RouteName == Name)
          {

            if(( stopFeature.Sequence) != null)
            {
              stopFeatures.Add(stopFeature);
            }
          }
        }
      }
    }

    if (_stopsFeatureClasses.OrdersSource != null)
    {
      using (RowCursor rowCursor = _stopsFeatureClasses.OrdersSource.Search(null, true))
      {
        NADirectionsCommonNamesStopFeatureFields fields = new(_stopsFeatureClasses.OrdersSource.GetDefinition());
        while (rowCursor.MoveNext())
        {

          NADirectionsStopFeature stopFeature = new(rowCursor.Current, fields, _context.TimeFieldUnits, _context.LengthUnits);
          if(stopFeature.RouteName == Name)
          {
            if(( stopFeature.Sequence) != null)
            {
             stopFeatures.Add(stopFeature);
            }
          }
        }
      }
    }

    if (_stopsFeatureClasses.DepotVisitsSource != null)
    {
      using (RowCursor rowCursor = _stopsFeatureClasses.DepotVisitsSource.Search(null, true))
      {
        NADirectionsCommonNamesStopFeatureFields fields = new(_stopsFeatureClasses.DepotVisitsSource.GetDefinition());
        while (rowCursor.MoveNext())
        {
          NADirectionsStopFeature stopFeature = new (rowCursor.Current, fields, _context.TimeFieldUnits, _context.LengthUnits);
          if(stopFeature.RouteName == Name)
          {
            if (stopFeature.Sequence != null && stopFeature.Name != null)
            {

              FindDepot(stopFeature);
              stopFeatures.Add(stopFeature);
            }
          }
        }
      }
    }
    // OrderBy is stable, so stops with equal sequences keep the order break, order, depot visit.
    // The result is lazy and is sorted again each time it is enumerated.
    return stopFeatures.OrderBy((NADirectionsStopFeature feature) =>
        {
          return feature.Sequence;
        }
    );

  }
  private NADirectionsStopFeature FindUnitedStopFeature(NADirectionsPointFeature pointFeature, IEnumerable<NADirectionsStopFeature> stopFeatures)
  {
    NADirectionsStopFeature stopFeature = null;
    if(stopFeatures != null && stopFeatures.Any())
    {
      // Each change of StopID takes the next stop in sequence. StopIDs 3, 3, 8 take element 0,
      // then null, then element 1. More distinct StopIDs than stops makes ElementAt throw, which
      // LoadDirections catches.
      if(pointFeature.StopID != null && pointFeature.StopID != _lastUnitedStopID)
      {
        _lastUnitedStopID = (long) pointFeature.StopID;
        stopFeature = stopFeatures.ElementAt(_currentUnitedStop++);
      }
    }
    return stopFeature;
  }

  private NADirectionsStopFeature FindStopFeatureByExplicitIndex(NADirectionsPointFeature pointFeature)
  {
    NADirectionsStopFeature stopFeature = null;
    // The sources are tried in a fixed order: stops, facilities, incidents, orders, breaks, depot
    // visits. The first non-null result wins, and later sources are not queried or tracked for
    // that point.
    if ((stopFeature = FindStopFeature(ref _lastStopID, pointFeature, pointFeature.StopID,
                                       _stopsFeatureClasses.StopsSource)) == null)
    {
      if ((stopFeature = FindStopFeature(ref _lastFacilityID, pointFeature, pointFeature.FacilityID,
                                         _stopsFeatureClasses.FacilitiesSource)) == null)
      {
        if ((stopFeature = FindStopFeature(ref _lastIncidentID, pointFeature, pointFeature.IncidentID,
                                           _stopsFeatureClasses.IncidentsSource)) == null)
        {
          if ((stopFeature = FindStopFeature(ref _lastOrderID, pointFeature, pointFeature.OrderID,
                                             _stopsFeatureClasses.OrdersSource)) == null)
          {
           if ((stopFeature = FindStopFeature(ref _lastBreakID, pointFeature, pointFeature.BreakID,
                                              _stopsFeatureClasses.BreaksSource)) == null)
            {
              if ((stopFeature = FindStopFeature(ref _lastDepotVisitID, pointFeature, pointFeature.DepotVisitID,
                                                 _stopsFeatureClasses.DepotVisitsSource)) != null)
              {
                // A depot visit also takes its time windows from the depot that has the same name.
                FindDepot(stopFeature);
              }
            }
          }
        }
      }
    }
    return stopFeature;
  }

  private NADirectionsStopFeature FindStopFeatureWC(NADirectionsPointFeature pointFeature)
  {
    NADirectionsStopFeature stopFeature = null;
    // The renewal lookup runs only for points with a RenewalID and a renewals source, excluding
    // direction type 51.
    if (pointFeature.RenewalID != null && _stopsFeatureClasses.RenewalsSource != null && pointFeature.DirectionType != 51)
    {
      string renewalName = null;
      string routeName = null;
      using (RowCursor rowCursor = _stopsFeatureClasses.RenewalsSource.Search(new QueryFilter { WhereClause = "ObjectID=" + pointFeature.RenewalID }, true))
      {

        if(rowCursor.MoveNext())
        {
          // The renewal's Name and the parent route's Name together form the key into the
          // route-renewals table.
          int index = _stopsFeatureClasses.RenewalsSource.GetDefinition().FindField("Name");
          renewalName = NAFeatureFields.GetValue<string>(rowCursor.Current, index);
        }
      }

      if (pointFeature.ParentID != null && _routesFeatureClass != null )
      {

        using (RowCursor rowCursor = _routesFeatureClass.Search(new QueryFilter { WhereClause = "ObjectID=" + pointFeature.ParentID }, true))
          {
            if(rowCursor.MoveNext())
          {
            int index = _routesFeatureClass.GetDefinition().FindField("Name");
            routeName = NAFeatureFields.GetValue<string>(rowCursor.Current, index);
          }
        }

      }

      // Both names must be non-empty. Quotes are doubled in the where clause, and only the first
      // matching route-renewal row is used.
      if (!string.IsNullOrEmpty(renewalName) && !string.IsNullOrEmpty(routeName))
        using (RowCursor renewalCursor = _stopsFeatureClasses.RouteRenewalsSource.Search(new QueryFilter { WhereClause = @"RouteName='" + routeName.Replace("'", "''") + "' AND RenewalName='" + renewalName.Replace("'", "''") + "'" }, true))
        {
          NADirectionsCommonNamesStopFeatureFields fields = new(_stopsFeatureClasses.RouteRenewalsSource.GetDefinition());
          if (renewalCursor.MoveNext())
          {
              stopFeature = new NADirectionsStopFeature(renewalCursor.Current, fields, _context.TimeFieldUnits, _context.LengthFieldUnits);
          }
        }
      }

      // Interior points return the renewal match, or null. The first and last points instead get a
      // stop built from the parent route row, replacing any renewal match.
      if (pointFeature.Sequence != _lastSequence && pointFeature.Sequence != _firstSequence)
      {
        return stopFeature;
      }
      using (RowCursor routeCursor = _routesFeatureClass.Search(new QueryFilter { WhereClause = "ObjectID=" + pointFeature.ParentID }, true))
      {
        if(routeCursor.MoveNext())
        {
          // Tells the route-stop constructor whether this is the route start or the route end.
          bool fistStop = pointFeature.Sequence == _firstSequence;
          NADirectionsWCRouteStopFeatureFields fields = new(_routesFeatureClass.GetDefinition());
          stopFeature = new NADirectionsStopFeature(routeCursor.Current, fields, _context.TimeFieldUnits, fistStop);
        }
      }
    return stopFeature;
  }

  /// <summary>
  /// Marks the direction points where the local calendar day changes. ArrivalTime is read as a
  /// Windows file time, converted to local time and then shifted by ArrivalUTCOffset minutes.
  /// </summary>
  private static void UpdateRouteDay(List<NADirectionsPointFeature> directionPoints)
  {

    if( directionPoints.FirstOrDefault() != null && directionPoints.LastOrDefault() != null)
    {
      if (directionPoints.First().ArrivalTime != null)
      {
        double offset = directionPoints.First().ArrivalUTCOffset ?? 0.0;
        DateTime lastFirstDate = DateTime.FromFileTime((long)directionPoints.First().ArrivalTime).AddMinutes(offset).Date;
        bool firstDWFEvent = true;
        foreach (NADirectionsPointFeature direction in directionPoints)
        {
          if (direction.ArrivalTime != null)
          {
            DateTime currentDate = DateTime.FromFileTime((long)direction.ArrivalTime);
            offset = direction.ArrivalUTCOffset ?? 0.0;
            currentDate = currentDate.AddMinutes(offset).Date;
            // Only maneuvers can start a new day, and events do not advance lastFirstDate. If
            // arrivals fall on days D and D+1, the first point gets RouteDay D and the first
            // maneuver on D+1 gets D+1. Later maneuvers on the same day stay unmarked, and a
            // single-day route gets no RouteDay at all.
            if (currentDate != lastFirstDate && direction.DirectionType < EsriDPTEvent)
            {
              if (firstDWFEvent)
              {
                directionPoints.First().RouteDay = lastFirstDate;
                firstDWFEvent = false;
              }
              direction.RouteDay = currentDate;
              lastFirstDate = currentDate;
            }
          }
        }
      }
    }
  }
}
