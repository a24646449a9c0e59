/*
 * Lets a project member be marked or unmarked as the default.
 */
namespace ArcGIS.Desktop.Internal.Core
{
  public interface IProjectMember
  {
    void SetDefault(bool isDefault);
  }
}
