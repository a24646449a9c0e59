/*
 * Utility network rule kinds, explicitly numbered from 0 to 7, running from ConnectedTo to
 * ConnectedJunctions.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Identify
{
  internal enum UtilityNetworkRuleType
  {
    ConnectedTo = 0,
    Contains = 1,
    ContainsNonSpatial = 2,
    ContainedWithin = 3,
    Attachments = 4,
    AttachedTo = 5,
    ConnectedToEdge = 6,
    ConnectedJunctions = 7
  }
}
