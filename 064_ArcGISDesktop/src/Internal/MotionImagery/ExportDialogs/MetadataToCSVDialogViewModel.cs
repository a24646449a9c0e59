using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;

using StandAloneVideo = ArcGIS.Desktop.Internal.Mapping.StandaloneVideo;

namespace ArcGIS.Desktop.Internal.MotionImagery.ExportDialogs
{
    /// <summary>
    /// Export dialog that writes the video's metadata to a CSV file in a folder.
    /// </summary>
    internal class MetadataToCSVDialogViewModel : ExportDialogViewModelBase
    {
        private MetadataToCSVDialogViewModel() : base(ItemFilters.Folders, false) { }

        /// <inheritdoc />
        public override string ProductPrefixLabel => LocalResources.ExportDialogs.Output_FileNamePrefix_Label;
        /// <inheritdoc />
        public override string ProductPrefixError => LocalResources.ExportDialogs.Output_FileNamePrefix_Error;
        /// <inheritdoc />
        public override string ProductPrefixDescription => LocalResources.ExportDialogs.Output_FileNamePrefix_Description;
        /// <inheritdoc />
        public override string TargetPathLabel => LocalResources.ExportDialogs.Output_TargetFolder_Label;
        /// <inheritdoc />
        public override string TargetPathError => LocalResources.ExportDialogs.Output_TargetFolder_Error;

        /// <summary>
        /// The output is named after the video plus "_metadata"; p holds what the user confirmed
        /// when this returns true.
        /// </summary>
        internal static bool GetParams(StandAloneVideo video, out ExportParams p)
        {
            p = GetDefaultParameters(ExportType.MetadataToCSV, Utilities.FormatVideoName(video.Name) + "_metadata", Project.Current?.HomeFolderPath ?? string.Empty);
            using (MetadataToCSVDialogViewModel vm = new MetadataToCSVDialogViewModel())
            {
                return GetParams(vm, ref p);
            }
        }
    }
}
