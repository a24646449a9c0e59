/*
 * Tears down the view model: it detaches OnSettingsChanged from Settings and from _fcInputsVM,
 * uninitializes _fcInputsVM, and for the AerialDigital workspace type releases the browsable
 * property infos and the camera model edit command, then runs the base teardown.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.DataSourcesRaster.Utils.FrameCamera;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using System.ComponentModel;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class AerialImageCollectionViewModel : ImageCollectionViewModelBase
    {
        public override Task UninitializeAsync()
        {
            ((INotifyPropertyChanged)Settings).PropertyChanged -= OnSettingsChanged;
            // _fcInputsVM may be null, so it is detached and uninitialized only when it exists.
            if (_fcInputsVM != null)
            {
                ((INotifyPropertyChanged)_fcInputsVM).PropertyChanged -= OnSettingsChanged;
                _fcInputsVM.Uninitialize();
            }
            // Only AerialDigital releases these property infos and the command; other workspace
            // types skip this block.
            if (_wksType == esriOrthoWksType.AerialDigital)
            {
                OrthoUtils.DestroyBrowsablePropertyInfo(Settings.MatchATProjectPropInfo);
                OrthoUtils.DestroyBrowsablePropertyInfo(Settings.MatchATCameraPropInfo);
                OrthoUtils.DestroyBrowsablePropertyInfo(Settings.ISATProjectPropInfo);
                OrthoUtils.DestroyBrowsablePropertyInfo(Settings.ISATPhotoPropInfo);
                OrthoUtils.DestroyBrowsablePropertyInfo(Settings.ISATCameraPropInfo);
                OrthoUtils.DestroyBrowsablePropertyInfo(Settings.ApplanixProjectPropInfo);
                OrthoUtils.DestroyBrowsablePropertyInfo(Settings.ApplanixInputFolderPropInfo);
                OrthoUtils.DestroyBrowsablePropertyInfo(Settings.AerialImageryProjectPropInfo);
                OrthoUtils.DestroyBrowsablePropertyInfo(Settings.AerialImageryDataPathPropInfo);
                // The as-cast yields null when the command is not a RelayCommand, and then nothing
                // is cleared.
                RelayCommand rc = Settings.EditCameraModelCommand as RelayCommand;
                if (rc != null)
                    RFxEditorUtils.ClearRelayCommand(ref rc);
            }
            // Base teardown runs last, and its task is returned to the caller.
            return base.UninitializeAsync();
        }
    }

}
