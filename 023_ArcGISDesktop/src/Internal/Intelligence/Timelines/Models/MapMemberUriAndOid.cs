namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;

/// <summary>
/// One row of a map member: the member's URI and the row's object id; equal when both are.
/// </summary>
internal readonly record struct MapMemberUriAndOid(string MapMemberUri, long OID);
