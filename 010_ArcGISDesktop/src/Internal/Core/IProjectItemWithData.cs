/*
 * Notifies a project item that its data string has changed, passing the new value.
 */
namespace ArcGIS.Desktop.Internal.Core
{
  public interface IProjectItemWithData
  {
    void OnDataChanged(string newData);
  }
}
