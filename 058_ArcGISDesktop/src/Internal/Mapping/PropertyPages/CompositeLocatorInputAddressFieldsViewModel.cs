/*
 * Loads a composite locator's input address fields into a property page, tracks edits to them, and
 * on commit picks a locator definition to modify. InitializeAsync detaches handlers from the old
 * fields, takes the field collection from the manager's locator properties and selects its first
 * field. It then subscribes to each field's PropertyChanged so that any edit sets IsModified. A
 * private lock object guards the collection, and the InputFields getter also registers it for
 * collection synchronization. Uninitialize and the finalizer detach the handlers again.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
  internal class CompositeLocatorInputAddressFieldsViewModel : LocatorPropertyPage
  {
    #region Private variables
    private LocatorField _curField;
    private ObservableCollection<LocatorField> _inputFields = new ObservableCollection<LocatorField>();
    private CollectionBindingHelper _inputFieldsBindingHelper = new CollectionBindingHelper();
    private readonly object _inputFieldsLockObj = new object();
    #endregion Private variables

    public CompositeLocatorInputAddressFieldsViewModel()
    {
      IsModified = true;
    }

    ~CompositeLocatorInputAddressFieldsViewModel()
    {
      UninitializeNotification();
    }

    protected override async Task InitializeAsync()
    {
      await base.InitializeAsync();

      // Handlers are removed from the current collection before it is replaced, so that fields
      // from an earlier load stop calling OnPropertyChanged.
      UninitializeNotification();

      // With no manager or no find providers, the method returns here and IsEnabled is not set.
      if (LocatorPropertiesManager == null || LocatorPropertiesManager.FindProviders == null || LocatorPropertiesManager.FindProviders.Count < 1)
        return;

      lock (_inputFieldsLockObj)
      {
        _inputFields.Clear();
      }

      // The loop ends at the first provider for which LocatorProperties is non-null. An empty
      // field collection leaves _curField unchanged.
      foreach (var provider in LocatorPropertiesManager.FindProviders)
      {
        var props = LocatorPropertiesManager.LocatorProperties;
        if (props != null)
        {
          lock (_inputFieldsLockObj)
          {
            _inputFields = props.InputAddressFields;
            if (_inputFields != null && _inputFields.Count > 0)
              _curField = _inputFields[0];
          }
          break;
        }
      }

      // Subscribing happens only after the new collection is assigned, and the two notifications
      // then refresh the bindings.
      InitializeNotification();
      NotifyPropertyChanged(() => InputFields);
      NotifyPropertyChanged(() => CurField);

      //Enable after loading is complete
      IsEnabled = true;
      IsModified = true;
    }

    private void InitializeNotification()
    {
      lock (_inputFieldsLockObj)
      {
        if (_inputFields != null && _inputFields.Count > 0)
        {
          foreach (var inputField in _inputFields)
            inputField.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
        }
      }
    }

    private void UninitializeNotification()
    {
      lock (_inputFieldsLockObj)
      {
        if (_inputFields != null && _inputFields.Count > 0)
        {
          foreach (var inputField in _inputFields)
            inputField.PropertyChanged -= new PropertyChangedEventHandler(OnPropertyChanged);
        }
      }
    }

    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      IsModified = true;
    }

    protected override void Uninitialize()
    {
      UninitializeNotification();
      base.Uninitialize();
    }

    protected override Task CommitAsync()
    {
      if (!IsModified || LocatorPropertiesManager == null)
        return Task.FromResult(0);

      if (LocatorPropertiesManager == null || LocatorPropertiesManager.FindProviders == null || LocatorPropertiesManager.FindProviders.Count < 1)
        return Task.FromResult(0);

      // Only the first provider with a non-empty locator definition is set as the locator to
      // modify. If none has one, LocatorDefinitionModified is left unchanged.
      foreach (FindProvider p in LocatorPropertiesManager.FindProviders)
      {
        var provLocatorDef = LocatorPropertiesManager.GetLocatorDefinitionToModify(p);
        if (provLocatorDef != null && provLocatorDef.Length > 0)
        {
          LocatorPropertiesManager.SetLocatorToModify(p);
          LocatorDefinitionModified = true;
          break;
        }
      }

      return Task.FromResult(0);
    }

    internal Task InitializeAsync(LocatorPropertyManager locatorPropertiesManager)
    {
      // The manager is assigned first so that the checks in InitializeAsync can see it.
      LocatorPropertiesManager = locatorPropertiesManager;
      return InitializeAsync();
    }

    internal Task CommitAsyncInternal()
    {
      return CommitAsync();
    }

    #region Public Properties

    public ObservableCollection<LocatorField> InputFields
    {
      get
      {
        // The collection is registered on every read, so an instance that replaced the old one is
        // also bound with the same lock.
        _inputFieldsBindingHelper.EnableCollectionSynchronization(_inputFields, _inputFieldsLockObj);
        return _inputFields;
      }
    }

    public LocatorField CurField
    {
      get
      {
        return _curField;
      }
      set
      {
        // SetProperty returns true only when the value changes, so selecting the same field again
        // leaves IsModified as it is.
        if (SetProperty(ref _curField, value, () => CurField))
          IsModified = true;
      }
    }
    #endregion Public Properties
  }
}
