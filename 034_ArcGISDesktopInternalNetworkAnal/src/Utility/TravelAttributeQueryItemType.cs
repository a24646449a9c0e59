/*
 * Whether a travel attribute query item is a value or a setting.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  internal enum TravelAttributeQueryItemType
  {
    Value = 0,
    Setting = 1
  };
}
