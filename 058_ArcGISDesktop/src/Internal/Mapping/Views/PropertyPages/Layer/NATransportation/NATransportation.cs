namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer.NATransportation
{
    using System.ComponentModel;
    using System.Collections.ObjectModel;
    using ArcGIS.Core.CIM;
    using ArcGIS.Desktop.Framework.Contracts;
    using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;

    #region LocatorOverrideClass

    /// <summary>
    /// View model for the locator override class.
    /// </summary>
    internal sealed class NALocatorOverrideClassViewModel : ViewModelBase
    {
        #region Fields

        private string _name;
        private string _alias;
        private bool _sameAsDefault;
        private bool _isDefault;
        private NALocatorOverrideClassViewModel _default;
        private bool _relocateOnSolve;
        private double _snapTolerance;
        private esriUnits _snapToleranceUnits;
        private ObservableCollection<NALocatorAgentClassViewModel> _agents;
        private bool _isSupportedSearchCriteriaAndQuery;
        private bool _isSameAsDefaultFlagModified;
        private bool _isRelocateOnSolveFlagModified;
        private bool _isSnapToleranceModified;
        private bool _areAnyAgentsModified;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NALocatorOverrideClassViewModel"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="alias">The alias.</param>
        /// <param name="relocateOnSolve">Allow the search tolerance to increase during the solve operation.</param>        
        /// <param name="isSupportedSnapTolerance">Indicates whether the locator supports snap tolerances or not.</param>
        /// <param name="snapTolerance">The snap tolerance.</param>        
        /// <param name="snapToleranceUnits">The snap tolerance units.</param>
        /// <param name="isDefault">This locator is a default locator.</param>
        /// <param name="sameAsDefault">The locators are the same as the default locator.</param>
        /// <param name="isSupportedSearchCriteriaAndQuery">Indicates whether the locator supports search criteria and query or not.</param>
        /// <param name="defaultVM">Default locator's VM.</param>        
        public NALocatorOverrideClassViewModel(string name, string alias, bool relocateOnSolve, bool isSupportedSnapTolerance, double snapTolerance, esriUnits snapToleranceUnits, bool isDefault = false, bool sameAsDefault = true, bool isSupportedSearchCriteriaAndQuery = false, NALocatorOverrideClassViewModel defaultVM = null)
        {
            // A null defaultVM makes every getter return this instance's own values; otherwise,
            // while sameAsDefault is true, tolerance, units, relocation and agents are read from
            // defaultVM.
            _name = name;
            _alias = alias;
            _relocateOnSolve = relocateOnSolve;
            IsSupportedSnapTolerance = isSupportedSnapTolerance;
            _snapTolerance = snapTolerance;
            _snapToleranceUnits = snapToleranceUnits;
            _isDefault = isDefault;
            _sameAsDefault = sameAsDefault;
            _isSupportedSearchCriteriaAndQuery = isSupportedSearchCriteriaAndQuery;
            _default = defaultVM;
        }

        #endregion

        #region Destructors

        /// <summary>
        /// Finalizes an instance of the <see cref="NALocatorOverrideClassViewModel"/> class.
        /// </summary>
        ~NALocatorOverrideClassViewModel()
        {
            if (_agents != null)
            {
                foreach (var agent in _agents)
                {
                    agent.PropertyChanged -= AgentChanged;
                }
            }
        }

        #endregion

        #region Public properities

        /// <summary>
        /// Gets the name of the locator.
        /// </summary>
        /// <value>
        /// The name of the locator.
        /// </value>
        public string Name
        {
            get { return _name; }
            private set { _name = value; }
        }

        /// <summary>
        /// Gets the alias of the locator.
        /// </summary>
        /// <value>
        /// The alias of the locator.
        /// </value>
        public string Alias
        {
            get { return _alias; }

            private set { _alias = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this locator uses the same settings as the layer.
        /// </summary>
        /// <value>
        ///   <c>true</c> indicates that this locator uses the same settings as the layer; otherwise, <c>false</c>.
        /// </value>
        public bool SameAsDefault
        {
            get { return _sameAsDefault; }
            set
            {
                // The flag is raised before SetProperty, so any assignment counts as a
                // modification, even one that keeps the same value.
                IsSameAsDefaultFlagModified = true;
                SetProperty(ref _sameAsDefault, value, () => SameAsDefault);
                // These four getters switch source when SameAsDefault flips, though their own
                // fields do not change, so the bindings must be told to re-read them.
                NotifyPropertyChanged(() => SnapTolerance);
                NotifyPropertyChanged(() => SnapToleranceUnits);
                NotifyPropertyChanged(() => RelocateOnSolve);
                NotifyPropertyChanged(() => Agents);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is the default locator.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is the default locator; otherwise, <c>false</c>.
        /// </value>
        public bool IsDefault
        {
            get { return _isDefault; }
            set
            {
                SetProperty(ref _isDefault, value, () => IsDefault);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether increasing the search tolerance is allowed during the solve operation.
        /// </summary>
        /// <value>
        ///   <c>true</c> indicates that the search tolerance may be increased; otherwise, <c>false</c>.
        /// </value>
        public bool RelocateOnSolve
        {
            get
            {
                // While delegating, the setter still writes the local field. That edit stays
                // hidden until SameAsDefault is cleared.
                if (_sameAsDefault && _default != null)
                {
                    return _default.RelocateOnSolve;
                }
                return _relocateOnSolve;
            }
            set
            {
                IsRelocateOnSolveFlagModified = true;
                SetProperty(ref _relocateOnSolve, value, () => RelocateOnSolve);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this locator supports snap tolerances.
        /// </summary>
        /// <value>
        /// <c>true</c> indicates that this locator supports snap tolerances; otherwise, <c>false</c>.
        /// </value>
        public bool IsSupportedSnapTolerance { get; private set; }

        /// <summary>
        /// Gets or sets the snap tolerance.
        /// </summary>
        /// <value>
        /// The snap tolerance.
        /// </value>
        public double SnapTolerance
        {
            get
            {
                if (_sameAsDefault && _default != null)
                {
                    return _default.SnapTolerance;
                }
                return _snapTolerance;
            }
            set
            {
                IsSnapToleranceModified = true;
                SetProperty(ref _snapTolerance, value, () => SnapTolerance);
            }
        }

        /// <summary>
        /// Gets or sets the snap tolerance units.
        /// </summary>
        /// <value>
        /// The snap tolerance units.
        /// </value>
        public esriUnits SnapToleranceUnits
        {
            get
            {
                if (_sameAsDefault && _default != null)
                {
                    return _default.SnapToleranceUnits;
                }
                return _snapToleranceUnits;
            }
            set
            {
                // Units share the tolerance's modified flag, so a change to either one marks both
                // as modified.
                IsSnapToleranceModified = true;
                SetProperty(ref _snapToleranceUnits, value, () => SnapToleranceUnits);
            }
        }

        /// <summary>
        /// Gets or sets the agents.
        /// </summary>
        /// <value>
        /// The agents.
        /// </value>
        public ObservableCollection<NALocatorAgentClassViewModel> Agents
        {
            get
            {
                if (_sameAsDefault && _default != null)
                {
                    // The grid is then bound to the default's collection. Agent edits made here
                    // mark the default instance as modified, not this one.
                    return _default.Agents;
                }
                return _agents;
            }
            set
            {
                // Unsubscribe the old agents
                if (_agents != null)
                {
                    // Detach from the old agents first, so a replaced collection can no longer
                    // mark this instance as modified.
                    foreach (var item in _agents)
                    {
                        item.PropertyChanged -= new PropertyChangedEventHandler(AgentChanged);
                    }
                }

                // Subscribe to the property chnaged event of the agents
                if (value != null)
                {
                    _agents = value;
                    // Only agents present at assignment are watched. Items added to the collection
                    // later do not raise AreAnyAgentsModified.
                    foreach (var item in _agents)
                    {
                        item.PropertyChanged += new PropertyChangedEventHandler(AgentChanged);
                    }
                }
                else
                {
                    // With no agents, the getter returns null unless it is delegating to the
                    // default.
                    _agents = null;
                }
            }
        }

        /// <summary>
        /// Sets the default.
        /// </summary>
        /// <value>
        /// The default.
        /// </value>
        public NALocatorOverrideClassViewModel Default
        {
            // Nothing is notified here. Bindings keep the old values until some other change
            // prompts them to re-read.
            set { _default = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this locator supports search criteria and query or not.
        /// </summary>
        /// <value>
        ///   <c>true</c> if supports search criteria and query; otherwise, <c>false</c>.
        /// </value>
        public bool IsSupportedSearchCriteriaAndQuery
        {
            get
            {
                return _isSupportedSearchCriteriaAndQuery;
            }
            set
            {
                SetProperty(ref _isSupportedSearchCriteriaAndQuery, value, () => IsSupportedSearchCriteriaAndQuery);
            }
        }

        #endregion

        #region Internal properties

        /// <summary>
        /// Gets a value indicating whether this <see cref="NALocatorOverrideClassViewModel"/> is modified.
        /// </summary>
        /// <value>
        ///   <c>true</c> if modified; otherwise, <c>false</c>.
        /// </value>
        internal bool IsModified
        {
            get
            {
                // This is computed from the four flags and raises no change notification of its
                // own.
                return IsSameAsDefaultFlagModified || IsRelocateOnSolveFlagModified || IsSnapToleranceModified || AreAnyAgentsModified;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is same as default flag modified].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is same as default flag modified]; otherwise, <c>false</c>.
        /// </value>
        public bool IsSameAsDefaultFlagModified
        {
            get { return _isSameAsDefaultFlagModified; }
            set { SetProperty(ref _isSameAsDefaultFlagModified, value, () => IsSameAsDefaultFlagModified); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is relocate on solve flag modified].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is relocate on solve flag modified]; otherwise, <c>false</c>.
        /// </value>
        public bool IsRelocateOnSolveFlagModified
        {
            get { return _isRelocateOnSolveFlagModified; }
            set { SetProperty(ref _isRelocateOnSolveFlagModified, value, () => IsRelocateOnSolveFlagModified); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is snap tolerance modified].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is snap tolerance modified]; otherwise, <c>false</c>.
        /// </value>
        public bool IsSnapToleranceModified
        {
            get { return _isSnapToleranceModified; }
            set { SetProperty(ref _isSnapToleranceModified, value, () => IsSnapToleranceModified); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [are any agents modified].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [are any agents modified]; otherwise, <c>false</c>.
        /// </value>
        public bool AreAnyAgentsModified
        {
            get { return _areAnyAgentsModified; }
            set { SetProperty(ref _areAnyAgentsModified, value, () => AreAnyAgentsModified); }
        }

        #endregion

        #region Event methods

        /// <summary>
        /// Handles the <see cref="PropertyChanged"/> event of the individual <see cref="NALocatorAgentClassViewModel"/> agents.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eargs">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void AgentChanged(object sender, PropertyChangedEventArgs eargs)
        {
            // Senders other than agent view models are ignored.
            var agent = sender as NALocatorAgentClassViewModel;
            if (agent == null)
            {
                return;
            }

            switch (eargs.PropertyName)
            {
                case "Locatable":
                // A Locatable change always counts. An expression change counts only when the
                // agent reports that its where clause differs from its initial state.
                case "Expression" when agent.WhereClauseIsModified:
                    // This flag is sticky. Reverting the checkbox or the text does not clear it;
                    // only ResetModified does.
                    AreAnyAgentsModified = true;
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Clears all four flags, so IsModified stays false until the next edit.
        /// </summary>
        internal void ResetModified()
        {
            IsSameAsDefaultFlagModified = false;
            IsRelocateOnSolveFlagModified = false;
            IsSnapToleranceModified = false;
            AreAnyAgentsModified = false;
        }
    }

    #endregion

    #region NALocatorAgentClass

    /// <summary>
    /// View model for the locator agent class.
    /// </summary>
    internal sealed class NALocatorAgentClassViewModel : ViewModelBase
    {
        #region Fields

        private string _name;
        private bool _locatable;
        private readonly bool _canHaveWhereClause;
        private QueryBuilderExpression _expression;
        private QueryBuilderControlInternalOptions _options;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NALocatorAgentClassViewModel"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="locatable">if set to <c>true</c> the agent is locatable.</param>
        /// <param name="expression">The expression.</param>
        public NALocatorAgentClassViewModel(string name, bool locatable, QueryBuilderExpression expression = null)
        {
            _name = name;
            _locatable = locatable;
            _expression = expression;
            // A where clause is allowed only if an expression was supplied and it had no errors at
            // construction. The field is readonly, so a later Expression assignment never changes
            // it.
            _canHaveWhereClause = expression != null && (expression.Errors?.Count ?? 0) == 0;

            if (_expression != null)
            {
                // Expression edits are re-raised as an "Expression" change, which the owning
                // override class filters on.
                _expression.PropertyChanged += new PropertyChangedEventHandler(QueryExpressionChanged);
            }
        }

        #endregion

        /// <summary>
        /// Finalizes an instance of the <see cref="NALocatorAgentClassViewModel"/> class.
        /// </summary>
        ~NALocatorAgentClassViewModel()
        {
            if (_expression != null)
            {
                _expression.PropertyChanged -= new PropertyChangedEventHandler(QueryExpressionChanged);
            }
        }

        #region Public properities

        /// <summary>
        /// Gets the name of the agent class.
        /// </summary>
        /// <value>
        /// The name of the agent class.
        /// </value>
        public string Name
        {
            get { return _name; }
            private set { _name = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [locatable].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [locatable]; otherwise, <c>false</c>.
        /// </value>
        public bool Locatable
        {
            get { return _locatable; }
            set
            {
                // SetProperty returns true only on an actual change. QueryBuilderControlEnabled
                // depends on _locatable, so it is re-announced only then.
                if (SetProperty(ref _locatable, value, () => Locatable))
                {
                    NotifyPropertyChanged(() => QueryBuilderControlEnabled);
                }
            }
        }

        /// <summary>
        /// Indicates whether the where clause builder is enabled or not.
        /// </summary>
        public bool QueryBuilderControlEnabled => _locatable && _canHaveWhereClause;

        /// <summary>
        /// Gets the <see cref="QueryBuilderControlInternalOptions"/>.
        /// </summary>
        /// <value>
        /// The <see cref="QueryBuilderControlInternalOptions"/>.
        /// </value>
        public QueryBuilderControlInternalOptions Options
        {
            get
            {
                // Created once on first access and reused, so the query builder always receives
                // the same options instance.
                if (_options == null)
                {
                    _options = new QueryBuilderControlInternalOptions()
                    {
                        ShowAddExpressionFromFileMenuItem = true,
                        ShowApplyButton = false,
                        ShowLoadButton = true,
                        ShowSaveButton = true,
                        ShowStartPage = false,
                        ShowFieldSettings = true,
                        AddEmptyExpressionInEditMode = true
                    };
                }

                return _options;
            }
        }

        /// <summary>
        /// Gets or sets the expression.
        /// </summary>
        /// <value>
        /// The expression.
        /// </value>
        public QueryBuilderExpression Expression
        {
            get { return _expression; }
            set { _expression = value; }
        }

        #endregion

        internal bool WhereClauseIsModified
        {
            get
            {
                // Without a valid initial expression, this never reports a change. The same check
                // also keeps Expression from being dereferenced when it was null.
                if (!_canHaveWhereClause)
                {
                    return false;
                }

                // Counts as modified if the expression flags itself so, or if its current text
                // differs from the text it started with.
                return Expression.IsModified || (Expression.InitialText != Expression.Text);
            }
        }

        #region Event methods

        /// <summary>
        /// Handles the <see cref="PropertyChanged"/> event of the individual <see cref="NALocatorAgentClassViewModel"/> expressions.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eargs">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void QueryExpressionChanged(object sender, PropertyChangedEventArgs eargs)
        {
            // Changed event for the property. This will not only apply for the sender
            // It will apply to the parent too. Since we have subscribed to the PropertyChanged
            // event on the parent too.
            NotifyPropertyChanged(() => Expression);
        }

        #endregion
    }

    #endregion

}
