/*
 * Holds the single shared network-analysis context: the active project, map, network analyst layer
 * identifiers, network connection data, network schema and one property set per solver, and keeps
 * them in step with each other. Context data is built by GetContextDataAsync or
 * GetDefaultContextDataAsync from the map's network layers. InitializeContextDataInternalAsync
 * then narrows the layers to those found in the map that share one network, commits them with
 * UpdateContextData, refreshes the solver properties and redraws directions. Readers use
 * QueryContextData, which returns a copy of the layer identifier set and returns empty values
 * while an update is running. SetSolverPropertyNotify validates an edited solver property and
 * submits it as an undoable operation on the map's operation manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Events;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Directions;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.NA;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using IInternalMap = ArcGIS.Desktop.Internal.Mapping.IInternalMap;
using IInternalMapMember = ArcGIS.Desktop.Internal.Mapping.IInternalMapMember;
using MapViewInternal = ArcGIS.Desktop.Internal.Mapping.MapViewInternal;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation
{
	/// <summary>
	/// Raises change notification through PropertyChangedBase, so each property setter that goes
	/// through SetProperty notifies bindings when its value differs. Instances come only from
	/// Current, and the private constructor throws if one has already been stored.
	/// </summary>
	internal sealed class AnalysisContext : ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase, IDisposable
	{
		/// <summary>
		/// Backing store for Current, assigned on the first read of Current after the constructor
		/// has returned.
		/// </summary>
		private static AnalysisContext _this;
		/// <summary>
		/// Stored project and map of the context, read by QueryContextData and QueryContextKey and
		/// written only by UpdateContextData.
		/// </summary>
		private Project _activeProject;
		private Map _activeMap;
		private NDXSchemaProperties _activeNDXSchemaProperties;
		/// <summary>
		/// Flags derived by UpdateContextData from every active layer identifier; see the note
		/// there about an empty set.
		/// </summary>
		private bool _usesAGOL;
		private bool _usesPortal;
		private bool _consumesCredits;

		/// <summary>
		/// Connection data passed to UpdateContextData by its caller. It can differ from the
		/// connection data shared by the layer identifiers, which only decides whether the solve
		/// type is kept.
		/// </summary>
		private NDDataSourceConnectionData _dscd;

		/// <summary>
		/// A set, so duplicate identifiers collapse. QueryContextData hands out a copied array
		/// rather than the set, so callers cannot change the stored layers.
		/// </summary>
		private readonly HashSet<NALayerIdentifier> _activeNALayerIdentifiers;

		/// <summary>
		/// Change this only through the SolveType setter, so solver property defaults and
		/// StateManager state follow the change.
		/// </summary>
		private NASolveType _solveType;

		/// <summary>
		/// Only the generic set and the set matching SolveType are fetched from the module in
		/// RefreshSolverPropsAsync; the other sets keep factory defaults.
		/// </summary>
		private NAGenericProperties _naGenericProperties;
		private NARouteProperties _naRouteProperties;
		private NAServiceAreaProperties _naServiceAreaProperties;
		private NAClosestFacilityProperties _naClosestFacilityProperties;
		private NAOriginDestinationCostMatrixProperties _naOriginDestinationCostMatrixProperties;
		private NALocationAllocationProperties _naLocationAllocationProperties;
		private NAVehicleRoutingProblemProperties _naVehicleRoutingProblemProperties;
		private NALastMileDeliveryProperties _naLastMileDeliveryProperties;
		private NAWasteCollectionProperties _naWasteCollectionProperties;

		/// <summary>
		/// Creates the instance on the first read and returns the same instance on every later
		/// read.
		/// </summary>
		internal static AnalysisContext Current => _this ?? (_this = new AnalysisContext());

		private AnalysisContext()
		{
			// This check trips only when _this has already been assigned, which Current does after
			// this constructor has returned.
			if (_this != null)
				throw new InvalidOperationException(string.Format(ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources.CommandsRes.Singleton_DuplicateInstanceErrorFormat1ArgClassName, GetType().Name));

			// Starting state is no project, map or layers, an Undefined schema and all three flags
			// false.
			this._solveType = NASolveType.None;
			this._activeProject = null;
			this._activeMap = null;
			this._activeNDXSchemaProperties = NAStructFactory.NDXSchemaPropertiesFactory(NDDataSourceType.Undefined);
			this._activeNALayerIdentifiers = new HashSet<NALayerIdentifier>();
			this.UsesAGOL = false;
			this.UsesPortal = false;
			this.ConsumesCredits = false;
			this.ActiveNDXSchemaProperties = NAStructFactory.NDXSchemaPropertiesFactory(NDDataSourceType.Undefined);
			// Resets the generic set and every solver's set to factory defaults.
			this.SetDefaultSolverProps();
			// _solveType is already None here, so the setter only resets defaults and returns
			// before StateManager is called.
			this.SolveType = NASolveType.None;
		}

		public void Dispose()
		{
			// Assigning None resets the outgoing solve type's properties to defaults and, when
			// another type was active, tells StateManager about the switch to None.
			this.SolveType = NASolveType.None;
		}

		/// <summary>
		/// True while UpdateContextData rewrites the stored context. While it is set,
		/// QueryContextData and QueryContextKey(true) return empty values, and a nested
		/// UpdateContextData call returns without doing anything.
		/// </summary>
		private bool IsUpdatingContextData { get; set; }

		/// <summary>
		/// Runs the task group's items one after another under its progressor, until the group has
		/// no more items or its run is canceled.
		/// </summary>
		internal async Task ExecuteNAGPToolAsync()
		{
			var taskGroup = NetworkAnalysisTransportationModule.NATaskGroupContext;
			taskGroup.ShowProgressor();
			try
			{
				for (var taskItem = taskGroup.Next(); taskItem != null; taskItem = taskGroup.Next())
				{
					// The token is read again for each item. When the group has no cancellation
					// source the token is null and the loop runs until Next returns null.
					var cancelToken = taskGroup.CancellationTokenSource?.Token;
					await taskItem.ExecuteAsync(taskGroup.ExecuteEventHandler, cancelToken, taskGroup.Progressor);
					// Cancellation is checked only after an item completes; stopping partway
					// through an item is up to the item, through the token it receives.
					if (cancelToken?.IsCancellationRequested == true)
						break;
				}
			}
			finally
			{
				// Runs even when an item throws, so the progressor is always reset before the
				// exception reaches the caller.
				taskGroup.ResetProgressor();
			}
		}

		/// <summary>
		/// Reads the module's context through QueryContextData, so the result is a copied array, or
		/// an empty array instead of null while an update is running.
		/// </summary>
		internal static IEnumerable<NALayerIdentifier> NALayerIdentifiers
		{
			get
			{
				Project project;
				Map map;
				IEnumerable<NALayerIdentifier> naLayerIdentifiers;
				NASolveType solveType;
				NDDataSourceConnectionData dscd;
				NetworkAnalysisTransportationModule.AnalysisContext.QueryContextData(out project, out map, out naLayerIdentifiers, out solveType, out dscd);
				return naLayerIdentifiers ?? Array.Empty<NALayerIdentifier>();
			}
		}

		/// <summary>
		/// Builds the active context from the candidate layer identifiers and commits it. The
		/// identifiers are narrowed to those found in map, and they are kept only when all of them
		/// share one defined network connection. Otherwise the context is committed with no layers
		/// and an Undefined schema. For example, two layers on the same network are both kept and
		/// take the schema of the first one, while one layer on a different network causes all of
		/// them to be dropped. The dscd argument is stored as NetworkConnectionData independently
		/// of this check.
		/// </summary>
		internal async Task InitializeContextDataInternalAsync(Project project, Map map, NDDataSourceConnectionData dscd, IEnumerable<NALayerIdentifier> naLayerIdentifiers, Progressor progressor)
		{
			NALayerIdentifier[] subsetNALayerIdentifiers;

			// A missing project, map or identifier list gives an empty subset rather than an
			// exception.
			if ((project == null) || (map == null) || (naLayerIdentifiers == null))
				subsetNALayerIdentifiers = Array.Empty<NALayerIdentifier>();
			else
				subsetNALayerIdentifiers = QuerySubsetFoundInMap(map, naLayerIdentifiers).ToArray();

			NDDataSourceConnectionData commonDSCD = NAStructFactory.NDDataSourceConnectionDataFactory();
			// The candidate network is the first layer's connection data. With no layers it falls
			// back to the factory connection data, and IsDefined then decides whether that counts.
			NDDataSourceConnectionData nalidDSCD = subsetNALayerIdentifiers.FirstOrDefault()?.NetworkConnectionData ?? commonDSCD;

			if (!NDDataSourceConnectionsManager.IsDefined(nalidDSCD))
			{
				nalidDSCD = commonDSCD;
			}
			else
			{
				foreach (var subsetNALayerIdentifier in subsetNALayerIdentifiers)
				{
					// Any layer whose connection is not equivalent to the first one resets the
					// candidate to the factory value, so mixed networks are handled the same way
					// as no network.
					if (!NDDataSourceConnectionsManager.AreEquivalent(subsetNALayerIdentifier.NetworkConnectionData, nalidDSCD))
					{
						nalidDSCD = commonDSCD;
						break;
					}
				}
			}

			NDXSchemaProperties commonNDXSchemaProperties = NAStructFactory.NDXSchemaPropertiesFactory(NDDataSourceType.Undefined);

			// When the candidate network is not defined, no layers are kept and the schema stays
			// the Undefined factory value.
			if (!NDDataSourceConnectionsManager.IsDefined(nalidDSCD))
			{
				subsetNALayerIdentifiers = Array.Empty<NALayerIdentifier>();
			}
			else
			{
				NALayerIdentifier firstSubsetNALayerIdentifier = subsetNALayerIdentifiers.FirstOrDefault();

				if (firstSubsetNALayerIdentifier != null)
				{
					// The schema is taken from the first layer only, since the check above
					// required every kept layer to share its network. Progressor.None is used
					// here, so this lookup reports no progress even when a progressor was passed
					// in.
					commonNDXSchemaProperties = await NetworkAnalysisTransportationModule.GetNDXSchemaPropertiesAsync(firstSubsetNALayerIdentifier, Progressor.None);
				}
			}

			// The commit must come before the solver refresh, because the property getters read
			// the context back through the module's context.
			UpdateContextData(project, map, commonNDXSchemaProperties, dscd, subsetNALayerIdentifiers);

			await RefreshSolverPropsAsync(NAPropertyType.None, progressor);

			// RefreshDirectionsAsync is async void and is not awaited, so this method can complete
			// before the directions pane has been updated. Errors raised inside the pane update
			// are traced there rather than thrown here.
			RefreshDirectionsAsync();
		}

		/// <summary>
		/// True while RefreshSolverPropsAsync runs; its finally block clears it even when the
		/// refresh fails.
		/// </summary>
		internal bool RefreshingSolverProps { get; private set; }

		/// <summary>
		/// Fetches the generic solver properties from the module first and then the set for the
		/// current SolveType. The order matters: each specific getter sends the module context's
		/// NAGenericProperties with its request, so the generic set must already be refreshed. A
		/// NAPropertyType other than None is announced through NAPropertyTypeEditedEvent
		/// afterwards, whether or not the refresh succeeded.
		/// </summary>
		internal async Task RefreshSolverPropsAsync(NAPropertyType naPropertyType, Progressor progressor)
		{
			try
			{
				this.RefreshingSolverProps = true;
				// Writing the field skips both PropertyChanged and StateManager, so this reset to
				// defaults stays silent until the fetched value is assigned through the setter.
				_naGenericProperties = NAStructFactory.NAGenericPropertiesFactory();

				this.NAGenericProperties = await GetNAGenericPropertiesAsync(progressor);

				// With SolveType None no case matches, so only the generic set is refreshed.
				switch (this.SolveType)
				{
					case NASolveType.Route:
						this.NARouteProperties = await GetNARoutePropertiesAsync(progressor);
						break;

					case NASolveType.ServiceArea:
						this.NAServiceAreaProperties = await GetNAServiceAreaPropertiesAsync(progressor);
						break;

					case NASolveType.ClosestFacility:
						this.NAClosestFacilityProperties = await GetNAClosestFacilityPropertiesAsync(progressor);
						break;

					case NASolveType.LocationAllocation:
						this.NALocationAllocationProperties = await GetNALocationAllocationPropertiesAsync(progressor);
						break;

					case NASolveType.OriginDestinationCostMatrix:
						this.NAOriginDestinationCostMatrixProperties = await GetNAOriginDestinationCostMatrixPropertiesAsync(progressor);
						break;

					case NASolveType.VehicleRoutingProblem:
						this.NAVehicleRoutingProblemProperties = await GetNAVehicleRoutingProblemPropertiesAsync(progressor);
						break;

					case NASolveType.LastMileDelivery:
						this.NALastMileDeliveryProperties = await GetNALastMileDeliveryPropertiesAsync(progressor);
						break;

					case NASolveType.WasteCollection:
						this.NAWasteCollectionProperties = await GetNAWasteCollectionPropertiesAsync(progressor);
						break;
				}
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.Message);
				// A failure is traced and the generic set goes back to defaults through the
				// setter, so StateManager and bindings see the reset. The specific set keeps
				// whatever value it held.
				this.NAGenericProperties = NAStructFactory.NAGenericPropertiesFactory();
			}
			finally
			{
				this.RefreshingSolverProps = false;

				if (naPropertyType != NAPropertyType.None)
				{
					NAPropertyTypeEditedEvent.Publish(new NAPropertyTypeEditedEventArgs(naPropertyType));
				}
			}
		}

		internal NDDataSourceConnectionData NetworkConnectionData
		{
			get => _dscd;
			private set => _dscd = value;
		}

		/// <summary>
		/// Casts the raw data source type of the stored connection data, read directly from _dscd.
		/// </summary>
		internal NDDataSourceType DataSourceType => (NDDataSourceType)_dscd.DataSourceType;

		internal NASolveType SolveType
		{
			get => this._solveType;
			private set
			{
				// Runs on every assignment, even when the value is unchanged: the outgoing type's
				// property set and the generic set are put back to defaults before the equality
				// test.
				SetDefaultSolverProps(this._solveType);

				if (this._solveType == value)
					return;

				// StateManager receives the old and new types before the field changes, so it can
				// move UI state from one type to the other.
				StateManager.SetSolveTypeState(this._solveType, value);
				this._solveType = value;
			}
		}

		/// <summary>
		/// Redraws the directions pane for the first active layer. Off the UI thread it re-enters
		/// itself through Dispatcher.Invoke. Because the method is async void, that Invoke waits
		/// only until the first await, not for the whole update. Nothing happens in test mode, when
		/// the pane is not found or is not an NADirectionsViewModel, or when its UpdateDirections
		/// is off.
		/// </summary>
		internal static async void RefreshDirectionsAsync()
		{
			if (FrameworkApplication.TestMode)
				return;

			if (!System.Windows.Application.Current.Dispatcher.CheckAccess())
			{
				System.Windows.Application.Current.Dispatcher.Invoke(new Action(RefreshDirectionsAsync), System.Windows.Threading.DispatcherPriority.Normal);

				return;
			}

			try
			{
				const string resDirectionsDockPane = "esri_networkanalysis_transportation_Directions_DockPane";
				DockPane dp = FrameworkApplication.DockPaneManager.Find(resDirectionsDockPane);
				NADirectionsViewModel directionsVM = dp as NADirectionsViewModel;
				if (directionsVM?.UpdateDirections == true)
				{
					Project project;
					Map map;
					IEnumerable<NALayerIdentifier> naLayerIdentifiers;
					NASolveType solveType;
					NDDataSourceConnectionData dscd;
					NetworkAnalysisTransportationModule.AnalysisContext.QueryContextData(out project, out map, out naLayerIdentifiers, out solveType, out dscd);

					NALayerIdentifier naLayer = naLayerIdentifiers?.FirstOrDefault();

					// Fallback data for a context with no layers, so the view is still updated,
					// with a null layer and empty directions data.
					NADirectionsData data = NAStructFactory.NADirectionsDataFactory(
						default(NADirectionsDataContext),
						false, false,
						null,
						null,
						null,
						default(NADirectionsStopsFeatureClasses));

					if (naLayer != null)
					{
						// The feature class is looked up for the context's first layer ID, which
						// is the same layer passed to the view.
						data = await GetDirectionsFeatureClassAsync(Progressor.None);
					}

					await directionsVM.UpdateViewAsync(naLayer, data);
				}
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e.Message);
			}
		}

		private void SetDefaultSolverProps()
		{
			this.NAGenericProperties = NAStructFactory.NAGenericPropertiesFactory();

			// Goes through every NASolveType value. None and any value without a case fall through
			// the switch, so each solver set is reset exactly once.
			foreach (var solveType in Enum.GetValues<NASolveType>())
			{
				SetDefaultSolverPropsImpl(solveType);
			}

		}

		/// <summary>
		/// Resets the generic set and one solver's set; the SolveType setter uses it for the
		/// outgoing type.
		/// </summary>
		private void SetDefaultSolverProps(NASolveType solveType)
		{
			this.NAGenericProperties = NAStructFactory.NAGenericPropertiesFactory();
			SetDefaultSolverPropsImpl(solveType);
		}

		private void SetDefaultSolverPropsImpl(NASolveType solveType)
		{
			switch (solveType)
			{
				case NASolveType.Route:
					this.NARouteProperties = NAStructFactory.NARoutePropertiesFactory();
					break;

				case NASolveType.ServiceArea:
					this.NAServiceAreaProperties = NAStructFactory.NAServiceAreaPropertiesFactory();
					break;

				case NASolveType.ClosestFacility:
					this.NAClosestFacilityProperties = NAStructFactory.NAClosestFacilityPropertiesFactory();
					break;

				case NASolveType.LocationAllocation:
					this.NALocationAllocationProperties = NAStructFactory.NALocationAllocationPropertiesFactory();
					break;

				case NASolveType.OriginDestinationCostMatrix:
					this.NAOriginDestinationCostMatrixProperties = NAStructFactory.NAOriginDestinationCostMatrixPropertiesFactory();
					break;

				case NASolveType.VehicleRoutingProblem:
					this.NAVehicleRoutingProblemProperties = NAStructFactory.NAVehicleRoutingProblemPropertiesFactory();
					break;

				case NASolveType.LastMileDelivery:
					this.NALastMileDeliveryProperties = NAStructFactory.NALastMileDeliveryPropertiesFactory();
					break;

				case NASolveType.WasteCollection:
					this.NAWasteCollectionProperties = NAStructFactory.NAWasteCollectionPropertiesFactory();
					break;
			}
		}

		/// <summary>
		/// These three flags raise PropertyChanged only when their value changes, and only
		/// UpdateContextData writes them.
		/// </summary>
		internal bool UsesAGOL
		{
			get => _usesAGOL;
			private set => SetProperty(ref _usesAGOL, value);
		}

		internal bool UsesPortal
		{
			get => _usesPortal;
			private set => SetProperty(ref _usesPortal, value);
		}

		internal bool ConsumesCredits
		{
			get => _consumesCredits;
			private set => SetProperty(ref _consumesCredits, value);
		}

		/// <summary>
		/// Schema of the active network. GetSources, GetAttributes and the helpers built on them
		/// filter from it.
		/// </summary>
		internal NDXSchemaProperties ActiveNDXSchemaProperties
		{
			get => _activeNDXSchemaProperties;
			private set => SetProperty(ref _activeNDXSchemaProperties, value);
		}
		internal NAGenericProperties NAGenericProperties
		{
			get => _naGenericProperties;
			private set
			{
				// StateManager is updated before the value is stored and on every assignment,
				// including an unchanged value, while PropertyChanged is raised only when the
				// value differs.
				StateManager.UpdateTimeUsageTypeStates(value);
				SetProperty(ref _naGenericProperties, value);
			}
		}
		internal NARouteProperties NARouteProperties
		{
			get => _naRouteProperties;
			private set => SetProperty(ref _naRouteProperties, value);
		}
		internal NAServiceAreaProperties NAServiceAreaProperties
		{
			get => _naServiceAreaProperties;
			private set => SetProperty(ref _naServiceAreaProperties, value);
		}
		internal NAClosestFacilityProperties NAClosestFacilityProperties
		{
			get => _naClosestFacilityProperties;
			private set => SetProperty(ref _naClosestFacilityProperties, value);
		}
		internal NALocationAllocationProperties NALocationAllocationProperties
		{
			get => _naLocationAllocationProperties;
			private set => SetProperty(ref _naLocationAllocationProperties, value);
		}
		internal NAOriginDestinationCostMatrixProperties NAOriginDestinationCostMatrixProperties
		{
			get => _naOriginDestinationCostMatrixProperties;
			private set => SetProperty(ref _naOriginDestinationCostMatrixProperties, value);
		}

		/// <summary>
		/// Reads one fleet-routing property from the set that matches the module context's
		/// SolveType. A solve type that is not a fleet-routing type throws
		/// InvalidOperationException, and so does a fleet-routing type that has no case here.
		/// Property types that the chosen set does not support throw from the overloads below.
		/// </summary>
		internal object QueryFleetRoutingProperty(NAPropertyType naPropertyType)
		{
			NASolveType solveType = NetworkAnalysisTransportationModule.AnalysisContext.SolveType;

			if (solveType.IsAnyFleetRoutingAnalysisType())
			{
				switch (solveType)
				{
					case NASolveType.VehicleRoutingProblem:
						return QueryFleetRoutingProperty(this.NAVehicleRoutingProblemProperties, naPropertyType);

					case NASolveType.LastMileDelivery:
						return QueryFleetRoutingProperty(this.NALastMileDeliveryProperties, naPropertyType);

					case NASolveType.WasteCollection:
						return QueryFleetRoutingProperty(this.NAWasteCollectionProperties, naPropertyType);
				}
			}

			throw new InvalidOperationException(nameof(SolveType));
		}

		/// <summary>
		/// Vehicle routing supports only the time and distance unit properties, and returns the
		/// unit enum boxed as an object.
		/// </summary>
		internal static object QueryFleetRoutingProperty(NAVehicleRoutingProblemProperties vrpSolverSettings, NAPropertyType naPropertyType)
		{
			esriNetworkAttributeUnits quantity;

			switch (naPropertyType)
			{
				case NAPropertyType.FleetRouting_TimeUnits:
					quantity = vrpSolverSettings.TimeFieldUnits;
					break;

				case NAPropertyType.FleetRouting_DistanceUnits:
					quantity = vrpSolverSettings.DistanceFieldUnits;
					break;

				default:
					throw new InvalidOperationException(nameof(naPropertyType));
			}

			return quantity;
		}

		/// <summary>
		/// Last mile delivery supports the maximum route total time and the sequence gap in
		/// addition to the two unit properties.
		/// </summary>
		internal static object QueryFleetRoutingProperty(NALastMileDeliveryProperties lmdSolverProperties, NAPropertyType naPropertyType)
		{
			object quantity;

			switch (naPropertyType)
			{
				case NAPropertyType.FleetRouting_TimeUnits:
					quantity = lmdSolverProperties.TimeUnits;
					break;

				case NAPropertyType.FleetRouting_DistanceUnits:
					quantity = lmdSolverProperties.DistanceUnits;
					break;

				case NAPropertyType.FleetRouting_MaxRouteTotalTime:
					quantity = lmdSolverProperties.MaxRouteTotalTime;
					break;

				case NAPropertyType.LastMileDelivery_SequenceGap:
					quantity = lmdSolverProperties.SequenceGap;
					break;

				default:
					throw new InvalidOperationException(nameof(naPropertyType));
			}

			return quantity;
		}

		/// <summary>
		/// Waste collection supports the maximum route total time and the collection mode in
		/// addition to the two unit properties.
		/// </summary>
		internal static object QueryFleetRoutingProperty(NAWasteCollectionProperties wcSolverProperties, NAPropertyType naPropertyType)
		{
			object quantity;

			switch (naPropertyType)
			{
				case NAPropertyType.FleetRouting_TimeUnits:
					quantity = wcSolverProperties.TimeUnits;
					break;

				case NAPropertyType.FleetRouting_DistanceUnits:
					quantity = wcSolverProperties.DistanceUnits;
					break;

				case NAPropertyType.FleetRouting_MaxRouteTotalTime:
					quantity = wcSolverProperties.MaxRouteTotalTime;
					break;

				case NAPropertyType.WasteCollection_CollectionMode:
					quantity = wcSolverProperties.CollectionMode;
					break;

				default:
					throw new InvalidOperationException(nameof(naPropertyType));
			}

			return quantity;
		}

		/// <summary>
		/// Returns the candidate distance units of the active fleet-routing solver, cast from their
		/// stored ints to enum values. For a solve type that is not fleet routing, the empty
		/// starting array passes through and the result is empty. A null candidate array also gives
		/// an empty result, and a fleet-routing type without a case here throws.
		/// </summary>
		internal esriNetworkAttributeUnits[] QueryFleetRoutingCandidateDistanceUnits()
		{
			var candidateDistanceUnits = Array.Empty<int>();
			NASolveType solveType = NetworkAnalysisTransportationModule.AnalysisContext.SolveType;

			if (solveType.IsAnyFleetRoutingAnalysisType())
			{
				switch (solveType)
				{
					case NASolveType.VehicleRoutingProblem:
						candidateDistanceUnits = this.NAVehicleRoutingProblemProperties.CandidateDistanceFieldUnits;
						break;

					case NASolveType.LastMileDelivery:
						candidateDistanceUnits = this.NALastMileDeliveryProperties.CandidateDistanceUnits;
						break;

					case NASolveType.WasteCollection:
						candidateDistanceUnits = this.NAWasteCollectionProperties.CandidateDistanceUnits;
						break;

					default:
						throw new InvalidOperationException(nameof(SolveType));
				}
			}

			return candidateDistanceUnits?.Select(i => (esriNetworkAttributeUnits)i).ToArray() ?? Array.Empty<esriNetworkAttributeUnits>();
		}

		internal NAVehicleRoutingProblemProperties NAVehicleRoutingProblemProperties
		{
			get => _naVehicleRoutingProblemProperties;
			private set => SetProperty(ref _naVehicleRoutingProblemProperties, value);
		}
		internal NALastMileDeliveryProperties NALastMileDeliveryProperties
		{
			get => _naLastMileDeliveryProperties;
			private set => SetProperty(ref _naLastMileDeliveryProperties, value);
		}
		internal NAWasteCollectionProperties NAWasteCollectionProperties
		{
			get => _naWasteCollectionProperties;
			private set => SetProperty(ref _naWasteCollectionProperties, value);
		}

		internal static async Task<bool> GetSupportsAutoGenerateAnyLabelClassesAsync(NASolveType solveType, Progressor progressor)
		{
			// None returns false at once, without calling the module.
			if (solveType == NASolveType.None)
				return false;

			return await NetworkAnalysisTransportationModule.GetSupportsAutoGenerateAnyLabelClassesAsync(solveType, progressor);
		}

		internal static async Task<NASharedRendererProperties> GetNASharedRendererCapabilitiesAsync(NASolveType solveType, Progressor progressor)
		{
			// None returns the factory renderer properties without calling the module.
			if (solveType == NASolveType.None)
				return NAStructFactory.NASharedRendererPropertiesFactory();

			return await NetworkAnalysisTransportationModule.GetNASharedRendererCapabilitiesAsync(solveType, progressor);
		}

		/// <summary>
		/// A null layer, or one with no solve type, gets the factory properties. Otherwise the
		/// project, map and layer are passed as IDs, and each ID is -1 when it cannot be obtained.
		/// </summary>
		internal static async Task<NASharedRendererProperties> GetNASharedRendererConfigurationAsync(NetworkAnalystLayer naLayer, Progressor progressor)
		{
			if ((naLayer == null) || (naLayer.SolveType == NASolveType.None))
				return NAStructFactory.NASharedRendererPropertiesFactory();

			var project = Project.Current?.GetID() ?? -1;
			var map = (naLayer.Map as IInternalMap)?.ID ?? -1;
			var naLayerID = (naLayer as IInternalMapMember)?.ID ?? -1;

			return await NetworkAnalysisTransportationModule.GetNASharedRendererConfigurationAsync(project, map, naLayerID, progressor);
		}

		/// <summary>
		/// The property getters below share one pattern. Each reads the stored context and returns
		/// factory defaults when there is no usable solve type or the connection data is not
		/// defined. Otherwise it passes the project, map and layer IDs to the module, with -1 for a
		/// missing project or map.
		/// </summary>
		internal static async Task<NAGenericProperties> GetNAGenericPropertiesAsync(Progressor progressor)
		{
			Project project;
			Map map;
			IEnumerable<NALayerIdentifier> naLayerIdentifiers;
			NASolveType solveType;
			NDDataSourceConnectionData dscd;
			NetworkAnalysisTransportationModule.AnalysisContext.QueryContextData(out project, out map, out naLayerIdentifiers, out solveType, out dscd);

			// Unlike the solver-specific getters, this one accepts any solve type other than None.
			if ((solveType == NASolveType.None) || (!NDDataSourceConnectionsManager.IsDefined(dscd)))
				return NAStructFactory.NAGenericPropertiesFactory();

			var project1 = project?.GetID() ?? -1;
			var map1 = (map as IInternalMap)?.ID ?? -1;
			var naLayerIDs = TransformToLayerIDs(naLayerIdentifiers);

			return await NetworkAnalysisTransportationModule.GetNAGenericPropertiesAsync(project1, map1, naLayerIDs, solveType, progressor);
		}

		/// <summary>
		/// Returns defaults unless the context's solve type is Route. The current generic
		/// properties are sent with the request, so the generic set must be refreshed first.
		/// </summary>
		internal static async Task<NARouteProperties> GetNARoutePropertiesAsync(Progressor progressor)
		{
			Project project;
			Map map;
			IEnumerable<NALayerIdentifier> naLayerIdentifiers;
			NASolveType solveType;
			NDDataSourceConnectionData dscd;
			NetworkAnalysisTransportationModule.AnalysisContext.QueryContextData(out project, out map, out naLayerIdentifiers, out solveType, out dscd);

			if ((solveType != NASolveType.Route) || (!NDDataSourceConnectionsManager.IsDefined(dscd)))
				return NAStructFactory.NARoutePropertiesFactory();

			var project1 = project?.GetID() ?? -1;
			var map1 = (map as IInternalMap)?.ID ?? -1;
			var naLayerIDs = TransformToLayerIDs(naLayerIdentifiers);
			// Read from the module's context rather than passed in, so the value in effect at call
			// time is sent; RefreshSolverPropsAsync assigns it just before this getter runs.
			NAGenericProperties naGenericProperties = NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties;

			return await NetworkAnalysisTransportationModule.GetNARoutePropertiesAsync(project1, map1, naLayerIDs, naGenericProperties, progressor);
		}

		internal static async Task<NAServiceAreaProperties> GetNAServiceAreaPropertiesAsync(Progressor progressor)
		{
			Project project;
			Map map;
			IEnumerable<NALayerIdentifier> naLayerIdentifiers;
			NASolveType solveType;
			NDDataSourceConnectionData dscd;
			NetworkAnalysisTransportationModule.AnalysisContext.QueryContextData(out project, out map, out naLayerIdentifiers, out solveType, out dscd);

			if ((solveType != NASolveType.ServiceArea) || (!NDDataSourceConnectionsManager.IsDefined(dscd)))
				return NAStructFactory.NAServiceAreaPropertiesFactory();

			var project1 = project?.GetID() ?? -1;
			var map1 = (map as IInternalMap)?.ID ?? -1;
			var naLayerIDs = TransformToLayerIDs(naLayerIdentifiers);
			NAGenericProperties naGenericProperties = NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties;

			return await NetworkAnalysisTransportationModule.GetNAServiceAreaPropertiesAsync(project1, map1, naLayerIDs, naGenericProperties, progressor);
		}

		internal static async Task<NAClosestFacilityProperties> GetNAClosestFacilityPropertiesAsync(Progressor progressor)
		{
			Project project;
			Map map;
			IEnumerable<NALayerIdentifier> naLayerIdentifiers;
			NASolveType solveType;
			NDDataSourceConnectionData dscd;
			NetworkAnalysisTransportationModule.AnalysisContext.QueryContextData(out project, out map, out naLayerIdentifiers, out solveType, out dscd);

			if ((solveType != NASolveType.ClosestFacility) || (!NDDataSourceConnectionsManager.IsDefined(dscd)))
				return NAStructFactory.NAClosestFacilityPropertiesFactory();

			var project1 = project?.GetID() ?? -1;
			var map1 = (map as IInternalMap)?.ID ?? -1;
			var naLayerIDs = TransformToLayerIDs(naLayerIdentifiers);
			NAGenericProperties naGenericProperties = NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties;

			return await NetworkAnalysisTransportationModule.GetNAClosestFacilityPropertiesAsync(project1, map1, naLayerIDs, naGenericProperties, progressor);
		}

		internal static async Task<NALocationAllocationProperties> GetNALocationAllocationPropertiesAsync(Progressor progressor)
		{
			Project project;
			Map map;
			IEnumerable<NALayerIdentifier> naLayerIdentifiers;
			NASolveType solveType;
			NDDataSourceConnectionData dscd;
			NetworkAnalysisTransportationModule.AnalysisContext.QueryContextData(out project, out map, out naLayerIdentifiers, out solveType, out dscd);

			if ((solveType != NASolveType.LocationAllocation) || (!NDDataSourceConnectionsManager.IsDefined(dscd)))
				return NAStructFactory.NALocationAllocationPropertiesFactory();

			var project1 = project?.GetID() ?? -1;
			var map1 = (map as IInternalMap)?.ID ?? -1;
			var naLayerIDs = TransformToLayerIDs(naLayerIdentifiers);
			NAGenericProperties naGenericProperties = NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties;

			return await NetworkAnalysisTransportationModule.GetNALocationAllocationPropertiesAsync(project1, map1, naLayerIDs, naGenericProperties, progressor);
		}

		internal static async Task<NAOriginDestinationCostMatrixProperties> GetNAOriginDestinationCostMatrixPropertiesAsync(Progressor progressor)
		{
			Project project;
			Map map;
			IEnumerable<NALayerIdentifier> naLayerIdentifiers;
			NASolveType solveType;
			NDDataSourceConnectionData dscd;
			NetworkAnalysisTransportationModule.AnalysisContext.QueryContextData(out project, out map, out naLayerIdentifiers, out solveType, out dscd);

			if ((solveType != NASolveType.OriginDestinationCostMatrix) || (!NDDataSourceConnectionsManager.IsDefined(dscd)))
				return NAStructFactory.NAOriginDestinationCostMatrixPropertiesFactory();

			var project1 = project?.GetID() ?? -1;
			var map1 = (map as IInternalMap)?.ID ?? -1;
			var naLayerIDs = TransformToLayerIDs(naLayerIdentifiers);
			NAGenericProperties naGenericProperties = NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties;

			return await NetworkAnalysisTransportationModule.GetNAOriginDestinationCostMatrixPropertiesAsync(project1, map1, naLayerIDs, naGenericProperties, progressor);
		}

		internal static async Task<NAVehicleRoutingProblemProperties> GetNAVehicleRoutingProblemPropertiesAsync(Progressor progressor)
		{
			Project project;
			Map map;
			IEnumerable<NALayerIdentifier> naLayerIdentifiers;
			NASolveType solveType;
			NDDataSourceConnectionData dscd;
			NetworkAnalysisTransportationModule.AnalysisContext.QueryContextData(out project, out map, out naLayerIdentifiers, out solveType, out dscd);

			if ((solveType != NASolveType.VehicleRoutingProblem) || (!NDDataSourceConnectionsManager.IsDefined(dscd)))
				return NAStructFactory.NAVehicleRoutingProblemPropertiesFactory();

			var project1 = project?.GetID() ?? -1;
			var map1 = (map as IInternalMap)?.ID ?? -1;
			var naLayerIDs = TransformToLayerIDs(naLayerIdentifiers);
			NAGenericProperties naGenericProperties = NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties;

			return await NetworkAnalysisTransportationModule.GetNAVehicleRoutingProblemPropertiesAsync(project1, map1, naLayerIDs, naGenericProperties, progressor);
		}

		internal static async Task<NALastMileDeliveryProperties> GetNALastMileDeliveryPropertiesAsync(Progressor progressor)
		{
			Project project;
			Map map;
			IEnumerable<NALayerIdentifier> naLayerIdentifiers;
			NASolveType solveType;
			NDDataSourceConnectionData dscd;
			NetworkAnalysisTransportationModule.AnalysisContext.QueryContextData(out project, out map, out naLayerIdentifiers, out solveType, out dscd);

			if ((solveType != NASolveType.LastMileDelivery) || (!NDDataSourceConnectionsManager.IsDefined(dscd)))
				return NAStructFactory.NALastMileDeliveryPropertiesFactory();

			var project1 = project?.GetID() ?? -1;
			var map1 = (map as IInternalMap)?.ID ?? -1;
			var naLayerIDs = TransformToLayerIDs(naLayerIdentifiers);
			NAGenericProperties naGenericProperties = NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties;

			return await NetworkAnalysisTransportationModule.GetNALastMileDeliveryPropertiesAsync(project1, map1, naLayerIDs, naGenericProperties, progressor);
		}

		internal static async Task<NAWasteCollectionProperties> GetNAWasteCollectionPropertiesAsync(Progressor progressor)
		{
			Project project;
			Map map;
			IEnumerable<NALayerIdentifier> naLayerIdentifiers;
			NASolveType solveType;
			NDDataSourceConnectionData dscd;
			NetworkAnalysisTransportationModule.AnalysisContext.QueryContextData(out project, out map, out naLayerIdentifiers, out solveType, out dscd);

			if ((solveType != NASolveType.WasteCollection) || (!NDDataSourceConnectionsManager.IsDefined(dscd)))
				return NAStructFactory.NAWasteCollectionPropertiesFactory();

			var project1 = project?.GetID() ?? -1;
			var map1 = (map as IInternalMap)?.ID ?? -1;
			var naLayerIDs = TransformToLayerIDs(naLayerIdentifiers);
			NAGenericProperties naGenericProperties = NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties;

			return await NetworkAnalysisTransportationModule.GetNAWasteCollectionPropertiesAsync(project1, map1, naLayerIDs, naGenericProperties, progressor);
		}

		/// <summary>
		/// Returns null rather than an empty array in three cases: the context is not waste
		/// collection, its connection data is not defined, or it does not hold exactly one layer.
		/// Otherwise the lookup is made for that single layer.
		/// </summary>
		internal static async Task<int[]> GetComplementaryCollectionStopsAsync(Progressor progressor)
		{
			Project project;
			Map map;
			IEnumerable<NALayerIdentifier> naLayerIdentifiers;
			NASolveType solveType;
			NDDataSourceConnectionData dscd;
			NetworkAnalysisTransportationModule.AnalysisContext.QueryContextData(out project, out map, out naLayerIdentifiers, out solveType, out dscd);

			if ((solveType != NASolveType.WasteCollection) || (!NDDataSourceConnectionsManager.IsDefined(dscd)))
				return null;

			var project1 = project?.GetID() ?? -1;
			var map1 = (map as IInternalMap)?.ID ?? -1;
			var naLayerIDs = TransformToLayerIDs(naLayerIdentifiers);

			if (naLayerIDs?.Length != 1)
				return null;

			return await NetworkAnalysisTransportationModule.GetComplementaryCollectionStopsAsync(project1, map1, naLayerIDs.First(), progressor);
		}

		/// <summary>
		/// This getter does not check the solve type or the connection data. It sends the first
		/// layer ID, or -1 when the context has no layers.
		/// </summary>
		internal static async Task<NADirectionsData> GetDirectionsFeatureClassAsync(Progressor progressor)
		{
			Project project;
			Map map;
			IEnumerable<NALayerIdentifier> naLayerIdentifiers;
			NASolveType solveType;
			NDDataSourceConnectionData dscd;
			NetworkAnalysisTransportationModule.AnalysisContext.QueryContextData(out project, out map, out naLayerIdentifiers, out solveType, out dscd);

			var project1 = project?.GetID() ?? -1;
			var map1 = (map as IInternalMap)?.ID ?? -1;
			var naLayerIDs = naLayerIdentifiers?.Select(nalid => nalid.LayerID).ToArray() ?? Array.Empty<int>();
			var firstNALayerID = naLayerIDs.Length > 0 ? naLayerIDs.First() : -1;

			return await NetworkAnalysisTransportationModule.GetDirectionsFeatureClassAsync(project1, map1, firstNALayerID, progressor);
		}

		/// <summary>
		/// Builds a random file name in the temp folder, optionally with an extension. The
		/// extension is trimmed and given a leading dot, so " txt " and ".txt" both give a name
		/// ending in .txt, while a blank extension adds nothing. Without overwrite, names are drawn
		/// again until one does not exist; with overwrite, the first random name is returned
		/// without checking. No file is created.
		/// </summary>
		internal static string GetTempFilePath(bool overwrite = false, string ext = "")
		{
			string p = System.IO.Path.GetTempPath();

			bool hasExt = !string.IsNullOrWhiteSpace(ext);

			if (hasExt)
			{
				ext = ext.Trim();
				if (ext[0] != '.')
					ext = "." + ext;
			}

			string f;

			do
			{
				f = System.IO.Path.GetRandomFileName();

				if (hasExt)
					f += ext;

				f = System.IO.Path.Combine(p, f);
			}
			while (!overwrite && System.IO.File.Exists(f));

			return f;
		}

		/// <summary>
		/// The sources are read from the schema when the method is called, while the Where filter
		/// runs only when the result is enumerated.
		/// </summary>
		internal IEnumerable<NDXBasicSource> GetSources(NDElementType elementType) => ActiveNDXSchemaProperties.Sources.Where(s => s.ElementType == elementType);
		internal IEnumerable<NDXBasicSource> GetJunctionSources() => this.GetSources(NDElementType.Junction);
		internal IEnumerable<NDXBasicSource> GetEdgeSources() => this.GetSources(NDElementType.Edge);
		internal IEnumerable<NDXBasicSource> GetTurnSources() => this.GetSources(NDElementType.Turn);

		internal IEnumerable<NDXAttribute> GetCostAttributes() => this.GetAttributes(NDAttributeItemType.Cost);

		private IEnumerable<NDXAttribute> GetAttributes(NDAttributeItemType itemType)
			=> ActiveNDXSchemaProperties.Attributes.Where(a => a.ItemType == itemType);

		/// <summary>
		/// Built again from the current generic properties on every read.
		/// </summary>
		internal NDXAttribute ActiveCost => NAStructFactory.NDXAttributeFactory(this.NAGenericProperties);

		/// <summary>
		/// With useContextData, the stored project and map are returned, or nulls while an update
		/// is running. Otherwise the live current project is returned with the active map view's
		/// map, which is null when there is no active view.
		/// </summary>
		internal void QueryContextKey(bool useContextData, out Project project, out Map map)
		{
			project = null;
			map = null;

			if (useContextData)
			{
				if (!IsUpdatingContextData)
				{
					project = _activeProject;
					map = _activeMap;
				}
			}
			else
			{
				project = Project.Current;
				map = (NetworkAnalysisTransportationModule.MappingInternal?.ActiveMapView?.Map);
			}
		}

		/// <summary>
		/// Gives a consistent snapshot of the stored context. Every output starts empty and stays
		/// empty while IsUpdatingContextData is set, so readers never see a half-written context.
		/// Otherwise the identifier set is copied into a new array. The solve type is derived only
		/// when both project and map are set.
		/// </summary>
		internal void QueryContextData(out Project project, out Map map, out IEnumerable<NALayerIdentifier> naLayerIdentifiers, out NASolveType solveType, out NDDataSourceConnectionData dscd)
		{
			project = null;
			map = null;
			naLayerIdentifiers = null;
			solveType = NASolveType.None;
			dscd = NAStructFactory.NDDataSourceConnectionDataFactory();

			if (!IsUpdatingContextData)
			{
				project = _activeProject;
				map = _activeMap;
				dscd = _dscd;

				var naLayerIdentifiersArr = new NALayerIdentifier[_activeNALayerIdentifiers.Count];
				_activeNALayerIdentifiers.CopyTo(naLayerIdentifiersArr);
				naLayerIdentifiers = naLayerIdentifiersArr;
			}

			if ((project != null) && (map != null))
			{
				// The distinct category types of the identifiers go to FirstIfHasExactlyOneValue,
				// with NASolveType.None and the enum default as its other arguments, to pick the
				// context's solve type.
				NASolveType[] asArray = naLayerIdentifiers.Select(nalid => nalid.CategoryType).Distinct().ToArray();

				solveType = asArray.FirstIfHasExactlyOneValue(NASolveType.None, default(NASolveType));
			}
		}

		/// <summary>
		/// Looks up one identifier's layer. The result is null when the layer is not in the map or
		/// is not a NetworkAnalystLayer.
		/// </summary>
		internal static NetworkAnalystLayer TransformToLayer(Map map, NALayerIdentifier naLayerIdentifier)
		{
			return TransformToLayers(map, new[] { naLayerIdentifier }).FirstOrDefault() as NetworkAnalystLayer;
		}

		/// <summary>
		/// The map lookups are deferred until the result is enumerated. A null identifier is looked
		/// up as ID -1, and layers that are not found are dropped, so the result can be shorter
		/// than the input.
		/// </summary>
		internal static IEnumerable<Layer> TransformToLayers(Map map, IEnumerable<NALayerIdentifier> naLayerIdentifiers)
		{
			return naLayerIdentifiers?.Select((NALayerIdentifier nalid) => map.FindLayerByID(nalid?.LayerID ?? -1))
				.Where(lyr => lyr != null) ?? Array.Empty<Layer>();
		}

		internal static int[] TransformToLayerIDs(IEnumerable<NALayerIdentifier> naLayerIdentifiers)
		{
			// Keeps the input's length and order. A null entry becomes -1, and a null sequence
			// gives an empty array.
			return naLayerIdentifiers?.Select((NALayerIdentifier nalid) => nalid?.LayerID ?? -1).ToArray() ?? Array.Empty<int>();
		}

		/// <summary>
		/// Overwrites the stored context under the IsUpdatingContextData flag. While the flag is
		/// set, readers get empty values and a nested call returns without effect. Any exception
		/// inside is swallowed, and the flag is cleared afterwards in either case.
		/// </summary>
		private void UpdateContextData(Project project, Map map, NDXSchemaProperties commonNDXSchemaProperties, NDDataSourceConnectionData dscd, IEnumerable<NALayerIdentifier> naLayerIdentifiers)
		{
			if (IsUpdatingContextData)
				return;

			IsUpdatingContextData = true;

			// The previous connection data is kept so that StateManager can be told both the old
			// and the new data source types.
			var prevDSCD = NetworkConnectionData;

			try
			{
				_activeProject = project;
				_activeMap = map;
				_activeNALayerIdentifiers.Clear();

				if (naLayerIdentifiers != null)
				{
					_activeNALayerIdentifiers.UnionWith(naLayerIdentifiers);
				}

				var naLayerIdentifiersArray = _activeNALayerIdentifiers.ToArray();
				// All returns true on an empty set, so with no active layers UsesAGOL, UsesPortal
				// and ConsumesCredits all become true.
				this.UsesAGOL = _activeNALayerIdentifiers.All(nalid => nalid.DataSourceUsesAGOL);
				this.UsesPortal = _activeNALayerIdentifiers.All(nalid => nalid.DataSourceUsesPortal);
				this.ConsumesCredits = _activeNALayerIdentifiers.All(nalid => nalid.ConsumesCredits);
				NASolveType solveType = naLayerIdentifiersArray.Select(nalid => nalid.CategoryType).Distinct().ToArray().FirstIfHasExactlyOneValue(NASolveType.None, default(NASolveType));
				// The identifiers' common connection data only decides whether the solve type is
				// kept; the stored NetworkConnectionData comes from the dscd argument.
				NDDataSourceConnectionData nalidDSCD = NALayerIdentifier.QueryCommonNetworkConnectionData(naLayerIdentifiersArray);

				this.ActiveNDXSchemaProperties = commonNDXSchemaProperties;

				// A solve type without a defined common network is replaced by the enum default.
				if ((solveType != NASolveType.None) && (!NDDataSourceConnectionsManager.IsDefined(nalidDSCD)))
				{
					solveType = default(NASolveType);
				}

				this.NetworkConnectionData = dscd;
				// The setter resets solver properties to defaults; RefreshSolverPropsAsync later
				// replaces them with fetched values.
				this.SolveType = solveType;

				StateManager.SetNDDataSourceTypeState((NDDataSourceType)prevDSCD.DataSourceType, (NDDataSourceType)dscd.DataSourceType);

				// The event is published through ThreadHelper.DoCallback, keyed on the project ID
				// or -1 without a project. The lambda captures the method's arguments, not the
				// stored fields.
				ThreadHelper.DoCallback(project?.GetID() ?? -1,
					() => { NetworkConnectionDataChangedEvent.Publish(new NetworkConnectionDataChangedEventArgs(project, map, dscd)); },
					false, false);
			}
			catch
			{
			}

			IsUpdatingContextData = false;
		}

		/// <summary>
		/// Compares a project ID, a map ID and a layer ID list with the stored context. Layer IDs
		/// are compared as sets of equal length, so order does not matter: {3, 5} matches a context
		/// holding {5, 3}. Duplicates are not counted, so {3, 5} also matches a context whose
		/// identifiers carry layer IDs {3, 3}. A null compare list never matches, because the
		/// context's list is at least an empty array.
		/// </summary>
		internal static bool IsEqualToCurrentContext(int compareProjectID, int compareMapID, int[] compareLayerIDs)
		{
			Project project;
			Map map;
			IEnumerable<NALayerIdentifier> naLayerIdentifiers;
			NASolveType solveType;
			NDDataSourceConnectionData dscd;
			NetworkAnalysisTransportationModule.AnalysisContext.QueryContextData(out project, out map, out naLayerIdentifiers, out solveType, out dscd);

			var project1 = project?.GetID() ?? -1;
			var map1 = (map as IInternalMap)?.ID ?? -1;
			var layerIDs = naLayerIdentifiers?.Select(naLayerID => naLayerID.LayerID).ToArray() ?? Array.Empty<int>();

			if (compareProjectID != project1)
				return false;

			if (compareMapID != map1)
				return false;

			if ((compareLayerIDs == null) || (layerIDs == null))
				return (compareLayerIDs == layerIDs);

			if (compareLayerIDs.Length != layerIDs.Length)
				return false;

			var hashSet = new HashSet<int>(compareLayerIDs);

			return (layerIDs.All(hashSet.Contains));
		}

		/// <summary>
		/// Keeps the identifiers whose layer is present in searchMap as a valid
		/// NetworkAnalystLayer. The candidate IDs come only from identifiers whose MapID equals the
		/// map's ID, but the final filter tests only LayerID. Input order and any duplicates are
		/// kept. A null map or empty input gives an empty result, and the result is evaluated
		/// lazily over the input array.
		/// </summary>
		internal static IEnumerable<NALayerIdentifier> QuerySubsetFoundInMap(Map searchMap, IEnumerable<NALayerIdentifier> searchNALayerIdentifiers)
		{
			IEnumerable<NALayerIdentifier> subsetNALayerIdentifiers = null;
			var asArray = searchNALayerIdentifiers as NALayerIdentifier[] ?? searchNALayerIdentifiers.ToArray();

			if ((searchMap != null) && (asArray.Length > 0))
			{
				var subsetSearchLayerIDs = new HashSet<int>(asArray
					.Where(nalid => nalid.MapID == ((IInternalMap)searchMap).ID)
					.Select(nalid => nalid.LayerID));

				var subsetFoundLayerIDs = new HashSet<int>(
					searchMap.GetLayersAsFlattenedList().Where(
						lyr => (lyr is NetworkAnalystLayer) && (subsetSearchLayerIDs.Contains(((IInternalMapMember)lyr).ID)) && lyr.IsLayerValid()).Select(lyr => ((IInternalMapMember)lyr).ID));

				subsetNALayerIdentifiers = asArray.Where(nalid => subsetFoundLayerIDs.Contains(nalid.LayerID));
			}

			return subsetNALayerIdentifiers ?? Array.Empty<NALayerIdentifier>();
		}

		internal static async Task InitializeAsync(NAContextData naContextData)
		{
			// Uses Current directly, with no progress reporting, to commit the supplied context
			// data.
			await Current.InitializeContextDataInternalAsync(naContextData.Project, naContextData.Map, naContextData.NetworkConnectionData, naContextData.NALayerIdentifiers, Progressor.None);
		}

		/// <summary>
		/// Counts calls to InitializeDefaultContextDataAsync that arrive while one is already
		/// running; the lock guards only this counter.
		/// </summary>
		private static readonly object _lockReEntrantInitDefaultContextDataCount = new object();
		private static int _reEntrantInitDefaultContextDataCount = 0;

		/// <summary>
		/// Builds and commits the default context for a map view, merging overlapping calls. The
		/// first call raises the counter from 0 to 1 and does the work, and any call arriving
		/// meanwhile raises it further and returns at once. When the work ends, a counter still
		/// above zero is set back to 1 and the work runs once more. The next decrement reaches 0
		/// and the loop ends. Any number of overlapping calls therefore causes one extra pass,
		/// which uses the first call's arguments.
		/// </summary>
		internal static async Task InitializeDefaultContextDataAsync(MapViewInternal mapView, bool forceRefreshConnectionDatas, bool notifyIfNotSupported)
		{
			// In test mode nothing is built; notifyIfNotSupported decides whether to throw or to
			// return quietly.
			if (ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
			{
				if (notifyIfNotSupported)
					throw new NotSupportedInTestModeException(string.Empty, null, nameof(InitializeDefaultContextDataAsync));
				else
					return;
			}

			lock (_lockReEntrantInitDefaultContextDataCount)
			{
				if (_reEntrantInitDefaultContextDataCount++ > 0)
					return;
			}

			for (; ; )
			{
				try
				{
					await InitializeAsync(await GetDefaultContextDataAsync(mapView, forceRefreshConnectionDatas));
				}
				catch (Exception e)
				{
					// Failures are traced rather than thrown, so the counter below is still
					// decremented and later calls are not turned away for good.
					System.Diagnostics.Trace.WriteLine(e.Message);
				}

				lock (_lockReEntrantInitDefaultContextDataCount)
				{
					if (--_reEntrantInitDefaultContextDataCount > 0)
					{
						_reEntrantInitDefaultContextDataCount = 1;
						continue;
					}

					_reEntrantInitDefaultContextDataCount = 0;
				}

				break;
			}
		}

		/// <summary>
		/// Builds context data for a map view from its network layers. activeNetworkLayerIDs is
		/// used only when it is non-empty, has no duplicates and every ID is a network layer;
		/// otherwise no identifiers are produced. Connection data is reloaded when forced or when
		/// none is cached for the project and map. The result's connection data is set only when
		/// all chosen layers map to the same found data source. Any exception gives context data
		/// with a null project and map.
		/// </summary>
		internal static async Task<NAContextData> GetContextDataAsync(MapViewInternal mapView, bool forceRefreshConnectionDatas, int[] activeNetworkLayerIDs)
		{
			Project project = Project.Current;
			Map map = mapView?.Map;
			NAContextData result = NAStructFactory.NAContextDataFactory(project, map);

			if ((project != null) && (map != null))
			{
				try
				{
					int projID = project.GetID();
					int mapID = (map as IInternalMap)?.ID ?? -1;
					NDDataSourceConnectionData[] dscds = NDDataSourceConnectionsManager.Current.FindDSCDs(project, map);
					bool refreshDSCDs = forceRefreshConnectionDatas || (dscds == null);
					var allNetworkLayerIDs = (from lyr in map.GetNetworkLayers(true) select ((IInternalMapMember)lyr).ID).ToArray();
					var searchNetworkLayerHS = new HashSet<int>(activeNetworkLayerIDs ?? Array.Empty<int>());

					List<Layer> activeNetworkLayers = new List<Layer>();
					// The count comparison rejects duplicate IDs: {4, 4} gives a set of one
					// against an array of two.
					bool hasActiveNetworkLayerIDs = ((searchNetworkLayerHS.Count != 0) && (searchNetworkLayerHS.Count == activeNetworkLayerIDs.Length));

					if (hasActiveNetworkLayerIDs)
					{
						foreach (var layerId in activeNetworkLayerIDs)
						{
							var layer = map.FindLayerByID(layerId);

							if (layer.IsNetworkLayer())
								activeNetworkLayers.Add(layer);
							else
							{
								hasActiveNetworkLayerIDs = false;
								break;
							}
						}

						// A single ID that is not a network layer discards every layer collected
						// so far.
						if (!hasActiveNetworkLayerIDs)
							activeNetworkLayers.Clear();
					}

					if (refreshDSCDs)
					{
						NDDataSourceMatchType ndDataSetMatchType = NDDataSourceMatchType.None;
						NDDataSourceConnectionData preferredNDDSCD = NAStructFactory.NDDataSourceConnectionDataFactory();

						// The request covers every network layer in the map, not only the active
						// ones, and the result is cached in the container for later calls.
						var pair = await NetworkAnalysisTransportationModule.GetNDDataSourceConnectionDatasAsync(
							projID, mapID, -1, allNetworkLayerIDs, true, ndDataSetMatchType, preferredNDDSCD, Progressor.None);

						dscds = pair.NDSCDs;

						NetworkAnalysisTransportationModule.NetworkConnectionDataContainer.SetNetworkConnectionDataArray(project, map, dscds);
					}

					NALayerIdentifier[] naLayerIdentifiers = null;
					var dscdIndices = new HashSet<int>();

					if (hasActiveNetworkLayerIDs)
					{
						var lclNALayerIdentifiers = new List<NALayerIdentifier>();

						foreach (var lyr in activeNetworkLayers)
						{
							// An index of -1 means no data source is associated with the layer,
							// and such a layer gets the factory connection data.
							var j = NDDataSourceConnectionsManager.FindDataSourceHavingAssociatedLayerID(((IInternalMapMember)lyr).ID, dscds);
							var nalidDSCD = j >= 0 ? dscds[j] : NAStructFactory.NDDataSourceConnectionDataFactory();

							// Indices are recorded for every active network layer, including those
							// that are not a NetworkAnalystLayer and so get no identifier.
							dscdIndices.Add(j);

							if (lyr is NetworkAnalystLayer naLayer)
							{
								var naLayerIdentifier = new NALayerIdentifier(project, map, naLayer, nalidDSCD);
								lclNALayerIdentifiers.Add(naLayerIdentifier);
							}
						}

						naLayerIdentifiers = lclNALayerIdentifiers.ToArray();
					}

					NDDataSourceConnectionData selectedLayerDSCD = NAStructFactory.NDDataSourceConnectionDataFactory();

					// Two layers on data source 2 give {2} and select dscds[2]. Layers on sources
					// 1 and 2, or any layer without a source, leave the factory value.
					if ((dscdIndices.Count == 1) && (!dscdIndices.Contains(-1)))
						selectedLayerDSCD = dscds[dscdIndices.First()];

					result.NetworkConnectionData = selectedLayerDSCD;
					result.NALayerIdentifiers = naLayerIdentifiers ?? Array.Empty<NALayerIdentifier>();
				}
				catch (Exception)
				{
					result = NAStructFactory.NAContextDataFactory(null, null);
				}
			}

			return result;
		}

		private static async Task<NAContextData> GetDefaultContextDataAsync(MapViewInternal mapView, bool forceRefreshConnectionDatas)
		{
			// Takes the network layers associated with the map's selection as the active ones.
			int[] activeNetworkLayerIDs = (mapView?.Map).GetNetworkLayersAssociatedWithSelection(true)
				.ToList()
				.Select(lyr => ((IInternalMapMember)lyr).ID)
				.ToArray();

			return await GetContextDataAsync(mapView, forceRefreshConnectionDatas, activeNetworkLayerIDs);
		}

		/// <summary>
		/// Calls take effect only in builds that define DEBUG, and then only when a debugger is
		/// attached.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		internal static void AddInternalNotification(Exception ex = null, string additionalMessage = "", MessageType messageType = MessageType.Error)
		{
			if (!System.Diagnostics.Debugger.IsAttached)
				return;

			string statusType;

			switch (messageType)
			{
				case MessageType.Error: statusType = "Error"; break;
				case MessageType.Warning: statusType = "Warning"; break;
				case MessageType.Information: statusType = "Information"; break;
				default: statusType = string.Empty; break;
			}

			string iconKey = string.Empty;

			// For example, Warning gives the resource key GenericWarning32, while an unknown
			// message type gives no icon.
			if (!string.IsNullOrWhiteSpace(statusType))
				iconKey = $"Generic{statusType}{32}";

			string m = ex?.TargetSite?.Name ?? string.Empty;

			string title = (ex != null) ? CommandsRes.Exception_Caption_General : "Network Analysis Transportation Status";

			// The name of the method that threw is appended in brackets when it is available.
			title = !string.IsNullOrWhiteSpace(m) ? title + " [" + m + "]" : title;

			string errorMsg = (ex != null) ? ("Exception: " + ex.Message) : string.Empty;

			// Without an exception message, the additional message becomes the main text and is
			// cleared, so it is not shown twice.
			if (string.IsNullOrWhiteSpace(errorMsg))
			{
				errorMsg = additionalMessage;
				additionalMessage = string.Empty;
			}

			string message = string.Empty;

			if (!string.IsNullOrWhiteSpace(errorMsg))
			{
				message = !string.IsNullOrWhiteSpace(additionalMessage) ? (errorMsg + Environment.NewLine + additionalMessage) : errorMsg;
			}

			var notification = new Notification();

			notification.Title = title;
			notification.Message = message;
			notification.ImageSource = !string.IsNullOrWhiteSpace(iconKey) ? System.Windows.Application.Current.Resources[iconKey] as System.Windows.Media.ImageSource : null;

			FrameworkApplication.AddNotification(notification);
		}

		internal static NACategory<NASolveType> GetNACategory(NASolveType solveType)
		{
			// Returns null for None, and also when no project or map is stored; the stored context
			// is used, so that includes the time while an update is running.
			if (solveType == NASolveType.None)
				return null;

			NetworkAnalysisTransportationModule.AnalysisContext.QueryContextKey(true, out var project, out var map);

			if ((project == null) || (map == null))
				return null;

			return new NACategory<NASolveType>(project.GetID(), (map as IInternalMap).ID, solveType, NASolveType.None);
		}

		/// <summary>
		/// None and undefined enum values are skipped. The result is evaluated lazily, using the
		/// project and map captured here. A null input or missing context gives null, not an empty
		/// sequence.
		/// </summary>
		internal static IEnumerable<NACategory<NASolveType>> GetNACategories(IEnumerable<NASolveType> solveTypes)
		{
			if (solveTypes == null)
				return null;

			NetworkAnalysisTransportationModule.AnalysisContext.QueryContextKey(true, out var project, out var map);

			if ((project == null) || (map == null))
				return null;

			return solveTypes
			  .Where(solveType => (solveType != NASolveType.None) && Enum.IsDefined(typeof(NASolveType), solveType))
			  .Select(solveType => new NALayerIdentifier(project.GetID(), (map as IInternalMap).ID, solveType));
		}

		internal static NALayerIdentifier GetGeneratorNALayerIdentifier(NASolveType solveType)
		{
			// Null comes back from GetNACategory for None or a missing context and is passed on.
			NACategory<NASolveType> nacat = GetNACategory(solveType);

			if (nacat != null)
				return new NALayerIdentifier(nacat);

			return null;
		}

		internal static IEnumerable<NALayerIdentifier> GetGeneratorNALayerIdentifiers(IEnumerable<NASolveType> solveTypes)
		{
			var nacategories = GetNACategories(solveTypes);

			if (nacategories == null)
				return null;

			return nacategories.Select(nacat => new NALayerIdentifier(nacat));
		}

		/// <summary>
		/// Validates and normalizes an edited solver property, then applies it as an undoable map
		/// operation. Each case sets cvalue, the value sent to the operation, and svalue, its
		/// display text, and decides done. An invalid value or any exception ends the call silently
		/// with nothing applied. The method is async void, so callers cannot await it or see
		/// whether the edit was applied.
		/// </summary>
		internal static async void SetSolverPropertyNotify(NAPropertyType naPropertyType, object value, object flag = null)
		{
			object cvalue = value;
			bool isnull = (value == null);
			string svalue = isnull ? string.Empty : value.ToString();
			// done starts true, so each case that can reject input sets it explicitly; the default
			// case rejects unknown property types.
			bool done = true;

			try
			{
				switch (naPropertyType)
				{
					case NAPropertyType.TravelMode:

						try
						{
							// Only an NDXNativeBasedTravelMode is accepted. Its native JSON is
							// sent and its name is shown.
							done = (value is ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.NDXNativeBasedTravelMode);

							if (done)
							{
								var ndxNativeBasedTravelModeFacade = (NDXNativeBasedTravelMode)value;
								cvalue = ndxNativeBasedTravelModeFacade.NativeTravelModeJSON;
								svalue = ndxNativeBasedTravelModeFacade.Name;
							}
						}
						catch (Exception)
						{
							done = false;
						}
						break;
					case NAPropertyType.Impedance:

						// Impedance is sent as its string form, and a null or empty value is
						// rejected.
						if (string.IsNullOrEmpty(svalue))
						{
							done = false;
							break;
						}

						cvalue = svalue;
						break;

					case NAPropertyType.OutputLinearShapeType:

						// The enum cases follow one pattern: ConvertToEnum normalizes the input,
						// the None member (Undefined for the synchronize types) rejects it, and a
						// converter supplies the display text.
						NALinearShapeType linearShapeTypeQF = NAEnumConverter.ConvertToEnum<NALinearShapeType>(value);
						done = (linearShapeTypeQF != NALinearShapeType.None);
						cvalue = linearShapeTypeQF;
						svalue = NAEnumConverter.LinearShapeTypeToString(linearShapeTypeQF);
						break;

					case NAPropertyType.TravelDirectionType:

						NATravelDirectionType travelDirectionTypeQF = NAEnumConverter.ConvertToEnum<NATravelDirectionType>(value);
						done = (travelDirectionTypeQF != NATravelDirectionType.None);
						cvalue = travelDirectionTypeQF;
						svalue = NAEnumConverter.TravelDirectionTypeToString(travelDirectionTypeQF);
						break;

					case NAPropertyType.OutputDirectionsToggleItemStateFlag:

						NAToggleItemStateFlag outputDirectionsToggleItemStateFlagQF = NAEnumConverter.ConvertToEnum<NAToggleItemStateFlag>(value);
						// Toggle flags accept only Off and On; any other state is rejected.
						done = ((outputDirectionsToggleItemStateFlagQF == NAToggleItemStateFlag.Off) || (outputDirectionsToggleItemStateFlagQF == NAToggleItemStateFlag.On));
						cvalue = outputDirectionsToggleItemStateFlagQF;
						svalue = NAEnumConverter.OutputToggleItemStateFlagToString(outputDirectionsToggleItemStateFlagQF, naPropertyType);
						break;

					case NAPropertyType.AccumulateCostAttributeEncodedNames:

						done = true;

						// A value that is not a sequence, or an empty sequence, is accepted as the
						// empty set, so this case never rejects.
						var encodedNameArr = (cvalue as IEnumerable<string>)?.ToArray();

						if ((encodedNameArr != null) && (encodedNameArr.Length != 0))
						{
							cvalue = encodedNameArr;
							svalue = DelimitedComparableValuesConverter<string>.Describe(encodedNameArr.Select(encodedName => NAStringExtensions.ToggleItemStateFlagUtility.Describe(encodedName, true)).ToArray(), false);
						}
						else
						{
							cvalue = Array.Empty<string>();
							svalue = CommandsRes.DelimitedComparableValuesDescription_EmptySet;
						}
						break;

					case NAPropertyType.TimeReferenceUsageFlag:

						NATimeReferenceUsageFlag timeReferenceUsageFlagQF = NAEnumConverter.ConvertToEnum<NATimeReferenceUsageFlag>(value);
						done = (timeReferenceUsageFlagQF != NATimeReferenceUsageFlag.None);
						cvalue = timeReferenceUsageFlagQF;
						svalue = NATimeReferenceEnumsConverter.TimeReferenceUsageFlagEnumValueToString(timeReferenceUsageFlagQF, false);
						// The enum value must also have non-blank display text to be accepted.
						if (done)
							done = !string.IsNullOrWhiteSpace(svalue);
						break;

					case NAPropertyType.TimeUsageType:

						NATimeUsageType timeUsageTypeQF = NAEnumConverter.ConvertToEnum<NATimeUsageType>(value);
						done = (timeUsageTypeQF != NATimeUsageType.None);
						cvalue = timeUsageTypeQF;
						svalue = NAEnumConverter.TimeUsageTypeToString(timeUsageTypeQF);
						break;

					case NAPropertyType.TimeSynchronizeUsageType:
					case NAPropertyType.DaySynchronizeUsageType:

						NASynchronizeUsageType syncUsageType = NAEnumConverter.ConvertToEnum<NASynchronizeUsageType>(value);
						done = (syncUsageType != NASynchronizeUsageType.Undefined);
						// One converter serves both the time and the day property, and the flag
						// picks the wording.
						bool isTimeProperty = (naPropertyType == NAPropertyType.TimeSynchronizeUsageType);
						cvalue = syncUsageType;
						svalue = NAEnumConverter.SynchronizeUsageTypeToString(syncUsageType, isTimeProperty);
						break;

					case NAPropertyType.CalendarDate:

						// A null value clears the date and is accepted. A value that is not a
						// double throws on the cast and is rejected by the catch. A negative
						// number leaves done false.
						done = false;
						try
						{
							if (isnull)
							{
								cvalue = null;
								svalue = CommandsRes.StartIsNullDate;
								done = true;
								break;
							}

							double ovalue = (double)value;

							if (ovalue >= 0)
							{
								// The number is an OLE Automation date; a value of 0 or more is
								// converted to a DateTime and shown as a short date.
								var dateTime = DateTime.FromOADate(ovalue);
								cvalue = dateTime;
								svalue = dateTime.ToShortDateString();
								done = (ovalue >= 0);
							}
						}
						catch (Exception)
						{
							done = false;
						}

						break;

					case NAPropertyType.FloatingDayType:

						NAFloatingDayType floatingDayTypeQF = NAEnumConverter.ConvertToEnum<NAFloatingDayType>(value);

						// Today is not stored as a floating day. The call reissues itself as a
						// synchronize usage of Today and then returns. It targets the time
						// property when flag is true, missing or not a bool, and the day property
						// when flag is false.
						if (floatingDayTypeQF == NAFloatingDayType.Today)
						{
							bool flagset = true;

							if (flag != null)
							{
								try
								{
									flagset = (bool)flag;
								}
								catch { flagset = true; }
							}

							SetSolverPropertyNotify(flagset ? NAPropertyType.TimeSynchronizeUsageType : NAPropertyType.DaySynchronizeUsageType, NASynchronizeUsageType.Today);
							return;
						}

						done = (floatingDayTypeQF != NAFloatingDayType.None);
						cvalue = floatingDayTypeQF;
						svalue = NAEnumConverter.FloatingDayTypeToString(floatingDayTypeQF);
						break;

					case NAPropertyType.TimeOfDay:

						done = false;
						try
						{
							if (isnull)
							{
								cvalue = null;
								svalue = CommandsRes.StartIsNullTimeOfDay;
								done = true;
								break;
							}

							double ovalue = (double)value;

							if (ovalue >= 0)
							{
								if (ovalue >= 1)
								{
									// Whole days are stripped so that only the time fraction
									// remains: 1.25 becomes 0.25, which shows as 6:00 AM in the
									// local short time format.
									ovalue -= System.Math.Floor(ovalue);

								}

								var dateTime = DateTime.FromOADate(ovalue);
								cvalue = dateTime;
								svalue = dateTime.ToShortTimeString();
								done = true;
							}
						}
						catch (Exception)
						{
							done = false;
						}

						break;

					case NAPropertyType.Route_StopReorderType:

						NARouteStopReorderType stopReorderType = NAEnumConverter.ConvertToEnum<NARouteStopReorderType>(value);
						done = (stopReorderType != NARouteStopReorderType.None);
						cvalue = stopReorderType;
						svalue = NAEnumConverter.RouteStopReorderTypeToString(stopReorderType);
						break;

					case NAPropertyType.ServiceArea_CostCutoffValues:

						done = false;

						// Cutoffs must be a non-empty sequence of doubles; any other input leaves
						// done false.
						var costCutoffValuesArr = (cvalue as IEnumerable<double>)?.ToArray();

						if ((costCutoffValuesArr != null) && (costCutoffValuesArr.Length != 0))
						{
							done = true;
							cvalue = costCutoffValuesArr;
							svalue = DelimitedComparableValuesConverter<double>.Describe(costCutoffValuesArr, false);
						}
						break;

					case NAPropertyType.ServiceArea_GeometryType:

						NAServiceAreaGeometryType serviceAreaGeometryTypeQF = NAEnumConverter.ConvertToEnum<NAServiceAreaGeometryType>(value);
						done = (serviceAreaGeometryTypeQF != NAServiceAreaGeometryType.None);
						cvalue = serviceAreaGeometryTypeQF;
						svalue = NAEnumConverter.ServiceAreaGeometryTypeToString(serviceAreaGeometryTypeQF);
						break;

					case NAPropertyType.ServiceArea_QualityType:

						NAServiceAreaQualityType serviceAreaQualityTypeQF = NAEnumConverter.ConvertToEnum<NAServiceAreaQualityType>(value);
						done = (serviceAreaQualityTypeQF != NAServiceAreaQualityType.None);
						cvalue = serviceAreaQualityTypeQF;
						svalue = NAEnumConverter.QualityTypeToString(serviceAreaQualityTypeQF);
						break;

					case NAPropertyType.ServiceArea_BoundaryType:

						NAServiceAreaBoundaryType serviceAreaBoundaryTypeQF = NAEnumConverter.ConvertToEnum<NAServiceAreaBoundaryType>(value);
						done = (serviceAreaBoundaryTypeQF != NAServiceAreaBoundaryType.None);
						cvalue = serviceAreaBoundaryTypeQF;
						svalue = NAEnumConverter.BoundaryTypeToString(serviceAreaBoundaryTypeQF);
						break;

					case NAPropertyType.ServiceArea_TopologyType:

						NAServiceAreaTopologyType serviceAreaTopologyTypeQF = NAEnumConverter.ConvertToEnum<NAServiceAreaTopologyType>(value);
						done = (serviceAreaTopologyTypeQF != NAServiceAreaTopologyType.None);
						cvalue = serviceAreaTopologyTypeQF;
						svalue = NAEnumConverter.TopologyTypeToString(serviceAreaTopologyTypeQF);
						break;

					case NAPropertyType.ServiceArea_PolygonExcludeEdgeSourcesEncodedNames:

						done = true;

						var edgeSourceEncodedNameArr = (cvalue as IEnumerable<string>)?.ToArray();

						if (edgeSourceEncodedNameArr?.Length > 0)
						{
							cvalue = edgeSourceEncodedNameArr;
							svalue = DelimitedComparableValuesConverter<string>.Describe(edgeSourceEncodedNameArr.Select(encodedName => NAStringExtensions.ToggleItemStateFlagUtility.Describe(encodedName, true)).ToArray(), false);
						}
						else
						{
							cvalue = Array.Empty<string>();
							svalue = CommandsRes.DelimitedComparableValuesDescription_EmptySet;
						}
						break;

					case NAPropertyType.ServiceArea_PolygonTrimDistanceEncodedValues:

						string encodedDistanceValue = cvalue as string;
						// The encoded distance must decode to a positive quantity with a defined
						// unit, and the encoded string itself is what is sent.
						done = NAStringExtensions.DistanceValuesUtility.Decode(encodedDistanceValue, out double? quantity, out esriUnits unit);
						done &= (quantity.HasValue && (quantity.Value > 0) && Enum.IsDefined(typeof(esriUnits), unit));

						if (done)
						{
							cvalue = encodedDistanceValue;
							svalue = NAStringExtensions.DistanceValuesUtility.Describe(quantity.Value, unit);
						}
						break;

					case NAPropertyType.ClosestFacility_CostCutoff:
					case NAPropertyType.LocationAllocation_CostCutoff:
					case NAPropertyType.LocationAllocation_Capacity:
					case NAPropertyType.OriginDestinationCostMatrix_CostCutoff:
					case NAPropertyType.FleetRouting_MaxRouteTotalTime:

						// Only a boxed double survives this as-cast. Null and any other type
						// become null, which is accepted and shown as the null text, while a
						// negative double is rejected.
						double? doubleValue = cvalue as double?;
						cvalue = doubleValue;
						done = ((doubleValue.HasValue && (doubleValue.Value >= 0)) || !doubleValue.HasValue);
						svalue = doubleValue?.ToString() ?? CommandsRes.NullValue;
						break;

					case NAPropertyType.ClosestFacility_Facility_CountCutoff:
					case NAPropertyType.LocationAllocation_Facility_CountCutoff:
					case NAPropertyType.OriginDestinationCostMatrix_Destination_CountCutoff:
					case NAPropertyType.LastMileDelivery_SequenceGap:

						done = false;
						int intEncodedValue = 0;
						// Null is accepted only for the cost matrix destination count cutoff; the
						// other count properties reject it.
						bool cvalueWasNull = (naPropertyType == NAPropertyType.OriginDestinationCostMatrix_Destination_CountCutoff);
						bool isnullEncodedValue = (cvalue == null);

						if (isnullEncodedValue)
						{
							done = cvalueWasNull;
						}
						else
						{
							try
							{
								if (cvalue is double)
								{
									double doubleEncodedValue = (double)cvalue;
									// Convert.ToInt32 rounds to the nearest integer with ties to
									// even, so 2.6 gives 3 and 2.5 gives 2. A value outside int
									// range throws and is rejected.
									intEncodedValue = Convert.ToInt32(doubleEncodedValue);
								}
								else if (cvalue is int)
								{
									int iValue = (int)cvalue;
									intEncodedValue = iValue;
								}

								// Counts must be positive. Any type other than double or int keeps
								// 0 and is rejected.
								done = (intEncodedValue > 0);
							}
							catch
							{
								done = false;
							}

							cvalue = intEncodedValue;
						}

						// An accepted count is sent as an int, and a null cutoff is sent as null.
						svalue = !isnullEncodedValue ? cvalue.ToString() : CommandsRes.NullValue;
						break;

					case NAPropertyType.LocationAllocation_ProblemType:

						NALocationAllocationProblemType locationAllocationProblemTypeQF = NAEnumConverter.ConvertToEnum<NALocationAllocationProblemType>(value);
						done = (locationAllocationProblemTypeQF != NALocationAllocationProblemType.None);
						cvalue = locationAllocationProblemTypeQF;
						svalue = NAEnumConverter.LocationAllocationProblemTypeToString(locationAllocationProblemTypeQF);
						break;

					case NAPropertyType.LocationAllocation_CostTransformationFunction_Type:

						NACompositeFunctionType compositeFunctionTypeQF = NAEnumConverter.ConvertToEnum<NACompositeFunctionType>(value);
						done = (compositeFunctionTypeQF != NACompositeFunctionType.None);
						cvalue = compositeFunctionTypeQF;
						svalue = NAEnumConverter.CompositeFunctionTypeToString(compositeFunctionTypeQF);
						break;

					case NAPropertyType.LocationAllocation_CostTransformationFunction_TransformationFactor:

						// Any double is accepted as the transformation factor, including negative
						// values.
						done = (cvalue is double);
						svalue = cvalue?.ToString() ?? string.Empty;
						break;

					case NAPropertyType.LocationAllocation_TargetMarketSharePercentage:
						done = false;

						if (cvalue is double)
						{
							double marketSharePercentage = (double)cvalue;

							// The range is inclusive: 0 and 100 are accepted, but 100.5 is not.
							if ((marketSharePercentage >= 0) && (marketSharePercentage <= 100))
							{
								done = true;
							}

							svalue = cvalue.ToString();
						}

						break;

					case NAPropertyType.WasteCollection_CollectionMode:

						NAWasteCollectionModeType collectionModeType = NAEnumConverter.ConvertToEnum<NAWasteCollectionModeType>(value);
						done = (collectionModeType != NAWasteCollectionModeType.None);
						cvalue = collectionModeType;
						svalue = NAEnumConverter.WasteCollectionModeTypeToString(collectionModeType);
						break;

					case NAPropertyType.FleetRouting_TimeUnits:

						done = false;

						// Unit descriptors must belong to the time domain here and to the distance
						// domain in the next case. The enum value is sent and the localized name
						// is shown.
						NetworkAttributeUnitsDescriptor descr = cvalue as NetworkAttributeUnitsDescriptor;

						if (descr != null)
						{
							if (descr.DomainEnumValue == UnitsDomain.Time)
								done = true;

							cvalue = descr.EnumValue;
							svalue = descr.LocalizedName;
						}

						break;

					case NAPropertyType.FleetRouting_DistanceUnits:

						done = false;

						NetworkAttributeUnitsDescriptor descr1 = cvalue as NetworkAttributeUnitsDescriptor;

						if (descr1 != null)
						{
							if (descr1.DomainEnumValue == UnitsDomain.Distance)
								done = true;

							cvalue = descr1.EnumValue;
							svalue = descr1.LocalizedName;
						}

						break;

					case NAPropertyType.VehicleRoutingProblem_PenaltyFactor_TimeWindowViolation:
					case NAPropertyType.VehicleRoutingProblem_PenaltyFactor_ExcessTransitTime:

						done = false;

						if (cvalue is double)
						{
							// The penalty factor is sent as the double itself, and it is accepted
							// only when it converts to a known PenaltyFactorType.
							double pfvalue = (double)cvalue;

							PenaltyFactorType pfType = PenaltyFactorTypeHelper.ConvertPenaltyFactorValueToType(pfvalue);
							done = (pfType != PenaltyFactorType.Undefined);

							svalue = PenaltyFactorTypeHelper.ConvertPenaltyFactorTypeToLocalizedName(pfType);
						}

						break;

					case NAPropertyType.VehicleRoutingProblem_SpatiallyClusterOrdersToggleItemStateFlag:

						NAToggleItemStateFlag spatialClusterType = NAEnumConverter.ConvertToEnum<NAToggleItemStateFlag>(value);
						done = ((spatialClusterType == NAToggleItemStateFlag.Off) || (spatialClusterType == NAToggleItemStateFlag.On));
						cvalue = spatialClusterType;
						svalue = NAEnumConverter.OutputToggleItemStateFlagToString(spatialClusterType, naPropertyType);
						break;

					default:
						done = false;
						break;
				}
			}
			catch (Exception)
			{
				done = false;
			}

			if (!done)
				return;

			NAOperationUpdateSolverProperty op = null;
			OperationManager opManager = null;

			try
			{
				// The operation's own Map decides where the undo entry goes. Nothing is applied
				// when that map or its operation manager is missing, or when constructing the
				// operation throws.
				op = new NAOperationUpdateSolverProperty(naPropertyType, cvalue, svalue);
				opManager = op?.Map?.OperationManager;
			}
			catch { op = null; opManager = null; }

			if (opManager != null)
			{
				try
				{
					await opManager.DoAsync(op);

				}
				catch (Exception)
				{
					// If DoAsync throws, the operation is taken off the undo stack, so no undo
					// entry remains for an edit that failed.
					opManager.RemoveUndoOperation(op);
				}
			}
		}
	}
}
