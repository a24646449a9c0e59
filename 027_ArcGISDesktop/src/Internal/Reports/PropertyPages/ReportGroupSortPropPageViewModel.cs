/*
 * Backs a report property page that edits which data-source fields group the report and which
 * fields sort it. InitializeAsync reads the report and an optional section from Data, clones the
 * section's CIM fields, and splits the visible fields into a grouping list and a sorting list. It
 * also looks up field aliases on the queued task from the map member or data connection. Two
 * ReportsWizardFieldSortControlVM instances hold the editable state, and their FieldPropItems
 * changes mark the page modified and revalidate it. CommitAsync rebuilds CIMReportField entries
 * from both property sets and writes them back to the report, while SetSource swaps in a new data
 * source and refreshes aliases.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.PropertyPages;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Internal.Reports.Wizard;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Reports;

namespace ArcGIS.Desktop.Internal.Reports.PropertyPages
{
  /// <summary>
  /// Initialization, the change handler, commit and SetSource share state through the fields below;
  /// SetSource refreshes the lists only after InitializeAsync has set _initialized.
  /// </summary>
  internal class ReportGroupSortPropPageViewModel : BasePageViewModel
  {
    #region Private Fields

    private Report _report;
    /// <summary>
    /// Both sections come from the optional second Data element; wherever both are consulted, a
    /// non-null related section takes precedence over the report section.
    /// </summary>
    private ReportRelateSection _relateSection;
    private ReportSection _reportSection;

    private ReportsWizardFieldSortControlVM _groupingFieldsVM;
    private ReportsWizardFieldSortControlVM _sortingFieldsVM;

    /// <summary>
    /// Fields as read from the section's CIM during initialization; LoadFields clones them again on
    /// commit so these originals are not edited in place.
    /// </summary>
    private CIMReportField[] _origFields;
    /// <summary>
    /// Set by SetSource to a MapMember or CIMDataConnection; when present it replaces the section's
    /// data source for alias lookup and keeps EnableControls true over a broken connection.
    /// </summary>
    private object _newSource;

    private RelayCommand _showSortDialogCmd;
    private RelayCommand _clearSortCmd;
    private RelayCommand _helpCmd;
    #endregion Private Fields

    #region Constructor
    private ReportGroupSortPropPageViewModel() : base()
    {
      // The clear command's enabled state comes from CanClearSort.
      _clearSortCmd = new RelayCommand(() => ClearSort(), () => CanClearSort(), true, true);
      _showSortDialogCmd = new RelayCommand(() => ShowInsertDialog(), true);
    }

    /// <summary>
    /// Both child view models were subscribed with the same handler, so the same handler is removed
    /// from each.
    /// </summary>
    ~ReportGroupSortPropPageViewModel()
    {
      if (_sortingFieldsVM != null)
        _sortingFieldsVM.PropertyChanged -= _sortingFieldsVM_PropertyChanged;
      if (_groupingFieldsVM != null)
        _groupingFieldsVM.PropertyChanged -= _sortingFieldsVM_PropertyChanged;
      _clearSortCmd?.Disconnect();
      _clearSortCmd = null;
    }
    #endregion Constructor

    public ReportsWizardFieldSortControlVM GroupingFieldsVM
    {
      get { return _groupingFieldsVM; }
      private set
      {
        SetProperty(ref _groupingFieldsVM, value, nameof(GroupingFieldsVM));
      }
    }

    public ReportsWizardFieldSortControlVM SortingFieldsVM
    {
      get { return _sortingFieldsVM; }
      private set
      {
        SetProperty(ref _sortingFieldsVM, value, nameof(SortingFieldsVM));
      }
    }

    public bool IsTemplate { get; set; }

    /// <summary>
    /// Whether to enable the controls.
    /// </summary>
    public bool EnableControls
    {
      get
      {
        // Templates are editable regardless of connection status.
        if (IsTemplate)
          return true;

        // A related section is judged by its own map member's connection, otherwise by the
        // report's; e.g. a broken report with no new source gives false, and after SetSource it
        // gives true.
        if (_relateSection?.DataSource?.MapMember is MapMember member)
        {
          return member.ConnectionStatus != ConnectionStatus.Broken || _newSource != null;
        }
        else
        {
          return _report.ConnectionStatus != ConnectionStatus.Broken || _newSource != null;
        }
      }
    }

    public bool HasGroups { get; set; } = false;

    protected override async Task InitializeAsync()
    {
      await base.InitializeAsync();

      // Data must be an object array whose first element is a Report, otherwise ArgumentException;
      // the optional second element is cast with as, so a field stays null when the element is not
      // that type.
      _report = ((object[])Data)[0] as Report;
      if (_report == null)
        throw new ArgumentException();

      if (((object[])Data).Length > 1)
      {
        _relateSection = ((object[])Data)[1] as ReportRelateSection;
        _reportSection = ((object[])Data)[1] as ReportSection;
      }
      IsTemplate = _report.IsTemplate;

      //Initialize the field collections
      _groupingFieldsVM = new ReportsWizardFieldSortControlVM();
      _sortingFieldsVM = new ReportsWizardFieldSortControlVM();

      List<string> groupFields = new();
      List<string> sortFields = new();
      List<Tuple<string, object>> groupPropSet = new();
      List<Tuple<string, object>> sortPropSet = new();

      //get the original collection of fields
      if (_relateSection is not null)
      {
        // Null when there is no section or the CIM element is not the expected section type, which
        // skips the field split below.
        _origFields = (_relateSection.CIMElement as CIMRelatedReportSection)?.DataSource?.Fields;
      }
      else
      {
        _origFields = (_reportSection?.CIMElement as CIMReportSection)?.DataSource?.Fields;
      }

      if (_origFields != null && _origFields.Length > 0)
      {
        //Clone the items to avoid modifying the original collection
        List<CIMReportField> tempFields = await QueuedTask.Run(() => _origFields.Select(f => XmlUtil.FromXml<CIMReportField>(XmlUtil.ToXml(f))).ToList());
        //Sort them to reflect the order in the UI
        var lstOriginalBuiltFieldList = tempFields.OrderBy(x => x.FieldOrder);

        //get the group fields
        groupFields = lstOriginalBuiltFieldList.Where(v => v.IsVisible).Select(x => x.Name).ToList();
        // Sort candidates start as the same list; grouped fields are removed below so a field is
        // never offered for both grouping and sorting.
        sortFields = new List<string>(groupFields);

        //get the sort fields
        foreach (var fld in tempFields.Where(v => v.IsVisible).OrderBy(x => x.SortOrder))
        {
          if (fld.Group)
          {
            //add it to the grouping vm
            groupPropSet.Add(Tuple.Create(fld.Name, fld.SortInfo as object));
            //remove it from the original list
            sortFields.Remove(fld.Name);
          }
          else
          {
            //if its a sort field -add it to the sorting vm
            if (fld.SortOrder >= 0)
              sortPropSet.Add(Tuple.Create(fld.Name, fld.SortInfo as object));
          }
        }
      }

      //get the feature layer to get the set of available fields for grouping and sorting
      Dictionary<string, string> fieldAliasLookup = new();
      // A new source wins over the section's data source, and a map member is preferred over a
      // data connection; with neither, the lookup stays empty.
      await QueuedTask.Run(() =>
      {
        var dataSource = _relateSection is not null ? _relateSection.DataSource : _reportSection?.DataSource;

        MapMember mapMember = null;
        CIMDataConnection dataConnection = null;
        if (_newSource is not null)
        {
          mapMember = _newSource as MapMember;
          dataConnection = _newSource as CIMDataConnection;
        }
        else
        {
          mapMember = dataSource?.MapMember;
          dataConnection = dataSource?.DataConnection;
        }

        FieldDescription[] fieldDescs = null;
        if (mapMember is not null)
        {
          //Get the fields for the input feature class (or for the main feature class in case of a relationship)
          fieldDescs = FieldUtilities.GetFieldDescriptions(mapMember, true);
        }
        else if (dataConnection is not null)
        {
          fieldDescs = FieldUtilities.GetFieldDescriptions(dataConnection);
        }
        if (fieldDescs is not null)
        {
          //load the field aliases
          foreach (var f in fieldDescs)
            fieldAliasLookup[f.Name] = f.Alias;
        }
      });

      //build the field view models
      var availableFieldVMs = new List<ReportWizardFieldViewModel>();
      foreach (var fieldName in groupFields)
      {
        string alias = string.Empty;
        // When the name is missing, TryGetValue sets alias to null, so the view model gets a null
        // alias.
        fieldAliasLookup.TryGetValue(fieldName, out alias);
        availableFieldVMs.Add(new ReportWizardFieldViewModel { FieldName = fieldName, Alias = alias });
      }

      // HasGroups reflects only the state loaded here; it is not updated when groups are edited
      // later.
      HasGroups = groupPropSet.Count > 0;
      NotifyPropertyChanged(nameof(HasGroups));
      // The grouping view model is offered every visible field, while the sorting view model below
      // gets only the fields not already grouped.
      _groupingFieldsVM.Initialize(availableFieldVMs, false, default, isGrouping: true);
      _groupingFieldsVM.LoadSortState(groupPropSet);
      NotifyPropertyChanged(nameof(GroupingFieldsVM));

      var sortableFieldVMs = new List<ReportWizardFieldViewModel>();
      foreach (var fieldName in sortFields)
      {
        string alias = string.Empty;
        fieldAliasLookup.TryGetValue(fieldName, out alias);
        sortableFieldVMs.Add(new ReportWizardFieldViewModel { FieldName = fieldName, Alias = alias });
      }
      _sortingFieldsVM.Initialize(sortableFieldVMs, false, default, false);
      _sortingFieldsVM.LoadSortState(sortPropSet);
      NotifyPropertyChanged(nameof(SortingFieldsVM));
      // Any notifications raised while loading happen before these subscriptions, so loading the
      // initial state does not set IsModified.
      _sortingFieldsVM.PropertyChanged += _sortingFieldsVM_PropertyChanged;
      _groupingFieldsVM.PropertyChanged += _sortingFieldsVM_PropertyChanged;

      NotifyPropertyChanged(nameof(EnableControls));
      _initialized = true;
    }

    protected override async Task CommitAsync()
    {
      // Nothing is written back when no edit has been made.
      if (!IsModified) return;

      await QueuedTask.Run(() =>
      {
        // LoadFields reads and builds CIM fields, so it runs on the queued task together with the
        // write to the report.
        var fields = LoadFields();
        if (_relateSection is not null)
          _report.SetRelatedDataSourceFields(_relateSection.Name, fields);
        else
          _report.SetDataSourceFields(_reportSection?.Name, fields);
      });
      await base.CommitAsync();
      NotifyPropertyChanged(nameof(EnableControls));
    }

    #region Commands
    public System.Windows.Input.ICommand ShowSortDialogCmd => _showSortDialogCmd;

    public void ShowInsertDialog()
    {
      _sortingFieldsVM.OpenAddSortFieldDialog();
      // The page is marked modified as soon as the dialog is opened.
      IsModified = true;
    }

    public System.Windows.Input.ICommand ClearSortCmd => _clearSortCmd;

    public void ClearSort()
    {
      if (!CanClearSort())
        return;
      SortingFieldsVM.Clear(null);
    }

    public bool CanClearSort()
    {
      if (SortingFieldsVM == null)
        return false;

      // reports templates always starts with 1 default field, so 1 field needs to be available
      return IsTemplate ? SortingFieldsVM.FieldPropItems.Count >= 1 : SortingFieldsVM.FieldPropItems.Count > 1;
    }

    #endregion Commands

    #region private methods

    /// <summary>
    /// Processes changes made to the SortingFieldsVM and updates the property sheet state
    /// </summary>
    private void _sortingFieldsVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (e == null || string.IsNullOrEmpty(e.PropertyName))
        return;

      // Only FieldPropItems changes count, and the page is valid only when neither child view
      // model reports an error.
      if (e.PropertyName == "FieldPropItems")
      {
        IsModified = true;
        IsValid = !_sortingFieldsVM.HasError && !_groupingFieldsVM.HasError;
      }
    }

    /// <summary>
    /// Copies the grouping view model's available fields and removes the first entry whose name
    /// matches each currently grouped field; a null input returns the full copy.
    /// </summary>
    private List<ReportWizardFieldViewModel> GetSortingFields(ObservableCollection<ReportsWizardFieldPropItemVM> inputGroupFields)
    {
      List<ReportWizardFieldViewModel> retGroupFields = new List<ReportWizardFieldViewModel>(GroupingFieldsVM.SortableFields);
      if (inputGroupFields == null)
      {
        return retGroupFields;
      }
      // remove from sort fields
      foreach (var group in inputGroupFields)
      {
        var removeVM = retGroupFields.FirstOrDefault(s => s.FieldName == group.SelectedField.FieldName);
        if (removeVM != null)
          retGroupFields.Remove(removeVM);
      }

      return retGroupFields;
    }

    private List<CIMReportField> LoadFields()
    {
      List<CIMReportField> fields = new();      
      // Templates take the section's current CIM fields directly, so the updates below apply to
      // those objects; other reports work on fresh clones of _origFields.
      if (IsTemplate)
      {
        if (_relateSection is not null)
          fields = (_relateSection.CIMElement as CIMRelatedReportSection)?.DataSource?.Fields?.ToList();
        else
          fields = (_reportSection?.CIMElement as CIMReportSection)?.DataSource?.Fields?.ToList();
        if (fields == null)
          fields = new List<CIMReportField>();
      }
      else
      {
        //clone the fields
        fields = _origFields?.Select(f => XmlUtil.FromXml<CIMReportField>(XmlUtil.ToXml(f))).ToList() ?? new List<CIMReportField>();
      }
      //clear the sort order and group state
      fields.ForEach(x => {
        x.SortOrder = -1;
        x.Group = false;
      });

      // One counter spans both sets: groups come first, then sorts; e.g. groups [A] and sorts [B,
      // C] give A=0, B=1, C=2 and -1 for every other field.
      int index = 0;
      //Apply the grouping property set
      var groupPropSet = _groupingFieldsVM.GetPropertySet();
      if (groupPropSet.Count > 0)
      {
        foreach (Tuple<string, object> prop in groupPropSet)
        {
          // Group names with no matching field are skipped and consume no index.
          var fld = fields.Where(x => x.Name == prop.Item1).FirstOrDefault();
          if (fld != null)
          {
            fld.Group = true;
            fld.SortInfo = (FieldSortInfo)prop.Item2;
            fld.SortOrder = index++;
          }
        }
      }

      //Apply the sort property set
      var propSet = _sortingFieldsVM.GetPropertySet();
      if (propSet.Count > 0)
      {
        foreach (Tuple<string, object> prop in propSet)
        {
          // An entry named "[field-value]" is never matched to an existing field.
          var fld = fields.Where(x => x.Name == prop.Item1 && x.Name != "[field-value]").FirstOrDefault();
          if (fld != null)
          {
            fld.SortInfo = (FieldSortInfo)prop.Item2;
            fld.SortOrder = index++;
          }
          else if (fld == null && IsTemplate)
          {
            //special case for a new feature layer - which would not have any added fields in the CIM
            var fieldItem = new CIMReportField { Name = prop.Item1, SortInfo = (FieldSortInfo)prop.Item2, IsVisible = true, SortOrder = index++ };
            fields.Add(fieldItem);
          }
        }
      }

      //return the fields
      return fields;
    }

    /// <summary>
    /// As async void, this returns to the caller at the first await and cannot be awaited; the
    /// source is stored even before initialization so InitializeAsync uses it.
    /// </summary>
    internal async void SetSource(object source)
    {
      if (source == null) return;

      _newSource = source;

      if (!_initialized)
        return;

      //get the feature layer to get the set of available fields for grouping and sorting
      Dictionary<string, string> fieldAliasLookup = new();
      // Aliases come only from the new source; names it lacks get a null alias.
      await QueuedTask.Run(() =>
      {
        FieldDescription[] fieldDescs = null;
        if (_newSource is MapMember)
          fieldDescs = FieldUtilities.GetFieldDescriptions(_newSource as MapMember, true);
        else if (_newSource is CIMDataConnection)
          fieldDescs = FieldUtilities.GetFieldDescriptions(_newSource as CIMDataConnection);
        if (fieldDescs != null)
        {
          //load the field aliases
          foreach (var f in fieldDescs)
            fieldAliasLookup[f.Name] = f.Alias;
        }
      });

      // refresh the available field list - need to update field alias for the new source
      var previousGroupCollection = GroupingFieldsVM.SortableFields;
      List<ReportWizardFieldViewModel> groupFields = new List<ReportWizardFieldViewModel>();
      foreach (var searchFld in previousGroupCollection)
      {
        // The placeholder entry is skipped, so only real field names are rebuilt with the new
        // aliases.
        if (searchFld.FieldName == ReportRes.WizardReportAddItem) // assume it's already "Select Field"; new FieldName
          continue;

        string alias = string.Empty;
        fieldAliasLookup.TryGetValue(searchFld.FieldName, out alias);
        groupFields.Add(new ReportWizardFieldViewModel { FieldName = searchFld.FieldName, Alias = alias });
      }
      GroupingFieldsVM.UpdateSortableFields(groupFields);

      // The existing property set is reloaded against the rebuilt list so the selections stay in
      // place.
      var groupPropSet = GroupingFieldsVM.GetPropertySet();
      GroupingFieldsVM.LoadSortState(groupPropSet);

      // refresh the available field list - need to update field alias for the new source
      var previousSortCollection = GetSortingFields(GroupingFieldsVM.FieldPropItems);
      List<ReportWizardFieldViewModel> sortFields = new List<ReportWizardFieldViewModel>();
      foreach (var searchFld in previousSortCollection)
      {
        if (searchFld.FieldName == ReportRes.WizardReportAddItem) // assume it's already "Select Field"; new FieldName
          continue;

        string alias = string.Empty;
        fieldAliasLookup.TryGetValue(searchFld.FieldName, out alias);
        sortFields.Add(new ReportWizardFieldViewModel { FieldName = searchFld.FieldName, Alias = alias });
      }
      SortingFieldsVM.UpdateSortableFields(sortFields);
      
      var sortPropSet = SortingFieldsVM.GetPropertySet();
      SortingFieldsVM.LoadSortState(sortPropSet);
      
      NotifyPropertyChanged(nameof(EnableControls));
    }

    #endregion

    #region Menu

    /// <summary>
    /// Created lazily on first access and cached in _helpCmd.
    /// </summary>
    public System.Windows.Input.ICommand HelpCmd => _helpCmd ?? (_helpCmd = new ArcGIS.Desktop.Framework.RelayCommand(() =>
    {
      FrameworkApplication.ShowHelpTopic("120001517");
    }, () => true, false, false));

    #endregion Menu
  }
}
