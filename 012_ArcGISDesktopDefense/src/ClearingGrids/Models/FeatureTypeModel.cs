/*
 * Holds a display label and a flag saying whether the feature type is numeric; the constructor
 * sets both.
 */
namespace ArcGIS.Desktop.Defense.ClearingGrids.Models
{
    internal class FeatureTypeModel
    {
        internal FeatureTypeModel(string displayValue, bool isNumericType)
        {
            DisplayValue = displayValue;
            IsNumericType = isNumericType;
        }

        public string DisplayValue { get; set; }
        public bool IsNumericType { get; set; }
    }
}
