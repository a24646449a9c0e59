/*
 * Exposes an ArcGIS Pro Map through IMap; StandaloneTables yields null for a null map, while
 * ClearSelection runs the interop thread check and then calls the map with no null guard.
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
      // ReSharper disable once ExceptionNotDocumentedOptional
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      ProxyTarget.ClearSelection();
    }
  }
}
