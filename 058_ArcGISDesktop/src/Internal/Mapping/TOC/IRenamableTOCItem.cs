using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>A contents node whose map member can be renamed in the tree, as an operation of the map.</summary>
  public interface IRenamableTOCItem
  {
    /// <summary>Whether the member can take the name.</summary>
    bool CanRename(string newName);

    /// <summary>Renames the member through the map's operation manager (so that it can be undone).</summary>
    Task DoRenameOperationAsync(string newName, OperationManager mapOperationManager);
  }
}
