/*
 * Reads the error report for one replica log entry, chosen by a long log ID.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Replica
{
    public interface IReplicaLogErrorReportDialogExternalDependencyModel
    {
        Task<INativePropertySet> GetReplicaLogErrorReportAsync(Item projectItem, string replicaGuid, long logId);
    }
}
