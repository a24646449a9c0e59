/*
 * Holds mutable node data: identifying strings, an object ID, a tuple of small and large preview
 * images with a fallback CIM color, and field values.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Intelligence.Interfaces;
using System.Collections.Concurrent;
using System.Windows.Media;

namespace ArcGIS.Desktop.Intelligence.Models
{
    internal sealed class TempNode : ITempNode
    {
        public string FullName { get; set; }

        public string Key { get; set; }

        public long OID { get; set; }

        public (ImageSource SmallImage, ImageSource LargeImage, CIMColor FallBackColor) PreviewImages { get; set; }

        public string EntitySourceMapUri { get; set; }

        /// <summary>
        /// Starts as an empty ConcurrentDictionary, so it is non-null unless a caller assigns null.
        /// </summary>
        public ConcurrentDictionary<string, object> BackingFieldValues { get; set; } = new ConcurrentDictionary<string, object>();
    }
}
