/*
 * Backs the designer panel that edits a QA step action: it turns a TaskAssistantQA into combo-box
 * choices (selection set, expression type, input table, operator), a record count, an error
 * message and either a SQL or an Arcade expression builder, and later turns the current choices
 * back into a new TaskAssistantQA. OnItemSet clears all state and reloads the map member list from
 * the step's active map. ParseActionItem then matches stored values against MapItems, Conditions
 * and InputSets, so those lists must be filled first. Property setters raise notifications and set
 * the shared _isDirty flag, while loading and resetting write backing fields directly, so a
 * freshly loaded action is not dirty.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using ArcGIS.Desktop.Mapping;
using TaskAssistant;
using static ArcGIS.Desktop.Internal.TaskAssistant.TaskAssistantXMLObject;
using Attribute = System.Attribute;
using Page = System.Windows.Controls.Page;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
    using ComboBoxItem = ArcGIS.Desktop.Framework.Contracts.ComboBoxItem;
    internal class StepQAViewModel : BaseActionDesignerItemViewModel
    {
        /// <summary>
        /// The two expression types are fixed here, and their Tag holds the ExpressionType enum
        /// value that SetExpressionType and the IsExpressionType properties cast back.
        /// </summary>
        internal StepQAViewModel()
        {
            _expressionTypes = new List<ComboBoxItem>
            {
                new ComboBoxItem { Content = StepQAViewRes.SqlLabel, Tag = TaskAssistantXMLObject.ExpressionType.SQL },
                new ComboBoxItem { Content = StepQAViewRes.ArcadeLabel, Tag = TaskAssistantXMLObject.ExpressionType.Arcade }
            };

            _awaitable = new Awaitable("StepQAViewModel", true);
        }

        /// <summary>
        /// Null whenever the current action item is not a TaskAssistantQA, including after ResetQA
        /// clears it.
        /// </summary>
        private TaskAssistantQA _qa => _actionItem as TaskAssistantQA;

        /// <summary>
        /// Picks the panel title from the action type; any type other than ExecQA or PostQA gets an
        /// empty title.
        /// </summary>
        public override string GetControlName()
        {
            switch (_actionType)
            {
                case StepActionType.ExecQA:
                    return StepQAViewRes.TitleExec;
                case StepActionType.PostQA:
                    return StepQAViewRes.TitlePost;
            }

            return "";
        }
        /// <summary>
        /// Reset comes before the map scan so that selections from the previous step never point
        /// into the new map's item list.
        /// </summary>
        protected override void OnItemSet()
        {
            NotifyPropertyChanged("Step");
            ResetQA();

            var map = TaskUtil.GetActiveMapFromStep(Step);
            CollectItemsFromMap(map);
        }

        protected override string SaveChangesMessage => StepQAViewRes.ApplyChangesMsg;
        protected override string SaveChangesTitle => StepQAViewRes.Title;

        /// <summary>
        /// Dropping the lazily built lists forces InputSets and Conditions to be rebuilt on next
        /// access, so a later step with a different action type gets its own filtered selection
        /// sets.
        /// </summary>
        protected override void Cleanup()
        {
            ResetQA();
            if (_inputSets != null)
            {
                _inputSets.Clear();
                _inputSets = null;
            }
            if (_mapItems != null)
            {
                _mapItems.Clear();
                _mapItems = null;
            }
            if (_conditions != null)
            {
                _conditions.Clear();
                _conditions = null;
            }
            _isDirty = false;
        }

        /// <summary>
        /// Writes backing fields rather than setters, so loading neither marks the view model dirty
        /// nor lets the InputTable setter rebuild the builders with an empty expression. The
        /// builder is instead created here with the stored expression. Any match that fails, such
        /// as a selection name no longer present, leaves that field null.
        /// </summary>
        protected override async Task ParseActionItem()
        {
            if (!string.IsNullOrEmpty(_qa.SelectionName))
            {
                _inputSelection = InputSets.FirstOrDefault(item => item.Tag.ToString() == _qa.SelectionName);
            }
            SetExpressionType(_qa.InputExpressionType);
            MapMember mapMember = null;
            if (!string.IsNullOrEmpty(_qa.MapMemberKey))
            {
                // The stored key is resolved through the current symbol table to a path, and that
                // path is what MapItems uses as its Tag; an unknown key leaves the input table
                // unset and no expression builder is created.
                string uri = _qa.MapMemberKey;
                if (TaskAssistantSymbolTable.CurrentSymbols.ContainsKey(uri))
                {
                    TaskAssistantParameter param = TaskAssistantSymbolTable.CurrentSymbols[uri];
                    _inputTable = MapItems.FirstOrDefault(item => item.Tag.ToString() == param.Path);
                    NotifyPropertyChanged("HasInputTable");

                    mapMember = TaskUtil.GetMapMemberFromActiveMapInStep(Step, param.Path);
                }
            }

            _numRecords = _qa.NumRecords;

            if (!string.IsNullOrEmpty(_qa.Operator))
            {
                _condition = Conditions.FirstOrDefault(c => c.Tag.ToString() == _qa.Operator);
            }
            if (mapMember != null)
            {
                if (_qa.InputExpressionType == TaskAssistantXMLObject.ExpressionType.Arcade)
                {
                    InitArcadeExpressionBuilder(mapMember, _qa.Expression, LabelExpressionEngine.Arcade);
                }
                else if (_qa.InputExpressionType == TaskAssistantXMLObject.ExpressionType.SQL)
                {
                    if (!string.IsNullOrEmpty(_qa.Expression))
                    {
                        HasSqlExpression = true;
                    }
                    await InitSqlExpressionBuilder(mapMember, _qa.Expression);
                }
            }

            // The ErrorMessage setter marks the view model dirty, which is why the flag is cleared
            // again at the end.
            ErrorMessage = _qa.ErrorMessage;
            // The limit of 150 matches the one used in ResetQA, so the counter starts at 150 for
            // an empty message.
            UpdateRemainingChars(ErrorMessage, 150);
            _isDirty = false;
        }
        /// <summary>
        /// Always builds a new action rather than editing the loaded one. Unset combo boxes leave
        /// their fields at the new object's defaults, and the expression comes only from the
        /// builder that matches the chosen type, or is empty when that builder does not exist.
        /// </summary>
        protected override TaskAssistantXMLObject PopulateActionItemFromUI()
        {
            var action = new TaskAssistantQA();
            if (InputSelection != null)
            {
                action.SelectionName = InputSelection.Tag.ToString();
            }
            if (InputTable != null)
            {
                // The table's Tag holds a map member URI, which is turned into a key here;
                // ParseActionItem resolves such a key back to a path through the symbol table.
                string key = TaskUtil.TranslateURIToKey(InputTable.Tag.ToString());
                action.MapMemberKey = key;
            }

            if (InputExpressionType != null)
            {
                action.InputExpressionType = (TaskAssistantXMLObject.ExpressionType)InputExpressionType.Tag;
            }

            action.NumRecords = NumRecords;

            if (Condition != null)
            {
                action.Operator = Condition.Tag.ToString();
            }

            if (action.InputExpressionType == TaskAssistantXMLObject.ExpressionType.SQL)
            {
                action.Expression = _sqlQueryExpression?.Text ?? "";
            }
            else if (action.InputExpressionType == TaskAssistantXMLObject.ExpressionType.Arcade)
            {
                action.Expression = ExpressionVM?.Expression ?? "";
            }

            action.ErrorMessage = ErrorMessage;
            return action;
        }

        /// <summary>
        /// Clears state through backing fields so no dirty flag is set. _inputSets is dropped
        /// because its contents depend on the action type.
        /// </summary>
        private void ResetQA()
        {
            _actionItem = null;
            _hasSqlExpression = false;
            if (_inputSets != null)
            {
                _inputSets.Clear();
                _inputSets = null;
            }

            _inputSelection = null;
            _condition = null;
            _errorMessage = "";
            // The message has just been emptied, so this sets the counter to the full 150.
            UpdateRemainingChars(ErrorMessage, 150);
            _numRecords = 0;
            _inputTable = null;
            NotifyPropertyChanged("HasInputTable");
            _inputExpressionType = null;
            CleanupExpressionBuilders();
        }

        public string RemainingChars => string.Format(StepQAViewRes.RemainingChars, _remainingChars);

        public ComboBoxItem InputSelection
        {
            get => _inputSelection;
            set
            {
                SetProperty(ref _inputSelection, value);
                _isDirty = true;
            }
        }
        /// <summary>
        /// Built once on first access. The "all" set is always left out, and the "createdInStep"
        /// and "modifiedInStep" sets are kept only for PostQA. Named selection sets follow, each
        /// using its name as both label and Tag. For example, an ExecQA step shows only the
        /// remaining predefined sets plus the named ones.
        /// </summary>
        public ObservableCollection<ComboBoxItem> InputSets
        {
            get
            {
                if (_inputSets == null)
                {
                    _inputSets = new ObservableCollection<ComboBoxItem>();
                    foreach (var predefinedSet in SelectionSets.PreDefinedSelections)
                    {
                        bool add = true;
                        if (predefinedSet.Key == "createdInStep" && _actionType != StepActionType.PostQA)
                        {
                            add = false;
                        }
                        if (predefinedSet.Key == "modifiedInStep" && _actionType != StepActionType.PostQA)
                        {
                            add = false;
                        }
                        
                        if (predefinedSet.Key == "all")
                        {
                            add = false;
                        }

                        if (add)
                        {
                            _inputSets.Add(new ComboBoxItem { Content = predefinedSet.Value, Tag = predefinedSet.Key });
                        }
                    }

                    foreach (var dselectionSet in SelectionSets.NamedSelectionSets)
                    {
                        _inputSets.Add(new ComboBoxItem { Content = dselectionSet, Tag = dselectionSet });
                    }
                }

                return _inputSets;
            }
        }

        /// <summary>
        /// Bypasses the InputExpressionType setter, so it does not mark the view model dirty or
        /// rebuild a builder, and it raises no change for IsExpressionTypeArcade,
        /// IsExpressionTypeSQL or ConditionExpressionNotMetLabel. An enum value with no matching
        /// item leaves the selection null.
        /// </summary>
        private void SetExpressionType(TaskAssistantXMLObject.ExpressionType expressionType)
        {
            var express = _expressionTypes.Find(c => (TaskAssistantXMLObject.ExpressionType)c.Tag == expressionType);
            _inputExpressionType = express;
            NotifyPropertyChanged("InputExpressionType");
        }
        public List<ComboBoxItem> ExpressionTypes => _expressionTypes;
        public bool IsExpressionTypeArcade => _inputExpressionType != null &&
                                                TaskAssistantXMLObject.ExpressionType.Arcade == (TaskAssistantXMLObject.ExpressionType)_inputExpressionType.Tag;
        public bool IsExpressionTypeSQL =>
            _inputExpressionType != null &&
            (TaskAssistantXMLObject.ExpressionType)_inputExpressionType.Tag == TaskAssistantXMLObject.ExpressionType.SQL;

        /// <summary>
        /// Label text depends on the expression type: Arcade asks about an expression, SQL about a
        /// condition, and no type gives an empty label.
        /// </summary>
        public string ConditionExpressionNotMetLabel
        {
            get
            {
                if (IsExpressionTypeArcade)
                {
                    return StepQAViewRes.IfExpressionNotMetLabel;
                }

                if (IsExpressionTypeSQL)
                {
                    return StepQAViewRes.IfConditionNotMetLabel;
                }
                return "";
            }
        }

        /// <summary>
        /// The dependent flags and label are re-notified because they derive from this field. A
        /// builder for the new type is started with an empty expression, while the builder for the
        /// old type is left in place.
        /// </summary>
        public ComboBoxItem InputExpressionType
        {
            get => _inputExpressionType;
            set
            {
                SetProperty(ref _inputExpressionType, value);
                NotifyPropertyChanged("IsExpressionTypeArcade");
                NotifyPropertyChanged("IsExpressionTypeSQL");
                NotifyPropertyChanged("ConditionExpressionNotMetLabel");
                RefreshExpressionBuilder();
                _isDirty = true;
            }
        }
        /// <summary>
        /// Choosing the same item again returns early, so the builders and any expression typed so
        /// far survive. A new non-null table discards both builders before one is rebuilt for it,
        /// because the Arcade builder keeps the map member it was created with. Clearing the table
        /// keeps the existing builders.
        /// </summary>
        public ComboBoxItem InputTable
        {
            get => _inputTable;
            set
            {
                if (value == _inputTable)
                {
                    return;
                }
                SetProperty(ref _inputTable, value);
                if (_inputTable != null)
                {
                    CleanupExpressionBuilders();
                    RefreshExpressionBuilder();
                }
                NotifyPropertyChanged("HasInputTable");
                _isDirty = true;
            }
        }
        /// <summary>
        /// Wraps the list that CollectItemsFromMap fills; each item's Tag is the map member path
        /// that ParseActionItem and RefreshExpressionBuilder match against.
        /// </summary>
        public ObservableCollection<ComboBoxItem> MapItems => TaskUtil.ToObservableCollection(_mapItems);
        public bool HasInputTable => _inputTable != null;

        public ComboBoxItem Condition
        {
            get => _condition;
            set
            {
                if (value == _condition)
                {
                    return;
                }
                SetProperty(ref _condition, value);
                _isDirty = true;
            }
        }

        /// <summary>
        /// Each operator's Tag is the literal string stored as the action's Operator, which
        /// ParseActionItem matches back to an item.
        /// </summary>
        public ObservableCollection<ComboBoxItem> Conditions
        {
            get
            {
                if (_conditions == null)
                {
                    _conditions = new ObservableCollection<ComboBoxItem>();
                    _conditions.Add(new ComboBoxItem { Content = StepQAViewRes.OperatorGreaterThanEqualTo, Tag = ">=" });
                    _conditions.Add(new ComboBoxItem { Content = StepQAViewRes.OperatorGreaterThan, Tag = ">" });
                    _conditions.Add(new ComboBoxItem { Content = StepQAViewRes.OperatorLessThanEqualTo, Tag = "<=" });
                    _conditions.Add(new ComboBoxItem { Content = StepQAViewRes.OperatorLessThan, Tag = "<" });
                    _conditions.Add(new ComboBoxItem { Content = StepQAViewRes.OperatorEqualTo, Tag = "=" });
                    _conditions.Add(new ComboBoxItem { Content = StepQAViewRes.OperatorNotEqualTo, Tag = "!=" });
                }

                return _conditions;
            }
        }
        public int NumRecords
        {
            get => _numRecords;
            set
            {
                SetProperty(ref _numRecords, value);
                _isDirty = true;
            }
        }
        public QueryBuilderExpression SqlQueryExpression
        {
            get => _sqlQueryExpression;
            set => SetProperty(ref _sqlQueryExpression, value);
        }
        public string ErrorMessage
        {
            get => _errorMessage;
            set
            {
                SetProperty(ref _errorMessage, value);
                _isDirty = true;
            }
        }

        internal void CleanupExpressionBuilders()
        {
            CleanupSqlExpressionBuilder();
            CleanupArcadeExpressionBuilder();
        }

        /// <summary>
        /// Does nothing without an input table or an expression type. A new builder always starts
        /// from an empty expression, so switching type or table discards the expression typed so
        /// far.
        /// </summary>
        internal void RefreshExpressionBuilder()
        {
            if (_inputTable != null)
            {
                var mapMember = TaskUtil.GetMapMemberFromActiveMapInStep(Step, _inputTable.Tag.ToString());
                if (IsExpressionTypeArcade)
                {
                    InitArcadeExpressionBuilder(mapMember, "", LabelExpressionEngine.Arcade);
                }
                else if (IsExpressionTypeSQL)
                {
                    HasSqlExpression = false;
                    // The SQL builder is created on this thread and initialized asynchronously,
                    // and the call is not awaited, so the setter returns before the builder is
                    // ready. HasSqlExpression is cleared first, so the UI does not act on an
                    // expression carried over from the previous table.
                    _ = InitSqlExpressionBuilder(mapMember, "");
                }
            }
        }

        public bool HasSqlExpression
        {
            get => _hasSqlExpression;
            set => SetProperty(ref _hasSqlExpression, value);
        }

        public TextExpressionViewModel ExpressionVM => _textExpressionVM;
        /// <summary>
        /// The handler is detached before disposal, so a disposed builder cannot mark this view
        /// model dirty.
        /// </summary>
        private void CleanupSqlExpressionBuilder()
        {
            if (_sqlQueryExpression != null)
            {
                _sqlQueryExpression.PropertyChanged -= OnSqlExpressionPropertyChanged;
                _sqlQueryExpression.Dispose();
                _sqlQueryExpression = null;
            }

            NotifyPropertyChanged(nameof(SqlQueryExpression));
        }
        /// <summary>
        /// The Arcade builder is detached and dropped, and the notification lets the bound view
        /// release it.
        /// </summary>
        private void CleanupArcadeExpressionBuilder()
        {
            if (_textExpressionVM != null)
            {
                _textExpressionVM.PropertyChanged -= OnExpressionPropertyChanged;
                _textExpressionVM = null;
            }

            NotifyPropertyChanged(nameof(ExpressionVM));
        }
        /// <summary>
        /// Only the first call creates the builder, bound to the given map member. Later calls
        /// reuse it and just reset its properties, which is why InputTable clears the builders
        /// before a table change. The guard flag hides the property changes made here from
        /// OnExpressionPropertyChanged, so setting up the builder does not count as a user edit.
        /// </summary>
        private void InitArcadeExpressionBuilder(MapMember mapMember, string expression, LabelExpressionEngine labelExpressionEngine)
        {
            if (_textExpressionVM == null)
            {
                _textExpressionVM = new TextExpressionViewModel(mapMember, "");
                _textExpressionVM.IsGeoprocessingPane = true;
                _textExpressionVM.PropertyChanged += OnExpressionPropertyChanged;
            }

            _ignoreExpressionChanges = true;

            _textExpressionVM.Expression = expression;

            _textExpressionVM.ExpressionType = ServiceContracts.ExpressionType.Arcade;

            _textExpressionVM.UseCodedValue = true;
            _textExpressionVM.ExpressionChanged = false;

            _textExpressionVM.LabelExpressionEngine = labelExpressionEngine;

            var names = new List<string>();
            // Each attribute set name is offered as a custom field wrapped in '#', so a set named
            // X appears as #X#.
            foreach (var key in NamedAttributeSets.Names)
            {
                names.Add("#" + key + "#");
            }

            if (_actionType == StepActionType.PostCalcAttribute)
            {
                // pull in task custom attributes.
                foreach (var names2 in Step.GetAttribute.AttributeSetNames)
                {
                    names.Add("#" + names2 + "#");
                }
            }

            _textExpressionVM.InsertCustomFields(StepCalcAttributeViewRes.TaskVariables, names.ToArray());

            _ignoreExpressionChanges = false;

            NotifyPropertyChanged("ExpressionVM");
        }

        /// <summary>
        /// Only edits to Expression that happen outside InitArcadeExpressionBuilder mark the view
        /// model dirty.
        /// </summary>
        private void OnExpressionPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (_ignoreExpressionChanges)
            {
                return;
            }

            if (e.PropertyName == "Expression")
            {
                _isDirty = true;
            }
        }
        /// <summary>
        /// The builder is created once and then reused. Initialization runs only when a map member
        /// exists, so with no member the builder stays empty and the view is not notified.
        /// </summary>
        private async Task InitSqlExpressionBuilder(MapMember mapMember, string expression)
        {
            if (_sqlQueryExpression == null)
            {
                _sqlQueryExpression = new QueryBuilderExpression();
                _sqlQueryExpression.LimitUniqueValuesByDefQuery = false;
                _sqlQueryExpression.Mode = _queryBuilderMode;
                _sqlQueryExpression.PropertyChanged += OnSqlExpressionPropertyChanged;
            }


            if (mapMember != null)
            {
                await _sqlQueryExpression.InitializeAsync(new object[] { mapMember }, expression, Progressor.None, false);
                NotifyPropertyChanged(nameof(SqlQueryExpression));
            }
        }
        /// <summary>
        /// Compares against the stored expression rather than setting the flag on every change, so
        /// initializing the builder with the loaded text does not count as an edit. For example, a
        /// stored "A &gt; 1" followed by builder text "A &gt; 1" leaves the flag clear.
        /// </summary>
        private void OnSqlExpressionPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Text")
            {
                string sqlQueryExpression = _sqlQueryExpression?.Text;
                if (_qa.Expression != sqlQueryExpression)
                {
                    _isDirty = true;
                }
            }
        }

        /// <summary>
        /// Remaining count is the limit minus the message length, with null or empty counting as
        /// zero. For example, a 40-character message against 150 gives 110.
        /// </summary>
        internal void UpdateRemainingChars(string msg, int maxChars)
        {
            int lengthOfMsg = 0;
            if (!string.IsNullOrEmpty(msg))
            {
                lengthOfMsg = msg.Length;
            }

            if (lengthOfMsg < 0)
            {
                lengthOfMsg = 0;
            }

            _remainingChars = maxChars - lengthOfMsg;
            NotifyPropertyChanged("RemainingChars");
        }
        /// <summary>
        /// The view is notified once with an empty list, so a step with no active map still clears
        /// the old items, and again after filling. Each item shows the dictionary value and carries
        /// the key in its Tag.
        /// </summary>
        private void CollectItemsFromMap(Map map)
        {
            if (_mapItems != null)
            {
                _mapItems.Clear();
                _mapItems = null;
            }

            _mapItems = new List<ComboBoxItem>();
            NotifyPropertyChanged("MapItems");

            if (map != null)
            {
                foreach (var mapItem in TaskUtil.CollectMapMemberDictionaryFromMap(map, true, true))
                {
                    _mapItems.Add(new ComboBoxItem { Content = mapItem.Value, Tag = mapItem.Key });
                }

                NotifyPropertyChanged("MapItems");
            }
        }


        #region Member Variables

        /// <summary>
        /// Characters left for the error message, shown through RemainingChars.
        /// </summary>
        private int _remainingChars;

        // Data content.
        private ComboBoxItem _inputSelection;
        /// <summary>
        /// Built lazily by InputSets and set back to null when a reset must force a rebuild.
        /// </summary>
        private ObservableCollection<ComboBoxItem> _inputSets;

        private List<ComboBoxItem> _expressionTypes;
        /// <summary>
        /// Currently selected entry from _expressionTypes, or null when none is set.
        /// </summary>
        private ComboBoxItem _inputExpressionType;

        /// <summary>
        /// Its Tag holds the map member path or URI used to find the layer or table.
        /// </summary>
        private ComboBoxItem _inputTable;
        private List<ComboBoxItem> _mapItems;

        private ComboBoxItem _condition;
        private ObservableCollection<ComboBoxItem> _conditions;

        private int _numRecords;

        private string _errorMessage;

        private bool _hasSqlExpression;
        private QueryBuilderExpression _sqlQueryExpression;
        /// <summary>
        /// Passed to each new SQL builder as its Mode.
        /// </summary>
        private QueryBuilderMode _queryBuilderMode;

        private TextExpressionViewModel _textExpressionVM;
        /// <summary>
        /// True only while InitArcadeExpressionBuilder is setting builder properties.
        /// </summary>
        private bool _ignoreExpressionChanges = false;

        #endregion Member Variables
    }
}
