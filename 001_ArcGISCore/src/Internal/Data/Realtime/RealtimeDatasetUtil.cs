/*
 * Carries out the internal realtime dataset operations for a Table by forwarding each getter,
 * setter and streaming command to native calls on the table's Handle. Simple operations go through
 * ServiceCall, which runs the table's ValidateCall and translates any COMException. Search and
 * subscribe instead take a read lock paired with the write lock in Dispose, so no cursor is
 * created once Dispose has set its flag. Dispose only marks this object disposed and does not
 * release the table. CreateDefinition builds a definition object only for stream service data
 * stores, and the row and relationship creation methods always throw InvalidOperationException.
 */
using System;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.Realtime;

namespace ArcGIS.Core.Internal.Data.Realtime
{
	internal sealed class RealtimeDatasetUtil : IInternalRealtimeDataset, IDisposable
	{
		private Table _table;

		/// <summary>
		/// Volatile so the unlocked fast-path checks in Dispose and SearchAndSubscribeImpl see the
		/// latest value; the checks repeated under the lock settle races.
		/// </summary>
		private volatile bool _disposed;

		/// <summary>
		/// Search and subscribe calls hold the read lock; Dispose takes the write lock, so it waits
		/// for searches already in progress to finish.
		/// </summary>
		private System.Threading.ReaderWriterLockSlim _disposeLock = new System.Threading.ReaderWriterLockSlim();

		/// <summary>
		/// A null table throws InvalidOperationException, not ArgumentNullException.
		/// </summary>
		internal RealtimeDatasetUtil(Table table)
		{
			if (table == null)
			{
				throw new InvalidOperationException("The table is in an invalid state.");
			}
			_ = table.Handle;
			_table = table;
		}

		TimeSpan IInternalRealtimeDataset.GetExpirationMaxAge()
		{
			// The native value is in whole seconds; for example 90 becomes a TimeSpan of 1 minute
			// 30 seconds.
			ulong maxAgeSeconds = ServiceCall(() => Interop.RealtimeDataset.RealtimeDataset_GetExpirationMaxAge(_table.Handle));
			return System.TimeSpan.FromSeconds((double)maxAgeSeconds);
		}

		ulong IInternalRealtimeDataset.GetExpirationMaxCount()
		{
			return ServiceCall(() => Interop.RealtimeDataset.RealtimeDataset_GetExpirationMaxCount(_table.Handle));
		}

		RowExpirationMethod IInternalRealtimeDataset.GetExpirationMethod()
		{
			return ServiceCall(() => Interop.RealtimeDataset.RealtimeDataset_GetRowExpirationMethod(_table.Handle));
		}

		string IInternalRealtimeDataset.GetFilterWhereClause()
		{
			return ServiceCall(() => Interop.RealtimeDataset.RealtimeDataset_GetFilterWhereClause(_table.Handle));
		}

		StreamingConnectionState IInternalRealtimeDataset.GetStreamingConnectionState()
		{
			return ServiceCall(() => Interop.RealtimeDataset.RealtimeDataset_GetStreamingConnectionState(_table.Handle));
		}

		void IInternalRealtimeDataset.SetExpirationMaxAge(TimeSpan expirationMaxAge)
		{
			ServiceCall(delegate
			{
				// The cast truncates TotalSeconds, so 90.9 seconds is stored as 90 and sub-second
				// parts are lost.
				Interop.RealtimeDataset.RealtimeDataset_SetExpirationMaxAge(_table.Handle, (ulong)expirationMaxAge.TotalSeconds);
			});
		}

		void IInternalRealtimeDataset.SetExpirationMaxCount(ulong expirationMaxCount)
		{
			ServiceCall(delegate
			{
				Interop.RealtimeDataset.RealtimeDataset_SetExpirationMaxCount(_table.Handle, expirationMaxCount);
			});
		}

		void IInternalRealtimeDataset.SetExpirationMethod(RowExpirationMethod rowExpirationMethod)
		{
			ServiceCall(delegate
			{
				Interop.RealtimeDataset.RealtimeDataset_SetRowExpirationMethod(_table.Handle, rowExpirationMethod);
			});
		}

		void IInternalRealtimeDataset.SetFilterWhereClause(string filterWhereClause)
		{
			ServiceCall(delegate
			{
				Interop.RealtimeDataset.RealtimeDataset_SetFilterWhereClause(_table.Handle, filterWhereClause);
			});
		}

		void IInternalRealtimeDataset.StartStreaming()
		{
			ServiceCall(delegate
			{
				Interop.RealtimeDataset.RealtimeDataset_StartStreaming(_table.Handle);
			});
		}

		void IInternalRealtimeDataset.StopStreaming()
		{
			ServiceCall(delegate
			{
				Interop.RealtimeDataset.RealtimeDataset_StopStreaming(_table.Handle);
			});
		}

		void IInternalRealtimeDataset.Truncate()
		{
			ServiceCall(delegate
			{
				Interop.Table.Table_Truncate(_table.Handle);
			});
		}

		/// <summary>
		/// A null filter stays null, and the caller then passes IntPtr.Zero, meaning no filter. The
		/// spatial test comes first so that a SpatialQueryFilter is validated and gets the spatial
		/// wrapper instead of the plain one.
		/// </summary>
		private static InternalQueryFilter CreateUnsafeTemporaryFilter(QueryFilter queryFilter)
		{
			if (queryFilter == null)
			{
				return null;
			}
			if (queryFilter is SpatialQueryFilter)
			{
				GeodatabaseUtil.ValidateSpatialQueryFilter((SpatialQueryFilter)queryFilter);
				return CoreObjectsBase.InvokeWithoutThreadAffinity(() => new InternalSpatialQueryFilter(queryFilter, null));
			}
			return CoreObjectsBase.InvokeWithoutThreadAffinity(() => new InternalQueryFilter(queryFilter, null));
		}

