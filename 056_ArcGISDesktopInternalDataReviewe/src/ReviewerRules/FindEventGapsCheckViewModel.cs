/*
 * Backs the settings editor for a data check that looks for gaps in linear-referencing events. It
 * lists candidate route fields from the selected layer and line-event tables from its LRS network,
 * holds the user's picks, validates them and writes them into CheckParameters. The constructor
 * starts InitializeAsync without awaiting it, so construction returns before the lists are filled.
 * InitializeAsync restores saved parameter strings into the backing fields, lets the base class
 * load, fills the lists once through UpdateLists(false), and only then subscribes
 * SelectedMapLayerUpdated to PropertyChanged. After that, a layer change reruns UpdateLists(true),
 * a change of event source refills the event field lists from the cached _events, and any property
 * change rewrites CheckParameters.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    internal class FindEventGapsCheckViewModel : BaseCheckViewModel
    {
        #region Fields

        /// <summary>
        /// The Selected* backing fields are written directly by InitializeAsync, which raises no
        /// notifications, and through their properties everywhere else; UpdateCheckParameters reads
        /// these fields rather than the properties.
        /// </summary>
        private string _selectedRouteIdField;
        private string _selectedRouteFromDateField;
        private string _selectedRouteToDateField;
        private string _selectedEventSource;
        private string _selectedEventFromRouteIdField;
        private string _selectedEventRouteIdField;
        private string _selectedEventToRouteIdField;
        private string _selectedEventFromDateField;
        private string _selectedEventToDateField;
        private string _selectedEventToMeasureField;
        private string _selectedEventFromMeasureField;
        /// <summary>
        /// Tolerance is kept at or above _minTolerance; UpdateLists raises it when the layer's M
        /// tolerance is larger.
        /// </summary>
        private double _tolerance;
        /// <summary>
        /// Stays 0 until UpdateLists reads the selected layer's spatial reference and copies its
        /// MTolerance here.
        /// </summary>
        private double _minTolerance;

        /// <summary>
        /// Built once and shared by every instance; it is exposed to the base class through
        /// RuleResourceFilter.
        /// </summary>
        private static readonly IReviewerRuleResourceFilter _ruleResourceFilter = new RunDataCheckBasicFilter
        {
            new LrsNetworkWithLineEventsMapMemberFilter()
        };
        private ServiceContracts.LRSRouteTableInfo _currentTableInfo;
        /// <summary>
        /// Line-event tables of the current LRS network, keyed by base table name; rebuilt by
        /// UpdateLists on the QueuedTask thread and read by the event-source handler and
        /// InitializeEventFilter.
        /// </summary>
        private Dictionary<string, EventInfo> _events;

        /// <summary>
        /// True when the chosen event table has a to-route-ID field; it decides which route-ID
        /// selections are required and how they are stored.
        /// </summary>
        private bool _isContinousNetwork;
        private IEnumerable<string> _routeIdFields;
        private IEnumerable<string> _routeFromDateFields;
        private IEnumerable<string> _routeToDateFields;
        private IEnumerable<string> _eventSources;
        private IEnumerable<string> _eventRouteIdFields;
        private IEnumerable<string> _eventFromRouteIdFields;
        private IEnumerable<string> _eventToRouteIdFields;
        private IEnumerable<string> _eventFromDateFields;
        private IEnumerable<string> _eventToDateFields;
        private IEnumerable<string> _eventFromMeasureFields;
        private IEnumerable<string> _eventToMeasureFields;
        /// <summary>
        /// Saved or applied filter text; it is compared with _eventFilter.Text to tell whether the
        /// edited expression has been applied.
        /// </summary>
        private string _eventFilterText;
        private QueryBuilderExpression _eventFilter;


        #endregion

        private protected override IReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;

        #region Constructor

        public FindEventGapsCheckViewModel(RunDataCheckRule rule, MapViewInternal mapView) :
            base(rule, ReviewerRuleType.FindEventGaps, mapView)
        {
            // The command hands the filter expression and a setter for EventFilterText to the base
            // class's ProcessQueryBuilderAction, so an applied expression ends up as
            // EventFilterText.
            this.EventFilterActionCommand = new RelayCommand(
            obj => ProcessQueryBuilderAction(obj, this.EventFilter, (v) => EventFilterText = v, nameof(EventFilter)),
            _ => true);

            // Fire-and-forget: the view model exists before its lists are loaded, and
            // SetInitialized in InitializeAsync marks when loading is finished.
            Utilities.Utilities.SafeNotAwait(InitializeAsync(rule));
        }

        #endregion

        #region Properties


        /// <summary>
        /// Route-layer fields that may serve as the route ID: editable numeric, string or GUID
        /// fields, uppercased by UpdateLists.
        /// </summary>
        public IEnumerable<string> RouteIdFields
        {
            get => _routeIdFields;
            private set => SetProperty(ref _routeIdFields, value);
        }

        /// <summary>
        /// Editable date fields of the route layer; RouteToDateFields receives a separate copy of
        /// the same list.
        /// </summary>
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
        /// Names of the network's line-event tables, taken from the keys of _events.
        /// </summary>
        public IEnumerable<string> EventSources
        {
            get => _eventSources;
            private set => SetProperty(ref _eventSources, value);
        }

        /// <summary>
        /// The event route-ID lists are filled only after an event source is chosen; a layer change
        /// empties them.
        /// </summary>
        public IEnumerable<string> EventRouteIdFields
        {
            get => _eventRouteIdFields;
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

        /// <summary>
        /// Changing this value makes SelectedMapLayerUpdated refill every event field list and pick
        /// defaults from the event's LRS metadata.
        /// </summary>
        public string SelectedEventSource
        {
            get => _selectedEventSource;
            set => SetProperty(ref _selectedEventSource, value);
        }

        /// <summary>
        /// Used only when the network is not continuous; it is saved under the "eventfromrouteid"
        /// key.
        /// </summary>
        public string SelectedEventRouteIdField
        {
            get => _selectedEventRouteIdField;
            set => SetProperty(ref _selectedEventRouteIdField, value);
        }

        /// <summary>
        /// FromRouteId and ToRouteId are used only for a continuous network; see HasError and
        /// UpdateCheckParameters.
        /// </summary>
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

        /// <summary>
        /// Its setter does not clamp; HasError and the indexer report a value below MinTolerance,
        /// and UpdateLists raises such a value.
        /// </summary>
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

        public bool IsContinousNetwork
        {
            get => _isContinousNetwork;
            set => SetProperty(ref _isContinousNetwork, value);
        }

        public string EventFilterText
        {
            get => _eventFilterText;
            set => SetProperty(ref _eventFilterText, value);
        }
        /// <summary>
        /// Created lazily: the first read builds the expression, hooks its error collection so that
        /// HasError is re-evaluated, and starts loading it for the selected event table without
        /// awaiting.
        /// </summary>
        public QueryBuilderExpression EventFilter
        {
            get
            {
                if (_eventFilter == null)
                {
                    _eventFilter = new QueryBuilderExpression();
                    _eventFilter.Errors.CollectionChanged += EventFilterErrors_CollectionChanged;
                    Utilities.Utilities.SafeNotAwait(InitializeEventFilter());
                }

                return _eventFilter;
            }
            set
            {
                // The error-collection handler is moved from the old expression to the new one so
                // that only the current expression can raise HasError notifications.
                if (!ReferenceEquals(value, _eventFilter))
                {
                    if (_eventFilter != null)
                    {
                        _eventFilter.Errors.CollectionChanged -= EventFilterErrors_CollectionChanged;
                    }

                    if (value != null)
                    {
                        value.Errors.CollectionChanged += EventFilterErrors_CollectionChanged;
                    }
                }

                // Only an expression whose comparison part is valid replaces EventFilterText;
                // otherwise the old text stays, and HasError keeps reporting the mismatch.
                if (SetProperty(ref _eventFilter, value) && !_eventFilter.IsComparisonExpressionError)
                {
                    EventFilterText = _eventFilter.Text;
                }
            }
        }

        /// <summary>
        /// Raises a change notification for HasError whenever the filter's error list changes, so
        /// that bound views re-query validity.
        /// </summary>
        private void EventFilterErrors_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyPropertyChanged(nameof(HasError));
        }

        /// <summary>
        /// Does nothing until an event source is chosen and found in _events, so an early call from
        /// the EventFilter getter is harmless and a later call from UpdateLists or the handler
        /// completes the setup.
        /// </summary>
        private async Task InitializeEventFilter()
        {
            if (!string.IsNullOrEmpty(SelectedEventSource) && _events != null && _events.TryGetValue(SelectedEventSource, out EventInfo eventInfo))
            {
                var lrsEvent = eventInfo.LRSEventTableInfo;

                // The filter's field list comes from the event table's own LRS from/to date and
                // measure fields, not from the user's current selections.
                _eventFilter.FieldNameFilter = new[] { lrsEvent.FromDateFieldName, lrsEvent.ToDateFieldName, lrsEvent.FromMeasureFieldName, lrsEvent.ToMeasureFieldName };
                _eventFilter.Mode = QueryBuilderMode.Attribute;

                // Loads the expression against the event table's data connection and seeds it with
                // the saved EventFilterText, so a stored filter is shown again.
                await _eventFilter.InitializeAsync(new object[] { eventInfo.DataConnection }, EventFilterText);
            }
        }

        public RelayCommand EventFilterActionCommand { get; }



        /// <summary>
        /// The order matters: saved values go into backing fields without notifications, the lists
        /// are built before PropertyChanged is hooked, and only after that do edits trigger
        /// SelectedMapLayerUpdated. If the hook came first, restoring the event source would
        /// overwrite the saved event fields with LRS defaults.
        /// </summary>
        private protected override async Task InitializeAsync(RunDataCheckRule rule)
        {
            _selectedRouteIdField = CheckParameters.GetValueOrDefault("routeid");
            // The key spelling must stay identical to the one written in UpdateCheckParameters, or
            // saved values are not found.
            _selectedRouteFromDateField = CheckParameters.GetValueOrDefault("routetfromdate");
            _selectedRouteToDateField = CheckParameters.GetValueOrDefault("routetodate");
            _selectedEventSource = CheckParameters.GetValueOrDefault("featurestocompare");
            _eventFilterText = CheckParameters.GetValueOrDefault("eventfilter");
            // Both the single route-ID field and the from-route-ID field are read from the same
            // key, because UpdateCheckParameters stores whichever one applies under
            // "eventfromrouteid".
            _selectedEventRouteIdField = CheckParameters.GetValueOrDefault("eventfromrouteid");
            _selectedEventFromRouteIdField = CheckParameters.GetValueOrDefault("eventfromrouteid");
            _selectedEventToRouteIdField = CheckParameters.GetValueOrDefault("eventtorouteid");
            _selectedEventFromDateField = CheckParameters.GetValueOrDefault("eventfromdate");
            _selectedEventToDateField = CheckParameters.GetValueOrDefault("eventtodate");
            _selectedEventFromMeasureField = CheckParameters.GetValueOrDefault("eventfrommeasure");
            _selectedEventToMeasureField = CheckParameters.GetValueOrDefault("eventtomeasure");

            // The value is parsed with the invariant culture to match how UpdateCheckParameters
            // writes it; a missing or unparsable value leaves _tolerance at 0.
            if (double.TryParse(CheckParameters.GetValueOrDefault("tolerance"), NumberStyles.Float, CultureInfo.InvariantCulture, out var tol))
            {
                // A non-positive saved tolerance falls back to _minTolerance, which is still 0
                // here; for example "-1" gives 0, and UpdateLists then raises 0 to the layer's M
                // tolerance.
                _tolerance = tol > 0 ? tol : _minTolerance;
            }

            await base.InitializeAsync(rule);
            {
                // With no layer selected, the lists stay null and the restored selections stay as
                // loaded until a layer is picked.
                if (SelectedMapLayer != null)
                {
                    await UpdateLists(false);
                }

                PropertyChanged += SelectedMapLayerUpdated;

                // The base class's SetInitialized marks the point at which loading has finished.
                SetInitialized();
            }

        }

        public override bool HasError
        {
            get
            {
                // Invalid when the tolerance is below the layer's M tolerance, when a required
                // field is empty, or when the filter has errors. The filter also counts as invalid
                // when its text differs from EventFilterText, meaning it was edited but not
                // applied. Null and empty text are treated alike, so no filter on either side is
                // valid.
                return base.HasError
                    || Tolerance < MinTolerance
                    || string.IsNullOrEmpty(SelectedRouteIdField)
                    || string.IsNullOrEmpty(SelectedRouteFromDateField)
                    || string.IsNullOrEmpty(SelectedRouteToDateField)
                    || string.IsNullOrEmpty(SelectedEventSource)
                    || (!IsContinousNetwork && string.IsNullOrEmpty(SelectedEventRouteIdField))
                    || (IsContinousNetwork && string.IsNullOrEmpty(SelectedEventFromRouteIdField))
                    || (IsContinousNetwork && string.IsNullOrEmpty(SelectedEventToRouteIdField))
                    || string.IsNullOrEmpty(SelectedEventFromDateField)
                    || string.IsNullOrEmpty(SelectedEventToDateField)
                    || string.IsNullOrEmpty(SelectedEventFromMeasureField)
                    || string.IsNullOrEmpty(SelectedEventToMeasureField)
                    || EventFilter.Errors.Count > 0
                    || (_eventFilter?.Text ?? "") != (EventFilterText ?? "");
            }
        }

        /// <summary>
        /// Per-property validation text for the view: a message when that property fails the same
        /// rule HasError uses, otherwise whatever the base class returns.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case nameof(Tolerance):
                        return Tolerance < MinTolerance ? string.Format(ReviewerRulesRes.AdjacentVertexElevationChangeToleranceControlMessage, MinTolerance) : base[columnName];
                    case nameof(SelectedRouteIdField):
                        return string.IsNullOrEmpty(SelectedRouteIdField) ? "Required" : base[columnName];
                    case nameof(SelectedRouteFromDateField):
                        return string.IsNullOrEmpty(SelectedRouteFromDateField) ? "Required" : base[columnName];
                    case nameof(SelectedRouteToDateField):
                        return string.IsNullOrEmpty(SelectedRouteToDateField) ? "Required" : base[columnName];
                    case nameof(SelectedEventSource):
                        return string.IsNullOrEmpty(SelectedEventSource) ? "Required" : base[columnName];
                    case nameof(SelectedEventRouteIdField):
                        // The three route-ID checks depend on IsContinousNetwork, so only the
                        // fields that apply to the current event table are marked "Required".
                        return !IsContinousNetwork && string.IsNullOrEmpty(SelectedEventRouteIdField) ? "Required" : base[columnName];
                    case nameof(SelectedEventFromRouteIdField):
                        return IsContinousNetwork && string.IsNullOrEmpty(SelectedEventFromRouteIdField) ? "Required" : base[columnName];
                    case nameof(SelectedEventToRouteIdField):
                        return IsContinousNetwork && string.IsNullOrEmpty(SelectedEventToRouteIdField) ? "Required" : base[columnName];
                    case nameof(SelectedEventFromDateField):
                        return string.IsNullOrEmpty(SelectedEventFromDateField) ? "Required" : base[columnName];
                    case nameof(SelectedEventToDateField):
                        return string.IsNullOrEmpty(SelectedEventToDateField) ? "Required" : base[columnName];
                    case nameof(SelectedEventFromMeasureField):
                        return string.IsNullOrEmpty(SelectedEventFromMeasureField) ? "Required" : base[columnName];
                    case nameof(SelectedEventToMeasureField):
                        return string.IsNullOrEmpty(SelectedEventToMeasureField) ? "Required" : base[columnName];
                    case nameof(EventFilter):
                        return (EventFilter.Errors.Count == 0 && (_eventFilter?.Text ?? "") == (EventFilterText ?? "")) ? base[columnName] : "Attribute filter is not applied";
                }
                return base[columnName];
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Rebuilds every list from the selected layer. With force true (layer changed), route
        /// selections reset to the LRS route's own field names and all event state is cleared. With
        /// force false (first load), the previous selections are kept only where they still appear
        /// in the new lists, matched case-insensitively. Any exception is traced and swallowed,
        /// which leaves the lists and selections partly updated.
        /// </summary>
        private async Task UpdateLists(bool force)
        {
            try
            {
                // The spatial reference is read on the QueuedTask thread; a layer that is not a
                // Layer yields null and keeps the current minimum.
                var t = await QueuedTask.Run(() => (SelectedMapLayer as Layer)?.GetSpatialReference());
                var sr = t;

                if (sr != null)
                {
                    MinTolerance = sr.MTolerance;
                }

                // For example, with MTolerance 0.001 and a restored Tolerance of 0, Tolerance
                // becomes 0.001.
                if (Tolerance < MinTolerance)
                {
                    Tolerance = MinTolerance;
                }

                var (lrsRoute, lrsEvents) = await ReviewerUtils.GetLRSInfoFromObjectEx(SelectedMapLayer);

                var wksConnection = await ReviewerUtils.GetWorkspaceConnectionFromSource(SelectedMapLayer);
                var wksFactory = wksConnection.WorkspaceFactory;

                // Records whether the layer's workspace is an enterprise or file geodatabase,
                // stored as "True" or "False".
                CheckParameters["isfgdbsupported"] = (
                    wksFactory == WorkspaceFactory.SDE ||
                    wksFactory == WorkspaceFactory.FileGDB
                    ).ToString();

                var idFields = new List<string>();
                var dateFields = new List<string>();

                await QueuedTask.Run(() =>
                {
                    var dataConnection = ReviewerUtils.GetDataConnectionFromSource(SelectedMapLayer);
                    var tableType = ItemInfoHelper.GetTableFromDataConnection(XmlUtil.ToXml(dataConnection));
                    // Only editable fields are offered. Numeric, string and GUID fields become
                    // route-ID candidates and date fields become date candidates, all uppercased
                    // so that FirstOrDefault returns the uppercased spelling.
                    foreach (var v in tableType.Fields.FieldArray)
                    {
                        if (v.Editable)
                        {
                            switch (v.Type)
                            {
                                case esriFieldType.esriFieldTypeSmallInteger:
                                case esriFieldType.esriFieldTypeInteger:
                                case esriFieldType.esriFieldTypeSingle:
                                case esriFieldType.esriFieldTypeDouble:
                                case esriFieldType.esriFieldTypeString:
                                case esriFieldType.esriFieldTypeGUID:
                                    idFields.Add(v.Name.ToUpper());
                                    break;
                                case esriFieldType.esriFieldTypeDate:
                                    dateFields.Add(v.Name.ToUpper());
                                    break;
                                default:
                                    break;
                            }
                        }
                    }

                    var eventsByName = new Dictionary<string, EventInfo>();
                    var wksString = XmlUtil.ToXml(wksConnection);
                    // lrsEvents and lrsRoute.EventNamesArray are used as parallel arrays by index.
                    // Only events with a to-measure field, that is line events, are kept.
                    // Dictionary.Add throws on a repeated base table name, which lands in the
                    // catch and leaves the old _events in place.
                    for (int i = 0; i < lrsEvents.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(lrsEvents[i].ToMeasureFieldName))
                        {
                            var eventDataConnectionString =
                                DataReviewerModule.MapMemberDataSourceService.GetDataConnectionFromWorkspaceByName(wksString, lrsRoute.EventNamesArray[i]);

                            var eventType = ItemInfoHelper.GetTableFromDataConnection(eventDataConnectionString);

                            var eventDataConnection = (CIMDataConnection)XmlUtil.DeserializeCIMObject(eventDataConnectionString);
                            var eventName = ReviewerUtils.GetBaseTableNameFromConnection(eventDataConnection);
                            eventsByName.Add(eventName, new EventInfo(lrsEvents[i], eventType.Fields, eventDataConnection));
                        }
                    }

                    // The dictionary is swapped in whole after the loop, so readers see either the
                    // old or the complete new set.
                    _events = eventsByName;
                });

                // Selections are copied before the list properties change, because the restore
                // below matches against these earlier values.
                var lastRouteIdField = _selectedRouteIdField;
                var lastRouteFromDateField = _selectedRouteFromDateField;
                var lastRouteToDateField = _selectedRouteToDateField;
                var lastEventSource = _selectedEventSource;

                var lastEventRouteIdField = _selectedEventRouteIdField;
                var lastEventFromRouteIdField = _selectedEventFromRouteIdField;
                var lastEventToRouteIdField = _selectedEventToRouteIdField;
                var lastEventFromDateField = _selectedEventFromDateField;
                var lastEventToDateField = _selectedEventToDateField;
                var lastEventFromMeasureField = _selectedEventFromMeasureField;
                var lastEventToMeasureField = _selectedEventToMeasureField;

                RouteIdFields = idFields.ToArray();
                RouteFromDateFields = dateFields.ToArray();
                RouteToDateFields = dateFields.ToArray();
                EventSources = _events.Keys.ToArray();

                if (force)
                {
                    // FirstOrDefault returns null when the LRS route field is not among the
                    // editable candidates, leaving the selection empty and marked Required.
                    SelectedRouteIdField = FirstOrDefault(RouteIdFields, lrsRoute.RouteIDFieldName, StringComparer.CurrentCultureIgnoreCase);
                    SelectedRouteFromDateField = FirstOrDefault(RouteFromDateFields, lrsRoute.FromDateFieldName, StringComparer.CurrentCultureIgnoreCase);
                    SelectedRouteToDateField = FirstOrDefault(RouteToDateFields, lrsRoute.ToDateFieldName, StringComparer.CurrentCultureIgnoreCase);

                    EventRouteIdFields = Array.Empty<string>();
                    EventFromRouteIdFields = Array.Empty<string>();
                    EventToRouteIdFields = Array.Empty<string>();
                    EventFromDateFields = Array.Empty<string>();
                    EventToDateFields = Array.Empty<string>();
                    EventFromMeasureFields = Array.Empty<string>();
                    EventToMeasureFields = Array.Empty<string>();

                    // Clearing the source raises the event-source notification, but the handler
                    // skips refilling for null and only rewrites CheckParameters.
                    SelectedEventSource = null;

                    SelectedEventRouteIdField = null;
                    SelectedEventFromRouteIdField = null;
                    SelectedEventToRouteIdField = null;
                    SelectedEventFromDateField = null;
                    SelectedEventToDateField = null;
                    SelectedEventFromMeasureField = null;
                    SelectedEventToMeasureField = null;
                }
                else
                {
                    SelectedRouteIdField = FirstOrDefault(RouteIdFields, lastRouteIdField, StringComparer.CurrentCultureIgnoreCase);
                    SelectedRouteFromDateField = FirstOrDefault(RouteFromDateFields, lastRouteFromDateField, StringComparer.CurrentCultureIgnoreCase);
                    SelectedRouteToDateField = FirstOrDefault(RouteToDateFields, lastRouteToDateField, StringComparer.CurrentCultureIgnoreCase);
                    // Unlike the field restores, this match is exact and case-sensitive against
                    // the table names.
                    SelectedEventSource = EventSources.Contains(lastEventSource) ? lastEventSource : null;

                    // The event lists are rebuilt here directly, because the handler is not yet
                    // subscribed during the first load.
                    if (SelectedEventSource != null && _events.TryGetValue(SelectedEventSource, out EventInfo eventInfo))
                    {
                        IsContinousNetwork = !string.IsNullOrEmpty(eventInfo.LRSEventTableInfo.ToRouteIDFieldName);
                        EventRouteIdFields = eventInfo.RouteIDFieldNames.ToArray();
                        EventFromRouteIdFields = EventRouteIdFields.ToArray();
                        EventToRouteIdFields = EventRouteIdFields.ToArray();
                        EventFromDateFields = eventInfo.DateTimeFieldNames.ToArray();
                        EventToDateFields = EventFromDateFields.ToArray();
                        EventFromMeasureFields = eventInfo.MeasureFieldNames.ToArray();
                        EventToMeasureFields = EventFromMeasureFields.ToArray();
                    }

                    SelectedEventRouteIdField = FirstOrDefault(EventRouteIdFields, lastEventRouteIdField, StringComparer.CurrentCultureIgnoreCase);
                    SelectedEventFromRouteIdField = FirstOrDefault(EventFromRouteIdFields, lastEventFromRouteIdField, StringComparer.CurrentCultureIgnoreCase);
                    SelectedEventToRouteIdField = FirstOrDefault(EventToRouteIdFields, lastEventToRouteIdField, StringComparer.CurrentCultureIgnoreCase);
                    SelectedEventFromDateField = FirstOrDefault(EventFromDateFields, lastEventFromDateField, StringComparer.CurrentCultureIgnoreCase);
                    SelectedEventToDateField = FirstOrDefault(EventToDateFields, lastEventToDateField, StringComparer.CurrentCultureIgnoreCase);
                    SelectedEventFromMeasureField = FirstOrDefault(EventFromMeasureFields, lastEventFromMeasureField, StringComparer.CurrentCultureIgnoreCase);
                    SelectedEventToMeasureField = FirstOrDefault(EventToMeasureFields, lastEventToMeasureField, StringComparer.CurrentCultureIgnoreCase);

                    // Once the event source is restored, the filter can be loaded against its
                    // table with the saved text.
                    await InitializeEventFilter();
                }
            }
            catch (Exception ex)
            {
                Utilities.Utilities.TraceException(ex);
            }
        }

        /// <summary>
        /// Handles every property change after initialization: a layer change reloads everything,
        /// an event source change loads that table's fields and defaults, and in all cases the
        /// current selections are written back to CheckParameters.
        /// </summary>
        private void SelectedMapLayerUpdated(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SelectedMapLayer))
            {
                Utilities.Utilities.SafeNotAwait(UpdateLists(true));
            }
            else if (e.PropertyName == nameof(SelectedEventSource))
            {
                // A name missing from _events, or a null source, leaves the previous event lists
                // and selections untouched.
                if (SelectedEventSource != null && _events.TryGetValue(SelectedEventSource, out EventInfo eventInfo))
                {
                    // An event table with a to-route-ID field is treated as continuous, which
                    // switches the required route-ID selections.
                    IsContinousNetwork = !string.IsNullOrEmpty(eventInfo.LRSEventTableInfo.ToRouteIDFieldName);
                    EventRouteIdFields = eventInfo.RouteIDFieldNames.ToArray();
                    EventFromRouteIdFields = EventRouteIdFields.ToArray();
                    EventToRouteIdFields = EventRouteIdFields.ToArray();
                    EventFromDateFields = eventInfo.DateTimeFieldNames.ToArray();
                    EventToDateFields = EventFromDateFields.ToArray();
                    EventFromMeasureFields = eventInfo.MeasureFieldNames.ToArray();
                    EventToMeasureFields = EventFromMeasureFields.ToArray();

                    // The single route-ID selection defaults to the event's from-route-ID field,
                    // the same column used as from-route-ID in a continuous network.
                    SelectedEventRouteIdField = FirstOrDefault(EventRouteIdFields, eventInfo.LRSEventTableInfo.FromRouteIDFieldName, StringComparer.CurrentCultureIgnoreCase);
                    SelectedEventFromRouteIdField = FirstOrDefault(EventFromRouteIdFields, eventInfo.LRSEventTableInfo.FromRouteIDFieldName, StringComparer.CurrentCultureIgnoreCase);
                    SelectedEventToRouteIdField = FirstOrDefault(EventToRouteIdFields, eventInfo.LRSEventTableInfo.ToRouteIDFieldName, StringComparer.CurrentCultureIgnoreCase);
                    SelectedEventFromDateField = FirstOrDefault(EventFromDateFields, eventInfo.LRSEventTableInfo.FromDateFieldName, StringComparer.CurrentCultureIgnoreCase);
                    SelectedEventToDateField = FirstOrDefault(EventToDateFields, eventInfo.LRSEventTableInfo.ToDateFieldName, StringComparer.CurrentCultureIgnoreCase);
                    SelectedEventFromMeasureField = FirstOrDefault(EventFromMeasureFields, eventInfo.LRSEventTableInfo.FromMeasureFieldName, StringComparer.CurrentCultureIgnoreCase);
                    SelectedEventToMeasureField = FirstOrDefault(EventToMeasureFields, eventInfo.LRSEventTableInfo.ToMeasureFieldName, StringComparer.CurrentCultureIgnoreCase);

                    Utilities.Utilities.SafeNotAwait(InitializeEventFilter());
                }
            }

            // Runs for every property, including Tolerance and EventFilterText, so CheckParameters
            // always mirrors the latest state.
            UpdateCheckParameters();
        }

        /// <summary>
        /// Writes all selections back into the parameter strings under the same keys
        /// InitializeAsync reads.
        /// </summary>
        private void UpdateCheckParameters()
        {
            CheckParameters["routeid"] = _selectedRouteIdField;
            CheckParameters["routetfromdate"] = _selectedRouteFromDateField;
            CheckParameters["routetodate"] = _selectedRouteToDateField;
            CheckParameters["featurestocompare"] = _selectedEventSource;
            CheckParameters["eventfilter"] = _eventFilterText;

            // A non-continuous network stores its single route-ID field under "eventfromrouteid"
            // and an empty "eventtorouteid"; InitializeAsync reads that key back into both
            // route-ID selections.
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
            CheckParameters["eventfrommeasure"] = _selectedEventFromMeasureField;
            CheckParameters["eventtomeasure"] = _selectedEventToMeasureField;
            // Written with the invariant culture so the parse in InitializeAsync reads it back
            // regardless of the UI culture.
            CheckParameters["tolerance"] = _tolerance.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the element of source that matches key under the comparer, not key itself, so
        /// the list's spelling wins. For example, source {"ROUTEID","MEAS"} with key "RouteId" and
        /// a case-insensitive comparer returns "ROUTEID". A null source counts as empty, and no
        /// match gives defaultValue (null for strings).
        /// </summary>
        internal static T FirstOrDefault<T>(IEnumerable<T> source, T key, IEqualityComparer<T> comparer = null, T defaultValue = default)
        {
            comparer ??= EqualityComparer<T>.Default;
            foreach (var item in source ?? Array.Empty<T>())
            {
                if (comparer.Equals(item, key))
                {
                    return item;
                }
            }

            return defaultValue;
        }

        #endregion

        /// <summary>
        /// Caches one line-event table: its LRS metadata, its data connection and its fields sorted
        /// into coarse kinds. Every numeric type is grouped under Integer and GUID under String;
        /// non-editable, null or other fields become a kind of -1 with a null name. The name
        /// properties filter by kind and uppercase the names, so numeric fields appear both as
        /// route-ID and as measure candidates, and string or GUID fields only as route-ID
        /// candidates.
        /// </summary>
        private readonly struct EventInfo
        {
            private readonly (esriFieldType Type, string Name)[] _fields;

            public EventInfo(ServiceContracts.LRSEventTableInfo tableInfo, Fields fields, CIMDataConnection dataConnection)
            {
                LRSEventTableInfo = tableInfo;
                DataConnection = dataConnection;
                _fields = new (esriFieldType Type, string Name)[fields.FieldArray.Length];
                for (int i = 0; i < _fields.Length; i++)
                {
                    var field = fields.FieldArray[i];
                    _fields[i] = field?.Editable == true ? field.Type switch
                    {
                        esriFieldType.esriFieldTypeSmallInteger => (esriFieldType.esriFieldTypeInteger, field.Name),
                        esriFieldType.esriFieldTypeInteger => (esriFieldType.esriFieldTypeInteger, field.Name),
                        esriFieldType.esriFieldTypeSingle => (esriFieldType.esriFieldTypeInteger, field.Name),
                        esriFieldType.esriFieldTypeDouble => (esriFieldType.esriFieldTypeInteger, field.Name),
                        esriFieldType.esriFieldTypeString => (esriFieldType.esriFieldTypeString, field.Name),
                        esriFieldType.esriFieldTypeGUID => (esriFieldType.esriFieldTypeString, field.Name),
                        esriFieldType.esriFieldTypeDate => (esriFieldType.esriFieldTypeDate, field.Name),
                        _ => ((esriFieldType)(-1), (string)null),
                    } : ((esriFieldType)(-1), (string)null);
                }
            }

            public ServiceContracts.LRSEventTableInfo LRSEventTableInfo { get; }
            public CIMDataConnection DataConnection { get; }

            public IEnumerable<string> RouteIDFieldNames => _fields
                .Where(x => x.Type == esriFieldType.esriFieldTypeInteger || x.Type == esriFieldType.esriFieldTypeString)
                .Select(x => x.Name.ToUpper());


            public IEnumerable<string> DateTimeFieldNames => _fields
                .Where(x => x.Type == esriFieldType.esriFieldTypeDate)
                .Select(x => x.Name.ToUpper());

            public IEnumerable<string> MeasureFieldNames => _fields
                .Where(x => x.Type == esriFieldType.esriFieldTypeInteger)
                .Select(x => x.Name.ToUpper());
        }
    }
}
