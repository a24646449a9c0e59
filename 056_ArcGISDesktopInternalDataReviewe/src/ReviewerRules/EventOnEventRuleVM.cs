/*
 * Backs the settings of an event-on-event validation rule. Checked route layers become the rule's
 * participating layers, checked overlay event layers become its secondary layers, and a query
 * builder supplies the where clause for overlay events. At construction, values flow from the
 * wrapped CIMEventOnEventRule into same-named properties; afterwards each PropertyChanged writes
 * the same-named value back into that rule and calls ReviewerRulesUtilities.UpdateCIM. Layer view
 * models report check and field changes through UpdateEventOnEventCIMResources, which rebuilds the
 * layer description arrays. Changes to those arrays then drive LRS metadata lookups, moves between
 * the route and overlay lists, and a rebuild of the query builder field list.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataReviewer;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules.Events;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ServiceContracts;
using System;
using System.CodeDom;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Security.Policy;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    /// <summary>
    /// Dependent-validation rule view model of type EventOnEventCheck. Primary resources pass a
    /// filter chain built from MAwareFilter, LineFilter and ExcludeFeatureServiceFilter; secondary
    /// resources pass a separate chain of LineFilter and ExcludeFeatureServiceFilter. IsRuleValid
    /// combines the where clause with the per-layer field choices, and CompareTo serves only as an
    /// equality test.
    /// </summary>
    class EventOnEventRuleVM : BaseReviewerDependentValidationRuleVM
    {
        /// <summary>
        /// Where clause built in the query builder and applied to overlay events; while it is
        /// empty, IsRuleValid returns false.
        /// </summary>
        private string _overlayEventsWhereClause = "";
        private bool _notQuery;

        /// <summary>
        /// Root of the primary filter chain; the constructor nests the remaining filters under it.
        /// </summary>
        ReviewerRuleResourceFilter _ruleResourceFilter = new AllTrueRuleFilter();
        /// <summary>
        /// Root of the secondary filter chain, created in the constructor.
        /// </summary>
        ReviewerRuleResourceFilter _secondaryResourceFilters;

        /// <summary>
        /// LRS event table metadata keyed by the XML of a layer's data connection, so each distinct
        /// connection is looked up once per instance; entries are never removed.
        /// </summary>
        private Dictionary<string, LRSEventTableInfo> _cacheOfEventTableInfo = new Dictionary<string, LRSEventTableInfo>();
        /// <summary>
        /// LRS route table metadata, cached the same way as the event metadata above.
        /// </summary>
        private Dictionary<string, LRSRouteTableInfo> _cacheOfRouteTableInfo = new Dictionary<string, LRSRouteTableInfo>();
        /// <summary>
        /// Holds the list produced by the most recent successful run of CreateQueryBuilderFields.
        /// </summary>
        private List<Field> _listOfQueryBuilderFields = new List<Field>();
        /// <summary>
        /// Candidate overlay event layers. InitSupportedOverlayEventLayers fills it, and it changes
        /// again when a layer moves between the route and overlay roles.
        /// </summary>
        private ObservableCollection<ReviewerMapMemberExtension> _mapOverlayEventLayers = new ObservableCollection<ReviewerMapMemberExtension>();

        /// <summary>
        /// The wrapped CIM rule: the constructor reads from it, and the PropertyChanged handler
        /// writes back into it.
        /// </summary>
        private CIMEventOnEventRule _cimRule = null;
        /// <summary>
        /// These four fields are static, so the property names are resolved once and shared by
        /// every instance.
        /// </summary>
        private static bool _queryExpressionNamesLoaded = false;
        private static string _queryExpression_Mode = string.Empty;
        private static string _queryExpression_Text = string.Empty;
        private static string _queryExpression_IsEditingClause = string.Empty;
            
        /// <summary>
        /// Builds both filter chains, then copies the wrapped rule's properties. It subscribes to
        /// PropertyChanged only after the copy, so the initial assignments neither write back into
        /// the CIM rule nor trigger UpdateCIM.
        /// </summary>
        public EventOnEventRuleVM(CIMEventOnEventRule cimRule)
            : base()
        {
            // Primary chain: MAwareFilter holds LineFilter, which holds
            // ExcludeFeatureServiceFilter, and the whole chain hangs under the AllTrueRuleFilter
            // root.
            ReviewerRuleResourceFilter EsriNameFilter = new ExcludeFeatureServiceFilter();
            ReviewerRuleResourceFilter LineFilter = new LineFilter();
            LineFilter.AddRuleResourceFilter(EsriNameFilter);
            ReviewerRuleResourceFilter MAwareFilter = new MAwareFilter();
            MAwareFilter.AddRuleResourceFilter(LineFilter); 
            _ruleResourceFilter.AddRuleResourceFilter(MAwareFilter);
            _ruleResourceFilter.ID = "EventOnEventPrimaryFilter";

            // The secondary chain nests the other way round, with ExcludeFeatureServiceFilter
            // holding LineFilter. The root's ID and browse filter name identify it as the
            // secondary filter.
            ReviewerRuleResourceFilter EsriNameFilterSecondary = new ExcludeFeatureServiceFilter();
            _secondaryResourceFilters = new AllTrueRuleFilter();
            _secondaryResourceFilters.BrowseFilterName = "esri_browseDialogFilters_featureClasses_layerProperties_line";
            _secondaryResourceFilters.ID = "EventOnEventSecondaryFilter";
            ReviewerRuleResourceFilter LineFilterSecondary = new LineFilter();
            EsriNameFilterSecondary.AddRuleResourceFilter(LineFilterSecondary); 
            _secondaryResourceFilters.AddRuleResourceFilter(EsriNameFilterSecondary);

            _cimRule = cimRule;

            // Copies by name: each public property of the CIM rule is read and assigned to the
            // view model property of the same name. The null-conditional call skips CIM properties
            // that have no counterpart here.
            PropertyInfo[] properties = cimRule.GetType().GetProperties();
            foreach (PropertyInfo prop in properties)
            {
                PropertyInfo p = this.GetType().GetProperty(prop.Name);
                p?.SetValue(this, prop.GetValue(cimRule, null), null);
            }

            this.PropertyChanged += EventOnEventRuleVM_PropertyChanged;
        }

        /// <summary>
        /// Unsubscribes the property handler and, if the query builder command was ever created,
        /// disconnects it.
        /// </summary>
        ~EventOnEventRuleVM()
        {
            this.PropertyChanged -= EventOnEventRuleVM_PropertyChanged;
            _queryBuilderActionCommand?.Disconnect();
        }

        /// <summary>
        /// Runs its whole body on the QueuedTask thread. It first mirrors the changed value into
        /// the CIM rule and saves it. For the two layer array properties it then refreshes LRS
        /// defaults, prunes the overlay candidates and rebuilds the query builder fields.
        /// </summary>
        private async void EventOnEventRuleVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            await QueuedTask.Run(async () =>
            {
                string propertyName = e.PropertyName;

                Type type = _cimRule.GetType();
                // Only names that also exist as properties on the CIM type are written back and
                // saved; view-only property names skip this step.
                if (type.GetProperty(propertyName) != null)
                {
                    PropertyInfo cimProperty = type.GetProperty(propertyName);
                    PropertyInfo viewModelProperty = this.GetType().GetProperty(propertyName);
                    _cimRule.GetType().GetProperty(cimProperty.Name)?.SetValue(_cimRule, viewModelProperty.GetValue(this, null), null);
                    // The CIM is saved after every mirrored property change, not batched.
                    await ReviewerRulesUtilities.UpdateCIM(this);
                }

                if (e.PropertyName == "ParticipatingLayers" || e.PropertyName == "SecondaryLayers")
                {
                    if (propertyName == "ParticipatingLayers")
                    {
                        #region Route Sources
                        // Fills route ID and date field defaults for each checked route layer from
                        // LRS metadata.
                        if (ParticipatingLayers != null && ParticipatingLayers.Count() > 0)
                            await PrePopulateRouteSourceFields();

                        if (MapLayers != null)
                        {
                            // A layer now checked as a route source is unchecked and taken out of
                            // the overlay candidates. The removal runs through the application
                            // dispatcher because this handler body is on the QueuedTask thread and
                            // MapOverlayEventLayers is an ObservableCollection.
                            if (MapLayers.Where(x => x.IsChecked).Count() > 0)
                            {
                                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                                {
                                    List<ReviewerMapMemberExtension> itemsToClearFromOverlay = MapLayers.Where(x => x.IsChecked).ToList();
                                    //remove participating layers from the overlay event layers
                                    foreach (ReviewerMapMemberExtension item in itemsToClearFromOverlay)
                                    {
                                        // Matches by exact URI; layers that were never overlay
                                        // candidates are ignored.
                                        ReviewerMapMemberExtension oeMapMemberExt = MapOverlayEventLayers.FirstOrDefault(x => x.ReviewerMapMember.URI == item.ReviewerMapMember.URI);
                                        if (oeMapMemberExt != null)
                                        {
                                            if (oeMapMemberExt.IsChecked)
                                                oeMapMemberExt.IsChecked = false;

                                            MapOverlayEventLayers.Remove(oeMapMemberExt);
                                        }
                                    }
                                });
                            }
                        }
                        // Drops any secondary description whose layer is now a checked route
                        // layer.
                        RemoveRouteLayerFromSecondaryLayers();

                        // KeepOverlayWhereClause is true only after a DefinitionExpression change,
                        // and then the builder keeps its current expression. Otherwise it is
                        // reinitialised with freshly built fields and an empty expression.
                        if (!KeepOverlayWhereClause && SecondaryLayers?.Count() > 0)
                        {
                            //build wizard expression builder fields
                            object[] qbFields = await CreateQueryBuilderFields();
                            await InitExpressionBuilder(qbFields, "");
                        }

                        // Raised so that bindings on layer selection and validity read their
                        // values again.
                        NotifyPropertyChanged("IsLayerSelected");
                        NotifyPropertyChanged("IsRuleValid");
                    }
                        #endregion

                    // Secondary change: fills the route ID and measure defaults for the checked
                    // overlay layers, then rebuilds the builder fields under the same
                    // KeepOverlayWhereClause rule.
                    if (propertyName == "SecondaryLayers" && SecondaryLayers != null)
                    {
                        #region Event Sources
                        await PrePopulateEventSourceFields();

                        if (!KeepOverlayWhereClause  && SecondaryLayers?.Count() > 0)
                        {
                            //build wizard expression builder fields
                            object[] qbFields = await CreateQueryBuilderFields();
                            await InitExpressionBuilder(qbFields, "");
                        }

                        NotifyPropertyChanged("IsSecondaryLayerSelected");
                        NotifyPropertyChanged("IsRuleValid");
                    }
                        #endregion
                }
            });
        }

        /// <summary>
        /// Read-only reference; callers change the contents of this collection, never the
        /// collection itself.
        /// </summary>
        public ObservableCollection<ReviewerMapMemberExtension> MapOverlayEventLayers
        {
            get { return _mapOverlayEventLayers; }
        }
        
        /// <summary>
        /// Set by UpdateEventOnEventCIMResources on every handled change: true only when that
        /// change was a DefinitionExpression edit.
        /// </summary>
        internal bool KeepOverlayWhereClause { get; set; }

        /// <summary>
        /// False when no overlay candidate is checked.
        /// </summary>
        public bool IsSecondaryLayerSelected
        {
            get
            {
                if (MapOverlayEventLayers?.Where(x => x.IsChecked)?.Count() == 0)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Localized header text taken from the resources; the other text properties of this class
        /// also return resource strings.
        /// </summary>
        public string SecondaryRouteLayerInfoTextHeader
        {
            get
            {
                return ArcGIS.Desktop.Internal.DataReviewer.LocalResources.ReviewerRulesRes.EventOnEventSecondaryRouteLayerInfoTextHeader;
            }
        }

        public string SecondaryRouteLayerInfoText
        {
            get
            {
                return ArcGIS.Desktop.Internal.DataReviewer.LocalResources.ReviewerRulesRes.EventOnEventSecondaryRouteLayerInfoText;
            }
        }

        /// <summary>
        /// The setter notifies both this property and IsRuleValid on every assignment, even when
        /// the value is unchanged.
        /// </summary>
        public string OverlayEventsWhereClause
        {
            get { return _overlayEventsWhereClause; }
            set
            {
                _overlayEventsWhereClause = value;
                NotifyPropertyChanged("OverlayEventsWhereClause");
                NotifyPropertyChanged("IsRuleValid");
            }
        }

        /// <summary>
        /// Plain notifying property; the PropertyChanged handler mirrors it into the CIM rule when
        /// the CIM type has a property of the same name.
        /// </summary>
        public bool NotQuery
        {
            get
            {
                return _notQuery;
            }
            set
            {
                _notQuery = value;
                NotifyPropertyChanged("NotQuery");
            }
        }

        /// <summary>
        /// Returns the same instance that the PropertyChanged handler mutates.
        /// </summary>
        public override object CIMRule
        {
            get { return _cimRule; }
        }
        public override RevRuleType RevRuleType
        {
            get { return RevRuleType.EventOnEventCheck; }
        }

        public override ReviewerRuleResourceFilter RuleResourceFilter
        {
            get
            {
                return _ruleResourceFilter;
            }
        }

        public override ReviewerRuleResourceFilter SecondaryResourceFilter
        {
            get
            {
                return _secondaryResourceFilters;
            }
        }

        public override bool FilterSecondaryResourcesList
        {
            get;
            set;
        }

        /// <summary>
        /// Valid only when all of these hold: the where clause is non-empty; both layer arrays have
        /// entries; every participating entry is a CIMRuleRouteLayerDescription with a route ID
        /// field and at least one field to compare; every secondary CIMRuleEventLayerDescription
        /// has route ID, from measure and to measure fields plus at least one field to compare. For
        /// example, a route layer with RouteIDFieldName set but an empty FieldsToCompare makes the
        /// rule invalid.
        /// </summary>
        public override bool IsRuleValid
        {
            get
            {
                if (String.IsNullOrEmpty(OverlayEventsWhereClause))
                    return false;

                if (ParticipatingLayers == null || ParticipatingLayers.Count() == 0
                    || SecondaryLayers == null || SecondaryLayers.Count() == 0)
                    return false;

                foreach (var item in ParticipatingLayers)
                {
                    if (!(item is CIMRuleRouteLayerDescription))
                        return false;

                    if (item is CIMRuleRouteLayerDescription)
                    {
                        if (string.IsNullOrEmpty((item as CIMRuleRouteLayerDescription).RouteIDFieldName) || (item as CIMRuleRouteLayerDescription).FieldsToCompare.Count() < 1)
                            return false;
                    }
                }

                // Secondary entries of any other description type are not checked.
                foreach (var item in SecondaryLayers.Where(x => x is CIMRuleEventLayerDescription))
                {
                    if (item is CIMRuleEventLayerDescription)
                    {
                        if (string.IsNullOrEmpty((item as CIMRuleEventLayerDescription).RouteIDFieldName) ||
                                string.IsNullOrEmpty((item as CIMRuleEventLayerDescription).FromMeasureFieldName) ||
                                string.IsNullOrEmpty((item as CIMRuleEventLayerDescription).ToMeasureFieldName) ||
                                (item as CIMRuleEventLayerDescription).FieldsToCompare.Count() < 1)
                            return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Rebuilds MapLayers from the map's route layer view models, keeping only those whose map
        /// member exists and is connected.
        /// </summary>
        public override async Task InitSupportedLayer(Map parentMap)
        {
            ObservableCollection<RouteLayerViewModel> mapLayers = await ReviewerRulesUtilities.GetRouteLayerMapMembers(parentMap, this);

            MapLayers.Clear();

            foreach (RouteLayerViewModel layerVM in mapLayers)
            {
                var mapMember = layerVM?.ReviewerMapMember;
                if (mapMember != null && mapMember.ConnectionStatus == ConnectionStatus.Connected)
                    MapLayers.Add(layerVM);
            }
        }

        /// <summary>
        /// Rebuilds the overlay candidates from the map's event layer view models, with the same
        /// rule of keeping only existing, connected map members.
        /// </summary>
        public async Task InitSupportedOverlayEventLayers(Map parentMap)
        {
            ObservableCollection<EventLayerViewModel> mapLayers = await ReviewerRulesUtilities.GetEventLayerMapMembers(parentMap, this);

            MapOverlayEventLayers.Clear();

            foreach (EventLayerViewModel layerVM in mapLayers)
            {
                var mapMember = layerVM?.ReviewerMapMember;
                if (mapMember != null && mapMember.ConnectionStatus == ConnectionStatus.Connected)
                    MapOverlayEventLayers.Add(layerVM);
            }
        }

        public override ReviewerMapMemberExtension SelectedSecondaryLayer
        {
            get;
            set;
        }

        public override System.Collections.ObjectModel.ObservableCollection<ReviewerMapMemberExtension> SecondaryMapLayers
        {
            get;
            set;
        }

        public override string InfoText
        {
            get
            {
                return ArcGIS.Desktop.Internal.DataReviewer.LocalResources.ReviewerRulesRes.EventOnEventInfoText;
            }
        }

        public override string SecondaryLayerInfoTextHeader
        {
            get
            {
                return ArcGIS.Desktop.Internal.DataReviewer.LocalResources.ReviewerRulesRes.EventOnEventSecondaryLayerInfoTextHeader;
            }
        }

        public override string SecondaryLayerInfoText
        {
            get
            {
                return ArcGIS.Desktop.Internal.DataReviewer.LocalResources.ReviewerRulesRes.EventOnEventSecondaryLayerInfoText;
            }
        }

        /// <summary>
        /// The last non-null field set passed to InitExpressionBuilder; a failed build leaves the
        /// previous value in place.
        /// </summary>
        internal object[] QueryBuilderFields { get; private set; }

        /// <summary>
        /// Builds the query builder fields in three groups, in this order. First come the six
        /// synthetic LRS fields when any route layer is checked. Next come table fields common to
        /// every checked route layer that are also checked in each of them. Last come the checked
        /// fields of each overlay layer in SecondaryLayers. Names are then made unique by
        /// ResolveFieldNames and the list is sorted by alias. Returns one Fields object in a
        /// one-element array.
        /// </summary>
        private async Task<Fields[]> CreateQueryBuilderFields()
        {
            Fields[] retFieldsArray = null;
            // Matches runs of characters other than ASCII letters, digits and underscore;
            // replacing them with the empty string turns Route-ID into RouteID.
            Regex rgx = new Regex("[^a-zA-Z0-9_]+");
            string repl = "";

            try
            {
                Fields data = new Fields();
                List<Field> listOfQueryBuilderFields = new List<Field>();

                Dictionary<string, Field> lrsFields = new Dictionary<string, Field>();

                if (MapLayers.Where(x => x.IsChecked).Count() > 0)
                {
                    lrsFields = CreateLRSFields();
                }

                foreach (var item in lrsFields)
                {
                    listOfQueryBuilderFields.Add(item.Value);
                }

                //Get a list of fields common to all the selected primary layers
                //Any field that is not common to all will be removed and will not be a part of the query builder
                ObservableCollection<ReviewerMapMemberExtension> selectedPrimaries = MapLayers.Where(x => x.IsChecked).ToObservableCollection();
                // Fields present in the tables of all the checked route layers, as reported by
                // GetCommonFieldList; a null result is treated as empty.
                ObservableCollection<DETable> layerTables = await ReviewerRulesUtilities.GetLayerTables(selectedPrimaries);
                ObservableCollection<Field> commonFields = ReviewerRulesUtilities.GetCommonFieldList(layerTables, null, false);
                if (commonFields == null)
                    commonFields = new ObservableCollection<Field>();

                List<string> commonNames = new List<string>();
                // Collects the labels of the checked and enabled field items of every checked
                // route layer, one list entry per layer per label.
                foreach (var item in selectedPrimaries)
                {
                    RouteLayerViewModel routeVM = item as RouteLayerViewModel;
                    if (routeVM != null)
                    {
                        List<string> fieldNames = routeVM.SourceLayerFieldItems.Where(x => x.IsChecked && x.IsEnabled).Select(y => y.Label).ToList();
                        commonNames.AddRange(fieldNames);
                    }
                }

                // Keeps a label only when it appears, ignoring case, as many times as there are
                // selected route layers. For example, with two layers giving A,B and A,C the list
                // is A,B,A,C: A occurs twice and stays, while B and C occur once and go. Distinct
                // then leaves just A.
                commonNames.RemoveAll(x => commonNames.Where(y => String.Compare(y, x, true) == 0).Count() != selectedPrimaries.Count);
                commonNames = commonNames.Distinct().ToList();
                
                // Intersects the fields common at table level with the surviving labels, comparing
                // names case-insensitively.
                List<Field> commonFields_Final = commonFields.Where(x => commonNames.Where(y => String.Compare(y, x.Name, true) == 0).Count() > 0).ToList();

                string sourceName = "";
                // Alias prefix: the layer's name when exactly one route layer is checked,
                // otherwise the fixed text DifferentInputLayers. CreateLRSFields uses the same
                // rule.
                if (MapLayers.Where(x => x.IsChecked).Count() == 1)
                {
                    sourceName = MapLayers.FirstOrDefault(x => x.IsChecked).ReviewerMapMember.Name;
                }
                else
                {
                    sourceName = "DifferentInputLayers";
                }

                // Changes the Field objects in place. Each alias is built from the sanitized name
                // before ResolveFieldNames uppercases or suffixes the name, so aliases keep their
                // original letter case.
                foreach (var item in commonFields_Final)
                {
                    item.Name = System.Text.RegularExpressions.Regex.Replace(item.Name, @rgx.ToString(), repl);
                    item.AliasName = sourceName + "." + item.Name;
                    // Table OID fields are offered as integers, so the only OID-typed entry in the
                    // final list is the synthetic OBJECTID.
                    if (item.Type == esriFieldType.esriFieldTypeOID)
                        item.Type = esriFieldType.esriFieldTypeInteger;
                }

                listOfQueryBuilderFields.AddRange(commonFields_Final);

                //Add overlay event input layers fields
                foreach (ArcGIS.Core.Internal.CIM.CIMRuleLayerDescription overlayEvent in SecondaryLayers ?? new ArcGIS.Core.Internal.CIM.CIMRuleLayerDescription[0])
                {
                    // SecondaryLayers, or an empty array when it is null, is walked here. Each
                    // description is matched to an overlay candidate by exact URI, and
                    // descriptions without a match contribute no fields.
                    ReviewerMapMemberExtension mapMemberExt = MapOverlayEventLayers.FirstOrDefault(x => x.ReviewerMapMember.URI == overlayEvent.LayerURI);
                    if (mapMemberExt != null)
                    {
                        List<Field> mapMemberFields = await GetMapMemberFields(mapMemberExt);

                        // View models that are not event layers give null here and so contribute
                        // no fields.
                        List<string> selectedEnabledOEFieldNames = (mapMemberExt as EventLayerViewModel)?.SourceLayerFieldItems?.Where(x => x.IsChecked && x.IsEnabled).Select(y => y.Label).ToList();

                        List<Field> commonEventFields_Final = null;
                        if (selectedEnabledOEFieldNames != null)
                            commonEventFields_Final = mapMemberFields.Where(x => selectedEnabledOEFieldNames.Where(y => String.Compare(y, x.Name, true) == 0).Count() > 0).ToList();
                        
                        if (commonEventFields_Final != null)
                        {
                            foreach (var item in commonEventFields_Final)
                            {
                                item.Name = System.Text.RegularExpressions.Regex.Replace(item.Name, @rgx.ToString(), repl);
                                item.AliasName = mapMemberExt.ReviewerMapMember.Name + "." + item.Name;
                                if (item.Type == esriFieldType.esriFieldTypeOID)
                                    item.Type = esriFieldType.esriFieldTypeInteger;
                            }
                            listOfQueryBuilderFields.AddRange(commonEventFields_Final);
                        }
                    }
                }

                // Makes names unique across the groups. For example, the synthetic ROUTE_ID and an
                // overlay field route_id both become ROUTE_ID; the overlay one, added later, is
                // renamed ROUTE_ID_1 while its alias stays LayerName.route_id.
                ResolveFieldNames(listOfQueryBuilderFields);
                // Sorting by alias places fields next to each other by source prefix.
                listOfQueryBuilderFields = listOfQueryBuilderFields.OrderBy(x=>x.AliasName).ToList();
                _listOfQueryBuilderFields.Clear();
                _listOfQueryBuilderFields = listOfQueryBuilderFields;
              
                data.FieldArray = listOfQueryBuilderFields.ToArray();
                retFieldsArray = new Fields[] { data };
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> DataReviewer : CreateQueryBuilderFields method failed. Error : " + ex.Message);
            }

            // Null when anything above throws; InitExpressionBuilder then returns without touching
            // the builder.
            return retFieldsArray;
        }

        /// <summary>
        /// For each checked overlay event layer that has a data connection, reads the LRS event
        /// metadata and fills route ID, from measure and to measure defaults. It then hands over
        /// the metadata date field names and refreshes the compare-field states. Returns at once
        /// when nothing is checked; errors are logged, not rethrown.
        /// </summary>
        private async Task PrePopulateEventSourceFields()
        {
            if (MapOverlayEventLayers == null || MapOverlayEventLayers.Where(x => x.IsChecked).Count() == 0)
                return;

            try
            {
                await QueuedTask.Run(async () =>
                {
                    // A checked item that is not an EventLayerViewModel, or has no data
                    // connection, is skipped by the null check below.
                    List<ReviewerMapMemberExtension> itemsToCheck = MapOverlayEventLayers?.Where(x => x.IsChecked)?.ToList();
                    if (itemsToCheck != null)
                    {
                        foreach (ReviewerMapMemberExtension item in itemsToCheck)
                        {
                            EventLayerViewModel elVM = item as EventLayerViewModel;
                            CIMDataConnection connection = elVM?.ReviewerMapMember?.GetDataConnection();
                            if (connection != null)
                            {
                                string strConnectionXML = connection.ToXml();

                                // The cache key is the whole serialized connection, so two layers
                                // over the same source share one metadata lookup.
                                LRSEventTableInfo tableInfo;

                                //Check in cache to see if lrs info has been cached
                                if (_cacheOfEventTableInfo.ContainsKey(strConnectionXML))
                                {
                                    tableInfo = _cacheOfEventTableInfo[strConnectionXML];
                                }
                                else
                                {
                                    LRSEventTableInfo tInfo = await LRSMetadataHelper.GetEventSourceFieldNamesAsync(connection);
                                    tableInfo = tInfo;
                                    _cacheOfEventTableInfo.Add(strConnectionXML, tableInfo);
                                }

                                //Handle case when we add another event layer, but the overall rule has not been saved
                                if (string.IsNullOrEmpty(elVM.SelectedRouteIDField) && string.IsNullOrEmpty(elVM.SelectedFromMeasureField) && string.IsNullOrEmpty(elVM.SelectedToMeasureField))
                                {
                                    // Defaults apply only when all three fields are still empty,
                                    // so a layer with any saved or chosen value keeps all three as
                                    // they are. The feature class is opened only to confirm the
                                    // source opens, and the using block disposes it.
                                    using (ArcGIS.Core.Data.FeatureClass selectedEventSourceFC = ReviewerUtils.GetFeatureClass(strConnectionXML))
                                    if (selectedEventSourceFC != null)
                                    {
                                        // Each default is written only when the metadata gives a
                                        // non-empty name that differs from the current one.
                                        if (!String.IsNullOrEmpty(tableInfo.RouteIDFieldName) && elVM.SelectedRouteIDField != tableInfo.RouteIDFieldName)
                                            elVM.SelectedRouteIDField = tableInfo.RouteIDFieldName;

                                        if (!String.IsNullOrEmpty(tableInfo.FromMeasureFieldName) && elVM.SelectedFromMeasureField != tableInfo.FromMeasureFieldName)
                                            elVM.SelectedFromMeasureField = tableInfo.FromMeasureFieldName;

                                        if (!String.IsNullOrEmpty(tableInfo.ToMeasureFieldName) && elVM.SelectedToMeasureField != tableInfo.ToMeasureFieldName)
                                            elVM.SelectedToMeasureField = tableInfo.ToMeasureFieldName;
                                    }
                                }
                                 
                                //event layer table from date and to date field names based on metadata - pre-check these in the fields available to compare list
                                elVM.MetadataFromDateFieldName = tableInfo.FromDateFieldName;
                                // Both date names are set whatever happened in the block above,
                                // before the compare-field states are refreshed.
                                elVM.MetadataToDateFieldName = tableInfo.ToDateFieldName;
                                elVM.UpdateFieldsToCompareCheckAndEnableState();
                            }
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> DataReviewer : PrePopulateEventSourceFields method failed. Error : " + ex.Message);
            }
        }

        /// <summary>
        /// Route counterpart of PrePopulateEventSourceFields: caches route metadata per connection
        /// XML and applies only a route ID default plus the metadata date field names.
        /// </summary>
        private async Task PrePopulateRouteSourceFields()
        {
            if (MapLayers == null || MapLayers.Where(x => x.IsChecked).Count() == 0)
                return;

            try
            {
                await QueuedTask.Run(async () =>
                {
                    List<ReviewerMapMemberExtension> itemsToCheck = MapLayers?.Where(x => x.IsChecked)?.ToList();
                    if (itemsToCheck != null)
                    {
                        foreach (ReviewerMapMemberExtension item in itemsToCheck)
                        {
                            RouteLayerViewModel routeLayerVM = item as RouteLayerViewModel;
                            CIMDataConnection firstSelectedRouteFCConnection = routeLayerVM?.ReviewerMapMember?.GetDataConnection();
                            if (firstSelectedRouteFCConnection != null)
                            {
                                string strConnectionXML = firstSelectedRouteFCConnection.ToXml();

                                // Same per-connection cache pattern as for event layers, but with
                                // its own dictionary.
                                LRSRouteTableInfo tableInfo;

                                //Check in cache to see if lrs info has been cached
                                if (_cacheOfRouteTableInfo.ContainsKey(strConnectionXML))
                                {
                                    tableInfo = _cacheOfRouteTableInfo[strConnectionXML];
                                }
                                else
                                {
                                    // Route metadata is requested with a null first argument and
                                    // the layer's connection.
                                    LRSRouteTableInfo tInfo = await LRSMetadataHelper.GetRouteSourceRouteIDFieldNameAsync(null, firstSelectedRouteFCConnection);
                                    tableInfo = tInfo;
                                    _cacheOfRouteTableInfo.Add(strConnectionXML, tableInfo);
                                }

                                //Handle case when we add another route layer, but the overall rule has not been saved
                                if (string.IsNullOrEmpty(routeLayerVM.SelectedRouteIDField) && firstSelectedRouteFCConnection != null)
                                {
                                    // The route ID default applies only while no route ID is
                                    // chosen, and only if the source feature class opens.
                                    using (ArcGIS.Core.Data.FeatureClass selectedRouteSourceFC = ReviewerUtils.GetFeatureClass(strConnectionXML))
                                    if (selectedRouteSourceFC != null)
                                    {
                                        if (!String.IsNullOrEmpty(tableInfo.RouteIDFieldName) && routeLayerVM.SelectedRouteIDField != tableInfo.RouteIDFieldName)
                                            routeLayerVM.SelectedRouteIDField = tableInfo.RouteIDFieldName;
                                    }
                                }

                                //route layer table from date and to date field names based on metadata - pre-check these in the fields available to compare list
                                routeLayerVM.MetadataFromDateFieldName = tableInfo.FromDateFieldName;
                                routeLayerVM.MetadataToDateFieldName = tableInfo.ToDateFieldName;
                                routeLayerVM.UpdateFieldsToCompareCheckAndEnableState();
                            }
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> DataReviewer : PrePopulateROuteSourceFields method failed. Error : " + ex.Message);
            }
        }

        /// <summary>
        /// Uppercases every name. Then, within each group of equal names in list order, it leaves
        /// the first as is and appends _1, _2 and so on to the rest. Names are only renamed, never
        /// removed, and aliases are untouched. For example, three fields named Name, NAME and name
        /// become NAME, NAME_1 and NAME_2.
        /// </summary>
        private void ResolveFieldNames(List<Field> allFields)
        {
            try
            {
                if (allFields != null)
                {
                    foreach (var item in allFields)
                    {
                        item.Name = item.Name.ToUpper();
                    }

                    // GroupBy keeps source order inside each group, so the earliest-added field
                    // keeps its plain name.
                    var grp = allFields.GroupBy(x => x.Name);
                    foreach (var item in grp)
                    {
                        if (item.Count() > 1)
                        {
                            for (int i = 1; i < item.Count(); i++)
                            {
                                Field fld = item.ElementAt(i);
                                fld.Name = fld.Name + "_" + i.ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> DataReviewer : ResolveFieldNames method failed. Error : " + ex.Message);
            }
        }

        /// <summary>
        /// Returns six synthetic fields keyed by name: OBJECTID of type OID, ROUTE_ID as string,
        /// FROM_MEASURE and TO_MEASURE as doubles, and FROM_DATE and TO_DATE as dates. Every field
        /// except OBJECTID gets an alias prefixed with the checked route layer's name, or with
        /// DifferentInputLayers when several are checked. These names are fixed and do not follow
        /// the route layer's real field names.
        /// </summary>
        private Dictionary<string, Field> CreateLRSFields()
        {
            Dictionary<string, Field> lrsFields = new Dictionary<string, Field>();

            try
            {
                string primaryLayerName = "";
                if (MapLayers.Where(x => x.IsChecked).Count() == 1)
                {
                    primaryLayerName = MapLayers.FirstOrDefault(x => x.IsChecked).ReviewerMapMember.Name;
                }
                else
                {
                    primaryLayerName = "DifferentInputLayers";
                }

                Field oidField = new Field { Name = "OBJECTID", AliasName = "OBJECTID", Type = esriFieldType.esriFieldTypeOID };
                Field routeIDField = new Field { Name = "ROUTE_ID", AliasName = primaryLayerName + ".ROUTE_ID", Type = esriFieldType.esriFieldTypeString };
                Field fromMeasField = new Field { Name = "FROM_MEASURE", AliasName = primaryLayerName + ".FROM_MEASURE", Type = esriFieldType.esriFieldTypeDouble };
                Field toMeasField = new Field { Name = "TO_MEASURE", AliasName = primaryLayerName + ".TO_MEASURE", Type = esriFieldType.esriFieldTypeDouble };
                Field fromDateField = new Field { Name = "FROM_DATE", AliasName = primaryLayerName + ".FROM_DATE", Type = esriFieldType.esriFieldTypeDate };
                Field toDateField = new Field { Name = "TO_DATE", AliasName = primaryLayerName + ".TO_DATE", Type = esriFieldType.esriFieldTypeDate };

                // The dictionary is new on each call, so these Add calls cannot meet a duplicate
                // key.
                lrsFields.Add("OBJECTID", oidField);
                lrsFields.Add("ROUTE_ID", routeIDField);
                lrsFields.Add("FROM_MEASURE", fromMeasField);
                lrsFields.Add("TO_MEASURE", toMeasField);
                lrsFields.Add("FROM_DATE", fromDateField);
                lrsFields.Add("TO_DATE", toDateField);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> DataReviewer : CreateLRSFields method failed. Error : " + ex.Message);
            }

            return lrsFields;
        }

        /// <summary>
        /// Returns the fields of the member's table, or an empty list if the table lookup or the
        /// field access throws.
        /// </summary>
        private async Task<List<Field>> GetMapMemberFields(ReviewerMapMemberExtension memberExt)
        {
            List<Field> fields = new List<Field>();
            try
            {
                DETable tbl = await ReviewerRulesUtilities.GetLayerTable(memberExt);
                fields = tbl.Fields.FieldArray.ToList();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> DataReviewer : GetMapMemberFields method failed. Error : " + ex.Message);
            }

            return fields;
        }

        /// <summary>
        /// For every checked route layer whose URI also appears among the secondary descriptions,
        /// removes that description. It also resets the matching overlay view model's checked
        /// fields, route ID, measure fields and query expression. Returns early when no route layer
        /// is checked.
        /// </summary>
        private void RemoveRouteLayerFromSecondaryLayers()
        {
            try
            {
                if (MapLayers == null)
                    return;

                IEnumerable<ReviewerMapMemberExtension> primaries = MapLayers.Where(x => x.IsChecked);
                if (primaries.Count() == 0)
                    return;

                List<ArcGIS.Core.Internal.CIM.CIMRuleLayerDescription> layers = SecondaryLayers?.ToList();
                ArcGIS.Core.Internal.CIM.CIMRuleLayerDescription existingLayer = null;

                if (layers != null)
                {
                    foreach (var item in primaries)
                    {
                        // URIs are compared case-insensitively here, while the lookups in the
                        // PropertyChanged handler use exact comparison.
                        existingLayer = layers.FirstOrDefault(x => string.Compare(x.LayerURI, item.ReviewerMapMember.URI, true) == 0);
                        if (existingLayer != null)
                        {
                            // Looked up before the description is removed. The PropertyChanged
                            // handler may already have removed the matching overlay entry on the
                            // dispatcher, so this can be null, and then only the description list
                            // changes.
                            BaseLRSLayerViewModel mapMemberToRemoveFromOverlay = MapOverlayEventLayers.FirstOrDefault(x => string.Compare(x.ReviewerMapMember.URI, existingLayer.LayerURI, true) == 0) as BaseLRSLayerViewModel;

                            layers.Remove(existingLayer);

                            IEnumerable<FieldTemplateViewModel> checkedSourceFields = mapMemberToRemoveFromOverlay?.SourceLayerFieldItems?.Where(x => x.IsChecked);
                            if (mapMemberToRemoveFromOverlay != null)
                            {
                                if (checkedSourceFields != null)
                                    mapMemberToRemoveFromOverlay.UpdateFieldsCheckedState(checkedSourceFields.ToList(), false);

                                mapMemberToRemoveFromOverlay.SelectedRouteIDField = null;

                                if (mapMemberToRemoveFromOverlay is EventLayerViewModel)
                                {
                                    (mapMemberToRemoveFromOverlay as EventLayerViewModel).SelectedFromMeasureField = null;
                                    (mapMemberToRemoveFromOverlay as EventLayerViewModel).SelectedToMeasureField = null;
                                }

                                mapMemberToRemoveFromOverlay.QueryExpression.Clear();
                            }

                            // Reassigned after each match, so the property is set once for every
                            // route layer found among the secondary descriptions.
                            SecondaryLayers = layers.ToArray();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> DataReviewer : RemoveRouteLayerFromSecondaryLayers method failed. Error : " + ex.Message);
            }
        }

        /// <summary>
        /// Applies a change reported by a layer view model to the rule's layer arrays. A checked
        /// layer gets a fresh description that replaces any old one with the same URI. An unchecked
        /// layer loses its description and its field selections, and may be offered again as an
        /// overlay candidate. Returns true only when the change was handled; errors are logged and
        /// give false.
        /// </summary>
        internal async Task<bool> UpdateEventOnEventCIMResources(ReviewerRuleParticipatingResourcesChangedEventArgs obj)
        {
            bool bResult = false;

            try
            {
                string propertyName = obj.UpdatedPropertyName;
                ReviewerMapMemberExtension mapMemberExt = obj.SourceMapMember;

                if (mapMemberExt == null)
                    return false;

                reviewerLayerResourceType resourceType = mapMemberExt.LayerResourceType;

                // Only LRS layer view models and these six property names are handled; anything
                // else returns false.
                if (mapMemberExt is BaseLRSLayerViewModel && (propertyName == "IsChecked" ||
                    propertyName == "DefinitionExpression" || propertyName == "SelectedRouteIDField" ||
                    propertyName == "SelectedFromMeasureField" || propertyName == "SelectedToMeasureField" ||
                    propertyName == "CheckedField"))
                {
                    BaseReviewerDependentValidationRule rule = null;
                    List<CIMRuleLayerDescription> layers = null;
                    rule = this;

                    // The layer's LayerResourceType picks the array to edit. Any other type leaves
                    // layers null, which is replaced by an empty list below.
                    switch (resourceType)
                    {
                        case reviewerLayerResourceType.primary:
                            {
                                layers = rule?.ParticipatingLayers?.ToList<ArcGIS.Core.Internal.CIM.CIMRuleLayerDescription>();
                            }
                            break;
                        case reviewerLayerResourceType.secondary:
                            {
                                layers = rule?.SecondaryLayers?.ToList<ArcGIS.Core.Internal.CIM.CIMRuleLayerDescription>();
                            }
                            break;
                    }

                    // Set before the arrays are reassigned, so any handler run for the
                    // reassignment reads the new value.
                    if (propertyName == "DefinitionExpression")
                        KeepOverlayWhereClause = true;
                    else
                        KeepOverlayWhereClause = false;

                    if (layers == null)
                        layers = new List<ArcGIS.Core.Internal.CIM.CIMRuleLayerDescription>();

                    if (layers != null)
                    {
                        if (mapMemberExt.IsChecked)
                        {
                            // Primary entries become route descriptions and secondary entries
                            // event descriptions; the plain base description is created only for
                            // any other resource type.
                            CIMRuleLayerDescription item_new = null;
                            if (this is EventOnEventRuleVM && resourceType == reviewerLayerResourceType.primary)
                                item_new = new CIMRuleRouteLayerDescription();
                            else if (this is EventOnEventRuleVM && resourceType == reviewerLayerResourceType.secondary)
                                item_new = new CIMRuleEventLayerDescription();
                            else
                                item_new = new CIMRuleLayerDescription();


                            // The new description copies URI and definition expression from the
                            // view model. Missing route ID and measure selections are stored as
                            // empty strings, which IsRuleValid rejects.
                            item_new.LayerURI = mapMemberExt.ReviewerMapMember.URI;
                            item_new.DefinitionExpression = mapMemberExt.DefinitionExpression;
                            item_new.Enabled = true;

                            (item_new as CIMRuleLRSLayerDescription).RouteIDFieldName = (mapMemberExt as BaseLRSLayerViewModel)?.SelectedRouteIDField ?? "";
                            if (resourceType == reviewerLayerResourceType.secondary && item_new is CIMRuleEventLayerDescription)
                            {
                                (item_new as CIMRuleEventLayerDescription).FromMeasureFieldName = (mapMemberExt as EventLayerViewModel)?.SelectedFromMeasureField ?? "";
                                (item_new as CIMRuleEventLayerDescription).ToMeasureFieldName = (mapMemberExt as EventLayerViewModel)?.SelectedToMeasureField ?? "";
                            }

                            // On a fresh check, all source field items go through
                            // UpdateFieldsCheckedState with true before CheckedField is read into
                            // FieldsToCompare.
                            if (propertyName == "IsChecked")
                            {
                                (mapMemberExt as BaseLRSLayerViewModel)?.UpdateFieldsCheckedState((mapMemberExt as BaseLRSLayerViewModel)?.SourceLayerFieldItems.ToList<FieldTemplateViewModel>(), true);
                                (item_new as CIMRuleLRSLayerDescription).FieldsToCompare = (mapMemberExt as BaseLRSLayerViewModel)?.CheckedField.ToArray() ?? null;
                            }
                            else
                                (item_new as CIMRuleLRSLayerDescription).FieldsToCompare = (mapMemberExt as BaseLRSLayerViewModel)?.CheckedField.ToArray() ?? null;

                            // Replaces by exact URI: the old description is removed and the new
                            // one appended, so an edited layer moves to the end of the array.
                            CIMRuleLayerDescription item_old = null;
                            item_old = layers.FirstOrDefault(x => x.LayerURI == mapMemberExt.ReviewerMapMember.URI);
                            if (item_old != null)
                                layers.Remove(item_old);

                            layers.Add(item_new);

                            // The whole array is reassigned rather than edited in place.
                            if (resourceType == reviewerLayerResourceType.primary)
                                rule.ParticipatingLayers = layers.ToArray<CIMRuleLayerDescription>();
                            else if (resourceType == reviewerLayerResourceType.secondary)
                            {
                                rule.SecondaryLayers = layers.ToArray<CIMRuleLayerDescription>();
                            }
                        }
                        else
                        {
                            // Unchecked: the description is removed only if one exists, and the
                            // cleanup and overlay re-add below run only in that case.
                            ArcGIS.Core.Internal.CIM.CIMRuleLayerDescription existingLayer_Map = layers.FirstOrDefault(x => x.LayerURI == mapMemberExt.ReviewerMapMember.URI);
                            if (layers.Contains(existingLayer_Map))
                            {
                                layers.Remove(existingLayer_Map);
                                // Only for an IsChecked change: every checked field item is
                                // unchecked, the route ID selection is cleared and the query
                                // expression emptied.
                                if (propertyName == "IsChecked")
                                {
                                    BaseLRSLayerViewModel lrsLayerMapMemberExt = mapMemberExt as BaseLRSLayerViewModel;
                                    if (lrsLayerMapMemberExt != null)
                                    {
                                        IEnumerable<FieldTemplateViewModel> checkedSourceFields = lrsLayerMapMemberExt?.SourceLayerFieldItems?.Where(x => x.IsChecked);
                                        if (checkedSourceFields != null)
                                            lrsLayerMapMemberExt.UpdateFieldsCheckedState(checkedSourceFields.ToList(), false);

                                        lrsLayerMapMemberExt.SelectedRouteIDField = null;
                                    }
                                    lrsLayerMapMemberExt.QueryExpression.Clear();
                                }

                                // Event layers also lose their from and to measure selections.
                                EventLayerViewModel eLayerMapMemberExt = mapMemberExt as EventLayerViewModel;
                                if (eLayerMapMemberExt != null)
                                {
                                    eLayerMapMemberExt.SelectedFromMeasureField = null;
                                    eLayerMapMemberExt.SelectedToMeasureField = null;
                                }

                                // If the layer is not yet an overlay candidate, a new secondary
                                // EventLayerViewModel wrapping the same map member is created,
                                // initialised and added. A layer taken off the route side thus
                                // becomes selectable as an overlay again.
                                ReviewerMapMemberExtension oeMapMemberExt = MapOverlayEventLayers.FirstOrDefault(x => x.ReviewerMapMember.URI == mapMemberExt.ReviewerMapMember.URI);
                                if (oeMapMemberExt == null)
                                {
                                    EventLayerViewModel evmlayer = new EventLayerViewModel(mapMemberExt.ReviewerMapMember, "", false, reviewerLayerResourceType.secondary, true);
                                    await evmlayer.InitializeAsync("", null);
                                    MapOverlayEventLayers.Add(evmlayer);
                                    evmlayer = null;
                                }
                            }

                            if (resourceType == reviewerLayerResourceType.primary)
                                rule.ParticipatingLayers = layers.ToArray<CIMRuleLayerDescription>();
                            else if (resourceType == reviewerLayerResourceType.secondary)
                            {
                                if (rule != null)
                                    rule.SecondaryLayers = layers.ToArray<CIMRuleLayerDescription>();
                            }
                        }
                        // Reached only after the array was reassigned for one of the handled
                        // property names.
                        bResult = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> DataReviewer : UpdateEventOnEventCIMResources method failed. Error : " + ex.Message);
            }
            return bResult;
        }

        #region expression builder
        /// <summary>
        /// Serves as an equality test. Returns 0 only when title, notes, severity and tags match
        /// and both layer arrays compare equal through CompareParticipatingLayers; otherwise it
        /// returns 1. It never returns a negative value, and any object that is not an
        /// EventOnEventRuleVM, null included, gives 1.
        /// </summary>
        public override int CompareTo(object obj)
        {
            if (!(obj is EventOnEventRuleVM))
                return 1;

            EventOnEventRuleVM objInQuestion = obj as EventOnEventRuleVM;

            if (this.Title == objInQuestion.Title
                && this.Notes == objInQuestion.Notes
                && this.Severity == objInQuestion.Severity
                && this.Tags == objInQuestion.Tags)
            {
                int pCompareResult = ReviewerRulesUtilities.CompareParticipatingLayers(this.ParticipatingLayers, (obj as EventOnEventRuleVM).ParticipatingLayers);
                if (pCompareResult != 0)
                    return 1;

                int sCompareResult = ReviewerRulesUtilities.CompareParticipatingLayers(this.SecondaryLayers, (obj as EventOnEventRuleVM).SecondaryLayers);
                if (sCompareResult != 0)
                    return 1;

                return 0;
            }
            else
                return 1;
        }

        private RelayCommand _queryBuilderActionCommand;

        /// <summary>
        /// Created on first read; its can-execute delegate always returns true.
        /// </summary>
        public RelayCommand QueryBuilderActionCommand
        {
            get
            {
                if (_queryBuilderActionCommand == null)
                {
                    _queryBuilderActionCommand = new RelayCommand((x) => OnQueryBuilderAction(x), () => { return true; }, true, true);
                }
                return _queryBuilderActionCommand;
            }
        }

        /// <summary>
        /// Handles only the Execute action. When the builder text and the where clause are not both
        /// empty and they differ, the text becomes the where clause. Outside a commit, _modified
        /// then records whether the text differs from _originalExpression; for example, builder
        /// text A = 1 over an empty clause sets the clause to A = 1.
        /// </summary>
        private void OnQueryBuilderAction(object obj)
        {
            QueryBuilderExpressionAction action = (QueryBuilderExpressionAction)obj;
            if (action != QueryBuilderExpressionAction.Execute)
            {
                return;
            }

            _expression = _queryExpression.Text;

            if (!String.IsNullOrEmpty(_expression) || !String.IsNullOrEmpty(OverlayEventsWhereClause))
            {
                if (OverlayEventsWhereClause == _expression)
                {
                    return;
                }
                OverlayEventsWhereClause = _expression;
                if (!_commiting)
                {
                    _modified = (_originalExpression != _expression);
                }
                return;
            }
        }

        private string _expression = String.Empty;
        private string _originalExpression = String.Empty;

        private QueryBuilderControlInternalOptions _qbcOptions;

        /// <summary>
        /// Created on first read, with the apply button shown.
        /// </summary>
        public QueryBuilderControlInternalOptions QueryBuilderOptions
        {
            get
            {
                if (_qbcOptions == null)
                {
                    _qbcOptions = new QueryBuilderControlInternalOptions();
                    _qbcOptions.ShowApplyButton = true;
                }
                return _qbcOptions;
            }
        }

        /// <summary>
        /// _modified is set by clause edits and executed expressions; while _commiting is true,
        /// neither of them updates it.
        /// </summary>
        private bool _commiting = false;
        private bool _modified = false;

        private QueryBuilderExpression _queryExpression;
        /// <summary>
        /// Holds the last mode reported by the expression, so a newly created
        /// QueryBuilderExpression starts in it.
        /// </summary>
        private QueryBuilderMode _queryBuilderMode;

        /// <summary>
        /// Created lazily on first read: it takes the remembered mode and subscribes
        /// OnExpressionPropertyChanged. When ParticipatingLayers is set, it also starts a
        /// background task that builds the fields and initialises the builder with the current
        /// where clause. That task is not awaited, so the first read returns an expression that is
        /// not yet initialised.
        /// </summary>
        public QueryBuilderExpression QueryExpression
        {
            get
            {
                if (_queryExpression == null)
                {
                    _queryExpression = new QueryBuilderExpression();
                    _queryExpression.Mode = _queryBuilderMode;
                    _queryExpression.PropertyChanged += OnExpressionPropertyChanged;
                    if (ParticipatingLayers != null)
                    {
                        Task v = Task.Factory.StartNew(async () =>
                        {
                            object[] qbFields = await CreateQueryBuilderFields();
                            await InitExpressionBuilder(qbFields, OverlayEventsWhereClause);
                        });
                    }
                }
                return _queryExpression;
            }
            // Replacing the expression also copies its text into OverlayEventsWhereClause.
            set
            {
                _queryExpression = value;
                OverlayEventsWhereClause = _queryExpression.Text;
            }
        }

        /// <summary>
        /// Resolves the watched property names on first use. It then stores mode changes and marks
        /// the rule modified when a clause edit begins outside a commit.
        /// </summary>
        private void OnExpressionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            #region init
            if (!_queryExpressionNamesLoaded)
            {
                LoadQueryBuilderViewModelNames();
            }
            #endregion init
            if (e.PropertyName == _queryExpression_Mode)
            {
                #region Mode Change
                if (_queryBuilderMode != _queryExpression.Mode)
                {
                    _queryBuilderMode = _queryExpression.Mode;
                }
                #endregion
            }
            else if (e.PropertyName == _queryExpression_IsEditingClause)
            {
                #region Edit Clause
                if (_queryExpression.IsEditingClause &&
                    !_commiting)
                {
                    _modified = true;
                }
                #endregion
            }
        }

        /// <summary>
        /// Stores qbFields as QueryBuilderFields and initialises the current expression with them
        /// and the given text, without a progressor. Null fields return before anything changes. An
        /// empty array, or an expression not yet created, stores the fields but skips
        /// initialisation. Errors are logged.
        /// </summary>
        private async Task InitExpressionBuilder(object[] qbFields, string expression)
        {
            if (qbFields == null)
            {
                return;
            }
            QueryBuilderFields = qbFields;
            try
            {
                if (qbFields != null && _queryExpression != null && qbFields != null && qbFields.Count() > 0)
                {
                    await _queryExpression.InitializeAsync(qbFields, expression, Progressor.None, false);
                }
            }
            catch (System.Exception e)
            {
                Trace.WriteLine("--------> InitExpressionBuilder::Do encountered error: " + e.Message);

            }
        }

        /// <summary>
        /// Sets the flag first, then resolves the names of three QueryBuilderExpression properties
        /// from lambda expressions. Being static, the names are shared by all instances.
        /// </summary>
        private void LoadQueryBuilderViewModelNames()
        {
            _queryExpressionNamesLoaded = true;
            _queryExpression_Mode = Mapping.Utilities.GetPropertyName(() => _queryExpression.Mode);
            _queryExpression_Text = Mapping.Utilities.GetPropertyName(() => _queryExpression.Text);
            _queryExpression_IsEditingClause = Mapping.Utilities.GetPropertyName(() => _queryExpression.IsEditingClause);
        }
        #endregion expression builder
    }
}
