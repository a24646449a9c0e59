/*
 * Holds a display label and a starting value for an alphabetic sequence choice; the constructor
 * leaves IncrementBy unset, so it stays null until assigned.
 */
namespace ArcGIS.Desktop.Defense.ClearingGrids.Models
{
    internal class AlphaSequenceTypeModel : ISequenceTypeModel
    {
        internal AlphaSequenceTypeModel(string displayValue, string start)
        {
            DisplayValue = displayValue;
            Start = start;
        }

        public string DisplayValue { get; set; }
        public string Start { get; set; }
        public string IncrementBy { get; set; }
    }
}
