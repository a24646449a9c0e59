/*
 * Wraps a map layer or standalone table with the state a rules pane works with: whether it takes
 * part, whether it is enabled, a definition expression and the text of its info tip. Every
 * property notification this object raises is republished as a
 * ReviewerRuleParticipatingResourcesChangedEvent, so outside listeners learn of each change. The
 * query builder expression is created on the first read of QueryExpression and initialized on a
 * background task. Its Text changes then flow back into DefinitionExpression, the info icon, the
 * info tip and the modified flag.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Framework;
using Diag = System.Diagnostics;
using arcgisintRes = ArcGIS.Desktop.Internal.DataReviewer.LocalResources.ReviewerRulesRes;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules.Events;
using System.Windows.Media.TextFormatting;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.DataReviewer;
using arcgisintDataReviewerRes = ArcGIS.Desktop.Internal.DataReviewer.LocalResources.DataReviewerRes;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    internal class ReviewerMapMemberExtension : ViewModelBase
    {
        #region Constructor
        /// <summary>
        /// The info icon starts visible only when the layer is enabled and has a non-empty
        /// definition expression; HasAdditionalProperties is consulted only in later updates.
        /// Without additional properties the info tip text is simply the expression.
        /// </summary>
        public ReviewerMapMemberExtension(MapMember mapMember, string definitionExpression, bool enabled, reviewerLayerResourceType eLayerResourceType, bool hasAdditionalProperties = false)
        {
            _mapMember = mapMember;
            _definitionExpression = definitionExpression;
            _isChecked = enabled;
            HasAdditionalProperties = hasAdditionalProperties;

            LayerResourceType = eLayerResourceType;

            if (_isChecked && !string.IsNullOrEmpty(definitionExpression))
                ShowInfoIconButton = true;

            if (!HasAdditionalProperties)
                LayerInfoTipDesc = _definitionExpression;

            // Subscribing to its own PropertyChanged turns every notification, including those
            // raised inside these setters, into a published event; setting IsChecked, for
            // instance, leads to notifications for ShowInfoIconButton, IsChecked,
            // LayerInfoTipHeader and LayerInfoTipDesc, each republished.
            PropertyChanged += ReviewerMapMemberExtension_PropertyChanged;
        }

        /// <summary>
        /// Returning DisplayName means a control that shows this object without a template shows
        /// the layer name with any map suffix.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }

        private void ReviewerMapMemberExtension_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ReviewerRuleParticipatingResourcesChangedEvent.Publish(new ReviewerRuleParticipatingResourcesChangedEventArgs(this, e.PropertyName));
        }
        #endregion //Constructor

        #region Members

        private MapMember _mapMember;
        private bool _isChecked;
        private bool _showInfoIconButton;

        private reviewerLayerResourceType _layerResourceType;

        /// <summary>
        /// Created lazily by the QueryExpression getter and null until that first read.
        /// </summary>
        private QueryBuilderExpression _queryExpression = null;
        /// <summary>
        /// Last mode reported by the query expression, copied into the expression when it is
        /// created.
        /// </summary>
        private QueryBuilderMode _queryBuilderMode;

        #region property names of QueryBuilderExpression
        /// <summary>
        /// Static and shared by all instances: the names are looked up once, on the first
        /// expression change any instance receives, and then compared with incoming PropertyName
        /// values.
        /// </summary>
        private static bool _queryExpressionNamesLoaded = false;
        private static string _queryExpression_Mode = string.Empty;
        private static string _queryExpression_Text = string.Empty;
        private static string _queryExpression_IsEditingClause = string.Empty;
        #endregion

        /// <summary>
        /// While _commiting is true, expression changes leave _modified alone; otherwise _modified
        /// records whether the text differs from _originalExpression or a clause edit has begun.
        /// </summary>
        private Boolean _commiting;
        private Boolean _modified;

        // Tooltip to be used when item is disabled
        private string _disabledTooltip = "";

        private string _definitionExpression = "";
        private bool _isEnabled = true;

        private string _layerInfoTipDesc = "";

        private string _expression = string.Empty;
        private string _originalExpression = string.Empty;
        #endregion //Members

        #region Properties

        public reviewerLayerResourceType LayerResourceType
        {
            get
            {
                return _layerResourceType;
            }
            set
            {
                _layerResourceType = value;
            }
        }

        public MapMember ReviewerMapMember
        {
            get
            {
                return _mapMember;
            }
        }

        public string DefinitionExpression
        {
            get
            {
                return _definitionExpression;
            }
        }

        //IsChecked indicates whether the layer participates in the QA or not.
        public bool IsChecked
        {
            get { return _isChecked; }
            // Checking shows the info icon when there are additional properties or a non-empty
            // expression, and unchecking always hides it. The header and description notifications
            // are raised on every set even though their values do not depend on the checked state.
            set
            {
                _isChecked = value;
                if (_isChecked)
                {
                    if (HasAdditionalProperties || !string.IsNullOrEmpty(_definitionExpression))
                        ShowInfoIconButton = true;
                    else
                        ShowInfoIconButton = false;
                }
                else
                    ShowInfoIconButton = false;

                NotifyPropertyChanged(() => IsChecked);
                NotifyPropertyChanged(() => LayerInfoTipHeader);
                NotifyPropertyChanged(() => LayerInfoTipDesc);
            }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                NotifyPropertyChanged(() => IsEnabled);
            }
        }

        public string DisableTooltip
        {
            get { return _disabledTooltip; }
            set
            {
                _disabledTooltip = value;
                NotifyPropertyChanged(() => DisableTooltip);
            }
        }

        public string DisplayName
        {
            get
            {
                // With no map member, the localized data source label is shown instead of a layer
                // name.
                if (_mapMember == null)
                    return arcgisintRes.DataSource;

                string displayName = _mapMember.Name;
                string mapName = string.Empty;
                try
                {
                    // The map name is appended only when more than one map exists, so a layer
                    // Roads in map Map2 becomes Roads (Map2). Any error while looking up maps is
                    // swallowed and leaves just the layer name.
                    if (DataReviewerModule.MappingInternal.Maps.Count() > 1)
                    {
                        Map map = DataReviewerModule.MappingInternal.FindMap(_mapMember.Map.URI);
                        if (map != null)
                            mapName = map.Name;
                    }
                }
                catch { }

                if (!string.IsNullOrEmpty(mapName))
                    displayName = displayName + string.Format(" ({0})", mapName);

                // A null layer name with no map suffix comes back as an empty string.
                if (string.IsNullOrEmpty(displayName))
                    return "";
                return displayName;
            }
        }

        public string HeaderText
        {
            get
            {
                return string.Format(arcgisintRes.LayerProperties, DisplayName);
            }
        }

        public string LayerInfoTipHeader
        {
            get
            {
                // Unlike HeaderText, this uses only the layer's own name, without any map suffix,
                // and reads _mapMember directly.
                return string.Format(arcgisintRes.LayerProperties, _mapMember.Name);
            }
        }

        public string LayerInfoTipDesc
        {
            get
            {
                return _layerInfoTipDesc;
            }
            set
            {
                _layerInfoTipDesc = value;
                NotifyPropertyChanged(() => LayerInfoTipDesc);
            }
        }

        public bool ShowInfoIconButton
        {
            get { return _showInfoIconButton; }
            set
            {
                _showInfoIconButton = value;
                NotifyPropertyChanged(() => ShowInfoIconButton);
            }
        }

        /// <summary>
        /// Always true here; being virtual, derived types may override it.
        /// </summary>
        virtual public bool IsValid
        {
            get { return true; }
        }

        internal bool HasAdditionalProperties
        {
            get;
            set;
        }

        public QueryBuilderExpression QueryExpression
        {
            get
            {
                // On first read the expression is created with the recorded mode and hooked to
                // OnExpressionPropertyChanged before initialization starts, so Text changes caused
                // by initialization are already handled.
                if (_queryExpression == null)
                {
                    _queryExpression = new QueryBuilderExpression();
                    _queryExpression.Mode = _queryBuilderMode;

                    _queryExpression.PropertyChanged += OnExpressionPropertyChanged;
                    if (_mapMember != null)
                    {
                        // Initialization runs on a separate task that is not awaited, so the
                        // getter returns the expression before it is initialized; failures are
                        // caught and traced inside InitExpressionBuilder.
                        Task.Factory.StartNew(async () =>
                        {
                            await InitExpressionBuilder(_mapMember, _definitionExpression);
                        });
                    }
                }
                return _queryExpression;
            }
            set
            {
                // Unhooking the old expression stops it from updating this object after it is
                // replaced. The new value must not be null, because its event is subscribed next.
                // DefinitionExpression takes the new Text directly, without a notification of its
                // own.
                if (_queryExpression != null)
                    _queryExpression.PropertyChanged -= OnExpressionPropertyChanged;
                _queryExpression = value;
                _queryExpression.PropertyChanged += OnExpressionPropertyChanged;
                _definitionExpression = _queryExpression.Text;
                NotifyPropertyChanged(() => QueryExpression);
            }
        }

        /// <summary>
        /// Respond to query expression property changes
        /// </summary>
        private void OnExpressionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!_queryExpressionNamesLoaded)
                LoadQueryBuilderViewModelNames();

            if (e.PropertyName == _queryExpression_Mode)
            {
                if (_queryBuilderMode != _queryExpression.Mode)
                {
                    _queryBuilderMode = _queryExpression.Mode;
                }
            }
            else if (e.PropertyName == _queryExpression_Text)
            {
                _expression = _queryExpression.Text;
                // Nothing happens when old and new text are both empty, with null and empty
                // counting the same, or when the text is unchanged; no notifications or
                // publications are raised in those cases.
                if (string.IsNullOrEmpty(_expression) && string.IsNullOrEmpty(DefinitionExpression))
                {
                    return;
                }
                else if (DefinitionExpression == _expression)
                {
                    return;
                }

                _definitionExpression = _expression;
                NotifyPropertyChanged(() => DefinitionExpression);
                NotifyPropertyChanged(() => LayerInfoTipDesc);

                // This applies the same visibility rule as the IsChecked setter, re-evaluated
                // because the expression may just have become empty or non-empty.
                if (_isChecked)
                {
                    if (HasAdditionalProperties || !string.IsNullOrEmpty(_definitionExpression))
                        ShowInfoIconButton = true;
                    else
                        ShowInfoIconButton = false;
                }
                else
                    ShowInfoIconButton = false;

                if (!HasAdditionalProperties)
                    LayerInfoTipDesc = _definitionExpression;

                // During a commit the flag is left as it was. Otherwise it is set by comparing
                // with _originalExpression: an empty original and the new text A = 1 give true,
                // and typing back the original text gives false.
                if (!_commiting)
                {
                    _modified = _originalExpression != _expression;
                }
            }
            else if (e.PropertyName == _queryExpression_IsEditingClause)
            {
                // Starting to edit a clause counts as a modification even before the text changes.
                if (_queryExpression.IsEditingClause && !_commiting)
                    _modified = true;
            }
        }

        /// <summary>
        /// Load the names used when responding to changes to define expression state
        /// </summary>
        private void LoadQueryBuilderViewModelNames()
        {
            _queryExpressionNamesLoaded = true;

            _queryExpression_Mode = Mapping.Utilities.GetPropertyName(() => _queryExpression.Mode);
            _queryExpression_Text = Mapping.Utilities.GetPropertyName(() => _queryExpression.Text);
            _queryExpression_IsEditingClause = Mapping.Utilities.GetPropertyName(() => _queryExpression.IsEditingClause);
        }

        private async Task InitExpressionBuilder(MapMember mapMember, string expression)
        {
            try
            {
                if (mapMember == null)
                    return;

                // The expression is initialized only if the member is still in its map. It can be
                // found either as a layer, with nested group layers searched too, or as a
                // standalone table.
                Boolean isMemberOnMap = false;
                Map mapObj = mapMember.Map;
                if (mapObj != null)
                {
                    if (mapObj.FindLayer(mapMember.URI, true) != null)
                    {
                        isMemberOnMap = true;
                    }
                    else if (mapObj.FindStandaloneTable(mapMember.URI)!=null)
                    {
                        isMemberOnMap = true;
                    }
                }

                // The member is passed as the only source object, together with the starting
                // expression and with no progress display.
                if (_queryExpression != null && isMemberOnMap)
                    await _queryExpression.InitializeAsync(new object[] { mapMember }, expression, Progressor.None, false);
            }
            catch (Exception e)
            {
                // Errors are written to the trace output and not rethrown, so the expression stays
                // uninitialized.
                System.Diagnostics.Trace.WriteLine("--------> InitExpressionBuilder::Do encountered error: " + e.Message);
            }
        }
        
        private void EnableAllLayers()
        { 
        }
        #endregion //Properties
    }
}
