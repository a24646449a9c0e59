using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data;

/// <summary>
/// The unknown datastore, which is usually an instance of the <see cref="Datastore"/> 
/// class whose connection string could not be matched to a subtype of Datastore.
/// </summary>
public sealed class UnknownDatastore : Datastore
{
    /// <summary>
    /// The parameterless constructor leaves the base without a workspace handle; the other one
    /// wraps an existing handle.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal UnknownDatastore() { }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal UnknownDatastore(IntPtr workspaceHandle)
        : base(workspaceHandle) { }

    /// <summary>
    /// For an unknown datastore this will always 
    /// return <see langword="null"/>.
    /// </summary>
    /// <returns>
    /// <see langword="null"/> for an unknown datastore.
    /// </returns>
    public override Connector GetConnector()
    {
        return null;
    }
}
