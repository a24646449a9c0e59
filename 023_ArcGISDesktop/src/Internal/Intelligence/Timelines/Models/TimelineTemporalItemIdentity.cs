/*
 * Adds an object ID and optional alternate identifier to name a single temporal item; equality
 * checks the added members too, so it never equals a base identity instance.
 */
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;

internal record TimelineTemporalItemIdentity (
    string TimelineUri,
    string TimelineSwimlaneId,
    string TimelineLayerId,
    string TimelineLaneDataSourceId,
    string MapMemberUri,
    string CategoryField,
    long OID,
    bool UseOtherIdentifierValue = false,
    string OtherIdentifierValue = ""
) : TimelineDataSourceSourceIdentity(TimelineUri, TimelineSwimlaneId, TimelineLayerId, TimelineLaneDataSourceId, MapMemberUri, CategoryField);
