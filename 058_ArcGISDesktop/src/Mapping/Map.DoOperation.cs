using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class Map
  {
    /// <summary>Does the operation on the map's undo stack.</summary>
    internal Task DoOperation(Operation operation) => OperationManager.DoAsync(operation);
  }
}
