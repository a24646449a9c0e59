using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;

/// <summary>
/// The object ids of one map member (by URI) that a selection or an extent holds.
/// </summary>
internal sealed class MapMemberUriOidSet
{
    internal MapMemberUriOidSet(string mapMemberUri, IEnumerable<long> oids)
    {
        MapMemberUri = mapMemberUri;
        OIDs = oids == null ? new HashSet<long>() : new HashSet<long>(oids);
    }

    public string MapMemberUri { get; }

    public HashSet<long> OIDs { get; }
}
