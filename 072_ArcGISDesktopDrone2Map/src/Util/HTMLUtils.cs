using System;
using System.IO;
using MimeTypes;

namespace ArcGIS.Desktop.Drone2Map.Util
{
    /// <summary>
    /// Helpers of the HTML pages the application writes (the processing report).
    /// </summary>
    internal class HTMLUtils
    {
        private static readonly Lazy<HTMLUtils> _instance = new Lazy<HTMLUtils>(() => new HTMLUtils());

        public static HTMLUtils Instance => _instance.Value;

        private HTMLUtils()
        {
        }

        /// <summary>
        /// The image file as a data URI (its media type by its extension, its bytes in base 64), so
        /// the page carries the image in itself.
        /// </summary>
        public string EncodeImage(string imagePath)
        {
            var mediaType = MimeTypeMap.GetMimeType(Path.GetExtension(imagePath));
            return $"data:{mediaType};base64,{Convert.ToBase64String(File.ReadAllBytes(imagePath))}";
        }
    }
}
