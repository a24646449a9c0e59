using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.Core.Geoprocessing
{
	/// <summary>
	/// An item exception that carries the geoprocessing result, so a handler can inspect the tool's
	/// messages.
	/// </summary>
	public class GPItemException : ItemException
	{
		public GPItemException(IGPResult gpResult)
		{
			// The result is stored as given. A null result is accepted.
			GPResult = gpResult;
		}

		/// <summary>
		/// gets or sets the geoprocessing result
		/// </summary>
		public IGPResult GPResult { get; set; }
	}
}
