/*
 * Models one origin or destination entity of a filtered find-paths configuration and keeps its
 * error and warning flags in step with bound views through property-change notifications.
 * Construction with row data starts a lookup of the display name that is not awaited.
 * ValidateInstance instead reloads the entity by type and id through a LocalQuery: its results
 * callback records the entity, display name and object id, and its completion callback sets
 * IsInstanceInvalid and releases the waiting caller. ValidateType, SetDuplicateState and
 * ValidateInstance each end in CheckError, which recomputes the error flag that the message
 * getters and SetWarningState read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using ArcGIS.Core.Data;

using ArcGIS.Desktop.Framework.Threading.Tasks;
using esriDataSourcesGDB;

using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

using System.Windows.Media;
using ItemType = ArcGIS.Core.CIM.KGPathFilterItemType;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths
{
    public class EntityInfoModel : ConfigurationComponentInfoModel
    {
        #region Object Members
        private ImageSource _displayIcon = Utilities.GetImage("Entity16");
        private bool _isSourceEntity = false;
        /// <summary>
        /// Set only through SetDuplicateState, and it counts as an error only while the model is in
        /// instance mode.
        /// </summary>
        private bool _isDuplicate = false;
        /// <summary>
        /// Cleared at the start of each ValidateInstance and filled by the results callback, so a
        /// null here after the query completes means no entity was found for the type and id.
        /// </summary>
        private IGraphEntityValue _underlyingEntity = null;
        private bool _showError = false;
        private bool _showWarning = false;
        private string _warningSummary;
        #endregion

        #region CTors
        public EntityInfoModel(CIMWorkspaceConnection workspaceConnection) : base(workspaceConnection)
        {
        }
        public EntityInfoModel(CIMWorkspaceConnection workspaceConnection, string type, IGraphEntityValue entity, List<string> propertyNames, List<object> propertyValues)
            : base(workspaceConnection, type)
        {
            // Not awaited, so the constructor returns before DisplayName is set, and IsInitialized
            // becomes true only after the lookup finishes.
            InitializeAsync(entity, propertyNames, propertyValues);
        }
        #endregion

        #region overrides

        #region Properties

        /// <summary>
        /// The setter discards its value, so the item type is fixed as Entity.
        /// </summary>
        public override ItemType ItemType { get { return ItemType.Entity; } set { } }

        /// <summary>
        /// The empty-string fallback keeps bindings from receiving null if the chosen resource
        /// string is missing.
        /// </summary>
        public override string Description { get { return (_isSourceEntity ? Resources.Ffp_OriginEntitiesCaption : Resources.Ffp_DestinationEntitiesCaption) ?? ""; } }

        public bool IsSourceEntity
        {
            get
            {
                return _isSourceEntity;
            }
            set
            {
                _isSourceEntity = value;

                NotifyPropertyChanged(nameof(IsSourceEntity));
            }
        }

        public override ImageSource DisplayIcon => _displayIcon;

        public override string AllInstancesCaption
        {
            get
            {
                return GetAllInstancesCaption(HasPropertyFilters);
            }
        }

        public override bool ShowError { get { return _showError; } }

        public override string ErrorSummary
        {
            get
            {
                return GetErrorMessage(true);
            }
        }

        public override string ErrorMessage
        {
            get
            {
                return GetErrorMessage(false);
            }
        }

        public override bool ShowWarning
        {
            get
            {
                return _showWarning;
            }
        }

        public override string WarningSummary
        {
            get
            {
                return _warningSummary;
            }
        }
        /// <summary>
        /// A warning is shown only while no error is shown. For example, state true with an error
        /// present leaves ShowWarning false. The error flag is read only here, so clearing the
        /// error later does not bring the warning back until this method is called again.
        /// </summary>
        public override void SetWarningState(bool state, string warningMessage)
        {
            _showWarning = state && !_showError;
            _warningSummary = warningMessage;

            NotifyPropertyChanged(nameof(WarningSummary));
            NotifyPropertyChanged(nameof(ShowWarning));
        }

        public void SetDuplicateState(bool isDuplicate)
        {
            _isDuplicate = isDuplicate;

            CheckError();
        }
        #endregion

        /// <summary>
        /// This is async void, so callers cannot await it, and the error state updates some time
        /// after it returns.
        /// </summary>
        public async void ValidateInstance()
        {
            var query = new LocalQuery(WorkspaceConnection, LocalQuery_InstanceValidateQueryResults, LocalQuery_InstanceValidateQueryCompletion, null, null);

            // An unstarted task that the query helper receives. A task built this way completes
            // only when something calls Start on it, which the completion callback does for the
            // Task it finds at index 4 of the query's reference list.
            var finishedTaskSignal = new Task(() => { return; });
            await QueuedTask.Run(delegate
            {
                // Cleared first so that a query returning no row leaves the entity null and marks
                // the instance invalid.
                _underlyingEntity = null;

                // Both property names are resolved before the query is issued because the results
                // callback uses them to pick the display name and object id out of the returned
                // row.
                DisplayPropertyName = DataModelHelper.GetEntityDisplayProperty(WorkspaceConnection, Type);
                ObjectIdPropertyName = DataModelHelper.GetObjectIdPropertyName(WorkspaceConnection);

                query.QueryHelper.GetEntityOrRelationshipById(Type, Id, true, finishedTaskSignal);
            });
            await Task.WhenAll(finishedTaskSignal);

            // Runs only after the signal task has been started, so IsInstanceInvalid already holds
            // this run's result.
            CheckError();
        }

        public void ValidateType(List<string> existingTypes)
        {
            // List<string>.Contains uses the default string equality, so the match is exact and
            // case-sensitive, and a null list throws.
            IsTypeInvalid = !existingTypes.Contains(Type);

            CheckError();
        }
        private async Task InitializeAsync(IGraphEntityValue entity, List<string> propertyNames, List<object> propertyValues)
        {
            string displayPropertyName = string.Empty;
            await QueuedTask.Run(delegate
            {
                displayPropertyName = DataModelHelper.GetEntityDisplayProperty(WorkspaceConnection, Type);
            });
            // When the display property is not among the supplied names, or its value is not a
            // string, DisplayName stays unset or becomes null.
            int dispNameIndex = propertyNames.IndexOf(displayPropertyName);
            if (dispNameIndex >= 0)
            {
                DisplayName = propertyValues[dispNameIndex] as string;
            }

            IsInitialized = true;
        }

        protected override void CheckError()
        {
            // Placeholder property filters are ignored here, and a duplicate counts only in
            // instance mode, so the same entity can be a duplicate in type mode without raising an
            // error.
            _showError = IsInstanceInvalid ||
                         IsTypeInvalid ||
                         (IsInTypeMode && PropertyFilters.Any(pf => !pf.IsPlaceholder && pf.ShowError)) ||
                         (IsInInstanceMode && _isDuplicate);

            // These names are passed as literals, so renaming any of these properties requires
            // changing these strings as well.
            NotifyPropertyChanged("ShowError");
            NotifyPropertyChanged("ErrorMessage");
            NotifyPropertyChanged("ErrorSummary");
            NotifyPropertyChanged("HasPropertyFilterErrors");
        }

        /// <summary>
        /// Picks one message by precedence: invalid instance, then invalid type, then
        /// property-filter errors in type mode when includeProperties is true, then duplicate in
        /// instance mode. ErrorMessage passes false, so it stays empty for property-filter errors
        /// that ErrorSummary reports.
        /// </summary>
        private string GetErrorMessage(bool includeProperties)
        {
            string message = string.Empty;

            if (IsInstanceInvalid)
            {
                message = Resources.Ffp_InstanceNotValidMessage;
            }
            else if (IsTypeInvalid)
            {
                message = Resources.Ffp_TypeNotValidMessage;
            }
            else
            {
                if (IsInTypeMode)
                {
                    if (includeProperties)
                    {
                        bool hasPropertyFilterError = PropertyFilters.Any(pf => pf.ShowError);

                        if (hasPropertyFilterError)
                        {
                            message = Resources.Ffp_PropertyFiltersContainsErrorsMessage;
                        }
                    }
                }
                else
                {
                    if (IsInInstanceMode)
                    {
                        if (_isDuplicate)
                        {
                            message = Resources.Ffp_OriginDestinationEntitiesDuplicateMessage;
                        }
                    }
                }
            }

            return message;
        }

        private string GetAllInstancesCaption(bool isFiltered)
        {
            string instancesCaption = isFiltered ? Resources.Ffp_FilteredEntitiesCaption : Resources.Ffp_AllEntitiesCaption;

            return instancesCaption;
        }

        /// <summary>
        /// Override ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Search mode is tested first, so it decides the caption even if another mode flag is
            // also set.
            if (IsInSearchMode)
            {
                return Resources.Ffp_SearchCaption + " " + Resources.Ffp_EntitiesCaption;
            }
            if (IsInTypeMode)
            {
                return Type + " " + Resources.Ffp_EntityCaption;
            }
            if (IsInInstanceMode)
            {
                return Resources.Ffp_EntityCaption + " " + DisplayName;
            }
            return base.ToString();
        }

        #endregion

        #region Queries
        #region Instance Validate Query

        private void LocalQuery_InstanceValidateQueryResults(int queryID, IGraphRow graphRow, QueryHelper qh)
        {
            try
            {
                // Rows from a query that has already been cancelled are dropped without touching
                // the entity or names.
                if (qh.IsQueryCancelled(queryID))
                {
                    return;
                }

                // The first element of the reference list identifies the kind of query, and only
                // rows from a lookup by id are used.
                var refObject = qh.GetQueryRefObj(queryID) as List<object>;
                if (refObject != null && refObject.Count > 0)
                {
                    object type = refObject[0];
                    if (type is QueryHelper.QueryType)
                    {
                        QueryHelper.QueryType queryType = (QueryHelper.QueryType)type;
                        if (queryType == QueryHelper.QueryType.GetEntityOrRelationshipById)
                        {
                            // A value that is not an IGraphEntityValue throws here, and the outer
                            // catch swallows the exception, leaving the entity null.
                            IGraphEntityValue item = (IGraphEntityValue)graphRow[0];
                            if (item != null)
                            {
                                try
                                {
                                    // Stored before the property read, so the instance still
                                    // counts as valid when GetAll or the casts below fail inside
                                    // the inner catch.
                                    _underlyingEntity = item;

                                    item.GetAll(out Array propertyNames, out Array propertyValues);

                                    List<string> propertyNameslist = propertyNames.Cast<string>().ToList();
                                    List<object> propertyValueslist = propertyValues.Cast<object>().ToList();

                                    int index = propertyNameslist.IndexOf(DisplayPropertyName);
                                    if (index >= 0)
                                    {
                                        DisplayName = propertyValueslist[index] as string;
                                    }

                                    // get OId from the underlying attributes
                                    index = propertyNameslist.IndexOf(ObjectIdPropertyName);
                                    if (index >= 0)
                                    {
                                        // An unboxing cast, so a value that is not a boxed long
                                        // throws and is absorbed by the catch below, leaving OId
                                        // unchanged.
                                        OId = (long)propertyValueslist[index];
                                    }
                                }
                                catch
                                {
                                    // we will not be able to get propertyValues for a garage type - this is okay.
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A missing or empty reference list stops every query on this helper, not only
                    // this one.
                    qh.CancelAllQueries();
                }
            }
            catch (Exception)
            {
            }
        }
        private void LocalQuery_InstanceValidateQueryCompletion(int queryID, bool wasCanceled, QueryHelper qh)
        {
            // Runs whether or not the query was cancelled, so a cancelled lookup that delivered no
            // row marks the instance invalid.
            IsInstanceInvalid = (_underlyingEntity == null);

            var refObject = qh.GetQueryRefObj(queryID) as List<object>;
            if (refObject != null && refObject.Count > 4)
            {
                // Index 4 of the reference list holds the signal task that ValidateInstance
                // awaits, and it is started only after IsInstanceInvalid has been assigned above.
                Task finishedTaskSignal = refObject[4] as Task;

                if (finishedTaskSignal != null)
                {
                    finishedTaskSignal.Start();
                }
            }

            // Removes the finished query from the helper once its signal has been released.
            qh.PopQuery(queryID);
        }

        #endregion
        #endregion
    }
}
