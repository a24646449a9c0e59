/*
 * Holds the result of the coordinate system picking dialog. The picker properties passed in are
 * the same object the caller reads after the dialog closes, so the chosen spatial reference
 * travels back through them. OnOK sets DialogResult to true, which the caller needs before it
 * applies the choice.
 */
using System.IO.Ports;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.CommonControls;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
	/// <summary>
	/// View model for LocationSourceSpatialReferenceView
	/// </summary>
	public class LocationSourceSpatialReferenceViewModel : ViewModelBase
	{
        #region Private 

        private bool? _dialogResult;
        private CoordinateSystemPickerProperties _csPickerProps;

        #endregion


        #region Constructor

        public LocationSourceSpatialReferenceViewModel(CoordinateSystemPickerProperties pickerProps) 
        {
            // Stored as-is rather than copied, so edits made in the dialog show up in the caller's
            // instance.
            CSPickerProperties = pickerProps;
        }

        #endregion

        #region methods

        /// <summary>
        /// Only a true result makes the caller apply the picked spatial reference; false or null
        /// discards it.
        /// </summary>
        public void OnOK()
        {
            DialogResult = true;
        }

        #endregion

        #region properties

        public bool? DialogResult
        {
            get { return _dialogResult; }
            set
            {
                SetProperty(ref _dialogResult, value, () => DialogResult);
            }
        }

        public CoordinateSystemPickerProperties CSPickerProperties
        {
            get { return _csPickerProps; }
            set
            {
                SetProperty(ref _csPickerProps, value, () => CSPickerProperties);
            }
        }
        #endregion

    }
}
