/*
 * View model for one linear-referencing layer in a reviewer rule. It turns the layer table's
 * fields into checkable items, tracks the chosen route ID field, and reports whether the choices
 * are complete. InitializeAsync loads the table once, rebuilds the items from GetFields and
 * pre-checks the requested fields with notifications suppressed. Each added item is hooked through
 * CollectionChanged, so a user check change raises CheckedField and IsValid. Reading IsValid also
 * sets LayerInfoTipDesc as a side effect.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  class BaseLRSLayerViewModel : ReviewerMapMemberExtension
  {
    /// <summary>
    /// Cached table of the layer, loaded by the first InitializeAsync call and reused afterwards.
    /// </summary>
    private DETable _sourceTable = null;
    private ObservableCollection<FieldTemplateViewModel> _sourceLayerFieldItems = new ObservableCollection<FieldTemplateViewModel>();

    /// <summary>
    /// While true, item property changes raise no CheckedField or IsValid notifications, so a batch
    /// of check changes raises one set of notifications at the end.
    /// </summary>
    internal bool _waitForIsCheckedPropertyUpdateEvent = false;

    private string _selectedRouteIDField = "";

    public BaseLRSLayerViewModel(MapMember mapMember, string definitionExpression, bool enabled, reviewerLayerResourceType eLayerResourceType, bool hasAdditionalProperties = false) :
      base(mapMember, definitionExpression, enabled, eLayerResourceType, hasAdditionalProperties)
    {
      // Subscribed before any item is added, so every item added later gets its PropertyChanged
      // handler.
      _sourceLayerFieldItems.CollectionChanged += SourceLayerFieldItems_CollectionChanged;
      if (enabled)
      {
        ShowInfoIconButton = true;
      }
      this.PropertyChanged += BaseLRSLayerViewModel_PropertyChanged;
    }

    private void BaseLRSLayerViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Checking or unchecking the layer changes IsValid and shows the info icon only while the
      // layer is checked.
      if (e.PropertyName == "IsChecked")
      {
        this.NotifyPropertyChanged("IsValid");
        if (IsChecked)
        {
          ShowInfoIconButton = true;
        }
        else
        {
          ShowInfoIconButton = false;
        }
      }
    }

    internal virtual async Task InitializeAsync(string routeIDFieldName, List<string> fieldsToCompare)
    {
      try
      {
        if (_sourceTable == null)
        {
          _sourceTable = await ReviewerRulesUtilities.GetLayerTable(this);
        }

        string oidField = _sourceTable.OIDFieldName;
        // The field items are rebuilt from the table on every call.
        _sourceLayerFieldItems.Clear();

        List<string> fieldNames = GetFields().ToList();
        foreach (var field in fieldNames)
        {
          var fieldTemplate = new FieldTemplateViewModel(field);
          _sourceLayerFieldItems.Add(fieldTemplate);
        }
        // Assigned to the backing field, bypassing the setter, so this raises no notification and
        // locks no field.
        _selectedRouteIDField = routeIDFieldName;

        if (fieldsToCompare != null)
        {
          // Matching below uses exact Label equality, and GetFields upper-cases and strips labels.
          // A name in fieldsToCompare such as "RouteId" therefore matches nothing; it has to be
          // "ROUTEID".
          _waitForIsCheckedPropertyUpdateEvent = true;
          foreach (var item in fieldsToCompare)
          {
            var fieldItem = _sourceLayerFieldItems.FirstOrDefault(x => x.Label == item);
            if (fieldItem != null)
            {
              fieldItem.IsChecked = true;
            }
          }
          _waitForIsCheckedPropertyUpdateEvent = false;
          // EventLayerViewModel raises the same notifications from InitilizeMeasureFields.
          if ((this as RouteLayerViewModel) != null)
          {
            NotifyPropertyChanged("CheckedField");

            NotifyPropertyChanged("IsValid");
          }
        }
        if ((this as RouteLayerViewModel) != null)
        {
          // Forces the route ID and metadata date fields to checked and disabled.
          UpdateFieldsToCompareCheckAndEnableState();
        }
      }
      catch (Exception ex)
      {
        // Failures are only traced, so the method returns normally, possibly with a partly built
        // field list.
        Trace.WriteLine("--------> DataReviewer : InitializeAsync method failed. Error : " + ex.Message);
      }
    }
    private void SourceLayerFieldItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
      {
        foreach (var item in e.NewItems)
        {
          (item as PropertyChangedBase).PropertyChanged += SourceLayerFieldItem_PropertyChanged;
        }
      }
      else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
      {
        foreach (var item in e.OldItems)
        {
          (item as PropertyChangedBase).PropertyChanged -= SourceLayerFieldItem_PropertyChanged;
        }
      }
    }
    /// <summary>
    /// Label and IsEnabled changes are ignored, so only check changes refresh the dependent
    /// properties.
    /// </summary>
    private void SourceLayerFieldItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (_waitForIsCheckedPropertyUpdateEvent || e.PropertyName == "IsEnabled" || e.PropertyName == "Label")
      {
        return;
      }

      NotifyPropertyChanged("CheckedField");

      // Reading IsValid here updates LayerInfoTipDesc before listeners are told to re-query.
      bool isValid = IsValid;
      NotifyPropertyChanged("IsValid");
    }

    /// <summary>
    /// Leaves out Blob and Geometry fields in every case, and with fieldTypes keeps only those
    /// types. Each name is stripped to ASCII letters, digits and underscore, then upper-cased;
    /// "Route ID" becomes "ROUTEID". With no table loaded the result is empty.
    /// </summary>
    internal ObservableCollection<string> GetFields(List<esriFieldType> fieldTypes = null)
    {
      Regex invalidNameCharsRegex = new Regex(@"[^a-zA-Z0-9_]+");
      string replacementChar = "";

      ObservableCollection<string> fieldNames = new ObservableCollection<string>();
      DETable table = _sourceTable;

      ObservableCollection<Field> fields = null;
      if (table != null)
      {
        Fields tableFlds = table.Fields;
        fields = new ObservableCollection<Field>();
        foreach (Field fld in tableFlds.FieldArray)
        {
          if (fieldTypes != null)
          {
            if (fieldTypes.Any(x => x == fld.Type) && fld.Type != esriFieldType.Blob && fld.Type != esriFieldType.Geometry)
              fields.Add(fld);
          }
          else if (fld.Type != esriFieldType.Blob && fld.Type != esriFieldType.Geometry)
            fields.Add(fld);
        }
      }

      if (fields != null)
      {
        foreach (Field fld in fields)
        {
          // The stripped name is assigned back to fld.Name before it is upper-cased.
          fld.Name = invalidNameCharsRegex.Replace(fld.Name, replacementChar);
          //we convert the name of the field to upper case since this is checked again as part of ConstrutField() method which will convert the name of the field to upper case
          //and fails if the name of a double quoted field in lower case is used there.
          fieldNames.Add(fld.Name.ToUpper());
        }
      }
      return fieldNames;
    }

    internal DETable SourceTable
    {
      get
      {
        if (_sourceTable == null)
        {
          // The load runs in the background, so this call returns the value as it stands, still
          // null.
          Task.Factory.StartNew(async () =>
          {
            _sourceTable = await ReviewerRulesUtilities.GetLayerTable(this);
          });
        }
        return _sourceTable;
      }
    }
    /// <summary>
    /// Labels of the checked items in collection order, each label listed once.
    /// </summary>
    internal List<string> CheckedField
    {
      get
      {
        List<string> checkedFieldList = new List<string>();
        List<FieldTemplateViewModel> fieldTemplateViewModelList = _sourceLayerFieldItems.Where(x => x.IsChecked).ToList();
        foreach (var item in fieldTemplateViewModelList)
        {
          if (!checkedFieldList.Contains(item.Label))
            checkedFieldList.Add(item.Label);
        }
        return checkedFieldList;
      }
    }
    /// <summary>
    /// Recomputed on every read, returning a new collection each time.
    /// </summary>
    public ObservableCollection<string> SourceLayerFields
    {
      get
      {
        return GetFields();
      }
    }

    public string SelectedRouteIDField
    {
      get
      {
        return _selectedRouteIDField;
      }
      set
      {
        // A new route ID field becomes checked and disabled. The previous one is re-enabled but
        // stays checked.
        SetProperty(ref _selectedRouteIDField, value, () => SelectedRouteIDField);
        NotifyPropertyChanged("IsValid");
        UpdateFieldsToCompareCheckAndEnableState();
      }
    }

    public ObservableCollection<FieldTemplateViewModel> SourceLayerFieldItems
    {
      get
      {
        return _sourceLayerFieldItems;
      }
    }

    public override bool IsValid
    {
      get
      {
        // Example: five items with all five checked gives AllFields and true. No route ID field,
        // or no checked field, gives false.
        if (string.IsNullOrEmpty(_selectedRouteIDField) || this.CheckedField.Count == 0)
        {
          LayerInfoTipDesc = ReviewerRulesRes.LayerMissingRequiredParams;
          return false;
        }
        if (CheckedField.Count == SourceLayerFieldItems.Count)
        {
          LayerInfoTipDesc = ReviewerRulesRes.AllFields;
        }
        else
        {
          LayerInfoTipDesc = ReviewerRulesRes.SelectedFields;
        }
        return true;
      }
    }

    /// <summary>
    /// Compared case-insensitively in the lock step. A null name matches no non-null label.
    /// </summary>
    internal string MetadataFromDateFieldName { get; set; }
    internal string MetadataToDateFieldName { get; set; }

    /// <summary>
    /// Forced fields are set checked while the suppress flag is off, so each newly checked item
    /// raises CheckedField and IsValid. Other items are only re-enabled and keep their check state.
    /// </summary>
    internal virtual void UpdateFieldsToCompareCheckAndEnableState()
    {
      foreach (var item in _sourceLayerFieldItems)
      {
        if (string.Compare(item.Label, _selectedRouteIDField, true) == 0 || string.Compare(item.Label, MetadataFromDateFieldName, true) == 0 || string.Compare(item.Label, MetadataToDateFieldName, true) == 0)
        {
          item.IsChecked = true;
          item.IsEnabled = false;
        }
        else
        {
          item.IsEnabled = true;
        }
      }
    }

    internal void UpdateFieldsCheckedState(List<FieldTemplateViewModel> fieldsToUpdate, bool IsCheckedValue)
    {
      // A null list is ignored and raises nothing.
      if (fieldsToUpdate == null)
        return;

      _waitForIsCheckedPropertyUpdateEvent = true;
      foreach (var item in fieldsToUpdate)
      {
        item.IsChecked = IsCheckedValue;
      }
      _waitForIsCheckedPropertyUpdateEvent = false;
      NotifyPropertyChanged("CheckedField");
      NotifyPropertyChanged("IsValid");
    }
  }
}
