using System.Collections.Generic;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection.Variable
{
  /// <summary>
  /// Variables are the same when their items have the same full id (the same variable found in
  /// several collections).
  /// </summary>
  internal class VariableViewModelComparer : IEqualityComparer<IVariableViewModel>
  {
    public bool Equals(IVariableViewModel x, IVariableViewModel y)
    {
      if (ReferenceEquals(x, y))
        return true;
      if (x == null || y == null)
        return false;
      return x.Item.ID?.FullId == y.Item.ID?.FullId;
    }

    public int GetHashCode(IVariableViewModel obj)
    {
      return obj.Item.ID?.FullId?.GetHashCode() ?? 0;
    }
  }
}
