/*
 * Save-as buttons that differ only in the SaveAsOptions value each one passes to the
 * MetadataSaveAsCmdBase constructor.
 */
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Metadata
{
    /// <summary>
    /// Uses the esriMDSaveAsXMLAll option.
    /// </summary>
    internal sealed class MetadataSaveAsXMLAllContentCmd : MetadataSaveAsCmdBase
    {
        public MetadataSaveAsXMLAllContentCmd() : base(SaveAsOptions.esriMDSaveAsXMLAll)
        {
        }
    }

    /// <summary>
    /// Uses esriMDSaveAsXMRemoveMachineNames; the enum member is spelled XMR, not XMLR.
    /// </summary>
    internal sealed class MetadataSaveAsXMLRemoveMachineNamesCmd : MetadataSaveAsCmdBase
	{
		public MetadataSaveAsXMLRemoveMachineNamesCmd() : base(SaveAsOptions.esriMDSaveAsXMRemoveMachineNames)
		{
		}
	}

    /// <summary>
    /// Uses esriSaveAsRemoveAllSensitive, which has no MD in its name, unlike the two options
    /// above.
    /// </summary>
    internal sealed class MetadataSaveAsXMLRemoveSensitiveInfoCmd : MetadataSaveAsCmdBase
    {
        public MetadataSaveAsXMLRemoveSensitiveInfoCmd() : base(SaveAsOptions.esriSaveAsRemoveAllSensitive)
        {
        }
    }

    /// <summary>
    /// Save the selected item's (single selected item) metadata as Metadata Template.
    /// </summary>
    internal sealed class MetadataSaveAsTemplateCmd : MetadataSaveAsCmdBase
    {
        /// <summary>
        /// Uses esriSaveAsTemplate.
        /// </summary>
        public MetadataSaveAsTemplateCmd() : base(SaveAsOptions.esriSaveAsTemplate)
        {
        }
    }
}
