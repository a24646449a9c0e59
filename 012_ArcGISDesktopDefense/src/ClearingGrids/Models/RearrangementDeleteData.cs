/*
 * Holds a pair of field values, the old one and the new one that replaces it; the constructor sets
 * both.
 */
namespace ArcGIS.Desktop.Defense.ClearingGrids.Models
{
    internal class RearrangementDeleteData
    {
        public RearrangementDeleteData(string oldFieldValue, string newFieldValue)
        {
            OldFieldValue = oldFieldValue;
            NewFieldValue = newFieldValue;
        }

        public string OldFieldValue { get; set; }
        public string NewFieldValue { get; set; }
    }
}
