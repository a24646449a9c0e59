/*
 * Supplies a project item's large image directly and its small image as a Task, so the small image
 * can arrive asynchronously.
 */
using System.Threading.Tasks;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Core
{
  public interface IProjectItemImage
  {
    ImageSource LargeImage { get; }
    Task<ImageSource> SmallImage { get;}
  }
}
