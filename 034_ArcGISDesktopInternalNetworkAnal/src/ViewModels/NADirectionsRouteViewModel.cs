/*
 * Builds the turn-by-turn direction items for one route and pairs each maneuver with the stop-like
 * feature it reaches. The constructor copies the route's totals and geometry from the route
 * feature. It also keeps the stop, incident, facility, order, break, depot-visit and depot feature
 * classes for later lookups. LoadDirections walks the point features in their given order and
 * groups each maneuver point with the event points that follow it. It builds one item per group,
 * and the matching stop is found either by VRP sequence or by ObjectID lookups in the feature
 * classes. The _last*ID fields and _currentVRPStop are set only in the constructor, so a stop
 * attaches only to the first consecutive point that refers to it, and that state carries over into
 * any later call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels
{
    internal sealed class NADirectionsRouteViewModel : ArcGIS.Desktop.Framework.Contracts.ViewModelBase
    {
        /// <summary>
        /// Route points in route order; each call to LoadDirections enumerates them once.
        /// </summary>
        private IEnumerable<NADirectionsPointFeature> _pointFeatures;
        private FeatureClass _stopsFeatureClass;
        private FeatureClass _incidentsFeatureClass;
        private FeatureClass _facilitiesFeatureClass;
        private FeatureClass _ordersFeatureClass;
        private FeatureClass _breaksFeatureClass;
        private FeatureClass _depotVisitsFeatureClass;
        private FeatureClass _depotsFeatureClass;
        /// <summary>
        /// Supplies the time and length attribute names, their units and the TimeFieldsAreUTC flag
        /// used when building stop features.
        /// </summary>
        private NADirectionsDataContext _context;
        /// <summary>
        /// Each kind of stop keeps the ID of the last feature matched to a point, so consecutive
        /// points naming the same feature get it only once; -1 means nothing has matched yet.
        /// </summary>
        private long _lastStopID;
        private long _lastIncidentID;
        private long _lastFacilityID;
        private long _lastOrderID;
        private long _lastBreakID;
        private long _lastDepotVisitID;
        /// <summary>
        /// Unlike the other last IDs, this one is compared with the point's StopID rather than with
        /// a found feature's ID.
        /// </summary>
        private long _lastVRPStopID;
        /// <summary>
        /// Index of the next entry to hand out from the Sequence-ordered VRP stop list.
        /// </summary>
        private int _currentVRPStop;
        /// <summary>
        /// When true, stops are matched by walking the Sequence-ordered VRP list instead of looking
        /// them up by ObjectID.
        /// </summary>
        private bool _VRPStopID;

        public NADirectionsRouteViewModel(NADirectionsRouteFeature feature, NADirectionsDataContext context, IEnumerable<NADirectionsPointFeature> pointFeatures,
            FeatureClass stops, FeatureClass incidents, FeatureClass facilities, FeatureClass orders, FeatureClass breaks, FeatureClass depotVisits,
            FeatureClass depots, bool VRPStopId)
        {
            _pointFeatures = pointFeatures;
            _stopsFeatureClass = stops;
            _incidentsFeatureClass = incidents;
            _facilitiesFeatureClass = facilities;
            _ordersFeatureClass = orders;
            _breaksFeatureClass = breaks;
            _depotVisitsFeatureClass = depotVisits;
            _depotsFeatureClass = depots;
            _context = context;
            _lastStopID = -1;
            _lastIncidentID = -1;
            _lastFacilityID = -1;
            _lastOrderID = -1;
            _lastBreakID = -1;
            _lastDepotVisitID = -1;
            _lastVRPStopID = -1;
            _currentVRPStop = 0;
            _VRPStopID = VRPStopId;

            this.ID = feature.ID;
            this.Name = feature.Name;
            this.TotalMeters = feature.TotalDistance;
            this.TotalMinutes = feature.TotalTime;
            this.TotalWaitMinutes = feature.TotalWaitMinutes;
            this.TotalViolationMinutes = feature.TotalViolationMinutes;
            this.StartTime = feature.Start;
            this.EndTime = feature.End;
            this.Points = feature.Points;
            this.Extents = feature.Extents;
        }

        /// <summary>
        /// Feature-class searches in ArcGIS Pro must run on the QueuedTask thread, so all the work
        /// is queued there and the returned task completes when Directions has been set.
        /// </summary>
        public Task LoadDirections()
        {
            return QueuedTask.Run(() =>
            {
                try
                {
                    var arr = new List<NADirectionsItemViewModel>();

                    // Stays null unless VRP matching is on; in that case all VRP stops are read
                    // once up front, not once per maneuver.
                    IEnumerable<NADirectionsStopFeature> VRPStops = null;
                    if (_VRPStopID)
                        VRPStops = GetVrpStopFeatures();
                    NADirectionsPointFeature route = null;
                    bool routeStartOrStop = false;

                    // Collects the event points waiting to be attached to the current maneuver;
                    // the same list is cleared and reused for each group.
                    var eventList = new List<NADirectionsPointFeature>();
                    foreach (NADirectionsPointFeature feature in _pointFeatures)
                    {
                        // A DirectionType of 1000 or more marks an event, which is attached to the
                        // current maneuver; anything lower starts a new maneuver. Types 1, 1000,
                        // 1001, 2 give two items: the first with two events, the second with none.
                        // Events before the first maneuver stay in the list and join the first
                        // maneuver's item.
                        if (feature.DirectionType >= 1000)
                            eventList.Add(feature);
                        else
                        {
                            // A new maneuver closes the previous group, so the previous maneuver
                            // and its events become an item before route is replaced.
                            if (routeStartOrStop)
                            {
                                arr.Add(MakeDirectionsItemViewModel(route, eventList, VRPStops));
                                eventList.Clear();
                            }

                            route = feature;
                            routeStartOrStop = true;
                        }
                    }

                    // The last maneuver has no later maneuver to close it, so it is flushed here.
                    // If no maneuver point exists at all, Directions becomes an empty list.
                    if (routeStartOrStop)
                        arr.Add(MakeDirectionsItemViewModel(route, eventList, VRPStops));

                    // Directions is replaced as a whole and then announced, so bindings see the
                    // finished list and not a partly filled one.
                    this.Directions = arr;
                    NotifyPropertyChanged(() => Directions);
                }
                catch (Exception ex)
                {
                    // The exception propagates only when a debugger is attached. Otherwise it is
                    // swallowed and Directions keeps its previous value, which is null on the
                    // first load.
                    if (Debugger.IsAttached)
                        throw ex;
                }
            });
        }

        public long ID { get; private set; }

        public string Name { get; private set; }

        public IReadOnlyList<NADirectionsItemViewModel> Directions { get; private set; }

        public double? TotalMeters { get; private set; }

        public double? TotalMinutes { get; private set; }

        public double? TotalViolationMinutes { get; private set; }

        public double? TotalWaitMinutes { get; private set; }

        public DateTime? StartTime { get; private set; }

        public DateTime? EndTime { get; private set; }

        public Multipoint Points { get; private set; }

        public IEnumerable<Envelope> Extents { get; private set; }

        public Envelope ZoomExtent { get; private set; }

        /// <summary>
        /// Picks one matching strategy: sequence order in VRP mode, or else the chain of ObjectID
        /// lookups. It may pass a null stop to the item when nothing matches or the match repeats
        /// the previous point's.
        /// </summary>
        private NADirectionsItemViewModel MakeDirectionsItemViewModel(NADirectionsPointFeature pointFeature, IEnumerable<NADirectionsPointFeature> events, IEnumerable<NADirectionsStopFeature> VRPStopFeatures)
        {
            NADirectionsStopFeature stopFeature = null;
            if (_VRPStopID && VRPStopFeatures != null)
                stopFeature = FindVRPStopFeature(pointFeature, VRPStopFeatures);
            else
                stopFeature = FindStopFeatureByExplicitIndex(pointFeature);

            if (stopFeature != null)
            {
                // VRP time windows are computed from the point's arrival time. This happens in VRP
                // mode, or when the point refers to an order or a depot visit, even with VRP
                // matching off.
                if (_VRPStopID || (pointFeature.OrderID.HasValue || pointFeature.DepotVisitID.HasValue))
                {
                    stopFeature.SetUpVRPTimeWindows(pointFeature.ArrivalTime, pointFeature.ArrivalUTCOffset, _context.TimeFieldsAreUTC);
                }
            }

            return new NADirectionsItemViewModel(pointFeature, events, stopFeature);
        }

        /// <summary>
        /// Looks up the stop row whose ObjectID equals the point's StopID with a recycling cursor
        /// and uses only the first row. It returns null when the point has no StopID, the class is
        /// absent or no row matches.
        /// </summary>
        NADirectionsStopFeature FindStopFeature(NADirectionsPointFeature pointFeature)
        {
            NADirectionsStopFeature stopFeature = null;

            if (pointFeature.StopID != null && _stopsFeatureClass != null)
            {
                using (var rowCursor = _stopsFeatureClass.Search(new QueryFilter() { WhereClause = "ObjectID=" + pointFeature.StopID.ToString() }, true))
                {
                    // The field helper is rebuilt from the class definition on every lookup.
                    NADirectionsStopFeatureFields stopFieldsHelper = new NADirectionsStopFeatureFields(_stopsFeatureClass.GetDefinition(), _context.TimeAttributeName, _context.LengthAttributeName);

                    if (rowCursor.MoveNext())
                        stopFeature = new NADirectionsStopFeature(rowCursor.Current, stopFieldsHelper, _context.TimeUnits, _context.LengthUnits, pointFeature.ArrivalUTCOffset, _context.TimeFieldsAreUTC);
                }
            }

            return stopFeature;
        }

        /// <summary>
        /// Same lookup as FindStopFeature, keyed by IncidentID in the incidents class.
        /// </summary>
        NADirectionsStopFeature FindIncidentFeature(NADirectionsPointFeature pointFeature)
        {
            NADirectionsStopFeature incidentFeature = null;

            if (pointFeature.IncidentID != null && _incidentsFeatureClass != null)
            {
                using (var rowCursor = _incidentsFeatureClass.Search(new QueryFilter() { WhereClause = "ObjectID=" + pointFeature.IncidentID.ToString() }, true))
                {
                    NADirectionsStopFeatureFields stopFieldsHelper = new NADirectionsStopFeatureFields(_incidentsFeatureClass.GetDefinition(), _context.TimeAttributeName, _context.LengthAttributeName);

                    if (rowCursor.MoveNext())
                        incidentFeature = new NADirectionsStopFeature(rowCursor.Current, stopFieldsHelper, _context.TimeUnits, _context.LengthUnits, pointFeature.ArrivalUTCOffset, _context.TimeFieldsAreUTC);
                }
            }

            return incidentFeature;
        }

        /// <summary>
        /// Same lookup as FindStopFeature, keyed by FacilityID in the facilities class.
        /// </summary>
        NADirectionsStopFeature FindFacilityFeature(NADirectionsPointFeature pointFeature)
        {
            NADirectionsStopFeature facilityFeature = null;

            if (pointFeature.FacilityID != null && _facilitiesFeatureClass != null)
            {
                using (var rowCursor = _facilitiesFeatureClass.Search(new QueryFilter() { WhereClause = "ObjectID=" + pointFeature.FacilityID.ToString() }, true))
                {
                    NADirectionsStopFeatureFields stopFieldsHelper = new NADirectionsStopFeatureFields(_facilitiesFeatureClass.GetDefinition(), _context.TimeAttributeName, _context.LengthAttributeName);

                    if (rowCursor.MoveNext())
                        facilityFeature = new NADirectionsStopFeature(rowCursor.Current, stopFieldsHelper, _context.TimeUnits, _context.LengthUnits, pointFeature.ArrivalUTCOffset, _context.TimeFieldsAreUTC);
                }
            }

            return facilityFeature;
        }

        /// <summary>
        /// Same lookup as FindStopFeature, keyed by OrderID in the orders class.
        /// </summary>
        NADirectionsStopFeature FindOrderFeature(NADirectionsPointFeature pointFeature)
        {
            NADirectionsStopFeature orderFeature = null;

            if (pointFeature.OrderID != null && _ordersFeatureClass != null)
            {
                using (var rowCursor = _ordersFeatureClass.Search(new QueryFilter() { WhereClause = "ObjectID=" + pointFeature.OrderID.ToString() }, true))
                {
                    NADirectionsStopFeatureFields stopFieldsHelper = new NADirectionsStopFeatureFields(_ordersFeatureClass.GetDefinition(), _context.TimeAttributeName, _context.LengthAttributeName);

                    if (rowCursor.MoveNext())
                        orderFeature = new NADirectionsStopFeature(rowCursor.Current, stopFieldsHelper, _context.TimeUnits, _context.LengthUnits, pointFeature.ArrivalUTCOffset, _context.TimeFieldsAreUTC);
                }
            }

            return orderFeature;
        }

        /// <summary>
        /// Same lookup as FindStopFeature, keyed by BreakID in the breaks class.
        /// </summary>
        NADirectionsStopFeature FindBreakFeature(NADirectionsPointFeature pointFeature)
        {
            NADirectionsStopFeature breakFeature = null;

            if (pointFeature.BreakID != null && _breaksFeatureClass != null)
            {
                using (var rowCursor = _breaksFeatureClass.Search(new QueryFilter() { WhereClause = "ObjectID=" + pointFeature.BreakID.ToString() }, true))
                {
                    NADirectionsStopFeatureFields stopFieldsHelper = new NADirectionsStopFeatureFields(_breaksFeatureClass.GetDefinition(), _context.TimeAttributeName, _context.LengthAttributeName);

                    if (rowCursor.MoveNext())
                        breakFeature = new NADirectionsStopFeature(rowCursor.Current, stopFieldsHelper, _context.TimeUnits, _context.LengthUnits, pointFeature.ArrivalUTCOffset, _context.TimeFieldsAreUTC);
                }
            }

            return breakFeature;
        }

        /// <summary>
        /// Same lookup as FindStopFeature, keyed by DepotVisitID in the depot-visits class.
        /// </summary>
        NADirectionsStopFeature FindDepotVisitFeature(NADirectionsPointFeature pointFeature)
        {
            NADirectionsStopFeature depotVisitFeature = null;

            if (pointFeature.DepotVisitID != null && _depotVisitsFeatureClass != null)
            {
                using (var rowCursor = _depotVisitsFeatureClass.Search(new QueryFilter() { WhereClause = "ObjectID=" + pointFeature.DepotVisitID.ToString() }, true))
                {
                    NADirectionsStopFeatureFields stopFieldsHelper = new NADirectionsStopFeatureFields(_depotVisitsFeatureClass.GetDefinition(), _context.TimeAttributeName, _context.LengthAttributeName);

                    if (rowCursor.MoveNext())
                        depotVisitFeature = new NADirectionsStopFeature(rowCursor.Current, stopFieldsHelper, _context.TimeUnits, _context.LengthUnits, pointFeature.ArrivalUTCOffset, _context.TimeFieldsAreUTC);
                }
            }
            return depotVisitFeature;
        }

        /// <summary>
        /// Copies depot time windows onto a depot-visit feature by finding the depot whose Name
        /// equals the visit's name. Only the first matching depot is used, and nothing changes when
        /// there is no match.
        /// </summary>
        void FindDepot(NADirectionsStopFeature stopFeature)
        {
            if (stopFeature != null)
            {
                if (_depotsFeatureClass != null)
                {
                    // Single quotes are doubled to keep the name a valid SQL string literal, so
                    // O'Hare becomes 'O''Hare'. A null name searches for the empty name.
                    using (var rowCursors = _depotsFeatureClass.Search(new QueryFilter() { WhereClause = "Name='" + (stopFeature.Name ?? string.Empty).Replace("'", "''") + "'" }, true))
                    {
                        NADirectionsDepotFeatureFields depotFieldsHelper = new NADirectionsDepotFeatureFields(_depotsFeatureClass.GetDefinition());

                        if (rowCursors.MoveNext())
                        {
                            NADirectionsDepotFeature depotFeature = new NADirectionsDepotFeature(rowCursors.Current, depotFieldsHelper);
                            stopFeature.InitializeDepotTimeWindows(depotFeature);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads every break, order and depot-visit row and keeps those that have a Sequence. Depot
        /// visits also need a Name and get their depot's time windows. If any of the four classes
        /// is missing, it returns an empty list.
        /// </summary>
        private IEnumerable<NADirectionsStopFeature> GetVrpStopFeatures()
        {
            List<NADirectionsStopFeature> vrpStopFeatures = new List<NADirectionsStopFeature>();

            if (_breaksFeatureClass != null && _ordersFeatureClass != null && _depotVisitsFeatureClass != null && _depotsFeatureClass != null)
            {
                using (var rowCursorBreaks = _breaksFeatureClass.Search(null, true))
                {

                    NADirectionsVRPStopFeatureFields fieldsHelper = new NADirectionsVRPStopFeatureFields(_breaksFeatureClass.GetDefinition());

                    while (rowCursorBreaks.MoveNext())
                    {
                        NADirectionsStopFeature stopFeature = new NADirectionsStopFeature(rowCursorBreaks.Current, fieldsHelper, _context.TimeUnits, _context.LengthUnits);
                        if (stopFeature.Sequence != null)
                            vrpStopFeatures.Add(stopFeature);
                    }
                }

                using (var rowCursorOrders = _ordersFeatureClass.Search(null, true))
                {
                    NADirectionsVRPStopFeatureFields fieldsHelper = new NADirectionsVRPStopFeatureFields(_ordersFeatureClass.GetDefinition());

                    while (rowCursorOrders.MoveNext())
                    {
                        NADirectionsStopFeature stopFeature = new NADirectionsStopFeature(rowCursorOrders.Current, fieldsHelper, _context.TimeUnits, _context.LengthUnits);
                        if (stopFeature.Sequence != null)
                            vrpStopFeatures.Add(stopFeature);
                    }
                }

                using (var rowCursorDepotVisits = _depotVisitsFeatureClass.Search(null, true))
                {
                    NADirectionsVRPStopFeatureFields fieldsHelper = new NADirectionsVRPStopFeatureFields(_depotVisitsFeatureClass.GetDefinition());

                    while (rowCursorDepotVisits.MoveNext())
                    {
                        NADirectionsStopFeature stopFeature = new NADirectionsStopFeature(rowCursorDepotVisits.Current, fieldsHelper, _context.TimeUnits, _context.LengthUnits);
                        if (stopFeature.Sequence != null && stopFeature.Name != null)
                        {
                            FindDepot(stopFeature);
                            vrpStopFeatures.Add(stopFeature);
                        }
                    }
                }

                // OrderBy is stable, so features with equal Sequence keep the break, order,
                // depot-visit read order.
                return vrpStopFeatures.OrderBy((s) => s.Sequence);
            }
            return vrpStopFeatures;
        }

        /// <summary>
        /// Hands out the next VRP stop each time the point's StopID differs from the previous one.
        /// For StopIDs 5, 5, 7, the first 5 gets entry 0, the second gets null and 7 gets entry 1.
        /// A point without a StopID gets null and does not advance the index.
        /// </summary>
        NADirectionsStopFeature FindVRPStopFeature(NADirectionsPointFeature pointFeature, IEnumerable<NADirectionsStopFeature> stopFeatures)
        {
            if (pointFeature.StopID != null && pointFeature.StopID != _lastVRPStopID)
            {
                _lastVRPStopID = (long)pointFeature.StopID;
                // ElementAt throws once there are more distinct StopIDs than VRP stops, and the
                // catch in LoadDirections then handles the exception.
                var feature = stopFeatures.ElementAt(_currentVRPStop);
                _currentVRPStop++;
                return feature;
            }
            return null;
        }

        /// <summary>
        /// Tries stops, facilities, incidents, orders, breaks and depot visits in that order, and
        /// the first kind with a matching row wins. That feature is then checked against the last
        /// ID of its own kind. A repeat yields null without trying the remaining kinds, and only a
        /// new depot visit gets its depot looked up.
        /// </summary>
        NADirectionsStopFeature FindStopFeatureByExplicitIndex(NADirectionsPointFeature pointFeature)
        {
            NADirectionsStopFeature feature = null;

            if ((feature = FindStopFeature(pointFeature)) == null)
            {
                if ((feature = FindFacilityFeature(pointFeature)) == null)
                {
                    if ((feature = FindIncidentFeature(pointFeature)) == null)
                    {
                        if ((feature = FindOrderFeature(pointFeature)) == null)
                        {
                            if ((feature = FindBreakFeature(pointFeature)) == null)
                            {
                                if ((feature = FindDepotVisitFeature(pointFeature)) != null)
                                {
                                    CheckLastID(ref feature, ref _lastDepotVisitID);
                                    FindDepot(feature);
                                }
                            }
                            else
                                CheckLastID(ref feature, ref _lastBreakID);
                        }
                        else
                            CheckLastID(ref feature, ref _lastOrderID);
                    }
                    else
                        CheckLastID(ref feature, ref _lastIncidentID);
                }
                else
                    CheckLastID(ref feature, ref _lastFacilityID);
            }
            else
                CheckLastID(ref feature, ref _lastStopID);

            return feature;
        }

        /// <summary>
        /// Drops a feature that repeats the last one of its kind and otherwise records it. With
        /// lastID 12, a feature with ID 12 becomes null and lastID stays 12. A feature with ID 13
        /// is kept and lastID becomes 13.
        /// </summary>
        void CheckLastID(ref NADirectionsStopFeature stopFeature, ref long lastID)
        {
            if (stopFeature == null) { return; }

            if (stopFeature.ID == lastID) { stopFeature = null; return; }

            lastID = stopFeature.ID;
        }
    }
}
