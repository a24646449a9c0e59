/*
 * Backs a dialog that names a new entity type and picks its geometry from the supported types it
 * is given. Every assignment to EntityTypeName reruns validation, which clears and then refills a
 * per-property error dictionary. That dictionary drives HasErrors, ErrorTooltip and the
 * INotifyDataErrorInfo events. The OK command is enabled only while no errors are recorded, and it
 * just sets DialogResult to true. The constructor copies both input lists and assigns a unique
 * default name, so that name is validated immediately.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// View model for CreateEntityTypeView.xaml
  /// </summary>
  internal class CreateEntityTypeViewModel : ViewModelBase, INotifyDataErrorInfo
  {
    private string _title;
    private bool? _dialogResult;

    private string _entityTypeName = string.Empty;
    private List<string> _existingEntityTypeNames = new List<string>();
    private List<SupportedMitaDorType> _supportedGeometryTypes = new List<SupportedMitaDorType>();
    private SupportedMitaDorType _currentGeometryType = SupportedMitaDorType.Point;
    /// <summary>
    /// Keyed by property name. A key is present only while that property has at least one message,
    /// because ClearErrors removes whole entries and AddError always adds to the list it creates.
    /// </summary>
    private readonly Dictionary<string, ICollection<string>> _validationErrors = new Dictionary<string, ICollection<string>>();

    public CreateEntityTypeViewModel(List<string> existingEntityTypeNames, List<SupportedMitaDorType> supportedGeometryTypes)
    {
      Title = Resources.DataModel_CreateNewEntityType;

      // The lists are copied, so later changes to the caller's lists affect neither the duplicate
      // check nor the offered geometry types.
      _existingEntityTypeNames.AddRange(existingEntityTypeNames);
      _supportedGeometryTypes.AddRange(supportedGeometryTypes);
      // Assigning through the setter validates the generated name at once, including the
      // asynchronous keyword check.
      EntityTypeName = Utilities.GenerateUniqueName(Resources.DefaultEntityName, _existingEntityTypeNames);
    }

    #region Properties

    public string Title
    {
      get 
      { 
        return _title; 
      }
      set 
      { 
        SetProperty(ref _title, value, () => Title); 
      }
    }

    private ICommand _okCommand;
    public ICommand OkCommand
    {
      get
      {
        if (_okCommand == null)
          _okCommand = new RelayCommand(() => DoOk(), () => CanDoOk(), true, true);

        return _okCommand;
      }
    }

    private void DoOk()
    {
      DialogResult = true;
    }

    private bool CanDoOk()
    {
      return !HasErrors;
    }

    public bool? DialogResult
    {
      get 
      { 
        return _dialogResult; 
      }
      set 
      { 
        SetProperty(ref _dialogResult, value, () => DialogResult); 
      }
    }

    public string EntityTypeName
    {
      get
      {
        return _entityTypeName;
      }
      set
      {
        // There is no equality check, so every assignment, even of identical text, raises the
        // notification and reruns validation.
        _entityTypeName = value;

        NotifyPropertyChanged("EntityTypeName");
        ValidateEntityTypeName();
      }
    }

    public List<SupportedMitaDorType> SupportedGeometryTypes
    {
      get
      {
        return _supportedGeometryTypes;
      }
    }

    public SupportedMitaDorType CurrentGeometryType
    {
      get
      {
        return _currentGeometryType;
      }
      set
      {
        _currentGeometryType = value;

        NotifyPropertyChanged("CurrentGeometryType");
      }
    }

    public string EntityTypeNameMask
    {
      get
      {
        return KnowledgeGraphConstants.NewPortalInvestigationItemNameMask;
      }
    }

    /// <summary>
    /// Stops at the first failure, in this order: empty or whitespace, then a match against
    /// existing names that ignores case under the current culture (with "Person" existing, typing
    /// "person" fails here), then the SQL keyword check. Being async void, it returns to the setter
    /// at the first await, and any exception becomes an error message.
    /// </summary>
    private async void ValidateEntityTypeName()
    {
      try
      {
        ClearErrors("EntityTypeName");

        if (string.IsNullOrWhiteSpace(_entityTypeName))
        {
          AddError("EntityTypeName", Resources.DataModel_TypeNameEmptyError);
          return;
        }

        if (_existingEntityTypeNames.Count > 0 &&
            _existingEntityTypeNames.Contains(_entityTypeName, StringComparer.CurrentCultureIgnoreCase))
        {
          AddError("EntityTypeName", Resources.DataModel_TypeNameExistsError);
          return;
        }

        // The name is captured before awaiting. If it has changed by the time the keyword result
        // arrives, that stale result is dropped so it cannot flag the newer name.
        string checkedName = _entityTypeName;
        if (await Utilities.ValidateIsSqlKeywordAsync(checkedName) && checkedName == _entityTypeName)
        {
          // Although the resource is a keyword warning, it is stored as an error, so it also
          // disables OK.
          AddError("EntityTypeName", Resources.DataModel_NameKeywordWarning);
        }
      }
      catch (Exception ex)
      {
        AddError("EntityTypeName", ex.Message);
      }

      await Task.CompletedTask;
    }

    #endregion

    #region INotifyErrorInfo Members

    public string ErrorTooltip
    {
      get
      {
        // Returns the first message of the first dictionary entry, or null when nothing is
        // recorded.
        if (!_validationErrors.Any())
          return null;

        ICollection<string> errors = _validationErrors.FirstOrDefault().Value;
        if (errors == null)
          return null;

        return errors.FirstOrDefault();
      }
    }

    public bool HasErrors
    {
      get
      {
        return _validationErrors.Count > 0;
      }
    }

    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

    private void OnErrorsChanged(string propertyName)
    {
      // The handler is copied to a local before the null check. The HasErrors change is also
      // raised so that bindings to it refresh.
      EventHandler<DataErrorsChangedEventArgs> handler = ErrorsChanged;

      if (handler != null)
        handler(this, new DataErrorsChangedEventArgs(propertyName));

      NotifyPropertyChanged("HasErrors");
    }

    internal void AddError(string propertyName, string error)
    {
      ICollection<string> propertyErrors;

      if (!_validationErrors.TryGetValue(propertyName, out propertyErrors))
      {
        propertyErrors = new List<string>();
        _validationErrors[propertyName] = propertyErrors;
      }

      // A message already recorded for the property is not added twice and raises no
      // ErrorsChanged. ErrorTooltip is notified either way.
      if (!propertyErrors.Contains(error))
      {
        propertyErrors.Add(error);
        OnErrorsChanged(propertyName);
      }

      NotifyPropertyChanged("ErrorTooltip");
    }

    internal void ClearErrors(string propertyName)
    {
      // A null or empty name clears nothing. ErrorsChanged fires only if an entry was actually
      // removed.
      if (!string.IsNullOrEmpty(propertyName))
      {
        if (_validationErrors.Remove(propertyName))
          OnErrorsChanged(propertyName);
      }

      NotifyPropertyChanged("ErrorTooltip");
    }

    public IEnumerable GetErrors(string propertyName)
    {
      // Null or empty names return null rather than all errors, as does a property with nothing
      // recorded. Otherwise the stored collection itself is returned.
      if (string.IsNullOrEmpty(propertyName))
        return null;

      else
      {
        ICollection<string> propertyErrors;
        if (_validationErrors.TryGetValue(propertyName, out propertyErrors))
          return propertyErrors;
      }

      return null;
    }

    #endregion
  }
}
