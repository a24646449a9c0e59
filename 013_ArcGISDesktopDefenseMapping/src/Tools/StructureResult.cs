/*
 * Carries one structure result, with geometry, length, width, area and height set once by the
 * constructor, and Error and Success, which code in this assembly may set later.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.DefenseMapping.Internal.Resources;
using ArcGIS.Desktop.DefenseMapping.Internal.Utilities;

namespace ArcGIS.Desktop.DefenseMapping.Tools
{
    internal class StructureResult
    {
        /// <summary>
        /// Length comes before width in the parameters, so positional callers must follow that
        /// order.
        /// </summary>
        public StructureResult(Geometry _geoemtry, double _length, double _width, double _area, double _height)
        {
            Geometry = _geoemtry;
            Width = _width;
            Length = _length;
            Area = _area;
            Height = _height;
            // Error starts empty, and Success is not set here, so it stays false until assigned.
            Error = "";
        }

        public string Error { get; internal set; }
        public bool Success { get; internal set; }
        public Geometry Geometry { get; private set; }
        public double Width { get; private set; }
        public double Length { get; private set; }
        public double Area { get; private set; }
        public double Height { get; private set; }
    }
}
