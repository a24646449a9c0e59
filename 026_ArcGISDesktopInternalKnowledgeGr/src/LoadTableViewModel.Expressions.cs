using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public partial class LoadTableViewModel
  {
    /// <summary>The fields that an expression of the engine reads (the columns it uses), read on the worker thread.</summary>
    private static Task<List<string>> GetFieldNamesInExpressionAsync(string expression, LabelExpressionEngine labelExpressionEngine) =>
      QueuedTask.Run(() => Utilities.GetFieldNamesInExpression(expression, labelExpressionEngine));
  }
}
