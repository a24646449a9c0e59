/*
 * Backs a custom control for running reviewer rules. It holds run-mode and rule-type flags loaded
 * from user settings, exposes each flag as a bindable boolean, and keeps an application state and
 * a tooltip in step with the active map. The constructor subscribes to eight map, table, session
 * and rules events. Each handler, and the one-time initialization in OnUpdate, calls RefreshAsync,
 * which first decides whether rules can run and then which rule types the map offers.
 * RunRulesAsync builds per-run options from the stored flags and the current selection, and
 * Dispose removes the subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using ES = System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.DataReviewer.Events;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules.Events;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.DataReviewer.Controls.RunRulesOptionsControl
{
	#region Backing RunRulesOptionsSplitViewModel Class
    /// <summary>
    /// Dispose removes the eight subscriptions made in the constructor; the finalizer also calls
    /// Dispose when it was not called before.
    /// </summary>
    internal sealed class RunRulesOptionsSplitViewModel : CustomControl, IDisposable
    {
        /// <summary>
        /// Working set of mode and rule-type flags that the boolean properties below read and edit.
        /// It reaches user settings only when UpdateRunRulesOptionPreferences runs.
        /// </summary>
        private RunRulesOptions _runRulesOptions = null;
        private string _screenTipDisabledText = null;
        /// <summary>
        /// Guards OnUpdate so that Initialize runs only once.
        /// </summary>
        private bool initialized = false;
        /// <summary>
        /// Set by Dispose so that the finalizer does not unsubscribe a second time.
        /// </summary>
        private bool _disposed = false;
        /// <summary>
        /// Both validation flags start true and change only when SetRuleTypesState gets a non-empty
        /// rule-type list for a map.
        /// </summary>
        private bool _isAttributeValidationEnabled = true;
        private bool _isSpatialValidationEnabled = true;

        public RunRulesOptionsSplitViewModel()
        {
            // Loads the saved flags so the boolean properties have values before the first
            // refresh.
            _runRulesOptions = GetRunRulesOptionPreferences();
            // The state is switched on at once; the first RefreshAsync turns it off again if the
            // map lacks rules, a session or a supported map type.
            FrameworkApplication.State.Activate("esri_datareviewer_RunRulesState");
            LayersAddedEvent.Subscribe(MapLayersChanged, false);
            LayersRemovedEvent.Subscribe(MapLayersChanged, false);
            StandaloneTablesAddedEvent.Subscribe(StandaloneTablesChanged, false);
            StandaloneTablesRemovedEvent.Subscribe(StandaloneTablesChanged, false);
            ActiveMapViewChangedEvent.Subscribe(ActiveMapViewChanged, false);
            CurrentSessionChangedEvent.Subscribe(CurrentSessionChanged, false);
            DefaultSessionChangedEvent.Subscribe(DefaultSessionChanged, false);
            ReviewerRulesChangedEvent.Subscribe(ReviewerRulesChanged, false);
        }

        /// <summary>
        /// This is async void, so OnUpdate does not wait for it, and nothing in this method catches
        /// an exception that escapes RefreshAsync.
        /// </summary>
        private async void Initialize()
        {
            Map activeReviewMap = ReviewerRulesUtilities.GetCurrentActiveMap();
            await RefreshAsync(activeReviewMap);
        }

        ~RunRulesOptionsSplitViewModel()
        {
            // Not count on this being called, not thread safe
            _runRulesOptions = null;
            if (!_disposed)
            {
                Dispose();
            }
        }

        public void Dispose()
        {
            // The flag is set before unsubscribing, so the finalizer will not call Dispose again
            // even if an unsubscribe throws.
            _disposed = true;
            LayersAddedEvent.Unsubscribe(MapLayersChanged);
            LayersRemovedEvent.Unsubscribe(MapLayersChanged);
            StandaloneTablesAddedEvent.Unsubscribe(StandaloneTablesChanged);
            StandaloneTablesRemovedEvent.Unsubscribe(StandaloneTablesChanged);
            ActiveMapViewChangedEvent.Unsubscribe(ActiveMapViewChanged);
            CurrentSessionChangedEvent.Unsubscribe(CurrentSessionChanged);
            DefaultSessionChangedEvent.Unsubscribe(DefaultSessionChanged);
            ReviewerRulesChangedEvent.Unsubscribe(ReviewerRulesChanged);
        }


       /// <summary>
       /// Refreshes only when the incoming view carries a map. RunRulesChangedFeaturesEnabled is
       /// re-notified in either case.
       /// </summary>
       private async void ActiveMapViewChanged(ActiveMapViewChangedEventArgs obj)
        {
            try
            {
                if (obj.IncomingView != null && obj.IncomingView.Map != null)
                {
                    await RefreshAsync(obj.IncomingView.Map);
                }
                // The setter ignores the assigned value; the assignment only raises
                // PropertyChanged, so bindings read the getter again.
                RunRulesChangedFeaturesEnabled = ReviewerUtils.MapHasEGDBDatasource();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> DataReviewer : ActiveMapViewChanged method failed. Error : " + ex.Message);
            }
        }

        /// <summary>
        /// The event args are unused; the refresh always targets the current active map.
        /// </summary>
        private async void CurrentSessionChanged(CurrentSessionChangedEventArgs obj)
        {
            try
            {
                Map activeReviewMap = ReviewerRulesUtilities.GetCurrentActiveMap();
                await RefreshAsync(activeReviewMap);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> DataReviewer : CurrentSessionChangedEvent method failed. Error : " + ex.Message);
            }
        }

        private async void DefaultSessionChanged(DefaultSessionChangedEventArgs obj)
        {
            try
            {
                Map activeReviewMap = ReviewerRulesUtilities.GetCurrentActiveMap();
                await RefreshAsync(activeReviewMap);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> DataReviewer : DefaultSessionChangedEvent method failed. Error : " + ex.Message);
            }
        }

        /// <summary>
        /// Refreshes against the map of the first layer in the event, or against the current active
        /// map when the event lists no layers.
        /// </summary>
        private async void MapLayersChanged(LayerEventsArgs obj)
        {
            try
            {
                if (obj.Layers != null && obj.Layers.Count() > 0)
                {
                    // If the first layer is null, ?. yields null, and both refresh steps then fall
                    // back to the active map on their own.
                    await RefreshAsync(obj.Layers.FirstOrDefault()?.Map);
                }
                else
                {
                    Map activeReviewMap = ReviewerRulesUtilities.GetCurrentActiveMap();
                    await RefreshAsync(activeReviewMap);
                }
                RunRulesChangedFeaturesEnabled = ReviewerUtils.MapHasEGDBDatasource();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> DataReviewer : MapLayersChanged method failed. Error : " + ex.Message);
            }
        }

        /// <summary>
        /// Same flow as MapLayersChanged, using the map of the first standalone table.
        /// </summary>
        private async void StandaloneTablesChanged(StandaloneTableEventArgs obj)
        {
            try
            {
                if (obj.Tables != null && obj.Tables.Count() > 0)
                {
                    await RefreshAsync(obj.Tables.FirstOrDefault()?.Map);
                }
                else
                {
                    Map activeReviewMap = ReviewerRulesUtilities.GetCurrentActiveMap();
                    await RefreshAsync(activeReviewMap);
                }
                RunRulesChangedFeaturesEnabled = ReviewerUtils.MapHasEGDBDatasource();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> DataReviewer : StandaloneTablesChanged method failed. Error : " + ex.Message);
            }
        }

        private async void ReviewerRulesChanged(ReviewerRulesChangedEventArgs obj)
        {
            try
            {
                // A rules change whose RevieweRules is null leaves the state and tooltip as they
                // were.
                if (obj.RevieweRules != null)
                {
                    Map activeReviewMap = ReviewerRulesUtilities.GetCurrentActiveMap();
                    await RefreshAsync(activeReviewMap);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> DataReviewer : ReviewerRulesChanged method failed. Error : " + ex.Message);
            }
        }

        protected override void OnUpdate()
        {
            //Once view is loaded, perform the initialize method  
            //This is done only once after the view is loaded fully and tied in the container correctly. 
            if (!initialized)
            {
                initialized = true;
                Initialize();
            }
        }

        /// <summary>
        /// The run state is activated or deactivated first, then the tooltip text returned by that
        /// step is published, and then rule-type availability is updated. A null map is accepted,
        /// because both steps substitute the current active map.
        /// </summary>
        public async Task RefreshAsync(Map activeMap)
        {
            string screenTipText = await SetMapRunRulesState(activeMap);
            SetProperty(ref _screenTipDisabledText, screenTipText, () => ScreenTipDisabledText);
            await SetRuleTypesState(activeMap);
        }

        #region Screen labels

        public string ScreenLabel
        {
            get
            {
                return ArcGIS.Desktop.Internal.DataReviewer.LocalResources.ReviewerRulesRes.RunRulesOptionsTitle;
            }
        }

        public string ScreenTipHeader
        {
            get
            {
                return ArcGIS.Desktop.Internal.DataReviewer.LocalResources.ReviewerRulesRes.RunRulesCommandToolTipHeader;
            }
        }

        public string ScreenTipDescription
        {
            get
            {
                return ArcGIS.Desktop.Internal.DataReviewer.LocalResources.ReviewerRulesRes.RunRulesCommandToolTipDescription;
            }
        }

        public string ScreenTipDisabledText
        {
            get
            {
                return _screenTipDisabledText;
            }
            set
            {
                SetProperty(ref _screenTipDisabledText, value, () => ScreenTipDisabledText);
            }
        }

        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value is unchanged,
        /// and SetRuleTypesState assigns it on each refresh that finds rule types.
        /// </summary>
        public bool IsAttributeValidationEnabled
        {
            get { return _isAttributeValidationEnabled; }
            set
            {
                _isAttributeValidationEnabled = value;
                NotifyPropertyChanged(() => IsAttributeValidationEnabled);
            }
        }

        
        public bool IsSpatialValidationEnabled
        {
            get { return _isSpatialValidationEnabled; }
            set
            {
                _isSpatialValidationEnabled = value;
                NotifyPropertyChanged(() => IsSpatialValidationEnabled);
            }
        }

        //Targets Changed features capability
        //Enabled only when the current active map has egdb features
        public bool RunRulesChangedFeaturesEnabled
        {
            get
            {
                // Recomputed on every read with no backing field, so bindings see a new value only
                // after a handler assigns the setter to raise the notification.
                return ReviewerUtils.MapHasEGDBDatasource();
            }
            set
            {
                NotifyPropertyChanged(() => RunRulesChangedFeaturesEnabled);
            }
        }


        #endregion Screen labels

        #region RunRulesOptions groupbox properties

        /// <summary>
        /// Reads true only when the whole mode equals one of the listed values, so it tests the
        /// complete flag combination rather than a single bit; any other combination reads false.
        /// </summary>
        public bool RunRulesSelectionSetMode
        {
            get
            {
                switch ((int)_runRulesOptions.RunRuleMode)
                {
                    case 2:
                    case 10:
                    case 18:
                    case 26:
                        {
                            return true;
                        }
                    default:
                        return false;
                }
            }
            set
            {
                if(value)
                {
                    // Turning selection-set mode on clears CurrentExtent first, so these setters
                    // never leave both flags set together; both branches end with SelectionSet
                    // added.
                    if ((_runRulesOptions.RunRuleMode & ServiceContracts.runRulesMode.CurrentExtent) != 0)
                    {
                        _runRulesOptions.RunRuleMode &= ~ServiceContracts.runRulesMode.CurrentExtent;
                        _runRulesOptions.RunRuleMode |= ServiceContracts.runRulesMode.SelectionSet;
                    }
                    else
                    {
                        _runRulesOptions.RunRuleMode |= ServiceContracts.runRulesMode.SelectionSet;
                    }
                }
                else
                {
                    // Turning it off clears only SelectionSet; the other mode flags stay as they
                    // are.
                    _runRulesOptions.RunRuleMode &= ~ServiceContracts.runRulesMode.SelectionSet;
                }
                NotifyPropertyChanged(() => RunRulesSelectionSetMode);
            }
        }

        /// <summary>
        /// Mirror of RunRulesSelectionSetMode with the roles of CurrentExtent and SelectionSet
        /// swapped.
        /// </summary>
        public bool RunRulesCurrentExtentMode
        {
            get
            {
                switch ((int)_runRulesOptions.RunRuleMode)
                {
                    case 4:
                    case 12:
                    case 20:
                    case 28:
                        {
                            return true;
                        }
                    default:
                        return false;
                }
            }
            set
            {
                if (value)
                {
                    if ((_runRulesOptions.RunRuleMode & ServiceContracts.runRulesMode.SelectionSet) != 0)
                    {
                        _runRulesOptions.RunRuleMode &= ~ServiceContracts.runRulesMode.SelectionSet;
                        _runRulesOptions.RunRuleMode |= ServiceContracts.runRulesMode.CurrentExtent;
                    }
                    else
                    {
                        _runRulesOptions.RunRuleMode |= ServiceContracts.runRulesMode.CurrentExtent;
                    }
                }
                else
                {
                    _runRulesOptions.RunRuleMode &= ~ServiceContracts.runRulesMode.CurrentExtent;
                }
                NotifyPropertyChanged(() => RunRulesCurrentExtentMode);
            }
        }

        /// <summary>
        /// Independent flag: setting or clearing ChangedFeatures leaves the selection-set and
        /// extent flags alone. The getter again matches whole mode values only.
        /// </summary>
        public bool RunRulesChangedFeatures
        {
            get
            {
                switch ((int)_runRulesOptions.RunRuleMode)
                {
                    case 10:
                    case 12:
                    case 26:
                    case 28:
                        {
                            return true;
                        }
                    default:
                        return false;
                }
            }
            set
            {
                if (value)
                {
                    _runRulesOptions.RunRuleMode |= ServiceContracts.runRulesMode.ChangedFeatures;
                }
                else
                {
                    _runRulesOptions.RunRuleMode &= ~ServiceContracts.runRulesMode.ChangedFeatures;
                }
                NotifyPropertyChanged(() => RunRulesChangedFeatures);
            }
        }

        /// <summary>
        /// Like RunRulesChangedFeatures, but for VisibleLayers, which RunRulesAsync also uses to
        /// decide whether layers are gathered.
        /// </summary>
        public bool RunRulesVisibleLayers
        {
            get
            {
                switch ((int)_runRulesOptions.RunRuleMode)
                {
                    case 18:
                    case 20:
                    case 26:
                    case 28:
                        {
                            return true;
                        }
                    default:
                        return false;
                }
            }
            set
            {
                if (value)
                {
                    _runRulesOptions.RunRuleMode |= ServiceContracts.runRulesMode.VisibleLayers;
                }
                else
                {
                    _runRulesOptions.RunRuleMode &= ~ServiceContracts.runRulesMode.VisibleLayers;
                }
                NotifyPropertyChanged(() => RunRulesVisibleLayers);
            }
        }

        #endregion RunRulesOptions groupbox properties

        #region RuleTypeToRun goupbox properties

        /// <summary>
        /// The getter matches the whole RuleTypesToRun value against the listed numbers, while the
        /// setter toggles only the Attribute flag.
        /// </summary>
        public bool RunRulesAttribute
        {
            get
            {
                switch ((int)_runRulesOptions.RuleTypesToRun)
                {
                    case 1:
                    case 3:
                        {
                            return true;
                        }
                    default:
                        return false;
                }
            }
            set
            {
                if (value)
                {
                    _runRulesOptions.RuleTypesToRun |= ServiceContracts.runRuleTypes.Attribute;
                }
                else
                {
                    _runRulesOptions.RuleTypesToRun &= ~ServiceContracts.runRuleTypes.Attribute;
                }
                NotifyPropertyChanged(() => RunRulesAttribute);
            }
        }

        /// <summary>
        /// Same pattern as RunRulesAttribute, for the Spatial flag.
        /// </summary>
        public bool RunRulesSpatial
        {
            get
            {
                switch ((int)_runRulesOptions.RuleTypesToRun)
                {
                    case 2:
                    case 3:
                        {
                            return true;
                        }
                    default:
                        return false;
                }
            }
            set
            {
                if (value)
                {
                    _runRulesOptions.RuleTypesToRun |= ServiceContracts.runRuleTypes.Spatial;
                }
                else
                {
                    _runRulesOptions.RuleTypesToRun &= ~ServiceContracts.runRuleTypes.Spatial;
                }
                NotifyPropertyChanged(() => RunRulesSpatial);
            }
        }

        #endregion RuleTypeToRun goupbox properties

        /// <summary>
        /// Returns the stored working options object itself, so a caller who changes it also
        /// changes what the properties read and what gets saved.
        /// </summary>
        public RunRulesOptions RunRuleOption
        {
            get
            {
                return _runRulesOptions;
            }
        }

        /// <summary>
        /// Builds the options for one run and passes them to DataReviewerModule.RunRulesAsync. The
        /// choice between selection set and current extent comes from whether any map member has a
        /// selection, not from the stored flags.
        /// </summary>
        internal async Task RunRulesAsync()
        {
            // Every mode change below is assigned to options, a new object built from
            // _runRulesOptions, and never to _runRulesOptions itself.
            RunRulesOptions options = new RunRulesOptions(_runRulesOptions);
            bool includeLayers = false;
            if((options.RunRuleMode & ServiceContracts.runRulesMode.VisibleLayers) !=0)
            {
                includeLayers = true;
            }

            Map activeMap = ReviewerRulesUtilities.GetCurrentActiveMap();
            // Layers are included in the gathered map members only when VisibleLayers is set.
            List<MapMember> mapMembers = MapUtilities.GetMapMembers(activeMap, includeLayers);
            bool hasSelection = MapUtilities.MapMembersHaveSelection(mapMembers);

            if (hasSelection)
            {
                // With a selection, CurrentExtent is dropped. For example, VisibleLayers plus
                // CurrentExtent becomes VisibleLayers plus SelectionSet, while a mode with neither
                // VisibleLayers nor ChangedFeatures is replaced outright by SelectionSet alone.
                options.RunRuleMode &= ~ServiceContracts.runRulesMode.CurrentExtent;
                if ((options.RunRuleMode & ServiceContracts.runRulesMode.VisibleLayers) != 0 ||
                    (options.RunRuleMode & ServiceContracts.runRulesMode.ChangedFeatures) != 0)
                {
                    options.RunRuleMode |= ServiceContracts.runRulesMode.SelectionSet;
                }
                else
                {
                     options.RunRuleMode = ServiceContracts.runRulesMode.SelectionSet;
                }
            }
            else
            {
                // Without a selection the reverse holds: SelectionSet is dropped and CurrentExtent
                // is added, or the mode becomes CurrentExtent alone when neither VisibleLayers nor
                // ChangedFeatures is set.
                options.RunRuleMode &= ~ServiceContracts.runRulesMode.SelectionSet;
                if ((options.RunRuleMode & ServiceContracts.runRulesMode.VisibleLayers) != 0 ||
                    (options.RunRuleMode & ServiceContracts.runRulesMode.ChangedFeatures) != 0)
                {
                    options.RunRuleMode |= ServiceContracts.runRulesMode.CurrentExtent;
                }
                else
                {
                    options.RunRuleMode = ServiceContracts.runRulesMode.CurrentExtent;
                }
            }
            // RuleTypesToRun is passed on unchanged.
            await ArcGIS.Desktop.DataReviewer.DataReviewerModule.CurrentModule.RunRulesAsync(options);
        }

        /// <summary>
        /// Writes both flag sets to user settings as ints and saves them;
        /// GetRunRulesOptionPreferences casts them back, and those casts do not check the int
        /// against the enum.
        /// </summary>
        public void UpdateRunRulesOptionPreferences()
        {
            ArcGIS.Desktop.DataReviewer.Properties.Settings.Default.RunRulesMode = (int)_runRulesOptions.RunRuleMode;
            ArcGIS.Desktop.DataReviewer.Properties.Settings.Default.RunRulesType = (int)_runRulesOptions.RuleTypesToRun;
            ArcGIS.Desktop.DataReviewer.Properties.Settings.Default.Save();
        }

        private RunRulesOptions GetRunRulesOptionPreferences()
        {
            RunRulesOptions runRulesOptions = new RunRulesOptions();
            
            // When no user value has been saved, the settings' declared default is used.
            runRulesOptions.RunRuleMode = (ServiceContracts.runRulesMode)ArcGIS.Desktop.DataReviewer.Properties.Settings.Default.RunRulesMode;
            
            runRulesOptions.RuleTypesToRun = (ServiceContracts.runRuleTypes)ArcGIS.Desktop.DataReviewer.Properties.Settings.Default.RunRulesType;
            return runRulesOptions;
        }

        /// <summary>
        /// Returns the tooltip text for the disabled state: empty when rules can run, otherwise one
        /// reason. Running requires rules on the map's layers, a default or active session, and a
        /// map of type BasicMap or Map.
        /// </summary>
        private async Task<string> SetMapRunRulesState(Map rulesMap)
        {
            string disabledText = string.Empty;
            try
            {
                if (rulesMap == null)
                {
                    rulesMap = ReviewerRulesUtilities.GetCurrentActiveMap();
                }

                if (rulesMap != null)
                {
                    bool mapHasRules = await ArcGIS.Desktop.DataReviewer.DataReviewerModule.CurrentModule.MapLayersHasRules(rulesMap);
                    bool reviewerSessionExist = ReviewerUtils.ProjectHasDefaultSession();
                    // The active session is checked only when no default session exists; either
                    // one is enough.
                    if (!reviewerSessionExist)
                    {
                        reviewerSessionExist = ReviewerUtils.ProjectHasActiveSession();
                    }
                    bool mapIsSupportedMapType = (rulesMap.MapType == ArcGIS.Core.CIM.MapType.BasicMap ||
                        rulesMap.MapType == ArcGIS.Core.CIM.MapType.Map);
                    if (reviewerSessionExist && mapHasRules && mapIsSupportedMapType)
                    {
                        FrameworkApplication.State.Activate("esri_datareviewer_RunRulesState");
                    }
                    else
                    {
                        FrameworkApplication.State.Deactivate("esri_datareviewer_RunRulesState");
                        // Only one reason is reported, in this order: missing rules, then missing
                        // session, then unsupported map type. For example, a map that has rules
                        // but no session and an unsupported map type gets only the session text.
                        if (!mapHasRules)
                        {
                            disabledText = ArcGIS.Desktop.Internal.DataReviewer.LocalResources.ReviewerRulesRes.NoMapOrRulesForActiveMap;
                        }
                        else if (!reviewerSessionExist)
                        {
                            disabledText = ArcGIS.Desktop.Internal.DataReviewer.LocalResources.ReviewerRulesRes.NoActiveOrDefaultSession;
                        }
                        else if (!mapIsSupportedMapType)
                        {
                            disabledText = ArcGIS.Desktop.Internal.DataReviewer.LocalResources.ReviewerRulesRes.NoActive2DMap;
                        }
                    }
                }
                else
                {
                    // With no map at all, the missing map or rules text is reused.
                    FrameworkApplication.State.Deactivate("esri_datareviewer_RunRulesState");
                    disabledText = ArcGIS.Desktop.Internal.DataReviewer.LocalResources.ReviewerRulesRes.NoMapOrRulesForActiveMap;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--------> DataReviewer : SetMapRunRulesState method failed. Error : " + ex.Message);
                FrameworkApplication.State.Deactivate("esri_datareviewer_RunRulesState");
                disabledText = ArcGIS.Desktop.Internal.DataReviewer.LocalResources.ReviewerRulesRes.NoMapOrRulesForActiveMap;
            }
            // Any failure turns the state off and reports the map or rules text.
            return disabledText;
        }

        /// <summary>
        /// Enables each validation option according to whether the map's unique rule categories
        /// include Attribute or Spatial. A null or empty list leaves both flags as they were, and
        /// errors are written to the console rather than to Trace.
        /// </summary>
        private async Task SetRuleTypesState(Map rulesMap)
        {
            try
            {
                if (rulesMap == null)
                {
                    rulesMap = ReviewerRulesUtilities.GetCurrentActiveMap();
                }

                if (rulesMap != null)
                {
                    List<ServiceContracts.runRuleTypes> rulesTypes = await ArcGIS.Desktop.DataReviewer.DataReviewerModule.CurrentModule.GetUniqueRuleTypeCategory(rulesMap);
                    if (rulesTypes != null && rulesTypes.Count > 0)
                    {
                        if (rulesTypes.Contains(ServiceContracts.runRuleTypes.Attribute))
                        {
                            IsAttributeValidationEnabled = true;
                        }
                        else
                        {
                            IsAttributeValidationEnabled = false;
                        }
                        if (rulesTypes.Contains(ServiceContracts.runRuleTypes.Spatial))
                        {
                            IsSpatialValidationEnabled = true;
                        }
                        else
                        {
                            IsSpatialValidationEnabled=false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }
    }
    #endregion Backing RunRulesOptionsSplitViewModel Class
}
