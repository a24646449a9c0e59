namespace ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder
{
  // Written for this repo from its callers (the charts' data pages, which open the builder for a category or value expression).
  internal partial class TextExpressionViewModel
  {
    /// <summary>The type that the caller wants the expression to return (the charts ask for strings).</summary>
    public ArcGIS.Core.CIM.ExpressionReturnType ExpressionReturnType { get; set; }
  }
}
