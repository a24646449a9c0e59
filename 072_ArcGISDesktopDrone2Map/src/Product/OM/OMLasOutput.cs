/*
 * Abstract base for LAS folder outputs. It fixes the output name to "LAS", tags the data as a
 * processing point cloud and keeps the project name off the output name.
 */
namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    internal abstract class OMLasOutput : FolderOutput
    {

        /// <summary>
        /// String key names exposed to subclasses and callers. Match on the values, which are not
        /// always the constant names; for example, OrientationsPath is "oriPath".
        /// </summary>
        public const string ClassificationDirty = "classificationDirty";
        public const string Classified = "classified";
        public const string ForwardOverlap = "forwardOverlap";
        public const string SidewarOverlap = "sidewardOverlap";
        public const string SRSPath = "srsPath";
        public const string OrientationsPath = "oriPath";

        public override string OutputName => "LAS";

        internal OMLasOutput()
        {
            DataType = ProjectProductDataTypeEnum.ProcessingPointCloud;
            PrependProjectNameToOutput = false;
        }
    }
}
