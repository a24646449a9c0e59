namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
    internal partial class ImageSourceUtilities
    {
        /// <summary>
        /// The patch size that the mapping module answers (a width and height), read as the property
        /// set of WIDTH and HEIGHT that the patch size query reads it as.
        /// </summary>
        internal sealed class PatchSizePropertySet
        {
            private readonly (int Width, int Height) _size;

            private PatchSizePropertySet((int Width, int Height) size) => _size = size;

            public static implicit operator PatchSizePropertySet((int Width, int Height) size) => new PatchSizePropertySet(size);

            internal bool ContainsKey(string key) => key == "WIDTH" || key == "HEIGHT";

            internal object GetValue(string key) => key == "WIDTH" ? _size.Width : key == "HEIGHT" ? _size.Height : null;
        }
    }
}
