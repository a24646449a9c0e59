/*
 * Exposes a single read-only string Id for an item.
 */
namespace ArcGIS.Desktop.Internal.Framework
{
  public interface IQATItem
  {
    string Id { get; }
  }
}
