namespace ArcGIS.Desktop.Drone2Map.ProcessingReport
{
    /// <summary>
    /// One quality check of the processing report's JSON: what was checked and how it came out.
    /// </summary>
    internal class QualityCheck
    {
        public QualityCheckTypeEnum Name { get; set; }

        public QualityCheckFlagEnum Flag { get; set; } = QualityCheckFlagEnum.None;
    }
}
