using System.Linq;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Contains the list information returned by ArcGIS.Core.Geometry.IGeometryEngine.GetGeographicTransformations method.
  /// </summary>
  public sealed class GeographicTransformationListEntry
  {
    private int _wkid;
    private int _fromSRWkid;
    private int _toSRWkid;
    /// <summary>
    /// The name defaults to empty but the constructor always overwrites it.
    /// </summary>
    private string _name = "";

    internal GeographicTransformationListEntry(string name, int wkid, int fromSRWkid, int toSRWkid)
    {
        _name = name;
        _wkid = wkid;
        _fromSRWkid = fromSRWkid;
        _toSRWkid = toSRWkid;
    }

    /// <summary>
    /// Gets the name of the transformation.
    /// </summary>
    public string Name
    {
      get { return _name; }
    }

    /// <summary>
    /// Gets the well known ID for the transformation.
    /// </summary>
    public int Wkid
    {
      get { return _wkid; }
    }
    
    /// <summary>
    /// Gets the well known ID for spatial reference that the transformation maps from.
    /// </summary>
    public int FromSRWkid
    {
      get { return _fromSRWkid; }
    }

    /// <summary>
    /// Gets the well known ID for spatial reference that the transformation maps to.
    /// </summary>
    public int ToSRWkid
    {
      get { return _toSRWkid; }
    }
  }
}
