/*
 * Manages selected variables, exposed both as an enumerable and as a bulk observable collection,
 * with commands to save them into a variable list, remove all, and move up or down, plus a
 * can-save flag.
 */
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection.Variable;
using System.Collections.Generic;
using System.Windows.Input;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels
{
  internal interface IVariablesManagerViewModel
  {
    bool CanSaveVariables { get; }
    IEnumerable<IVariableViewModelBase> SelectedVariables { get; }
    ICommand SaveVariablesIntoVariableListCommand { get; }
    ICommand RemoveAllSelectedVariablesCommand { get; }
    BulkObservableCollection<IVariableViewModelBase> SelectedItems { get; }
    ICommand MoveUpCmd { get; }
    ICommand MoveDownCmd { get; }
  }
}
