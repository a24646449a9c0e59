/*
 * Provides one Set method each for a project item's name, path, type, default and invalid flags,
 * source URI and source modified time.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Core
{
  public interface IProjectItemEdit
  {
    void SetName(string newName);
    void SetPath(string path);
    void SetType(string type);
    void SetDefault(bool isDefault);
    void SetInvalid(bool isInvalid);
    void SetSourceUri(string uri);
    void SetSourceModifiedTime(TimeInstant lastModifiedTime);
  }
}
