/*
 * Stores a numeric sequence option's label, start and step, turning the integer start and
 * increment into strings, since the model exposes them as strings.
 */
namespace ArcGIS.Desktop.Defense.ClearingGrids.Models
{
    internal class NumericSequenceTypeModel : ISequenceTypeModel
    {
        internal NumericSequenceTypeModel(string displayValue, int start, int incrementBy)
        {
            DisplayValue = displayValue;
            Start = start.ToString();
            IncrementBy = incrementBy.ToString();
        }

        public string DisplayValue { get; set; }
        public string Start { get; set; }
        public string IncrementBy { get; set; }
    }
}
