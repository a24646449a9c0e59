/*
 * Edits a route-processing preference: it exposes the model's display options and lets the user
 * pick which fields of a route table and of a cartographic table are selected. The constructor
 * lists candidate tables from the workspace and then calls SetModelProperties, which copies values
 * out of the model and builds the selected-field collections. Below Version 2 the tables are fixed
 * and the selections live in ATSRoute_Fields and ATSRoute_C_Fields. From Version 2 the tables are
 * chosen and the selections live in Route_Fields and Carto_Fields. Each selected-field collection
 * writes itself back to the model on every change, and each table change reloads that table's
 * checkable field options.
 */
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Aviation.Controls.Selectors;
using ArcGIS.Desktop.Aviation.Models;
using ArcGIS.Desktop.Aviation.Models.Preferences;
using ArcGIS.Desktop.Aviation.Utilities;
using ArcGIS.Desktop.Aviation.Views;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace ArcGIS.Desktop.Aviation.ViewModels.Preferences
{
  internal class ProcessRouteViewModel : PreferenceViewModel
  {
    #region Private fields

    private List<string> _ATSRouteFieldOptions;
    private List<string> _ATSRoute_C_FieldOptions;

    private AviationWorkspace _workspace;

    /// <summary>
    /// Counts of started field loads; each load keeps the number it was given and drops its result
    /// once a later load has begun.
    /// </summary>
    private int _routeFieldsLoad;
    private int _cartoFieldsLoad;

    private ObservableCollection<string> _ATSRoute_Fields;
    private ObservableCollection<string> _ATSRoute_C_Fields;
    private bool _HideOverlaps;
    private bool _Concatenate;
    private bool _Offset;
    private double _OffsetValue;

    private string _Route_Table;
    private string _Carto_Table;
    private ObservableCollection<string> _Route_Fields;
    private ObservableCollection<string> _Carto_Fields;

    private SelectorViewModel _ATSRoute_Field_Selector;
    private SelectorViewModel _ATSRoute_C_Field_Selector;

    private List<string> _Route_Table_Options;
    private ObservableCollection<SelectableItem> _Route_Field_Options;

    private List<string> _Carto_Table_Options;
    private ObservableCollection<SelectableItem> _Carto_Field_Options;
    /// <summary>
    /// Null when Model is not a ProcessRoutePreference, so every member that reads it depends on
    /// the constructor's model type.
    /// </summary>
    private ProcessRoutePreference _model => Model as ProcessRoutePreference;

    #endregion Private fields

    #region Constructors

    public ProcessRouteViewModel(ProcessRoutePreference model, AviationWorkspace workspace)
      : base(model)
    {
      // SetModelProperties and the change handlers read the model through _model, which casts this
      // property.
      Model = model;

      // Workspace
      _workspace = workspace;

      // Route tables are the workspace tables whose names do not end in _C or _A, ignoring case,
      // and carto tables are those ending in _C. For example, ATSRoute is a route option,
      // ATSRoute_C is a carto option, and ATSRoute_A is in neither list.
      Route_Table_Options = workspace.GetDatasetsByType(esriDatasetType.esriDTTable)
                              .Where(f => !f.EndsWith("_C", StringComparison.InvariantCultureIgnoreCase))
                              .Where(f => !f.EndsWith("_A", StringComparison.InvariantCultureIgnoreCase))
                              .ToList();

      Carto_Table_Options = workspace.GetDatasetsByType(esriDatasetType.esriDTTable)
                              .Where(f => f.EndsWith("_C", StringComparison.InvariantCultureIgnoreCase)).ToList();

      // Runs last because the field loads it starts read _workspace.
      SetModelProperties();
    }

    /// <summary>
    /// Detaches the two handlers that copy the Version 1 selections into the model.
    /// </summary>
    ~ProcessRouteViewModel()
    {
      if (_ATSRoute_Fields != null)
      {
        _ATSRoute_Fields.CollectionChanged -= OnATSRouteFieldsChanged;
      }
      if (_ATSRoute_C_Fields != null)
      {
        _ATSRoute_C_Fields.CollectionChanged -= OnATSRoute_CFieldsChanged;
      }
    }

    #endregion Constructors

    #region Protected methods

    protected override void SetModelProperties()
    {
      base.SetModelProperties();

      Version = _model.Version;
      HideOverlaps = _model.HideOverlaps;
      Concatenate = _model.Concatenate;
      Offset = _model.Offset;
      OffsetValue = _model.OffsetValue;

      // Below Version 2 the table names are fixed and written to the backing fields, so no
      // table-change notification fires; the two loads are therefore started explicitly at the end
      // of this branch.
      if (Version < 2)
      {
        _Route_Table = "ATSRoute";
        _Carto_Table = "ATSRoute_C";

        if (_model.GetOriginalValue("ATSRoutes_Fields") is List<string> atsRouteFields)
        {
          // The old collection is unhooked before it is replaced, so later edits to it no longer
          // overwrite the model's list.
          if (_ATSRoute_Fields != null)
          {
            _ATSRoute_Fields.CollectionChanged -= OnATSRouteFieldsChanged;
          }

          _ATSRoute_Fields = new ObservableCollection<string>(atsRouteFields);

          _ATSRoute_Fields.CollectionChanged += OnATSRouteFieldsChanged;
        }
        else
        {
          _ATSRoute_Fields = new ObservableCollection<string>();
          _ATSRoute_Fields.CollectionChanged += OnATSRouteFieldsChanged;
        }

        if (_model.GetOriginalValue("ATSRoutesC_Fields") is List<string> atsRouteCFields)
        {
          if (_ATSRoute_C_Fields != null)
          {
            _ATSRoute_C_Fields.CollectionChanged -= OnATSRoute_CFieldsChanged;
          }

          _ATSRoute_C_Fields = new ObservableCollection<string>(atsRouteCFields);

          _ATSRoute_C_Fields.CollectionChanged += OnATSRoute_CFieldsChanged;
        }
        else
        {
          _ATSRoute_C_Fields = new ObservableCollection<string>();
          _ATSRoute_C_Fields.CollectionChanged += OnATSRoute_CFieldsChanged;
        }

        GetRouteTableFieldsAsync();
        GetCartoTableFieldsAsync();
      }

      // From Version 2 the model stores the chosen table names and their selections under their
      // own keys. A missing table name falls back to ATSRoute or ATSRoute_C with an empty
      // selection.
      if (Version >= 2)
      {
        if (_model.GetOriginalValue("Route_Table") is string routeTable)
        {
          _Route_Table = routeTable;

          if (_Route_Fields != null)
          {
            _Route_Fields.CollectionChanged -= RouteFields_CollectionChanged;
          }

          // A stored table without stored fields starts with an empty selection.
          if (_model.GetOriginalValue("Route_Fields") is List<string> routeFields)
          {
            _Route_Fields = new ObservableCollection<string>(routeFields);
          }
          else
          {
            _Route_Fields = new ObservableCollection<string>();
          }

          _Route_Fields.CollectionChanged += RouteFields_CollectionChanged;

          // The table was written to the backing field, so this notification is what reaches
          // OnPropertyChanged and starts the field load, after Route_Fields already holds the
          // model's selection.
          NotifyPropertyChanged("Route_Table");
        }
        else
        {
          // Goes through the setter, so the change notification starts the field load before
          // Route_Fields is replaced just below.
          Route_Table = "ATSRoute";
          Route_Fields = new ObservableCollection<string>();
          Route_Fields.CollectionChanged += RouteFields_CollectionChanged;
        }

        if (_model.GetOriginalValue("Carto_Table") is string cartoTable)
        {
          _Carto_Table = cartoTable;

          if (_Carto_Fields != null)
          {
            _Carto_Fields.CollectionChanged -= CartoFields_CollectionChanged;
          }

          if (_model.GetOriginalValue("Carto_Fields") is List<string> cartoFields)
          {
            _Carto_Fields = new ObservableCollection<string>(cartoFields);
          }
          else
          {
            _Carto_Fields = new ObservableCollection<string>();
          }

          _Carto_Fields.CollectionChanged += CartoFields_CollectionChanged;

          NotifyPropertyChanged("Carto_Table");
        }
        else
        {
          Carto_Table = "ATSRoute_C";
          Carto_Fields = new ObservableCollection<string>();
          Carto_Fields.CollectionChanged += CartoFields_CollectionChanged;
        }
      }

      // Refreshes the state flags from the model after all values are copied in.
      Modified = _model.IsEdited;
      Complete = _model.IsComplete;
    }

    /// <summary>
    /// A change of the chosen route or carto table reloads that table's field options; other
    /// properties go only to the base handler.
    /// </summary>
    protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      base.OnPropertyChanged(sender, e);

      switch (e.PropertyName)
      {
        case "Route_Table":
          GetRouteTableFieldsAsync();
          break;

        case "Carto_Table":
          GetCartoTableFieldsAsync();
          break;
      }
    }

    #endregion Protected methods

    #region Private methods

    /// <summary>
    /// Loads the columns of the chosen route table and marks those already selected. This is async
    /// void, so its exceptions are not returned to a caller; when loads overlap, only the latest
    /// one fills the option list.
    /// </summary>
    private async void GetRouteTableFieldsAsync()
    {
      // Example: a first load gets 1, then a table change starts load 2. When load 1 finishes, 1
      // differs from 2, so it returns without adding options.
      int load = ++_routeFieldsLoad;

      // Created on the first load and reused afterwards; clearing it before the await leaves the
      // list empty while the fields are read.
      Route_Field_Options ??= new ObservableCollection<SelectableItem>();

      Route_Field_Options.Clear();

      // The chosen table is used from Version 2 on; older versions read ATSRoute.
      List<string> fields = await _workspace.GetFieldsAsync(Version >= 2 ? Route_Table : "ATSRoute");

      if (load != _routeFieldsLoad)
      {
        return;
      }

      var checked_fields = new HashSet<string>();

      var missing_selected_fields = new HashSet<string>();
      if (Version >= 2)
      {
        var selected_fields = Route_Fields;
        if (selected_fields != null)
        {
          // Both comparisons ignore case. Example: with Name and Old selected and table columns
          // Name and Type, Old is missing and is dropped from the selection, and the options
          // become Name checked and Type unchecked.
          missing_selected_fields = selected_fields.Except(fields, StringComparer.InvariantCultureIgnoreCase).ToHashSet();
          checked_fields = selected_fields.Intersect(fields, StringComparer.InvariantCultureIgnoreCase).ToHashSet();
        }

        if (missing_selected_fields.Count > 0)
        {
          // Selected fields that the table no longer has are removed from the selection itself,
          // not only left unchecked.
          Route_Fields.RemoveAll(f => missing_selected_fields.Contains(f));
        }
      }
      else
      {
        //Remove Field Options that are no longer in ATSRoute table
        missing_selected_fields = ATSRoute_Fields.Except(fields, StringComparer.InvariantCultureIgnoreCase).ToHashSet();
        checked_fields = ATSRoute_Fields.Intersect(fields, StringComparer.InvariantCultureIgnoreCase).ToHashSet();

        if (missing_selected_fields.Count > 0)
        {
          ATSRoute_Fields.RemoveAll(f => missing_selected_fields.Contains(f));
        }
      }

      // Each table column becomes one option, in the order the table returns them, checked when it
      // is among checked_fields.
      foreach (string field in fields)
      {
        bool checkState = false;

        if (checked_fields.Contains(field))
        {
          checkState = true;
        }

        Route_Field_Options.Add(new SelectableItem() { Name = field, IsChecked = checkState });
      }

      // The items were added to the existing collection, so this notifies bindings about the
      // property as a whole.
      NotifyPropertyChanged("Route_Field_Options");
    }

    /// <summary>
    /// Follows the same steps as the route load, but for the cartographic table and its selections,
    /// with the same counter guard against overlapping loads.
    /// </summary>
    private async void GetCartoTableFieldsAsync()
    {
      int load = ++_cartoFieldsLoad;

      Carto_Field_Options ??= new ObservableCollection<SelectableItem>();

      Carto_Field_Options.Clear();

      // As with routes, every version from 2 up reads the chosen table.
      List<string> fields = await _workspace.GetFieldsAsync(Version >= 2 ? Carto_Table : "ATSRoute_C");

      // As with routes, only the latest of overlapping loads fills the option list.
      if (load != _cartoFieldsLoad)
      {
        return;
      }

      var checked_fields = new HashSet<string>();
      var missing_selected_fields = new HashSet<string>();

      if (Version >= 2)
      {
        var selected_fields = Carto_Fields;
        if (selected_fields != null)
        {
          // The comparison ignores case, as for routes: selections the table lacks are removed
          // from Carto_Fields, and the rest become checked options.
          missing_selected_fields = selected_fields.Except(fields, StringComparer.InvariantCultureIgnoreCase).ToHashSet();
          checked_fields = selected_fields.Intersect(fields, StringComparer.InvariantCultureIgnoreCase).ToHashSet();
        }

        if (missing_selected_fields.Count > 0)
        {
          Carto_Fields.RemoveAll(f => missing_selected_fields.Contains(f));
        }
      }
      else
      {
        //Remove Field Options that are no longer in ATSRoute_C table
        missing_selected_fields = ATSRoute_C_Fields.Except(fields, StringComparer.InvariantCultureIgnoreCase).ToHashSet();
        checked_fields = ATSRoute_C_Fields.Intersect(fields, StringComparer.InvariantCultureIgnoreCase).ToHashSet();

        if (missing_selected_fields.Count > 0)
        {
          ATSRoute_C_Fields.RemoveAll(f => missing_selected_fields.Contains(f));
        }
      }

      // A column becomes an option only when it is not in missing_selected_fields, and it is
      // checked when it is among checked_fields.
      foreach (string field in fields)
      {
        if (!missing_selected_fields.Contains(field))
        {
          bool checkState = false;

          if (checked_fields.Contains(field))
          {
            checkState = true;
          }
          Carto_Field_Options.Add(new SelectableItem() { Name = field, IsChecked = checkState });
        }
      }

      NotifyPropertyChanged("Carto_Field_Options");
    }

    /// <summary>
    /// On every change the model gets a fresh copy of the collection, so it holds a snapshot rather
    /// than the live collection.
    /// </summary>
    private void OnATSRoute_CFieldsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      _model.ATSRoutesC_Fields = new List<string>(ATSRoute_C_Fields);

      Modified = _model.IsEdited;
      Complete = _model.IsComplete;
    }

    /// <summary>
    /// Same as above, for the Version 1 route selection.
    /// </summary>
    private void OnATSRouteFieldsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      _model.ATSRoutes_Fields = new List<string>(ATSRoute_Fields);

      Modified = _model.IsEdited;
      Complete = _model.IsComplete;
    }

    /// <summary>
    /// For the Version 2 route selection, each change replaces the model's Route_Fields with a copy
    /// and re-reads the edited and complete flags.
    /// </summary>
    private void RouteFields_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      _model.Route_Fields = new List<string>(Route_Fields);

      Modified = _model.IsEdited;
      Complete = _model.IsComplete;
    }

    /// <summary>
    /// Same as above, for the Version 2 carto selection.
    /// </summary>
    private void CartoFields_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      _model.Carto_Fields = new List<string>(Carto_Fields);

      Modified = _model.IsEdited;
      Complete = _model.IsComplete;
    }

    #endregion

    #region Public properties

    /// <summary>
    /// This setter only stores the collection and notifies; SetModelProperties attaches the
    /// CollectionChanged handlers itself.
    /// </summary>
    public ObservableCollection<string> ATSRoute_Fields
    {
      get { return _ATSRoute_Fields; }
      set { SetProperty(ref _ATSRoute_Fields, value, () => ATSRoute_Fields); }
    }

    public ObservableCollection<string> ATSRoute_C_Fields
    {
      get { return _ATSRoute_C_Fields; }
      set { SetProperty(ref _ATSRoute_C_Fields, value, () => ATSRoute_C_Fields); }
    }

    public bool HideOverlaps
    {
      get { return _HideOverlaps; }
      set { SetProperty(ref _HideOverlaps, value, () => HideOverlaps); }
    }

    public bool Concatenate
    {
      get { return _Concatenate; }
      set { SetProperty(ref _Concatenate, value, () => Concatenate); }
    }

    public bool Offset
    {
      get { return _Offset; }
      set { SetProperty(ref _Offset, value, () => Offset); }
    }

    public double OffsetValue
    {
      get { return _OffsetValue; }
      set { SetProperty(ref _OffsetValue, value, () => OffsetValue); }
    }

    /// <summary>
    /// Setting a table starts a reload of its field options through OnPropertyChanged.
    /// </summary>
    public string Route_Table
    {
      get { return _Route_Table; }
      set { SetProperty(ref _Route_Table, value, () => Route_Table); }
    }

    public string Carto_Table
    {
      get { return _Carto_Table; }
      set { SetProperty(ref _Carto_Table, value, () => Carto_Table); }
    }

    public ObservableCollection<string> Route_Fields
    {
      get { return _Route_Fields; }
      set { SetProperty(ref _Route_Fields, value, () => Route_Fields); }
    }

    public ObservableCollection<string> Carto_Fields
    {
      get { return _Carto_Fields; }
      set { SetProperty(ref _Carto_Fields, value, () => Carto_Fields); }
    }

    public SelectorViewModel ATSRoute_Field_Selector
    {
      get { return _ATSRoute_Field_Selector; }
      set { SetProperty(ref _ATSRoute_Field_Selector, value, () => ATSRoute_Field_Selector); }
    }

    public SelectorViewModel ATSRoute_C_Field_Selector
    {
      get { return _ATSRoute_C_Field_Selector; }
      set { SetProperty(ref _ATSRoute_C_Field_Selector, value, () => ATSRoute_C_Field_Selector); }
    }

    /// <summary>
    /// Filled by the constructor from the workspace's table names.
    /// </summary>
    public List<string> Route_Table_Options
    {
      get { return _Route_Table_Options; }
      set { SetProperty(ref _Route_Table_Options, value, () => Route_Table_Options); }
    }

    public ObservableCollection<SelectableItem> Route_Field_Options
    {
      get { return _Route_Field_Options; }
      set { SetProperty(ref _Route_Field_Options, value, () => Route_Field_Options); }
    }

    public List<string> Carto_Table_Options
    {
      get { return _Carto_Table_Options; }
      set { SetProperty(ref _Carto_Table_Options, value, () => Carto_Table_Options); }
    }

    public ObservableCollection<SelectableItem> Carto_Field_Options
    {
      get { return _Carto_Field_Options; }
      set { SetProperty(ref _Carto_Field_Options, value, () => Carto_Field_Options); }
    }

    #endregion

    #region Public Methods
    /// <summary>
    /// After the base undo, re-reads every value from the model, rebuilding the selection
    /// collections and reloading the field options.
    /// </summary>
    protected override void UndoAllChanges()
    {
      base.UndoAllChanges();

      //Reset values back to original values
      SetModelProperties();
    }

    /// <summary>
    /// Each command is created on first access and cached in the fields at the end of the class;
    /// each one can always execute.
    /// </summary>
    public ICommand Select_RouteFieldCommand
    {
      get
      {
        return _Select_RouteFieldCommand ?? (
            _Select_RouteFieldCommand = new RelayCommand((x) =>
            {
              Select_RouteFieldHandler(x);
            }, () => true));
      }
    }

    /// <summary>
    /// Adds the item's name to Route_Fields when that collection exists, otherwise to the Version 1
    /// list; SetModelProperties fills Route_Fields only from Version 2 on. There is no duplicate
    /// check, so selecting the same name twice stores it twice.
    /// </summary>
    private void Select_RouteFieldHandler(object field)
    {
      if (field is SelectableItem f)
      {
        if (Route_Fields != null)
        {
          Route_Fields.Add(f.Name);
        }
        else
        {
          ATSRoute_Fields.Add(f.Name);
        }
      }
    }

    public ICommand Unselect_RouteFieldCommand
    {
      get
      {
        return _Unselect_RouteFieldCommand ?? (
            _Unselect_RouteFieldCommand = new RelayCommand((x) =>
            {
              Unselect_RouteFieldHandler(x);
            }, () => true));
      }
    }

    /// <summary>
    /// Removes the first matching name; a name that is not selected leaves the collection
    /// unchanged.
    /// </summary>
    private void Unselect_RouteFieldHandler(object field)
    {
      if (field is SelectableItem f)
      {
        if (Route_Fields != null)
        {
          if (Route_Fields.Contains(f.Name))
          {
            Route_Fields.Remove(f.Name);
          }
        }
        else
        {
          ATSRoute_Fields.Remove(f.Name);
        }
      }
    }

    public ICommand SelectAll_RouteFieldsCommand
    {
      get
      {
        return _SelectAll_RouteFieldsCommand ?? (
            _SelectAll_RouteFieldsCommand = new RelayCommand(() =>
            {
              SelectAllRouteFields();
            }, () => true));
      }
    }

    /// <summary>
    /// Changes only the IsChecked flag of each option; the selected-field collections are not
    /// changed here.
    /// </summary>
    private void SelectAllRouteFields()
    {
      foreach (SelectableItem item in Route_Field_Options)
      {
        item.IsChecked = true;
      }
    }

    public ICommand UnSelectAll_RouteFieldsCommand
    {
      get
      {
        return _UnSelectAll_RouteFieldsCommand ?? (
            _UnSelectAll_RouteFieldsCommand = new RelayCommand(() =>
            {
              UnSelectAllRouteFields();
            }, () => true));
      }
    }

    private void UnSelectAllRouteFields()
    {
      foreach (SelectableItem item in Route_Field_Options)
      {
        item.IsChecked = false;
      }
    }

    public ICommand Select_CartoFieldCommand
    {
      get
      {
        return _Select_CartoFieldCommand ?? (
            _Select_CartoFieldCommand = new RelayCommand((x) =>
            {
              Select_CartoFieldHandler(x);
            }, () => true));
      }
    }

    /// <summary>
    /// Same rules as Select_RouteFieldHandler, for the carto selection.
    /// </summary>
    private void Select_CartoFieldHandler(object field)
    {
      if (field is SelectableItem f)
      {
        if (Carto_Fields != null)
        {
          Carto_Fields.Add(f.Name);
        }
        else
        {
          ATSRoute_C_Fields.Add(f.Name);
        }
      }
    }

    public ICommand Unselect_CartoFieldCommand
    {
      get
      {
        return _Unselect_CartoFieldCommand ?? (
            _Unselect_CartoFieldCommand = new RelayCommand((x) =>
            {
              Unselect_CartoFieldHandler(x);
            }, () => true));
      }
    }

    /// <summary>
    /// Same rules as Unselect_RouteFieldHandler, for the carto selection.
    /// </summary>
    private void Unselect_CartoFieldHandler(object field)
    {
      if (field is SelectableItem f)
      {
        if (Carto_Fields != null)
        {

          if (Carto_Fields.Contains(f.Name))
          {
            Carto_Fields.Remove(f.Name);
          }
        }
        else
        {
          ATSRoute_C_Fields.Remove(f.Name);
        }
      }
    }

    public ICommand SelectAll_CartoFieldsCommand
    {
      get
      {
        return _SelectAll_CartoFieldsCommand ?? (
            _SelectAll_CartoFieldsCommand = new RelayCommand(() =>
            {
              SelectAllCartoFields();
            }, () => true));
      }
    }

    /// <summary>
    /// As with SelectAllRouteFields, only the option flags change.
    /// </summary>
    private void SelectAllCartoFields()
    {
      foreach (SelectableItem item in Carto_Field_Options)
      {
        item.IsChecked = true;
      }
    }

    public ICommand UnSelectAll_CartoFieldsCommand
    {
      get
      {
        return _UnSelectAll_CartoFieldsCommand ?? (
            _UnSelectAll_CartoFieldsCommand = new RelayCommand(() =>
            {
              UnSelectAllCartoFields();
            }, () => true));
      }
    }

    private void UnSelectAllCartoFields()
    {
      foreach (SelectableItem item in Carto_Field_Options)
      {
        item.IsChecked = false;
      }
    }

    #endregion Public Methods

    #region Public Commands
    /// <summary>
    /// Backing fields for the lazily created commands.
    /// </summary>
    private RelayCommand _Select_RouteFieldCommand;
    private RelayCommand _Unselect_RouteFieldCommand;
    private RelayCommand _SelectAll_RouteFieldsCommand;
    private RelayCommand _UnSelectAll_RouteFieldsCommand;

    private RelayCommand _Select_CartoFieldCommand;
    private RelayCommand _Unselect_CartoFieldCommand;
    private RelayCommand _SelectAll_CartoFieldsCommand;
    private RelayCommand _UnSelectAll_CartoFieldsCommand;

    #endregion Public Commands
  }
}
