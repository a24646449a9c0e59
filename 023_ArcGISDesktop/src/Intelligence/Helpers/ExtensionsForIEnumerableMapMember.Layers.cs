using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.Helpers
{
    internal static partial class ExtensionsForIEnumerableMapMember
    {
        /// <summary>
        /// The layers and, for group layers, every map member inside them, in order.
        /// </summary>
        public static List<MapMember> GetMapMembersAsFlattenedList(this IEnumerable<Layer> layers)
        {
            var mapMembers = new List<MapMember>();
            foreach (var layer in layers)
            {
                mapMembers.Add(layer);
                if (layer is GroupLayer groupLayer)
                    mapMembers.AddRange(groupLayer.GetMapMembersAsFlattenedList());
            }
            return mapMembers;
        }

        /// <summary>
        /// Whether one of the layers, or a map member inside a group layer among them, has one of the URIs.
        /// </summary>
        public static bool ContainsMapMember(this IEnumerable<Layer> layers, IEnumerable<string> uris)
        {
            var uriSet = uris.ToHashSet();
            return layers.GetMapMembersAsFlattenedList().Any(mapMember => uriSet.Contains(mapMember.URI));
        }
    }
}
