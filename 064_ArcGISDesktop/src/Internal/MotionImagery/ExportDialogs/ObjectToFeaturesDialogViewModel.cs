/*
 * Drives the dialog that sets up exporting a video's trackers as features in a geodatabase. The
 * static GetParams entry point fills an ExportParams with defaults. It then creates a private
 * instance, hands both to the base class's GetParams and disposes the instance afterwards. The two
 * overrides move AddToMap between the params and IsAddFeaturesToMapEnabled, each after the base
 * class has handled the shared fields. The label and error overrides supply geodatabase and
 * feature-class wording.
 */
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.MotionImagery.LocalResources;
using ArcGIS.Desktop.Mapping.Events;
using System.Linq.Expressions;
using System.Windows;
using System.Xml.Serialization;
using static ArcGIS.Desktop.Internal.MotionImagery.ExportDialogs.ExportDialogViewModelBase;

using StandAloneVideo = ArcGIS.Desktop.Internal.Mapping.StandaloneVideo;

namespace ArcGIS.Desktop.Internal.MotionImagery.ExportDialogs
{
    internal class ObjectToFeaturesDialogViewModel : ExportDialogViewModelBase
    {
        /// <summary>
        /// Initial value only; SetDialogDefaultValues replaces it with the params' AddToMap.
        /// </summary>
        private bool _isAddFeaturesToMapEnabled = true;

        #region Construction

        /// <summary>
        /// ViewModel contstructor
        /// </summary>
        private ObjectToFeaturesDialogViewModel() : base(ItemFilters.Geodatabases, true) { }
        
        #endregion

        #region Output Properties

        public bool IsAddFeaturesToMapEnabled { get => _isAddFeaturesToMapEnabled; set => SetProperty(ref _isAddFeaturesToMapEnabled, value, () => IsAddFeaturesToMapEnabled); }

        #region Naming Template

        /// <inheritdoc />
        public override string ProductPrefixLabel => LocalResources.ExportDialogs.Output_FeatureClassPrefix_Label;
        /// <inheritdoc />
        public override string ProductPrefixError => LocalResources.ExportDialogs.Output_FeatureClassPrefix_Error;
        /// <inheritdoc />
        public override string ProductPrefixDescription => LocalResources.ExportDialogs.Output_FeatureClassPrefix_Description;

        #endregion

        #region Target Location

        /// <inheritdoc />
        public override string TargetPathLabel => LocalResources.ExportDialogs.Output_TargetGeodatabase_Label;
        /// <inheritdoc />
        public override string TargetPathError => LocalResources.ExportDialogs.Output_TargetGeodatabase_Error;

        #endregion

        #endregion

        
        #region Protected Methods

        /// <inheritdoc />
        protected override void SetDialogDefaultValues(ExportParams @params)
        {
            // The base call comes first so the shared fields are loaded before the add-to-map
            // flag.
            base.SetDialogDefaultValues(@params);
            IsAddFeaturesToMapEnabled = @params.AddToMap;
        }
        #endregion

        #region Protected Methods

        /// <inheritdoc />
        protected override void UpdateConfigurationValues(ref ExportParams @params)
        {
            // The base call fills the shared fields of the ref struct before AddToMap is copied
            // in.
            base.UpdateConfigurationValues(ref @params);
            @params.AddToMap = IsAddFeaturesToMapEnabled;
        }

        #endregion

        #region Command Methods
        /// <summary>
        /// Returns the base GetParams result; p is assigned defaults before the dialog runs, so it
        /// always holds a value even when the result is false.
        /// </summary>
        internal static bool GetParams(StandAloneVideo video, out ExportParams p)
        {
            // With no current project the target path falls back to an empty string; the default
            // name is the formatted video name plus "_trackers".
            p = GetDefaultParameters(ExportType.TrackersToFeatures, Utilities.FormatVideoName(video.Name) + "_trackers", Project.Current?.DefaultGeodatabasePath ?? string.Empty);
            // Default frequency is time-based with an interval of 1.
            p.FrequencyUnit = PulseType.Time;
            p.FrequencyInterval = 1;
            p.AddToMap = true;
            // The constructor is private, so this is the only place an instance is made; using
            // disposes it once the base GetParams returns.
            using (ObjectToFeaturesDialogViewModel vm = new ObjectToFeaturesDialogViewModel())
            {
                return GetParams(vm, ref p);
            }
        }
        #endregion
    }
}
