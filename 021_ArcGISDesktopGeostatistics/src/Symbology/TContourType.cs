/*
 * Wraps a contour style index (0 line contours, 1 filled contours) and maps it to a localized
 * display name and an icon from the WPF application resources.
 */
using System.Windows;
using System.Windows.Media;
using ArcGIS.Desktop.Geostatistics.LocalResources;

namespace ArcGIS.Desktop.Geostatistics.Symbology
{
    class TContourType
    {
        public const int Contours = 0;
        public const int FilledContours = 1;

        /// <summary>
        /// Both arrays are indexed by the same value, so their entries must stay in matching order.
        /// </summary>
        static readonly string[] icons = {"GraduatedColorsLine16", "GraduatedColorsPoly16" };
        static readonly string[] types = { Local.Contours, Local.FilledContours };

        int _type;

        /// <summary>
        /// The index is not checked here; a value outside 0–1 throws only when Name or Icon is
        /// read.
        /// </summary>
        public TContourType(int type)
        {
            _type = type;
        }

        public string Name
        {
            get
            {

                return types[_type];
            }
        }

        public ImageSource Icon
        {
            get
            {
                // The `as` cast yields null rather than throwing when the resource is not an
                // ImageSource.
                return Application.Current.Resources[icons[_type]] as ImageSource;
            }
        }
    }
}
