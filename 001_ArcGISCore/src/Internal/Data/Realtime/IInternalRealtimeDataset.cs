/*
 * Internal realtime dataset contract: start and stop streaming and read the connection state; get
 * and set how rows expire, by method, maximum count and maximum age; get and set a filter where
 * clause; truncate rows; and open realtime cursors from a query filter through SearchAndSubscribe
 * or Subscribe.
 */
using System;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Realtime;

namespace ArcGIS.Core.Internal.Data.Realtime
{
  internal interface IInternalRealtimeDataset
  {
    void StartStreaming();
    void StopStreaming();

    StreamingConnectionState GetStreamingConnectionState();

    RowExpirationMethod GetExpirationMethod();
    void SetExpirationMethod(RowExpirationMethod rowExpirationMethod);

    UInt64 GetExpirationMaxCount();
    void SetExpirationMaxCount(UInt64 expirationMaxCount);

    TimeSpan GetExpirationMaxAge();
    void SetExpirationMaxAge(TimeSpan expirationMaxAge);

    string GetFilterWhereClause();
    void SetFilterWhereClause(string filterWhereClause);

    void Truncate();

    RealtimeCursor SearchAndSubscribe(QueryFilter queryFilter, bool useRecyclingCursor);

    RealtimeCursor Subscribe(QueryFilter queryFilter, bool useRecyclingCursor);
  }
}
