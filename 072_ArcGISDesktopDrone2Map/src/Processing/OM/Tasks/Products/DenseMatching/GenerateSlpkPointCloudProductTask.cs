/*
 * Publishes the 3D point cloud as an SLPK product through the shared point cloud product base,
 * adding its task id, product type and messages. After a successful run it stamps the SLPK output
 * with the project's horizontal WKID and, when present, its vertical WKID, then saves the project
 * before handing off to the base success handling.
 */
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Properties;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks.Products.DenseMatching;

internal class GenerateSlpkPointCloudProductTask : GeneratePointCloudProductsTask
{

  public override OMProcessingTaskId TaskId => OMProcessingTaskId.GenerateSLPKPointCloudProduct;
  public override OMProcessingStepEnum ProcessingStep => OMProcessingStepEnum.Products3d;
  public override OMProductStepEnum ProductStep => OMProductStepEnum.NonProduct;
  protected override ProjectProductTypeEnum ProductType => ProjectProductTypeEnum.SlpkPointCloud;
  protected override string ErrorGeneratingMessage => OMProcessingTasks.ThereWasAnErrorGeneratingSLPKPointCloud;
  public override string StartingMessage => OMProcessingTasks.GeneratingSLPKPointCloud;
  /// <summary>
  /// The failure text is composed from the starting message, a space and the generic failed word.
  /// </summary>
  public override string FailedMessage => OMProcessingTasks.GeneratingSLPKPointCloud + " " + OMProcessingTasks.Failed;
  public override string CompletedMessage => OMProcessingTasks.GeneratedSLPKPointCloud;

  protected override Task OnTaskRunSuccessfully(IOMDroneProject project, IOrthoMappingProcessingParameters parm, OMProcessingTaskResponse response, CancellationToken token)
  {
    // Setting the spatial information in the SLPK
    if (project?.ProjectSpatialReference is not null)
      {
                // Uses the first SLPK output in the response, and the as cast yields null if that
                // output is not an SlpkPointCloudOutput, so nothing is stamped.
                var slpkOutput = response?.Outputs?.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.SlpkPointCloud) as SlpkPointCloudOutput;
      if (slpkOutput is not null)
      {// The WKID must be set before the VCS WKID is set
        slpkOutput.AddProperty("wkid", project.ProjectSpatialReference.Wkid.ToString());
        // The vwkid property is written only when the spatial reference has a vertical coordinate
        // system, so horizontal-only projects get just wkid.
        if (project.ProjectSpatialReference.HasVcs)
          slpkOutput.AddProperty("vwkid", project.ProjectSpatialReference.VcsWkid.ToString());
        // Saves only after properties were added, so a response without an SLPK output causes no
        // save.
        project.Save();
      }
    }
    // The base handler runs in every case, including a null project or missing spatial reference.
    return base.OnTaskRunSuccessfully(project, parm, response, token);
  }
}
