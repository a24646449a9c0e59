/*
 * A route edit that reports whether it can run and runs asynchronously, returning success as a
 * bool.
 */
using System.Threading.Tasks;

namespace ArcGIS.Desktop.LocationReferencing
{
  interface IRouteEditOperation
  {
    bool ValidateRunnable();

    Task<bool> ExecuteAsync();
  }
}
