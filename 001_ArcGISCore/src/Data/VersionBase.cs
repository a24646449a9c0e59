using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data;

/// <summary>
/// Base class for opened and named versions.
/// </summary>
public abstract class VersionBase : CoreObjectsBase
{
    /// <summary>
    /// Each call returns a new connection that the caller has to dispose.
    /// </summary>
    public abstract Geodatabase Connect();

    public abstract void Delete();

    public abstract string GetName();

    /// <exclude/>
    /// <summary>
    /// Not applicable for this subclass
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
        return Guid.Empty;
    }
}
