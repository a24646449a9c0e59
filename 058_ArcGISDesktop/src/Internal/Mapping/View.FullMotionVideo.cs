using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public abstract partial class View
  {
    /// <summary>The geometry type of the edit sketch last started in the view; null before the first.</summary>
    public SketchGeometryType? EditSketchType { get; private set; }

    /// <summary>Keeps the geometry type of an edit sketch that starts, and hands it on.</summary>
    private SketchGeometryType RecordEditSketchType(SketchGeometryType geometryType)
    {
      EditSketchType = geometryType;
      return geometryType;
    }
  }
}
