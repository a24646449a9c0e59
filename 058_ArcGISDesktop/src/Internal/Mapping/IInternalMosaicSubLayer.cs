using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Gives the kind of sublayer a mosaic sublayer is, read through MosaicSubLayerType.
  /// </summary>
  public interface IInternalMosaicSubLayer 
  {
    /// <summary>
    /// The SubLayer Type
    /// </summary>
    MosaicSubLayerType SubLayerType { get; }
  }
}
