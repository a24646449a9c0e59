/*
 * Value snapshot of a table's properties for attribute rules. It holds the name, the XY, Z and M
 * tolerances and the XY resolution with their units, and the geometry type with Z and M flags. It
 * also holds spatial and vertical reference details, the geodatabase kind, subtype and domain
 * flags, linear referencing info, relationship classes, fields and editor tracking.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
  internal struct TableProperties
  {
    public string Name;
    public double XYTolerance;
    public double ZTolerance;
    public double MTolerance;
    public double XYResolution;
    public Unit ToleranceUnit;
    public Unit ZUnit;
    public GeometryType GeometryType;
    public bool HasZ;
    public bool HasM;
    public bool HasVcs;
    public bool IsPCS;
    public Datum Datum;
    public int Wkid;
    public int VcsWkid;
    public string VcsWkt;
    public bool IsMobileGDB;
    public bool IsFileGDB;
    public bool HasSubtype;
    public bool HasDomain;
    public LRSEventInfo EventInfo;
    public LRSRouteInfo RouteInfo;
    public bool IsParticipatingInRelationshipClass;
    /// <summary>
    /// The arrays remain references inside the struct, so copies of a TableProperties value share
    /// the same relationship and field arrays.
    /// </summary>
    public RelationshipClassProperties[] relationshipClassPropertiesArr;
    public FieldInfo[] Fields;
    public EditorTrackingInfo EditorTrackingInfo;
  }
}
