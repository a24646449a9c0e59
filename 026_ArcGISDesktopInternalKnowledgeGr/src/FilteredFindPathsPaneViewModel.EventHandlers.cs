/*
 * Reacts to edits in the filtered find paths pane and runs the search itself. Property changes on
 * time events turn the graph types picked in search mode into new time events, and changes on
 * property filters refresh their value lists and map the typed or picked value onto one of the
 * allowed values. Most edits end by rechecking the whole configuration. That check counts the
 * source and target entities on the query thread, validates lengths, costs, time windows and
 * waypoints, and sets the pane's error and warning messages and both run flags. The two find paths
 * methods build the same configuration, run it on an open or a new link chart, and report partial
 * or cost-adjusted results as notifications.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Knowledge;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths;
using ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths.Preview;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using KnowledgeGraphModule = ArcGIS.Desktop.Internal.KnowledgeGraph.KnowledgeGraphModule;
using MimeTypes;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using ItemType = ArcGIS.Core.CIM.KGPathFilterItemType;
using KnowledgeGraph = ArcGIS.Core.Data.Knowledge.KnowledgeGraph;
using Utilities = ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal partial class FilteredFindPathsPaneViewModel : ArcGIS.Desktop.Framework.Contracts.DockPane, IKnowledgeGraphQueryCallback
    {
        #region Event Handlers

        /// <summary>
        /// Handles the when anything in the TimeEvent changes.
        /// </summary>
        private void TimeEvent_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The handler is shared by every time event in the configuration, including those it
            // creates below, so the sender decides which event is meant; senders of any other type
            // are ignored.
            TimeEventInfoModel teim = sender as TimeEventInfoModel;
            if (teim != null)
            {
                // take over types that are being edited in search mode
                if (e.PropertyName == nameof(teim.IsTypeEditing))
                {
                    // A change to IsTypeEditing either opens type picking or closes it; closing it
                    // is what turns the picked graph types into time events.
                    if (teim.IsTypeEditing)
                    {
                        // some types are in editing mode
                        if (!teim.IsInSearchMode)
                        {
                            // Only a time event in search mode may pick types, so an attempt to
                            // start type editing on an existing event is undone at once.
                            teim.IsTypeEditing = false;
                        }
                        else
                        {
                            // set the editing flag to true
                            this.IsTimeEventEditing = true;
                        }
                    }
                    else
                    {
                        // get selected types from graph to create time events from them
                        List<TypeFilterInfoModel> selectedTypesInGraph;
                        // The type filter tree is shared with other code under this lock, so the
                        // picked entries are copied to a list and the lock is released before the
                        // configuration is changed.
                        lock (_typeFilterLock)
                        {
                            // Only the children of the top-level filters are read, so a top-level
                            // entry counts for nothing even when it is selected itself.
                            selectedTypesInGraph = _timeEventsTypeFilters.SelectMany(tf => tf.Children).Where(tf => tf.IsSelected).ToList();
                        }
                        // only plan ahead if a selection has been made in the graph
                        if (selectedTypesInGraph.Count > 0)
                        {
                            #region insert selected types

                            // Each picked type becomes its own time event outside search mode,
                            // limited to the property names that type has.
                            foreach (TypeFilterInfoModel selectedType in selectedTypesInGraph)
                            {
                                List<string> allowedPropertyNames = selectedType.PropertyNames.ToList();
                                TimeEventInfoModel newTimeEvent = new TimeEventInfoModel()
                                {
                                    Type = selectedType.Name,
                                    ItemType = selectedType.ItemType,
                                    IsInSearchMode = false,
                                    ValidProperties = allowedPropertyNames
                                };
                                // A type is added at most once: if an event outside search mode
                                // already has this type name, the new model is dropped and never
                                // subscribed. Picking the same type again therefore changes
                                // nothing.
                                if (!_currentConfiguration.GetTimeEventExists(te => te.Type == selectedType.Name && !te.IsInSearchMode))
                                {
                                    // don't add time events if they already exist
                                    _currentConfiguration.InsertTimeEvent(teim, newTimeEvent);
                                    // register additional event handlers
                                    newTimeEvent.PropertyChanged += TimeEvent_PropertyChanged;
                                }
                            }

                            #endregion insert selected types

                            #region deselect all types

                            // The search term and the selections are reset under the same lock so
                            // the next type pick starts from an empty filter.
                            lock (_typeFilterLock)
                            {
                                TimeEventsTypesSearchTerm = string.Empty;
                                // This clears IsSelected on the top-level filters of the list.
                                _timeEventsTypeFilters.ForEach(tf => tf.IsSelected = false);
                            }

                            #endregion deselect all types
                        }
                        // reset the flag
                        this.IsTimeEventEditing = false;
                    }
                }
                // Statistics are refreshed for any property change of a time event, not only for
                // type editing.
                UpdateStatistics();
            }
        }

        /// <summary>
        /// Handles the when anything in the PropertyFilter changes.
        /// </summary>
        private async void PropertyFilter_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Set only where value editing ends, where single values are also mapped to double for
            // every comparison.
            esriFieldType currentPropertyFilterDataType;
            #region Try block

            // The handler is async void, so any exception, including one from the awaited value
            // refresh, is caught here and logged instead of escaping to the caller.
            try
            {
                PropertyFilterInfoModel pfim = sender as PropertyFilterInfoModel;
                if (pfim != null)
                {
                    #region update the configuration flag changes

                    // A filter counts as changed when editing of its property, value or filter
                    // ends, or when its error flag flips; starting an edit does none of this.
                    if ((e.PropertyName == nameof(pfim.IsPropertyEditing) && !pfim.IsPropertyEditing) ||
                        (e.PropertyName == nameof(pfim.IsValueEditing) && !pfim.IsValueEditing) ||
                        (e.PropertyName == nameof(pfim.IsFilterEditing) && !pfim.IsFilterEditing) ||
                        (e.PropertyName == nameof(pfim.ShowError)))
                    {
                        // A change to the error flag alone updates the checks but does not mark
                        // the configuration as changed.
                        if (_currentConfiguration != null && e.PropertyName != nameof(pfim.ShowError))
                            _currentConfiguration.HasChanges = true;
                        // The check is started and not awaited, so the statistics below may update
                        // before the entity counts finish.
                        CheckCanExecuteFilteredFindPathCommand();
                        UpdateStatistics();
                    }

                    #endregion update the configuration flag changes

                    #region update the property value combobox

                    // activate the combobox with the property values
                    if (e.PropertyName == nameof(pfim.IsPropertyEditing) && !pfim.IsPropertyEditing)
                    {
                        // The defaults stay in use when the current item is neither an entity nor
                        // a path filter: type mode with an empty type name.
                        bool newIsInTypeMode = true;
                        string newType = string.Empty;

                        // Entity items always query their values as entities; path filters query
                        // as entities only when their item type is Entity, and otherwise as
                        // relationships.
                        if (_currentItem is FilteredFindPaths.EntityInfoModel)
                        {
                            newIsInTypeMode = true;
                            newType = (_currentItem as FilteredFindPaths.EntityInfoModel).Type;
                        }
                        else if (_currentItem is PathFilterInfoModel)
                        {
                            newIsInTypeMode = (_currentItem as PathFilterInfoModel).ItemType == ItemType.Entity;
                            newType = (_currentItem as PathFilterInfoModel).Type;
                        }
                        // Loads the values allowed for the chosen property of this type from the
                        // workspace, which fill the value dropdown.
                        await pfim.RefreshPropertyValuesAsync(_workspaceConnection, newType, newIsInTypeMode);

                        // Milliseconds are hidden only for time-only properties and shown for
                        // every other data type.
                        ShowMillisecondsForPropertyFilters = !(pfim.DataType == esriFieldType.esriFieldTypeTimeOnly);
                    }

                    // update selected value
                    if (e.PropertyName == nameof(pfim.IsValueEditing))
                    {
                        // Value editing has two phases. On start, the filter's value is copied
                        // into the pane's editable fields. On end, the edited or picked value is
                        // written back to the filter.
                        if (pfim.IsValueEditing)
                        {
                            #region valueEditing is true

                            // store the current property filter
                            this.CurrentPropertyFilter = pfim;

                            // set general value
                            _selectedPropertyValue = null;
                            // The previous dropdown pick is cleared, so at the end of editing a
                            // non-null selected value means the user picked from the list during
                            // this edit.
                            _newPropertyValue = pfim.Value;
                            this.NotifyPropertyChanged(nameof(this.NewPropertyValue));

                            // set date value
                            if (this.IsDateType)
                            {
                                // For date types the stored value is split over a date field and
                                // an optional offset field, and an empty value clears both.
                                if (pfim.Value == null)
                                {
                                    // left empty
                                    _currentDateValue = null;
                                    _currentOffsetValue = null;
                                }
                                else if (_currentPropertyFilter.DataType == esriFieldType.esriFieldTypeTimestampOffset)
                                {
                                    // cast to DateTimeOffset
                                    DateTimeOffset value = (DateTimeOffset)pfim.Value;

                                    // seperate DateTime and Offset
                                    _currentDateValue = value.DateTime;
                                    // A timestamp with offset keeps its local date and time and
                                    // its offset apart; an offset of plus two hours becomes a
                                    // two-hour Offset, and both are joined again when editing
                                    // ends.
                                    _currentOffsetValue = value.Offset;
                                }
                                else
                                {
                                    // take Date
                                    _currentDateValue = (DateTime)pfim.Value;
                                    // Every other date type has no offset, so the value is cast
                                    // straight to DateTime.
                                    _currentOffsetValue = null;
                                }

                                // update Helper
                                DateValueHelper.Date = _currentDateValue;
                                // The helper keeps the same date and offset, and is read back when
                                // editing ends if the typed value is not in the list.
                                DateValueHelper.Offset = _currentOffsetValue;

                                // activate controls
                                this.NotifyPropertyChanged(nameof(this.CurrentDateValue));
                                this.NotifyPropertyChanged(nameof(this.CurrentOffsetValue));

                                ShowMillisecondsForPropertyFilters = !(pfim.DataType == esriFieldType.esriFieldTypeTimeOnly);
                            }

                            #endregion valueEditing is true
                        }
                        else
                        {
                            #region valueEditing is false

                            // make correct combo box entry visible
                            currentPropertyFilterDataType = _currentPropertyFilter.DataType;
                            // Single and double values are both compared as doubles, so a value
                            // typed as a float still matches a double entry in the list.
                            if (currentPropertyFilterDataType == esriFieldType.esriFieldTypeSingle)
                            {
                                currentPropertyFilterDataType = esriFieldType.esriFieldTypeDouble;
                            }
                            // First case: a dropdown entry was picked during this edit, and it is
                            // compared with the typed text after both are converted to the
                            // filter's data type.
                            if (_selectedPropertyValue != null)
                            {
                                // this will deal with numonic values that have two different displayed values but are actually the same.
                                object newSpecificDataTypeValue = Utilities.ConvertValue(currentPropertyFilterDataType, _newPropertyValue, cloneIfStringType: false);
                                object selectedSpecificDataTypeValue = Utilities.ConvertValue(currentPropertyFilterDataType, _selectedPropertyValue, cloneIfStringType: false);
                                // Typed text and pick differ after conversion. For offset
                                // timestamps the pick wins; for every other type the typed text is
                                // looked up in the list.
                                if (!object.Equals(selectedSpecificDataTypeValue, newSpecificDataTypeValue))
                                {
                                    object valueInLegalPropertyValues = null;
                                    if (currentPropertyFilterDataType == esriFieldType.esriFieldTypeTimestampOffset)
                                    {
                                        // Each list entry is converted before comparing, so
                                        // entries whose displayed text differs but whose converted
                                        // values are equal still match.
                                        valueInLegalPropertyValues = pfim.AvailablePropertyValues.FirstOrDefault(pv => object.Equals(Utilities.ConvertValue(currentPropertyFilterDataType, pv, cloneIfStringType: false), selectedSpecificDataTypeValue));
                                    }
                                    else
                                    {
                                        valueInLegalPropertyValues = pfim.AvailablePropertyValues.FirstOrDefault(pv => object.Equals(Utilities.ConvertValue(currentPropertyFilterDataType, pv, cloneIfStringType: false), newSpecificDataTypeValue));
                                    }
                                    // When a list entry matches, that entry itself becomes the
                                    // value, so the filter holds the same object the dropdown
                                    // shows.
                                    if (valueInLegalPropertyValues != null)
                                    {
                                        pfim.Value = valueInLegalPropertyValues;
                                    }
                                    else if (IsDateType)
                                    {
                                        // For a date type with no matching entry, the entry at the
                                        // selected index is used if the index is within the list;
                                        // otherwise the value is left unchanged.
                                        if (_selectedPropertyIndex >= 0 && pfim.AvailablePropertyValues.Count > _selectedPropertyIndex)
                                        {
                                            object selectedValue = pfim.AvailablePropertyValues[_selectedPropertyIndex];
                                            // Each list entry is converted here, while the entry
                                            // it is compared with is taken unconverted from the
                                            // list.
                                            valueInLegalPropertyValues = pfim.AvailablePropertyValues.FirstOrDefault(pv => object.Equals(Utilities.ConvertValue(currentPropertyFilterDataType, pv, cloneIfStringType: false), selectedValue));
                                            if (valueInLegalPropertyValues != null)
                                            {
                                                pfim.Value = valueInLegalPropertyValues;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A non-date value that is not in the list is still
                                        // accepted, converted to the filter's type.
                                        pfim.Value = Utilities.ConvertValue(currentPropertyFilterDataType, _newPropertyValue, cloneIfStringType: false);
                                    }
                                }
                                else
                                {
                                    // select the dropdown listbox entry selected that has the specific type value as the new type value.
                                    object valueInLegalPropertyValues = pfim.AvailablePropertyValues.FirstOrDefault(pv => object.Equals(Utilities.ConvertValue(currentPropertyFilterDataType, pv, cloneIfStringType: false), selectedSpecificDataTypeValue));
                                    // Typed text and pick are equal after conversion, so the
                                    // matching list entry is taken; if none matches the value
                                    // stays as it was.
                                    if (valueInLegalPropertyValues != null)
                                    {
                                        pfim.Value = valueInLegalPropertyValues;
                                    }
                                }
                            }
                            else if (_newPropertyValue != null)
                            {
                                // handle empty string first, since sometimes empty strings are converted to nulls
                                if ((_newPropertyValue as string) is string newPropertyValueAsString && newPropertyValueAsString == string.Empty)
                                {
                                    // Second case: no pick, but text was typed. An empty string is
                                    // matched only against list entries that are empty strings,
                                    // because conversion may turn an empty string into null.
                                    object valueInLegalPropertyValues = pfim.AvailablePropertyValues.FirstOrDefault(pv => (pv as string) is string pvAsString && pvAsString == string.Empty);
                                    if (valueInLegalPropertyValues != null)
                                    {
                                        // If the list has no empty string, date types take null as
                                        // the value and other types keep their old value.
                                        pfim.Value = valueInLegalPropertyValues;
                                    }
                                    else if (IsDateType)
                                    {
                                        // null is allowed
                                        pfim.Value = null;
                                    }
                                }
                                else
                                {
                                    // Both the list entry and the typed text are converted before
                                    // comparing, so a typed "5" matches an integer entry 5.
                                    object valueInLegalPropertyValues = pfim.AvailablePropertyValues.FirstOrDefault(pv => object.Equals(Utilities.ConvertValue(currentPropertyFilterDataType, pv, cloneIfStringType: false), Utilities.ConvertValue(currentPropertyFilterDataType, _newPropertyValue, cloneIfStringType: false)));
                                    if (valueInLegalPropertyValues != null)
                                    {
                                        pfim.Value = valueInLegalPropertyValues;
                                    }
                                    else if (IsDateType)
                                    {
                                        // save date type value that will not be clipped during clean up
                                        if (_currentPropertyFilter.DataType == esriFieldType.esriFieldTypeDate || _currentPropertyFilter.DataType == esriFieldType.esriFieldTypeDateOnly || _currentPropertyFilter.DataType == esriFieldType.esriFieldTypeTimeOnly)
                                        {
                                            // Date, date-only and time-only filters take the date
                                            // kept in the helper, which can be null.
                                            pfim.Value = DateValueHelper.Date;
                                        }
                                        else if (DateValueHelper.Date.HasValue && DateValueHelper.Offset.HasValue)
                                        {
                                            // An offset timestamp is rebuilt only when both date
                                            // and offset are set; if either is missing, the old
                                            // value is kept.
                                            DateTimeOffset dto = new DateTimeOffset(DateValueHelper.Date.Value, DateValueHelper.Offset.Value);
                                            pfim.Value = dto;
                                        }
                                    }
                                    else
                                    {
                                        // Unlike the earlier branches, this conversion asks for a
                                        // clone when the type is a string.
                                        pfim.Value = Utilities.ConvertValue(currentPropertyFilterDataType, _newPropertyValue, cloneIfStringType: true);
                                    }
                                }
                            }
                            // The typed value is cleared, so the next edit starts empty and a
                            // later end of editing without new input leaves the value alone.
                            _newPropertyValue = null;

                            #endregion valueEditing is false
                        }

                    }
                    #endregion update the property value combobox

                    #region DataType is updated

                    // handle custom types like geometry
                    if (e.PropertyName == nameof(pfim.DataType) && !pfim.IsPropertyEditing)
                    {
                        // When the data type changes while the property is not being edited, the
                        // allowed values are reloaded with the same type and mode rules as when
                        // property editing ends.
                        bool newIsInTypeMode = true;
                        string newType = string.Empty;

                        if (_currentItem is FilteredFindPaths.EntityInfoModel)
                        {
                            newIsInTypeMode = true;
                            newType = (_currentItem as FilteredFindPaths.EntityInfoModel).Type;
                        }
                        else if (_currentItem is PathFilterInfoModel)
                        {
                            newIsInTypeMode = (_currentItem as PathFilterInfoModel).ItemType == ItemType.Entity;
                            newType = (_currentItem as PathFilterInfoModel).Type;
                        }
                        // Awaited inside the try block, so a failure here is logged by the catch
                        // below.
                        await pfim.RefreshPropertyValuesAsync(_workspaceConnection, newType, newIsInTypeMode);
                    }

                    #endregion DataType is updated
                }
            }

            #endregion Try block

            #region Catch block

            catch (Exception ex)
            {
                // Errors from every branch are logged under one context label, and the handler
                // simply returns.
                LogError(ex, "PropertyFilter Editing");
            }

            #endregion Catch block
        }

        #endregion Event Listeners

        #region Find Paths Functionality

        /// <summary>
        /// Runs the current configuration on an existing link chart and passes on the module's
        /// result tuple unchanged after reporting errors and notices.
        /// </summary>
        private async Task<
            (KnowledgeGraphModule.FindPathsStats statistics, 
            string errorMessage, 
            ArcGIS.Core.Internal.Data.Knowledge.Analytics.AllPaths? pathsOverride)>
            PerformFilteredFindPathAsync(
                LinkChart linkChart,
                bool canUseOriginsAsTreeRoots,
                bool previewOnly,
                PreviewInfo preview = null
            )
        {
            // The configuration is turned into its CIM form, with the fixed table name "noname".
            var cimFFP = _currentConfiguration.GetCIMFilteredFindPathsConfiguration(kGTable: "noname");

            // The path limit is read before the await, so the warning check compares the result
            // with the limit that was actually sent, even if the pane changes during the run.
            uint maxCountPaths = _currentConfiguration.MaxCountPaths;

            var res = await KnowledgeGraphModule.FilteredFindPathAsync(linkChart, cimFFP, canUseOriginsAsTreeRoots: canUseOriginsAsTreeRoots, previewOnly: previewOnly, preview);

            // Reporting happens here, so each caller gets both the notices and the raw result.
            HandleFFPResults(maxCountPaths, res);

            return res;
        }

        /// <summary>
        /// Same flow as the method above, but the module builds a new link chart from the service
        /// address and takes its styling from the given map path.
        /// </summary>
        internal async Task<
            (KnowledgeGraphModule.FindPathsStats statistics, 
            string errorMessage, 
            ArcGIS.Core.Internal.Data.Knowledge.Analytics.AllPaths? pathsOverride)>
            PerformFilteredFindPathAsyncToNewLinkChart(
                string serviceURI,
                string linkChartMapPathForStyle,
                bool canUseOriginsAsTreeRoots,
                bool previewOnly,
                PreviewInfo preview = null
            )
        {
            var cimFFP = _currentConfiguration.GetCIMFilteredFindPathsConfiguration(kGTable: "noname");

            uint maxCountPaths = _currentConfiguration.MaxCountPaths;

            // Passes the preview flags and the optional preview object through to the module
            // unchanged.
            var res = await KnowledgeGraphModule.FilteredFindPathToNewLinkChartAsync(serviceURI, linkChartMapPathForStyle, cimFFP, canUseOriginsAsTreeRoots: canUseOriginsAsTreeRoots, previewOnly: previewOnly, preview);

            HandleFFPResults(maxCountPaths, res);

            return res;
        }

        /// <summary>
        /// Static, so it reads only the limit and the result it is given. An error message is
        /// logged; statistics, when present, can raise two separate notices, and both may appear
        /// for one run.
        /// </summary>
        private static void HandleFFPResults(uint maxCountPaths, (KnowledgeGraphModule.FindPathsStats statistics, string errorMessage, ArcGIS.Core.Internal.Data.Knowledge.Analytics.AllPaths? pathsOverride) res)
        {
            // check for errors
            if (!string.IsNullOrEmpty(res.errorMessage))
            {
                // Logged only; the statistics are still checked below, so a run with both an error
                // message and statistics can also show notices.
                LogError(res.errorMessage, "FFP");
            }

            // show warning if presets are modified by server
            if (res.statistics != null)
            {
                // A limit of zero skips this warning, and only an exact hit counts: with a limit
                // of 100, 100 paths warn that results are partial, while 99 paths do not.
                if (maxCountPaths != 0 && res.statistics.countPaths == maxCountPaths)
                {
                    ShowMaxCountPathsReached(res.statistics.countPaths);
                }
                // Any nonzero count of negative relationship costs the server turned into positive
                // costs leads to the second notice.
                if (res.statistics.countNegativeRelationshipsCostsConvertedToPositiveCosts > 0)
                {
                    ShowHasConvertedNegativeRelationshipCostsToPositiveCosts();
                }
            }
        }

        /// <summary>
        /// Shows a toast and adds a matching warning entry to the notification list; the path count
        /// is formatted into the message.
        /// </summary>
        private static void ShowMaxCountPathsReached(ulong countPaths)
        {
            // Title and message both embed the maximum path count caption; the message also shows
            // how many paths came back.
            var warning = new ArcGIS.Desktop.Framework.Notification
            {
                Title = string.Format(Resources.Ffp_PartialResultsTitle, Resources.Ffp_MaxCountPathsCaption),
                Message = string.Format(Resources.Ffp_PartialResultsWarningMessage, countPaths, Resources.Ffp_MaxCountPathsCaption),
                ImageSource = Application.Current.Resources["Success_Toast48"] as System.Windows.Media.ImageSource,
                Severity = ArcGIS.Desktop.Framework.Notification.SeverityLevel.Information,
                HelpText = null
            };
            // The toast is only shown; the lines below add a separate list entry with its own
            // title and the same message.
            ArcGIS.Desktop.Framework.FrameworkApplication.AddNotification(warning);
            // System
            string uid = System.Guid.NewGuid().ToString();
            // The entry is passed in as already read, with a new GUID as its id so each run adds a
            // new entry.
            bool isRead = true;
            string title = string.Format(Resources.Ffp_ReturnedPartialResults, Resources.Ffp_MaxCountPathsCaption);
            ImageSource imageSource = warning.ImageSource;
            NotificationType type = NotificationType.Warning;
            string content = string.Empty;
            // The entry takes the toast's message and image but a title of its own, and has no
            // click behavior.
            NotificationManager.AddNotification(new NotificationItem(uid, isRead, title, imageSource, type,
            null, additionalClickCallback: null,
            additionalClickArgs: null, message: warning.Message, includeMessageInNotification: false,
            notificationContent: content, imageSourceTime: default(DateTime), clickBehaviorText: "",
            clickCallback: null, messageClickCallbackParams: null));
        }

        /// <summary>
        /// Same two-step pattern as the partial results notice, using fixed resource texts that
        /// need no formatting.
        /// </summary>
        private static void ShowHasConvertedNegativeRelationshipCostsToPositiveCosts()
        {
            // The toast uses the short text as its title and the long text as its message.
            var warning = new ArcGIS.Desktop.Framework.Notification
            {
                Title = Resources.Ffp_ConvertedNegativeRelationshipCostsShort,
                Message = Resources.Ffp_ConvertedNegativeRelationshipCostsLong,
                ImageSource = Application.Current.Resources["Success_Toast48"] as System.Windows.Media.ImageSource,
                Severity = ArcGIS.Desktop.Framework.Notification.SeverityLevel.Information,
                HelpText = null
            };
            ArcGIS.Desktop.Framework.FrameworkApplication.AddNotification(warning);
            // System
            string uid = System.Guid.NewGuid().ToString();
            bool isRead = true;
            // The list entry's title comes from a third resource string, different from both toast
            // texts.
            string title = Resources.Ffp_FFPConvertedNegativeRelationshipCostsLong;
            ImageSource imageSource = warning.ImageSource;
            NotificationType type = NotificationType.Warning;
            string content = string.Empty;
            NotificationManager.AddNotification(new NotificationItem(uid, isRead, title, imageSource, type,
            null, additionalClickCallback: null,
            additionalClickArgs: null, message: warning.Message, includeMessageInNotification: false,
            notificationContent: content, imageSourceTime: default(DateTime), clickBehaviorText: "",
            clickCallback: null, messageClickCallbackParams: null));

        }

        #endregion Find Paths Functionality

        #region Command Helper

        /// <summary>
        /// Updates the KG service url in filterConfigCommand and activates/deactivates the command based on the given state of the configuration (i.e., anything in the configuration changed / does not).
        /// </summary>
        private async Task CheckCanExecuteFilteredFindPathCommand()
        {
            // Without a configuration, nothing is checked and the run flags and messages keep
            // their previous state.
            if (_currentConfiguration != null)
            {
                try
                {
                    // Declared outside the query lambda so the counts written on the query thread
                    // can be read here after it is awaited.
                    long sourceEntitiesCount = 0, targetEntitiesCount = 0;
                    HashSet<string> sourceTypes = null, targetTypes = null;

                    #region count the entities

                    var sourceEntities = _currentConfiguration.GetSourceEntities();
                    // Type-mode entities select every entity of a type, so their types are counted
                    // in the graph; instance-mode entities are counted one per model.
                    List<FilteredFindPaths.EntityInfoModel> typeModeSourceEntities = sourceEntities.Where(se => se.IsInTypeMode).ToList();
                    int instanceModeSourceEntitiesCount = sourceEntities.Count(se => se.IsInInstanceMode);
                    // The hash set removes duplicate type names, so two source entities of one
                    // type are counted once.
                    sourceTypes = new HashSet<string>(typeModeSourceEntities.Select(te => te.Type));

                    var targetEntities = _currentConfiguration.GetTargetEntities();
                    List<FilteredFindPaths.EntityInfoModel> typeModeTargetEntities = targetEntities.Where(se => se.IsInTypeMode).ToList();
                    int instanceModeTargetEntitiesCount = targetEntities.Count(se => se.IsInInstanceMode);
                    targetTypes = new HashSet<string>(typeModeTargetEntities.Select(te => te.Type));

                    // The row callback adds the count column of each result row to the query
                    // object; the completion callback removes the query from the helper and then
                    // signals the waiting code.
                    LocalQuery query = new LocalQuery(_queryHelper.DataConnection, (queryID, row, qh) =>
                    {
                        // Rows for a query id the helper no longer holds, or whose object has
                        // another type, are ignored.
                        QueryObjectEntityCount queryObj = qh.GetQueryRefObj(queryID) as QueryObjectEntityCount;
                        if (queryObj == null)
                            return;

                        // Each row is one type's labels and COUNT(*), so index 1 holds its count.
                        queryObj.totalCount += (long)row[1];
                    }, (queryID, wasCanceled, qh) =>
                    {
                        QueryObjectEntityCount queryObj = qh.GetQueryRefObj(queryID) as QueryObjectEntityCount;
                        // The query is removed before the type check, so it is removed even when
                        // no waiting object is found.
                        qh.PopQuery(queryID);
                        if (queryObj == null)
                            return;

                        // Starting the signal task is what lets the awaiting code below continue
                        // once all rows are summed.
                        queryObj.finishedTaskSignal.Start();
                    });

                    // Both counts run one after the other on the query thread, since the same
                    // query object variable is reused for the target count.
                    Task queryTask = QueuedTask.Run(async () =>
                    {
                        #region NumSourceEntities
                        // The true and false arguments mark the source and target count objects.
                        QueryObjectEntityCount queryObject = new QueryObjectEntityCount(true);

                        // Types no longer in the graph schema are removed before building the
                        // query. This changes sourceTypes in place.
                        lock (_typeFilterLock)
                            sourceTypes.RemoveWhere(v => !_validEntityTypeNames.Contains(v));
                        // The count is started here and finishes through the callbacks above; the
                        // await on the signal that follows waits for the completion callback.
                        query.QueryHelper.GetEntityCount(sourceTypes, queryObject);
                        await queryObject.finishedTaskSignal;
                        // The sum covers every row returned for the remaining source types.
                        sourceEntitiesCount = queryObject.totalCount;
                        #endregion NumSourceEntities

                        #region NumTargetEntities
                        queryObject = new QueryObjectEntityCount(false);

                        // Target types are checked against the same list of valid entity types
                        // under the same lock.
                        lock (_typeFilterLock)
                            targetTypes.RemoveWhere(v => !_validEntityTypeNames.Contains(v));
                        query.QueryHelper.GetEntityCount(targetTypes, queryObject);
                        await queryObject.finishedTaskSignal;
                        // A failure of either count lands in the catch below, which disables both
                        // run targets.
                        targetEntitiesCount = queryObject.totalCount;

                        #endregion NumTargetEntities
                    });

                    // wait on all queries to finish
                    await queryTask;

                    #endregion count the entities

                    // raise duplicates warning
                    _currentConfiguration.CheckEntityDuplicates();

                    // determine if there is an error
                    bool errorFound = false;
                    // Errors combine with OR, so any single failed rule below blocks the run.
                    errorFound |= sourceEntities.Any(ent => ent.ShowError || ent.HasPropertyFilterErrors);
                    errorFound |= targetEntities.Any(ent => ent.ShowError || ent.HasPropertyFilterErrors);
                    errorFound |= _currentConfiguration.GetPathFilters().Any(pf => pf.ShowError || pf.HasPropertyFilterErrors);
                    // A maximum path length of zero turns this rule off: a minimum of 5 and a
                    // maximum of 3 is an error, while a minimum of 5 and a maximum of 0 is not.
                    errorFound |= (_currentConfiguration.MinPathLength > _currentConfiguration.MaxPathLength && _currentConfiguration.MaxPathLength != 0);
                    // A negative maximum cost turns this rule off; otherwise a maximum of 2 with a
                    // minimum of 3 is an error.
                    errorFound |= (_currentConfiguration.MaxPathCost >= 0 && _currentConfiguration.MaxPathCost < _currentConfiguration.MinPathCost);
                    if (_currentConfiguration.IsTimeFilterEnabled)
                    {
                        // The time window is checked only when both ends are set, and equal ends
                        // count as an error.
                        if (_currentConfiguration.TimeWindowMinDate.HasValue && _currentConfiguration.TimeWindowMaxDate.HasValue)
                            errorFound |= (_currentConfiguration.TimeWindowMaxDate <= _currentConfiguration.TimeWindowMinDate);
                        // As with costs, a negative maximum event duration turns this rule off.
                        errorFound |= (_currentConfiguration.MaxEventDuration >= 0 && _currentConfiguration.MaxEventDuration < _currentConfiguration.MinEventDuration);
                    }
                    // Waypoint filters still in search mode are not counted.
                    int countMandatoryWaypoints = _currentConfiguration.GetPathFilters().Count(pf => pf.FilterType == FindPathsFilterType.MandatoryWaypoint && !pf.IsInSearchMode);
                    errorFound |= (countMandatoryWaypoints > c_maxCountMandatoryWaypoints);

                    // update tooltip and validity
                    if (errorFound)
                    {
                        // On error, the same message is shown in both places and neither run
                        // target may be used.
                        ConfigurationErrorMessage = Resources.Ffp_ConfigurationContainsErrorsMessage;
                        ShowConfigurationErrorMessage = true;

                        CommandExecutionWarningMessage = Resources.Ffp_ConfigurationContainsErrorsMessage;
                        ShowCommandExecutionWarningMessage = true;

                        _canFindPathsContainer = false;
                        _canFindPathsOnCurrentLinkChart = false;
                    }
                    else
                    {
                        // Instance-mode entities add one each to the counted entities of their
                        // types; two instances and no type matches give a total of 2.
                        long totalSourceEntitiesCount = sourceEntitiesCount + instanceModeSourceEntitiesCount;
                        long totalTargetEntitiesCountCurrent = targetEntitiesCount + instanceModeTargetEntitiesCount;

                        // Sources are always needed; targets are needed only when closed paths are
                        // not enforced. Two sources with no targets can run under Enforce but not
                        // under any other policy.
                        if (totalSourceEntitiesCount > 0 && ((totalTargetEntitiesCountCurrent > 0 && _currentConfiguration.ClosedPathPolicy != ClosedPathPolicy.Enforce) || _currentConfiguration.ClosedPathPolicy == ClosedPathPolicy.Enforce))
                        {
                            #region Query can be executed

                            ShowCommandExecutionWarningMessage = false;
                            ShowConfigurationErrorMessage = false;

                            _canFindPathsContainer = true;
                            // Running on the current link chart also needs a link chart to be
                            // open; the container target does not.
                            _canFindPathsOnCurrentLinkChart = _currentLinkChart != null;
                            // The run menu is prepared only when a run is possible.
                            PrepareRunMenu();

                            #endregion Query can be executed
                        }
                        else
                        {
                            #region  no source types selected

                            // Too few sources, or too few targets without Enforce, gives a warning
                            // but not a configuration error.
                            CommandExecutionWarningMessage = Resources.Ffp_TooFewEntitiesMessage;
                            ShowCommandExecutionWarningMessage = true;
                            ShowConfigurationErrorMessage = false;

                            _canFindPathsContainer = false;
                            _canFindPathsOnCurrentLinkChart = false;
                        }

                        #endregion  no source types selected
                    }
                    // show warning
                    bool hasSourceOrTargetPropertyFilters = typeModeSourceEntities.Count > 0 || typeModeTargetEntities.Count > 0 || instanceModeSourceEntitiesCount > 1 || instanceModeTargetEntitiesCount > 1;
                    // The warning flags are computed even after an error, so
                    // ShowConfigurationWarningMessage is updated on every successful check.
                    bool hasMoreThanOneMandatoryWaypoint = countMandatoryWaypoints > 1;
                    bool hasMoreThanMaxCountMandatoryWaypoints = countMandatoryWaypoints > c_maxCountMandatoryWaypoints;
                    bool hasPathFilterWithWarning = _currentConfiguration.GetPathFilters().Any(pf => pf.ShowWarning);
                    bool hasEmptyCostProperty = _currentPathMode == PathMode.LeastCost && string.IsNullOrEmpty(_currentConfiguration.RelationshipCostProperty);
                    // The warning shows for a least-cost search with a nonzero maximum length and
                    // any type-mode source or target or more than one instance; for a path filter
                    // warning; for two up to the maximum number of waypoints; or for a least-cost
                    // search with no cost property.
                    ShowConfigurationWarningMessage = (((_currentPathMode == PathMode.LeastCost && _currentConfiguration.MaxPathLength != 0) && hasSourceOrTargetPropertyFilters) || hasPathFilterWithWarning || (hasMoreThanOneMandatoryWaypoint && !hasMoreThanMaxCountMandatoryWaypoints)) || hasEmptyCostProperty;
                }
                catch (Exception ex)
                {
                    // Traced, and both run targets are disabled. The messages keep their previous state.
                    Trace.TraceError(ex.Message);
                    // Both run targets are disabled, while messages and warning flags keep their
                    // previous state.
                    _canFindPathsContainer = false;
                    _canFindPathsOnCurrentLinkChart = false;
                }
            }
        }

        #endregion Command Helper
    }
}
