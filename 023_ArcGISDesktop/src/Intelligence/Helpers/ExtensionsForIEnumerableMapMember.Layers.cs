using System.Collections.Generic;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.Helpers
{
    internal static partial class ExtensionsForIEnumerableMapMember
    {
        /// <summary>
        /// The layers and, for group layers, every map member inside them, in order.
        /// </summary>
        public static List<MapMember> GetMapMembersAsFlattenedList(this IEnumerable<Layer> layers) =>
            ArcGIS.Desktop.Internal.Mapping.Utilities.GetMapMembersAsFlattenedList(layers);

        /// <summary>
        /// Whether one of the layers, or a map member inside a group layer among them, has one of the URIs.
        /// </summary>
        public static bool ContainsMapMember(this IEnumerable<Layer> layers, IEnumerable<string> uris) =>
            ArcGIS.Desktop.Internal.Mapping.Utilities.ContainsMapMember(layers, uris);
    }
}
