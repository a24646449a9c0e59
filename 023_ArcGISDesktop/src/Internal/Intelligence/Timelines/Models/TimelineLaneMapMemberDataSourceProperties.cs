using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Models
{
    /// <summary>
    /// Represents the timeline lane properties contain data only builds.
    /// </summary>
    internal record struct TimelineLaneMapMemberDataSourceProperties(string Id,
                                                                     string MapMemberUri,
                                                                     string DisplayField,
                                                                     string DisplayFieldValue,
                                                                     string CategoryField,
                                                                     esriFieldType CategoryFieldType,
                                                                     object CategoryFieldValue,
                                                                     bool MapMemberIsSelectable = false,
                                                                     bool IsTimespan = false,
                                                                     TimelineLaneViewType TimelineLaneViewType = default);
}
