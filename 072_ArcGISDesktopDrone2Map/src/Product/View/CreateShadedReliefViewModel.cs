/*
 * Backs a dialog for creating a shaded relief product from a chosen source. Initialize must be
 * called with the project and source before use: it seeds azimuth, altitude and hillshade type
 * from the project's stored settings for the product being generated, while the z-factor keeps its
 * default. The create command builds a workspace output, copies the dialog values onto it as
 * setting overrides and hands it to the shared shaded relief creator. That creator's in-progress
 * flag also disables the command and decides whether cancelling needs confirmation. The hillshade
 * type is held as a display string and translated to and from the stored value through two maps on
 * ShadedReliefCreator.
 */
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Product.Service;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Drone2Map.Product.View
{
    internal class CreateShadedReliefViewModel : ViewModelBase
    {
        /// <summary>
        /// Azimuth and altitude keep these defaults only until Initialize receives both a project
        /// and a source, which overwrites them with the stored settings.
        /// </summary>
        [SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "<Pending>")]
        [SuppressMessage("Style", "IDE0032:Use auto property", Justification = "Generated code")]
        private double _azimuth = 315d;

        [SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "<Pending>")]
        [SuppressMessage("Style", "IDE0032:Use auto property", Justification = "Generated code")]
        private double _altitude = 45d;

        /// <summary>
        /// The z-factor is never read from project settings, so every dialog starts at 1 and the
        /// chosen value reaches the output only as an override.
        /// </summary>
        [SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "<Pending>")]
        [SuppressMessage("Style", "IDE0032:Use auto property", Justification = "Generated code")]
        private double _zFactor = 1d;

        private IDroneProject _project;
        private IShadedReliefSource _shadedReliefSource;
        /// <summary>
        /// Holds the display string shown in the dialog, not the stored setting value; Traditional
        /// is the fallback.
        /// </summary>
        private string _hillshadeType = Drone2Map.Properties.Strings.Traditional;
        internal CreateShadedReliefViewModel()
        {
            // Create is enabled only while the shared creator reports no shaded relief job
            // running, so a second job cannot be started from this dialog mid-run.
            this.CreateShadedreliefCommand = new RelayCommand(() => this.CreateShadedReliefAsync(), () => (!DerivativeProductService.Instance.ShadedReliefCreator.IsCreatingShadedRelief), true, true);
            this.CancelCommand = new RelayCommand(() => this.Cancel(), true);
            // Closes whatever window hosts this view model; if DialogManager finds no such window,
            // nothing happens.
            this.CloseAction = () =>
            {
                (DialogManager.FindParentingWindow(this) as Window)?.Close();
            };
        }

        /// <summary>
        /// Both arguments are stored even when null, but settings are loaded only when both are
        /// present; otherwise the fields keep their current values. The fields are written
        /// directly, so no change notifications are raised for Azimuth, Altitude or HillshadeType
        /// here.
        /// </summary>
        internal void Initialize(IDroneProject project, IShadedReliefSource shadedReliefSource)
        {
            this._project = project;
            this._shadedReliefSource = shadedReliefSource;

            if (this._shadedReliefSource != null && this._project != null)
            {
                this._azimuth = project.GetOutputProductSetting<double>(this._shadedReliefSource.ShadedReliefToGenerate, "azimuth");
                this._altitude = project.GetOutputProductSetting<double>(this._shadedReliefSource.ShadedReliefToGenerate, "altitude");
                string hillshadeChoice = project.GetOutputProductSetting<string>(this._shadedReliefSource.ShadedReliefToGenerate, "hillshadeType");
                // The stored value is mapped to its display string; a blank value or one absent
                // from HillshadeValueMap falls back to Traditional, so the field holds a display
                // string after this branch.
                if (!string.IsNullOrWhiteSpace(hillshadeChoice) && ShadedReliefCreator.HillshadeValueMap.TryGetValue(hillshadeChoice, out string hillshadeValue))
                {
                    _hillshadeType = hillshadeValue;
                }
                else
                {
                    _hillshadeType = Drone2Map.Properties.Strings.Traditional;
                }
            }

            // Raised even when nothing was loaded, because the message embeds the source label,
            // which has just been replaced and may now be null.
            this.NotifyPropertyChanged(nameof(this.CreateShadedReliefInfoMessage));
        }

        internal IShadedReliefSource ShadedReliefSource
        {
            get
            {
                return _shadedReliefSource;
            }
        }

        public static IReadOnlyList<string> HillshadeTypes { get { return ShadedReliefCreator.HillshadeTypes; } }

        public string CreateShadedReliefInfoMessage
        {
            get
            {
                // With a null source the Unknown string is used instead of formatting a null
                // label.
                return string.Format(Drone2Map.Properties.Messages.CreateShadedReliefFromTemplate,
                                     _shadedReliefSource?.Label ?? Drone2Map.Properties.Strings.Unknown);
            }
        }

        public double ZFactor
        {
            get
            {
                return this._zFactor;
            }
            set
            {
                base.SetProperty(ref this._zFactor, value, nameof(ZFactor));
            }
        }

        public double Azimuth
        {
            get
            {
                return this._azimuth;
            }
            set
            {
                base.SetProperty(ref this._azimuth, value, nameof(Azimuth));
            }
        }

        public double Altitude
        {
            get
            {
                return this._altitude;
            }
            set
            {
                base.SetProperty(ref this._altitude, value, nameof(Altitude));
            }
        }

        public string HillshadeType
        {
            get
            {
                return this._hillshadeType;
            }
            set
            {
                base.SetProperty(ref this._hillshadeType, value, nameof(HillshadeType));
                // IsTraditionalHillshade is derived from HillshadeType and has no setter, so its
                // change must be raised here for bindings to update.
                this.NotifyPropertyChanged(nameof(IsTraditionalHillshade));
            }
        }

        public bool IsTraditionalHillshade { get { return HillshadeType == Drone2Map.Properties.Strings.Traditional; } }

        private Task CreateShadedReliefAsync()
        {
            // Without a project or a source there is nothing to build, so a completed task is
            // returned and no job starts.
            if (_shadedReliefSource == null || _project == null)
            {
                return Task.CompletedTask;
            }

            var workspaceOutput = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(this._shadedReliefSource.ShadedReliefToGenerate);

            // Only outputs derived from ShadedReliefOutputBase receive the source path and
            // overrides; any other output type is skipped and a completed task is returned.
            if (workspaceOutput is ShadedReliefOutputBase shadedReliefElevationOutput)
            {
                shadedReliefElevationOutput.SourceProductPath = this._shadedReliefSource.OutputPath;
                shadedReliefElevationOutput.AddSettingsOverride("zFactor", this.ZFactor);
                shadedReliefElevationOutput.AddSettingsOverride("azimuth", this.Azimuth);
                shadedReliefElevationOutput.AddSettingsOverride("altitude", this.Altitude);
                // Translates the display string back to the stored value, the reverse of the
                // lookup done in Initialize.
                string hillshadeValue = ShadedReliefCreator.HillshadeStringMap[HillshadeType];
                shadedReliefElevationOutput.AddSettingsOverride("hillshadeType", hillshadeValue);

                // Pass all the specific parameters
                return DerivativeProductService.Instance.ShadedReliefCreator.CreateShadedReliefAsync(this._project, shadedReliefElevationOutput, true);
            }

            return Task.CompletedTask;
        }

        private void Cancel()
        {
            // When no job is running the dialog simply closes; otherwise the user must confirm,
            // and any answer other than Yes leaves both the job and the dialog open.
            if (DerivativeProductService.Instance.ShadedReliefCreator.IsCreatingShadedRelief)
            {
                if (DialogManager.ShowMessageBox(Drone2Map.Properties.Messages.AreYouSureYouWantToCancelCreatingShadedRelief, Drone2Map.Properties.Strings.Cancel,
                                                 System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) != System.Windows.MessageBoxResult.Yes)
                {
                    return;
                }

                DerivativeProductService.Instance.ShadedReliefCreator.CancelCreateShadedRelief(this._project);
            }

            CloseAction?.Invoke();
        }

        public RelayCommand CreateShadedreliefCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }
        /// <summary>
        /// Settable, so the close behaviour assigned in the constructor can be replaced; Cancel
        /// null-checks it before invoking.
        /// </summary>
        public Action CloseAction { get; set; }
    }
}
