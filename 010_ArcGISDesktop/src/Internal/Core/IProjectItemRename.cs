using System.Threading.Tasks;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// These methods are already implemented in both the ProjectConatiner and ProjectItem VM classes but not exposed in the sense that IProject itself does
  /// not allow to call them. So this interface wraps these methods in a public interface.
  /// </summary>
  public interface IProjectItemRename
  {
    /// <summary>
    /// Preview methods return the item info the rename would produce, so a name can be checked
    /// before RenameAsync or Rename commits it.
    /// </summary>
    Task<ItemInfoValue> PreviewRenameAsync(string newName);
    ItemInfoValue PreviewRename(string newName);

    Task RenameAsync(string newName);
    void Rename(string newName);

    /// <summary>
    /// Check before calling the rename methods.
    /// </summary>
    bool CanRename { get; }
  }
}
