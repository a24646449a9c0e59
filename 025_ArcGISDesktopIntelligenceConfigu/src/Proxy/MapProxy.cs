/*
 * Wraps a Map behind IMap. It exposes the map's standalone tables, which are null when no map is
 * wrapped, and a selection clear that calls Interop.ThrowOnWrongThread first.
 */
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces;
using ArcGIS.Desktop.Mapping;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Intelligence.Configuration.Proxy
{
	class MapProxy : IMap
	{
		internal Map ProxyTarget { get; }

		internal MapProxy(Map map)
		{
			ProxyTarget = map;
		}

		public ReadOnlyObservableCollection<StandaloneTable> StandaloneTables => ProxyTarget?.StandaloneTables;

		public void ClearSelection()
		{
			Interop.ThrowOnWrongThread();
			ProxyTarget.ClearSelection();
		}
	}
}
