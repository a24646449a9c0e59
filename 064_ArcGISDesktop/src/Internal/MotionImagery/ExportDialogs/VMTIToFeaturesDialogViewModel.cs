using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;

using StandAloneVideo = ArcGIS.Desktop.Internal.Mapping.StandaloneVideo;

namespace ArcGIS.Desktop.Internal.MotionImagery.ExportDialogs
{
    /// <summary>
    /// Export dialog that writes the video's VMTI targets as feature classes into a geodatabase.
    /// </summary>
    internal class VMTIToFeaturesDialogViewModel : ExportDialogViewModelBase
    {
        private VMTIToFeaturesDialogViewModel() : base(ItemFilters.Geodatabases, true) { }

        /// <inheritdoc />
        public override string ProductPrefixLabel => LocalResources.ExportDialogs.Output_FeatureClassPrefix_Label;
        /// <inheritdoc />
        public override string ProductPrefixError => LocalResources.ExportDialogs.Output_FeatureClassPrefix_Error;
        /// <inheritdoc />
        public override string ProductPrefixDescription => LocalResources.ExportDialogs.Output_FeatureClassPrefix_Description;
        /// <inheritdoc />
        public override string TargetPathLabel => LocalResources.ExportDialogs.Output_TargetGeodatabase_Label;
        /// <inheritdoc />
        public override string TargetPathError => LocalResources.ExportDialogs.Output_TargetGeodatabase_Error;

        /// <summary>
        /// The output is named after the video plus "_vmti"; p holds what the user confirmed
        /// when this returns true.
        /// </summary>
        internal static bool GetParams(StandAloneVideo video, out ExportParams p)
        {
            p = GetDefaultParameters(ExportType.VMTIToFeatures, Utilities.FormatVideoName(video.Name) + "_vmti", Project.Current?.DefaultGeodatabasePath ?? string.Empty);
            p.AddToMap = true;
            using (VMTIToFeaturesDialogViewModel vm = new VMTIToFeaturesDialogViewModel())
            {
                return GetParams(vm, ref p);
            }
        }
    }
}
