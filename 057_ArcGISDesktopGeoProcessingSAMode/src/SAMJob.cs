using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>
  /// A raster analysis job submitted to the portal (a suitability or locate regions run): its id, the image service it
  /// makes, its state as the image server reports it and, once it succeeded, its result service added to the map
  /// (through SAMJobModule's calls of the engine's spatial analyst service).
  /// </summary>
  internal class SAMJob
  {
    private readonly string _imageServiceURL;

    public SAMJob(string id, string imageServiceURL)
    {
      ID = id;
      _imageServiceURL = imageServiceURL;
    }

    public string ID { get; }

    public string GetImageServiceURL() => _imageServiceURL;

    public Task<esriOnlineSAMJobStatus> GetStatusAsync() => SAMJobModule.GetSAMJobStatusAsync(ID);

    /// <summary>Adds the job's result service to the map, in place of the layer given (resultType 1 suitability, 2 locate regions).</summary>
    public Task AddFinalResultToViewerAsync(Map map, Layer layer, int resultType)
    {
      var props = GeoprocessingModule.SAService.CreateNativePropertySet();
      props.AddKeyValue("JobID", ID);
      props.AddKeyValue("ImageServiceURL", _imageServiceURL);
      props.AddKeyValue("MapURI", map?.URI);
      props.AddKeyValue("LayerURI", layer?.URI);
      props.AddKeyValue("ResultType", resultType);
      return SAMJobModule.AddJobResultServiceToMapAsync(props);
    }
  }
}
