using System.Collections.Generic;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
    public static partial class SurfaceLayerSymbolizerHelper
    {
        /// <summary>
        /// The first renderer of type T (subclasses count) and its index in the list; null and -1 when none is.
        /// </summary>
        public static T QueryTinRendererFromType<T>(this IReadOnlyList<CIMTinRenderer> rendererArray, out int rendererIndex) where T : CIMTinRenderer
        {
            rendererIndex = -1;
            if (rendererArray == null)
                return null;
            for (int i = 0; i < rendererArray.Count; i++)
            {
                if (rendererArray[i] is T renderer)
                {
                    rendererIndex = i;
                    return renderer;
                }
            }
            return null;
        }

        /// <summary>GetFirstRendererAndIndexOfType's pair under the names its callers read.</summary>
        extension<T>((T, int) rendererAndIndex) where T : CIMTinRenderer
        {
            public T renderer => rendererAndIndex.Item1;

            public int index => rendererAndIndex.Item2;
        }
    }
}
