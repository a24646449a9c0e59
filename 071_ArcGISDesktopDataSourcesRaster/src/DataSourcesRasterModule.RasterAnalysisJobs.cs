using System;
using System.Threading.Tasks;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  public sealed partial class DataSourcesRasterModule
  {
    /// <summary>
    /// Submits a raster analysis job (the tool's parameters, and any auxiliary ones) to the active
    /// portal; the job's ID. A job the service refuses throws with its validation messages.
    /// </summary>
    internal static Task<string> SubmitRasterAnalysisJobAsync(INativePropertySet toolParams, INativePropertySet auxParams = null)
    {
      return BackgroundTask.Run(TaskPriority.high, () =>
      {
        var jobId = RasterFunctionEditorService.SubmitRasterAnalysisJob(toolParams, auxParams, out var validationMessages);
        if (string.IsNullOrEmpty(jobId))
          throw new InvalidOperationException(string.Join(Environment.NewLine, validationMessages ?? Array.Empty<string>()));
        return jobId;
      }, BackgroundProgressor.None);
    }
  }
}
