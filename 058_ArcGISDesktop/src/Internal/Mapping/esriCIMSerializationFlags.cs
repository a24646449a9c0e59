/*
 * CIM serialization scopes; 3 combines 1 and 2, and All sets the sixteen low bits.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  enum esriCIMSerializationFlags
  {
    esriCIMSerializationFlags_Display2D_Only = 1,
    esriCIMSerializationFlags_Display3D_Only = 2,
    esriCIMSerializationFlags_Display2DAnd3D = 3,
    esriCIMSerializationFlags_NonDisplay = 4,
    esriCIMSerializationFlags_All = 65535
  }
}
