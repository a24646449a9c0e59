namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
	/// <summary>
	/// Specifies elements to include in a trace export.
	/// </summary>
	public sealed class TraceExportOptions : ExportOptions
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TraceExportOptions"/> class.
		/// </summary>
		public TraceExportOptions()
		{
			// Both export extras are off by default.
			IncludeFlowDirections = false;
			IncludePropagatedValues = false;
		}

		/// <summary>
		/// Specifies whether to include flow directions in the output.
		/// </summary>
		public bool IncludeFlowDirections { get; set; }

		/// <summary>
		/// Specifies whether to include propagated values in the output.
		/// </summary>
		public bool IncludePropagatedValues { get; set; }
	}
}
