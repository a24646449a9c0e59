/*
 * Wraps a Map behind IMap. StandaloneTables returns null for a null target, while ClearSelection
 * runs the thread check and then calls the target directly.
 */
using System.Collections.ObjectModel;

using ArcGIS.Desktop.Intelligence.Interfaces;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.Proxy
{
	internal class MapProxy : IMap
	{
		internal Map ProxyTarget { get; }
		internal MapProxy(Map map)
		{
			ProxyTarget = map;
		}

		public ReadOnlyObservableCollection<StandaloneTable> StandaloneTables => ProxyTarget?.StandaloneTables;

		public void ClearSelection()
		{
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			ProxyTarget.ClearSelection();
		}
	}
}
