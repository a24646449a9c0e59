namespace ArcGIS.Desktop.Internal.Mapping
{  
  /// <summary>
  /// Supported Three-Dimensional Marker Styles
  /// </summary>
  public enum Simple3DMarkerStyle
  {    
    /// <summary>
    /// Tetrahedron
    /// </summary>
    S3DMSTetra,
    /// <summary>
    /// Cube
    /// </summary>
    S3DMSCube,
    /// <summary>
    /// Cone
    /// </summary>
    S3DMSCone,
    /// <summary>
    /// Cylinder
    /// </summary>
    S3DMSCylinder,
    /// <summary>
    /// Diamond
    /// </summary>
    S3DMSDiamond,
    /// <summary>
    /// Sphere
    /// </summary>
    S3DMSSphere,
    /// <summary>
    /// Sphere w Frame
    /// </summary>
    S3DMSSphereFrame,
    /// <summary>
    /// Hexagon
    /// </summary>
    S3DMSHexagon
  }
}
