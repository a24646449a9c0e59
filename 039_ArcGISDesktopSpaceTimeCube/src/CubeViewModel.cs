using System.Collections.Generic;
using System.Globalization;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.SpaceTimeCube
{
    /// <summary>Kind of the cube layer's geometry: its bins are drawn as point symbols or as the polygons themselves.</summary>
    internal enum UGridType
    {
        PointOrMultipoint,
        Polygon
    }

    /// <summary>The view model of a cube layer: symbol size and shape from the cube's cell size and the layer's geometry.</summary>
    internal class CubeViewModel : SpaceTimeCubeViewModel
    {
        public CubeViewModel(string url, Dictionary<string, string> metadata, List<FieldDescription> fieldDescriptions, mitaDorType shapeType)
            : base(url, metadata, fieldDescriptions)
        {
            GridType = shapeType == mitaDorType.mitaDorPoint || shapeType == mitaDorType.mitaDorMultipoint ? UGridType.PointOrMultipoint : UGridType.Polygon;
        }

        public UGridType GridType { get; }

        /// <summary>The bin's width and height: the cube's cell size, the height taken from vertical_separation where the cube gives one.</summary>
        public override List<double> GetSymbolDimension()
        {
            double.TryParse(GetMetadataValue("cell_size"), NumberStyles.Float, CultureInfo.InvariantCulture, out double size);
            if (!double.TryParse(GetMetadataValue("vertical_separation"), NumberStyles.Float, CultureInfo.InvariantCulture, out double height))
                height = size;
            return new List<double> { size, height };
        }

        /// <summary>Bins are cubes in a scene and squares on a map.</summary>
        public override string GetSymbolTypeName(mitaDorType shapeType, MapViewingMode mode)
        {
            return mode == MapViewingMode.Map ? "Square" : "Cube";
        }

        /// <summary>Index 1 of the symbol size combo box is real world.</summary>
        public override bool IsRealWorldSymbolSize()
        {
            return SymboSizeSelectedIndex == 1;
        }

        public override bool HasRowsAndColumns()
        {
            return Metadata.ContainsKey("num_rows") && Metadata.ContainsKey("num_cols");
        }
    }
}
