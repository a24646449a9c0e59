using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ESRI.ArcGIS.ItemIndex;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.FeatureDataset
{
  /// <summary>
  /// One feature class row on the feature dataset's review settings page: ticking it asks for
  /// visual review rules on the class, unticking a class that has them asks for their removal.
  /// </summary>
  public class DatasetItemViewModel : ViewModelBase
  {
    private string _name = string.Empty;
    private string _path = string.Empty;
    private bool _isChecked;
    private bool _hasVRRules;
    private bool _itemEnabled;
    private DataReviewerDefinitionFeatureDatasetViewModel _baseVM;
    private CIMDataConnection _cimConnection;
    private ItemInfoValue _iiv;

    public string Name
    {
      get { return _name; }
      set { SetProperty(ref _name, value, () => Name); }
    }

    /// <summary>
    /// The catalog path of the feature class, with which its rules are created.
    /// </summary>
    public string Path
    {
      get { return _path; }
      set { SetProperty(ref _path, value, () => Path); }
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

    public DatasetItemViewModel(
      DataReviewerDefinitionFeatureDatasetViewModel vm,
      string name,
      bool hasVRRules,
      bool isEnabled,
      ItemInfoValue iiv,
      CIMDataConnection connection,
      string path)
    {
      _baseVM = vm;
      _name = name;
      // A class that already has visual review rules starts ticked.
      _isChecked = hasVRRules;
      _hasVRRules = hasVRRules;
      _itemEnabled = isEnabled;
      _iiv = iiv;
      _cimConnection = connection;
      _path = path;
      // The fields above are set without notification, so building the item does not call back
      // into the page; only later changes do.
      this.PropertyChanged += this.OnPropertyChanged;
    }

    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only tick changes reach the page, which marks itself modified and updates select-all.
      if (e.PropertyName == "IsChecked")
      {
        _baseVM?.UpdateViewModelProperties(this);
      }
    }
  }
}
