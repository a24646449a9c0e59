using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Metadata
{
    /// <summary>
    /// Save the selected item's (single selected item) metadata as HTML.
    /// </summary>
	internal sealed class MetadataSaveAsHTMLCmd : MetadataSaveAsCmdBase
	{
		/// <summary>
		/// All behavior lives in the base class; only the save-as option differs.
		/// </summary>
		public MetadataSaveAsHTMLCmd() : base(SaveAsOptions.esriMDSaveAsHTML)
		{
		}
	}
		  
}
