/*
 * Wraps a MapMember behind IMapMember, passing Map, Name and URI straight through but caching its
 * data connection. CreateAsync builds the wrapper and reads the connection once inside
 * QueuedTask.Run, so GetDataConnection can answer later without queuing again.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Interfaces;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.Proxy;

internal sealed class MapMemberProxy : IMapMember
{
    /// <summary>
    /// Set only by InitializeAsync, so it stays null if the proxy is made with the constructor
    /// alone.
    /// </summary>
    private CIMDataConnection _cimDataConnection;

    internal MapMember ProxyTarget { get; }

    internal MapMemberProxy(MapMember mapMember)
    {
        ProxyTarget = mapMember;
    }

    private async Task<MapMemberProxy> InitializeAsync()
    {
        _cimDataConnection = await QueuedTask.Run(() => ProxyTarget.GetDataConnection());

        return this;
    }

    internal static async Task<MapMemberProxy> CreateAsync(MapMember mapMember)
    {
        MapMemberProxy instance = new MapMemberProxy(mapMember);

        return await instance.InitializeAsync();
    }

    public ArcGIS.Desktop.Mapping.MapMember MapMember
    {
        get { return ProxyTarget; }
    }

    public Map Map
    {
        get { return ProxyTarget.Map; }
    }

    public string Name
    {
        get { return ProxyTarget.Name; }
    }

    public string URI
    {
        get { return ProxyTarget.URI; }
    }

    /// <summary>
    /// Returns the connection captured at creation, so later changes on the target are not seen
    /// here.
    /// </summary>
    public CIMDataConnection GetDataConnection()
    {
        return _cimDataConnection;
    }
}
