/*
 * Drives a drop-down that edits the six stereo cursor Z sensitivity settings of the active
 * session. Opening the drop-down loads the settings from the session, or the module defaults when
 * no units code is stored, into six properties. Each property setter flags _isModified when its
 * value actually changes. ApplyCmd can run only while that flag is set; it writes all six backing
 * fields to the session and then closes open popups. Closing the drop-down clears the flag without
 * writing anything.
 */
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;

namespace ArcGIS.Desktop.DataSourcesRaster.StereoMapping
{
    /// <summary>
    /// Interaction logic for StereoCursorSensitvityControl.xaml
    /// </summary>
    internal partial class StereoCursorSensitvityControl : UserControl
    {
        public StereoCursorSensitvityControl()
        {
            InitializeComponent();
        }
    }

    internal class StereoCursorSensitvityControlVM : CustomControl
    {
        public StereoCursorSensitvityControlVM()
        {
        }

        /// <summary>
        /// _applyCmd exists only if ApplyCmd was read at least once, because the getter creates it
        /// on first read.
        /// </summary>
        ~StereoCursorSensitvityControlVM()
        {
            _applyCmd?.Disconnect();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // OnDropDownOpened and OnApply both return early when the control is disabled, so this
            // check also gates loading and applying.
            base.Enabled = DataSourcesRasterModule.StereoMapper.HasActiveSession && DataSourcesRasterModule.HasImageAnalystLicense;
        }

        protected override void OnDropDownOpened()
        {
            if (!Enabled)
                return;

            try
            {
                // The tuple order here must match both the property assignments below and the
                // argument order passed in OnApply.
                var (useDefaultCursorZDelta,
                    cursorZDelta,
                    cursorZDeltaUnitsPECode,
                    cursorZAccelerationFactor,
                    cursorZDecelerationFactor,
                    cursorZScaleSync) = DataSourcesRasterModule.StereoMapper.ActiveSession.GetStereoCursorZSensitivitySettings();

                // A units code of zero or less is treated as no stored settings, and then all six
                // values are replaced by the defaults, not only the units code.
                if (cursorZDeltaUnitsPECode <= 0)
                    (useDefaultCursorZDelta, cursorZDelta, cursorZDeltaUnitsPECode, cursorZAccelerationFactor, cursorZDecelerationFactor, cursorZScaleSync) = DataSourcesRasterModule.MappingInternal.GetStereoCursorZSensitivityDefaults();

                UseDefaultStereoCursorZDelta = useDefaultCursorZDelta;
                StereoCursorZDelta = cursorZDelta;
                StereoCursorZDeltaUnitsPECode = cursorZDeltaUnitsPECode;
                StereoCursorZAccelerationFactor = cursorZAccelerationFactor;
                StereoCursorZDecelerationFactor = cursorZDecelerationFactor;
                StereoCursorZScaleSync = cursorZScaleSync;
            }
            catch (Exception e)
            {
                // If reading fails, the properties keep their earlier values and the drop-down
                // still shows them; _isModified is still reset afterwards.
                DataSourcesRasterUtils.ProcessException(nameof(StereoCursorSensitvityControlVM), nameof(OnDropDownOpened), e, "");
            }

            // The assignments above go through the setters, which set _isModified whenever a
            // loaded value differs. Clearing it here keeps Apply unavailable until the user edits
            // something.
            _isModified = false;
        }

        protected override void OnDropDownClosed()
        {
            // Edited but unapplied values stay in the fields until the next successful open
            // overwrites them from the session.
            _isModified = false;
        }

        /// <summary>
        /// These initial values, for example 15 and 0.2 for the acceleration and deceleration
        /// factors, are shown only until a drop-down open succeeds in loading real settings.
        /// </summary>
        private bool _useDefaultCursorZDelta = true;
        public bool UseDefaultStereoCursorZDelta
        {
            get => _useDefaultCursorZDelta;
            set
            {
                // SetProperty returns true only when the value changes, so assigning an equal
                // value leaves _isModified untouched; the other five setters follow the same
                // pattern.
                if (SetProperty(ref _useDefaultCursorZDelta,
                        value,
                        nameof(UseDefaultStereoCursorZDelta)))
                    _isModified = true;
            }
        }

