/*
 * Reports whether a summary temporal item refers to any of the object IDs in a map member set. A
 * key must match the set's map member URI without regard to case, and its OIDs must share at least
 * one value with the set's.
 */
using System;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Helpers
{
    using ArcGIS.Desktop.Internal.Intelligence.Models;
    using System;
    using System.Linq;
    using ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;

    internal static class ExtensionsForSummaryTemporalItem
    {
        internal static bool Intersect(this SummaryTemporalItem summaryTemporalItem, MapMemberUriOidSet mapMemberUriOidSet)
        {
            foreach (var uri2OidsKVP in summaryTemporalItem.MapMemberUri2Oids)
            {
                if (string.Equals(uri2OidsKVP.Key, mapMemberUriOidSet.MapMemberUri, StringComparison.OrdinalIgnoreCase))
                {
                    // Any() returns as soon as one shared OID is found, and an empty OID
                    // collection on either side yields false.
                    if (uri2OidsKVP.Value.Item2.Intersect(mapMemberUriOidSet.OIDs).Any())
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
