/*
 * Plain data holders pair a grid type or dimension enum value with its display text; the dimension
 * holder also carries an integer size and size text.
 */
namespace ArcGIS.Desktop.Defense.ClearingGrids.ViewModels
{
    internal class GridTypeModel
    {
        public GridTypeEmum GridType { get; set; }
        public string GridName { get; set; }
    }

    
    internal class GridDimensionModel
    {
        public GridDimensionEnum GridDimension { get; set; }
        public string DisplayName { get; set; }
        public int Size { get; set; }

        public string GridSquareSize { get; set; }
    }
}
