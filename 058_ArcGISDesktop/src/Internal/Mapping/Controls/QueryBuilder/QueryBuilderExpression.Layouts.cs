using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ServiceContracts;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  public partial class QueryBuilderExpression
  {
    /// <summary>
    /// Checks the whole expression (the layout's attachment and table frame queries ask before they write it).
    /// Returns whether no error was found.
    /// </summary>
    public Task<bool> VerifyExpression() => ValidateExpressionAsync(VerifyAction.eVerifyActionAll, Progressor.None);

    /// <summary>
    /// Ends the clause being edited only when the expression checks without errors (the table text dialog's OK);
    /// returns whether it did.
    /// </summary>
    public async Task<bool> ApplyValidEdits(Progressor progressor)
    {
      if (!await ValidateExpressionAsync(VerifyAction.eVerifyActionAll, progressor))
        return false;
      await ApplyEdits(progressor);
      return true;
    }
  }
}
