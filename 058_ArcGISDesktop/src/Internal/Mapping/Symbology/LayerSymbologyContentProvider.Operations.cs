using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public partial class LayerSymbologyContentProvider
  {
    /// <summary>Does a page's renderer change through the undo and redo of the layer's map.</summary>
    public Task DoOperation(Operation operation)
    {
      var operationManager = OperationManager;
      return operationManager == null ? Task.CompletedTask : operationManager.DoAsync(operation);
    }
  }
}
