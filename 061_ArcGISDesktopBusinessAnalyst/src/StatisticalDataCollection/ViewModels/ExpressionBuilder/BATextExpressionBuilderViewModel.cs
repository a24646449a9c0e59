using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;

namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.ViewModels.ExpressionBuilder
{
  /// <summary>
  /// The expression builder of the edit script dialog: besides the fields of the edited expression
  /// it offers the collection's variables as standard variables.
  /// </summary>
  internal class BATextExpressionBuilderViewModel : TextExpressionBuilderViewModel
  {
    public List<TEFieldInfo> StandardVariables { get; } = new List<TEFieldInfo>();

    public void AddStandardVariables(IEnumerable<string> names)
    {
      StandardVariables.AddRange(names.Select(name => new TEFieldInfo { Name = name }));
      NotifyPropertyChanged(nameof(StandardVariables));
    }
  }
}
