namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  using System.Collections.Generic;
  using System.Threading.Tasks;

  /// <summary>
  /// Interface describing a customization component.
  /// </summary>
  public interface ICustomizationComponent
  {
    /// <summary>
    /// Get all the commands and global small groups
    /// </summary>
    /// <param name="searchText"></param>
    /// <returns></returns>
    Task<IEnumerable<ICustomizeCommand>> GetCommandsList(string searchText);

    /// <summary>
    /// Flag Meaning that this search command implements a custom search feature
    /// </summary>
    bool HasCustomSearch { get; }
  }
}
