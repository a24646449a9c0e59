/*
 * Reports whether any map member has the given URI, or any layer nested in a layer container does.
 * Matching is exact and stops at the first hit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
    internal static class ExtensionsForIEnumerableMapMember
    {
        public static bool ContainsUri(this IEnumerable<MapMember> mapMembers, string uri)
        {
            foreach (var mapMember in mapMembers)
            {
                if (mapMember.URI.Equals(uri))
                    return true;

                // The flattened list reaches layers at every depth.
                if (mapMember is ILayerContainer layerContainer && layerContainer.GetLayersAsFlattenedList().Any(p => p.URI.Equals(uri)))
                    return true;
            }

            return false;
        }
    }
}
