using System.Collections.ObjectModel;

using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.Interfaces
{
	/// <summary>
	/// Interface for ArcGIS.Desktop.Mapping.Map. Include wrapping all required functions to always be performed
	/// with the QueuedTask
	/// </summary>
	internal interface IMap
	{
		/// <summary>
		/// Can be null when the wrapped map is null.
		/// </summary>
		ReadOnlyObservableCollection<StandaloneTable> StandaloneTables { get; }
		void ClearSelection();
	}
}
