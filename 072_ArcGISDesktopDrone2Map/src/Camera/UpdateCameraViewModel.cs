using System;
using ArcGIS.Desktop.Drone2Map.Camera.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Drone2Map.Camera
{
    class UpdateCameraViewModel : ViewModelBase
    {
        public Action CloseAction;

        private CameraParameters _updatedCameraParameters;

        /// <summary>
        ///  Gets the 'YesCommand'
        /// </summary>
        public RelayCommand YesCommand { get; }

        /// <summary>
        ///  Gets the 'NoCommand'
        /// </summary>
        public RelayCommand NoCommand { get; }

        /// <summary>
        ///  Gets or sets the updated camera parameters
        /// </summary>
        public CameraParameters UpdatedCameraParameters
        {
            get { return _updatedCameraParameters; }
            set { SetProperty(ref _updatedCameraParameters, value, () => UpdatedCameraParameters); }
        }

        /// <summary>
        ///  Gets the message displayed to users
        /// </summary>
        public string Message
        {
            get
            {
                // UpdatedCameraParameters must be set before this is read, or reading CameraModel
                // throws.
                return String.Format(CameraEditorStrings.UpdateInDBConfirmation, UpdatedCameraParameters.CameraModel);
            }
        }

        bool _isDefault;

        /// <summary>
        /// Default camera flag.
        /// </summary>
        public bool IsDefault
        {
            get { return _isDefault; }
            set { SetProperty(ref _isDefault, value, () => IsDefault); }
        }

        bool _isDefaultEnabled;

        /// <summary>
        /// Flag to indicate if the 'default' checkbox is enabled.
        /// Allows the default flag to not be changed during an update.
        /// </summary>
        public bool IsDefaultEnabled
        {
            get { return _isDefaultEnabled; }

            set
            {
                SetProperty(ref _isDefaultEnabled, value, () => IsDefaultEnabled);
            }
        }

        /// <summary>
        /// The caller reads this after the window closes to tell an update from a cancel.
        /// </summary>
        internal SaveUserCameraResultEnum Result { get; set; }

        ///<summary>
        /// Constructor for viewmodel.
        ///</summary>
        public UpdateCameraViewModel()
        {
            YesCommand = new RelayCommand(HandleOk, true);
            NoCommand = new RelayCommand(Cancel, true);
        }

        ///<summary>
        /// Set the properties.
        ///</summary>
        internal void Initialize()
        {
            // Callers set IsDefault before calling this. An existing default camera keeps that
            // status: the checkbox is locked so the update cannot clear it. Otherwise the user may
            // choose.
            IsDefaultEnabled = true;
            if (IsDefault)
            {
                IsDefault = true;
                IsDefaultEnabled = false; // always 'true' since we're updating.  Therefore, 'IsDefault' is fixed.
            }
        }

        ///<summary>
        /// Handle Ok.
        ///</summary>
        private void HandleOk()
        {
            // The database is written only when the alias is already present. Otherwise nothing is
            // saved and Result is left as it was, so the caller cannot read it as Updated.
            if (UserCameraDatabase.Instance.ContainsCameraAlias(UpdatedCameraParameters.Alias))
            {
                // A clone is stored, not the instance this dialog holds and binds to.
                UserCameraDatabase.Instance.UpdateCamera(UpdatedCameraParameters.Clone(), IsDefault);
                Result = SaveUserCameraResultEnum.Updated;
            }

            // CloseAction runs only on Yes; Cancel closes the window without it.
            if (this.CloseAction != null)
            {
                this.CloseAction.Invoke();
            }

            DialogManager.FindParentingWindow(this)?.Close();
        }

        ///<summary>
        /// Cancel. Close the window.
        ///</summary>
        private void Cancel()
        {
            Result = SaveUserCameraResultEnum.Canceled;
            DialogManager.FindParentingWindow(this)?.Close();
        }
    }
}
