// The names RFxArgTypeInputDatasetEditor's alias line takes (a raster type category and a metadata item's
// info); no file gives their members and the editor reads none. Written inside this part, internal.
namespace ArcGIS.Core.CIM
{
  internal enum RasterTypeCategory
  {
  }
}

namespace ArcGIS.Core.Internal.CIM
{
  internal class MetadataItemInfo
  {
  }
}
