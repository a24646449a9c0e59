using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;

namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.ViewModels.ExpressionBuilder
{
  /// <summary>
  /// The script of a statistical data collection's calculated variable, as the expression builder edits it.
  /// </summary>
  internal class BATextExpressionViewModel : TextExpressionViewModel
  {
    public BATextExpressionViewModel(string name)
      : base(name)
    {
    }
  }
}
