using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  // interface for consumption of QueryBuilder by controls that e.g. provide WHERE and END WHERE expressions:
  internal interface IQueryBuilderExpressionEditor
  {
    /// <summary>
    /// Each call takes a Progressor. ApplyValidEdits and VerifyExpression return a bool result
    /// rather than throwing for that outcome.
    /// </summary>
    Task ApplyEdits(Progressor progressor);
    Task<bool> ApplyValidEdits(Progressor progressor);
    Task CancelEdits(Progressor progressor);
    Task<bool> VerifyExpression(Progressor progressor);
    Task OnQBExpressionInitialized();
    /// <summary>
    /// Returns the field settings the query builder uses for this editor.
    /// </summary>
    IQueryBuilderFieldSettings QBExpressionEditorSettings();
  }
}
