/*
 * Provides extension helpers for finding and testing map members. The list overload of
 * GetLayerOrStandaloneTable validates the URI, then asks each map in order. Each map searches its
 * layers recursively and falls back to standalone tables, and the first hit is returned. The Has…
 * predicates are null-safe wrappers over private helpers that scan the flattened layer list or the
 * standalone tables, some requiring the eHasOid table flag. ContainsUri checks members both
 * directly and inside their containers.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Intelligence.Helpers
{
    internal static class ExtensionsForMap
    {
        internal static MapMember GetLayerOrStandaloneTable(this Map map, string mapMemberURI)
        {
            // Layers are searched before standalone tables. A null map makes both lookups null, so
            // the result is null.
            return map?.FindLayer(mapMemberURI, true) ?? (MapMember)(map?.FindStandaloneTable(mapMemberURI));
        }

        public static MapMember GetLayerOrStandaloneTable(this IList<Map> maps, string mapMemberURI)
        {
            // Returns null without searching when the map list is null or empty, the URI is blank,
            // IsCIMPATH rejects the URI, or the framework is in test mode.
            if (maps == null || maps.Count == 0 ||
                string.IsNullOrWhiteSpace(mapMemberURI) ||
                !mapMemberURI.IsCIMPATH() ||
                FrameworkApplication.TestMode)
            {
                return null;
            }
            try
            {
                for (int i = 0; i < maps.Count; i++)
                {
                    // Null entries in the list are skipped through the null-conditional call. Maps
                    // are searched in list order, so an earlier map wins when several contain the
                    // URI.
                    var result = maps[i]?.GetLayerOrStandaloneTable(mapMemberURI);
                    if (result != null)
                    {
                        return result;
                    }
                }
            }
            catch (Exception e)
            {
                // Swallow the exception since failure here is non-critical
                // But create a message to the log if possible
                ICAPToolsModule.Instance?.EventLogger?.EventLogException(e);
            }
            return null;
        }

        internal static bool HasFeatureLayerOrStandaloneTable(this Map map)
        {
            return map != null && (map.HasStandaloneTableImp() || map.HasFeatureLayerImp());
        }

        internal static bool HasFeatureLayer(this Map map)
        {
            return map != null && map.HasFeatureLayerImp();
        }

        internal static bool HasStandaloneTable(this Map map)
        {
            return map != null && map.HasStandaloneTableImp();
        }

        internal static bool HasFeatureLayerOrStandaloneTableWithOids(this Map map)
        {
            return map != null && (map.HasStandaloneTableWithOidsImp() || map.HasFeatureLayerWithOidsImp());
        }

        internal static bool HasFeatureLayerWithOids(this Map map)
        {
            return map != null && map.HasFeatureLayerWithOidsImp();
        }

        internal static bool HasStandaloneTableWithOids(this Map map)
        {
            return map != null && map.HasStandaloneTableWithOidsImp();
        }

        private static bool HasFeatureLayerImp(this ILayerContainer map)
        {
            // The flattened list includes layers nested in group layers, so a feature layer inside
            // a group counts.
            var li = map.GetLayersAsFlattenedList();
            if (li == null) { return false; }
            return li.Any((p) =>
            {
                return (p is FeatureLayer _);
            });
        }

        private static bool HasStandaloneTableImp(this IStandaloneTableContainer map)
        {
            var li = map.StandaloneTables;
            if (li == null) { return false; }
            return li.Any();
        }

        private static bool HasFeatureLayerWithOidsImp(this ILayerContainer map)
        {
            bool has = false;
            var li = map.GetLayersAsFlattenedList();
            // Layers of other types are skipped. The loop stops at the first feature layer whose
            // TableFlags include eHasOid.
            for (int i = 0; i < li.Count; i++)
            {
                var p = li[i];
                if (p is FeatureLayer fl && ((IInternalMapMember)fl).TableFlags.HasFlag(TableFlags.eHasOid))
                {
                    has = true;
                    break;
                }
            }
            return has;
        }

        private static bool HasStandaloneTableWithOidsImp(this IStandaloneTableContainer map)
        {
            bool has = false;
            // Checks each standalone table's TableFlags for eHasOid and ends at the first match.
            for (int i = 0; i < map.StandaloneTables.Count; i++)
            {
                if (((IInternalMapMember)map.StandaloneTables[i]).TableFlags.HasFlag(TableFlags.eHasOid))
                {
                    has = true;
                    break;
                }
            }
            return has;
        }
    }

    internal static partial class ExtensionsForIEnumerableMapMember
    {
        /// <summary>
        /// For each member, first compares its own URI. It then searches inside the member when it
        /// is a layer container (recursively) or a standalone table container. The first match
        /// returns true, and an empty sequence returns false.
        /// </summary>
        public static bool ContainsUri(this IEnumerable<MapMember> mapMembers, string uri)
        {
            foreach (var m in mapMembers)
            {
                // string.Equals is an ordinal, case-sensitive comparison, so URIs that differ only
                // in case do not match.
                if (m.URI.Equals(uri))
                {
                    return true;
                }
                if (m is ILayerContainer && ((ILayerContainer)m).FindLayer(uri, true) != null)
                {
                    return true;
                }
                if (m is IStandaloneTableContainer && ((IStandaloneTableContainer)m).FindStandaloneTable(uri) != null)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
