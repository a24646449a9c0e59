/*
 * Backs the settings panel of an LRS event check. It lists candidate fields from the selected
 * event layer and from its related route feature classes, keeps the user's choices, validates them
 * and writes them into the check's parameter dictionary. InitializeAsync reads the saved
 * parameters into the backing fields and lets the base load. It then calls
 * SelectedMapLayerUpdated(false) to rebuild the lists and restore the saved choices, and only
 * after that subscribes OnPropertyChanged. From then on, every property change rewrites
 * CheckParameters through UpdateCheckParameters, a new layer reloads everything with force, and a
 * new route repopulates the route field lists from the shared _routes dictionary.
 * IsContinousNetwork and IsLine decide whether one field or a from/to pair of route-ID and measure
 * fields is required and stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ServiceContracts;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    internal class FindInvalidEventCheckViewModel : BaseCheckViewModel
    {
        /// <summary>
        /// Filter used for every rule type except the overlap check: the layer only has to be an
        /// LRS event map member.
        /// </summary>
        private static readonly IReviewerRuleResourceFilter _ruleResourceFilterInvalid = new RunDataCheckBasicFilter
        {
            new LrsEventMapMemberFilter()
        };

        /// <summary>
        /// For the overlap-with-tolerance check, the LRS event layer must also pass the line
        /// filter.
        /// </summary>
        private static readonly IReviewerRuleResourceFilter _ruleResourceFilterOverlap = new RunDataCheckBasicFilter
        {
            new LineFilter
            {
                new LrsEventMapMemberFilter()
            }
        };

        /// <summary>
        /// Snapshot of one route feature class: its LRS table info, data connection, measure
        /// tolerance and candidate field names. A default RouteInfo has null _fields and a null
        /// TableInfo, and the name getters below tolerate that.
        /// </summary>
        private readonly struct RouteInfo
        {
            /// <summary>
            /// One entry per table field, in table order. Fields that are not editable or not of a
            /// usable type get esriFieldTypeNone and a null name.
            /// </summary>
            private readonly (esriFieldType type, string name)[] _fields;

            public RouteInfo(LRSRouteTableInfo tableInfo, Fields fields, CIMDataConnection dataConnection, double tolerance)
            {
                TableInfo = tableInfo;
                DataConnection = dataConnection;
                Tolerance = tolerance;

                _fields = new (esriFieldType type, string name)[fields.FieldArray.Length];
                for (int i = 0; i < _fields.Length; ++i)
                {
                    Field field = fields.FieldArray[i];
                    // Editable numeric, string and GUID fields are all tagged esriFieldTypeString
                    // to mark them as route-ID candidates, and editable dates keep the date tag.
                    // Everything else gets the None tag and is dropped by the getters.
                    _fields[i] = field switch
                    {
                        { Editable: true } when field.Type is esriFieldType.esriFieldTypeSmallInteger or esriFieldType.esriFieldTypeInteger or esriFieldType.esriFieldTypeSingle or esriFieldType.esriFieldTypeDouble or esriFieldType.esriFieldTypeString or esriFieldType.esriFieldTypeGUID
                            => (esriFieldType.esriFieldTypeString, field.Name),
                        { Editable: true } when field.Type is esriFieldType.esriFieldTypeDate
                            => (esriFieldType.esriFieldTypeDate, field.Name),
                        _ => (esriFieldType.esriFieldTypeNone, null)
                    };
                }
            }

            public LRSRouteTableInfo TableInfo { get; }

            public CIMDataConnection DataConnection { get; }

            /// <summary>
            /// M tolerance of the route feature class's spatial reference; it becomes MinTolerance
            /// when this route is selected.
            /// </summary>
            public double Tolerance { get; }

            /// <summary>
            /// Upper-cased names (current culture) of the ID candidates, or an empty sequence for a
            /// default RouteInfo. Entries with null names are filtered out by type before ToUpper
            /// runs.
            /// </summary>
            public IEnumerable<string> IDFieldNames =>
                    (_fields ?? Array.Empty<(esriFieldType type, string name)>()).Where(x => x.type == esriFieldType.esriFieldTypeString).Select(x => x.name.ToUpper());

            public IEnumerable<string> DateTimeFieldNames =>
                    (_fields ?? Array.Empty<(esriFieldType type, string name)>()).Where(x => x.type == esriFieldType.esriFieldTypeDate).Select(x => x.name.ToUpper());
        }

        /// <summary>
        /// Candidate lists bound to the pickers. Event names are upper-cased when the layer loads,
        /// and route names are upper-cased by RouteInfo.
        /// </summary>
        private IEnumerable<string> _eventRouteIdFields;

        private IEnumerable<string> _eventFromRouteIdFields;

        private IEnumerable<string> _eventToRouteIdFields;

        private IEnumerable<string> _eventFromDateFields;

        private IEnumerable<string> _eventToDateFields;

        private IEnumerable<string> _eventMeasureFields;

        private IEnumerable<string> _eventFromMeasureFields;

        private IEnumerable<string> _eventToMeasureFields;

        private IEnumerable<string> _routeIdFields;

        private IEnumerable<string> _routeFromDateFields;

        private IEnumerable<string> _routeToDateFields;

        private IEnumerable<string> _inputRoutes;

        /// <summary>
        /// Current choices. InitializeAsync writes these backing fields directly from the saved
        /// parameters, and SelectedMapLayerUpdated reads them back as the values to restore.
        /// </summary>
        private string _selectedEventRouteIdField;

        private string _selectedEventFromRouteIdField;

        private string _selectedEventToRouteIdField;

        private string _selectedEventFromDateField;

        private string _selectedEventToDateField;

        private string _selectedEventMeasureField;

        private string _selectedEventFromMeasureField;

        private string _selectedEventToMeasureField;

        private string _selectedRouteIdField;

        private string _selectedRouteFromDateField;

        private string _selectedRouteToDateField;

        private string _selectedInputRoute;

        private double _tolerance;

        /// <summary>
        /// Lower bound for Tolerance, taken from the selected route's M tolerance; it stays zero
        /// until a route's tolerance has been applied.
        /// </summary>
        private double _minTolerance;

        private bool _isContinousNetwork;

        /// <summary>
        /// Route feature classes related to the event layer, keyed by table name. The dictionary is
        /// replaced whole on each layer load and is null until the first load completes.
        /// </summary>
        private Dictionary<string, RouteInfo> _routes;

        private bool _isLine;

        public FindInvalidEventCheckViewModel(RunDataCheckRule rule, MapViewInternal mapView)
            : base(rule, rule.RuleType, mapView)
        {
            // Initial value from the rule type only. SelectedMapLayerUpdated later replaces it
            // with whether the event table defines a to-measure field.
            _isLine = rule.RuleType == ReviewerRuleType.LrsEventOverlapWithToleranceCheck;
            // Loading starts without being awaited, so the constructor returns before the lists
            // are filled; SetInitialized marks the end of loading.
            Utilities.Utilities.SafeNotAwait(InitializeAsync(rule));
        }

        private protected override IReviewerRuleResourceFilter RuleResourceFilter
        {
            get
            {
                // The overlap check needs line events; all other rule types accept any LRS event
                // layer.
                IReviewerRuleResourceFilter ruleResourceFilter = RevRuleType switch
                {
                    ReviewerRuleType.LrsEventOverlapWithToleranceCheck => _ruleResourceFilterOverlap,
                    _ => _ruleResourceFilterInvalid
                };
                return ruleResourceFilter;
            }
        }

        public IEnumerable<string> EventRouteIdFields
        {
            get => _eventRouteIdFields;
            // Setters are private because the lists are only rebuilt from layer and route
            // metadata.
            private set => SetProperty(ref _eventRouteIdFields, value);
        }

        public IEnumerable<string> EventFromRouteIdFields
        {
            get => _eventFromRouteIdFields;
            private set => SetProperty(ref _eventFromRouteIdFields, value);
        }

        public IEnumerable<string> EventToRouteIdFields
        {
            get => _eventToRouteIdFields;
            private set => SetProperty(ref _eventToRouteIdFields, value);
        }

        public IEnumerable<string> EventFromDateFields
        {
            get => _eventFromDateFields;
            private set => SetProperty(ref _eventFromDateFields, value);
        }

        public IEnumerable<string> EventToDateFields
        {
            get => _eventToDateFields;
            private set => SetProperty(ref _eventToDateFields, value);
        }

        public IEnumerable<string> EventMeasureFields
        {
            get => _eventMeasureFields;
            private set => SetProperty(ref _eventMeasureFields, value);
        }

        public IEnumerable<string> EventFromMeasureFields
        {
            get => _eventFromMeasureFields;
            private set => SetProperty(ref _eventFromMeasureFields, value);
        }

        public IEnumerable<string> EventToMeasureFields
        {
            get => _eventToMeasureFields;
            private set => SetProperty(ref _eventToMeasureFields, value);
        }

        public IEnumerable<string> InputRoutes
        {
            get => _inputRoutes;
            private set => SetProperty(ref _inputRoutes, value);
        }

        public IEnumerable<string> RouteIdFields
        {
            get => _routeIdFields;
            private set => SetProperty(ref _routeIdFields, value);
        }

        public IEnumerable<string> RouteFromDateFields
        {
            get => _routeFromDateFields;
            private set => SetProperty(ref _routeFromDateFields, value);
        }

        public IEnumerable<string> RouteToDateFields
        {
            get => _routeToDateFields;
            private set => SetProperty(ref _routeToDateFields, value);
        }

        /// <summary>
        /// Selections are public so the view can bind them. After initialization, each change
        /// reaches OnPropertyChanged and is persisted to CheckParameters.
        /// </summary>
        public string SelectedEventRouteIdField
        {
            get => _selectedEventRouteIdField;
            set => SetProperty(ref _selectedEventRouteIdField, value);
        }

        public string SelectedEventFromRouteIdField
        {
            get => _selectedEventFromRouteIdField;
            set => SetProperty(ref _selectedEventFromRouteIdField, value);
        }

        public string SelectedEventToRouteIdField
        {
            get => _selectedEventToRouteIdField;
            set => SetProperty(ref _selectedEventToRouteIdField, value);
        }

        public string SelectedEventFromDateField
        {
            get => _selectedEventFromDateField;
            set => SetProperty(ref _selectedEventFromDateField, value);
        }

        public string SelectedEventToDateField
        {
            get => _selectedEventToDateField;
            set => SetProperty(ref _selectedEventToDateField, value);
        }

        public string SelectedEventMeasureField
        {
            get => _selectedEventMeasureField;
            set => SetProperty(ref _selectedEventMeasureField, value);
        }

        public string SelectedEventFromMeasureField
        {
            get => _selectedEventFromMeasureField;
            set => SetProperty(ref _selectedEventFromMeasureField, value);
        }

        public string SelectedEventToMeasureField
        {
            get => _selectedEventToMeasureField;
            set => SetProperty(ref _selectedEventToMeasureField, value);
        }

        public string SelectedInputRoute
        {
            get => _selectedInputRoute;
            set => SetProperty(ref _selectedInputRoute, value);
        }

        public string SelectedRouteIdField
        {
            get => _selectedRouteIdField;
            set => SetProperty(ref _selectedRouteIdField, value);
        }

        public string SelectedRouteFromDateField
        {
            get => _selectedRouteFromDateField;
            set => SetProperty(ref _selectedRouteFromDateField, value);
        }

        public string SelectedRouteToDateField
        {
            get => _selectedRouteToDateField;
            set => SetProperty(ref _selectedRouteToDateField, value);
        }

        public double Tolerance
        {
            get => _tolerance;
            set => SetProperty(ref _tolerance, value);
        }

        public double MinTolerance
        {
            get => _minTolerance;
            set => SetProperty(ref _minTolerance, value);
        }

        /// <summary>
        /// The route overlap check has no measure tolerance, so for that rule Tolerance is neither
        /// validated, raised nor saved.
        /// </summary>
        public bool UseMeasureTolerance => RevRuleType is not ReviewerRuleType.RouteOverlapCheck;

        /// <summary>
        /// True when the event table defines a to-route-ID field. In that case a from/to pair of
        /// route-ID fields is required instead of a single one.
        /// </summary>
        public bool IsContinousNetwork
        {
            get => _isContinousNetwork;
            set => SetProperty(ref _isContinousNetwork, value);
        }

        public bool IsLine
        {
            get => _isLine;
            set => SetProperty(ref _isLine, value);
        }

        /// <summary>
        /// The order of steps matters. Saved values go into backing fields without notifications,
        /// then the base loads the layer, then the lists are rebuilt and the saved choices
        /// restored. Only then is OnPropertyChanged hooked, so the restore neither starts a reload
        /// nor rewrites the parameters.
        /// </summary>
        private protected override async Task InitializeAsync(RunDataCheckRule rule)
        {
            // The single route-ID and the from route-ID selections both read eventfromrouteid,
            // because UpdateCheckParameters stores the single field under that key when the
            // network is not continuous. The single and from measure selections share
            // eventfrommeasure in the same way.
            _selectedEventRouteIdField = CheckParameters.GetValueOrDefault("eventfromrouteid");
            _selectedEventFromRouteIdField = CheckParameters.GetValueOrDefault("eventfromrouteid");
            _selectedEventToRouteIdField = CheckParameters.GetValueOrDefault("eventtorouteid");
            _selectedEventFromDateField = CheckParameters.GetValueOrDefault("eventfromdate");
            _selectedEventToDateField = CheckParameters.GetValueOrDefault("eventtodate");
            _selectedEventMeasureField = CheckParameters.GetValueOrDefault("eventfrommeasure");
            _selectedEventFromMeasureField = CheckParameters.GetValueOrDefault("eventfrommeasure");
            _selectedEventToMeasureField = CheckParameters.GetValueOrDefault("eventtomeasure");
            _selectedInputRoute = CheckParameters.GetValueOrDefault("featurestocompare");
            _selectedRouteIdField = CheckParameters.GetValueOrDefault("routeid");
            _selectedRouteFromDateField = CheckParameters.GetValueOrDefault("routefromdate");
            _selectedRouteToDateField = CheckParameters.GetValueOrDefault("routetodate");
            // Parsed with the invariant culture, as UpdateCheckParameters writes the value. A
            // failed parse leaves _tolerance at its default of zero.
            if (double.TryParse(CheckParameters.GetValueOrDefault("tolerance"),
                NumberStyles.Float, CultureInfo.InvariantCulture, out double toleranceValue))
            {
                // A saved value of zero or below falls back to _minTolerance instead of being
                // used.
                _tolerance = toleranceValue > 0 ? toleranceValue : _minTolerance;
            }

            await base.InitializeAsync(rule);
            if (SelectedMapLayer is not null)
            {
                // force is false, so each saved selection is kept wherever the rebuilt lists still
                // contain it.
                await SelectedMapLayerUpdated(false);
            }

            PropertyChanged += OnPropertyChanged;
            SetInitialized();
        }

        /// <summary>
        /// Mirrors the indexer below: only the fields that fit the event table's shape are
        /// required. For example, a point event on a non-continuous network needs
        /// SelectedEventRouteIdField and SelectedEventMeasureField, while the from/to variants may
        /// stay empty.
        /// </summary>
        public override bool HasError =>
            base.HasError ||
            (UseMeasureTolerance && Tolerance < MinTolerance) ||
            (!IsContinousNetwork && string.IsNullOrEmpty(SelectedEventRouteIdField)) ||
            (IsContinousNetwork && string.IsNullOrEmpty(SelectedEventFromRouteIdField)) ||
            (IsContinousNetwork && string.IsNullOrEmpty(SelectedEventToRouteIdField)) ||
            string.IsNullOrEmpty(SelectedEventFromDateField) ||
            string.IsNullOrEmpty(SelectedEventToDateField) ||
            (!IsLine && string.IsNullOrEmpty(SelectedEventMeasureField)) ||
            (IsLine && string.IsNullOrEmpty(SelectedEventFromMeasureField)) ||
            (IsLine && string.IsNullOrEmpty(SelectedEventToMeasureField)) ||
            string.IsNullOrEmpty(SelectedInputRoute) ||
            string.IsNullOrEmpty(SelectedRouteIdField) ||
            string.IsNullOrEmpty(SelectedRouteFromDateField) ||
            string.IsNullOrEmpty(SelectedRouteToDateField);

        /// <summary>
        /// Returns a message for the named property when its rule in HasError fails, and otherwise
        /// defers to the base. The tolerance message formats MinTolerance into a shared resource
        /// string.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                var result = columnName switch
                {
                    nameof(Tolerance) when UseMeasureTolerance && Tolerance < MinTolerance =>
                        string.Format(ReviewerRulesRes.AdjacentVertexElevationChangeToleranceControlMessage, MinTolerance),
                    nameof(SelectedEventRouteIdField) when !IsContinousNetwork && string.IsNullOrEmpty(SelectedEventRouteIdField) => "Required",
                    nameof(SelectedEventFromRouteIdField) when IsContinousNetwork && string.IsNullOrEmpty(SelectedEventFromRouteIdField) => "Required",
                    nameof(SelectedEventToRouteIdField) when IsContinousNetwork && string.IsNullOrEmpty(SelectedEventToRouteIdField) => "Required",
                    nameof(SelectedEventFromDateField) when string.IsNullOrEmpty(SelectedEventFromDateField) => "Required",
                    nameof(SelectedEventToDateField) when string.IsNullOrEmpty(SelectedEventToDateField) => "Required",
                    nameof(SelectedEventMeasureField) when !IsLine && string.IsNullOrEmpty(SelectedEventMeasureField) => "Required",
                    nameof(SelectedEventFromMeasureField) when IsLine && string.IsNullOrEmpty(SelectedEventFromMeasureField) => "Required",
                    nameof(SelectedEventToMeasureField) when IsLine && string.IsNullOrEmpty(SelectedEventToMeasureField) => "Required",
                    nameof(SelectedInputRoute) when string.IsNullOrEmpty(SelectedInputRoute) => "Required",
                    nameof(SelectedRouteIdField) when string.IsNullOrEmpty(SelectedRouteIdField) => "Required",
                    nameof(SelectedRouteFromDateField) when string.IsNullOrEmpty(SelectedRouteFromDateField) => "Required",
                    nameof(SelectedRouteToDateField) when string.IsNullOrEmpty(SelectedRouteToDateField) => "Required",
                    _ => base[columnName]
                };

                return result;
            }
        }

        /// <summary>
        /// Runs for every property change after initialization. Whatever changed,
        /// UpdateCheckParameters runs last so that CheckParameters follows the current selections.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SelectedMapLayer))
            {
                // A new layer uses force, so defaults come from its LRS metadata rather than from
                // the previous choices.
                Utilities.Utilities.SafeNotAwait(SelectedMapLayerUpdated(true),
                    nameof(InitializeAsync));
            }
            else if (e.PropertyName == nameof(SelectedInputRoute))
            {
                // _routes is filled by the layer load. A route name that is not in it leaves the
                // route field lists as they are.
                if (SelectedInputRoute is not null &&
                    _routes.TryGetValue(SelectedInputRoute, out RouteInfo routeInfo))
                {
                    // This is the same entry as routeInfo, so the route's own LRS metadata names
                    // choose the default route-ID and date fields. They are matched
                    // case-insensitively against the upper-cased lists.
                    RouteInfo oldRouteInfo = _routes.GetValueOrDefault(SelectedInputRoute);
                    LRSRouteTableInfo oldRouteTableInfo = oldRouteInfo.TableInfo;

                    RouteIdFields = routeInfo.IDFieldNames.ToArray();
                    RouteFromDateFields = routeInfo.DateTimeFieldNames.ToArray();
                    // A separate array from RouteFromDateFields, so the two pickers get distinct
                    // instances that hold the same names.
                    RouteToDateFields = RouteFromDateFields.ToArray();
                    SelectedRouteIdField = FirstOrDefault(RouteIdFields, oldRouteTableInfo.RouteIDFieldName, StringComparer.CurrentCultureIgnoreCase);
                    SelectedRouteFromDateField = FirstOrDefault(RouteFromDateFields, oldRouteTableInfo.FromDateFieldName, StringComparer.CurrentCultureIgnoreCase);
                    SelectedRouteToDateField = FirstOrDefault(RouteToDateFields, oldRouteTableInfo.ToDateFieldName, StringComparer.CurrentCultureIgnoreCase);
                    // Raises Tolerance to the new route's M tolerance; for example, Tolerance
                    // 0.0001 with a route M tolerance of 0.001 becomes 0.001. A larger Tolerance
                    // is kept.
                    if (UseMeasureTolerance)
                    {
                        MinTolerance = oldRouteInfo.Tolerance;
                        if (Tolerance < MinTolerance)
                        {
                            Tolerance = MinTolerance;
                        }
                    }
                }
            }

            UpdateCheckParameters();
        }

        /// <summary>
        /// Rebuilds every candidate list for the current layer, then either picks defaults (force)
        /// or restores the previous selections. Exceptions are traced and swallowed, so a failure
        /// before the lists are assigned leaves the earlier lists and selections in place.
        /// </summary>
        private async Task SelectedMapLayerUpdated(bool force)
        {
            try
            {
                if (SelectedMapLayer is null)
                {
                    return;
                }

                LRSEventTableInfo lrsEvent = await ReviewerUtils.GetLRSEventInfoFromObject(SelectedMapLayer);
                CIMWorkspaceConnection currentWorkspaceCIM = await ReviewerUtils.GetWorkspaceConnectionFromSource(SelectedMapLayer);
                // Stores "True" or "False" as text, telling whether the layer's workspace is a
                // file geodatabase or an SDE one. A null connection gives "False".
                _ = CheckParameters["isfgdbsupported"] = (currentWorkspaceCIM?.WorkspaceFactory is
                    (ArcGIS.Core.CIM.WorkspaceFactory.FileGDB or ArcGIS.Core.CIM.WorkspaceFactory.SDE)).ToString();

                List<string> idFields = new();
                List<string> dateFields = new();
                List<string> measureFields = new();
                Dictionary<string, LRSRouteTableInfo> routes = await ReviewerUtils.GetLRSRoutesByEvent(SelectedMapLayer);
                // Table and field reads run on the queued task. The local lists and _routes are
                // filled there and only read after the await returns.
                await QueuedTask.Run(() =>
                {
                    CIMDataConnection dc = ReviewerUtils.GetDataConnectionFromSource(SelectedMapLayer);
                    DETable lrsEventTableInfo = ItemInfoHelper.GetTableFromDataConnection(
                        XmlUtil.ToXml(dc));
                    // Only editable fields qualify, and their names are upper-cased. Numeric
                    // fields count as both ID and measure candidates, strings and GUIDs only as
                    // IDs, and dates only as dates; other types are ignored.
                    foreach (Field field in lrsEventTableInfo.Fields.FieldArray)
                    {
                        if (field.Editable)
                        {
                            switch (field.Type)
                            {
                                case esriFieldType.esriFieldTypeDate:
                                    dateFields.Add(field.Name.ToUpper());
                                    break;
                                case esriFieldType.esriFieldTypeString:
                                case esriFieldType.esriFieldTypeGUID:
                                    idFields.Add(field.Name.ToUpper());
                                    break;
                                case esriFieldType.esriFieldTypeSmallInteger:
                                case esriFieldType.esriFieldTypeInteger:
                                case esriFieldType.esriFieldTypeSingle:
                                case esriFieldType.esriFieldTypeDouble:
                                    idFields.Add(field.Name.ToUpper());
                                    measureFields.Add(field.Name.ToUpper());
                                    break;
                            }
                        }
                    }

                    var routeInfoDictionary = new Dictionary<string, RouteInfo>();
                    // Each key of routes is a serialized data connection. It is resolved to a
                    // table and is also deserialized into the CIMDataConnection kept in RouteInfo.
                    foreach ((string key, LRSRouteTableInfo value) in routes)
                    {
                        DETable routeTable = ItemInfoHelper.GetTableFromDataConnection(key);
                        // Routes that are not feature classes are skipped, since the M tolerance
                        // comes from a feature class spatial reference.
                        if (routeTable is DEFeatureClass routefc)
                        {
                            var name = routeTable.Name;
                            var cimDataConnection = (CIMDataConnection)XmlUtil.DeserializeCIMObject(key);

                            // Keyed by table name, which is what InputRoutes shows and what
                            // featurestocompare stores. Add throws on a duplicate name; the catch
                            // below traces it and the previous _routes stays in place.
                            routeInfoDictionary.Add(name,
                                new RouteInfo(value, routeTable.Fields, cimDataConnection, routefc.SpatialReference.MTolerance));
                        }
                    }
                    _routes = routeInfoDictionary;
                });

                // Snapshot the current selections before the setters below overwrite them, so the
                // restore branch can look them up in the rebuilt lists.
                string oldEventRouteIdField = _selectedEventRouteIdField;
                string oldEventFromRouteIdField = _selectedEventFromRouteIdField;
                string oldEventToRouteIdField = _selectedEventToRouteIdField;
                string oldEventFromDateField = _selectedEventFromDateField;
                string oldEventToDateField = _selectedEventToDateField;
                string oldEventMeasureField = _selectedEventMeasureField;
                string oldEventFromMeasureField = _selectedEventFromMeasureField;
                string oldEventToMeasureField = _selectedEventToMeasureField;
                string oldInputRoute = _selectedInputRoute;
                string oldRouteIdField = _selectedRouteIdField;
                string oldRouteFromDateField = _selectedRouteFromDateField;
                string oldRouteToDateField = _selectedRouteToDateField;

                // Both flags come from the event's LRS metadata. They decide which selections
                // HasError requires and which keys UpdateCheckParameters writes.
                IsContinousNetwork = !string.IsNullOrEmpty(lrsEvent.ToRouteIDFieldName);
                IsLine = !string.IsNullOrEmpty(lrsEvent.ToMeasureFieldName);
                // Each picker gets its own array copy of the shared list.
                EventRouteIdFields = idFields.ToArray();
                EventFromRouteIdFields = idFields.ToArray();
                EventToRouteIdFields = idFields.ToArray();
                EventFromDateFields = dateFields.ToArray();
                EventToDateFields = dateFields.ToArray();
                EventMeasureFields = measureFields.ToArray();
                EventFromMeasureFields = measureFields.ToArray();
                EventToMeasureFields = measureFields.ToArray();
                InputRoutes = _routes.Keys.ToArray();
                // force is true only for a layer change after initialization; the false path runs
                // only from InitializeAsync, before OnPropertyChanged is hooked.
                if (force)
                {
                    // OnPropertyChanged is hooked by now, so each setter here also rewrites
                    // CheckParameters. Setting SelectedInputRoute also runs the route branch there
                    // before this method sets the route fields again.
                    SelectedEventRouteIdField = FirstOrDefault(EventRouteIdFields, lrsEvent.FromRouteIDFieldName, StringComparer.CurrentCultureIgnoreCase);
                    SelectedEventFromRouteIdField = FirstOrDefault(EventFromRouteIdFields, lrsEvent.FromRouteIDFieldName, StringComparer.CurrentCultureIgnoreCase);
                    SelectedEventToRouteIdField = FirstOrDefault(EventToRouteIdFields, lrsEvent.ToRouteIDFieldName, StringComparer.CurrentCultureIgnoreCase);
                    SelectedEventFromDateField = FirstOrDefault(EventFromDateFields, lrsEvent.FromDateFieldName, StringComparer.CurrentCultureIgnoreCase);
                    SelectedEventToDateField = FirstOrDefault(EventToDateFields, lrsEvent.ToDateFieldName, StringComparer.CurrentCultureIgnoreCase);
                    SelectedEventMeasureField = FirstOrDefault(EventMeasureFields, lrsEvent.FromMeasureFieldName, StringComparer.CurrentCultureIgnoreCase);
                    SelectedEventFromMeasureField = FirstOrDefault(EventFromMeasureFields, lrsEvent.FromMeasureFieldName, StringComparer.CurrentCultureIgnoreCase);
                    SelectedEventToMeasureField = FirstOrDefault(EventToMeasureFields, lrsEvent.ToMeasureFieldName, StringComparer.CurrentCultureIgnoreCase);
                    // With exactly one related route, that route is chosen and its default fields
                    // and tolerance are applied. With none or several, the route selections are
                    // cleared for the user to pick.
                    if (InputRoutes.Count() == 1)
                    {
                        SelectedInputRoute = InputRoutes.FirstOrDefault();
                        RouteInfo routeInfo = _routes.GetValueOrDefault(SelectedInputRoute);
                        LRSRouteTableInfo routeTableInfo = routeInfo.TableInfo;
                        RouteIdFields = routeInfo.IDFieldNames.ToArray();
                        RouteFromDateFields = routeInfo.DateTimeFieldNames.ToArray();
                        RouteToDateFields = RouteFromDateFields.ToArray();
                        SelectedRouteIdField = FirstOrDefault(RouteIdFields, routeTableInfo.RouteIDFieldName, StringComparer.CurrentCultureIgnoreCase);
                        SelectedRouteFromDateField = FirstOrDefault(RouteFromDateFields, routeTableInfo.FromDateFieldName, StringComparer.CurrentCultureIgnoreCase);
                        SelectedRouteToDateField = FirstOrDefault(RouteToDateFields, routeTableInfo.ToDateFieldName, StringComparer.CurrentCultureIgnoreCase);
                        if (UseMeasureTolerance)
                        {
                            MinTolerance = routeInfo.Tolerance;
                            if (Tolerance < MinTolerance)
                            {
                                Tolerance = MinTolerance;
                            }
                        }
                    }
                    else
                    {
                        SelectedInputRoute = null;
                        RouteIdFields = Array.Empty<string>();
                        RouteFromDateFields = Array.Empty<string>();
                        RouteToDateFields = Array.Empty<string>();
                        SelectedRouteIdField = null;
                        SelectedRouteFromDateField = null;
                        SelectedRouteToDateField = null;
                    }
                }
                else
                {
                    // Previous choices are restored only if they are still offered. FirstOrDefault
                    // returns the list's upper-cased spelling or null; for example, saved
                    // "RouteId" against ["ROUTEID","MEAS"] gives "ROUTEID", while a field missing
                    // from the new layer gives null and the control reports Required.
                    SelectedEventRouteIdField = FirstOrDefault(EventRouteIdFields, oldEventRouteIdField, StringComparer.CurrentCultureIgnoreCase);
                    SelectedEventFromRouteIdField = FirstOrDefault(EventFromRouteIdFields, oldEventFromRouteIdField, StringComparer.CurrentCultureIgnoreCase);
                    SelectedEventToRouteIdField = FirstOrDefault(EventToRouteIdFields, oldEventToRouteIdField, StringComparer.CurrentCultureIgnoreCase);
                    SelectedEventFromDateField = FirstOrDefault(EventFromDateFields, oldEventFromDateField, StringComparer.CurrentCultureIgnoreCase);
                    SelectedEventToDateField = FirstOrDefault(EventToDateFields, oldEventToDateField, StringComparer.CurrentCultureIgnoreCase);
                    SelectedEventMeasureField = FirstOrDefault(EventMeasureFields, oldEventMeasureField, StringComparer.CurrentCultureIgnoreCase);
                    SelectedEventFromMeasureField = FirstOrDefault(EventFromMeasureFields, oldEventFromMeasureField, StringComparer.CurrentCultureIgnoreCase);
                    SelectedEventToMeasureField = FirstOrDefault(EventToMeasureFields, oldEventToMeasureField, StringComparer.CurrentCultureIgnoreCase);
                    SelectedInputRoute = FirstOrDefault(InputRoutes, oldInputRoute, StringComparer.CurrentCultureIgnoreCase);

                    // With no route selected, a default RouteInfo yields empty route lists, and
                    // where tolerance applies it sets MinTolerance to zero.
                    RouteInfo routeInfo = SelectedInputRoute is null ? default : _routes.GetValueOrDefault(SelectedInputRoute);
                    LRSRouteTableInfo routeTableInfo = routeInfo.TableInfo;
                    RouteIdFields = routeInfo.IDFieldNames.ToArray();
                    RouteFromDateFields = routeInfo.DateTimeFieldNames.ToArray();
                    RouteToDateFields = RouteFromDateFields.ToArray();
                    SelectedRouteIdField = FirstOrDefault(RouteIdFields, oldRouteIdField, StringComparer.CurrentCultureIgnoreCase);
                    SelectedRouteFromDateField = FirstOrDefault(RouteFromDateFields, oldRouteFromDateField, StringComparer.CurrentCultureIgnoreCase);
                    SelectedRouteToDateField = FirstOrDefault(RouteToDateFields, oldRouteToDateField, StringComparer.CurrentCultureIgnoreCase);
                    if (UseMeasureTolerance)
                    {
                        MinTolerance = routeInfo.Tolerance;
                        if (Tolerance < MinTolerance)
                        {
                            Tolerance = MinTolerance;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.Utilities.TraceException(ex);
            }
        }

        /// <summary>
        /// Writes the selections into the string parameters the check runs with. The keys match
        /// those InitializeAsync reads back.
        /// </summary>
        private void UpdateCheckParameters()
        {
            CheckParameters["routeid"] = _selectedRouteIdField;
            CheckParameters["routefromdate"] = _selectedRouteFromDateField;
            CheckParameters["routetodate"] = _selectedRouteToDateField;
            CheckParameters["featurestocompare"] = _selectedInputRoute;
            // A non-continuous network stores its single route-ID field under eventfromrouteid and
            // blanks eventtorouteid. The measure keys below follow the same pattern for point
            // events.
            if (IsContinousNetwork)
            {
                CheckParameters["eventfromrouteid"] = _selectedEventFromRouteIdField;
                CheckParameters["eventtorouteid"] = _selectedEventToRouteIdField;
            }
            else
            {
                CheckParameters["eventfromrouteid"] = _selectedEventRouteIdField;
                CheckParameters["eventtorouteid"] = "";
            }

            CheckParameters["eventfromdate"] = _selectedEventFromDateField;
            CheckParameters["eventtodate"] = _selectedEventToDateField;
            if (IsLine)
            {
                CheckParameters["eventfrommeasure"] = _selectedEventFromMeasureField;
                CheckParameters["eventtomeasure"] = _selectedEventToMeasureField;
            }
            else
            {
                CheckParameters["eventfrommeasure"] = _selectedEventMeasureField;
                CheckParameters["eventtomeasure"] = "";
            }

            if (UseMeasureTolerance)
            {
                // Written with the invariant culture, so 0.5 becomes "0.5" whatever the machine
                // locale and the parse in InitializeAsync reads it back. For the route overlap
                // check the key is left untouched.
                CheckParameters["tolerance"] = _tolerance.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Returns the element of source that equals key under comparer, not key itself, so callers
        /// get the list's spelling. A null source counts as empty, and no match returns
        /// defaultValue. With the case-insensitive string comparer used here, a null key matches no
        /// non-null name and yields null.
        /// </summary>
        internal static T FirstOrDefault<T>(IEnumerable<T> source, T key, IEqualityComparer<T> comparer = null, T defaultValue = default)
        {
            if (comparer is null)
            {
                comparer = EqualityComparer<T>.Default;
            }

            foreach (T item in source ?? Array.Empty<T>())
            {
                if (comparer.Equals(item, key))
                {
                    return item;
                }
            }

            return defaultValue;
        }
    }
}
