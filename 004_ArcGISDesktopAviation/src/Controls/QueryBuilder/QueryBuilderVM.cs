/*
 * View model behind a query builder control for one workspace connection string. UpdateQuery
 * splits the query's FromClause into source names and resolves each name to a CIMDataConnection on
 * the main CIM thread, using a static per-workspace cache shared by all instances. It then
 * initializes the QueryBuilderExpression with those connections and the query's filter. State
 * changes on the expression drive IsInitialized and IsEnabled. QueryActionCommand writes the
 * applied or cleared expression back to the query's Filter, or rebuilds the expression on cancel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Aviation.Utilities;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Aviation.Controls.QueryBuilder
{
    class QueryBuilderVM : ViewModelBase, IQueryBuilder
    {
        #region Data members

        /// <summary>
        /// The outer key is a workspace connection string and the inner key a source name from a
        /// FromClause. Entries are never removed here, and every read and write of both levels is
        /// done under _cacheLock.
        /// </summary>
        private static Dictionary<string, Dictionary<string, CIMDataConnection>> _cachedConnections = new();
        private static readonly object _cacheLock = new object();
        private string _CIMWorkspaceConnectionString = "";
        /// <summary>
        /// Query whose FromClause and Filter are read at initialization and whose Filter is written
        /// by the apply and clear actions.
        /// </summary>
        private IQuery Query;
        private QueryBuilderMode _queryBuilderMode;

        private bool _HasError;
        private bool _IsEnabled;
        private bool _IsInitializing;
        private bool _IsInitialized;
        private string _expression;
        private string _ErrorMessage;
        private QueryBuilderControlInternalOptions _QueryBuilderOptions;
        private QueryBuilderExpression _queryExpression;
        private RelayCommand _actionCommand;

        #endregion

        #region Properties

        public bool HasError  
        {
            get
            {
                return _HasError;
            }
            set
            {
                SetProperty(ref _HasError, value, () => HasError);
            }
        }

        public bool IsEnabled
        {
            get
            {
                return _IsEnabled;
            }
            set
            {
                SetProperty(ref _IsEnabled, value, () => IsEnabled);
            }
        }

        public bool IsInitializing
        {
            get
            {
                return _IsInitializing;
            }
            set
            {
                SetProperty(ref _IsInitializing, value, () => IsInitializing);
            }
        }

        public bool IsInitialized
        {
            get
            {
                return _IsInitialized;
            }
            set
            {
                SetProperty(ref _IsInitialized, value, () => IsInitialized);
            }
        }

        public string ErrorMessage
        {
            get
            {
                return _ErrorMessage;
            }
            set
            {
                SetProperty(ref _ErrorMessage, value, () => ErrorMessage);
            }
        }

        public QueryBuilderControlInternalOptions QueryBuilderOptions
        {
            get
            {
                if (_QueryBuilderOptions == null)
                {
                    _QueryBuilderOptions = new QueryBuilderControlInternalOptions()
                    {
                        ShowApplyButton = true,
                        ShowCancelButton = false,
                        AddEmptyExpressionInEditMode = true
                    };
                }
                return _QueryBuilderOptions;
            }
        }

        /// <summary>
        /// The getter creates the expression on first access, and the constructor's State
        /// subscription relies on that. The setter assigns without raising PropertyChanged and
        /// without moving the subscription to the new value.
        /// </summary>
        public QueryBuilderExpression QueryExpression
        {
            get
            {
                if (_queryExpression == null)
                {
                    _queryExpression = new QueryBuilderExpression();
                    _queryExpression.Mode = _queryBuilderMode;
                }

                return _queryExpression;
            }
            set
            {
                _queryExpression = value;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The lock covers only the if statement, which creates an empty dictionary the first time
        /// a connection string is seen. Later instances for the same workspace then reuse
        /// connections already resolved. A null string throws here, since Dictionary rejects null
        /// keys.
        /// </summary>
        public QueryBuilderVM(string workspaceConnection)
        {
            _CIMWorkspaceConnectionString = workspaceConnection;

            lock (_cacheLock)
            if (!_cachedConnections.ContainsKey(_CIMWorkspaceConnectionString))
            {
                _cachedConnections[_CIMWorkspaceConnectionString] = new Dictionary<string, CIMDataConnection>();
            }

            // Enabled and initialized state follow the expression's State.
            QueryExpression.PropertyChanged += QueryExpression_PropertyChanged;
        }

        /// <summary>
        /// Only Ready and UnInitialized change the flags; any other state leaves IsEnabled and
        /// IsInitialized as they were.
        /// </summary>
        private void QueryExpression_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "State")
            {
                switch (QueryExpression.State)
                {
                    case QueryBuilderState.Ready:
                        IsInitialized = true;
                        IsEnabled = true;
                        break;
                    case QueryBuilderState.UnInitialized:
                        IsInitialized = false;
                        IsEnabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Creates the workspace cache entry and subscribes to State through the single-argument
        /// constructor.
        /// </summary>
        public QueryBuilderVM(string workspaceConnection, IQuery model) : this(workspaceConnection)
        {
            _CIMWorkspaceConnectionString = workspaceConnection;
            // The model is only stored; nothing is resolved until UpdateQuery runs.
            Query = model;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Does nothing once initialized unless forceInitialization is true, as on cancel. Failures
        /// are not rethrown: they set HasError and ErrorMessage, which are cleared at the start of
        /// each attempt.
        /// </summary>
        public async Task UpdateQuery(IQuery model, bool forceInitialization = false)
        {
            if (IsInitialized && !forceInitialization)
                return;

            try
            {
                HasError = false;
                ErrorMessage = string.Empty;
                Query = model;
                await InitializeQueryBuilder(model);
            }
            catch (Exception ex)
            {
                HasError = true;
                ErrorMessage = ex.Message;
            }
        }

        /// <summary>
        /// IsInitializing is set for the whole call and reset on every exit path, including
        /// failure, before the exception is passed up to UpdateQuery.
        /// </summary>
        private async Task InitializeQueryBuilder(IQuery model)
        {
            try
            {
                IsInitializing = true;
                var SourceConnections = await GetSourceDataConnections(model);
                // With no resolvable tables the expression is left untouched, and IsInitializing
                // is reset before returning.
                if (SourceConnections.Count <= 0)
                {
                    IsInitializing = false;
                    return;
                }

                //Get a array of CIMDataConnection objects. This is needed in order to initialize the QueryBuilder
                var connectionArray = SourceConnections.ToArray();

                // A QueryType other than simple or advanced leaves the expression uninitialized,
                // though IsInitializing is still reset.
                if (_queryExpression != null)
                {
                    if (model.QueryType == QueryType.SIMPLE_QUERY)
                    {
                        // Simple queries pass the filter as it stands.
                        await QueryExpression.InitializeAsync(connectionArray, model.Filter, Progressor.None);
                    }
#pragma warning disable 618
                    else if (model.QueryType == QueryType.ADVANCED_QUERY)
                    {
                        //Advanced query's fromclause would return a single search entity name. So explicitly split the FromClause property.
                        var firstConnection = SourceConnections.First();
                        var sourceTableNames = model.FromClause.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
                        // The filter's table names are rewritten against the first resolved
                        // connection and stored back into model.Filter, so the caller's query is
                        // changed before the expression is initialized with it.
                        model.Filter = await DataConnection.UpdateQualifiedNames(firstConnection, model.Filter, sourceTableNames, false);
                        await QueryExpression.InitializeAsync(connectionArray, model.Filter, Progressor.None, true);
                    }
#pragma warning restore 618
                }
                IsInitializing = false;
            }
            catch (Exception ex)
            {
                IsInitializing = false;
                throw ex;
            }
        }

        private async Task<List<CIMDataConnection>> GetSourceDataConnections(IQuery model)
        {
            // Names are split on commas and empty entries are dropped, but nothing is trimmed. For
            // example "A,,B" gives "A" and "B", while "A, B" gives "A" and " B", and each distinct
            // string is its own cache key.
            var sourceNames = model.FromClause.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
            string xmlConnection = string.Empty;
            List<CIMDataConnection> SourceConnections = new List<CIMDataConnection>();
            try
            {
                //Performance bottleneck, lets convert the tables to DataConnection once.
                await QueuedTask.Run(async () =>
                {
                    Dictionary<string, CIMDataConnection> workspaceCache = null;
                    lock (_cacheLock)
                        _cachedConnections.TryGetValue(_CIMWorkspaceConnectionString, out workspaceCache);
                    // With no cache entry for this workspace, nothing is resolved and the returned
                    // list stays empty.
                    if (workspaceCache != null)
                    {
                        foreach (string name in sourceNames)
                        {
                            CIMDataConnection cachedConnection = null;
                            bool isCached;
                            // The lock is taken for each lookup and each store, not around the
                            // service call. If two calls resolve the same name, the later store
                            // replaces the earlier entry.
                            lock (_cacheLock)
                                isCached = workspaceCache.TryGetValue(name, out cachedConnection);
                            if (isCached)
                            {
                                SourceConnections.Add(cachedConnection);
                            }
                            else
                            {
                                CIMDataConnection Connection = null;
                                xmlConnection = AviationModule.AviationChartingService.GetExtractionDataConnectionFromConnection(_CIMWorkspaceConnectionString, name);
                                // An empty result from the service leaves the name unresolved: it
                                // is neither cached nor added. The returned list can then be
                                // shorter than the name list, and the next call asks the service
                                // again.
                                Connection = string.IsNullOrEmpty(xmlConnection) ? null : await Util.DeserializeCIMObjectAsync<CIMDataConnection>(xmlConnection);
                                if (Connection != null)
                                {
                                    lock (_cacheLock)
                                        workspaceCache[name] = Connection;
                                    SourceConnections.Add(Connection);
                                }
                            }
                        }
                    }
                }
                );
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return SourceConnections;
        }

        private async Task OnQueryBuilderAction(object obj)
    {
            // The current text is recorded before the action is read, even for an action that is
            // then ignored.
            _expression = _queryExpression.Text;
            // The command parameter must be a boxed QueryBuilderExpressionAction; a null or any
            // other type throws on this cast.
            QueryBuilderExpressionAction act = (QueryBuilderExpressionAction)obj;

            switch (act)
        {
                case (QueryBuilderExpressionAction.ApplyExpression):
                {
                        // Apply copies the builder's text straight into Query.Filter.
                        Query.Filter = _queryExpression.Text;
                        break;
                    }
                case (QueryBuilderExpressionAction.ClearExpression):
            {
                        Query.Filter = string.Empty;
                        break;
                    }
                case (QueryBuilderExpressionAction.CancelExpression):
                {
                        // Cancel discards the edited expression and rebuilds a fresh one from the
                        // saved query.
                        _queryExpression.Clear();
                        _queryExpression.Dispose();
                        var freshExpression = new QueryBuilderExpression() { Mode = _queryBuilderMode };
                        // The new expression needs its own State subscription, since the
                        // constructor attached the handler only to the first one.
                        freshExpression.PropertyChanged += QueryExpression_PropertyChanged;
                        // SetProperty raises the change notification so a bound control can pick
                        // up the replacement expression.
                        SetProperty(ref _queryExpression, freshExpression, () => QueryExpression);
                        // Re-initialization is forced because IsInitialized may still be true from
                        // the discarded expression.
                        await UpdateQuery(Query, true);
                        break;
                    }

                default:
                    return;
            }
        }

        #endregion

        #region Relay Commands

        public RelayCommand QueryActionCommand
        {
            get
            {
                if (_actionCommand == null)
                {
                    // The command can always execute and passes its parameter through as the
                    // action.
                    _actionCommand = new RelayCommand((x) => OnQueryBuilderAction(x), () => true, true);
                }
                return _actionCommand;
            }
        }

        #endregion

        #region Overrides

        #endregion

    };
}
