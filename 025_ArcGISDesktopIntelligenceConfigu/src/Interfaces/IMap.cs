/*
 * Map abstraction exposing standalone tables as a read-only observable collection, plus clearing
 * selection.
 */
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.Configuration.Interfaces
{
	internal interface IMap
	{
		ReadOnlyObservableCollection<StandaloneTable> StandaloneTables { get; }

		void ClearSelection();
	}
}
