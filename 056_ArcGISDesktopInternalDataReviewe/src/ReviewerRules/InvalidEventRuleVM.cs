/*
 * Backs the editor for an invalid-event reviewer rule by keeping a CIMInvalidEventRule and
 * same-named view-model properties in step through reflection. Rule values are copied in at
 * construction, and each later change is written back by a PropertyChanged handler that then calls
 * ReviewerRulesUtilities.UpdateCIM. Primary sources are the checked entries of MapLayers; the
 * secondary source is one layer chosen from SecondaryMapLayers. Checking primaries reloads event
 * tables, limits which search goals are allowed and pre-fills event field names from LRS metadata.
 * Choosing the secondary layer rebuilds SecondaryDatasets and SecondaryLayers and pre-fills the
 * route ID field and measure tolerance, with metadata lookups run on QueuedTask and cached per
 * connection XML.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Editing;
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    internal class InvalidEventRuleVM : BaseReviewerDependentValidationRuleVM
    {
        #region Private Members

        /// <summary>
        /// The rule definition being edited; VM properties whose names match its properties are
        /// copied from it in the constructor and written back to it on each change.
        /// </summary>
        private CIMInvalidEventRule _cimRule;
        /// <summary>
        /// Primary source filter, given a LineFilter and a PointFilter and an ID in the
        /// constructor.
        /// </summary>
        private ReviewerRuleResourceFilter _ruleResourceFilter = new AllTrueRuleFilter();

        private ReviewerMapMemberExtension _selectedSecondaryLayer;

        /// <summary>
        /// Candidate route layers for the secondary source, rebuilt by PopulateSecondarySource and
        /// trimmed by UpdateSecondarySourceCollection as primaries are checked or unchecked.
        /// </summary>
        private ObservableCollection<ReviewerMapMemberExtension> _secondarySourceLayers =
            new ObservableCollection<ReviewerMapMemberExtension>();

        /// <summary>
        /// Secondary source filter holding a LineFilter that itself holds an MAwareFilter; it is
        /// passed to GetSecondarySourceMapMembers when route candidates are gathered.
        /// </summary>
        private ReviewerRuleResourceFilter _secondaryResourceFilters;

        private bool _invalidBrowsedItem;
        private bool _invalidMeasureTolerance;
        private string _eventSourceRouteID;

        private string _eventSourceToRouteID;
        private string _eventSourceFromMeasure;
        private string _eventSourceToMeasure;
        private string _routeSourceRouteID;
        private bool _findOrphans;
        private bool _findGaps;
        private double _measureTolerance;
        private bool _hasMetadata;
        private string _routeLineIDFieldName;
        private string _routeLineOrderFieldName;
        private bool _findInvalidMeasures;
        private bool _findOverlaps;

        /// <summary>
        /// Event field names from LRS metadata, keyed by the primary layer's connection XML, so
        /// checking the same layer again skips the metadata request.
        /// </summary>
        private Dictionary<string, LRSEventTableInfo> _cacheOfEventTableInfo = new Dictionary<string, LRSEventTableInfo>();

        /// <summary>
        /// Route ID info keyed by the secondary layer's connection XML alone; the primary
        /// connection used in the lookup is not part of the key.
        /// </summary>
        private Dictionary<string, LRSRouteTableInfo> _cacheOfRouteTableInfo = new Dictionary<string, LRSRouteTableInfo>();
        /// <summary>
        /// Enable flags for the search-goal options, all starting enabled and switched by
        /// UpdateSearchGoalParameters as layers and goals change.
        /// </summary>
        private bool _enableOrphans = true;
        private bool _enableInvalidMeasures = true;
        private bool _enableOverlaps = true;
        private bool _enableGaps = true;
        private bool _enableEventToMeaure = true;

        /// <summary>
        /// Tables offered to the route and event field pickers; both are replaced whole rather than
        /// edited, then announced by name.
        /// </summary>
        private ObservableCollection<DETable> _routeSourceTableCollection = new ObservableCollection<DETable>();
        private ObservableCollection<DETable> _eventLayerTableCollection = new ObservableCollection<DETable>();
        /// <summary>
        /// Accepted measure field types, filled on the first read of MeasureFieldTypeFilter.
        /// </summary>
        private List<esriFieldType> _measureFieldTypeFilter = new List<esriFieldType>();

        #endregion Private Members

        #region Constructor/Destructor

        public InvalidEventRuleVM(CIMInvalidEventRule cimRule)
        {
            FilterSecondaryResourcesList = true;
            ReviewerRuleResourceFilter eventSourceResourceFilter = new LineFilter();
            ReviewerRuleResourceFilter pointEventSourceResourceFilter = new PointFilter();
            _ruleResourceFilter.AddRuleResourceFilter(eventSourceResourceFilter);
            _ruleResourceFilter.AddRuleResourceFilter(pointEventSourceResourceFilter);
            _ruleResourceFilter.ID = "InvalidEventPrimaryFilter";
            _secondaryResourceFilters = new AllTrueRuleFilter { BrowseFilterName = "esri_browseDialogFilters_featureClasses_layerProperties_line", ID = "InvalidEventSecondaryFilter" };
            ReviewerRuleResourceFilter lrsLineFilter = new LineFilter();
            ReviewerRuleResourceFilter mAwareFilter = new MAwareFilter();
            lrsLineFilter.AddRuleResourceFilter(mAwareFilter);
            _secondaryResourceFilters.AddRuleResourceFilter(lrsLineFilter);
            _cimRule = cimRule;
            // Copies each CIM property onto the VM property of the same name; CIM properties with
            // no VM counterpart are skipped by the null-conditional call.
            PropertyInfo[] props = cimRule.GetType().GetProperties();
            foreach (PropertyInfo prop in props)
            {
                var sProp = this.GetType().GetProperty(prop.Name);
                sProp?.SetValue(this, prop.GetValue(cimRule, null), null);
            }
            // Subscribed only after the copy, so loading values from the rule does not write them
            // straight back or call UpdateCIM.
            PropertyChanged += InvalidEventRuleVM_PropertyChanged;
        }

        ~InvalidEventRuleVM()
        {
            PropertyChanged -= InvalidEventRuleVM_PropertyChanged;
        }

        #endregion Constructor/Destructor

        #region VM Properties

        /// <summary>
        /// Reacts to every property change and runs as async void, so the caller has returned
        /// before branches finish their awaits. A name that also exists on the CIM rule is copied
        /// there first and the CIM is updated; the name-specific branches then refresh dependent
        /// state. Several branches assign further properties, which raise this handler again for
        /// those names.
        /// </summary>
        private async void InvalidEventRuleVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            string strPropName = e.PropertyName;
            Type cimType = _cimRule.GetType();
            if (cimType.GetProperty(strPropName) != null)
            {
                PropertyInfo cimProp = cimType.GetProperty(strPropName);
                PropertyInfo vmProp = this.GetType().GetProperty(strPropName);
                cimType.GetProperty(cimProp.Name)?.SetValue(_cimRule, vmProp.GetValue(this, null), null);
                await ReviewerRulesUtilities.UpdateCIM(this);
                ReviewerRulesUtilities.ExecuteDuplicateUIUpdate();
            }

            // Primary selection changed: event tables are rebuilt from the checked layers, search
            // goals are adjusted to their shapes, event field names are pre-filled, and checked
            // layers are taken out of the secondary candidate list.
            if (strPropName == "ParticipatingLayers")
            {
                NotifyPropertyChanged("IsLayerSelected");
                // Only checked layers are passed, so the event field pickers list tables of
                // primaries alone.
                var layerTables = await ReviewerRulesUtilities.GetLayerTables(
                    ReviewerUtils.ToObservableCollection(
                        MapLayers.Where(x => x.IsChecked)));
                _eventLayerTableCollection = layerTables;
                NotifyPropertyChanged("EventLayerTableCollection");
                UpdateSearchGoalParameters(strPropName);

                await PrePopulateEventSourceFields();
                NotifyPropertyChanged("IsRuleValid");
                UpdateSecondarySourceCollection();
            }
            // A chosen secondary layer is stored as a one-element SecondaryDatasets array and a
            // one-element SecondaryLayers array, both carrying the layer's current definition
            // expression.
            if (strPropName == "SelectedSecondaryLayer")
            {
                if (SelectedSecondaryLayer != null)
                {
                    var SecondaryDatasets = new CIMRuleDatasetParameter[1];
                    var dataSetParameter = new CIMRuleDatasetParameter();
                    CIMDataConnection secondaryDataConnection = null;
                    // GetDataConnection runs inside QueuedTask.Run; the connection is kept in the
                    // outer variable for the table lookup after the await.
                    await QueuedTask.Run(() =>
                    {
                        secondaryDataConnection = SelectedSecondaryLayer.ReviewerMapMember.GetDataConnection();
                        dataSetParameter.DataConnection = secondaryDataConnection;
                    });
                    dataSetParameter.DefinitionExpression = SelectedSecondaryLayer.DefinitionExpression;
                    SecondaryDatasets[0] = dataSetParameter;
                    this.SecondaryDatasets = SecondaryDatasets;

                    var SecondaryLayers = new CIMRuleLayerDescription[1];
                    var lrsSecondaryLayer = new CIMRuleLayerDescription();
                    lrsSecondaryLayer.DefinitionExpression = SelectedSecondaryLayer.DefinitionExpression;
                    lrsSecondaryLayer.LayerURI = SelectedSecondaryLayer.ReviewerMapMember.URI;
                    lrsSecondaryLayer.Enabled = true;
                    SecondaryLayers[0] = lrsSecondaryLayer;
                    this.SecondaryLayers = SecondaryLayers;

                    var secondaryTable = await ItemInfoHelper.GetTableFromDataConnectionAsync(secondaryDataConnection?.ToXml());
                    // Replaces the route table list with just this layer's table when it is not
                    // already listed, so the route field picker offers only the chosen route
                    // layer.
                    if (!_routeSourceTableCollection.Contains(secondaryTable))
                    {
                        var routeTables = new ObservableCollection<DETable> { secondaryTable };
                        _routeSourceTableCollection = routeTables;
                        NotifyPropertyChanged("RouteSourceTableCollection");
                    }
                    await PrePopulateRouteSourceFields();
                }
                else
                {
                    // With no secondary layer, the route table list is emptied so no route field
                    // can be picked.
                    var routeTables = new ObservableCollection<DETable>();
                    _routeSourceTableCollection = routeTables;
                    NotifyPropertyChanged("RouteSourceTableCollection");
                }
                NotifyPropertyChanged("IsRuleValid");
            }
            // FindOrphans also reaches UpdateSearchGoalParameters, but only the gaps and overlaps
            // names change anything there.
            if (strPropName == "FindOverlaps" || strPropName == "FindGaps" || strPropName == "FindOrphans")
            {
                UpdateSearchGoalParameters(strPropName);
                NotifyPropertyChanged("IsRuleValid");
            }
            if (strPropName == "EventSourceRouteID" || strPropName == "RouteSourceRouteID")
            {
                NotifyPropertyChanged("IsRuleValid");
            }
            // Compares the entered tolerance with the M tolerance of the route feature class.
            // Example: MTolerance 0.001 and MeasureTolerance 0.0005 gives 0.001 > 0.0005, so
            // InvalidMeasureTolerance becomes true and IsRuleValid fails; entering 0.001 or more
            // clears it.
            if (strPropName == "MeasureTolerance")
            {
                if (SelectedSecondaryLayer != null)
                {
                    SpatialReference spatialReference = null;
                    FeatureClass lineFeature = null;
                    await QueuedTask.Run(() =>
                    {
                        var sLRSDataConn = SelectedSecondaryLayer?.ReviewerMapMember.GetDataConnection();
                        lineFeature = ReviewerUtils.GetFeatureClass(sLRSDataConn.ToXml());
                        FeatureClassDefinition fcDefinition = lineFeature?.GetDefinition();
                        spatialReference = fcDefinition?.GetSpatialReference();
                    });
                    // If the spatial reference can't be read, InvalidMeasureTolerance keeps its
                    // previous value.
                    if (spatialReference != null)
                    {
                        if (spatialReference.MTolerance > MeasureTolerance)
                        {
                            InvalidMeasureTolerance = true;
                        }
                        else
                        {
                            InvalidMeasureTolerance = false;
                        }
                        NotifyPropertyChanged("IsRuleValid");
                    }
                }
            }
        }

        #endregion VM Properties

        #region Public Properties

        /// <summary>
        /// This setter and the ones below raise a change for every assignment, even of an unchanged
        /// value, so each reaches the handler and, for CIM-backed names, UpdateCIM; the pre-fill
        /// methods compare before assigning.
        /// </summary>
        public string EventSourceRouteID
        {
            get => _eventSourceRouteID;

            set
            {
                _eventSourceRouteID = value;
                NotifyPropertyChanged("EventSourceRouteID");
            }
        }

        public string EventSourceToRouteID
        {
            get => _eventSourceToRouteID;

            set
            {
                _eventSourceToRouteID = value;
                NotifyPropertyChanged("EventSourceToRouteID");
            }
        }

        public string EventSourceFromMeasure
        {
            get => _eventSourceFromMeasure;

            set
            {
                _eventSourceFromMeasure = value;
                NotifyPropertyChanged("EventSourceFromMeasure");
            }
        }

        public string EventSourceToMeasure
        {
            get => _eventSourceToMeasure;

            set
            {
                _eventSourceToMeasure = value;
                NotifyPropertyChanged("EventSourceToMeasure");
            }
        }

        public string RouteSourceRouteID
        {
            get => _routeSourceRouteID;

            set
            {
                _routeSourceRouteID = value;
                NotifyPropertyChanged("RouteSourceRouteID");
            }
        }

        public bool FindOrphans
        {
            get => _findOrphans;

            set
            {
                _findOrphans = value;
                NotifyPropertyChanged("FindOrphans");
            }
        }

        public bool FindGaps
        {
            get => _findGaps;

            set
            {
                _findGaps = value;
                NotifyPropertyChanged("FindGaps");
            }
        }

        /// <summary>
        /// Checked against the route layer's M tolerance in the change handler; while it is 0,
        /// PrePopulateRouteSourceFields fills it from that layer.
        /// </summary>
        public double MeasureTolerance
        {
            get => _measureTolerance;

            set
            {
                _measureTolerance = value;
                NotifyPropertyChanged("MeasureTolerance");
            }
        }

        public bool HasMetadata
        {
            get => _hasMetadata;

            set
            {
                _hasMetadata = value;
                NotifyPropertyChanged("HasMetadata");
            }
        }

        public string RouteLineIDFieldName
        {
            get => _routeLineIDFieldName;

            set
            {
                _routeLineIDFieldName = value;
                NotifyPropertyChanged("RouteLineIDFieldName");
            }
        }

        public string RouteLineOrderFieldName
        {
            get => _routeLineOrderFieldName;

            set
            {
                _routeLineOrderFieldName = value;
                NotifyPropertyChanged("RouteLineOrderFieldName");
            }
        }

        public bool FindInvalidMeasures
        {
            get => _findInvalidMeasures;

            set
            {
                _findInvalidMeasures = value;
                NotifyPropertyChanged("FindInvalidMeasures");
            }
        }

        public bool FindOverlaps
        {
            get => _findOverlaps;

            set
            {
                _findOverlaps = value;
                NotifyPropertyChanged("FindOverlaps");
            }
        }

        public override string InfoText => ReviewerRulesRes.InvalidEventPrimarySourceTooltipHeader;

        public override string SecondaryLayerInfoTextHeader => ReviewerRulesRes.InvalidEventSecondaryTooltipHeader;

        public override string SecondaryLayerInfoText => ReviewerRulesRes.InvalidEventSecondaryTooltip;

        /// <summary>
        /// Each read removes and re-adds the DefinitionExpression listener on the current layer,
        /// which keeps one subscription on it however often it is read.
        /// </summary>
        public override ReviewerMapMemberExtension SelectedSecondaryLayer
        {
            get
            {
                if (_selectedSecondaryLayer != null)
                {
                    _selectedSecondaryLayer.PropertyChanged -= SelectedSecondaryLayer_PropertyChanged;
                    _selectedSecondaryLayer.PropertyChanged += SelectedSecondaryLayer_PropertyChanged;
                }
                return _selectedSecondaryLayer;
            }
            set
            {
                _selectedSecondaryLayer = value;
                NotifyPropertyChanged("SelectedSecondaryLayer");
            }
        }

        /// <summary>
        /// Candidate route layers; plain get and set with no notification, while callers edit the
        /// collection in place.
        /// </summary>
        public override ObservableCollection<ReviewerMapMemberExtension> SecondaryMapLayers
        {
            get { return _secondarySourceLayers; }
            set { _secondarySourceLayers = value; }
        }

        public ObservableCollection<DETable> RouteSourceTableCollection
        {
            get => _routeSourceTableCollection;

            set
            {
                _routeSourceTableCollection = value;
                NotifyPropertyChanged("RouteSourceTableCollection");
            }
        }

        public ObservableCollection<DETable> EventLayerTableCollection
        {
            get => _eventLayerTableCollection;

            set
            {
                _eventLayerTableCollection = value;
                NotifyPropertyChanged("EventLayerTableCollection");
            }
        }

        /// <summary>
        /// Accepted measure field types are double, integer and small integer; the list is filled
        /// on the first read and the same instance is returned afterwards.
        /// </summary>
        public List<esriFieldType> MeasureFieldTypeFilter
        {
            get
            {
                if (_measureFieldTypeFilter.Count == 0)
                {
                    _measureFieldTypeFilter.Add(esriFieldType.esriFieldTypeDouble);
                    _measureFieldTypeFilter.Add(esriFieldType.esriFieldTypeInteger);
                    _measureFieldTypeFilter.Add(esriFieldType.esriFieldTypeSmallInteger);
                }
                return _measureFieldTypeFilter;
            }
        }

        public bool EnableOrphans
        {
            get => _enableOrphans;
            set
            {
                _enableOrphans = value;
                NotifyPropertyChanged("EnableOrphans");
            }
        }

        public bool EnableInvalidMeasures
        {
            get => _enableInvalidMeasures;
            set
            {
                _enableInvalidMeasures = value;
                NotifyPropertyChanged("EnableInvalidMeasures");
            }
        }

        public bool EnableOverlaps
        {
            get => _enableOverlaps;
            set
            {
                _enableOverlaps = value;
                NotifyPropertyChanged("EnableOverlaps");
            }
        }

        public bool EnableGaps
        {
            get => _enableGaps;
            set
            {
                _enableGaps = value;
                NotifyPropertyChanged("EnableGaps");
            }
        }

        /// <summary>
        /// Cleared together with overlaps and gaps when any checked primary layer has ShapeType
        /// mitaDorPoint or mitaDorMultipoint.
        /// </summary>
        public bool EnableEventToMeaure
        {
            get => _enableEventToMeaure;
            set
            {
                _enableEventToMeaure = value;
                NotifyPropertyChanged("EnableEventToMeaure");
            }
        }

        /// <summary>
        /// While true, IsRuleValid returns false.
        /// </summary>
        public bool InvalidBrowsedItem
        {
            get => _invalidBrowsedItem;

            set
            {
                _invalidBrowsedItem = value;
                NotifyPropertyChanged("InvalidBrowsedItem");
            }
        }

        /// <summary>
        /// Set by the MeasureTolerance branch of the change handler; while true, IsRuleValid
        /// returns false.
        /// </summary>
        public bool InvalidMeasureTolerance
        {
            get => _invalidMeasureTolerance;

            set
            {
                _invalidMeasureTolerance = value;
                NotifyPropertyChanged("InvalidMeasureTolerance");
            }
        }

        #endregion Public Properties

        #region IReviewerRule Members

        public override object CIMRule => _cimRule;

        public override RevRuleType RevRuleType => RevRuleType.InvalidEventsCheck;

        public override ReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;

        public override ReviewerRuleResourceFilter SecondaryResourceFilter => _secondaryResourceFilters;

        public override bool FilterSecondaryResourcesList { get; set; }

        /// <summary>
        /// True only when all hold: at least one participating layer, a non-null SecondaryLayers
        /// array, both route ID names non-null (an empty string passes), at least one of the four
        /// search goals, and neither invalid flag set. Example: layers and route fields set but all
        /// four Find flags false gives false.
        /// </summary>
        public override bool IsRuleValid
        {
            get
            {
                if (ParticipatingLayers == null
                    || ParticipatingLayers.Count() == 0
                    || SecondaryLayers == null
                    || EventSourceRouteID == null
                    || RouteSourceRouteID == null
                )
                {
                    return false;
                }
                if (!FindOrphans && !FindInvalidMeasures && !FindOverlaps && !FindGaps)
                {
                    return false;
                }
                if (InvalidBrowsedItem)
                {
                    return false;
                }
                if (InvalidMeasureTolerance)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Replaces MapLayers with the map's primary candidates, then rebuilds the secondary list;
        /// primaries go first because PopulateSecondarySource reads the datum of the first checked
        /// primary.
        /// </summary>
        public override async Task InitSupportedLayer(Map parentMap)
        {
            //MapLayers
            var primaryLayers = await ReviewerRulesUtilities.GetMapMembers(parentMap, this,
              reviewerLayerResourceType.primary);
            MapLayers.Clear();
            foreach (ReviewerMapMemberExtension member in primaryLayers)
            {
                MapLayers.Add(member);
            }
            //Secondary Layers
            await PopulateSecondarySource(parentMap);
        }

        /// <summary>
        /// Returns 1 for anything that is not an InvalidEventRuleVM or differs in a compared
        /// setting; otherwise the result comes from CompareParticipatingLayers. MeasureTolerance,
        /// EventSourceToRouteID and the route line field names are not compared, and secondary
        /// layers match by URI, so two rules with no secondary layer count as equal on that point.
        /// </summary>
        public override int CompareTo(object obj)
        {
            if (!(obj is InvalidEventRuleVM))
                return 1;
            InvalidEventRuleVM objVm = obj as InvalidEventRuleVM;
            if (Title == objVm.Title
                && Notes == objVm.Notes
                && Severity == objVm.Severity
                && Tags == objVm.Tags
                && EventSourceRouteID == objVm.EventSourceRouteID
                && EventSourceToMeasure == objVm.EventSourceToMeasure
                && EventSourceFromMeasure == objVm.EventSourceFromMeasure
                && RouteSourceRouteID == objVm.RouteSourceRouteID
                && FindGaps == objVm.FindGaps
                && FindInvalidMeasures == objVm.FindInvalidMeasures
                && FindOrphans == objVm.FindOrphans
                && FindOverlaps == objVm.FindOverlaps
                && SelectedSecondaryLayer?.ReviewerMapMember.URI == objVm.SelectedSecondaryLayer?.ReviewerMapMember.URI
            )
            {
                return ReviewerRulesUtilities.CompareParticipatingLayers(this.ParticipatingLayers,
                  (obj as InvalidEventRuleVM).ParticipatingLayers);
            }
            return 1;
        }

        #endregion IReviewerRule Members

        #region Private members

        /// <summary>
        /// Keeps primary and secondary lists apart: a checked map layer is removed from
        /// SecondaryMapLayers by URI, and an unchecked one missing there is appended. Example:
        /// checking layer A removes A from the secondary list; unchecking it later adds A back at
        /// the end. Failures are only traced, and as async void the caller does not wait for it.
        /// </summary>
        private async void UpdateSecondarySourceCollection()
        {
            try
            {
                foreach (var item in MapLayers)
                {
                    CIMDataConnection primaryDataConnection = null;
                    await QueuedTask.Run(() =>
                    {
                        primaryDataConnection = item.ReviewerMapMember.GetDataConnection();
                    });
                    var duplicateSecondaryMapLayers = SecondaryMapLayers.Where(x => x.ReviewerMapMember.URI ==
                                                                                     item.ReviewerMapMember.URI).ToList();
                    if (duplicateSecondaryMapLayers != null && duplicateSecondaryMapLayers.Count > 0 && item.IsChecked)
                    {
                        foreach (ReviewerMapMemberExtension member in duplicateSecondaryMapLayers)
                        {
                            SecondaryMapLayers.Remove(member);
                        }
                    }
                    else if (duplicateSecondaryMapLayers.Count == 0 && !item.IsChecked)
                    {
                        SecondaryMapLayers.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {

                Trace.WriteLine(
                "--------> DataReviewer : UpdateSecondarySourceCollection method failed. Error : " + ex.Message);
            }
        }
        /// <summary>
        /// Adjusts which search goals may be chosen. Any checked primary with ShapeType
        /// mitaDorPoint or mitaDorMultipoint disables and clears overlaps and gaps and disables the
        /// to-measure option; otherwise those options are re-enabled but left unchecked. Turning on
        /// gaps or overlaps forces FindInvalidMeasures on and disables the orphans option, and
        /// turning both off enables it again.
        /// </summary>
        private void UpdateSearchGoalParameters(string strPropName)
        {
            if (strPropName == "ParticipatingLayers")
            {
                var polygonfeatureLayerList = MapLayers.Where(x => x.IsChecked && x.ReviewerMapMember is BasicFeatureLayer &&
                                                                                ((x.ReviewerMapMember as BasicFeatureLayer).ShapeType ==
                                                             mitaDorType.mitaDorPoint
                                                            || (x.ReviewerMapMember as BasicFeatureLayer).ShapeType ==
                                                              mitaDorType
                                                                .mitaDorMultipoint)).ToList();
                if (polygonfeatureLayerList != null && polygonfeatureLayerList.Count >= 1)
                {
                    EnableOverlaps = false;
                    // These assignments raise their own changes, which re-enter the handler's gaps
                    // and overlaps branch; once both are off, that branch re-enables orphans.
                    FindOverlaps = false;
                    EnableGaps = false;
                    FindGaps = false;
                    EnableEventToMeaure = false;
                }
                else
                {
                    EnableOverlaps = true;
                    EnableGaps = true;
                    EnableEventToMeaure = true;
                }
            }
            if (strPropName == "FindGaps" || strPropName == "FindOverlaps")
            {
                if (FindGaps || FindOverlaps)
                {
                    FindInvalidMeasures = true;
                    EnableOrphans = false;
                }
                else if (!FindGaps && !FindOverlaps)
                {
                    EnableOrphans = true;
                }
                NotifyPropertyChanged("IsRuleValid");
            }
        }
        /// <summary>
        /// Rebuilds the secondary candidate list from the map, limited by the secondary filter and
        /// by the datum of the first checked primary (an empty name when none is checked). When the
        /// rule already names a secondary source, the first matching candidate is replaced by a
        /// copy carrying the stored definition expression and is selected. Matching uses
        /// SecondaryLayers[0].LayerURI when that array has entries, and only otherwise the data
        /// connection of SecondaryDatasets[0]. Failures are only traced.
        /// </summary>
        public async Task PopulateSecondarySource(Map parentMap)
        {
            try
            {
                var checkedLayer = MapLayers.Where(x => x.IsChecked).FirstOrDefault();
                string datumName = string.Empty;
                if (checkedLayer != null)
                {
                    datumName = await ReviewerRulesUtilities.GetDatumName(checkedLayer.ReviewerMapMember as
                      ArcGIS.Desktop.Mapping.Layer);
                }
                var secondarySourceLayers = await ReviewerRulesUtilities.GetSecondarySourceMapMembers(parentMap,
                  _secondaryResourceFilters, datumName);
                SecondaryMapLayers.Clear();
                if (secondarySourceLayers != null)
                {
                    // Only the first match is restored; later candidates are added unchanged.
                    // Example: candidates A, B, C with B's URI equal to the stored LayerURI give
                    // A, a copy of B with the stored expression, then C, with the copy selected.
                    bool isSecondaryLayerAdded = false;
                    foreach (var layer in secondarySourceLayers)
                    {
                        ReviewerMapMemberExtension duplicateLayer = null;
                        if ((SecondaryLayers != null && SecondaryLayers.Length > 0)
                          || (SecondaryDatasets != null && SecondaryDatasets.Length > 0))
                        {
                            if ((SecondaryLayers != null && SecondaryLayers.Length > 0)
                                && !isSecondaryLayerAdded)
                            {
                                if (layer.ReviewerMapMember.URI == SecondaryLayers[0].LayerURI)
                                {
                                    duplicateLayer =
                                        new ReviewerMapMemberExtension(layer.ReviewerMapMember,
                                              SecondaryLayers[0].DefinitionExpression, true,
                                              reviewerLayerResourceType.secondary, false);
                                    isSecondaryLayerAdded = true;
                                }
                            }
                            else if ((SecondaryDatasets != null && SecondaryDatasets.Length > 0)
                                    && !isSecondaryLayerAdded)
                            {
                                CIMDataConnection secondaryDataConnection = SecondaryDatasets[0].DataConnection;
                                var dataConnection = ReviewerUtils.GetDataConnectionFromSource(layer.ReviewerMapMember);
                                isSecondaryLayerAdded = ReviewerRulesUtilities.CompareDataConnection(dataConnection, secondaryDataConnection);
                                if (isSecondaryLayerAdded)
                                {
                                    duplicateLayer =
                                        new ReviewerMapMemberExtension(layer.ReviewerMapMember,
                                              SecondaryDatasets[0].DefinitionExpression, true,
                                              reviewerLayerResourceType.secondary, false);
                                }
                            }
                        }
                        if (duplicateLayer == null)
                        {
                            SecondaryMapLayers.Add(layer);
                        }
                        else
                        {
                            SecondaryMapLayers.Add(duplicateLayer);
                            // Selecting the copy runs the handler's secondary branch, which
                            // rebuilds SecondaryDatasets and SecondaryLayers from it and pre-fills
                            // route fields.
                            SelectedSecondaryLayer = duplicateLayer;
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                Trace.WriteLine(
                "--------> DataReviewer : PopulateSecondarySource method failed. Error : " + ex.Message);
            }
        }
        /// <summary>
        /// Passes definition expression edits on the chosen layer on as a SelectedSecondaryLayer
        /// change, so the handler rebuilds the stored secondary arrays with the new expression.
        /// </summary>
        private void SelectedSecondaryLayer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DefinitionExpression")
            {
                NotifyPropertyChanged("SelectedSecondaryLayer");
            }
        }

        /// <summary>
        /// Fills the event route ID, from-measure and to-measure names from LRS metadata of the
        /// first checked primary, doing nothing when it has no data connection or its feature class
        /// can't be opened. A name is assigned only when the metadata gives a non-empty value that
        /// differs from the current one, so unchanged names raise no extra change or CIM update,
        /// and names the metadata lacks keep the user's choice.
        /// </summary>
        private async Task PrePopulateEventSourceFields()
        {
            try
            {
                await QueuedTask.Run(async () =>
                {
                    var primarySourceLayer = MapLayers.Where(x => x.IsChecked).FirstOrDefault();
                    var lrsDataConn = primarySourceLayer?.ReviewerMapMember?.GetDataConnection();
                    if (lrsDataConn == null)
                        return;
                    string strConnectionXML = lrsDataConn.ToXml();
                    using FeatureClass featureClass = ReviewerUtils.GetFeatureClass(strConnectionXML);
                    if (featureClass == null)
                    {
                        return;
                    }
                    LRSEventTableInfo eventSourceTableInfo;
                    // A hit on the connection XML key reuses the earlier result and skips the
                    // async metadata request.
                    if (_cacheOfEventTableInfo.ContainsKey(strConnectionXML))
                    {
                        eventSourceTableInfo = _cacheOfEventTableInfo[strConnectionXML];
                    }
                    else
                    {
                        eventSourceTableInfo = await LRSMetadataHelper.GetEventSourceFieldNamesAsync(lrsDataConn);
                        _cacheOfEventTableInfo.Add(strConnectionXML, eventSourceTableInfo);
                    }

                    if (!string.IsNullOrEmpty(eventSourceTableInfo.RouteIDFieldName) &&
                          EventSourceRouteID != eventSourceTableInfo.RouteIDFieldName)
                    {
                        EventSourceRouteID = eventSourceTableInfo.RouteIDFieldName;
                    }

                    if (!string.IsNullOrEmpty(eventSourceTableInfo.FromMeasureFieldName) &&
                          EventSourceFromMeasure != eventSourceTableInfo.FromMeasureFieldName)
                    {
                        EventSourceFromMeasure = eventSourceTableInfo.FromMeasureFieldName;
                    }

                    if (!string.IsNullOrEmpty(eventSourceTableInfo.ToMeasureFieldName) &&
                          EventSourceToMeasure != eventSourceTableInfo.ToMeasureFieldName)
                    {
                        EventSourceToMeasure = eventSourceTableInfo.ToMeasureFieldName;
                    }
                });
            }
            catch (Exception ex)
            {

                Trace.WriteLine(
                "--------> DataReviewer : PrePopulateEventSourceFields method failed. Error : " + ex.Message);
            }
        }

        /// <summary>
        /// Fills the route ID name for the chosen secondary layer and, while MeasureTolerance is 0,
        /// sets it to that layer's M tolerance. A checked primary is also needed because the
        /// metadata lookup takes both connections; failures are only traced.
        /// </summary>
        private async Task PrePopulateRouteSourceFields()
        {
            try
            {
                if (SelectedSecondaryLayer == null)
                {
                    return;
                }
                await QueuedTask.Run(async () =>
                {
                    var primarySourceLayer = MapLayers.Where(x => x.IsChecked).FirstOrDefault();
                    var lrsDataConn = primarySourceLayer?.ReviewerMapMember?.GetDataConnection();
                    if (lrsDataConn == null)
                        return;
                    var sLRSDataConn = SelectedSecondaryLayer.ReviewerMapMember.GetDataConnection();

                    string connectionXML = sLRSDataConn.ToXml();
                    using FeatureClass routeFC = ReviewerUtils.GetFeatureClass(connectionXML);
                    if (routeFC != null)
                    {
                        LRSRouteTableInfo routeSourceLayerTableInfo;
                        // Keyed by the route connection XML alone, so a result found with one
                        // primary layer is reused with any other primary.
                        if (_cacheOfRouteTableInfo.ContainsKey(connectionXML))
                        {
                            routeSourceLayerTableInfo = _cacheOfRouteTableInfo[connectionXML];
                        }
                        else
                        {
                            routeSourceLayerTableInfo =
                          await LRSMetadataHelper.GetRouteSourceRouteIDFieldNameAsync(lrsDataConn, sLRSDataConn);
                            _cacheOfRouteTableInfo.Add(connectionXML, routeSourceLayerTableInfo);
                        }


                        if (!string.IsNullOrEmpty(routeSourceLayerTableInfo.RouteIDFieldName) &&
                              RouteSourceRouteID != routeSourceLayerTableInfo.RouteIDFieldName)
                        {
                            RouteSourceRouteID = routeSourceLayerTableInfo.RouteIDFieldName;
                        }
                        var definition = routeFC.GetDefinition();
                        var spatialReference = definition.GetSpatialReference();
                        // A nonzero tolerance already entered is kept. Assigning here runs the
                        // handler's tolerance check, which passes because the value equals
                        // MTolerance.
                        if (MeasureTolerance == 0)
                        {
                            MeasureTolerance = spatialReference.MTolerance;
                        }
                    }
                });
            }
            catch (Exception ex)
            {

                Trace.WriteLine("--------> DataReviewer : PrePopulateRouteSourceFields method failed. Error : " + ex.Message);
            }
        }

        #endregion Private members
    }
}
