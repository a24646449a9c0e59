using System;

namespace ArcGIS.Desktop.Core.Geoprocessing
{
	/// <summary>
	/// Represents a history item in the GP history window of the completed tool
	/// </summary>
	public interface IGPHistoryItem
	{
		/// <summary>
		/// The tool path (i.e. PathToTool)
		/// </summary>
		string ToolPath { get; }

		/// <summary>
		/// The GP result associated with the history item
		/// </summary>
		IGPResult GPResult { get; }


		/// <summary>
		/// The timestamp of the tool's completion
		/// </summary>
		DateTime TimeStamp { get; }
	}
}
