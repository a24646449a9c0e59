using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Project.Options.Model
{
  /// <summary>
  /// The products chosen in a project's options. Two parameters are equal when they are of one type and
  /// hold the same values.
  /// </summary>
  internal abstract class ProductParameters
  {
    public override bool Equals(object obj) =>
      obj != null && obj.GetType() == GetType() && JsonConvert.SerializeObject(obj) == JsonConvert.SerializeObject(this);

    public override int GetHashCode() => JsonConvert.SerializeObject(this).GetHashCode();
  }

  /// <summary>
  /// The 2D products chosen in a project's options.
  /// </summary>
  internal class Products2DParameters : ProductParameters
  {
    public bool CreateOrthomosaic { get; set; }
    public bool CreateDsm { get; set; }
    public bool CreateDtm { get; set; }
    public bool CreateDSMPointCloud { get; set; }
    public bool CreateDSMPointCloudSLPK { get; set; }
    public bool MergeDSMLASTiles { get; set; }
    public bool CreateDSMContours { get; set; }
    public bool CreateDTMContours { get; set; }
    public bool CreateDSMShadedRelief { get; set; }
    public bool CreateDTMShadedRelief { get; set; }
  }

  /// <summary>
  /// The 3D products chosen in a project's options.
  /// </summary>
  internal class Products3DParameters : ProductParameters
  {
    public bool CreatePointCloudOutputLAS { get; set; }
    public bool CreatePointCloudOutputPLY { get; set; }
    public bool CreatePointCloudOutputXYZ { get; set; }
    public bool CreatePointCloudOutputSLPK { get; set; }
    public bool CreateMeshOutputPLY { get; set; }
    public bool CreateMeshOutputDXF { get; set; }
    public bool CreateMeshOutputOSGB { get; set; }
    public bool CreateMeshOutputFBX { get; set; }
    public bool CreateMeshOutputOBJ { get; set; }
    public bool CreateMeshOutputPDF3D { get; set; }
  }
}
