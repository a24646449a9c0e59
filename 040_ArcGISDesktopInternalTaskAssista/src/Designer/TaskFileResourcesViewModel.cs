using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
  /// <summary>
  /// The resources of a task file as the designer lists them (the maps, layers, tables and tools its steps use): the
  /// list, the selected resource, the selected one that is not broken, and whether the list is being changed.
  /// </summary>
  internal class TaskFileResourcesViewModel : PropertyChangedBase
  {
    private readonly TaskAssistantFile _file;
    private bool _isBusy;
    private ResourceItemViewModel _selectedResource;
    private ResourceItemViewModel _selectedValidResource;

    internal TaskFileResourcesViewModel(TaskAssistantFile file)
    {
      _file = file;
    }

    public ObservableCollection<ResourceItemViewModel> Resources { get; } = new ObservableCollection<ResourceItemViewModel>();

    public bool IsBusy
    {
      get { return _isBusy; }
      set { SetProperty(ref _isBusy, value, () => IsBusy); }
    }

    public ResourceItemViewModel SelectedResource
    {
      get { return _selectedResource; }
      set { SetProperty(ref _selectedResource, value, () => SelectedResource); }
    }

    /// <summary>The selected resource when it is not broken.</summary>
    public ResourceItemViewModel SelectedValidResource
    {
      get { return _selectedValidResource; }
      set { SetProperty(ref _selectedValidResource, value != null && value.IsBroken ? null : value, () => SelectedValidResource); }
    }

    /// <summary>Lists the file's resources again; with clearSelection the selection is dropped.</summary>
    internal void RefreshResources(bool clearSelection)
    {
      Resources.Clear();
      foreach (var resource in TaskUtil.Safe(_file?.ResourceItems))
        Resources.Add(resource);
      if (clearSelection)
      {
        SelectedResource = null;
        SelectedValidResource = null;
      }
    }
  }
}
