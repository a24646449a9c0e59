/*
 * Wraps a MapMember and reads its CIM data connection once, at creation, so later
 * GetDataConnection calls return that cached value without another queued task. Instances come
 * only from CreateAsync because the constructor is private. CreateAsync builds the proxy and then
 * awaits InitializeAsync, which fetches the connection inside QueuedTask.Run.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Intelligence.Configuration.Proxy
{
	class MapMemberProxy : IMapMember
	{
		private CIMDataConnection _cimDataConnection = null;

		internal MapMember ProxyTarget { get; }

		private MapMemberProxy(MapMember mapMember)
		{
			ProxyTarget = mapMember;
		}

		private async Task<MapMemberProxy> InitializeAsync()
		{
			_cimDataConnection = await QueuedTask.Run(() => ProxyTarget.GetDataConnection());
			return this;
		}

		internal async static Task<MapMemberProxy> CreateAsync(MapMember mapMember)
		{
			MapMemberProxy MapMemberProxy = new MapMemberProxy(mapMember);
			return await MapMemberProxy.InitializeAsync();
		}

		public MapMember MapMember => ProxyTarget;

		public Map Map => ProxyTarget.Map;

		public string Name => ProxyTarget.Name;

		public string URI => ProxyTarget.URI;

		public CIMDataConnection GetDataConnection()
		{
			return _cimDataConnection;
		}
	}
}
