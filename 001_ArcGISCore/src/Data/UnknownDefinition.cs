using System;
using System.ComponentModel;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data;

/// <summary>
/// Contains information about the unknown definition type.
/// </summary>
/// <remarks>
/// An <see cref="UnknownDefinition">unknown</see> definition will be returned 
/// for any datasets in a datastore that cannot be matched to a compatible 
/// Definition subtype.
/// </remarks>
public sealed class UnknownDefinition : Definition
{
    /// <summary> 
    /// Creates an <see cref="UnknownDefinition">unknown</see> definition with
    /// the handle to an existing <c>IDETable</c>, <c>IDEFeatureClass</c>, or 
    /// <c>IDERasterCatalog</c> definition pointer.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal UnknownDefinition(IntPtr handle)
        : base(handle) { }

    /// <summary>
    /// Identifies the specific definition subtype by name.
    /// </summary>
    public override DatasetType DatasetType => DatasetType.Unknown;

    /// <summary>
    /// The clone shares the same native handle, so the reference count is raised first; each
    /// wrapper then releases its own reference and the handle outlives whichever is disposed first.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal override Definition Clone()
    {
        Interop.IncrementReference(Handle);
        return new UnknownDefinition(Handle);
    }
}
