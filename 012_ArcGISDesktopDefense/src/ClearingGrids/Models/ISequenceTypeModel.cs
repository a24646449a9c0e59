namespace ArcGIS.Desktop.Defense.ClearingGrids.Models
{
    // Interface for labeling and numbering options which are strings
    internal interface ISequenceTypeModel
    {
        string DisplayValue { get; set; }
        /// <summary>
        /// Start and IncrementBy are strings, so letter and number sequences share one contract.
        /// </summary>
        string Start { get; set; }
        string IncrementBy { get; set; }
    }
}
