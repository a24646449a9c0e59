/*
 * Holds the schema-selection context for a network dataset page, and all of it is read-only after
 * construction. The project ID is captured once when the object is built and is -1 when no project
 * is open. The selected schema item, geodataset and display properties are each optional.
 */
using System.Linq;

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;

using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset {
  internal abstract class GeoDatasetSchemaPropsBase {
    protected GeoDatasetSchemaPropsBase(
      ItemInfoValue? iivSchemaDataset = null,
      DEGeoDataset degds = null,
      INativePropertySet psDisplayProperties = null) {
      ProjectID = (Project.Current?.GetID()) ?? -1;
      SchemaItemInfoValue = iivSchemaDataset;
      DEGDS = degds;
      DisplayProperties = psDisplayProperties;
    }
    public int ProjectID { get; }
    public ItemInfoValue? SchemaItemInfoValue { get; }//valid iff the user selected a schema from the table - null otherwise
    public DEGeoDataset DEGDS { get; }
    public INativePropertySet DisplayProperties { get; }

    internal static bool? QueryHasVerticalCoordinateSystem(SpatialReference spatialReference) {
      // Null when no spatial reference is given, otherwise whether a vertical coordinate system
      // WKID was specified.
      return spatialReference?.VCSWKIDSpecified;
    }
  }
}
