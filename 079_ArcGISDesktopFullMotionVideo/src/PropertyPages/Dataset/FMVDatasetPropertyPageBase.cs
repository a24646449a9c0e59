/*
 * Base for dataset property pages that show settings as editable records and collect the user's
 * edits before writing them back. InitializeAsync takes the type ID and selected Item from the
 * page's Data. CreateNamedRecord builds each record, with subclass hooks deciding its read-only
 * state and domain, and subscribes to its changes. Each change is stored in the modified-values
 * dictionary under the record's Name and marks the page modified. UpdateProperties later writes
 * those values into Properties, and MatchString filters names against SearchText.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.FullMotionVideo.PropertyPages.Dataset
{
  internal abstract class FMVDatasetPropertyPageBase : Page
  {
    private Dictionary<string, object> _modifiedValues = new Dictionary<string, object>();
    private bool _isLoading;
    private bool _isLoadingFailed;
    private bool _isLoadingSuccessful;
    private string _searchText = string.Empty;

    protected string _typeID = string.Empty;
    protected Item _selectedItem;
    protected string _dataConnectionXML = string.Empty;
    protected RelayCommand _configureAllowListCmd;

    protected INativePropertySet Properties { get; set; }

    protected Dictionary<string, object> ModifiedValues => _modifiedValues;

    protected override async Task InitializeAsync()
    {
      // Data is only unpacked when it is an array of exactly two items; otherwise the type ID and
      // item keep their empty defaults.
      if (!FrameworkApplication.TestMode && this.Data != null && ((object[])this.Data).Length == 2)
      {
        _typeID = ((object[])base.Data)[0] as string;
        _selectedItem = ((object[])base.Data)[1] as Item;
      }

      // Nothing is awaited, so initialization completes synchronously.
      await Task.FromResult(0);
    }

    protected override void Uninitialize()
    {
      base.Uninitialize();

      // The null-conditional is needed because the command is only set if a subclass creates it.
      _configureAllowListCmd?.Disconnect();
    }

    #region Public Properties

    public bool IsLoading
    {
      get => _isLoading;
      set => SetProperty(ref _isLoading, value, () => IsLoading);
    }

    public bool IsLoadingFailed
    {
      get => _isLoadingFailed;
      set => SetProperty(ref _isLoadingFailed, value, () => IsLoadingFailed);
    }

    public bool IsLoadingSuccessful
    {
      get => _isLoadingSuccessful;
      set => SetProperty(ref _isLoadingSuccessful, value, () => IsLoadingSuccessful);
    }

    public string SearchText
    {
      get => _searchText;
      set => SetProperty(ref _searchText, value, () => SearchText);
    }
    #endregion Public Properties

    protected virtual object CreateNamedRecord(string name, string displayName, object value, System.Windows.Input.ICommand cmd = null)
    {
      dynamic eo = new ObservableDynamicObject();
      eo.Name = name;
      eo.DisplayName = displayName;
      eo.Value = value;
      // The value must not be null, since its runtime type is read here.
      eo.Type = value.GetType();
      eo.IsReadOnly = IsReadOnly(name);

      bool isMultiValue = PropertiesHelper.IsMultiValue(name);
      eo.IsMultiValue = isMultiValue;

      eo.Command = cmd;
      object domain = GetDomain(name);
      eo.Domain = domain;

      eo.IsEmptyOK = false;
      // Records with a domain, multiple values or a bool type are left out of tab order; for
      // example, a bool value gives false and a plain string with no domain gives true.
      eo.IsTabStop = ((domain != null) || isMultiValue || (eo.Type == typeof(bool))) ? false : true;
      ((ObservableDynamicObject)eo).SetDataErrorInfoProviderFunc(OnValidateDataChange);

      ((INotifyPropertyChanged)eo).PropertyChanged += OnPropertyValueChanged;

      return eo;
    }

    /// <summary>
    /// By default every record is read-only, and subclasses override this to allow editing.
    /// </summary>
    protected virtual bool IsReadOnly(string key)
    {
      return true;
    }

    protected virtual object GetDomain(string key)
    {
      return null;
    }

    protected virtual void OnPropertyValueChanged(
      object sender,
      PropertyChangedEventArgs e)
    {
      dynamic record = sender as ObservableDynamicObject;

      // Any property change on the record, not only Value, stores its current Value under its
      // Name, and a later edit to the same name replaces the earlier one.
      if (record != null && _modifiedValues != null)
        _modifiedValues[record.Name] = record.Value;

      IsModified = true;
    }

    protected object GetPropertyValue(string name)
    {
      // Returns null for a name with no pending edit, which looks the same as an edit that stored
      // null.
      _modifiedValues.TryGetValue(name, out var value);
      return value;
    }


    protected void SetPropertyValue(string name, object value)
    {
      _modifiedValues[name] = value;
      IsModified = true;
    }

    protected void UpdateProperties()
    {
      // With no property set or no edits this does nothing; pending edits are not cleared
      // afterwards, so another call writes them again.
      if ((Properties == null) || (_modifiedValues.Count == 0))
      {
        return;
      }

      foreach (var item in _modifiedValues)
      {
        Properties.SetValue(item.Key, item.Value);
      }
    }

    protected virtual bool MatchString(string searchInput)
    {
      // An empty input never matches, an empty search matches everything, and otherwise the test
      // is a case-insensitive substring check: "Frame Rate" matches "rate".
      if (string.IsNullOrEmpty(searchInput))
      {
        return false;
      }

      if (string.IsNullOrEmpty(_searchText))
      {
        return true;
      }

      return (searchInput.IndexOf(_searchText, StringComparison.CurrentCultureIgnoreCase) >= 0);
    }

    private string OnValidateDataChange(object sender, string name, object value)
    {
      dynamic record = sender;
      var isExempt = (record == null) || ((record.Domain != null) | record.IsEmptyOK) || record.IsMultiValue || (value.GetType() == typeof(bool));
      var isReadOnly = isExempt || record.IsReadOnly;

      return string.Empty;
    }
  }
}
