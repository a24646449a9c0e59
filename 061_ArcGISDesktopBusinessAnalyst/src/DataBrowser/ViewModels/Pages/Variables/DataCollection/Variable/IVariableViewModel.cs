/*
 * A single variable: base view-model members, descriptive info fields, and its underlying data
 * item.
 */
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.Views.Controls;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection.Variable
{
  internal interface IVariableViewModel : IVariableViewModelBase, IVariableInfo
  {
    IItem Item { get; }
  }
}
