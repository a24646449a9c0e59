/*
 * Tool categories for gallery items, saved by name in XML; unknown names load as esriUNTTOther.
 */
using System.Runtime.CompilerServices;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Models;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Ribbon
{
    internal enum esriUtilityNetworkToolType
    {
        esriUNTTTracing,
        esriUNTTIndexAndAssociations,
        esriUNTTRules,
        esriUNTTSourcesAndSubnetworks,
        esriUNTTOther,
    }
}
