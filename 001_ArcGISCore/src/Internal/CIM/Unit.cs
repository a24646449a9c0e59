namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// A unit in the form the CIM and the engine exchange it (a map's units, a page's units): its
  /// well-known ID.
  /// </summary>
  public class Unit
  {
    /// <summary>The unit's well-known ID.</summary>
    public int WKID { get; set; }

    /// <summary>Whether the unit is given by a well-known ID (0 is none).</summary>
    public bool WKIDSpecified => WKID != 0;

    /// <summary>The standard units (meters for a linear unit) in one unit.</summary>
    public double StandardUnitsPerUnit { get; set; }

    /// <summary>The unit's well-known text, e.g. UNIT["Inch",0.0254,AUTHORITY["ESRI",109008]].</summary>
    public string WKT { get; set; }
  }
}
