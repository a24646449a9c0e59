/*
 * Lets the user view and change a presentation's color model and its RGB and CMYK color profiles.
 * InitializeAsync takes the presentation from Data[0] and maps its ColorModel to one of two
 * captions. It then loads the available profiles and resolves the presentation's stored profile
 * names through DisplaySettingsHelpers, selecting the matching entry or adding a placeholder for a
 * name that is not available. The property setters call SetModified only once IsInitialized is
 * true, and picking another profile drops that placeholder. CommitAsync writes the model and both
 * profile names back in a single SetColorManagementPropertiesAsync call.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Diagnostics;

namespace ArcGIS.Desktop.Internal.Presentations.PropertyPages
{
    internal class PresentationsColorManagementPageViewModel : Internal.Layouts.PropertyPages.BasePageViewModel
    {
        private ArcGIS.Desktop.Presentations.Presentation _presentation = null;
        private string _selectedColorModel = string.Empty;
        /// <summary>
        /// Holds the CMYK and RGB captions in that order; SelectedColorModel stores one of these
        /// captions rather than a ColorModel value, and CommitAsync maps it back by comparing with
        /// the RGB caption.
        /// </summary>
        private List<string> _colorModels = new List<string>();
        private ThreadSafeObservableCollection<ColorProfile> _RGBColorProfiles = new ThreadSafeObservableCollection<ColorProfile>();
        private ThreadSafeObservableCollection<ColorProfile> _CMYKColorProfiles = new ThreadSafeObservableCollection<ColorProfile>();
        private ColorProfile _currentRGBColorProfile = null;
        private ColorProfile _currentCMYKColorProfile = null;
        /// <summary>
        /// Set during initialization when the stored profile name is not among the available
        /// profiles and a placeholder whose third constructor argument is false was added; cleared
        /// when that placeholder is removed.
        /// </summary>
        private bool _missingRGBColorProfile = false;
        private bool _missingCMYKColorProfile = false;
        /// <summary>
        /// Gates SetModified in the profile and color model setters, so values loaded during
        /// initialization never mark the page as changed.
        /// </summary>
        private bool _isInitialized = false;
        private RelayCommand _helpCmd = null;
        private bool _isColorManagementEnabled = false;

        public PresentationsColorManagementPageViewModel()
        {
            _colorModels.Add(Resources.ColorModel_CMYK);
            _colorModels.Add(Resources.ColorModel_RGB);
            _helpCmd = new RelayCommand(
                () =>
                {
                    // launch the online help topic for this pane
                    FrameworkApplication.ShowHelpTopic("120001761");
                },
                () => true,
                false
            );
        }

        protected override async Task InitializeAsync()
        {
            try
            {
                // The page starts unmodified and disabled; if anything below throws, IsEnabled is
                // never set back to true, so a failed load leaves the page disabled.
                IsModified = false;
                IsEnabled = false;
                await base.InitializeAsync();

                // Reset before loading so that setter calls made while the page fills do not call
                // SetModified.
                IsInitialized = false;
                // Data[0] must be a Presentation; anything else throws, which the catch below only
                // traces.
                _presentation = Data[0] as ArcGIS.Desktop.Presentations.Presentation;
                if (_presentation == null)
                    throw new Exception("ColorManagementViewModel - Initialize failed");

                var colorModel = _presentation.ColorModel;
                // Any model other than CMYK is shown with the RGB caption.
                if (colorModel == ColorModel.CMYK)
                    _selectedColorModel = Resources.ColorModel_CMYK;
                else
                    _selectedColorModel = Resources.ColorModel_RGB;

                var colorProfiles = await DisplaySettingsHelpers.GetAvailableColorProfiles();
                if (colorProfiles == null)
                    throw new Exception("ColorManagementViewModel - Initialize failed");

                // Item1 is the RGB name and Item2 the CMYK name used by the selection logic below.
                var realColorProfiles = await DisplaySettingsHelpers.GetRealColorProfiles(_presentation.RGBColorProfile, _presentation.CMYKColorProfile);
                string realRGBColorProfile = realColorProfiles.Item1;
                string realCMYKColorProfile = realColorProfiles.Item2;

                _RGBColorProfiles.AddEx(colorProfiles.RGBColorProfiles, true);
                // Three cases: an empty name selects the first available profile (null if the list
                // is empty); a name in the list selects that entry; an unknown name, for example a
                // stored "X" not in the list, adds a ColorProfile named "X", selects it and sets
                // the missing flag.
                if (string.IsNullOrEmpty(realRGBColorProfile))
                    _currentRGBColorProfile = _RGBColorProfiles.FirstOrDefaultEx(_ => true);
                else if (_RGBColorProfiles.AnyEx(colorProfile => colorProfile.Name == realRGBColorProfile))
                    _currentRGBColorProfile = _RGBColorProfiles.FirstOrDefaultEx(colorProfile => colorProfile.Name == realRGBColorProfile);
                else
                {
                    _missingRGBColorProfile = true;
                    _RGBColorProfiles.AddEx(new ColorProfile(realRGBColorProfile, string.Empty, false), true);
                    _currentRGBColorProfile = _RGBColorProfiles.FirstOrDefaultEx(colorProfile => colorProfile.Name == realRGBColorProfile);
                }

                // Same three-way selection as for RGB, applied to the CMYK list and stored name.
                _CMYKColorProfiles.AddEx(colorProfiles.CMYKColorProfiles, true);
                if (string.IsNullOrEmpty(realCMYKColorProfile))
                    _currentCMYKColorProfile = _CMYKColorProfiles.FirstOrDefaultEx(_ => true);
                else if (_CMYKColorProfiles.AnyEx(colorProfile => colorProfile.Name == realCMYKColorProfile))
                    _currentCMYKColorProfile = _CMYKColorProfiles.FirstOrDefaultEx(colorProfile => colorProfile.Name == realCMYKColorProfile);
                else
                {
                    _missingCMYKColorProfile = true;
                    _CMYKColorProfiles.AddEx(new ColorProfile(realCMYKColorProfile, string.Empty, false), true);
                    _currentCMYKColorProfile = _CMYKColorProfiles.FirstOrDefaultEx(colorProfile => colorProfile.Name == realCMYKColorProfile);
                }

                // Read once here; nothing in this class refreshes it later.
                _isColorManagementEnabled = MappingHelpers.GetIsColorManagementEnabled();

                // Fields were assigned directly, bypassing the setters, so an empty property name
                // is raised to tell bindings that all properties changed.
                NotifyPropertyChanged(string.Empty);

                IsInitialized = true;
                IsEnabled = true;
            }
            catch(Exception ex)
            {
                Trace.WriteLine("--- ColorManagementViewModel : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- ColorManagementViewModel : end ---");
            }
            finally
            {
                // Runs on success and failure alike, so loading never leaves the page marked as
                // modified.
                IsModified = false;
            }
            
        }

        /// <summary>
        /// Exposes the protected InitializeAsync to other code in the assembly.
        /// </summary>
        internal Task InitializeAsyncInternal()
        {
            return InitializeAsync();
        }

        protected override void Uninitialize()
        {
            // The help command is disconnected before the base class tears down.
            _helpCmd.Disconnect();
            base.Uninitialize();
        }

        public List<string> ColorModelNames
        {
            get
            {
                return _colorModels;
            }
        }

        public ThreadSafeObservableCollection<ColorProfile> RGBColorProfiles
        {
            get
            {
                return _RGBColorProfiles;
            }
        }

        public ThreadSafeObservableCollection<ColorProfile> CMYKColorProfiles
        {
            get
            {
                return _CMYKColorProfiles;
            }
        }

        public string SelectedColorModel
        {
            get
            {
                return _selectedColorModel;
            }
            set
            {
                // SetModified runs only when SetProperty reports an actual change and
                // initialization has finished.
                if(SetProperty(ref _selectedColorModel, value, () => SelectedColorModel))
                {
                    if (IsInitialized)
                        SetModified();
                }
            }
        }

        public ColorProfile CurrentRGBColorProfile
        {
            get
            {
                return _currentRGBColorProfile;
            }
            set
            {
                if (SetProperty(ref _currentRGBColorProfile, value, () => CurrentRGBColorProfile))
                {
                    if (IsInitialized)
                    {
                        SetModified();
                        // After a user pick, the placeholder for a stored profile that is not
                        // available is removed unless it is still the selection.
                        RemoveUnselectedMissingRGBColorProfile();
                    }
                }
            }
        }

        public ColorProfile CurrentCMYKColorProfile
        {
            get
            {
                return _currentCMYKColorProfile;
            }
            set
            {
                if (SetProperty(ref _currentCMYKColorProfile, value, () => CurrentCMYKColorProfile))
                {
                    if (IsInitialized)
                    {
                        SetModified();
                        // Same cleanup as for RGB, applied to the CMYK list.
                        RemoveUnselectedMissingCMYKColorProfile();
                    }

                }
            }
        }

        public bool MissingRGBColorProfile
        {
            get
            {
                return _missingRGBColorProfile;
            }
            set
            {
                SetProperty(ref _missingRGBColorProfile, value, () => MissingRGBColorProfile);
            }
        }

        public bool MissingCMYKColorProfile
        {
            get
            {
                return _missingCMYKColorProfile;
            }
            set
            {
                SetProperty(ref _missingCMYKColorProfile, value, () => MissingCMYKColorProfile);
            }
        }

        public bool IsInitialized
        {
            get { return _isInitialized; }
            set
            {
                SetProperty(ref _isInitialized, value, () => IsInitialized);
            }
        }

        public bool IsColorManagementEnabled
        {
            get
            {
                return _isColorManagementEnabled;
            }
            set
            {
                SetProperty(ref _isColorManagementEnabled, value, () => IsColorManagementEnabled);
            }
        }

        protected override async Task CommitAsync()
        {
            try
            {
                // Nothing is written unless something changed and both profiles are selected; both
                // can be null when a profile list was empty and no name was stored.
                if (!IsModified)
                    return;

                if (_currentRGBColorProfile == null || _currentCMYKColorProfile == null)
                    return;

                // Any caption other than the RGB caption commits as CMYK.
                var curColorModel = string.Compare(_selectedColorModel, Resources.ColorModel_RGB) == 0 ? ColorModel.RGB : ColorModel.CMYK;
                await _presentation.SetColorManagementPropertiesAsync(curColorModel, _currentRGBColorProfile.Name, _currentCMYKColorProfile.Name);

                // Base commit runs only after the presentation update succeeds; an exception skips
                // it and is only traced.
                await base.CommitAsync();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--- ColorManagementViewModel : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- ColorManagementViewModel : end ---");
            }
        }

        public System.Windows.Input.ICommand HelpCmd
        {
            get { return this._helpCmd; }
        }

        /// <summary>
        /// Handles only the first profile whose IsInstalled is false; initialization adds at most
        /// one such placeholder per list. It is removed and the flag cleared only when it is not
        /// the current selection.
        /// </summary>
        private void RemoveUnselectedMissingRGBColorProfile()
        {
            if (!RGBColorProfiles.AnyEx(colorProfile => !colorProfile.IsInstalled))
                return;

            ColorProfile missingColorProfile = RGBColorProfiles.FirstOrDefaultEx(colorProfile => !colorProfile.IsInstalled);
            if (CurrentRGBColorProfile != missingColorProfile)
            {
                RGBColorProfiles.RemoveEx(missingColorProfile);
                MissingRGBColorProfile = false;
            }
        }

        /// <summary>
        /// CMYK counterpart of the RGB cleanup, with the same first-match and still-selected rules.
        /// </summary>
        private void RemoveUnselectedMissingCMYKColorProfile()
        {
            if (!CMYKColorProfiles.AnyEx(colorProfile => !colorProfile.IsInstalled))
                return;

            ColorProfile missingColorProfile = CMYKColorProfiles.FirstOrDefaultEx(colorProfile => !colorProfile.IsInstalled);
            if (CurrentCMYKColorProfile != missingColorProfile)
            {
                CMYKColorProfiles.RemoveEx(missingColorProfile);
                MissingCMYKColorProfile = false;
            }
        }
    }
}
