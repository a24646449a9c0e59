/*
 * Backs a summary-table preference editor. It mirrors a SummaryTablePreference into bindable
 * properties, lets the user pick a source table, a target table, related tables, key fields and
 * source-to-target field mappings, and writes each edit back to the model. After construction,
 * InitializeAsync must run once: it creates the collections, loads table options and field lists
 * from the AviationWorkspace, fills the properties through SetModelProperties, and only then
 * attaches the collection handlers. From then on, collection and row changes flow through the
 * Propagate methods into the model and refresh Modified and Complete, while SourceTable and
 * TargetTable changes are checked against the workspace's field lists. The FROM list handed to the
 * optional query builder is rebuilt from Tables plus SourceTable.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Aviation.Controls.QueryBuilder;
using ArcGIS.Desktop.Aviation.Controls.Selectors;
using ArcGIS.Desktop.Aviation.Models.Preferences;
using ArcGIS.Desktop.Aviation.Utilities;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using ArcGIS.Desktop.Internal.Models.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ArcGIS.Desktop.Aviation.ViewModels.Preferences
{
    internal class SummaryTableVM : PreferenceViewModel, IQuery
    {
        /// <summary>
        /// Serves both as the selector's title and as the key under which InitializeAsync and
        /// SetModelProperties read the saved table list, so changing it also changes that lookup.
        /// </summary>
        private const string SelectorTitle = "Tables";

        private AviationWorkspace _workspace;
        private List<AviationTable> _TempSelectedTables = new List<AviationTable>();
        /// <summary>
        /// False while SetModelProperties copies model values in; the SourceTable check reads it
        /// before rebuilding the query, because SetModelProperties rebuilds the query itself at its
        /// end.
        /// </summary>
        private bool _modelPropertiesLoaded = false;
        /// <summary>
        /// Fields of the current source table, replaced only when a table passes the MAPID_TXT
        /// check; AllFields lists them before the related tables' fields.
        /// </summary>
        private List<string> _sourceTableFields = new List<string>();

        /// <summary>
        /// Null if the base model is not a SummaryTablePreference; every model read and write in
        /// this class goes through it.
        /// </summary>
        private SummaryTablePreference _model => base.Model as SummaryTablePreference;

        #region Ctor

        /// <summary>
        /// Only stores dependencies; the collections stay null until InitializeAsync runs. Without
        /// a query builder, UpdateQueryBuilder still sets FromClause but passes it to no one.
        /// </summary>
        public SummaryTableVM(SummaryTablePreference model, AviationWorkspace aviationWorkspace, IQueryBuilder queryBuilder = null)
            : base(model)
        {
            _workspace = aviationWorkspace;
            if (queryBuilder != null)
            {
                QueryBuilder = queryBuilder;
            }

            QueryType = QueryType.ADVANCED_QUERY;
        }

        /// <summary>
        /// Detaches the handlers on this instance's own PropertyChanged and on the field-map and
        /// key-field collections.
        /// </summary>
        ~SummaryTableVM()
        {
            this.PropertyChanged -= OnPropertyChanged;

            // The collections are created in InitializeAsync, so they are null if it never ran.
            if (_FieldMap != null)
                _FieldMap.CollectionChanged -= OnFieldMapCollectionChanged;
            if (_KeyFields != null)
                _KeyFields.CollectionChanged -= KeyFields_CollectionChanged;
        }

        /// <summary>
        /// Source options come from GetCartoDatasets; table options are all datasets except
        /// unattributed relationship classes, sorted. Except also drops duplicates, so datasets [B,
        /// A, T, A] with relationship classes [T] give [A, B].
        /// </summary>
        public async Task InitializeAsync()
        {
            _KeyFields = new ObservableCollection<SummaryTableKeyField>();

            _Tables = new ObservableCollection<string>();

            _SourceOptions = new List<string>(_workspace.GetCartoDatasets());

            List<string> allTables = _workspace.GetDatasets();
            List<string> topologies = _workspace.GetUnattributedRelationshipClasses();
            _TableOptions = allTables.Except(topologies).ToList();
            _TableOptions.Sort();

            _TableSelector = new SelectorViewModel(SelectorTitle);

            _TableSelector.DisableSelectAll();

            _TableFields = new ObservableDictionary<string, List<string>>();
            _FieldMap = new ObservableCollection<SummaryTableFieldMapping>();

            // The saved tables' field lists are fetched here, one await at a time, because the
            // Tables handler that would otherwise fetch them is attached only at the end of this
            // method; the Tables.Add calls in the first SetModelProperties therefore fetch
            // nothing.
            var tables = _model.GetOriginalValue(SelectorTitle) as List<string>;

            if (tables != null)
            {
                foreach (var table in tables.ToList())
                {
                    var fields = await _workspace.GetFieldsAsync(table);
                    TableFields[table] = fields;
                }
            }
            SetModelProperties();

            // Handlers are attached only after the first SetModelProperties, so its Clear and Add
            // calls do not write the just-loaded values back to the model.
            _FieldMap.CollectionChanged += OnFieldMapCollectionChanged;
            _KeyFields.CollectionChanged += KeyFields_CollectionChanged;

            _Tables.CollectionChanged += OnTablesCollectionChanged;
            _TableFields.CollectionChanged += OnTableFieldsCollectionChanged;
        }

        /// <summary>
        /// Copies the model into this view-model; UndoAllChanges calls it again once the handlers
        /// are attached, and then each Clear and Add writes its intermediate state back to the
        /// model. Scalar values come from the model's properties, while key fields, tables and the
        /// field map come from GetOriginalValue.
        /// </summary>
        protected override void SetModelProperties()
        {
            _modelPropertiesLoaded = false;

            base.SetModelProperties();

            SourceTable = _model.SourceTable;
            TargetTable = _model.TargetTable;
            Filter = _model.Filter;
            Panels = _model.Panels;

            // Provisional value; UpdateQueryBuilder at the end of this method replaces it with a
            // list that also includes SourceTable.
            FromClause = string.Join(',', _model.GetOriginalValue(SelectorTitle) as List<string> ?? new List<string>());

            var preferences = _model.GetOriginalValue("KeyFields") as List<string>;

            KeyFields.Clear();

            if (preferences != null)
            {
                foreach (string preference in preferences.ToList())
                {
                    // Each saved key field becomes a row whose own property changes push the whole
                    // list back through PropagateKeyFields.
                    var vm = new SummaryTableKeyField(preference);

                    vm.PropertyChanged += OnKeyFieldChanged;
                    KeyFields.Add(vm);
                }
            }

            var tables = _model.GetOriginalValue(SelectorTitle) as List<string>;

            Tables.Clear();

            if (tables != null)
            {
                foreach (var t in tables.ToList())
                {
                    Tables.Add(t);
                }
            }

            // Each entry maps a target field to either a plain string naming a source field or an
            // object with value and isexpression keys, the shapes PropagateFieldMap writes; the
            // value may be a string, a Dictionary or a JsonElement holding either shape, and any
            // other type yields an empty source.
            var fieldMap = _model.GetOriginalValue("FieldMap") as Dictionary<string, object>;

            _FieldMap.Clear();

            if (fieldMap != null)
            {

                SummaryTableFieldMapping mapping = null;

                foreach (var kvp in fieldMap)
                {
                    // For example, NAME mapped to the string SRC_NAME gives a plain mapping from
                    // SRC_NAME, while LABEL mapped to an object with isexpression true gives an
                    // expression mapping whose source is the value text.
                    string target = kvp.Key;
                    string source = string.Empty;

                    bool isExpression = false;

                    if (kvp.Value is string)
                    {
                        source = kvp.Value as string;
                    }
                    else if (kvp.Value is Dictionary<string, object>)
                    {
                        // The Dictionary indexer throws if either key is missing and bool.Parse
                        // accepts only true or false in any letter case, so a partial entry stops
                        // the load here.
                        source = ((Dictionary<string, object>)kvp.Value)["value"] as string;
                        isExpression = bool.Parse(((Dictionary<string, object>)kvp.Value)["isexpression"].ToString());

                    }
                    else if (kvp.Value is System.Text.Json.JsonElement)
                    {
                        var jsonVal = (System.Text.Json.JsonElement)kvp.Value;

                        if (jsonVal.ValueKind == System.Text.Json.JsonValueKind.String)
                        {
                            source = jsonVal.ToString();
                        }
                        else if (jsonVal.ValueKind == System.Text.Json.JsonValueKind.Object)
                        {
                            System.Text.Json.JsonElement valueElement;
                            // Unlike the Dictionary branch, missing keys are tolerated here:
                            // source stays empty and isExpression stays false.
                            if (jsonVal.TryGetProperty("value", out valueElement)){
                                source = valueElement.ToString();
                            }


                            System.Text.Json.JsonElement isExprElement;
                            if (jsonVal.TryGetProperty("isexpression", out isExprElement))
                            {
                                // A JSON boolean and a JSON string holding true or false both
                                // parse here.
                                isExpression = bool.Parse(isExprElement.ToString());
                            }
                        }
                    }

                    // IsExpression is set before the handler is attached, so setting it triggers
                    // no PropagateFieldMap call.
                    mapping = new SummaryTableFieldMapping(target, source);
                    mapping.IsExpression = isExpression;
                    
                    if (mapping != null)
                    {
                        mapping.PropertyChanged += OnMappingChanged;

                        _FieldMap.Add(mapping);
                    }
                }

                NotifyPropertyChanged(() => FieldMap);
            }

            // The backing field is passed by ref, so if the selector reassigns it, the Tables
            // setter and its change notification are bypassed.
            TableSelector.UpdateSelector(_TableOptions, ref _Tables);

            // Modified and Complete are re-read from the model after loading rather than worked
            // out here.
            Modified = _model.IsEdited;
            Complete = _model.IsComplete;

            UpdateQueryBuilder();

            _modelPropertiesLoaded = true;
        }

        /// <summary>
        /// Rebuilds FromClause from Tables plus SourceTable and hands this instance, as the IQuery,
        /// to the query builder.
        /// </summary>
        private void UpdateQueryBuilder()
        {
            var uniqueTables = new HashSet<string>(Tables.ToList());
            // A set source table is always part of the FROM list, even when no related tables are
            // chosen; the set drops it if it is already among them. With Tables = [A, B] and
            // SourceTable = A, FromClause is "A,B".
            if (SourceTable != null)
            {
                uniqueTables.Add(SourceTable);
            }

            // The set is empty only when no tables are chosen and no source table is set.
            if (uniqueTables.Count > 0)
            {
                FromClause = string.Join(',', uniqueTables);
            }
            else
            {
                // Reached only when SourceTable is null, so FromClause becomes null.
                FromClause = SourceTable;
            }

            if (QueryBuilder != null)
            {
                this.QueryBuilder.UpdateQuery(this);
            }
        }

        #endregion Ctor

        #region Events

        /// <summary>
        /// Runs the base handling first, then starts the field checks without awaiting them, so
        /// this returns before the workspace lookups finish.
        /// </summary>
        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(sender, e);
            OnPropertyChangedAsync(e);
        }

        /// <summary>
        /// Because this is async void, results reach the properties whenever the lookups complete,
        /// and a later change can finish before an earlier one.
        /// </summary>
        private async void OnPropertyChangedAsync(PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(SourceTable):
                    if (SourceTable != null)
                    {
                        // Validity is cleared before the check, so a table lacking MAPID_TXT
                        // (compared ignoring case) leaves SelectedSourceTableValid false, and the
                        // early return keeps _sourceTableFields and FromClause as they were.
                        var fields = await _workspace.GetFieldsAsync(SourceTable, false);

                        SelectedSourceTableValid = false;

                        if (!fields.Any(f => f.Equals("MAPID_TXT", StringComparison.InvariantCultureIgnoreCase)))
                        {
                            return;
                        }

                        var allFields = await _workspace.GetFieldsAsync(SourceTable);
                        _sourceTableFields = allFields;

                        SelectedSourceTableValid = true;

                        NotifyPropertyChanged(() => AllFields);

                        // The flag is read after both awaits, so it reflects whether loading has
                        // finished by the time the lookups return.
                        if(_modelPropertiesLoaded)
                        {
                            UpdateQueryBuilder();
                        }
                    }

                    break;
                case nameof(TargetTable):
                    if (TargetTable != null)
                    {
                        List<string> targetFields = await _workspace.GetFieldsAsync(TargetTable, false);

                        List<object> paramsList = new List<object> { "CHARTID_TXT", "PREFERENCE_TXT", ("PANELS", "PANELID_TXT") };
                        // Validity is cleared first; only a target that passes FieldsExist with
                        // these entries gets the fields fetched above published, as a new
                        // TargetFields collection.
                        SelectedTargetTableValid = false;

                        if (!_workspace.FieldsExist(TargetTable, paramsList))
                        {
                            return;
                        }

                        SelectedTargetTableValid = true;

                        TargetFields = new ObservableCollection<string>(targetFields);
                    }
                    break;

            }
        }

        /// <summary>
        /// Writes a copy of Tables to the model, then re-reads Modified and Complete, which the
        /// model derives.
        /// </summary>
        private void PropagateTables()
        {
            _model.Tables = new List<string>(Tables);
            Modified = _model.IsEdited;
            Complete = _model.IsComplete;
        }

        /// <summary>
        /// Keeps TableFields keyed by exactly the chosen tables. On Add, each new table's fields
        /// are awaited in turn, so PropagateTables runs only after all fetches; the indexer
        /// overwrites any existing entry. Replace and Move change no field lists but still
        /// propagate.
        /// </summary>
        private async void OnTablesCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                foreach (string table in e.NewItems)
                {
                    var fields = await _workspace.GetFieldsAsync(table);
                    TableFields[table] = fields;
                }
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {

                foreach (string table in e.OldItems)
                {
                    if (TableFields.ContainsKey(table))
                    {
                        TableFields.Remove(table);
                    }
                }
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                // A Reset, as raised by Tables.Clear, removes every key no longer in Tables; after
                // a Clear that is all of them, so TableFields {A, B} becomes empty. Keys are
                // copied with ToList first because the dictionary changes inside the loop.
                foreach (string table in TableFields.Select(t => t.Key).ToList())
                {
                    if (!Tables.Contains(table))
                    {
                        TableFields.Remove(table);
                    }
                }
            }


            PropagateTables();
        }

        /// <summary>
        /// Rebuilds the whole map as target field to source: a plain string for field mappings, or
        /// a value and isexpression pair for expressions, the shapes SetModelProperties reads back.
        /// </summary>
        private void PropagateFieldMap()
        {
            Dictionary<string, object> mapping = new Dictionary<string, object>();
            foreach (var map in FieldMap)
            {
                // A repeated target field aborts the whole write: with rows NAME from A and NAME
                // from B, the model keeps its previous map, and Complete, Modified and
                // SourceFields stay unrefreshed until the targets differ.
                if (mapping.ContainsKey(map.TargetField))
                {
                    return;
                }
                else if (map.IsExpression)
                {
                    Dictionary<string, object> exprpair = new Dictionary<string, object>()
                    {
                        {"value", map.SourceField },
                        {"isexpression", map.IsExpression }
                    };
                    mapping.Add(map.TargetField, exprpair);
                }
                else
                {
                    mapping.Add(map.TargetField, map.SourceField);
                }
            }

            _model.FieldMap = new Dictionary<string, object>(mapping);

            Complete = _model.IsComplete;
            Modified = _model.IsEdited;

            // Recomputed after every map write because it lists the non-expression sources.
            SourceFields = GenerateSourceFields();
        }

        /// <summary>
        /// Row additions and removals here, and edits inside a row through OnMappingChanged, both
        /// rewrite the whole map.
        /// </summary>
        private void OnFieldMapCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            PropagateFieldMap();
        }

        private void OnMappingChanged(object sender, PropertyChangedEventArgs e)
        {
            PropagateFieldMap();
        }

        /// <summary>
        /// Writes the key-field names in row order, blanks and duplicates included, then refreshes
        /// Complete, Modified and SourceFields.
        /// </summary>
        private void PropagateKeyFields()
        {
            List<string> preference = KeyFields.Select(kf => kf.KeyField).ToList();

            _model.KeyFields = new List<string>(preference);

            Complete = _model.IsComplete;
            Modified = _model.IsEdited;

            SourceFields = GenerateSourceFields();
        }

        private void KeyFields_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            PropagateKeyFields();
        }

        private void OnKeyFieldChanged(object sender, PropertyChangedEventArgs e)
        {
            PropagateKeyFields();
        }

        /// <summary>
        /// AllFields is computed on each read, so a change to the per-table field lists only needs
        /// a notification.
        /// </summary>
        private void OnTableFieldsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            NotifyPropertyChanged(() => this.AllFields);
        }

        #endregion Events

        #region New things

        private string _SourceTable;
        /// <summary>
        /// OnPropertyChangedAsync reacts to this name with the MAPID_TXT check and, once loading
        /// has finished, a query rebuild.
        /// </summary>
        public string SourceTable
        {
            get { return _SourceTable; }
            set
            {
                SetProperty(ref _SourceTable, value, () => SourceTable);
            }
        }

        private string _TargetTable;
        public string TargetTable
        {
            get { return _TargetTable; }
            set
            {
                SetProperty(ref _TargetTable, value, () => TargetTable);
            }
        }

        private ObservableCollection<string> _Tables;
        /// <summary>
        /// The handlers from InitializeAsync are attached to the collection instance, so a
        /// collection assigned through this setter carries none of them.
        /// </summary>
        public ObservableCollection<string> Tables
        {
            get { return _Tables; }
            set
            {
                SetProperty(ref _Tables, value, () => Tables);
            }
        }

        /// <summary>
        /// Produced by GenerateSourceFields after each key-field or field-map write; nothing here
        /// reads it back into the model.
        /// </summary>
        private List<string> _SourceFields;
        public List<string> SourceFields
        {
            get { return _SourceFields; }
            set
            {
                SetProperty(ref _SourceFields, value, () => SourceFields);
            }
        }

        private ObservableCollection<SummaryTableKeyField> _KeyFields;
        public ObservableCollection<SummaryTableKeyField> KeyFields
        {
            get { return _KeyFields; }
            set
            {
                SetProperty(ref _KeyFields, value, () => KeyFields);
            }
        }

        private ObservableCollection<SummaryTableFieldMapping> _FieldMap;
        public ObservableCollection<SummaryTableFieldMapping> FieldMap
        {
            get { return _FieldMap; }
            set
            {
                SetProperty(ref _FieldMap, value, () => FieldMap);
            }
        }

        private string _Filter;
        public string Filter
        {
            get { return _Filter; }
            set
            {
                SetProperty(ref _Filter, value, () => Filter);
            }
        }

        private bool _Panels;
        public bool Panels
        {
            get { return _Panels; }
            set
            {
                SetProperty(ref _Panels, value, () => Panels);
            }
        }

        /// <summary>
        /// True only after the target passes FieldsExist; each new check clears it first.
        /// </summary>
        private bool _SelectedTargetTableValid;
        public bool SelectedTargetTableValid
        {
            get { return _SelectedTargetTableValid; }
            set
            {
                SetProperty(ref _SelectedTargetTableValid, value, () => SelectedTargetTableValid);
            }
        }

        /// <summary>
        /// True only after the source table has a MAPID_TXT field; each new check clears it first.
        /// </summary>
        private bool _SelectedSourceTableValid;
        public bool SelectedSourceTableValid
        {
            get { return _SelectedSourceTableValid; }
            set
            {
                SetProperty(ref _SelectedSourceTableValid, value, () => SelectedSourceTableValid);
            }
        }

        private SummaryTableKeyField _SelectedKeyField;
        public SummaryTableKeyField SelectedKeyField
        {
            get { return _SelectedKeyField; }
            set { SetProperty(ref _SelectedKeyField, value, () => SelectedKeyField); }
        }

        private SelectorViewModel _TableSelector;
        public SelectorViewModel TableSelector
        {
            get { return _TableSelector; }
            set
            {
                SetProperty(ref _TableSelector, value, () => TableSelector);
            }
        }

        private List<string> _SourceOptions = new List<string>();
        public List<string> SourceOptions
        {
            get { return _SourceOptions; }
            set
            {
                SetProperty(ref _SourceOptions, value, () => SourceOptions);
            }
        }

        private List<string> _TableOptions = new List<string>();
        public List<string> TableOptions
        {
            get { return _TableOptions; }
            set
            {
                SetProperty(ref _TableOptions, value, () => TableOptions);
            }
        }

        private SummaryTableFieldMapping _SelectedFieldMapping;
        public SummaryTableFieldMapping SelectedFieldMapping
        {
            get { return _SelectedFieldMapping; }
            set { SetProperty(ref _SelectedFieldMapping, value, () => SelectedFieldMapping); }
        }

        private ObservableCollection<string> _TargetFields;
        public ObservableCollection<string> TargetFields
        {
            get { return _TargetFields; }
            set
            {
                SetProperty(ref _TargetFields, value, () => TargetFields);
            }
        }

        /// <summary>
        /// Maps each chosen table name to its field names; AllFields flattens the values.
        /// </summary>
        private ObservableDictionary<string, List<string>> _TableFields;
        public ObservableDictionary<string, List<string>> TableFields
        {
            get { return _TableFields; }
            set
            {
                SetProperty(ref _TableFields, value, () => TableFields);
            }
        }

        public IQueryBuilder QueryBuilder { get; set; }

        public QueryType QueryType { get; set; }

        /// <summary>
        /// Plain auto-property with no change notification; the query builder receives it through
        /// UpdateQuery.
        /// </summary>
        public string FromClause { get; set; }

        /// <summary>
        /// Source-table fields first, then each chosen table's fields in dictionary order, with
        /// duplicates kept; both parts fall back to empty, so before InitializeAsync this returns
        /// an empty list.
        /// </summary>
        public List<string> AllFields
        {
            get
            {
                var dictFields = (TableFields ?? new ObservableDictionary<string, List<string>>())
                                            .SelectMany(t => t.Value)
                                            .ToList();
                var sourceFields = _sourceTableFields ?? new List<string>();

                return sourceFields.Concat(dictFields).ToList();
            }
        }

        #endregion New things

        #region Methods

        private void RemoveSource(AviationTable source, bool sourceTableUpdated = false)
        {
        }

        /// <summary>
        /// Refuses a new row while any row has a blank target; the Add itself triggers
        /// PropagateFieldMap through the collection handler.
        /// </summary>
        private void NewFieldMapping()
        {
            if (FieldMap.Any(f =>
                string.IsNullOrWhiteSpace(f.TargetField)))
            {
                return;
            }

            SummaryTableFieldMapping mapping = new SummaryTableFieldMapping("", "");
            mapping.PropertyChanged += OnMappingChanged;
            FieldMap.Add(mapping);
        }

        /// <summary>
        /// Removes the selected mapping; with none selected, SelectedFieldMapping is null and
        /// nothing is removed.
        /// </summary>
        private void DeleteFieldMapping()
        {
            if (SelectedFieldMapping == null)
            {
                return;
            }

            // The handler is detached before removal so the removed row can no longer push
            // changes; the Remove then rewrites the map through the collection handler.
            SelectedFieldMapping.PropertyChanged -= OnMappingChanged;
            FieldMap.Remove(SelectedFieldMapping);
        }

        /// <summary>
        /// Unlike NewFieldMapping there is no blank check, so several empty key fields can be
        /// added, and each is written to the model as an empty string.
        /// </summary>
        private void NewKeyField()
        {
            var vm = new SummaryTableKeyField("");
            vm.PropertyChanged += OnKeyFieldChanged;
            KeyFields.Add(vm);
        }

        /// <summary>
        /// Removes the selected key field; with none selected nothing is removed.
        /// </summary>
        private void DeleteKeyField()
        {
            if (SelectedKeyField == null)
            {
                return;
            }

            SelectedKeyField.PropertyChanged -= OnKeyFieldChanged;
            KeyFields.Remove(SelectedKeyField);
        }

        /// <summary>
        /// SetModelProperties already calls UpdateSelector; this second call repeats it with the
        /// same options and table list.
        /// </summary>
        protected override void UndoAllChanges()
        {
            base.UndoAllChanges();
            SetModelProperties();
            TableSelector.UpdateSelector(_TableOptions, ref _Tables);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Public entry points for the same operations the commands below run.
        /// </summary>
        public void AddFieldMapping()
        {
            NewFieldMapping();
        }
        public void RemoveFieldMapping()
        {
            DeleteFieldMapping();
        }
        public void AddKeyField()
        {
            NewKeyField();
        }

        public void RemoveKeyField()
        {
            DeleteKeyField();
        }

        /// <summary>
        /// Rebuilds FromClause and notifies the query builder from the current Tables and
        /// SourceTable; SetModelProperties and the SourceTable check also do this.
        /// </summary>
        public async void TableSelectionComplete()
        {
            UpdateQueryBuilder();
        }

        /// <summary>
        /// Key fields are deduplicated by the set, but non-expression mapping sources are appended
        /// without deduplication: KeyFields [ID, ID] with mappings ID from ID and LABEL from an
        /// expression give [ID, ID], one entry from each part.
        /// </summary>
        public List<string> GenerateSourceFields()
        {
            var keyFields = new HashSet<string>(KeyFields.Select(kf => kf.KeyField).ToList());

            var sourceFields = FieldMap.Where(f => !f.IsExpression)
                                                .Select(f => f.SourceField);
            var allFields = keyFields.Concat(sourceFields);

            return allFields.ToList();
        }

        /// <summary>
        /// Each command is created on first access and then reused; its can-execute check always
        /// returns true.
        /// </summary>
        private RelayCommand _AddNewFieldMappingCommand;
        public ICommand AddNewFieldMappingCommand
        {
            get
            {
                if (_AddNewFieldMappingCommand == null)
                {
                    _AddNewFieldMappingCommand = new RelayCommand(() => NewFieldMapping(), () => true);
                }

                return _AddNewFieldMappingCommand;
            }
        }

        private RelayCommand _DeleteFieldMappingCommand;
        public ICommand DeleteFieldMappingCommand
        {
            get
            {
                if (_DeleteFieldMappingCommand == null)
                {
                    _DeleteFieldMappingCommand = new RelayCommand(() => DeleteFieldMapping(), () => true);
                }

                return _DeleteFieldMappingCommand;
            }
        }

        private RelayCommand _AddNewKeyFieldCommand;
        public ICommand AddNewKeyFieldCommand
        {
            get
            {
                if (_AddNewKeyFieldCommand == null)
                {
                    _AddNewKeyFieldCommand = new RelayCommand(() => NewKeyField(), () => true);
                }

                return _AddNewKeyFieldCommand;
            }
        }

        private RelayCommand _DeleteKeyFieldCommand;
        public ICommand DeleteKeyFieldCommand
        {
            get
            {
                if (_DeleteKeyFieldCommand == null)
                {
                    _DeleteKeyFieldCommand = new RelayCommand(() => DeleteKeyField(), () => true);
                }

                return _DeleteKeyFieldCommand;
            }
        }

        private RelayCommand _TableSelectionCompleteCommand;
        public ICommand TableSelectionCompleteCommand
        {
            get
            {
                if (_TableSelectionCompleteCommand == null)
                {
                    _TableSelectionCompleteCommand = new RelayCommand(() => TableSelectionComplete(), () => true);
                }

                return _TableSelectionCompleteCommand;
            }
        }

        private RelayCommand _FieldMappingExpressionCommand;
        public ICommand FieldMappingExpressionCommand
        {
            get
            {
                if (_FieldMappingExpressionCommand == null)
                {
                    // Any exception from the expression flow, including the workspace and
                    // deserialization calls, is shown in a message box instead of escaping the
                    // async lambda.
                    _FieldMappingExpressionCommand = new RelayCommand(async () =>
                    {
                        try
                        {
                            await OnFieldMappingExpression();
                        }
                        catch (Exception ex)
                        {
                            ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message);
                        }
                    }, () => true);
                }

                return _FieldMappingExpressionCommand;
            }
        }

        /// <summary>
        /// Opens an Arcade-only expression builder against the source table's data connection; an
        /// empty connection string passes null in its place.
        /// </summary>
        private async Task OnFieldMappingExpression()
        {
            string connection = await _workspace.GetDataConnectionAsync(SourceTable);
            CIMDataConnection cimDataConnection = string.IsNullOrEmpty(connection) ? null : await Util.DeserializeCIMObjectAsync<CIMDataConnection>(connection);

            string currentText;

            // A source that is not a known field name is taken as existing expression text: a
            // source found in AllFields opens the builder blank, while any other text seeds it.
            if (!AllFields.Contains(SelectedFieldMapping.SourceField))
            {
                currentText = SelectedFieldMapping.SourceField;
            }
            else
            {
                currentText = "";
            }

            var engines = new List<LabelExpressionEngine> { LabelExpressionEngine.Arcade };
            var vm = new ExpressionBuilderPopupViewModel(new BasicExpressionViewModel(cimDataConnection, currentText, "Expression", engines, LabelExpressionEngine.Arcade, false, false, false));

            DialogManager.ShowDialog(vm);

            // The mapping changes only when the dialog reports true and returns non-empty text;
            // cancelling, a null result or clearing the text keeps the old source.
            if (vm.DialogResult.GetValueOrDefault() && !string.IsNullOrEmpty(vm.Properties.Expression))
            {
                SelectedFieldMapping.SetExpression(vm.Properties.Expression);
            }
        }

        #endregion Commands
    }
}
