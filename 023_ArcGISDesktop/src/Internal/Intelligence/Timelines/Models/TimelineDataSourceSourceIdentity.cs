/*
 * Immutable record naming one lane data source by six strings; record equality compares all six.
 */
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;

internal record TimelineDataSourceSourceIdentity(
    string TimelineUri,
    string TimelineSwimlaneId,
    string TimelineLayerId,
    string TimelineLaneDataSourceId,
    string MapMemberUri,
    string CategoryField
);
