/*
 * A variable group whose children are individual variable view models.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection.Variable
{
  internal interface IGroupVariableViewModel : IVariableViewModelBase
  {
    IEnumerable<IVariableViewModel> Children { get; }
  }
}
