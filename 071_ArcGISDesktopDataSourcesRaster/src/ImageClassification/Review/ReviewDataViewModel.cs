using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification.Review
{
    /// <summary>
    /// The model of the review data view (ReviewDataView): the zoom of its preview image, which the view's mouse wheel
    /// steps by 0.1.
    /// </summary>
    internal class ReviewDataViewModel : PropertyChangedBase
    {
        private double _previewZoom = 1.0;

        public double PreviewZoom
        {
            get => _previewZoom;
            set => SetProperty(ref _previewZoom, value, () => PreviewZoom);
        }
    }
}
