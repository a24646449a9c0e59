/*
 * A find operation run by ExecuteAsync. It is identified by method name, project ID, viewer ID and
 * map path, and it exposes a result type, a progressor, a completion flag and a settable level.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.DesktopService;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Locate
{
  internal interface IMapFindExecute
  {
    string MethodName { get; }
    MapFindResultType ResultType { get; }
    int ProjectID { get; }
    Task ExecuteAsync();
    int ViewerID { get; }
    string MapPath { get; }
    Progressor Progressor { get; }
    bool IsCompleted { get; }

    int Level { get; set; }
  }
}
