using System;
using ArcGIS.Desktop.BusinessAnalyst.VariableList.Models;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.BusinessAnalyst.VariableList.ViewModels
{
  /// <summary>
  /// A page of a variable list's properties dialog: reaches the dialog's root view model and the
  /// list's model through it.
  /// </summary>
  internal abstract class VariableListPropertiesViewModelBase : PropertyChangedBase
  {
    protected VariableListPropertiesViewModelBase(VariableListPropertiesViewModel rootViewModel)
    {
      RootViewModel = rootViewModel;
    }

    public VariableListPropertiesViewModel RootViewModel { get; }

    protected IVariableListModel RootModel => RootViewModel.RootModel;

    protected void RunInUiThread(Action action) => RootViewModel.RunInUiThread(action);
  }
}
