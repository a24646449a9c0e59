namespace ArcGIS.Desktop.Core.Geoprocessing
{
	/// <summary>
	/// GP messages
	/// </summary>
	public enum GPMessageType
	{
		/// <summary>
		/// Information
		/// </summary>
		Informative,

		/// <summary>
		/// Informative is 0, so this and the next two are 1, 2 and 3; Warning jumps to 50.
		/// </summary>
		ProcessDefinition, 

		/// <summary>
		/// Processing started
		/// </summary>
		ProcessStart, 

		/// <summary>
		/// Processing has ended
		/// </summary>
		ProcessEnd,

		/// <summary>
		/// Warning
		/// </summary>
		Warning = 50,

		/// <summary>
		/// Error
		/// </summary>
		Error = 100,

		Empty = 101,

		/// <summary>
		/// Geoprocesing error
		/// </summary>
		GDBError = 102,

		/// <summary>
		/// Not specified yet
		/// </summary>
		Abort = 200,

		/// <summary>
		/// The names the tool handlers and the history use for the process messages
		/// </summary>
		Definition = ProcessDefinition,
		Start = ProcessStart,
		Stop = ProcessEnd,
		GPMessageTypeDefinition = ProcessDefinition,
		GPMessageTypeWarning = Warning,
		ErrorMessage = Error,
		WarningMessage = Warning,
		esriGPMessageTypeWarning = Warning
	}
}
