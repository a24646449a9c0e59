using System.IO;
using System.Linq;

namespace ArcGIS.Desktop.Drone2Map.Sharing
{
    internal static class PortalHelper
    {
        /// <summary>
        /// The name with every character a file name may not hold replaced by an underscore.
        /// </summary>
        public static string MakeFileName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return name;
            var invalid = Path.GetInvalidFileNameChars();
            return new string(name.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
        }
    }
}
