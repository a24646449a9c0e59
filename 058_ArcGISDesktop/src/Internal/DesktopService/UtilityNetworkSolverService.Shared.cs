/*
 * Numbers utility network rule kinds from 1; the explicit 5 matches the implicit sequence.
 */
namespace ArcGIS.Desktop.Internal.DesktopService
{
    internal enum UtilityNetworkRuleType
    {
        esriUNRTJunctionJunctionRule = 1,
        esriUNRTContainmentRule,
        esriUNRTAttachmentRule,
        esriUNRTJunctionEdgeRule,
        esriUNRTEdgeJunctionEdgeRule = 5
    }
}
