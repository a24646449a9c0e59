/*
 * A plain holder of public fields that describes one service configuration: manifest path, service
 * and server types, subtype, connection ID and related flags. The constructor fills every field
 * with a default, so no field starts null. It also creates a fresh FacadeManifest for each
 * instance.
 */
using GISClient;
using ArcGIS.Desktop.Internal.Core.Sharing;

namespace ArcGIS.Desktop.Sharing
{
  internal class ServiceConfiguration
  {
    public string _manifestPath;
    public eSVCServiceType _serviceType;

    public esriSVCServerType _serverType;
    public string _serviceSubType;
    public int _connectionID;
    public bool _isCurrentConfiguration;

    public FacadeManifest _facadeManifest;

    public bool _forVectorTileService;

    public int _SDFileExists;
    public int _serviceExists;

    public ServiceConfiguration()
    {
      _manifestPath = "";
      _serviceType = eSVCServiceType.serviceTypeViewer;
      _serviceSubType = "";
      _serverType = esriSVCServerType.esriSVCServerType_LightweightOnline;
      _connectionID = 0;
      _isCurrentConfiguration = false;
      _forVectorTileService = false;

      // Both existence fields start at -1 rather than 0 or 1.
      _SDFileExists = -1;
      _serviceExists = -1;      
      _facadeManifest = new FacadeManifest();
    }
  }
}
