/*
 * Drives the designer panel for a step action that calculates a field's value. The user picks a
 * selection set, a layer or table in the step's active map, one of its editable fields, and a
 * Python or Arcade engine, while a TextExpressionViewModel holds the expression and code block.
 * OnItemSet lists the map members and installs a blank builder. ParseActionItem then restores a
 * stored TaskAssistantCalctAttribute into the selections. Changing the table, field or engine
 * rebuilds the builder and marks the panel dirty, and PopulateActionItemFromUI writes everything
 * into a new action item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
    class StepCalcAttributeViewModel : BaseActionDesignerItemViewModel
    {
        /// <summary>
        /// While true, the InputTable and InputFieldName setters return at once. ParseActionItem
        /// and ResetAttribute set it so that bulk loading does not trigger builder rebuilds or
        /// dirty marking from binding callbacks.
        /// </summary>
        private bool _ignore = false;
        /// <summary>
        /// Each ComboBoxItem keeps its stored value in Tag: a selection key, a map member path, a
        /// field name or a LabelExpressionEngine. Content holds the text shown.
        /// </summary>
        private ComboBoxItem _inputSelection;
        private List<ComboBoxItem> _expressionTypes;
        private ComboBoxItem _inputExpressionType;
        private ObservableCollection<ComboBoxItem> _inputSets;
        private ComboBoxItem _inputTable;
        private List<ComboBoxItem> _mapItems;
        private ComboBoxItem _inputFieldName;
        private List<ComboBoxItem> _fieldNames;
        private TextExpressionViewModel _textExpressionVM;
        /// <summary>
        /// Suppresses dirty marking while InitExpressionBuilder assigns builder properties from
        /// code.
        /// </summary>
        private bool _ignoreExpressionChanges = false;
        
        /// <summary>
        /// Fills the expression engine list with Python first and Arcade second. Cleanup never
        /// clears this list, so it lasts as long as the view model.
        /// </summary>
        internal StepCalcAttributeViewModel()
        {
            // field expression options 
            var fieldExp = new List<ComboBoxItem>();
            _expressionTypes = fieldExp;
            fieldExp.Add(new ComboBoxItem
            {
                Content = StepCalcAttributeViewRes.FieldPython,
                Tag = LabelExpressionEngine.Python
            });
            fieldExp.Add(new ComboBoxItem
            {
                Content = StepCalcAttributeViewRes.FieldArcade,
                Tag = LabelExpressionEngine.Arcade
            });

            _awaitable = new Awaitable("StepCalcAttributeViewModel", true);
        }
    
        /// <summary>
        /// Is null when _actionItem is not a TaskAssistantCalctAttribute or after ResetAttribute
        /// clears it. ParseActionItem reads it without checking, so it expects a calc-attribute
        /// item.
        /// </summary>
        private TaskAssistantCalctAttribute _calcAttribute => _actionItem as TaskAssistantCalctAttribute ;

        /// <summary>
        /// Maps the three calc-attribute action types to their titles and returns an empty string
        /// for any other type.
        /// </summary>
        public override string GetControlName()
        {
            switch (_actionType)
            {
                case StepActionType.PreCalcAttribute:
                    return StepCalcAttributeViewRes.TitlePre;
                case StepActionType.ExecCalcAttribute:
                    return StepCalcAttributeViewRes.TitleExec;
                case StepActionType.PostCalcAttribute:
                    return StepCalcAttributeViewRes.TitlePost;
            }

            return "";
        }

        /// <summary>
        /// Lists the candidate layers before any item is parsed, then installs a placeholder
        /// builder (field " ", Python) so ExpressionVM is not null while the panel first shows.
        /// </summary>
        protected override void OnItemSet()
        {
            NotifyPropertyChanged(() => Step);

            // build list of candidate layers
            var map = TaskUtil.GetActiveMapFromStep(Step);
            CollectItemsFromMap(map);

            // just set up a blank one for now
            InitExpressionBuilder(null, " ", "", "", LabelExpressionEngine.Python);
        }

        protected override string SaveChangesMessage => StepCalcAttributeViewRes.ApplyChangesMsg;
        protected override string SaveChangesTitle => StepCalcAttributeViewRes.Title;

        /// <summary>
        /// ResetAttribute installs a blank builder, and CleanupExpressionBuilder then drops it,
        /// leaving ExpressionVM null. _isDirty is cleared last so that none of the teardown counts
        /// as an edit.
        /// </summary>
        protected override void Cleanup()
        {
            ResetAttribute();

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

            if (_fieldNames != null)
            {
                _fieldNames.Clear();
                _fieldNames = null;
            }

            CleanupExpressionBuilder();

            _isDirty = false;
        }

        /// <summary>
        /// Writes the backing fields directly instead of the public setters, so loading does not
        /// rebuild the builder or set the dirty flag. Each lookup matches a combo item by its Tag
        /// string, and FirstOrDefault leaves the selection null when nothing matches.
        /// </summary>
        protected override async Task ParseActionItem()
        {
            _ignore = true;

            // select an input option
            if (!String.IsNullOrEmpty(_calcAttribute.SelectionName))
            {
                // Reading InputSets builds the list on first use, so the action-type filter
                // applies before the stored name is matched.
                _inputSelection = InputSets.FirstOrDefault(item => item.Tag.ToString() == _calcAttribute.SelectionName);
            }

            if (_calcAttribute.LabelExpressionEngine.HasValue)
            {
                // The Tag is cast back to LabelExpressionEngine and compared with the stored
                // nullable engine.
                _inputExpressionType = ExpressionTypes.FirstOrDefault(item => (LabelExpressionEngine)item.Tag == _calcAttribute.LabelExpressionEngine);
            }

            // select a layer/table/feature class
            MapMember mapMember = null;
            if (!String.IsNullOrEmpty(_calcAttribute.MapMemberKey))
            {
                var inKey = _calcAttribute.MapMemberKey;
                // The stored key is resolved through the symbol table to a path, and that path is
                // what the map item Tags hold.
                if (TaskAssistantSymbolTable.CurrentSymbols.ContainsKey(inKey))
                {
                    var dictionaryItem = TaskAssistantSymbolTable.CurrentSymbols[inKey];

                    _inputTable = MapItems.FirstOrDefault(item => item.Tag.ToString() == dictionaryItem.Path);

                    mapMember = TaskUtil.GetMapMemberFromActiveMapInStep(Step, dictionaryItem.Path);
                }
            }

            if (mapMember != null)
            {
                // get fields
                await GetFieldsFromMapMember(mapMember);

                // select a field
                if (!string.IsNullOrEmpty(_calcAttribute.FieldName))
                {
                    _inputFieldName = FieldNames.FirstOrDefault(item => item.Tag.ToString() == _calcAttribute.FieldName);
                    NotifyPropertyChanged("InputFieldName");
                }
            }

            // initialize the expression builder
            var exprType = (_calcAttribute.LabelExpressionEngine.HasValue) ? 
                _calcAttribute.LabelExpressionEngine.Value : LabelExpressionEngine.Python;
            // The engine falls back to Python when none is stored. The builder is rebuilt only
            // when the stored field was found; otherwise the placeholder from OnItemSet stays in
            // place.
            if (InputFieldName != null)
            {
                InitExpressionBuilder(mapMember, _calcAttribute.FieldName, _calcAttribute.Expression,
                    _calcAttribute.CodeBlock, exprType);
            }

            // Both flags are cleared after loading so the restored state counts as unchanged.
            _ignore = false;
            _isDirty = false;
        }

        /// <summary>
        /// Builds a new item each time. A property stays unset when its combo has nothing selected.
        /// </summary>
        protected override TaskAssistantXMLObject PopulateActionItemFromUI()
        {
            var newStep = new TaskAssistantCalctAttribute();

            // set the selection
            if (InputSelection != null)
            {
                newStep.SelectionName = InputSelection.Tag.ToString();
            }

            // set the input table/layer
            if (InputTable != null)
            {
                var inFeature = InputTable.Tag.ToString();
                            
                // The map member is stored as a key rather than the path held in Tag, in the same
                // MapMemberKey form that ParseActionItem resolves through the symbol table.
                var translated = TaskUtil.TranslateURIToKey(inFeature);
                newStep.MapMemberKey = translated;
            }

            // set the fieldname
            if (InputFieldName != null)
            {
                newStep.FieldName = InputFieldName.Tag.ToString();
            }

            // The expression, code block and engine come from the builder, whose engine
            // InitExpressionBuilder keeps in step with the engine combo.
            if (_textExpressionVM != null)
            {
                newStep.Expression = _textExpressionVM.Expression;
                newStep.CodeBlock = _textExpressionVM.CodeBlock;
                newStep.LabelExpressionEngine = _textExpressionVM.LabelExpressionEngine;
            }
            
            return newStep;
        }

        public ComboBoxItem InputSelection
        {
            get => _inputSelection;
            // Is not guarded by _ignore, and it marks the panel dirty on every assignment, even
            // when the value is unchanged.
            set
            {
                SetProperty(ref _inputSelection, value, () => InputSelection);
                _isDirty = true;
            }
        }

        public List<ComboBoxItem> ExpressionTypes => _expressionTypes;

        /// <summary>
        /// Set the label expression engine.  
        /// </summary>
        /// <param name="labelExpressionEngine">Label expression engine.</param>
        private void SetLabelExpressionEngine(LabelExpressionEngine labelExpressionEngine)
        {
            // Writes the backing field rather than InputExpressionType. That setter would call
            // InitExpressionBuilder again, and this method is itself called from
            // InitExpressionBuilder. Find returns null when no entry matches.
            var item = ExpressionTypes.Find(c => (LabelExpressionEngine)c.Tag == labelExpressionEngine);
            _inputExpressionType = item;
            NotifyPropertyChanged("InputExpressionType");
        }

        public ComboBoxItem InputExpressionType
        {
            get => _inputExpressionType;
            // Rebuilds the builder with the new engine only when both a table and a field are
            // chosen. It carries over the current builder's text, or the stored item's text when
            // no builder exists. Otherwise it only marks the panel dirty.
            set
            {
                SetProperty(ref _inputExpressionType, value, () => InputExpressionType);
                if (_inputTable != null)
                {
                    var mapMember = TaskUtil.GetMapMemberFromActiveMapInStep(Step, _inputTable.Tag.ToString());

                    if (_inputFieldName != null)
                    {
                        InitExpressionBuilder(mapMember, _inputFieldName.Tag.ToString(), 
                            _textExpressionVM != null ? _textExpressionVM.Expression : _calcAttribute.Expression,
                            _textExpressionVM != null ? _textExpressionVM.CodeBlock : _calcAttribute.CodeBlock, 
                            (LabelExpressionEngine)_inputExpressionType.Tag);
                    }
                }
                _isDirty = true;
            }
        }

        public ObservableCollection<ComboBoxItem> InputSets
        {
            // Built once, then cached until Cleanup or ResetAttribute sets it to null. The
            // createdInStep and modifiedInStep entries appear only for PostCalcAttribute, and the
            // all entry never appears. For example, for ExecCalcAttribute an entry keyed
            // createdInStep is skipped. Named selection sets come after the predefined ones and
            // use the name as both Content and Tag.
            get
            {
                if (_inputSets == null)
                {
                    _inputSets = new ObservableCollection<ComboBoxItem>();

                    foreach (var kvp in SelectionSets.PreDefinedSelections)
                    {
                        var show = true;
                        if (kvp.Key == "createdInStep" && _actionType != StepActionType.PostCalcAttribute)
                        {
                            show = false;
                        }

                        if (kvp.Key == "modifiedInStep" && _actionType != StepActionType.PostCalcAttribute)
                        {
                            show = false;
                        }

                        if (kvp.Key == "all")
                        {
                            show = false;
                        }

                        if (show)
                        {
                            _inputSets.Add(
                                new ComboBoxItem() { Content = kvp.Value, Tag = kvp.Key }
                            );
                        }

                    }

                    foreach (var namedSelectionSet in SelectionSets.NamedSelectionSets)
                    {
                        _inputSets.Add(
                            new ComboBoxItem() { Content = namedSelectionSet, Tag = namedSelectionSet }
                            );
                    }
                }

                return _inputSets;
            }
        }

        public ComboBoxItem InputTable
        {
            get => _inputTable;
            // Returns early while loading and when the same item is chosen again. The previous
            // field selection is kept, so the builder is rebuilt for that field name against the
            // new map member, but only if a field and an engine are already selected.
            set
            {
                if (_ignore) return;
                if (value == _inputTable) return;

                SetProperty(ref _inputTable, value, () => InputTable);
                if (_inputTable != null)
                {
                    var mapMember = TaskUtil.GetMapMemberFromActiveMapInStep(Step, value.Tag.ToString());

                    if (_inputFieldName != null && _inputExpressionType != null)
                    {
                        InitExpressionBuilder(mapMember, _inputFieldName.Tag.ToString(),
                            _textExpressionVM != null ? _textExpressionVM.Expression : _calcAttribute.Expression,
                            _textExpressionVM != null ? _textExpressionVM.CodeBlock : _calcAttribute.CodeBlock,
                            (LabelExpressionEngine)_inputExpressionType.Tag);
                    }

                    // A setter cannot await, so the field reload for the new table is handed to
                    // Queue.
                    Queue(GetFieldsFromMapMember(mapMember));
                }
                _isDirty = true;
            }
        }

        /// <summary>
        /// Calls TaskUtil.ToObservableCollection on _mapItems each time it is read.
        /// </summary>
        public ObservableCollection<ComboBoxItem> MapItems => TaskUtil.ToObservableCollection(_mapItems);

        public ComboBoxItem InputFieldName
        {
            get => _inputFieldName;
            // Guarded by _ignore but not by an equality check. The rebuild uses the engine from
            // the current InputExpressionType selection and keeps the existing expression text.
            set
            {
                if (_ignore) return;

                SetProperty(ref _inputFieldName, value, () => InputFieldName);
                if (_inputTable != null)
                {
                    var mapMember = TaskUtil.GetMapMemberFromActiveMapInStep(Step, _inputTable.Tag.ToString());

                    if (_inputFieldName != null)
                    {
                        InitExpressionBuilder(mapMember, _inputFieldName.Tag.ToString(), 
                            _textExpressionVM != null ? _textExpressionVM.Expression : _calcAttribute.Expression,
                            _textExpressionVM != null ? _textExpressionVM.CodeBlock : _calcAttribute.CodeBlock,
                            (LabelExpressionEngine)_inputExpressionType.Tag);
                    }
                }

                _isDirty = true;
            }
        }

        /// <summary>
        /// Holds only editable fields, with the alias as Content and the field name as Tag.
        /// </summary>
        public ObservableCollection<ComboBoxItem> FieldNames => TaskUtil.ToObservableCollection(_fieldNames);

        public TextExpressionViewModel ExpressionVM => _textExpressionVM;

        /// <summary>
        /// Unsubscribes before dropping the builder, so later edits in the old instance no longer
        /// mark this view model dirty. The notification lets the view release its binding.
        /// </summary>
        private void CleanupExpressionBuilder()
        {
            if (_textExpressionVM != null)
            {
                _textExpressionVM.PropertyChanged -= OnExpressionPropertyChanged;
                _textExpressionVM = null;
            }
            NotifyPropertyChanged("ExpressionVM");
        }

        private void InitExpressionBuilder(MapMember mapMember, string fieldName, 
            string expression, string codeBlock, LabelExpressionEngine labelExpressionEngine)
        {
            // CleanupExpressionBuilder always sets the builder to null, so the null check below
            // always passes and each call creates a fresh instance.
            CleanupExpressionBuilder();

            if (_textExpressionVM == null)
            {
                _textExpressionVM = new TextExpressionViewModel(mapMember, "");
                _textExpressionVM.PropertyChanged += OnExpressionPropertyChanged;
            }

            // These assignments are made from code and must not count as user edits.
            // ExpressionChanged is reset only after the new text is in place.
            _ignoreExpressionChanges = true;
            _textExpressionVM.FieldToCalc = fieldName;
            _textExpressionVM.Expression = expression;
            _textExpressionVM.CodeBlock = codeBlock;
            _textExpressionVM.UseCodedValue = true;
            _textExpressionVM.ExpressionChanged = false;

            _textExpressionVM.LabelExpressionEngine = labelExpressionEngine;
            // Keeps the engine combo in step with the builder.
            SetLabelExpressionEngine(labelExpressionEngine);

            // Each attribute set name is offered wrapped in hashes. For example, a set named Owner
            // becomes "#Owner#".
            var namedFields = new List<string>();
            foreach (var name in NamedAttributeSets.Names)
            {
                namedFields.Add("#" + name + "#");
            }

            // Only post actions also offer the attribute set names from the step's GetAttribute.
            if (_actionType == StepActionType.PostCalcAttribute)
            {
                foreach (var name in Step.GetAttribute.AttributeSetNames)
                {
                    namedFields.Add("#" + name + "#");
                }
            }

            _textExpressionVM.InsertCustomFields(StepCalcAttributeViewRes.TaskVariables, namedFields.ToArray());

            _ignoreExpressionChanges = false;
            // Notifies only after the builder is fully configured, so the view binds the finished
            // instance.
            NotifyPropertyChanged("ExpressionVM");
        }

        private void OnExpressionPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs ea)
        {
            // Only Expression and CodeBlock changes mark the panel dirty. Changes to other
            // properties, such as FieldToCalc, do not.
            if (_ignoreExpressionChanges) return;

            if (ea.PropertyName == "Expression")
            {
                _isDirty = true;
            }
            if (ea.PropertyName == "CodeBlock")
            {
                _isDirty = true;
            }
        }

        /// <summary>
        /// Clears the action item and all selections by writing the fields directly, which raises
        /// no property notifications. It then installs a blank builder, and it leaves _isDirty
        /// unchanged.
        /// </summary>
        private void ResetAttribute()
        {
            _ignore = true;
            _actionItem = null;
            if (_inputSets != null)
            {
                _inputSets.Clear();
                _inputSets = null;
            }

            _inputSelection = null;
            _inputTable = null;
            _inputFieldName = null;
            _inputExpressionType = null;

            InitExpressionBuilder(null, " ", "", "", LabelExpressionEngine.Python);
            _ignore = false;
        }

        private void CollectItemsFromMap(Map map)
        {
            if (_mapItems != null)
            {
                _mapItems.Clear();
                _mapItems = null;
            }
            // The first notification fires with the empty list, so the view clears even when the
            // map is null. The second fires after filling it.
            _mapItems = new List<ComboBoxItem>();
            NotifyPropertyChanged("MapItems");
            if (map != null)
            {
                var itemDictionary = TaskUtil.CollectMapMemberDictionaryFromMap(map, true, true);
                               
                foreach (var item in itemDictionary)
                {
                    // The dictionary value is the displayed name, and the key goes in Tag.
                    // InputTable and ParseActionItem use that key as the map member path.
                    _mapItems.Add(
                        new ComboBoxItem
                        {
                            Content = item.Value,
                            Tag = item.Key
                        }
                    );
                }

                NotifyPropertyChanged("MapItems");
            }
        }

        private async Task GetFieldsFromMapMember(MapMember mapMember)
        {
            // The old list is dropped before awaiting, so _fieldNames stays null until the new
            // list is assigned.
            if (_fieldNames != null)
            {
                _fieldNames.Clear();
                _fieldNames = null;
            }

            IReadOnlyList<ArcGIS.Core.Data.Field> fieldList = await TaskUtil.GetFields(mapMember);

            // Keeps editable fields only and stores Name in Tag, the value that ParseActionItem
            // matches and PopulateActionItemFromUI saves. SetProperty publishes the list as
            // FieldNames.
            SetProperty(ref _fieldNames, TaskUtil.Safe(fieldList).Where(f => f.IsEditable).Select(f =>
            {
                ComboBoxItem item = new ComboBoxItem();
                item.Content = f.AliasName;
                item.Tag = f.Name;
                return item;
            }).ToList(), () => FieldNames);
        }
    }
}
