/*
 * Describes the project area polygon output, which is repaired before processing and drawn beneath
 * other layers. Copying stores it as a feature class inside the project's data geodatabase, named
 * from the sanitized project area name. On success the copy also tags the output with a new GUID
 * under ProjectAreaId, and both OutputName and EntityName come from that same sanitized name.
 */
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;
using System;
using System.IO;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{

  internal class ProjectAreaOutput : PreProcessingGeometryOutputBase<Polygon>
  {
    /// <summary>
    /// Each successful copy writes a new GUID under this key, so copying again changes the stored
    /// value.
    /// </summary>
    public const string ProjectAreaId = @"ProjectArea_id";

    internal override string SurfaceReconProjectShapefilePrefix => @"AreaShape";
    public override string OutputName => DatasetUtils.Instance.SanitizeProjectGDBFeatureClassName(OutputProjectGdbNames.ProjectArea);

    internal ProjectAreaOutput()
    {
      _isRepairBeforeProcessing = true;
      Type = ProjectProductTypeEnum.ProjectArea;
      LayerOrderDefault = 0; // below everything
    }

    protected override async Task<bool> CopyToAsync(IDroneProject droneProject, bool overwrite = true, bool deleteSource = false)
    {
      if (droneProject == null)
        return false;
      // OutputPath is set before the copy is tried, so it keeps the geodatabase path even when the
      // copy fails.
      OutputPath = Path.Combine(droneProject.ProjectDataGdbPath, OutputName);

      if (!await CopySourceOutputFileAsync(droneProject, OutputPath))
      {
        return false;
      }

      // The identifier is added only after the source copy succeeds.
      AddProperty(ProjectAreaId, Guid.NewGuid().ToString());

      return true;
    }

    /// <summary>
    /// The name added to the output directory, without a timestamp appended, macro or extension.
    /// </summary>
    public override string EntityName => DatasetUtils.Instance.SanitizeProjectGDBFeatureClassName(OutputProjectGdbNames.ProjectArea);
  }
}
