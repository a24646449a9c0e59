/*
 * Lets a custom project item recompute its invalid state asynchronously.
 */
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Core
{
  public interface IProjectItemCustomIsInvalid
  {
    Task UpdateIsInvalid();
  }
}
