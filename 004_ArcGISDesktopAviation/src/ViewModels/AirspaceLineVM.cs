/*
 * Edits one airspace-lines preference. The constructor copies the filter, cluster tolerance,
 * units, types and labels from an AirspaceLinesPreference into editable state, and the filter is
 * also exposed to a query builder through IQuery. Property and collection change handlers
 * recompute Complete and Modified after edits, and additions or removals in the type and label
 * collections are passed on to the model. The owner supplies the available labels and types
 * through SetLabelsList and SetTypesList, which feed the two selectors, and InitQB loads the query
 * builder once. SerializeJSON adds the airspace keys to the base JSON, and UndoAllChanges restores
 * everything from the model.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Aviation.Controls.QueryBuilder;
using ArcGIS.Desktop.Aviation.Controls.Selectors;
using ArcGIS.Desktop.Aviation.Models.PreferenceModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace ArcGIS.Desktop.Aviation.ViewModels
{
  internal class AirspaceLineVM : PreferenceVM, IQuery
  {
    private AirspaceLinesPreference _Model;
    /// <summary>
    /// These hold the full lists of choices offered by the selectors. They are kept so
    /// UndoAllChanges can rebuild the selectors, and they stay null until the matching Set method
    /// runs.
    /// </summary>
    private List<string> _AirspaceLabels = null;
    private List<string> _AirspaceTypes = null;
    private List<Tuple<string, string>> _AirspaceTypesWithDesc = null;
    /// <summary>
    /// This is the guard for InitQB. UndoAllChanges resets it, so the query builder is loaded again
    /// after an undo.
    /// </summary>
    private bool qBInitialized = false;
    private bool qBExpanded = false;
    private string _Filter;
    private double _ClusterTolerance;
    private esriUnits _Units;
    private ObservableCollection<string> _Types;
    private ObservableCollection<string> _Labels;
    private SelectorViewModel _TypeSelector;
    private SelectorViewModel _LabelsSelector;
    #region Constructor
    public AirspaceLineVM(AirspaceLinesPreference model, IQueryBuilder qb) : base(model)
    {
      _Model = model;
      QueryBuilder = qb;
      TypeSelector = new SelectorViewModel("Airspace Types");
      LabelSelector = new SelectorViewModel("Airspace Labels");
      _Types = new ObservableCollection<string>();
      _Labels = new ObservableCollection<string>();
      _ClusterTolerance = model.ClusterTolerance;
      _Units = model.MeasurementType;
      _Filter = model.Filter;

      // WhereClause reads the same _Filter field that Filter wraps, so the query builder and the
      // Filter property always see one value.
      WhereClause = _Filter;
      FromClause = "Airspace";
      QueryType = QueryType.SIMPLE_QUERY;
      Complete = IsComplete;

      // The handlers are attached before PopulateLists runs, so each type and label copied from
      // the model also goes through AddType and AddLabel.
      PropertyChanged += OnPropertyChanged;
      _Types.CollectionChanged += OnTypesCollectionChanged;
      _Labels.CollectionChanged += OnLabelsCollectionChanged;
      TagCollection.CollectionChanged += OnBaseTagCollectionChanged;
      TypeSelector.SelectionMade += TypeSelectionMade;
      LabelSelector.SelectionMade += LabelSelectionMade;
      PopulateLists();
    }

    ~AirspaceLineVM()
    {
      PropertyChanged -= OnPropertyChanged;
      _Types.CollectionChanged -= OnTypesCollectionChanged;
      _Labels.CollectionChanged -= OnLabelsCollectionChanged;
      TagCollection.CollectionChanged -= OnBaseTagCollectionChanged;
      TypeSelector.SelectionMade -= TypeSelectionMade;
      LabelSelector.SelectionMade -= LabelSelectionMade;
    }
    #endregion

    #region Properties
    public QueryType QueryType { get; set; }

    public IQueryBuilder QueryBuilder { get; set; }

    /// <summary>
    /// Setting WhereClause goes through Filter, so an edit from the query builder raises the Filter
    /// change that recomputes Complete and Modified.
    /// </summary>
    public string WhereClause { get { return _Filter; } set { Filter = value; } }

    public string FromClause { get; set; }

    /// <summary>
    /// QBInitialized
    /// </summary>
    public bool QBInitialized
    {
      get { return qBInitialized; }
      set { SetProperty(ref qBInitialized, value, () => QBInitialized); }
    }

    /// <summary>
    /// QB Expanded
    /// </summary>
    public bool QBExpanded
    {
      get { return qBExpanded; }
      set { SetProperty(ref qBExpanded, value, () => QBExpanded); }
    }
    /// <summary>
    /// Airspace Filter
    /// </summary>
    public string Filter
    {
      get { return _Filter; }
      set { SetProperty(ref _Filter, value, () => Filter); }
    }
    /// <summary>
    /// Horizontal Cluster Tolerance
    /// </summary>
    public double ClusterTolerance
    {
      get { return _ClusterTolerance; }
      set { SetProperty(ref _ClusterTolerance, value, () => ClusterTolerance); }
    }
    /// <summary>
    /// Horizontal Cluster Tolerance Units
    /// </summary>
    public esriUnits Units
    {
      get { return _Units; }
      set { SetProperty(ref _Units, value, () => Units); }
    }
    /// <summary>
    /// Collection of Types
    /// </summary>
    public ObservableCollection<string> Types
    {
      get { return _Types; }
      set { SetProperty(ref _Types, value, () => Types); }
    }
    /// <summary>
    /// Collection of Labels
    /// </summary>
    public ObservableCollection<string> Labels
    {
      get { return _Labels; }
      set { SetProperty(ref _Labels, value, () => Labels); }
    }
    /// <summary>
    /// Selector for Types
    /// </summary>
    public SelectorViewModel TypeSelector
    {
      get { return _TypeSelector; }
      set { SetProperty(ref _TypeSelector, value, () => TypeSelector); }
    }
    /// <summary>
    /// Selector for Labels
    /// </summary>
    public SelectorViewModel LabelSelector
    {
      get { return _LabelsSelector; }
      set { SetProperty(ref _LabelsSelector, value, () => LabelSelector); }
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// This listens to the object's own PropertyChanged, so base properties such as Name,
    /// Description and JSON arrive here too. A JSON change updates only Modified.
    /// </summary>
    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        case nameof(Name):
        case nameof(Description):
          {
            Complete = IsComplete;
            Modified = IsDirty;
            break;
          }
        case nameof(JSON):
          {
            Modified = IsDirty;
            break;
          }
        case nameof(Units):
        case nameof(ClusterTolerance):
          {
            Complete = IsComplete;
            Modified = IsDirty;
            break;
          }
        case nameof(Filter):
          {
            Complete = IsComplete;
            Modified = IsDirty;
            // A Modified notification is raised explicitly here, in addition to the assignment
            // above.
            NotifyPropertyChanged(nameof(Modified));
            break;
          }
        default: break;
      }
    }

    /// <summary>
    /// Only Add and Remove reach the model. A Clear raises Reset, which skips both loops and only
    /// recomputes Complete.
    /// </summary>
    private void OnTypesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (e.Action == NotifyCollectionChangedAction.Add)
      {
        foreach (string type in e.NewItems)
        {
          AddType(type);
        }
      }
      if (e.Action == NotifyCollectionChangedAction.Remove)
      {
        foreach (string type in e.OldItems)
        {
          RemoveType(type);
        }
      }
      Complete = IsComplete;
    }

    private void OnLabelsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (e.Action == NotifyCollectionChangedAction.Add)
      {
        foreach (string type in e.NewItems)
        {
          AddLabel(type);
        }
      }
      if (e.Action == NotifyCollectionChangedAction.Remove)
      {
        foreach (string type in e.OldItems)
        {
          RemoveLabel(type);
        }
      }
      Complete = IsComplete;
    }

    private void LabelSelectionMade(object sender, string e) { Modified = IsDirty; }
    private void TypeSelectionMade(object sender, string e) { Modified = IsDirty; }

    /// <summary>
    /// base.SerializeJSON leaves name, tags and version in JSON, which is parsed back here and
    /// extended. The "type" value is one that PreferenceFactory.GetPreferenceType maps to
    /// AirspaceLines, so the output leads back to this view model.
    /// </summary>
    protected override async void SerializeJSON()
    {
      base.SerializeJSON();
      JObject jAirspaceLine = JObject.Parse(JSON);
      jAirspaceLine.Add("type", @"GenerateAirspaceLines");
      jAirspaceLine.Add("filter", Filter);
      jAirspaceLine.Add("types", JArray.FromObject(Types));
      jAirspaceLine.Add("labels", JArray.FromObject(Labels));
      jAirspaceLine.Add("clustertolerance", ClusterTolerance);
      jAirspaceLine.Add("units", Units.ToString());
      JSON = jAirspaceLine.ToString(Formatting.None, Array.Empty<JsonConverter>());
    }

    private bool IsComplete { get { return CheckIfComplete(); } }
    protected override bool CheckIfComplete()
    {
      // Beyond the base checks, at least one type and one label are required, and a negative
      // tolerance fails. For example, a tolerance of -0.5 with two types and one label is
      // incomplete, while a tolerance of 0 passes.
      return base.CheckIfComplete() && !String.IsNullOrEmpty(Name) && !String.IsNullOrEmpty(Description) && _Types.Count > 0 && _Labels.Count > 0 && TagCollection.Count() > 0 && ClusterTolerance >= 0d;
    }
    private void AddType(string type) { _Model.AddType(type); }
    private void RemoveType(string type) { _Model.RemoveType(type); }
    private void AddLabel(string label) { _Model.AddLabel(label); }
    private void RemoveLabel(string label) { _Model.RemoveLabel(label); }
    private void OnBaseTagCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) { Complete = IsComplete; }

    protected override bool CheckIfDirty()
    {
      // Types and labels are not compared here. Their changes count only through _Model.Modified,
      // which is the model's own flag.
      return (base.CheckIfDirty() || _Model.Filter != Filter || _Model.ClusterTolerance != ClusterTolerance || _Model.MeasurementType != Units || _Model.Modified);
    }

    protected override void UndoAllChanges()
    {
      // Clearing QBInitialized lets InitQB run again after the undo.
      QBInitialized = false;
      Duplicate = false;
      base.UndoAllChanges();
      // The model is restored first, so the filter, units, tolerance and lists read below are its
      // saved values.
      _Model.UndoChanges();
      if (!Filter.Equals(_Model.Filter))
      {
        // The query builder is refreshed only when the restored filter differs from the current
        // one.
        Filter = WhereClause = _Model.Filter;
        QueryBuilder.UpdateQuery(this, true);
      }
      Units = _Model.MeasurementType;
      ClusterTolerance = _Model.ClusterTolerance;
      // Clear raises Reset, so these calls do not call RemoveType or RemoveLabel on the model.
      // PopulateLists then re-adds the model's entries, and each one is forwarded to AddType or
      // AddLabel.
      Types.Clear();
      Labels.Clear();
      PopulateLists();
      // The selectors are rebuilt from the stored choice lists against the refilled collections,
      // which are passed by ref through their backing fields.
      LabelSelector.UpdateSelector(_AirspaceLabels, ref _Labels);
      TypeSelector.UpdateSelector(_AirspaceTypesWithDesc, ref _Types);
      Modified = IsDirty;
    }

    private void PopulateLists()
    {
      foreach (string type in _Model.Types)
      {
        Types.Add(type);
      }
      foreach (string label in _Model.Labels)
      {
        Labels.Add(label);
      }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// This runs at most once per initialization. The flag is set in finally, so even a failed
    /// UpdateQuery marks the builder as initialized until UndoAllChanges clears it.
    /// </summary>
    public async void InitQB()
    {

      if (qBInitialized)
      {
        return;
      }

      try
      {
        await QueryBuilder.UpdateQuery(this, false);
      }
      catch (Exception)
      {
        throw;
      }
      finally
      {
        QBInitialized = true;
      }
    }
    #endregion

    /// <summary>
    /// Only the first call takes effect, and later calls are ignored while _AirspaceLabels is set.
    /// The list is copied, so later edits to the argument do not reach the stored choices.
    /// </summary>
    internal void SetLabelsList(List<string> labels)
    {
      if (_AirspaceLabels == null)
      {
        _AirspaceLabels = new List<string>(labels);
        LabelSelector.UpdateSelector(labels, ref _Labels);
      }
    }
    /// <summary>
    /// This overload records plain type names only. Unlike the other overload, it does not update
    /// the type selector.
    /// </summary>
    internal void SetTypesList(List<string> types)
    {
      if (_AirspaceTypes == null)
      {
        _AirspaceTypes = new List<string>(types);
      }
    }
    /// <summary>
    /// The guard tests _AirspaceTypes, which only the string overload sets, so this overload
    /// applies on each call until that overload has run.
    /// </summary>
    internal void SetTypesList(List<Tuple<string, string>> types)
    {
      if (_AirspaceTypes == null)
      {
        _AirspaceTypesWithDesc = new List<Tuple<string, string>>(types);
        TypeSelector.UpdateSelector(types, ref _Types);
      }
    }
  }
}