        private double _cursorZDelta;
        public double StereoCursorZDelta
        {
            get => _cursorZDelta;
            set
            {
                if (SetProperty(ref _cursorZDelta, value, nameof(StereoCursorZDelta)))
                    _isModified = true;
            }
        }

        private int _cursorZDeltaUnitsPECode = 9001;
        public int StereoCursorZDeltaUnitsPECode
        {
            get => _cursorZDeltaUnitsPECode;
            set
            {
                if (SetProperty(ref _cursorZDeltaUnitsPECode, value, nameof(StereoCursorZDeltaUnitsPECode)))
                    _isModified = true;
            }
        }

        private double _cursorZAccelerationFactor = 15;
        public double StereoCursorZAccelerationFactor
        {
            get => _cursorZAccelerationFactor;
            set
            {
                if (SetProperty(ref _cursorZAccelerationFactor, value, nameof(StereoCursorZAccelerationFactor)))
                    _isModified = true;
            }
        }

        private double _cursorZDecelerationFactor = 0.2;
        public double StereoCursorZDecelerationFactor
        {
            get => _cursorZDecelerationFactor;
            set
            {
                if (SetProperty(ref _cursorZDecelerationFactor, value, nameof(StereoCursorZDecelerationFactor)))
                    _isModified = true;
            }
        }

        private bool _cursorZScaleSync;
        public bool StereoCursorZScaleSync
        {
            get => _cursorZScaleSync;
            set
            {
                if (SetProperty(ref _cursorZScaleSync, value, nameof(StereoCursorZScaleSync)))
                    _isModified = true;
            }
        }

        private Dictionary<int, string> _stereoCursorZDeltaUnitOptions = null;
        public Dictionary<int, string> StereoCursorZDeltaUnitOptions
        {
            get
            {
                // The list is built once, on first read, and cached. It maps each linear unit's
                // PECode to its plural display name. Add throws if two units share a PECode.
                if (_stereoCursorZDeltaUnitOptions == null)
                {
                    _stereoCursorZDeltaUnitOptions = new Dictionary<int, string>();
                    foreach (var unit in DisplayUnitEnvironment.GetEnvironment.MapLinearUnits)
                        _stereoCursorZDeltaUnitOptions.Add(unit.PECode, unit.DisplayNamePlural);
                }

                return _stereoCursorZDeltaUnitOptions;
            }
        }

        private RelayCommand _applyCmd;
        public System.Windows.Input.ICommand ApplyCmd
        {
            get
            {
                // The can-execute delegate returns _isModified, so Apply is offered only after an
                // edit since the last open or apply.
                return _applyCmd ?? (_applyCmd = new RelayCommand((Action)(() => OnApply())
                    , (Func<bool>)(() => { return _isModified; }), true, true));
            }
        }

        private bool _isModified = false;

        private async void OnApply()
        {
            // The same condition as the command's can-execute is checked again, because this
            // method can be reached whenever the command fires.
            if (!Enabled || !_isModified)
                return;

            try
            {
                // The backing fields are sent in the same order that OnDropDownOpened read them.
                await DataSourcesRasterModule.StereoMapper.ActiveSession.SetStereoCursorZSensitivitySettingsAsync(_useDefaultCursorZDelta,
                        _cursorZDelta,
                        _cursorZDeltaUnitsPECode,
                        _cursorZAccelerationFactor,
                        _cursorZDecelerationFactor,
                        _cursorZScaleSync);
            }
            catch (Exception e)
            {
                DataSourcesRasterUtils.ProcessException(nameof(StereoCursorSensitvityControlVM), nameof(OnApply), e, "");
                // On failure, the method returns before clearing _isModified and closing popups,
                // so the drop-down stays open with Apply still available.
                return;
            }

            _isModified = false;

            // Runs only after a successful write; it closes this drop-down along with any other
            // open popups.
            PopupControlService.CloseAllPopups(QuaneniaSoftware.Windows.Controls.Ribbon.Controls.PopupCloseReason.UserInput);
        }
    }
}
