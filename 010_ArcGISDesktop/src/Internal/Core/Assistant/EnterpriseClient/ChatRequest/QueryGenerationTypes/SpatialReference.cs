/*
 * Identifies a spatial reference by optional Wkid, LatestWkid, VcsWkid, LatestVcsWkid, Wkt and
 * Wkt2 values, each of which is null until set.
 */
namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes;

public sealed class SpatialReference
{
    public int? Wkid { get; set; } = null;

    public int? LatestWkid { get; set; } = null;

    public int? VcsWkid { get; set; } = null;

    public int? LatestVcsWkid { get; set; } = null;

    public string? Wkt { get; set; } = null;

    public string? Wkt2 { get; set; } = null;
}
