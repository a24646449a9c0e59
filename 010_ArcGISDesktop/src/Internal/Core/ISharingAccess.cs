/*
 * Groups sharing operations: create a default manifest, which returns a string, update a
 * manifest's metadata at a path, publish, open the sharing pane, and check a job's status by ID.
 * Publish takes PublishInfo by ref, so it can write results back into the caller's value.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Sharing;

namespace ArcGIS.Desktop.Internal.Core
{
  public interface ISharingAccess
  {
    string CreateDefaultManifest(string sharingName, string sharingFolder, eSVCServiceType eServiceType, string serviceSubType, eSVCServerType eServerType, string serverName, int nSharingTemplateID, string layerList, string tableList);
    void UpdateManifest(string manifestPath, string summary, string[] tags, string description, string credits, string title, string packageLayerList, string packageTableList);
    void Publish(ref PublishInfo publishInfo);
    Task OpenSharingPane(SharingTypeInfo sharingTypeInfo);
    System.Tuple<SharingJobStatus, string> CheckJobStatus(int jobID);
  }
}
