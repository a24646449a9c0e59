using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>
    /// Base of the pages of the suitability evaluate panel: each page names its tab (Title) and
    /// carries a short tag that tells the pages apart.
    /// </summary>
    internal abstract class SuitabilityEvaluateViewModel : PropertyChangedBase
    {
        public abstract string Tag { get; }

        public abstract string Title { get; }
    }
}
