/*
 * Lets a container load its children asynchronously through OnLoadChildrenAsync.
 */
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Core
{
  public interface IProjectItemContainerLoad
  {
    Task OnLoadChildrenAsync();
  }
}
