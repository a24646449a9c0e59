using System.Linq;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Common interface to retrieve and set the Metadata from/to items.
  /// </summary>
  public interface IMetadataInfo
  {
    /// <summary>
    /// Retrieve the metadata from an item.
    /// </summary>
    /// <returns>Returns metadata in a string.</returns>
    string GetMetadata();
    
    /// <summary>
    /// Set the metadata from an item.
    /// </summary>
    /// <param name="metadataXml">Metadata in xml string.</param>
    void SetMetadata(string metadataXml);

    /// <summary>
    /// Check if the metadata can be edited.
    /// </summary>
    /// <returns>Returns true if the metadata can be edited, or else return false.</returns>
    bool GetCanEditMetadata();
  }
}
