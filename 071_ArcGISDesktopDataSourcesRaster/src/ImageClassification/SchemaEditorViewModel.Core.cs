using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  /// <summary>
  /// The classification schema's editor, shown on a page (its parent): the schema's classes as a tree
  /// (the selected item), edited through the class dialog that the page's host shows; the training
  /// samples manager tells it its mode and sample count (ITSMStateSync).
  /// </summary>
  internal partial class SchemaEditorViewModel
  {
    private readonly ContentsProviderBase _parent;
    private readonly ClassificationSchemaManager _schemaManager;
    private readonly dynamic _schemaSettings = new ObservableDynamicObject();
    private object _selectedTreeItem;
    /// <summary>Keeps the selected class while the class dialog replaces the tree's selection.</summary>
    private bool _retainSelection;
    private bool _isDirty;

    public SchemaEditorViewModel(ContentsProviderBase parent, ClassificationSchemaManager schemaManager)
    {
      _parent = parent;
      _schemaManager = schemaManager;
      _schemaSettings.IsRegionSitesMode = false;
      _schemaSettings.SamplesCount = 0;
      _schemaSettings.EditClassPropsCommand = new ArcGIS.Desktop.Framework.RelayCommand(OnEditClassProps, () => _selectedTreeItem is SchemaClassDefViewModel);
    }

    public dynamic SchemaSettings => _schemaSettings;

    public bool IsDirty
    {
      get => _isDirty;
      set => SetProperty(ref _isDirty, value);
    }

    public object SelectedTreeItem
    {
      get => _selectedTreeItem;
      set
      {
        if (value == null && _retainSelection)
        {
          _retainSelection = false;
          return;
        }
        SetProperty(ref _selectedTreeItem, value);
      }
    }

    private IContentsProviderHost GetHostVM() => _parent?.Host;

    /// <summary>The training samples manager's mode (region sites or not) and its number of samples.</summary>
    public void Sync(bool isRegionSitesMode, int samples)
    {
      _schemaSettings.IsRegionSitesMode = isRegionSitesMode;
      _schemaSettings.SamplesCount = samples;
    }
  }
}