		private RealtimeCursor SearchAndSubscribeImpl(bool do_search, QueryFilter queryFilter, bool useRecyclingCursor)
		{
			// The unlocked check avoids taking the lock on an object that is already disposed; the
			// check is repeated under the read lock because Dispose may set the flag in between.
			if (_disposed)
			{
				throw new ObjectDisconnectedException();
			}
			try
			{
				_disposeLock.EnterReadLock();
				// A zero table handle is treated the same as a disposed object.
				if (_disposed || _table.Handle == IntPtr.Zero)
				{
					throw new ObjectDisconnectedException();
				}
				using InternalQueryFilter internalQueryFilter = CreateUnsafeTemporaryFilter(queryFilter);
				IntPtr queryFilterHandle = IntPtr.Zero;
				if (internalQueryFilter != null)
				{
					queryFilterHandle = internalQueryFilter.Handle;
				}
				// do_search chooses between search-and-subscribe and subscribe-only; the second
				// RealtimeCursor argument tells it whether the table is a RealtimeFeatureClass.
				return new RealtimeCursor(do_search ? Interop.RealtimeDataset.RealtimeDataset_SearchAndSubscribe(_table.Handle, queryFilterHandle, useRecyclingCursor) : Interop.RealtimeDataset.RealtimeDataset_Subscribe(_table.Handle, queryFilterHandle, useRecyclingCursor), _table is RealtimeFeatureClass);
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
			finally
			{
				_disposeLock.ExitReadLock();
			}
		}

		RealtimeCursor IInternalRealtimeDataset.SearchAndSubscribe(QueryFilter queryFilter, bool useRecyclingCursor)
		{
			return SearchAndSubscribeImpl(do_search: true, queryFilter, useRecyclingCursor);
		}

		RealtimeCursor IInternalRealtimeDataset.Subscribe(QueryFilter queryFilter, bool useRecyclingCursor)
		{
			return SearchAndSubscribeImpl(do_search: false, queryFilter, useRecyclingCursor);
		}

		internal IInternalRealtimeDatasetDefinition CreateDefinition()
		{
			// Precondition: the table's data store is a RealtimeDatastore whose connector is
			// RealtimeServiceConnectionProperties, because the results of both as casts are used
			// without null checks.
			RealtimeDatastore realtimeDatastore = _table.GetDatastoreInternal() as RealtimeDatastore;
			RealtimeServiceConnectionProperties realtimeServiceConnectionProperties = realtimeDatastore.GetConnector() as RealtimeServiceConnectionProperties;
			DatasetType dsType = DatasetType.Unknown;
			// FeatureClass is tested first; any other non-null table maps to DatasetType.Table, so
			// Unknown arises only when _table is null.
			if (_table is FeatureClass)
			{
				dsType = DatasetType.FeatureClass;
			}
			else if (_table != null)
			{
				dsType = DatasetType.Table;
			}
			if (dsType == DatasetType.Unknown)
			{
				throw new InvalidOperationException("Method not supported for current data store type.");
			}
			IntPtr intPtr = ServiceCall(() => Interop.Geodatabase.Geodatabase_GetDefinition(realtimeDatastore.Handle, dsType, _table.GetName()));
			// Only stream services get a definition object, which takes the
			// native reference.
			switch (realtimeServiceConnectionProperties.Type)
			{
			case RealtimeDatastoreType.StreamService:
				if (dsType == DatasetType.FeatureClass)
				{
					return new StreamServiceFeatureClassDefinition(intPtr, realtimeDatastore);
				}
				return new StreamServiceTableDefinition(intPtr, realtimeDatastore);
			default:
				// No wrapper takes the reference returned by Geodatabase_GetDefinition here, so it
				// is released before the exception is thrown.
				if (intPtr != IntPtr.Zero)
				{
					Interop.Unknown.DecrementReference(intPtr);
				}
				throw new InvalidOperationException("Method not supported for current data store type.");
			}
		}

		internal RowBuffer CreateSpecificRowBuffer(Subtype subtype)
		{
			throw new InvalidOperationException("Method not supported for current data store type.");
		}

		internal Row CreateSpecificRow(RowBuffer rowBuffer)
		{
			throw new InvalidOperationException("Method not supported for current data store type.");
		}

		internal RelationshipClass RelateToCore(Table destinationTable, VirtualRelationshipClassDescription description)
		{
			throw new InvalidOperationException("Method not supported for current data store type.");
		}

		/// <summary>
		/// Runs f after the table's ValidateCall and turns a COMException into a geodatabase
		/// exception; other exceptions pass through unchanged. Neither ServiceCall overload checks
		/// _disposed.
		/// </summary>
		private T ServiceCall<T>(System.Func<T> f)
		{
			_table.ValidateCall();
			try
			{
				return f();
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		private void ServiceCall(System.Action f)
		{
			_table.ValidateCall();
			try
			{
				f();
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Double-checked: the unlocked test skips the lock on repeated calls, and the test under
		/// the write lock makes sure concurrent Dispose calls set the flag only once. Only the flag
		/// changes; the lock and the table stay as they are.
		/// </summary>
		public void Dispose()
		{
			if (_disposed)
			{
				return;
			}
			_disposeLock.EnterWriteLock();
			try
			{
				if (_disposed)
				{
					return;
				}
				_disposed = true;
			}
			finally
			{
				_disposeLock.ExitWriteLock();
			}
		}
	}
}
