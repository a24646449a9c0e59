using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>
    /// Base of the suitability modeler's panels (parameters, locate, evaluate, environments): each
    /// panel names its tab through Title, which bound views follow through change notification.
    /// </summary>
    internal abstract partial class SuitabilityBase : PropertyChangedBase
    {
        private string _title;

        /// <summary>
        /// The panel's tab text; panels override it with their localized text.
        /// </summary>
        public virtual string Title
        {
            get => _title;
            set => SetProperty(ref _title, value, () => Title);
        }
    }
}
