/*
 * Gives a Contents object plus a flag saying whether it is ready.
 */
namespace ArcGIS.Desktop.Core
{
  public interface IContentsProvider
  {
    bool ContentsReady { get; }
    Contents Contents { get; }
  }
}
