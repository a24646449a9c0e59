/*
 * Base realtime definition reports track ID field, track type and filterable fields.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Realtime;

namespace ArcGIS.Core.Internal.Data.Realtime
{
  internal interface IInternalRealtimeDatasetDefinition
  {
    string GetTrackIDField();
    bool HasTrackIDField();
    TrackType GetTrackType();
    IReadOnlyList<string> GetSupportedFilterFields();
  }

  /// <summary>
  /// The stream service variant adds the archive and related feature service layer URLs, the
  /// archive update interval and maximum feature age, and the related join field.
  /// </summary>
  internal interface IInternalStreamServiceDatasetDefinition : IInternalRealtimeDatasetDefinition
  {
    Uri GetArchiveFeatureServiceLayerURL();
    TimeSpan GetArchiveUpdateInterval();
    TimeSpan GetArchiveMaximumFeatureAge();
    Uri GetRelatedFeatureServiceLayerURL();
    string GetRelatedJoinField();
  }
}
