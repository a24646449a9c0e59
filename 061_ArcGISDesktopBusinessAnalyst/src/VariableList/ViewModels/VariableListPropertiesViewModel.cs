using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools.ElraVo;
using ArcGIS.Desktop.BusinessAnalyst.VariableList.Models;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.BusinessAnalyst.VariableList.ViewModels
{
  /// <summary>
  /// The root of a variable list's properties dialog: the list's model, whether the changes may be
  /// saved (the pages set it), and the UI thread its pages reload on.
  /// </summary>
  internal class VariableListPropertiesViewModel : PropertyChangedBase, UIThreadProvider
  {
    private bool _canSaveChanges = true;

    public VariableListPropertiesViewModel(IVariableListModel rootModel)
    {
      RootModel = rootModel;
    }

    public IVariableListModel RootModel { get; }

    public bool CanSaveChanges
    {
      get => _canSaveChanges;
      set => SetProperty(ref _canSaveChanges, value, nameof(CanSaveChanges));
    }

    public void RunInUiThread(Action action) => ThreadTools.RunInUIThread(action);

    public Task RunInUiThreadAsync(Action action)
    {
      ThreadTools.RunInUIThread(action);
      return Task.CompletedTask;
    }
  }
}
