using System.Collections.Generic;
using ArcGIS.Core.Data.Exceptions;
using System.Diagnostics.CodeAnalysis;
using System;
using static ArcGIS.Core.Internal.Interop;
using System.Runtime.InteropServices;
using System.ComponentModel;
namespace ArcGIS.Core.Data.LinearReferencing
{
	/// <summary>
	/// Results of locating points along routes or measures along routes via RouteInfo and FeatureClass.
	/// </summary>
	/// <remarks><para>"Locating" is the process of relating input data, such as addresses, latitude/longitude 
	/// coordinates, stream gauges, or highway mileposts, to linear referencing system (LRS) routes 
	/// (such as streets, streams, or highways).
	/// </para>
	/// <para>A route event source provides access to the results of a locating operation.
	/// A route event source contains measure locations along a set of routes. For example, events could
	/// represent the locations of bridges identified by milepost measures along highways.
	/// </para>
	/// </remarks>
	public sealed class RouteEventSource : FeatureClass
	{
		/// <summary>
		/// Constructs a Route Event source wrapper on the native handle.
		/// </summary>
		/// <param name="routeEventSourceHandle">Route event source native handle</param>
		/// <param name="datastore">RouteEventSource's datastore.</param>
		/// <param name="queryLayerInfo">Query layer information.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal RouteEventSource(IntPtr routeEventSourceHandle, Datastore datastore, QueryLayerInfo queryLayerInfo = null) : base(routeEventSourceHandle, datastore, queryLayerInfo)
		{
			// Rebuilds _routeInfo, _eventInfo and the options from the native handle. This must
			// run before the public accessors are used, because this constructor receives no
			// managed RouteInfo or EventInfo.
			GetRouteEventSourcePropertiesAndHandles();
			// The route feature class and event table wrapped here are created inside this
			// instance, so this instance owns them and disposes them with itself.
			_disposeInfoTables = true; // dispose route info and event info tables in Dispose()
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RouteEventSource"/> class.
		/// </summary>
		/// <param name="routeInfo">Route information for the input route feature class.</param>
		/// <param name="eventInfo">Event information for the input event table.</param>
		/// <param name="routeEventSourceOptions">Event source options.</param>
		public RouteEventSource(RouteInfo routeInfo, EventInfo eventInfo, RouteEventSourceOptions routeEventSourceOptions)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(routeInfo, nameof(routeInfo));
			GeodatabaseUtil.ThrowIfArgumentIsNull(eventInfo, nameof(eventInfo));
			GeodatabaseUtil.ThrowIfArgumentIsNull(routeEventSourceOptions, nameof(routeEventSourceOptions));

			// Both the route feature class and the event table must still be usable before the
			// native source is built on their handles.
			routeInfo._featureClass.ValidateCall();
			eventInfo._eventTable.ValidateCall();

			_routeInfo = routeInfo;
			_eventInfo = eventInfo;
			_routeEventSourceOptions = routeEventSourceOptions;
			// Fields are assigned before Attach because CreateRouteEventSource reads _routeInfo,
			// _eventInfo and _routeEventSourceOptions.
			Attach(CreateRouteEventSource());
			// The caller supplied routeInfo and eventInfo and still owns their tables, so Dispose
			// must leave them open.
			_disposeInfoTables = false;
		}

		/// <summary>
		/// The route event source options.
		/// </summary>
		public RouteEventSourceOptions RouteEventSourceOptions => _routeEventSourceOptions;

		/// <summary>
		/// Returns the event information for the input event table.
		/// </summary>
		/// <returns>Event information object</returns>
		public EventInfo GetEventTableInfo()
		{
			return _eventInfo;
		}

		/// <summary>
		/// Returns the route information for the input route feature class.
		/// </summary>
		/// <returns>RouteInfo object</returns>
		public RouteInfo GetFeatureClassInfo()
		{
			return _routeInfo;
		}

