namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters
{
    internal class SynchronizeControlParameters : BaseProcessingParameters
    {
        /// <summary>
        /// When set, the control is synchronized without estimating the image links' ground positions.
        /// </summary>
        public bool SkipImageLinks { get; set; }
    }
}
