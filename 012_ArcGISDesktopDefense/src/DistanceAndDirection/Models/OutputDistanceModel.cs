namespace ArcGIS.Desktop.Defense.DistanceAndDirection.Models
{
    /// <summary>
    /// One row of the range rings' distance list: the distance as typed, and the row's id.
    /// </summary>
    public class OutputDistanceModel
    {
        public string OutputDistance { get; set; }
        public int UniqueRowId { get; set; }
    }
}
