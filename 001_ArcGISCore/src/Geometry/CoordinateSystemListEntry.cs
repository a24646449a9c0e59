namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Contains the list information returned by ArcGIS.Core.Geometry.IGeometryEngine.GetCategoriesByProjectedCoordinateSystem, ArcGIS.Core.Geometry.IGeometryEngine.GetProjectedCoordinateSystemsFromCategory, ArcGIS.Core.Geometry.IGeometryEngine.GetCategoriesByGeographicCoordinateSystem, and ArcGIS.Core.Geometry.IGeometryEngine.GetGeographicCoordinateSystemsFromCategory methods.
  /// </summary>
  public sealed class CoordinateSystemListEntry
  {
    private int _wkid;
    /// <summary>
    /// The empty-string defaults are always replaced by the constructor values, which may be null.
    /// </summary>
    private string _name = "";
    private string _category = "";

    internal CoordinateSystemListEntry(int wkid, string name, string category)
    {
      _wkid = wkid;
      _name = name;
      _category = category;
    }

    /// <summary>
    /// Gets the WKID of the coordinate system.
    /// </summary>
    public int Wkid
    {
      get 
      {
        return _wkid; 
      }
    }

    /// <summary>
    /// Gets the name of the coordinate system.
    /// </summary>
    public string Name
    {
      get
      {
        return _name;       
      }
    }
      
    /// <summary>
    /// Gets the coordinate system category.
    /// </summary>
    public string Category
    {
      get 
      { 
          
        return _category; 
      }
    }
  }
}