		/// <summary>
		/// Returns a read-only list of the errors found while locating events along routes.
		/// </summary>
		/// <remarks>When locating events through the API, all errors generated are returned as a list of 
		/// RouteEventSourceError objects.</remarks>
		/// <returns>Read-only list of route event source errors</returns>
		public IReadOnlyList<RouteEventSourceError> GetErrors()
		{
			ValidateCall();

			long[] objectIds;
			int[] errorTypes;
			try
			{
				// The native call returns two parallel arrays. The entry at the same index in each
				// array describes one failed event: its object ID and its error code.
				ArcGIS.Core.Internal.Interop.LinearReferencing.LinearReferencing_GetRouteEventSourceErrors(_handle, out objectIds, out errorTypes);
			}
			catch (COMException comExc)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comExc);
			}

			// If either array is null, an empty read-only list is returned rather than null.
			if (objectIds == null || errorTypes == null)
			{
				return new List<RouteEventSourceError>(0).AsReadOnly();
			}

			// This assumes errorTypes is at least as long as objectIds. A shorter errorTypes array
			// would throw IndexOutOfRangeException in the loop.
			var sz = objectIds.Length;
			var eventSourceErrors = new List<RouteEventSourceError>(sz);
			for (var i = 0; i < sz; ++i)
			{
				// The RouteEventSourceError constructor throws ArgumentOutOfRangeException for any
				// code that LocatingErrorType does not define.
				eventSourceErrors.Add(new RouteEventSourceError(objectIds[i], (LocatingErrorType)errorTypes[i]));
			}
			return eventSourceErrors.AsReadOnly();
		}

		/// <summary>
		/// Creates a disconnected route event source definition instance.
		/// </summary>
		/// <remarks>Returned instance shares access to native route event source definition</remarks>
		/// <returns>RouteEventSourceDefinition instance</returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
			Justification = "Method supports operations that can have complex results"),
		SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1",
			Justification = "False positive"),
		SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2",
			Justification = "False positive")]
		public RouteEventSourceDefinition GetDefinition()
		{
			return CreateDefinition() as RouteEventSourceDefinition;
		}

		/// <summary>
		/// Releases resources owned exclusively by this class.
		/// </summary>
		/// <param name="disposing">true to indicate method is invoked within dispose, false to indicate invocation s within finalizer</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void Dispose(bool disposing)
		{
			// Dispose may be called more than once, and only the first call has any effect.
			if (_disposed) return;

			// The owned tables are released only on an explicit dispose. From the finalizer, those
			// managed wrappers may already have been finalized.
			if (_disposeInfoTables && disposing)
			{
				_eventInfo._eventTable.Dispose();
				_routeInfo._featureClass.Dispose();
			}

			// The flag is set before base.Dispose so that a re-entrant call returns early.
			_disposed = true;

			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates a wrapper object for underlying native definition handle
		/// </summary>
		/// <returns>Definition object</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override Definition CreateWrapperForDefinitionHandle()
		{
			return GetDefinition();
		}

		/// <summary>
		/// Creates a disconnected definition of this route event source
		/// </summary>
		/// <returns>RouteEventSourceDefinition object</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override Definition CreateDefinition()
		{
			// The final true marks this as a full definition. The returned object shares the
			// native definition handle.
			return new RouteEventSourceDefinition(GetDefinitionHandle(), GetDatastoreInternal(), true);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IntPtr CreateRouteEventSource()
		{
			// Route and event info are validated again here because their tables could have
			// changed after the info objects were built.
			_routeInfo.Validate();
			LinearReferencingUtil.ValidateEventInfo(_eventInfo);

			try
			{
				var routeIDFieldName = _routeInfo.RouteIDFieldName;
				var eventRouteIDFieldName = _eventInfo.RouteIDFieldName;
				// For point events, the single measure field fills the position slot, and the end
				// position is left empty.
				var positionFieldName = _eventInfo.EventType == EventType.Line ? ((LineEventInfo)_eventInfo).FromMeasureFieldName : ((PointEventInfo)_eventInfo).MeasureFieldName;
				// An empty end position field marks the source as a point source.
				// GetRouteEventSourcePropertiesAndHandles relies on this when it reads the
				// properties back.
				var endPositionFieldName = _eventInfo.EventType == EventType.Line ? ((LineEventInfo)_eventInfo).ToMeasureFieldName : string.Empty;
				var offsetFieldName = _eventInfo.OffsetFieldName;
				var asPointEvent = _eventInfo.EventType == EventType.Point;
				// Point events need PointEventSourceOptions. Passing LineEventSourceOptions with a
				// point EventInfo throws InvalidCastException here.
				var hasOffsetDirectionField = _eventInfo.EventType == EventType.Point ? ((PointEventSourceOptions)_routeEventSourceOptions).HasAngleField : false;
				var offsetApproxNormal = _eventInfo.EventType == EventType.Point ? ((PointEventSourceOptions)_routeEventSourceOptions).NormalAngle : false;
				var offsetApproxNormalComplement = _eventInfo.EventType == EventType.Point ? ((PointEventSourceOptions)_routeEventSourceOptions).ComplementAngle : false;
				// The native flag has the opposite meaning to AsMultiPointFeature, so the value is
				// negated. For example, AsMultiPointFeature = true is sent as false.
				var asMultiPoint = _eventInfo.EventType == EventType.Point ? !((PointEventSourceOptions)_routeEventSourceOptions).AsMultiPointFeature : false;
				var addErrorField = _routeEventSourceOptions.AddErrorField;
				// The native flag has the opposite polarity to IsPositiveOffsetOnRight. For
				// example, true (right side positive) is sent as false.
				var isOffsetPositiveRight = !_routeEventSourceOptions.IsPositiveOffsetOnRight; // reverse polarity

				var routeFeatureClassHandle = _routeInfo._featureClass.Handle;
				var eventTableHandle = _eventInfo._eventTable.Handle;

				return ArcGIS.Core.Internal.Interop.LinearReferencing.LinearReferencing_CreateRouteEventSource(routeIDFieldName, eventRouteIDFieldName, positionFieldName, endPositionFieldName, offsetFieldName, asPointEvent, hasOffsetDirectionField, offsetApproxNormal, offsetApproxNormalComplement, asMultiPoint, addErrorField, isOffsetPositiveRight, routeFeatureClassHandle, eventTableHandle);
			}
			catch (COMException comExc)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comExc);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void GetRouteEventSourcePropertiesAndHandles()
		{
			try
			{
				// The multipoint and offset side flags read back here are inverted back, the same
				// way CreateRouteEventSource inverts its inputs.
				ArcGIS.Core.Internal.Interop.LinearReferencing.LinearReferencing_GetRouteEventSourceProperties(Handle, out IntPtr routeFeatureClassHandle, out string routeIDFieldName, out IntPtr eventTableHandle, out string eventRouteIDFieldName, out string positionFieldName, out string endPositionFieldName, out bool asMultiPoint, out bool hasOffsetDirectionField, out bool offsetApproxNormal, out bool offsetApproxNormalComplement, out string offsetFieldName, out bool isOffsetPositiveRight);

				var routeFeatureClass = new FeatureClass(routeFeatureClassHandle, GetDatastoreInternal());
				_routeInfo = new RouteInfo(routeFeatureClass, routeIDFieldName);

				var eventTable = new Table(eventTableHandle, GetDatastoreInternal());

				// An empty or null end position field identifies a point event source, and a
				// non-empty one identifies a line event source.
				if (string.IsNullOrEmpty(endPositionFieldName))
				{
					// This route event source has a PointEventInfo instance and PointEventSourceOptions object
					_eventInfo = new PointEventInfo(eventTable, eventRouteIDFieldName, positionFieldName, offsetFieldName);
					PointEventSourceOptions pointEventSourceOptions;
					if (hasOffsetDirectionField)
					{
						// A direction field exists, so the angle type is chosen from the normal
						// flag: Normal if it is set, otherwise Tangent.
						pointEventSourceOptions = new PointEventSourceOptions(offsetApproxNormal ? AngleType.Normal : AngleType.Tangent);
					}
					else
					{
						pointEventSourceOptions = new PointEventSourceOptions();
					}
					pointEventSourceOptions.AsMultiPointFeature = !asMultiPoint;
					pointEventSourceOptions.ComplementAngle = offsetApproxNormalComplement;
					pointEventSourceOptions.IsPositiveOffsetOnRight = !isOffsetPositiveRight;
					_routeEventSourceOptions = pointEventSourceOptions;
				}
				else
				{
					// This route event source has a LineEventInfo instance and  LineEventSourceOptions object
					_eventInfo = new LineEventInfo(eventTable, eventRouteIDFieldName, positionFieldName, endPositionFieldName, offsetFieldName);
					_routeEventSourceOptions = new LineEventSourceOptions {IsPositiveOffsetOnRight = !isOffsetPositiveRight };
				}
			}
			catch (COMException comExc)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comExc);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private RouteEventSourceOptions _routeEventSourceOptions;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private RouteInfo _routeInfo;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private EventInfo _eventInfo;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _disposed;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly bool _disposeInfoTables;
	}

	/// <summary>
	/// Disconnected route event source definition.
	/// </summary>
	public sealed class RouteEventSourceDefinition : FeatureClassDefinition
	{
		/// <summary>
		/// Creates an instance of the route event source definition.
		/// </summary>
		/// <param name="routeEventSourceDefinitionHandle">Route event source's definition native handle</param>
		/// <param name="isFullDefinition">Is full route event source definition being passed</param>
		/// <param name="datastore">RouteEventSource's datastore.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal RouteEventSourceDefinition(IntPtr routeEventSourceDefinitionHandle, Datastore datastore, bool isFullDefinition) :
			base(routeEventSourceDefinitionHandle, datastore, isFullDefinition)
		{
		}
	}

	/// <summary>
	/// Error types for routes and events
	/// </summary>
	/// <remarks>Contains ObjectID and error type data for input events that failed to locate on input routes</remarks>
	public sealed class RouteEventSourceError
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private LocatingErrorType _locatingErrorType;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private long _objectID;

		/// <summary>
		/// Locating error type
		/// </summary>
		public LocatingErrorType LocatingErrorType => _locatingErrorType;

		/// <summary>
		/// OID of error record
		/// </summary>
		public long ObjectID => _objectID;

		/// <summary>
		/// Constructs a RouteEventSourceError data.
		/// </summary>
		/// <param name="ObjectID">ObjectID of event record.</param>
		/// <param name="locatingErrorType">Locating error type.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal RouteEventSourceError(long ObjectID, LocatingErrorType locatingErrorType)
		{
			// ObjectID is a long, a value type, so this null check can never fail.
			GeodatabaseUtil.ThrowIfArgumentIsNull(ObjectID, nameof(ObjectID));
			// Unknown native error codes are rejected rather than kept as undefined enum values.
			if (!Enum.IsDefined(typeof(LocatingErrorType), locatingErrorType))
			{
				throw new ArgumentOutOfRangeException(nameof(locatingErrorType));
			}
			_objectID = ObjectID;
			_locatingErrorType = locatingErrorType;
		}
	}

	/// <summary>
	/// Route event source options.
	/// </summary>
	/// <remarks>This is the parent class of the options used to derived line and
	/// point event sources.</remarks>
	public abstract class RouteEventSourceOptions
	{
		/// <summary>
		/// True to locate events that failed to locate on input routes.
		/// </summary>
		public bool AddErrorField
		{
			get
			{
				return _addErrorField;
			}
			set
			{
				_addErrorField = value;
			}
		}

		/// <summary>
		/// Is the positive OFFSET measure value on the right side of the route.
		/// </summary>
		/// <remarks>If the value is true,  the value of the OFFSET field or parameter is on the right side of the
		/// route. When
		/// false,  the value of the field is on the left side of the route. If the route is on
		/// the river, the river flows from the beginning of the route to the end of the route. When we
		/// look downstream, the right side of the river is the positive offset side. Another
		/// example for general LRS: if the route is on the highway and we left from the
		/// beginning of the route to the end of the route, the positive offset side is the right
		/// side of the highway.</remarks>
		public bool IsPositiveOffsetOnRight
		{
			get
			{
				return _isPositiveOffsetOnRight;
			}
			set
			{
				_isPositiveOffsetOnRight = value;
			}
		}

		#region Private variables to be shared by derived line and point event source options

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _isPositiveOffsetOnRight;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _addErrorField;

		#endregion
	}

	/// <summary>
	/// Holds route-specific information.
	/// </summary>
	/// <remarks>Route is the container for linear referencing features, which are
	/// events. For a given route, the route complex feature class (a type of feature class
	/// data object) contains one or more route features. A route can have any geometry type.
	/// Each route must have a unique route identifier field (also referred to as route name field),
	/// which is the name of the field whose values associate the event with the route</remarks>
	public sealed class RouteInfo
	{

		/// <summary>
		/// Creates an instance of route information.
		/// </summary>
		/// <param name="routeFeatureClass">Input route feature class</param>
		/// <param name="routeIDFieldName">Route ID field name</param>
		public RouteInfo(FeatureClass routeFeatureClass, string routeIDFieldName)
		{
			// A null field name fails here with the null check. An empty one is rejected by the
			// explicit check just below.
			GeodatabaseUtil.ThrowIfArgumentIsNull(routeIDFieldName, nameof(routeIDFieldName));
			GeodatabaseUtil.ThrowIfArgumentIsNull(routeFeatureClass, nameof(routeFeatureClass));
			if (string.IsNullOrEmpty(routeIDFieldName))
			{
				throw new ArgumentException("This argument cannot be an empty string.", nameof(routeIDFieldName));
			}

			// The feature class must still be usable before it is stored and validated.
			routeFeatureClass.ValidateCall();
			_routeIDFieldName = routeIDFieldName;
			_featureClass = routeFeatureClass;
			// The route feature class and ID field are checked natively when the RouteInfo is
			// built. Any diagnostic text from that check becomes an ArgumentException.
			Validate();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void Validate()
		{
			try
			{
				var validationDiagnostics = ArcGIS.Core.Internal.Interop.LinearReferencing.LinearReferencing_ValidateRouteFeatureClass(_featureClass.Handle, _routeIDFieldName);
				// The native validator returns null or empty when the input is valid. Any other
				// text is the failure message.
				if (!string.IsNullOrEmpty(validationDiagnostics))
				{
					throw new ArgumentException(validationDiagnostics);
				}
			}
			catch (COMException comExc)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comExc);
			}
		}

		/// <summary>
		/// Gets the name of the field containing route IDs.
		/// </summary>
		public string RouteIDFieldName => _routeIDFieldName;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void LocateFeaturesInternal(bool isSelection, CoreObjectsBase inputFeatureClassOrSelection, double searchRadius, EventTableConfiguration eventTableConfiguration)
		{
			// A search radius of zero is accepted; only negative values are rejected.
			if (searchRadius < 0.0)
			{
				throw new ArgumentException("This argument cannot be negative.", nameof(searchRadius));
			}

			// The route feature class is validated again before each locate call, since it may
			// have changed since the RouteInfo was constructed.
			Validate();

			try
			{
				var eventTableName = eventTableConfiguration.EventTableName;
				var routeIDFieldName = _routeIDFieldName;
				var eventRouteIDFieldName = eventTableConfiguration.RouteIDFieldName;
				var offsetTolerance = searchRadius;
				var isPointEvents = eventTableConfiguration.EventType == EventType.Point;
				// The casts require the configuration's EventType to match its concrete subclass.
				var measureField = eventTableConfiguration.EventType == EventType.Line ? ((LineEventTableConfiguration)eventTableConfiguration).FromMeasureFieldName : ((PointEventTableConfiguration)eventTableConfiguration).MeasureFieldName;
				// For point events, the to-measure field is passed as an empty string.
				var toMeasureField = eventTableConfiguration.EventType == EventType.Line ? ((LineEventTableConfiguration)eventTableConfiguration).ToMeasureFieldName : string.Empty;
				var keepAllFields = eventTableConfiguration.KeepAllFields;
				var mDomainDirection = eventTableConfiguration.MDirectionOffset;

				var inputFeatures = inputFeatureClassOrSelection.Handle;
				var routeFeatureClass = _featureClass.Handle;

				// check that all of the inputs are fine
				var validationDiagnostics = ArcGIS.Core.Internal.Interop.LinearReferencing.LinearReferencing_ValidateInputFeatures(isSelection, inputFeatures, isPointEvents);
				if (!string.IsNullOrEmpty(validationDiagnostics))
				{
					throw new ArgumentException(validationDiagnostics);
				}

				// The native call writes a new event table named eventTableName and returns
				// nothing. COM failures, including cancellation, are translated into geodatabase
				// exceptions.
				ArcGIS.Core.Internal.Interop.LinearReferencing.LinearReferencing_LocateFeatures(eventTableName, routeIDFieldName, eventRouteIDFieldName, offsetTolerance, isPointEvents, measureField, toMeasureField, keepAllFields, mDomainDirection, isSelection, inputFeatures, routeFeatureClass);
			}
			catch (COMException comExc)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comExc);
			}
		}

		/// <summary>
		/// Synchronous routines that locates the input feature classes on the route features associated
		/// with this route information and creates an event table that represents the positions along
		/// the routes of the specified input features
		/// Optional ExtensionCode is ExtensionCode.Network.
		/// </summary>
		/// <param name="featureClass">Input feature class</param>
		/// <param name="searchRadius">Search radius</param>
		/// <param name="eventTableConfiguration">Event table configuration</param>
		/// <remarks>Locating one or more event features includes iterating over each feature in the input,
		/// searching for the nearest sub-set of representative points, and determining a closest
		/// perpendicular distance (also called offset) of the nearest representative point
		/// to the corresponding feature.
		/// <para>If routes are large and geometric complexity is involved, it may be expensive
		/// to cache them in memory for the duration of a locate operation. To avoid overflowing memory,
		/// several routes are cached at once and then discarded to make room for another set of routes.
		/// So each input vertex may be compared to more than one set of routes during each iteration
		/// of locate routine. As a result, each of the incident(s) will have only attribute values from the
		/// route, with which it scored the nearest. This may result in features that located approximately,
		/// but were given attributes of routes that are not the nearest. This scenario is rare.</para>
		/// <para>Event locating is typically done for full dataset and not subsets of routes and events.</para>
		/// <para>This operation can be canceled by another thread.</para>
		/// <para>You can cancel a geodatabase operation programmatically by calling <see cref = "CancelableProgressor.Cancel">Cancel</see>.
		/// Cancelable processing is supported only for certain functions. Refer to the documenation of specific methods
		/// to discover which methods support cancelable operations.</para>
		/// <para> This synchronous method is only supported in local environment. In a client-server environment,
		/// you should consider using the local geodatabase with small extracts of the data to invoke this method.</para>
		/// </remarks>
		/// <exception cref="System.ArgumentNullException"> if input geodatabase objects is null.</exception>
		/// <exception cref="System.ArgumentException">If parameter values are invalid</exception>
		/// <exception cref="ArcGIS.Core.Data.GeodatabaseGeometryException">If geometric problem within the methods</exception>
		/// <exception cref="ArcGIS.Core.Data.GeodatabaseCancelException">If query is canceled</exception>
		/// <exception cref="ArcGIS.Core.Data.GeodatabaseTableException">If table is not found</exception>
		/// <exception cref="ArcGIS.Core.Data.GeodatabaseFieldException">If field is not found</exception>
		/// <exception cref="ArcGIS.Core.Data.GeodatabaseException">If this is a replica table</exception>
		public void LocateFeatures(FeatureClass featureClass, double searchRadius, EventTableConfiguration eventTableConfiguration)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(featureClass, nameof(featureClass));
			GeodatabaseUtil.ThrowIfArgumentIsNull(eventTableConfiguration, nameof(eventTableConfiguration));

			_featureClass.ValidateCall();
			featureClass.ValidateCall();

			// false selects the whole feature class as input rather than a selection.
			LocateFeaturesInternal(false, featureClass, searchRadius, eventTableConfiguration);
		}

		/// <summary>
		/// Synchronous routines that locates the input feature selection on the route features associated
		/// with this route information and creates an event table that represents the positions along
		/// the routes of the specified selected input features.
		/// Optional ExtensionCode is ExtensionCode.Network.
		/// </summary>
		/// <param name="selectedFeatures">Feature Selection</param>
		/// <param name="searchRadius">Search radius</param>
		/// <param name="eventTableConfiguration">Event table configuration</param>
		/// <remarks>Locating one or more event features includes iterating over each feature in the input,
		/// searching for the nearest sub-set of representative points, and determining a closest
		/// perpendicular distance (also called offset) of the nearest representative point
		/// to the corresponding feature.
		/// <para>If routes are large and geometric complexity is involved, it may be expensive
		/// to cache them in memory for the duration of a locate operation. To avoid overflowing memory,
		/// several routes are cached at once and then discarded to make room for another set of routes.
		/// So each input vertex may be compared to more than one set of routes during each iteration
		/// of locate routine. As a result, each of the incident(s) will have only attribute values from the
		/// route, with which it scored the nearest. This may result in features that located approximately,
		/// but were given attributes of routes that are not the nearest. This scenario is rare.</para>
		/// <para>Event locating is typically done for full dataset and not subsets of routes and events.</para>
		/// <para>This operation can be canceled by another thread.</para>
		/// <para>You can cancel a geodatabase operation programmatically by calling <see cref = "CancelableProgressor.Cancel">Cancel</see>.
		/// Cancelable processing is supported only for certain functions. Refer to the documenation of specific methods
		/// to discover which methods support cancelable operations.</para>
		/// <para> This synchronous method is only supported in local environment. In a client-server environment,
		/// you should consider using the local geodatabase with small extracts of the data to invoke this method.</para>
		/// </remarks>
		/// <exception cref="System.ArgumentNullException"> if input geodatabase objects is null.</exception>
		/// <exception cref="System.ArgumentException">If parameter values are invalid</exception>
		/// <exception cref="ArcGIS.Core.Data.GeodatabaseGeometryException">If geometric problem within the methods</exception>
		/// <exception cref="ArcGIS.Core.Data.GeodatabaseCancelException">If query is canceled</exception>
		/// <exception cref="ArcGIS.Core.Data.GeodatabaseTableException">If table is not found</exception>
		/// <exception cref="ArcGIS.Core.Data.GeodatabaseFieldException">If field is not found</exception>
		/// <exception cref="ArcGIS.Core.Data.GeodatabaseException">If this is a replica table</exception>
		public void LocateFeatures(Selection selectedFeatures, double searchRadius, EventTableConfiguration eventTableConfiguration)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(selectedFeatures, nameof(selectedFeatures));
			GeodatabaseUtil.ThrowIfArgumentIsNull(eventTableConfiguration, nameof(eventTableConfiguration));

			_featureClass.ValidateCall();
			selectedFeatures.ValidateCall();

			// true tells the native side that the input handle is a selection.
			LocateFeaturesInternal(true, selectedFeatures, searchRadius, eventTableConfiguration);
		}

		/// <summary>
		/// Returns the route feature class in the route information.
		/// </summary>
		public FeatureClass GetRouteFeatureClass()
		{
			// Returns a new wrapper on the same native handle, so disposing the returned object is
			// separate from disposing _featureClass.
			return CreateWrapperOnHandle<FeatureClass>(_featureClass.Handle, true);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal readonly FeatureClass _featureClass;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly string _routeIDFieldName = string.Empty;
	}
}
