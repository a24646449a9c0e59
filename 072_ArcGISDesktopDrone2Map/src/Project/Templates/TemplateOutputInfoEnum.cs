/*
 * Output entries of a template, valued 0 to 9 in declaration order, with Empty last.
 */
namespace ArcGIS.Desktop.Drone2Map.Project.Templates
{
  internal enum TemplateOutputInfoEnum
  {
    Orthomosaics,
    DigitalElevationModels,
    Multispectral,
    Pdf3D,
    PointCloud3D,
    TexturedMesh3D,
    ImageViewer,
    AnnotateImages,
    WorkflowArrow,
    Empty

  }
}
