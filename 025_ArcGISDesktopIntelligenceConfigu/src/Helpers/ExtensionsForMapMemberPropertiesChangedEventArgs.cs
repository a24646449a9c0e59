/*
 * Queries a MapMemberPropertiesChangedEventArgs whose MapMembers and EventHints are read as
 * parallel sequences, where position ndx pairs a map member with the hint it received. Each method
 * walks the positions and matches the member, by Equals or by URI, together with the hint.
 * Depending on the method, it returns a yes/no answer, the first matching member, or all matches.
 */
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
    internal static class ExtensionsForMapMemberPropertiesChangedEventArgs
    {
        internal static bool IntersectsWith(this MapMemberPropertiesChangedEventArgs args, FeatureLayer featureLayer, IEnumerable<MapMemberEventHint> mapMemberHints)
        {
            if (featureLayer == null || mapMemberHints == null)
                return false;

            // The hints are copied to a list once, so the Any check and the per-position Contains
            // do not re-enumerate the caller's sequence. A null layer or null or empty hints give
            // false.
            var hints = mapMemberHints.ToList();
            if (!hints.Any())
                return false;

            for (var ndx = 0; ndx < args.EventHints.Count(); ndx++)
            {
                if (args.MapMembers.ElementAt(ndx).Equals(featureLayer) && hints.Contains(args.EventHints.ElementAt(ndx)))
                    return true;
            }
            return false;
        }

        internal static bool IntersectsWith(this MapMemberPropertiesChangedEventArgs args, string layerUri, IEnumerable<MapMemberEventHint> mapMemberHints)
        {
            if (string.IsNullOrWhiteSpace(layerUri) || mapMemberHints == null)
                return false;

            var hints = mapMemberHints.ToList();
            if (!hints.Any())
                return false;

            for (var ndx = 0; ndx < args.EventHints.Count(); ndx++)
            {
                // The URI comparison is string.Equals, so it is ordinal and case-sensitive.
                if (args.MapMembers.ElementAt(ndx).URI.Equals(layerUri) && hints.Contains(args.EventHints.ElementAt(ndx)))
                    return true;
            }
            return false;
        }

        internal static MapMember GetMapMemberWithHint(this MapMemberPropertiesChangedEventArgs args, string layerUri, MapMemberEventHint mapMemberHint)
        {
            if (string.IsNullOrWhiteSpace(layerUri))
                return null;

            for (var ndx = 0; ndx < args.EventHints.Count(); ndx++)
            {
                // Returns the member at the first position whose URI and hint both match, or null.
                if (args.MapMembers.ElementAt(ndx).URI.Equals(layerUri) && mapMemberHint.Equals(args.EventHints.ElementAt(ndx)))
                    return args.MapMembers.ElementAt(ndx);

            }
            return null;
        }

        internal static List<(T, int)> GetMapMembersWithHint<T>(this MapMemberPropertiesChangedEventArgs args, MapMemberEventHint mapMemberHint) where T : MapMember
        {
            var mapMembers = new List<(T, int)>();
            for (var ndx = 0; ndx < args.EventHints.Count(); ndx++)
            {
                // Positions whose member is not a T are skipped even when the hint matches.
                // Example: members [A, B] and hints [H, H], asked for H with T as FeatureLayer
                // where only B is one, give [(B, 1)].
                if (mapMemberHint.Equals(args.EventHints.ElementAt(ndx)) && args.MapMembers.ElementAt(ndx) is T mapMember)
                    mapMembers.Add((mapMember, ndx));
            }
            return mapMembers;
        }
    }
}
