namespace ArcGIS.Desktop.Core.Geoprocessing
{
	/// <summary>
	/// Event handler for the IGeoprocessing::ExecuteToolAsync callback
	/// </summary>
	/// <param name="eventName">The name of the event (will be "OnProgressMessage" for standard reporting)</param>
	/// <param name="o">The object associated with the callback (will be a IGPMessage for standard reporting)</param>
	public delegate void GPToolExecuteEventHandler(string eventName, object o);
}
