/*
 * Backs a dialog for adding one provenance record. Init fills Values with one ProvenanceProperty
 * per non-value column of the details view model's provenance column collection, seeded with that
 * column's default value. ValidateValue checks one property at a time and records its messages in
 * a per-property error dictionary that serves INotifyDataErrorInfo. While any error is stored,
 * HasErrors is true and AddCommand is disabled. DoAdd only sets DialogResult to true, and Init
 * resets it to false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal class AddProvenanceViewModel : ViewModelBase, INotifyDataErrorInfo, IProvenancePropertyParent, IProvenancePropertyNameHelper, IProvenancePropertyValues
  {
    private List<ProvenanceProperty> _values;
    private KnowledgeGraphViewDetailsControlVM _detailsVM;

    internal List<string> omissionList = new List<string>();

    private readonly Dictionary<string, ICollection<string>> _validationErrors = new Dictionary<string, ICollection<string>>();

    public AddProvenanceViewModel(PropertiesDetailsPage propertiesDetailsPage)
    {
      Title = Properties.Resources.AddProvenanceTitle;
      Parent = propertiesDetailsPage;
      // The details view model is read once here. DetailsVM and Init read Parent.Parent again, so
      // assigning a different Parent later makes them differ from _detailsVM.
      _detailsVM = propertiesDetailsPage.Parent;
      Values = new List<ProvenanceProperty>();

      // Properties with these three names are skipped entirely by ValidateValue, so they never
      // carry errors.
      omissionList = new List<string>()
                      {
                        _detailsVM.GetProvenancePropertyName(ProvenancePropertyNameEnum.InstanceId),
                        _detailsVM.GetProvenancePropertyName(ProvenancePropertyNameEnum.PropertyName),
                        _detailsVM.GetProvenancePropertyName(ProvenancePropertyNameEnum.TypeName)
                      };
    }

    public string GetProvenancePropertyName(ProvenancePropertyNameEnum propertyName)
    {
      return _detailsVM.GetProvenancePropertyName(propertyName);
    }

    internal ProvenanceColumnCollection GetProvenanceColumns()
    {
      return _detailsVM.GetProvenanceColumns();
    }

    public List<ProvenanceProperty> Values
    {
      get => _values;
      // Assigning a new list raises no change notification.
      set { _values = value; }
    }

    public KnowledgeGraphViewDetailsControlVM DetailsVM => Parent.Parent;

    /// <summary>
    /// SourceDisplayExpression and SourceDisplayIcon are plain auto-properties that never notify,
    /// so code that sets them must call this for bindings to update.
    /// </summary>
    public void RefreshSourceExpressionRelatedValues()
    {
      NotifyPropertyChanged(() => SourceDisplayExpression);
      NotifyPropertyChanged(() => SourceDisplayIcon);
    }

    
    public PropertiesDetailsPage Parent { get; set; }

    public ICommand AddCommand
    {
      get
      {
        if (_addCommand == null)
        {
          // Created once on first read; it can execute only while no validation errors are stored.
          _addCommand = new RelayCommand(DoAdd, CanDoAdd);
        }

        return _addCommand;
      }
    }

    private void DoAdd()
    {
      DialogResult = true;
    }

    private ICommand _addCommand;
    private bool? _dialogResult;
    private ProvenanceSourceType? _selectedSourceType;

    public bool? DialogResult
    {
      get => _dialogResult;
      set => SetProperty(ref _dialogResult, value, () => DialogResult);
    }

    internal List<string> GetFirstProvenanceColumns()
    {
      // ToList returns a new list, so changes the caller makes do not reach the details view
      // model's collection.
      return _detailsVM.firstProvenanceColumns.ToList();
    }

    private bool CanDoAdd()
    {
      return !HasErrors;
    }

    public string Title { get; private set; }


    #region Error handling
    public bool HasErrors => _validationErrors.Count > 0;

    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

    public string ErrorTooltip
    {
      get
      {
        if (!_validationErrors.Any())
          return null;

        // Shows the first dictionary entry's property name and its first message, for example
        // "Comment - " followed by the message text.
        var firstError = _validationErrors.FirstOrDefault();
        return firstError.Key + " - " + firstError.Value?.FirstOrDefault();
      }
    }
    #endregion

    public ProvenanceSourceType? SelectedSourceType
    {
      get => _selectedSourceType;
      set => SetProperty(ref _selectedSourceType, value);
    }

    /// <summary>
    /// These difference flags are constant false here, so this view model never reports differing
    /// values.
    /// </summary>
    public bool HasDifferentProperty => false;
    
    public bool HasDifferentEditor => false;

    public bool HasDifferentCreator => false;

    public bool HasDifferentEditDate => false;

    public bool HasDifferentCreationDate => false;

    public bool HasDifferentComment => false;
    public bool HasDifferentInstanceID => false;
    
    public bool IsDifferentProvenanceRow => false;



    public string SourceDisplayExpression { get; set; }

    public ImageSource SourceDisplayIcon { get; set; }

    public object SourceBackupValue { get; set; }
    public bool HasSourceBackUpValue { get; set;}

    /// <summary>
    /// Raises ErrorsChanged for the named property, then notifies HasErrors so CanDoAdd-bound UI
    /// can refresh.
    /// </summary>
    private void OnErrorsChanged([CallerMemberName] string propertyName = null)
    {
      ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
      NotifyPropertyChanged(nameof(HasErrors));
    }

    internal void AddError(string propertyName, string error)
    {
      // The message list for a property is created on first use. A repeated message is ignored and
      // raises no ErrorsChanged event, but the tooltip notification below is always sent.
      if (!_validationErrors.TryGetValue(propertyName, out var propertyErrors))
      {
        propertyErrors = new List<string>();
        _validationErrors[propertyName] = propertyErrors;
      }

      if (!propertyErrors.Contains(error))
      {
        propertyErrors.Add(error);
        OnErrorsChanged(propertyName);
      }

      NotifyPropertyChanged(nameof(ErrorTooltip));
    }

    private void ClearErrors(string propertyName)
    {
      // Removes every message for the property at once. The event is raised only if something was
      // actually removed.
      if (_validationErrors.ContainsKey(propertyName))
      {
        _validationErrors.Remove(propertyName);
        OnErrorsChanged(propertyName);
      }

      NotifyPropertyChanged(nameof(ErrorTooltip));
    }

    public IEnumerable GetErrors(string propertyName)
    {
      // A null or empty name asks for object-level errors, which this view model does not keep. A
      // property without errors also gets null.
      if (string.IsNullOrEmpty(propertyName))
        return null;

      if (_validationErrors.TryGetValue(propertyName, out var propertyErrors))
        return propertyErrors;

      return null;
    }

    
    #region Init
    internal void Init()
    {
      
      // Rebuilds the rows from scratch each time the dialog is opened. Value columns are excluded
      // from the rows.
      DialogResult = false;
      Values.Clear();
      // Holding the details view model's column lock keeps the column collection from being
      // changed while it is enumerated.
      lock (Parent.Parent.columnsCollectionLock)
      {
        foreach (var provColumn in Parent.Parent.ProvenanceColumnsCollection.Columns.Where(p => !p.IsValueColumn))
        {
          Values.Add(new ProvenanceProperty() { Name = provColumn.ProvenancePropertyName, IsNullAllowed = provColumn.IsNullAllowed, 
            IsReadOnly = provColumn.IsReadOnly, IsRequired = provColumn.IsRequired, IsSystemMaintained = provColumn.IsSystemMaintained, 
            Type = provColumn.Type, Parent = this, Value = provColumn.DefaultValue });
        }
      }
    }
    #endregion

    #region Validation

    public void ValidateValue(ProvenanceProperty prop)
    {
      // Old messages are cleared first, so a corrected value drops its previous error. Read-only
      // and omitted properties stop here with no errors.
      ClearErrors(prop.Name);

      if (prop.IsReadOnly || omissionList.Contains(prop.Name))
        return;

      if (prop.Value == null && !prop.IsNullAllowed)
      {
        AddError(prop.Name, Properties.Resources.ProvenancePropertyValidation_NullValue);
        return;
      }

      // A string-typed property may hold a ProvenanceSourceType enum instead of text. Public,
      // Organization and SelfAsserted pass; any other enum value gets the null-value message.
      if (prop.Type == quaraRel.esriFieldType.esriFieldTypeString)
      {
        if (prop.Value is ProvenanceSourceType st)
        {
          if (st == ProvenanceSourceType.Public ||
              st == ProvenanceSourceType.Organization ||
              st == ProvenanceSourceType.SelfAsserted)
          {
            return;
          }

          AddError(prop.Name,Properties.Resources.ProvenancePropertyValidation_NullValue);
          return;
        }
      }
      

      //validate strings values here
      if (prop.Type == quaraRel.esriFieldType.esriFieldTypeString)
      {
        // A blank or whitespace text value is an error only when nulls are disallowed and the
        // property is also required. For example, "  " in a required, non-nullable column fails,
        // but the same value passes if IsRequired is false.
        if (string.IsNullOrWhiteSpace(prop.Value as string) && !prop.IsNullAllowed && prop.IsRequired)
        {
          AddError(prop.Name, Properties.Resources.ProvenancePropertyValidation_NullValue);
          return;
        }
      }
    }
  }
  #endregion
}
