/*
 * Holds the display state of one database entry in a list: its name, whether it has rules, whether
 * it is checked and enabled, plus its connection and item info. Every setter goes through
 * SetProperty, which raises PropertyChanged. The item listens to its own event so that a change to
 * IsChecked is passed to the owning view model.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ESRI.ArcGIS.ItemIndex;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DatabaseVisualReview
{
  internal class DatabaseItemViewModel : ViewModelBase
  {
    private string _name = string.Empty;
    private string _path = string.Empty;
    private bool _isChecked;
    private bool _hasVRRules;
    private bool _itemEnabled;
    private DataReviewerDefinitionDatabaseViewModel _baseVM;
    private CIMDataConnection _cimConnection;
    private ItemInfoValue _iiv;

    public string Name
    {
      get { return _name; }
      set { SetProperty(ref _name, value, () => Name); }
    }

    public bool HasVRRules
    {
      get { return _hasVRRules; }
      set { SetProperty(ref _hasVRRules, value, () => HasVRRules); }
    }

    public bool IsChecked
    {
      get { return _isChecked; }
      set { SetProperty(ref _isChecked, value, () => IsChecked); }
    }

    public bool ItemEnabled
    {
      get { return _itemEnabled; }
      set { SetProperty(ref _itemEnabled, value, () => ItemEnabled); }
    }

    public CIMDataConnection CimConnection
    {
      get { return _cimConnection; }
      set { SetProperty(ref _cimConnection, value, () => CimConnection); }
    }

    public ItemInfoValue IIV
    {
      get { return _iiv; }
      set { SetProperty(ref _iiv, value, () => IIV); }
    }

    public DatabaseItemViewModel(
      DataReviewerDefinitionDatabaseViewModel vm,
      string name,
      bool hasVRRules,
      bool isEnabled,
      ItemInfoValue iiv,
      CIMDataConnection commection)
    {
      _baseVM = vm;
      _name = name;
      // Items that have rules start checked. The fields are set directly, so no PropertyChanged is
      // raised here and the owner is not told about the starting values.
      _isChecked = hasVRRules;
      _hasVRRules = hasVRRules;
      _itemEnabled = isEnabled;
      _iiv = iiv;
      _cimConnection = commection;
      this.PropertyChanged += this.OnPropertyChanged;

    }

    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // This literal must match the IsChecked property name, or toggling stops reaching the owner.
      if (e.PropertyName == "IsChecked")
      {
        // If no owner was given, toggling changes only this item.
        _baseVM?.UpdateViewModelProperties(this);
      }
    }
  }
}
