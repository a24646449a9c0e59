/*
 * Keeps the busy state of an aerial image collection view model, with a frame camera inputs view
 * model and two commands held in fields that start out null.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog.Models;
using ArcGIS.Desktop.DataSourcesRaster.Utils.FrameCamera;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using Microsoft.Win32;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    /// <summary>
    /// The class that represents an Aerial CP (or Train/flight/project CP)
    /// </summary>
    internal partial class AerialImageCollectionViewModel : ImageCollectionViewModelBase
    {
        #region Private variables
        /// <summary>
        /// Starts false and is changed only through the private IsBusy setter, so every change goes
        /// through SetProperty.
        /// </summary>
        private bool _isBusy = false;
        private FrameCameraInputsViewModel _fcInputsVM = null;

        private RelayCommand _exportAuxCmd = null;
        private RelayCommand _importAuxCmd = null;
        #endregion Private variables

        #region Public
        public bool IsBusy
        {
            get => _isBusy;
            private set
            {
                // Passing the field by reference lets SetProperty store the new value, while the
                // lambda names IsBusy as the property that changed.
                SetProperty(ref _isBusy, value, () => IsBusy);
            }
        }
        #endregion
    }
}
