/*
 * Edits the change reporter preference, which is a list of tables, each with its chosen fields.
 * The table selector's checked names live in SelectedTables; adding a name creates a table view
 * model holding the workspace's fields, and removing one drops it. Any change to Tables or to a
 * table's Fields rebuilds the model's table list through PropagateTables and refreshes Modified
 * and Complete. Choosing a table in the selector sets SelectedTable, and that change reloads the
 * field selector from the workspace. SetModelProperties reloads everything from the model's
 * original values, both at construction and on undo.
 */
using ArcGIS.Desktop.Aviation.Controls.Selectors;
using ArcGIS.Desktop.Aviation.Models.Preferences;
using ArcGIS.Desktop.Aviation.Utilities;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Aviation.ViewModels.Preferences
{
    internal class ChangeReporterVM : PreferenceViewModel
    {
        private ChangeReporterPreference _model => Model as ChangeReporterPreference;
        private string _ConnectionString;
        private AviationWorkspace _Workspace;

        private ObservableCollection<ChangeReporterTableViewModel> _Tables;
        public ObservableCollection<ChangeReporterTableViewModel> Tables
        {
            get { return _Tables; }
            set { SetProperty(ref _Tables, value, "Tables"); }
        }

        private ObservableCollection<string> _SelectedTables;
        public ObservableCollection<string> SelectedTables
        {
            get { return _SelectedTables; }
            set { SetProperty(ref _SelectedTables, value, "SelectedTables"); }
        }

        private SelectorViewModel _FieldsSelector;
        public SelectorViewModel FieldSelector
        {
            get { return _FieldsSelector; }
            set { SetProperty(ref _FieldsSelector, value, "FieldSelector"); }
        }

        private SelectorViewModel _TableSelector;
        public SelectorViewModel TableSelector
        {
            get { return _TableSelector; }
            set { SetProperty(ref _TableSelector, value, "TableSelector"); }
        }

        private ChangeReporterTableViewModel _SelectedTable;
        public ChangeReporterTableViewModel SelectedTable
        {
            get { return _SelectedTable; }
            set { SetProperty(ref _SelectedTable, value, "SelectedTable"); }
        }

        /// <summary>
        /// SetModelProperties runs before any handler is attached, so filling Tables and
        /// SelectedTables at start neither writes back to the model nor triggers the table-creation
        /// path.
        /// </summary>
        public ChangeReporterVM(ChangeReporterPreference model, AviationWorkspace aviationWorkspace) : base(model)
        {
            Model = model;
            _Workspace = aviationWorkspace;
            _FieldsSelector = new SelectorViewModel($"{SelectedTable} Fields");
            _TableSelector = new SelectorViewModel("Tables");
            _Tables = new ObservableCollection<ChangeReporterTableViewModel>();
            _SelectedTables = new ObservableCollection<string>();
            SetModelProperties();
            PropertyChanged += OnPropertyChanged;
            Tables.CollectionChanged += OnTablesCollectionChanged;
            SelectedTables.CollectionChanged += OnSelectedTablesCollectionChanged;
            TableSelector.ItemSelected += OnTableSelected;
            TableSelector.DisableSelectAll();
        }

        ~ChangeReporterVM()
        {
            PropertyChanged -= OnPropertyChanged;
            TableSelector.ItemSelected -= OnTableSelected;
        }

        /// <summary>
        /// Runs the base handler first, then awaits the async reaction to the same change.
        /// </summary>
        protected override async void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(sender, e);
            await OnPropertyChangedAsync(sender, e);
        }

        /// <summary>
        /// Only a SelectedTable change matters: null clears the field choices; otherwise every
        /// field of the table is fetched, the table's own Fields collection is handed to the
        /// selector as the selected set, and FieldSelector is then announced as changed.
        /// </summary>
        private async Task OnPropertyChangedAsync(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedTable")
            {
                if (SelectedTable == null)
                {
                    FieldSelector.Selectables.Clear();
                }
                else
                {
                    var fields = await _Workspace.GetFieldsAsync(SelectedTable.Name, false);
                    var selectedFields = SelectedTable.Fields;
                    FieldSelector.UpdateSelector(fields, ref selectedFields);
                }

                NotifyPropertyChanged("FieldSelector");
            }
        }

        /// <summary>
        /// Rebuilds the whole model table list from the view models, copying each Fields collection
        /// into a new list, so the model does not hold the view's observable collections.
        /// </summary>
        private void PropagateTables()
        {
            var changeReporterTables = new System.Collections.Generic.List<ChangeReporterTable>();
            foreach (var changedTable in Tables)
            {
                var model = new ChangeReporterTable();
                model.Name = changedTable.Name;
                model.Fields = new System.Collections.Generic.List<string>(changedTable.Fields);
                changeReporterTables.Add(model);
            }

            _model.Tables = new System.Collections.Generic.List<ChangeReporterTable>(changeReporterTables);

            Modified = _model.IsEdited;
            Complete = _model.IsComplete;
        }

        private void OnTablesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            PropagateTables();
        }

        private void OnFieldsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            PropagateTables();
        }

        /// <summary>
        /// Only Add and Remove actions are handled, so a Reset raised by SelectedTables.Clear is
        /// ignored.
        /// </summary>
        private async void OnSelectedTablesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (string table in e.NewItems)
                {
                    // A name already present in Tables ends the whole handler, leaving any further
                    // new names in this event unprocessed.
                    if (Tables.Any(t => t.Name.Equals(table)))
                    {
                        return;
                    }

                    ChangeReporterTableViewModel model = await ChangeReporterTableViewModel.CreateAsync(table, _Workspace);
                    // Rechecked after the await because the selection may have changed meanwhile:
                    // if the name was deselected, or another pass already added it, the fetched
                    // view model is dropped.
                    if (!SelectedTables.Contains(table) || Tables.Any(t => t.Name.Equals(table)))
                    {
                        continue;
                    }
                    model.Fields.CollectionChanged += OnFieldsCollectionChanged;
                    Tables.Add(model);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (string table in e.OldItems)
                {
                    // Unhooks the field handler before removal so a dropped table's edits stop
                    // reaching PropagateTables; a name with no matching table ends the handler.
                    ChangeReporterTableViewModel modelToDrop = Tables.Where(t => t.Name.Equals(table)).FirstOrDefault();
                    if (modelToDrop == null)
                    {
                        return;
                    }

                    modelToDrop.Fields.CollectionChanged -= OnFieldsCollectionChanged;
                    Tables.Remove(modelToDrop);
                }
            }
        }

        private void OnTableSelected(object sender, string e)
        {
            SelectedTable = Tables.Where(t => t.Name.Equals(e)).FirstOrDefault();
        }

        /// <summary>
        /// On undo the handlers are attached, so each Tables.Add propagates to the model, and each
        /// SelectedTables.Add reaches the Add branch, which finds the table already present and
        /// returns.
        /// </summary>
        public void SetModelProperties()
        {
            var tables = _model.GetOriginalValue("Tables") as System.Collections.Generic.List<ChangeReporterTable>;
            Tables.Clear();
            SelectedTables.Clear();
            foreach (var model in tables)
            {
                ChangeReporterTableViewModel vm = new ChangeReporterTableViewModel(model);
                vm.Fields.CollectionChanged += OnFieldsCollectionChanged;
                Tables.Add(vm);
                SelectedTables.Add(model.Name);
            }

            NotifyPropertyChanged("Tables");
            // Resets the current table; the field selector is then given an empty list until a
            // table is chosen again.
            SelectedTable = null;
            TableSelector.UpdateSelector(_Workspace.GetVersionedDatasets(true, new System.Collections.Generic.HashSet<string>() { "AirwayFloors", "AIS_AirwayFloors" }), ref _SelectedTables);
            var fields = new ObservableCollection<string>();
            FieldSelector.UpdateSelector(new System.Collections.Generic.List<string>(), ref fields);
        }

        protected override void UndoAllChanges()
        {
            base.UndoAllChanges();
            SetModelProperties();
        }

        public async void AddTable(string tableName)
        {
        }

        public async void RemoveTablePairing(string tablename)
        {
        }
    }
}
