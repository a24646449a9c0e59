using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.DataSourcesRaster.StereoMapping
{
    /// <summary>
    /// This ViewModel is a place holder only to implement the IStereoModelColorizerHelper interface
    /// and to fool the IsActive behavior.
    /// </summary>
    internal partial class ImageColorizerViewModel: ViewModelBase, IStereoModelColorizerHelper
    {
        /// <summary>
        /// Sets only the IsActive flag, so visibility logic sees the pane as active without showing
        /// it.
        /// </summary>
        public void Activate()
        {
            IsActive = true;
        }

        /// <summary>
        /// Clears only the IsActive flag; nothing else is released.
        /// </summary>
        public void Deactivate()
        {
            IsActive = false;
        }
    }
}
