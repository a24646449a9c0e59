/*
 * Shared variable members: name, a three-state nullable selection with its change event, select
 * command, presentation type manager, option and multi-select flags, and events passing the
 * changed variable.
 */
using System;
using System.Windows.Input;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection.Variable
{
  internal interface IVariableViewModelBase
  {
    string Name { get; }
    bool? IsVariableSelected { get; set; }
    event Action IsVariableSelectedChanged;
    bool HasAdditionalOptions { get; }
    ICommand VariableSelectCommand { get; }
    event Action<IVariableViewModelBase> IsPresentationTypeChanged;
    event Action<IVariableViewModelBase> IsMultipleVariablesSelectedChanged;
    PresentationTypeManagerViewModel PresentationTypeManager { get; }
    bool IsMultipleSelectionSupported { get; }
  }
}
