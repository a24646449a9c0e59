using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Data.Topology
{
	/// <summary>
	/// Represents the topology defined in the geodatabase.
	///    
	/// <para>A topology is a collection of topological rules that defines the desirable spatial relationship among spatial data (geometry). 
	/// Whereas the geometry defines the particular spatial location, the topology defines how this geometry is structured. 
	/// This structure is not explicitly defined through the geometry  but rather is inferred based on the relationship between 
	/// several datasets of geometries. The topology does not store any geometry at all. The topology does not interact with or 
	/// reconcile the geometries. Instead, the geometry defines the topology or, more precisely, several geometries from related 
	/// datasets define a topology or topological relationship. If the geometries change, the topological relationship may be 
	/// modified as well to enforce correct topological behavior.</para>
	///    
	/// </summary>
	/// <remarks>
	/// <para>Topology class cannot be directly instantiated. It can be open through the <see cref="Geodatabase.OpenDataset{T}(string)"/> method</para>
	/// </remarks>
	public sealed class Topology : Dataset
	{
		#region Member variables

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _disposed;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IDictionary<int, FeatureClass> _IDToFeatureClassLookupTable;

		#endregion

		#region Constructors

		/// <exclude />
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override System.Guid GetCLSID()
		{
			return System.Guid.Empty;
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Topology() {}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Topology(IntPtr topologyHandle, Datastore datastore) : base(topologyHandle, datastore) {}

		#endregion

		#region Non-public Properties

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Geodatabase Geodatabase => (Geodatabase)GetDatastoreInternal();

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool IsInServiceMode => Geodatabase.GetGeodatabaseType() == GeodatabaseType.Service;

		#endregion

		#region  Overrides of Definition
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override ArcGIS.Core.Data.Definition CreateWrapperForDefinitionHandle()
		{
			return GetDefinition();
		}

		/// <summary>
		/// Returns the <see cref="TopologyDefinition"/> for the topology.
		/// </summary>
		/// <returns>The definition.</returns>
		/// <remarks>
		/// <para>The definition is a snapshot in time; If you modify the topology, then you need to call this method again in 
		/// order to obtain an updated definition.</para>
		/// </remarks>
		public TopologyDefinition GetDefinition()
		{
			// Each call builds a new definition wrapper on a new handle. The topology is passed so
			// the definition can resolve class IDs through this topology's cache.
			return new TopologyDefinition(GetDefinitionHandle(), Geodatabase, this, true);
		}

		/// <summary>
		/// The type of this dataset; returns DatasetType.Topology.
		/// </summary>
		/// <returns>The type of this dataset; it will always be Topology.</returns>
		public override DatasetType Type
		{
			get { return DatasetType.Topology; }
		}

		#endregion  

		#region Public Methods

		/// <summary>
		/// Returns the extent of this dataset. 
		/// </summary> 
		/// <returns>The extent of this dataset.  This is not a copy and should not be modified.</returns>
		public Envelope GetExtent()
		{
			ValidateCall();
			try
			{
				// The builder wraps the native extent only long enough to produce the geometry and
				// is disposed as soon as this block exits.
				using (var envelopeBuilder = new ArcGIS.Core.Geometry.EnvelopeBuilder(ArcGIS.Core.Internal.Interop.Dataset.Dataset_GetExtent(Handle)))
				{
					return envelopeBuilder.ToGeometry();
				}
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Returns the current state of the topology.
		/// </summary>
		/// <returns>The current state of the topology.</returns>
		public TopologyState GetState()
		{
			ValidateCall();
			try
			{
				return ArcGIS.Core.Internal.Interop.Topology.Topology_GetState(Handle);
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Polygon GetDirtyArea()
		{
			ValidateCall();
			try
			{
				using (ArcGIS.Core.Geometry.PolygonBuilder polygonBuilder = new ArcGIS.Core.Geometry.PolygonBuilder(ArcGIS.Core.Internal.Interop.Topology.Topology_GetDirtyArea(Handle)))
				{
					return polygonBuilder.ToGeometry();
				}
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Validate the topology in the given extent.
		/// </summary>
		/// <param name="description">Defines the extent of this validation, and how the validation is executed (synchronous or asynchronous)</param>
		/// <returns>An object containing information on which extent was actually validated</returns>
		/// <remarks>
		/// <para>Validation means to remove existing topology errors that intersect the validation extent, 
		/// then to evaluate all features that intesect the extent against the rules in the topology, 
		/// and then to create new errors for new violations of the topology rules. This method
		/// will validate the topology within the specified extent.</para>
		/// <para>Validation dirties areas that extend past the edges of a class or layer, and these areas are referred to as the dirty area. 
		/// For example, if class A overlaps class B and a rule requires class A to cover class B, then by a new error. 
		/// When you validate the area around this error, you could decide new features were being created and therefore the intersection 
		/// must be checked again. To accommodate this, the process of validation reevaluates all the dirty areas caused by reported 
		/// errors in the extents until no more errors are found.</para>
		/// <para>Validation is a resource intensive process. Tune performance through the <see cref="ValidationDescription.ServiceSynchronizationType"/> 
		/// property.</para>
		/// </remarks>
		public ValidationResult Validate(ValidationDescription description)
		{
			ValidateCall();
			// This check runs before Execute, so the call fails at once while an edit operation is
			// open and no validation is started.
			GeodatabaseUtil.ThrowIfEditOperationIsInProgress(Geodatabase);
			return GeodatabaseUtil.Execute(Geodatabase, new Func<ValidationResult>(() => ValidateInternal(description)));
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ValidationResult ValidateInternal(ValidationDescription description)
		{
			CoreObjectsBase polygon = null;
			GeodatabaseUtil.ThrowIfArgumentIsNull(description, "description");
			
			try
			{
				// The extent is converted to a native object whose handle is passed to validation.
				// It is disposed in the finally block whether validation succeeds or throws.
				polygon = description.Extent.ToCoreObjectsBase();

				IntPtr ptrPolygon = polygon.Handle;

				// Any synchronization type other than Asynchronous is sent as synchronous.
				bool isAsynchronous = (description.ServiceSynchronizationType == ServiceSynchronizationType.Asynchronous);

				using (var envelopeBuilder = new ArcGIS.Core.Geometry.EnvelopeBuilder(ArcGIS.Core.Internal.Interop.Topology.Topology_Validate(Handle, ptrPolygon, isAsynchronous)))
				{
					return new ValidationResult(envelopeBuilder.ToGeometry());
				}
			}
			catch (COMException ex)
			{
				// A service-backed geodatabase has its COM failures translated by the service
				// translator. All other geodatabases use the geodatabase translator.
				if (IsInServiceMode)
				{
					throw ServiceExceptionUtil.TranslateException(ex);
				}

				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
			finally
			{
				if (polygon != null)
				{
					polygon.Dispose();
				}
			}
		}

		/// <summary>
		/// Returns a set of topology errors based on the settings defined in the error description.  The way the errors are returned
		/// is impacted by the execution type.
		/// </summary>
		/// <param name="description">Defines what errors to return and the extent and rule used to limit the errors returned.</param>
		/// <returns>A list of <see cref="TopologyError"/> matching the criteria specified in the error description.</returns>
		public IReadOnlyList<TopologyError> GetErrors(ErrorDescription description)
		{
			// The null check runs here, before ValidateCall, so a null description fails with an
			// argument error.
			GeodatabaseUtil.ThrowIfArgumentIsNull(description, "description");
			return GetErrorsInternal(description);
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IReadOnlyList<TopologyError> GetErrorsInternal(ErrorDescription description)
		{
			ValidateCall();
			
			CoreObjectsBase polygon = null;
			try
			{
				// A zero handle means no extent filter is sent, so errors anywhere in the topology
				// are requested.
				IntPtr ptrPolygon = IntPtr.Zero;

				if (description.Extent != null)
				{
					polygon = description.Extent.ToCoreObjectsBase();
					ptrPolygon = polygon.Handle;
				}

				// -1 stands for no rule filter. A null rule asks for errors from every rule.
				int ruleId = (description.TopologyRule != null) ? description.TopologyRule.ID : -1;

				// ErrorAndException sets both flags. ErrorOnly sets only this one and
				// ExceptionOnly sets only the next one.
				bool includeErrors = ((description.ErrorType == ErrorType.ErrorOnly) || (description.ErrorType == ErrorType.ErrorAndException));

				bool includeExceptions = ((description.ErrorType == ErrorType.ExceptionOnly) || (description.ErrorType == ErrorType.ErrorAndException));

				long[] arrayOfErrorIds;
				int[] arrayOfOriginClassOrLayerIds;
				long[] arrayOfOriginObjectIds;
				int[] arrayOfDestinationClassOrLayerIds;
				long[] arrayOfDestinationObjectIds;
				TopologyRuleType[] arrayOfRuleTypes;
				bool[] arrayOfIsExceptions;
				IntPtr[] arrayOfShapes;
				int[] arrayOfRuleIds;

				ArcGIS.Core.Internal.Interop.Topology.Topology_GetErrors(Handle, ruleId, ptrPolygon, includeErrors, includeExceptions, out arrayOfErrorIds, 
				                                        out arrayOfOriginClassOrLayerIds, out arrayOfOriginObjectIds, 
				                                        out arrayOfDestinationClassOrLayerIds, out arrayOfDestinationObjectIds, 
				                                        out arrayOfRuleTypes, out arrayOfIsExceptions, out arrayOfShapes, out arrayOfRuleIds);

				return CreateTopologyErrors(arrayOfErrorIds, arrayOfOriginClassOrLayerIds, arrayOfOriginObjectIds, 
				                                 arrayOfDestinationClassOrLayerIds, arrayOfDestinationObjectIds, 
				                                 arrayOfRuleTypes, arrayOfIsExceptions, arrayOfShapes, arrayOfRuleIds);

			}
			catch (COMException ex)
			{
				if (IsInServiceMode)	
				{
					throw ServiceExceptionUtil.TranslateException(ex);
				}

				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
			finally
			{
				if (polygon != null)
				{
					polygon.Dispose();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IReadOnlyList<TopologyError> CreateTopologyErrors(long[] arrayOfErrorIDs, int[] arrayOfOriginClassOrLayerIDs, 
		                                                                               long[] arrayOfOriginObjectIDs, int[] arrayOfDestinationClassOrLayerIDs, 
		                                                                               long[] arrayOfDestinationObjectIDs, TopologyRuleType[] arrayOfRuleTypes, 
		                                                                               bool[] arrayOfIsExceptions, IntPtr[] arrayOfShapes, int[] arrayOfRuleIDs)
		{
			// If the native call leaves any of the nine arrays null, an empty read-only list is
			// returned instead of failing.
			if (arrayOfErrorIDs == null || arrayOfOriginClassOrLayerIDs == null || arrayOfOriginObjectIDs == null || 
				arrayOfDestinationClassOrLayerIDs == null || arrayOfDestinationObjectIDs == null || arrayOfRuleTypes == null || 
				arrayOfIsExceptions == null || arrayOfShapes == null || arrayOfRuleIDs == null)
			{
				return new List<TopologyError>(0).AsReadOnly();		
			}

			// The nine arrays are parallel, and index i of each describes the same error. Any
			// length mismatch throws rather than pairing fields from different errors. For
			// example, 3 error IDs with 2 shapes throws.
			if ((arrayOfErrorIDs.Length != arrayOfOriginClassOrLayerIDs.Length) || 
				(arrayOfOriginClassOrLayerIDs.Length != arrayOfOriginObjectIDs.Length) || 
				(arrayOfOriginObjectIDs.Length != arrayOfDestinationClassOrLayerIDs.Length) || 
				(arrayOfDestinationClassOrLayerIDs.Length != arrayOfDestinationObjectIDs.Length) || 
				(arrayOfDestinationObjectIDs.Length != arrayOfRuleTypes.Length) || 
				(arrayOfRuleTypes.Length != arrayOfIsExceptions.Length) || 
				(arrayOfIsExceptions.Length != arrayOfShapes.Length) || 
				(arrayOfShapes.Length != arrayOfRuleIDs.Length))
			{
				throw new InvalidOperationException();
			}

			// The capacity is the origin array length, which equals every other array length after
			// the check above.
			var topologyErrorsList = new List<TopologyError>(arrayOfOriginClassOrLayerIDs.Length);

			for (int index = 0; index < arrayOfOriginClassOrLayerIDs.Length; index++)
			{
				int originClassOrLayerId = arrayOfOriginClassOrLayerIDs[index];
				int destinationClassOrLayerId = arrayOfDestinationClassOrLayerIDs[index];

				// A class or layer ID of 0 gets an empty name and no lookup. Any other ID opens,
				// or reuses, the cached feature class.
				string originClassOrLayerName = (originClassOrLayerId == 0) ? string.Empty : GetFeatureClassInternal(originClassOrLayerId).GetName();
				string destinationClassOrLayerName = (destinationClassOrLayerId == 0) ? string.Empty : GetFeatureClassInternal(destinationClassOrLayerId).GetName();

				// A zero shape handle gives an error with a null Shape. Callers that read Shape
				// must allow for that.
				var shape = (arrayOfShapes[index] == IntPtr.Zero) ? null : ArcGIS.Core.Internal.Interop.CreateGeometryWrapperOnHandle(arrayOfShapes[index], false);
				
				var error = new TopologyError(arrayOfErrorIDs[index], originClassOrLayerId, originClassOrLayerName, arrayOfOriginObjectIDs[index], 
				                              destinationClassOrLayerId, destinationClassOrLayerName, arrayOfDestinationObjectIDs[index], 
				                              arrayOfRuleTypes[index], arrayOfIsExceptions[index], shape, arrayOfRuleIDs[index]);
				
				topologyErrorsList.Add(error);
			}

			// The list is returned through the read-only interface, not copied.
			return topologyErrorsList;
		}

		/// <summary>
		/// Marks an error as an exception.
		/// </summary>
		/// <param name="error">The error to be marked as an exception.</param>
		public void MarkAsException(TopologyError error)
		{
			ValidateCall();
			GeodatabaseUtil.ThrowIfEditOperationIsInProgress(Geodatabase);
			GeodatabaseUtil.Execute(Geodatabase, new Action(() => MarkAsExceptionInternal(error)));
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void MarkAsExceptionInternal(TopologyError error)
		{
			// The null check runs inside Execute, after the edit-operation check in the public
			// method.
			GeodatabaseUtil.ThrowIfArgumentIsNull(error, "error");
			
			try
			{
				// The error is identified to the native layer by its rule ID and error ID,
				// together with the geometry type of its shape.
				ArcGIS.Core.Internal.Interop.Topology.Topology_MarkAsException(Handle, error.RuleID, error.ID, GeodatabaseUtil.TranslateGeometryType(error.Shape?.GeometryType ?? GeometryType.Unknown));
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Unmarks an error as an exception.
		/// </summary>
		/// <param name="error">The error to be unmarked as an exception.</param>
		public void UnmarkAsException(TopologyError error)
		{
			ValidateCall();
			GeodatabaseUtil.ThrowIfEditOperationIsInProgress(Geodatabase);
			GeodatabaseUtil.Execute(Geodatabase, new Action(() => UnmarkAsExceptionInternal(error)));
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void UnmarkAsExceptionInternal(TopologyError error)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(error, "error");

			try
			{
				// Unmarking identifies the error the same way as marking: rule ID, error ID and
				// shape geometry type.
				ArcGIS.Core.Internal.Interop.Topology.Topology_UnmarkAsException(Handle, error.RuleID, error.ID, GeodatabaseUtil.TranslateGeometryType(error.Shape?.GeometryType ?? GeometryType.Unknown));
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Builds a topology graph for a given extent.
		/// </summary>
		/// <param name="extent">Extent within which to build the topology graph.</param>
		/// <param name="callBack">Code to be executed once the topology graph is built.  The input parameter is the built topology graph.  
		/// The topology graph will be destroyed once the callBack funcion returns.</param>
		public void BuildGraph(ArcGIS.Core.Geometry.Geometry extent, Action<TopologyGraph> callBack)
		{
			ValidateCall();
			// The extent's geometry type is checked before the callback's null check, so a bad
			// extent is reported first.
			EnsureExtentGeometryTypeIsCorrect(extent);
			GeodatabaseUtil.ThrowIfArgumentIsNull(callBack, "callBack");

			CoreObjectsBase coreObject = null;
			
			try
			{
				coreObject = extent.ToCoreObjectsBase();
				IntPtr extentHandle = coreObject.Handle;
				// The graph is always built with global IDs not preserved.
				bool preserveGlobalIDs = false;
				// The graph is disposed as soon as the callback returns. Any reference the
				// callback keeps to it is unusable afterwards.
				using (var topologyGraph = new TopologyGraph(ArcGIS.Core.Internal.Interop.Topology.Topology_BuildGraph(Handle, extentHandle, preserveGlobalIDs), this))
				{
					callBack(topologyGraph);
				}
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
			finally
			{
				if (coreObject != null)
				{
					// The native extent is released even if building the graph or the callback
					// throws.
					coreObject.Dispose();
				}
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void EnsureExtentGeometryTypeIsCorrect(ArcGIS.Core.Geometry.Geometry extent)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(extent, "extent");
	
			// Only an Envelope or a Polygon is accepted. Any other geometry throws
			// ArgumentException before any native call.
			if ((extent.GeometryType != GeometryType.Envelope) &&
			    (extent.GeometryType != GeometryType.Polygon))
			{
				throw new ArgumentException("The input extent must be either of type Envelope or Polygon.");
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal FeatureClass GetFeatureClassInternal(int classOrLayerID)
		{
			// Each class or layer ID is opened once per topology and reused. The cached feature
			// classes are owned here and disposed with the topology.
			if (IDToFeatureClassLookupTable.ContainsKey(classOrLayerID))
			{
				return IDToFeatureClassLookupTable[classOrLayerID];
			}
			
			// The wrapper is cast with "as", so a native table that is not a feature class is
			// cached as null.
			var featureClass = GeodatabaseUtil.CreateTableWrapper(ArcGIS.Core.Internal.Interop.Topology.Topology_GetClassByID(Handle, classOrLayerID), true, Guid.Empty, false, null, null) as FeatureClass;
				
			IDToFeatureClassLookupTable.Add(classOrLayerID, featureClass);
			
			return featureClass;
		}

		/// <summary>
		/// The lookup table is created on first use, so a topology that never resolves a class
		/// allocates nothing.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IDictionary<int, FeatureClass> IDToFeatureClassLookupTable =>
			_IDToFeatureClassLookupTable ?? (_IDToFeatureClassLookupTable = new Dictionary<int, FeatureClass>());
		/// <summary>
		/// Get a feature in topology
		/// </summary>
		/// <param name="featureClassName">Input feature class name</param>
		/// <param name="objectID">Object ID</param>
		/// <returns>A feature</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Feature GetFeatureInternal(string featureClassName, long objectID)
		{
			ValidateCall();
			try
			{
				// The feature wrapper is built on the native handle with null and -1 for its
				// remaining arguments.
				return new Feature(ArcGIS.Core.Internal.Interop.Topology.Topology_GetFeature(Handle, featureClassName, objectID), null, -1, null);
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		#endregion

		#region Dispose

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void Dispose(bool disposing)
		{
			// A second Dispose returns at once, so cached classes are never disposed twice.
			if (_disposed)
				return;

			// Cached feature classes are disposed only on an explicit Dispose, not from a
			// finalizer. A table that was never created is skipped.
			if (disposing && _IDToFeatureClassLookupTable != null)
			{
				ArcGIS.Core.Internal.Interop.Dispose<FeatureClass>(_IDToFeatureClassLookupTable.Values);
			}
			
			_disposed = true;
			
			base.Dispose(disposing);
		}

		#endregion
	}
}
