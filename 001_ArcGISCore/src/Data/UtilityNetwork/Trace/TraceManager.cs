/*
 * Runs utility-network traces through a native tracer handle and turns the raw native output into
 * managed Result objects. A trace call first loads the TraceArgument into the native tracer in a
 * fixed order: locations and barriers, then the configuration, then the result types. It then runs
 * the native trace or export and groups the returned parallel arrays into helper lists keyed by
 * network source id. From those lists it builds only the results the caller asked for. The
 * argument stays in _traceArgument for the whole call so the result builders can read it, and the
 * native tracer is reset in a finally block after both Trace and Export. The class also lists
 * named trace configurations and creates Tracer instances by reflection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.UtilityNetwork.Telecom;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using UtilityNetwork = ArcGIS.Core.Data.UtilityNetwork.UtilityNetwork;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
  /// <summary>
  /// Handle, Attach and ValidateCall come from CoreObjectsBase. Every public and internal entry
  /// point here calls ValidateCall before it touches the native handle or builds a tracer.
  /// </summary>
  public sealed class TraceManager : CoreObjectsBase
  {
    #region Fields

    /// <summary>
    /// Lets Activator.CreateInstance in GetTracerPrivate reach non-public instance constructors, so
    /// tracer types can keep their constructors internal or private and still be created here.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private const BindingFlags BINDING_FLAGS =
      BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>
    /// Integer codes passed to the native SetResultTypes call. SetTraceResultTypes and
    /// SetExportResultTypes map ResultType values onto these constants, and SetResultTypes checks
    /// for the feature, path and circuit codes to decide what extra data to request.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private const int NATIVE_FEATURE_RESULT_TYPE = 1;

    /// <summary>
    /// Only SetExportResultTypes emits this code and the containment code, so an ordinary trace
    /// never asks the native side for them.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private const int NATIVE_CONNECTIVITY_RESULT_TYPE = 6;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private const int NATIVE_CONTAINMENT_RESULT_TYPE = 7;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private const int NATIVE_ELEMENT_RESULT_TYPE = 8;

    /// <summary>
    /// Only SetTraceResultTypes emits this code, so an export drops an AggregatedGeometry request.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private const int NATIVE_AGGREGATED_GEOMETRY_RESULT_TYPE = 9;

    /// <summary>
    /// Requested only for traces and never for exports. If present, SetResultTypes honours
    /// ResultOptions.IncludeGeometry.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private const int NATIVE_PATH_RESULT_TYPE = 10;

    /// <summary>
    /// Traces request this code whenever Circuit is asked for. Exports request it only when the
    /// trace type is Circuit as well.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private const int NATIVE_CIRCUIT_RESULT_TYPE = 12;

    /// <summary>
    /// Set by SetUpNativeTracer at the start of each Trace or Export call and read by the result
    /// builders afterwards. It is not cleared when a call ends and is simply overwritten by the
    /// next call on the same instance.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private TraceArgument _traceArgument;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Get a unique CLSID for the object. This must return System.Guid.Empty by default.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    // ReSharper disable once InconsistentNaming
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TraceManager"/> class.
    /// </summary>
    /// <param name="tracerHandle">The tracer handle.</param>
    /// <param name="utilityNetwork">The utility network.</param>
    /// <exception cref="System.ArgumentNullException">
    /// tracerHandle
    /// or
    /// utilityNetwork
    /// </exception>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal TraceManager(IntPtr tracerHandle, UtilityNetwork utilityNetwork)
    {
      // The handle check and Attach come before the utilityNetwork null check. A null network
      // therefore still throws ArgumentNullException, but only after Attach has already run on the
      // handle.
      if (tracerHandle == IntPtr.Zero)
      {
        throw new ArgumentNullException(nameof(tracerHandle));
      }

      Attach(tracerHandle);

      GeodatabaseUtil.ThrowIfArgumentIsNull(utilityNetwork, nameof(utilityNetwork));

      // Kept for the manager's lifetime. Its Handle and Definition feed every native call, table
      // lookup and element reconstruction below.
      UtilityNetwork = utilityNetwork;
    }

    #endregion Constructors

    #region Properties

    [EditorBrowsable(EditorBrowsableState.Never)]
    private UtilityNetwork UtilityNetwork { get; set; }

    /// <summary>
    /// When true, ThrowIfOperationIsNotSupportedInClientServerMode returns at once, so Trace and
    /// Export skip the branch-versioning client/server check. Like any bool property, it starts out
    /// false.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal bool AllowClientServerMode { get; set; }

    #endregion Properties

    #region Public methods

    /// <summary>
    /// Gets the tracer for the specified trace type.
    /// </summary>
    /// <typeparam name="T">The specified Tracer class.</typeparam>
    /// <returns>
    /// Returns null if the utility network is not configured for the specified trace type.
    /// </returns>
    public T GetTracer<T>()
      where T : Tracer
    {
      // The instance is built by reflection from typeof(T) in GetTracerPrivate. The as cast only
      // narrows the returned Tracer to the requested generic type.
      ValidateCall();

      var tracerType = typeof(T);

      return GetTracerPrivate(tracerType) as T;
    }

    /// <summary>
    /// Get the named trace configurations that match the given parameters.
    /// </summary>
    /// <param name="parameters">The named trace configuration query parameters.</param>
    /// <returns>The resulting named trace configurations.</returns>
    /// <exception cref="System.ArgumentNullException">parameters</exception>
    public IReadOnlyList<NamedTraceConfiguration> GetNamedTraceConfigurations(NamedTraceConfigurationQuery parameters)
    {
      // The null check on parameters runs before either ValidateCall. The request is then checked
      // against the network's schema version before any native work starts.
      GeodatabaseUtil.ThrowIfArgumentIsNull(parameters, nameof(parameters));

      ValidateCall();

      UtilityNetwork.ValidateCall();

      #region Early exit

      // Schema versions below 5 throw instead of returning an empty list. For example, a network
      // at schema version 4 fails here before the native query is made.
      if (UtilityNetwork.CurrentSchemaVersion < 5)
      {
        throw new InvalidOperationException(
          $@"The current schema version ({UtilityNetwork.CurrentSchemaVersion}) does not support named trace configurations.");
      }

      #endregion Early exit

      // Each filter list becomes an array for the native call. A null list and an empty list both
      // become a zero-length array, so the native query cannot tell them apart.
      var creators = parameters.Creators == null || parameters.Creators.Count == 0
                       ? new string[0]
                       : parameters.Creators.ToArray();

      var names = parameters.Names == null || parameters.Names.Count == 0
                    ? new string[0]
                    : parameters.Names.ToArray();

      var tags = parameters.Tags == null || parameters.Tags.Count == 0
                   ? new string[0]
                   : parameters.Tags.ToArray();

      string[] globalIDs;

      // Global ids are sent as braced, hyphenated, upper-case hex strings, which is what the "B"
      // format followed by ToUpper produces. An empty or null list again becomes a zero-length
      // array.
      if (parameters.GlobalIDs == null || parameters.GlobalIDs.Count == 0)
      {
        globalIDs = new string[0];
      }
      else
      {
        globalIDs = new string[parameters.GlobalIDs.Count];

        for (var i = 0; i < parameters.GlobalIDs.Count; i++)
        {
          globalIDs[i] = parameters.GlobalIDs[i].ToString(@"B").ToUpper();
        }
      }

      try
      {
        Interop.UtilityNetwork.UtilityNetwork_GetNamedTraceConfigurations(
          UtilityNetwork.Handle, globalIDs, creators, names, tags, out var outCreators, out var outNames,
          out var outTraceTypes, out var listOfTierNames, out var listOfConfigurationHandles,
          out var listOfTraceResultTypes, out var listOfMinimumStartingLocations,
          out var listOfDomainNetworkNames, out var outGlobalIDs);

        // A null handle array is read as no matches and yields an empty read-only list. None of
        // the other out arrays are read in that case.
        if (listOfConfigurationHandles == null)
        {
          return new List<NamedTraceConfiguration>(0).AsReadOnly();
        }

        // Every per-configuration out array is indexed by i, so all of them are read as having the
        // same length as listOfConfigurationHandles.
        var size = listOfConfigurationHandles.Length;
        var namedTraceConfigurations = new List<NamedTraceConfiguration>(size);

        for (var i = 0; i < size; i++)
        {
          // A returned global id that does not parse is written to the diagnostic trace and its
          // configuration is skipped. The returned list can therefore hold fewer items than size.
          if (!Guid.TryParse(outGlobalIDs[i], out var globalID))
          {
            System.Diagnostics.Trace.WriteLine($"Unable to create a Guid from the globalID {outGlobalIDs[i]}.");

            continue;
          }

          var resultTypes = new List<ResultType>();

          // listOfTraceResultTypes is a rectangular array whose rows are padded with -1. Row i
          // ends at its first -1, so a row of a, b, -1, -1 yields two ResultType values, converted
          // one by one through TraceUtil.ConvertToResultType.
          for (var j = 0; j < listOfTraceResultTypes.GetLength(1); j++)
          {
            if (listOfTraceResultTypes[i, j] == -1)
            {
              break;
            }

            resultTypes.Add(
              TraceUtil.ConvertToResultType(
                listOfTraceResultTypes[i, j]));
          }

          var domainNetworkNames = new List<string>();

          // Domain network names use the same padded layout, with null instead of -1 marking the
          // end of row i.
          for (var j = 0; j < listOfDomainNetworkNames.GetLength(1); j++)
          {
            if (listOfDomainNetworkNames[i, j] == null)
            {
              break;
            }

            domainNetworkNames.Add(listOfDomainNetworkNames[i, j]);
          }

          TraceConfiguration traceConfiguration = null;
          // A definition is opened for each configuration and disposed as soon as the
          // TraceConfiguration has been built from the native configuration handle at index i.
          using (var utilityNetworkDefinition = UtilityNetwork.GetDefinition())
          {
            traceConfiguration = new TraceConfiguration(
              listOfConfigurationHandles[i], utilityNetworkDefinition);
          }

          // The minimum-starting-locations value comes back as a raw integer and is cast straight
          // to the enum. Name, creator, trace type and tier name are all taken from index i of
          // their own arrays.
          namedTraceConfigurations.Add(new NamedTraceConfiguration(outNames[i], globalID, outCreators[i],
            outTraceTypes[i], (MinimumStartingLocations)listOfMinimumStartingLocations[i],
            resultTypes, domainNetworkNames, listOfTierNames[i], traceConfiguration));
        }

        return namedTraceConfigurations.AsReadOnly();
      }
      catch (COMException ex)
      {
        // Only COMException from the native query is translated, using the geodatabase translator.
        // Any other exception propagates unchanged.
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Gets the tracer for the specified named trace configuration.
    /// </summary>
    /// <param name="namedTraceConfiguration">The named trace configuration.</param>
    /// <returns>
    /// Returns null if the utility network is not configured for the specified trace type in the named trace configuration.
    /// </returns>
    public Tracer GetTracer(NamedTraceConfiguration namedTraceConfiguration)
    {
      ValidateCall();

      // The TraceType string of the named configuration selects the tracer class. Matching is
      // exact and case-sensitive, so "connected" in lower case would reach the default branch.
      var traceType = namedTraceConfiguration.TraceType;

      Type tracerType;

      switch (traceType)
      {
        case @"Connected":
          tracerType = typeof(ConnectedTracer);

          break;

        case @"Subnetwork":
          tracerType = typeof(SubnetworkTracer);

          break;

        case @"Subnetwork controllers":
          tracerType = typeof(SubnetworkControllerTracer);

          break;

        case @"Upstream":
          tracerType = typeof(UpstreamTracer);

          break;

        case @"Downstream":
          tracerType = typeof(DownstreamTracer);

          break;

        case @"Loops":
          tracerType = typeof(LoopsTracer);

          break;

        case @"Shortest path":
          tracerType = typeof(ShortestPathTracer);

          break;

        case @"Isolation":
          tracerType = typeof(IsolationTracer);

          break;

        // Any trace type name outside the eight listed throws ArgumentException. This overload
        // therefore never falls through to creating a tracer for an unknown name.
        default:
          throw new ArgumentException(@"Invalid Trace Type.");
      }

      // From here on, creation is the same as for GetTracer<T>.
      return GetTracerPrivate(tracerType);
    }

    #endregion Public methods

    #region Internal methods

    [EditorBrowsable(EditorBrowsableState.Never)]
    private Tracer GetTracerPrivate(Type tracerType)
    {
      // Types that TraceUtil.IsEsriProvided accepts are constructed with the arguments (this
      // TraceManager, UtilityNetwork). Any other Tracer subtype needs a constructor that takes
      // only the UtilityNetwork. If no matching constructor exists, Activator.CreateInstance
      // throws.
      if (TraceUtil.IsEsriProvided(tracerType))
      {
        return Activator.CreateInstance(
          tracerType,
          BINDING_FLAGS,
          null,
          [this, UtilityNetwork],
          null) as Tracer;
      }

      return Activator.CreateInstance(
        tracerType,
        BINDING_FLAGS,
        null,
        [UtilityNetwork],
        null) as Tracer;
    }

    /// <summary>
    /// Performs the trace.
    /// </summary>
    /// <param name="tracer">The tracer.</param>
    /// <param name="traceArgument">The inputs for the trace.</param>
    /// <param name="serviceSynchronizationType">Type of the service synchronization.</param>
    /// <returns>Returns an enumeration of Result.</returns>
    /// <exception cref="System.InvalidOperationException">
    /// The operation cannot be performed in client/server mode on a version of a geodatabase data source other than the
    /// default version.
    /// </exception>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IReadOnlyList<Result> Trace(
      Tracer tracer,
      TraceArgument traceArgument,
      ServiceSynchronizationType serviceSynchronizationType)
    {
      // The manager and the network are both validated, then the client/server restriction is
      // checked, all before any native tracer state is changed.
      ValidateCall();
      UtilityNetwork.ValidateCall();
      ThrowIfOperationIsNotSupportedInClientServerMode();

      // Declared outside the try block so the finally block can release the native references held
      // by whatever output exists. It stays null if the failure happens before the native trace
      // returns.
      TraceOutput traceOutput = null;

      try
      {
        // Setup must come first, because the native trace reads the locations, configuration and
        // result types that this call pushes into the tracer.
        SetUpNativeTracer(tracer, traceArgument);

        traceOutput = Trace(tracer.TraceType, serviceSynchronizationType);

        // The nearest-neighbour status is computed once and handed to every result built below, so
        // all results report the same status.
        var nearestNeighborResult = DetermineNearestNeighborResult(
          traceOutput.KFeaturesForKnnFound);

        // Each Create…IfNecessary builder returns null unless its ResultType is in
        // _traceArgument.ResultTypes. Element and feature results draw on the lookup tables
        // grouped by network source id.
        var elementResult = CreateElementResultIfNecessary(
          traceOutput.NetworkSourceIDToElementLookupTable, nearestNeighborResult);

        var functionOutputResult = CreateFunctionOutputResultIfNecessary(
          nearestNeighborResult);

        var aggregatedGeometryResult = CreateAggregatedGeometryResultIfNecessary(
          traceOutput.AggregatedPointGeometry, traceOutput.AggregatedLineGeometry,
          traceOutput.AggregatedPolygonGeometry, nearestNeighborResult);

        var featureElementResult = CreateFeatureElementResultIfNecessary(
          traceOutput.NetworkSourceIDToFeatureElementLookupTable, nearestNeighborResult);

        // Path and circuit results depend on the flags in TraceOutput rather than only on the
        // requested types. The path builder gets the caller's starting and stopping locations, so
        // matching elements are reused instead of being queried again.
        var pathResult = traceOutput.HasPathsResult
                           ? CollectInfoForPathConstruction(
                             _traceArgument.StartingLocations, _traceArgument.StoppingLocations,
                             nearestNeighborResult)
                           : null;

        var circuitResult = traceOutput.HasCircuitsResult
                              ? CollectInfoForCircuitResultConstruction(nearestNeighborResult)
                              : null;

        // The list is sized to the requested count, but results are appended in a fixed order:
        // element, function output, aggregated geometry, feature, path, circuit. The order of
        // ResultTypes has no effect on the order of the returned list.
        var results = new List<Result>(_traceArgument.ResultTypes.Count);

        if (elementResult != null)
        {
          results.Add(elementResult);
        }

        if (functionOutputResult != null)
        {
          results.Add(functionOutputResult);
        }

        if (aggregatedGeometryResult != null)
        {
          results.Add(aggregatedGeometryResult);
        }

        if (featureElementResult != null)
        {
          results.Add(featureElementResult);
        }

        if (pathResult != null)
        {
          results.Add(pathResult);
        }

        if (circuitResult != null)
        {
          results.Add(circuitResult);
        }

        return results.AsReadOnly();
      }
      catch (COMException ex)
      {
        // Only COMException is translated, and here it goes through the service translator rather
        // than the geodatabase one used for named configurations.
        throw ServiceExceptionUtil.TranslateException(ex);
      }
      finally
      {
        // The native tracer is reset on both success and failure, so the next call starts from a
        // clean tracer. The feature-element helper handles are released afterwards. Both methods
        // swallow their own exceptions, so cleanup cannot replace an exception that is already
        // propagating.
        ResetNativeTracer();

        ReleaseTracedFeatureElementHelperReferences(ref traceOutput);
      }
    }

    /// <summary>
    /// Performs the trace with export.
    /// </summary>
    /// <param name="tracer">The tracer.</param>
    /// <param name="outputJsonPath">The output json path.</param>
    /// <param name="traceArgument">The inputs for the trace.</param>
    /// <param name="traceExportOptions">The trace export options.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void Export(
      Tracer tracer,
      Uri outputJsonPath,
      TraceArgument traceArgument,
      TraceExportOptions traceExportOptions)
    {
      // Export goes through the same validation and setup as Trace, but passing the export options
      // makes SetUpNativeTracer choose the export result-type mapping.
      ValidateCall();
      UtilityNetwork.ValidateCall();
      ThrowIfOperationIsNotSupportedInClientServerMode();

      try
      {
        SetUpNativeTracer(tracer, traceArgument, traceExportOptions);

        // The native call writes JSON to the local file path of outputJsonPath and returns nothing
        // to convert. Because no TraceOutput exists, only the tracer reset is needed in the
        // finally block.
        Interop.UtilityNetworkTracer.UtilityNetworkTracer_TraceWithExport(
          Handle, UtilityNetwork.Handle, tracer.TraceType, outputJsonPath.LocalPath,
          traceExportOptions.IncludeDomainDescriptions,
          traceExportOptions.ServiceSynchronizationType == ServiceSynchronizationType.Asynchronous);
      }
      catch (COMException ex)
      {
        throw ServiceExceptionUtil.TranslateException(ex);
      }
      finally
      {
        ResetNativeTracer();
      }
    }

    /// <summary>
    /// Sets up native tracer.
    /// </summary>
    /// <param name="tracer">The tracer.</param>
    /// <param name="traceArgument">The trace argument.</param>
    /// <param name="traceExportOptions">The trace export options.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private void SetUpNativeTracer(Tracer tracer, TraceArgument traceArgument,
                                   TraceExportOptions traceExportOptions = null)
    {
      // Must be stored first, because every Set… call below reads _traceArgument rather than
      // taking the argument as a parameter.
      _traceArgument = traceArgument;

      SetStartingLocationsAndBarriers();

      // has to be done after we call SetStartingLocationsAndBarriers
      var tc = traceArgument.Configuration ?? new TraceConfiguration();

      // The tracer subclass may add its own settings before the configuration is sent to the
      // native side. If the argument had no configuration, a new default one is augmented instead.
      // That default is not written back to _traceArgument, so later reads of
      // _traceArgument.Configuration still see null.
      tracer.AugmentTraceConfigurationIfNecessary(tc);

      SetTraceConfiguration(tc);

      // ReSharper disable once InvertIf
      if (traceExportOptions == null)
      {
        // A null traceExportOptions marks an ordinary trace. Export options switch to the export
        // mapping, which also carries the domain-description, flow-direction and propagated-value
        // flags.
        SetTraceResultTypes();

        return;
      }

      SetExportResultTypes(traceExportOptions, tracer.TraceType);
    }

    /// <summary>
    /// Throws if operation is not supported in client server mode.
    /// </summary>
    /// <exception cref="System.InvalidOperationException">
    /// The operation cannot be performed in client/server mode on a version of a geodatabase data source other than the
    /// default version.
    /// </exception>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private void ThrowIfOperationIsNotSupportedInClientServerMode()
    {
      // When client/server mode is allowed, the versioning check is bypassed entirely.
      if (AllowClientServerMode)
      {
        return;
      }

      // The check is handed to GeodatabaseUtil, with the network's datastore cast directly to
      // Geodatabase.
      GeodatabaseUtil.EnsureBranchVersioningWorkspaceNotRunningInClientServerMode(
        (Geodatabase)UtilityNetwork.GetDatastoreInternal());
    }

    /// <summary>
    /// Sets the starting locations and barriers.
    /// </summary>
    /// <exception cref="System.ArgumentNullException">
    /// startingLocationElement
    /// or
    /// barrierElement
    /// or
    /// stoppingLocationElement
    /// </exception>
    /// <exception cref="System.ArgumentException">
    /// Element {0} must be specified before calling this function..Format("startingLocation")
    /// or
    /// Element {0} must be specified before calling this function..Format("barrier")
    /// or
    /// Element {0} must be specified before calling this function..Format("filterBarrier")
    /// </exception>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private void SetStartingLocationsAndBarriers()
    {
      #region Early exit

      // Barrier, filter-barrier and stopping-location lists go through
      // TraceUtil.ThrowIfElementIsNull. The starting locations are not passed to that check here.
      TraceUtil.ThrowIfElementIsNull(_traceArgument.Barriers, "barrierElement");
      TraceUtil.ThrowIfElementIsNull(_traceArgument.FilterBarriers, "filterBarrierElement");
      TraceUtil.ThrowIfElementIsNull(_traceArgument.StoppingLocations, "stoppingLocationElement");

      // Required-terminal checks cover starting locations, barriers and filter barriers, but not
      // stopping locations.
      UtilityNetworkUtil.ThrowIfRequiredTerminalIsMissing(_traceArgument.StartingLocations);
      UtilityNetworkUtil.ThrowIfRequiredTerminalIsMissing(_traceArgument.Barriers);
      UtilityNetworkUtil.ThrowIfRequiredTerminalIsMissing(_traceArgument.FilterBarriers);

      #endregion Early exit

      // Each of the four lists is split into junction and edge arrays. A null list becomes eight
      // empty arrays rather than nulls.
      var convertedStartingLocations =
        ConvertElementsIntoJunctionsAndEdges(_traceArgument.StartingLocations);

      var convertedBarriers = ConvertElementsIntoJunctionsAndEdges(_traceArgument.Barriers);

      var convertedFilterBarriers = ConvertElementsIntoJunctionsAndEdges(
        _traceArgument.FilterBarriers);

      var convertedStoppingLocations = ConvertElementsIntoJunctionsAndEdges(
        _traceArgument.StoppingLocations);

      // The native setter takes 32 arrays by position. For each list, in the order starting
      // locations, barriers, filter barriers, stopping locations, it receives four junction arrays
      // followed by four edge arrays. Swapping any two arguments would pair the wrong data without
      // a compile error.
      Interop.UtilityNetworkTracer.UtilityNetworkTracer_SetTraceLocationsAndBarriers(
        Handle,
        convertedStartingLocations.junctionGlobalIDStringArray,
        convertedStartingLocations.junctionTerminalIDArray,
        convertedStartingLocations.junctionFirstUnitArray,
        convertedStartingLocations.junctionLastUnitArray,
        convertedStartingLocations.edgeGlobalIDStringArray,
        convertedStartingLocations.edgePercentAlongArray,
        convertedStartingLocations.edgeFirstUnitArray,
        convertedStartingLocations.edgeLastUnitArray,
        convertedBarriers.junctionGlobalIDStringArray,
        convertedBarriers.junctionTerminalIDArray,
        convertedBarriers.junctionFirstUnitArray,
        convertedBarriers.junctionLastUnitArray,
        convertedBarriers.edgeGlobalIDStringArray,
        convertedBarriers.edgePercentAlongArray,
        convertedBarriers.edgeFirstUnitArray,
        convertedBarriers.edgeLastUnitArray,
        convertedFilterBarriers.junctionGlobalIDStringArray,
        convertedFilterBarriers.junctionTerminalIDArray,
        convertedFilterBarriers.junctionFirstUnitArray,
        convertedFilterBarriers.junctionLastUnitArray,
        convertedFilterBarriers.edgeGlobalIDStringArray,
        convertedFilterBarriers.edgePercentAlongArray,
        convertedFilterBarriers.edgeFirstUnitArray,
        convertedFilterBarriers.edgeLastUnitArray,
        convertedStoppingLocations.junctionGlobalIDStringArray,
        convertedStoppingLocations.junctionTerminalIDArray,
        convertedStoppingLocations.junctionFirstUnitArray,
        convertedStoppingLocations.junctionLastUnitArray,
        convertedStoppingLocations.edgeGlobalIDStringArray,
        convertedStoppingLocations.edgePercentAlongArray,
        convertedStoppingLocations.edgeFirstUnitArray,
        convertedStoppingLocations.edgeLastUnitArray);
    }

    /// <summary>
    /// Converts the elements into junctions and edges.
    /// </summary>
    /// <param name="elements">The elements.</param>
    // ReSharper disable once FlagArgument
    [EditorBrowsable(EditorBrowsableState.Never)]
    private (string[] junctionGlobalIDStringArray,
      int[] junctionTerminalIDArray,
      short[] junctionFirstUnitArray,
      short[] junctionLastUnitArray,
      string[] edgeGlobalIDStringArray,
      double[] edgePercentAlongArray,
      short[] edgeFirstUnitArray,
      short[] edgeLastUnitArray) ConvertElementsIntoJunctionsAndEdges(IReadOnlyList<Element> elements)
    {
      // A null list is treated as empty by taking a size of 0. Every list is pre-sized to the full
      // count, even though each element ends up in only the junction group or only the edge group.
      var size = elements?.Count ?? 0;
      var junctionGlobalIDList = new List<string>(size);
      var junctionTerminalIDList = new List<int>(size);
      var junctionFirstUnitList = new List<short>(size);
      var junctionLastUnitList = new List<short>(size);
      var edgeGlobalIDList = new List<string>(size);
      var edgePercentAlongList = new List<double>(size);
      var edgeFirstUnitList = new List<short>(size);
      var edgeLastUnitList = new List<short>(size);

      for (var i = 0; i < size; i++)
      {
        var element = elements[i];

        // Elements whose source type is neither Junction nor Edge match no case and are dropped
        // without error.
        switch (element.NetworkSource.Type)
        {
          case SourceType.Junction:
            // Junctions send their global id, terminal id and unit range. The four junction lists
            // stay index-aligned because every junction appends exactly one value to each of them.
            junctionGlobalIDList.Add(element.GlobalID.ToString(@"B").ToUpper());
            junctionTerminalIDList.Add(element.TerminalID);

            if (element is TelecomElement tElement)
            {
              // Telecom elements send their own unit range, with a null FirstUnit or LastUnit sent
              // as -1. Other elements send 1 for both bounds. For example, a telecom junction with
              // FirstUnit 3 and LastUnit null sends 3 and -1.
              junctionFirstUnitList.Add(tElement.FirstUnit ?? -1);
              junctionLastUnitList.Add(tElement.LastUnit ?? -1);
            }
            else
            {
              junctionFirstUnitList.Add(1);
              junctionLastUnitList.Add(1);
            }

            break;

          case SourceType.Edge:
            // Edges send percent along instead of a terminal id, and follow the same unit rule as
            // junctions.
            edgeGlobalIDList.Add(element.GlobalID.ToString(@"B").ToUpper());
            edgePercentAlongList.Add(element.PercentAlongEdge);

            if (element is TelecomElement tEdge)
            {
              edgeFirstUnitList.Add(tEdge.FirstUnit ?? -1);
              edgeLastUnitList.Add(tEdge.LastUnit ?? -1);
            }
            else
            {
              edgeFirstUnitList.Add(1);
              edgeLastUnitList.Add(1);
            }

            break;
        }
      }

      // ToArray on an empty list returns a zero-length array, so this method hands the native
      // setter non-null arrays for every group.
      return (junctionGlobalIDList.ToArray(),
              junctionTerminalIDList.ToArray(),
              junctionFirstUnitList.ToArray(),
              junctionLastUnitList.ToArray(),
              edgeGlobalIDList.ToArray(),
              edgePercentAlongList.ToArray(),
              edgeFirstUnitList.ToArray(),
              edgeLastUnitList.ToArray());
    }

    /// <summary>
    /// Sets the trace result types.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private void SetTraceResultTypes()
    {
      // Maps the requested ResultType values to native codes for a trace. Only Element,
      // AggregatedGeometry, Feature, Path and Circuit have codes here. FunctionValue adds nothing,
      // because its output is read by GetFunctionOutput after the trace.
      var nativeResultTypeList = new List<int>(_traceArgument.ResultTypes.Count);

      foreach (var resultType in _traceArgument.ResultTypes)
      {
        if (resultType == ResultType.Element)
        {
          nativeResultTypeList.Add(NATIVE_ELEMENT_RESULT_TYPE);
        }

        else
        {
          if (resultType == ResultType.AggregatedGeometry)
          {
            nativeResultTypeList.Add(NATIVE_AGGREGATED_GEOMETRY_RESULT_TYPE);
          }

          else
          {
            if (resultType == ResultType.Feature)
            {
              nativeResultTypeList.Add(NATIVE_FEATURE_RESULT_TYPE);
            }

            else
            {
              if (resultType == ResultType.Path)
              {
                nativeResultTypeList.Add(NATIVE_PATH_RESULT_TYPE);
              }

              else
              {
                if (resultType == ResultType.Circuit)
                {
                  nativeResultTypeList.Add(NATIVE_CIRCUIT_RESULT_TYPE);
                }
              }
            }
          }
        }
      }

      // If no requested type maps to a code, SetResultTypes is not called at all. For example,
      // ResultTypes that hold only FunctionValue skip the native call.
      if (nativeResultTypeList.Count < 1)
      {
        return;
      }

      // Traces always request domain descriptions and never request flow directions or propagated
      // values.
      SetResultTypes(_traceArgument.ResultOptions, nativeResultTypeList, true, false, false);
    }

    /// <summary>
    /// Sets the export result types.
    /// </summary>
    /// <param name="traceExportOptions">The trace export options.</param>
    /// <param name="traceType"></param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private void SetExportResultTypes(TraceExportOptions traceExportOptions, TraceType traceType)
    {
      // The export mapping differs from the trace mapping. It adds Connectivity and
      // ContainmentAndAttachment, has no entry for AggregatedGeometry or Path, and keeps Circuit
      // only for circuit traces.
      var nativeResultTypeList = new List<int>(_traceArgument.ResultTypes.Count);

      foreach (var resultType in _traceArgument.ResultTypes)
      {
        if (resultType == ResultType.Element)
        {
          nativeResultTypeList.Add(NATIVE_ELEMENT_RESULT_TYPE);
        }

        else
        {
          if (resultType == ResultType.Feature)
          {
            nativeResultTypeList.Add(NATIVE_FEATURE_RESULT_TYPE);
          }

          else
          {
            if (resultType == ResultType.Connectivity)
            {
              nativeResultTypeList.Add(NATIVE_CONNECTIVITY_RESULT_TYPE);
            }

            else
            {
              if (resultType == ResultType.ContainmentAndAttachment)
              {
                nativeResultTypeList.Add(NATIVE_CONTAINMENT_RESULT_TYPE);
              }

              else
              {
                // For example, a Circuit result requested for an export of a non-circuit trace
                // type is dropped.
                if (resultType == ResultType.Circuit && traceType == TraceType.Circuit)
                {
                  nativeResultTypeList.Add(NATIVE_CIRCUIT_RESULT_TYPE);
                }
              }
            }
          }
        }
      }

      // As for traces, nothing is sent to the native tracer when no requested type has an export
      // code.
      if (nativeResultTypeList.Count < 1)
      {
        return;
      }

      // The three flags come from the export options, although SetResultTypes may still turn
      // propagated values off.
      SetResultTypes(_traceArgument.ResultOptions, nativeResultTypeList,
                     traceExportOptions.IncludeDomainDescriptions,
                     traceExportOptions.IncludeFlowDirections,
                     traceExportOptions.IncludePropagatedValues);
    }

    /// <summary>
    /// Sets the result types.
    /// </summary>
    /// <param name="resultOptions">The result options.</param>
    /// <param name="resultTypes">The native result types.</param>
    /// <param name="includeDomainDescriptions">if set to <c>true</c> [include domain descriptions].</param>
    /// <param name="includeFlowDirections">if set to <c>true</c> [include flow directions].</param>
    /// <param name="includePropagatedValues">if set to <c>true</c> [include propagated values].</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private void SetResultTypes(ResultOptions resultOptions, List<int> resultTypes,
                                bool includeDomainDescriptions, bool includeFlowDirections, bool includePropagatedValues)
    {
      // Geometry, network attribute names and field names start empty or off. They are filled only
      // when options exist and at least one of the feature, path or circuit codes was requested.
      bool includeGeometry;
      var networkAttributeNames = Array.Empty<string>();
      var fieldNames = Array.Empty<string>();

      var hasFeatureElement =
        resultTypes.Any(rt => rt == NATIVE_FEATURE_RESULT_TYPE);

      var hasPath =
        resultTypes.Any(rt => rt == NATIVE_PATH_RESULT_TYPE);

      var hasCircuit =
        resultTypes.Any(rt => rt == NATIVE_CIRCUIT_RESULT_TYPE);

      // For example, a request for Element alone with ResultOptions set still sends
      // includeGeometry false and two empty name arrays.
      if (resultOptions == null || (!hasFeatureElement && !hasPath && !hasCircuit))
      {
        includeGeometry = false;
        networkAttributeNames = Array.Empty<string>();
        fieldNames = Array.Empty<string>();
      }
      else
      {
        // Geometry follows the options whenever a feature, path or circuit result is requested.
        includeGeometry = resultOptions.IncludeGeometry;

        // Network attribute and field names are resolved only for feature results. A request for
        // paths or circuits alone gets geometry but no names.
        if (hasFeatureElement)
        {
          var (networkAttributeNamesFromGetControls, fieldNamesFromGetControls) =
            TraceUtil.GetNetworkAttributeNamesAndResultFields(resultOptions,
                                                              UtilityNetwork.Definition);

          networkAttributeNames = networkAttributeNamesFromGetControls;
          fieldNames = fieldNamesFromGetControls;
        }
      }

      // Propagated values are forced off when there is no feature result, whatever the export
      // option said.
      if (!hasFeatureElement)
      {
        includePropagatedValues = false;
      }

      // The list of result codes is sent as a new array made from the list.
      Interop.UtilityNetworkTracer.UtilityNetworkTracer_SetResultTypes(
        Handle, UtilityNetwork.Handle, includeDomainDescriptions, includeGeometry,
        includeFlowDirections, includePropagatedValues, resultTypes.ToArray(),
        networkAttributeNames, fieldNames);
    }

    /// <summary>
    /// Sets the trace configuration.
    /// </summary>
    /// <param name="configuration">The configuration.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private void SetTraceConfiguration(TraceConfiguration configuration)
    {
      // A null configuration leaves the native configuration as it was. SetUpNativeTracer never
      // passes null, because it substitutes a new TraceConfiguration when the argument has none.
      if (configuration == null)
      {
        return;
      }

      // A new native configuration object is wrapped together with the managed configuration, and
      // ToNative is called to fill it. It is then handed to the tracer before the using block
      // disposes the wrapper.
      using (var internalTraceConfiguration = new InternalTraceConfiguration(
               Interop.UtilityNetworkTracer.UtilityNetworkTracer_CreateTraceConfiguration(),
               configuration))
      {
        internalTraceConfiguration.ToNative();

        Interop.UtilityNetworkTracer.UtilityNetworkTracer_SetTraceConfiguration(Handle,
                                                                                internalTraceConfiguration.Handle);
      }
    }

    /// <summary>
    /// Traces the specified tracer.
    /// </summary>
    /// <param name="traceType">Type of the trace.</param>
    /// <param name="serviceSynchronizationType">Type of the service synchronization.</param>
    /// <returns></returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private TraceOutput Trace(TraceType traceType, ServiceSynchronizationType serviceSynchronizationType)
    {
      // One native call returns all raw output as parallel arrays. These include plain element
      // arrays for junctions and edges, feature arrays with native handles per item for geometry,
      // attributes and fields, three aggregated geometry handles, and status flags. All of it is
      // converted below, whichever result types were requested.
      Interop.UtilityNetworkTracer.UtilityNetworkTracer_Trace(
        Handle, UtilityNetwork.Handle, traceType,
        serviceSynchronizationType == ServiceSynchronizationType.Asynchronous,
        out var junctionNetworkSourceIDArray,
        out var junctionGlobalIDArray,
        out var junctionObjectIDArray,
        out var junctionTerminalIDArray,
        out var junctionAssetGroupCodeArray,
        out var junctionAssetTypeCodeArray,
        out var edgeNetworkSourceIDArray,
        out var edgeGlobalIDArray,
        out var edgeObjectIDArray,
        out var edgeAssetGroupCodeArray,
        out var edgeAssetTypeCodeArray,
        out var edgeFromPositionArray,
        out var edgeToPositionArray,
        out var junctionFeatureNetworkSourceIDArray,
        out var junctionFeatureGlobalIDArray,
        out var junctionFeatureObjectIDArray,
        out var junctionFeatureTerminalIDArray,
        out var junctionFeatureAssetGroupCodeArray,
        out var junctionFeatureAssetTypeCodeArray,
        out var listOfJunctionFeatureGeometries,
        out var listOfJunctionFeatureNetworkAttributeNames,
        out var listOfJunctionFeatureNetworkAttributeValues,
        out var listOfJunctionFeatureNetworkAttributeDescriptions,
        out var listOfJunctionFeatureFieldNames,
        out var listOfJunctionFeatureFieldValues,
        out var listOfJunctionFeatureFieldValueDescriptions,
        out var edgeFeatureNetworkSourceIDArray,
        out var edgeFeatureGlobalIDArray,
        out var edgeFeatureObjectIDArray,
        out var edgeFeatureAssetGroupCodeArray,
        out var edgeFeatureAssetTypeCodeArray,
        out var edgeFeatureFromPositionArray,
        out var edgeFeatureToPositionArray,
        out var listOfEdgeFeatureGeometries,
        out var listOfEdgeFeatureNetworkAttributeNames,
        out var listOfEdgeFeatureNetworkAttributeValues,
        out var listOfEdgeFeatureNetworkAttributeDescriptions,
        out var listOfEdgeFeatureFieldNames,
        out var listOfEdgeFeatureFieldValues,
        out var listOfEdgeFeatureFieldValueDescriptions,
        out var hasCircuitsResult,
        out var aggregatedPointGeometryHandle,
        out var aggregatedLineGeometryHandle,
        out var aggregatedPolygonGeometryHandle,
        out var kFeaturesForKnnFound,
        out var connectivityNotFullyDetermined);

      // convert the handles into geometries

      var aggregatedPointGeometry = aggregatedPointGeometryHandle == IntPtr.Zero
                                      ? null
                                      : Interop.CreateGeometryWrapperOnHandle(
                                        aggregatedPointGeometryHandle, false);

      // Each aggregated geometry handle is wrapped only when it is non-zero. A zero handle gives
      // null, so AggregatedGeometryResult can hold nulls for shapes the trace did not produce.
      var aggregatedLineGeometry = aggregatedLineGeometryHandle == IntPtr.Zero
                                     ? null
                                     : Interop.CreateGeometryWrapperOnHandle(
                                       aggregatedLineGeometryHandle, false);

      var aggregatedPolygonGeometry = aggregatedPolygonGeometryHandle == IntPtr.Zero
                                        ? null
                                        : Interop.CreateGeometryWrapperOnHandle(
                                          aggregatedPolygonGeometryHandle, false);

      // parse the arrays into element helpers

      var networkSourceIDToElementLookupTable =
        new Dictionary<int, List<TracedElementHelper>>();

      // Element helpers and feature helpers are grouped by network source id, so each source's
      // definition and table are looked up once per group later on.
      var networkSourceIDToFeatureElementLookupTable =
        new Dictionary<int, List<TracedFeatureElementHelper>>();

      // Junction calls supply terminal ids but no positions, and edge calls supply positions but
      // no terminal ids. The missing array is passed as null, and the helper then gets -1 for that
      // value.
      CollectInfoForElementConstruction(
        junctionNetworkSourceIDArray, junctionGlobalIDArray, junctionObjectIDArray,
        junctionAssetGroupCodeArray, junctionAssetTypeCodeArray, junctionTerminalIDArray, null,
        null, networkSourceIDToElementLookupTable);

      CollectInfoForElementConstruction(
        edgeNetworkSourceIDArray, edgeGlobalIDArray, edgeObjectIDArray, edgeAssetGroupCodeArray,
        edgeAssetTypeCodeArray, null, edgeFromPositionArray, edgeToPositionArray,
        networkSourceIDToElementLookupTable);

      // Feature helpers keep raw native handles for geometry, attributes and fields.
      // ReleaseTracedFeatureElementHelperReferences releases them after the public result has been
      // built.
      CollectInfoForFeatureElementConstruction(
        junctionFeatureNetworkSourceIDArray, junctionFeatureGlobalIDArray, junctionFeatureObjectIDArray,
        junctionFeatureAssetGroupCodeArray, junctionFeatureAssetTypeCodeArray, junctionFeatureTerminalIDArray,
        null, null,
        listOfJunctionFeatureGeometries,
        listOfJunctionFeatureNetworkAttributeNames, listOfJunctionFeatureNetworkAttributeValues,
        listOfJunctionFeatureNetworkAttributeDescriptions,
        listOfJunctionFeatureFieldNames, listOfJunctionFeatureFieldValues,
        listOfJunctionFeatureFieldValueDescriptions,
        networkSourceIDToFeatureElementLookupTable);

      CollectInfoForFeatureElementConstruction(
        edgeFeatureNetworkSourceIDArray, edgeFeatureGlobalIDArray, edgeFeatureObjectIDArray,
        edgeFeatureAssetGroupCodeArray, edgeFeatureAssetTypeCodeArray, null,
        edgeFeatureFromPositionArray, edgeFeatureToPositionArray,
        listOfEdgeFeatureGeometries,
        listOfEdgeFeatureNetworkAttributeNames, listOfEdgeFeatureNetworkAttributeValues,
        listOfEdgeFeatureNetworkAttributeDescriptions,
        listOfEdgeFeatureFieldNames, listOfEdgeFeatureFieldValues,
        listOfEdgeFeatureFieldValueDescriptions,
        networkSourceIDToFeatureElementLookupTable);

      // TraceOutput bundles the lookup tables, geometries and flags that the caller's result
      // builders read.
      return new TraceOutput(networkSourceIDToElementLookupTable,
                             networkSourceIDToFeatureElementLookupTable,
                             hasCircuitsResult,
                             aggregatedPointGeometry, aggregatedLineGeometry, aggregatedPolygonGeometry,
                             kFeaturesForKnnFound, connectivityNotFullyDetermined);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private void CollectInfoForElementConstruction(
      int[] networkSourceIDs, string[] globalIDs, long[] objectIDs,
      int[] assetGroupCodes, int[] assetTypeCodes, int[] terminalIDs,
      double[] positionFroms, double[] positionTos,
      Dictionary<int, List<TracedElementHelper>> networkSourceIDToElementLookupTable)
    {
      // Null or empty source ids mean there are no elements of this kind. The other arrays are
      // indexed in step with networkSourceIDs.
      if (networkSourceIDs == null || networkSourceIDs.Length == 0)
      {
        return;
      }

      var size = networkSourceIDs.Length;

      for (var i = 0; i < size; i++)
      {
        var networkSourceID = networkSourceIDs[i];
        // A global id that does not parse does not drop the element; the helper is still created.
        if (!Guid.TryParse(globalIDs[i], out var globalID))
        {
          globalID = Guid.Empty;
        }

        // -1 fills in for an array that was passed as null: junction calls pass null positions and
        // edge calls pass null terminal ids.
        var terminalID = terminalIDs == null ? -1 : terminalIDs[i];

        var positionFrom = positionFroms == null ? -1d : positionFroms[i];

        var positionTo = positionTos == null ? -1d : positionTos[i];

        var tracedElementHelper = new TracedElementHelper(
          globalID, objectIDs[i], assetGroupCodes[i], assetTypeCodes[i], terminalID,
          positionFrom, positionTo);

        // Each helper is appended to the list for its source id, and the list is created the first
        // time that id is seen. For example, source ids 5, 7, 5 give two keys, holding 2 and 1
        // helpers.
        if (networkSourceIDToElementLookupTable.TryGetValue(
              networkSourceID, out var tracedElementHelpers))
        {
          tracedElementHelpers.Add(tracedElementHelper);
        }
        else
        {
          networkSourceIDToElementLookupTable.Add(
            networkSourceID, new List<TracedElementHelper> { tracedElementHelper });
        }
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private void CollectInfoForFeatureElementConstruction(
      int[] networkSourceIDs, string[] globalIDs, long[] objectIDs,
      int[] assetGroupCodes, int[] assetTypeCodes, int[] terminalIDs,
      double[] positionFroms, double[] positionTos,
      IntPtr[] listOfGeometries, IntPtr[] listOfNetworkAttributeNames, IntPtr[] listOfNetworkAttributeValues,
      IntPtr[] listOfNetworkAttributeDescriptions,
      IntPtr[] listOfFieldNames, IntPtr[] listOfFieldValues, IntPtr[] listOfFieldValueDescriptions,
      Dictionary<int, List<TracedFeatureElementHelper>> networkSourceIDToFeatureElementLookupTable)
    {
      // Grouping works as in CollectInfoForElementConstruction, with seven native handles added
      // per item. A null handle array gives IntPtr.Zero for that item.
      if (networkSourceIDs == null || networkSourceIDs.Length == 0)
      {
        return;
      }

      var size = networkSourceIDs.Length;

      for (var i = 0; i < size; i++)
      {
        var networkSourceID = networkSourceIDs[i];
        if (!Guid.TryParse(globalIDs[i], out var globalID))
        {
          globalID = Guid.Empty;
        }

        var terminalID = terminalIDs == null ? -1 : terminalIDs[i];

        var positionFrom = positionFroms == null ? -1d : positionFroms[i];

        var positionTo = positionTos == null ? -1d : positionTos[i];

        // A zero geometry handle later makes CreateFeatureElementResultIfNecessary skip the
        // geometry field, and ReleaseTracedFeatureElementHelperReferences skip releasing it.
        var geometryHandle = listOfGeometries == null
                               ? IntPtr.Zero
                               : listOfGeometries[i];

        var networkAttributeNames = listOfNetworkAttributeNames == null
                                      ? IntPtr.Zero
                                      : listOfNetworkAttributeNames[i];

        var networkAttributeValues = listOfNetworkAttributeValues == null
                                       ? IntPtr.Zero
                                       : listOfNetworkAttributeValues[i];

        var networkAttributeDescriptions = listOfNetworkAttributeDescriptions == null
                                             ? IntPtr.Zero
                                             : listOfNetworkAttributeDescriptions[i];

        var fieldNames = listOfFieldNames == null
                           ? IntPtr.Zero
                           : listOfFieldNames[i];

        var fieldValues = listOfFieldValues == null
                            ? IntPtr.Zero
                            : listOfFieldValues[i];

        var fieldValueDescriptions = listOfFieldValueDescriptions == null
                                       ? IntPtr.Zero
                                       : listOfFieldValueDescriptions[i];

        // The helper only holds the handles. Unpacking them into managed values happens later, and
        // only when a feature result is requested.
        var tracedFeatureElementHelper = new TracedFeatureElementHelper(
          globalID, objectIDs[i], assetGroupCodes[i], assetTypeCodes[i], terminalID,
          positionFrom, positionTo, geometryHandle, networkAttributeNames, networkAttributeValues,
          networkAttributeDescriptions, fieldNames, fieldValues, fieldValueDescriptions);

        if (networkSourceIDToFeatureElementLookupTable.TryGetValue(
              networkSourceID, out var tracedFeatureElementHelpers))
        {
          tracedFeatureElementHelpers.Add(tracedFeatureElementHelper);
        }
        else
        {
          networkSourceIDToFeatureElementLookupTable.Add(
            networkSourceID, new List<TracedFeatureElementHelper> { tracedFeatureElementHelper });
        }
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private IReadOnlyList<Element> CreateElements(
      Dictionary<int, List<TracedElementHelper>> networkSourceIDToElementLookupTable)
    {
      // Elements are gathered in a HashSet, so elements that compare equal under Element's
      // equality are kept once. The returned order follows the set's enumeration, not the native
      // array order.
      var elements = new HashSet<Element>();

      foreach (var kvp in networkSourceIDToElementLookupTable)
      {
        ReconstituteElements(kvp.Key, kvp.Value, elements);
      }

      return elements.ToList().AsReadOnly();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private void ReconstituteElements(int networkSourceID, List<TracedElementHelper> tracedElementHelpers,
                                      HashSet<Element> setOfElements)
    {
      // An unknown source id throws InvalidOperationException, which aborts the whole trace result
      // rather than skipping that group.
      var networkSource = UtilityNetwork.Definition.GetNetworkSourceInternal(networkSourceID);

      if (networkSource == null)
      {
        throw new InvalidOperationException(
          $@"The network source ID '{networkSourceID}' does not exist in the utility network definition.");
      }

      for (var i = 0; i < tracedElementHelpers.Count; i++)
      {
        var globalID = tracedElementHelpers[i].GlobalID;
        var objectID = tracedElementHelpers[i].ObjectID;
        var assetGroupCode = tracedElementHelpers[i].AssetGroupCode;
        var assetTypeCode = tracedElementHelpers[i].AssetTypeCode;
        var terminalID = tracedElementHelpers[i].TerminalID;
        var positionFrom = tracedElementHelpers[i].PositionFrom;
        var positionTo = tracedElementHelpers[i].PositionTo;

        // A missing asset group gives a null asset type through the ?. operator, and that null
        // type is passed on to CreateTerminal.
        var assetGroup = networkSource.GetAssetGroupInternal(assetGroupCode);

        var assetType = assetGroup?.GetAssetTypeInternal(assetTypeCode);

        var terminal = UtilityNetworkUtil.CreateTerminal(terminalID, assetType);

        // Telecom-domain sources produce a TelecomElement, whose unit values are looked up by
        // global id through TelecomUtil. Other sources produce a plain Element. Positions are
        // copied unchanged, so -1 appears wherever the native side supplied none.
        var element = networkSource.IsFromTelecomDomain
                        ? new TelecomElement(new TelecomElementHelper(networkSource, assetGroup,
                                                                      assetType, globalID, objectID,
                                                                      terminalID, terminal,
                                                                      positionFrom, positionTo,
                                                                      TelecomUtil.GetTelecomUnitValues(UtilityNetwork,
                                                                        networkSource,
                                                                        globalID)))
                        : new Element(new ElementHelper(networkSource, assetGroup, assetType,
                                                        globalID, objectID, terminalID,
                                                        terminal, positionFrom, positionTo));

        setOfElements.Add(element);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private NearestNeighborResult DetermineNearestNeighborResult(bool kFeaturesForKnnFound)
    {
      // Reads the caller's original configuration, not the default made in SetUpNativeTracer. A
      // null configuration, or a filter without a nearest-neighbour setting, gives NotApplicable.
      // Otherwise the native flag decides: false gives IncorrectNumberFound and true gives
      // CorrectNumberFound.
      var configuration = _traceArgument.Configuration;

      if (configuration == null || configuration.Filter.NearestNeighbor == null)
      {
        return NearestNeighborResult.NotApplicable;
      }

      if (!kFeaturesForKnnFound)
      {
        return NearestNeighborResult.IncorrectNumberFound;
      }

      return NearestNeighborResult.CorrectNumberFound;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private ElementResult CreateElementResultIfNecessary(
      Dictionary<int, List<TracedElementHelper>> networkSourceIDToTracedElementsLookupTable,
      NearestNeighborResult nearestNeighborResult)
    {
      // Returns null when Element was not requested, and Trace leaves null results out of its
      // list.
      if (!_traceArgument.ResultTypes.Contains(ResultType.Element))
      {
        return null;
      }

      return new ElementResult(CreateElements(networkSourceIDToTracedElementsLookupTable),
                               nearestNeighborResult);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private FunctionOutputResult CreateFunctionOutputResultIfNecessary(
      NearestNeighborResult nearestNeighborResult)
    {
      // Function values come from GetFunctionOutput, which reads the global function results from
      // the native tracer after the trace.
      if (!_traceArgument.ResultTypes.Contains(ResultType.FunctionValue))
      {
        return null;
      }

      return new FunctionOutputResult(
        GetFunctionOutput(_traceArgument.Configuration), nearestNeighborResult);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private AggregatedGeometryResult CreateAggregatedGeometryResultIfNecessary(
      Geometry.Geometry aggregatedPointGeometry, Geometry.Geometry aggregatedLineGeometry,
      Geometry.Geometry aggregatedPolygonGeometry, NearestNeighborResult nearestNeighborResult)
    {
      if (!_traceArgument.ResultTypes.Contains(ResultType.AggregatedGeometry))
      {
        return null;
      }

      // Any of the three geometries may be null when its native handle was zero.
      return new AggregatedGeometryResult(aggregatedPointGeometry, aggregatedLineGeometry,
                                          aggregatedPolygonGeometry, nearestNeighborResult);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private FeatureElementResult CreateFeatureElementResultIfNecessary(
      Dictionary<int, List<TracedFeatureElementHelper>> networkSourceIDToTracedFeatureElementsLookupTable,
      NearestNeighborResult nearestNeighborResult)
    {
      // Returns null unless Feature was requested. Otherwise each group of helpers is turned into
      // FeatureElements using its source's table schema.
      if (!_traceArgument.ResultTypes.Contains(ResultType.Feature))
      {
        return null;
      }

      var featureElements = new List<FeatureElement>();

      foreach (var kvp in networkSourceIDToTracedFeatureElementsLookupTable)
      {
        var networkSourceID = kvp.Key;
        var tracedFeatureElementHelpers = kvp.Value;

        var networkSource = UtilityNetwork.Definition.GetNetworkSourceInternal(networkSourceID);

        // Sources that the definition does not know, and system-junction sources, are skipped
        // rather than reported.
        if (networkSource == null || networkSource.Type == SourceType.SystemJunction)
        {
          continue;
        }

        // The table, its definition and its fields are opened once per source and reused for every
        // helper in the group. The fields are disposed in the finally block even if a field lookup
        // throws.
        using (var table = UtilityNetwork.GetTable(networkSource))
        using (var tableDefinition = table.GetDefinition())
        {
          // featureClassDefinition is null for a table without geometry. That turns off the
          // shape-length mapping and the geometry output below.
          var featureClassDefinition = tableDefinition as FeatureClassDefinition;

          // The length field, shape field and spatial reference are fetched lazily, at most once
          // per source, and only when a helper actually needs them.
          var shapeLengthFieldName = string.Empty;

          var fields = tableDefinition.GetFields();

          try
          {
            var shapeFieldName = string.Empty;

            SpatialReference sr = null;

            foreach (var tracedFeatureElementHelper in tracedFeatureElementHelpers)
            {
              var assetGroup = networkSource.GetAssetGroupInternal(
                tracedFeatureElementHelper.AssetGroupCode);

              var assetType = assetGroup?.GetAssetTypeInternal(tracedFeatureElementHelper.AssetTypeCode);

              var terminal = UtilityNetworkUtil.CreateTerminal(tracedFeatureElementHelper.TerminalID,
                                                               assetType);

              var featureNetworkAttributes = new List<TraceResultFieldValue>();

              var featureFieldValues = new List<TraceResultFieldValue>();

              // The native attribute and field handles are unpacked into managed arrays only when
              // the helper reports having attributes or fields.
              if (tracedFeatureElementHelper.HasNetworkAttributes || tracedFeatureElementHelper.HasResultFields)
              {
                Interop.UtilityNetworkTracer.UtilityNetworkTracer_GetFeatureNetworkAttributeAndFieldValues(
                  tracedFeatureElementHelper.NetworkAttributeNames,
                  tracedFeatureElementHelper.NetworkAttributeValues,
                  tracedFeatureElementHelper.NetworkAttributeDescriptions,
                  tracedFeatureElementHelper.FieldNames, tracedFeatureElementHelper.FieldValues,
                  tracedFeatureElementHelper.FieldValueDescriptions,
                  out var networkAttributeNames, out var networkAttributeValues,
                  out var networkAttributeDescriptions,
                  out var fieldNames, out var fieldValues, out var fieldValueDescriptions);

                if (networkAttributeNames != null)
                {
                  for (var j = 0; j < networkAttributeNames.Length; j++)
                  {
                    Field field;

                    // Network attributes are matched to fields by alias name, except "Shape
                    // length", which maps to the feature class's length field by name, ignoring
                    // case. Attributes without a matching field are dropped, and the stored value
                    // uses the field's real name rather than the attribute name.
                    if (networkAttributeNames[j] == "Shape length")
                    {
                      if (string.IsNullOrEmpty(shapeLengthFieldName) && featureClassDefinition != null)
                      {
                        shapeLengthFieldName = featureClassDefinition.GetLengthField();
                      }

                      field = fields.FirstOrDefault(
                        f => f.Name.Equals(shapeLengthFieldName, StringComparison.OrdinalIgnoreCase));
                    }
                    else
                    {
                      field = fields.FirstOrDefault(
                        f => string.Equals(f.AliasName, networkAttributeNames[j], StringComparison.Ordinal));
                    }

                    if (field != null)
                    {
                      featureNetworkAttributes.Add(new TraceResultFieldValue(
                                                     field.Name, field.FieldType,
                                                     networkAttributeValues[j],
                                                     networkAttributeDescriptions[j] ?? string.Empty));
                    }
                  }
                }

                if (fieldNames != null)
                {
                  for (var j = 0; j < fieldNames.Length; j++)
                  {
                    // Result fields, unlike network attributes, must match a field name exactly. A
                    // missing field throws GeodatabaseFieldException and stops the whole feature
                    // result.
                    var field = fields.FirstOrDefault(
                      f => f.Name.Equals(fieldNames[j], StringComparison.Ordinal));

                    if (field == null)
                    {
                      throw new GeodatabaseFieldException(
                        @"An expected Field was not found or could not be retrieved properly.");
                    }

                    // A null description becomes an empty string here, as it does for network
                    // attributes.
                    featureFieldValues.Add(new TraceResultFieldValue(fieldNames[j], field.FieldType,
                                                                     fieldValues[j],
                                                                     fieldValueDescriptions[j] ?? string.Empty));
                  }
                }
              }

              // Geometry is added as an extra field value named after the shape field and created
              // in the source's spatial reference. It is skipped for a zero handle or for a table
              // without geometry.
              if (tracedFeatureElementHelper.GeometryHandle != IntPtr.Zero && featureClassDefinition != null)
              {
                sr ??= featureClassDefinition.GetSpatialReference();
                if (string.IsNullOrEmpty(shapeFieldName))
                {
                  shapeFieldName = featureClassDefinition.GetShapeField();
                }

                var geometry = Interop.CreateGeometryWrapperOnHandle(tracedFeatureElementHelper.GeometryHandle, sr);

                featureFieldValues.Add(new TraceResultFieldValue(shapeFieldName, FieldType.Geometry, geometry,
                                                                 string.Empty));
              }

              // Network attributes are passed read-only, while featureFieldValues is passed as the
              // list itself.
              featureElements.Add(new FeatureElement(networkSource, assetGroup, assetType,
                                                     tracedFeatureElementHelper.GlobalID,
                                                     tracedFeatureElementHelper.ObjectID, terminal,
                                                     tracedFeatureElementHelper.PositionFrom,
                                                     tracedFeatureElementHelper.PositionTo,
                                                     featureNetworkAttributes.AsReadOnly(), featureFieldValues));
            }
          }
          finally
          {
            Interop.Dispose(fields);
          }
        }
      }

      // A feature result is returned even when every group was skipped, in which case it holds no
      // elements.
      return new FeatureElementResult(featureElements, nearestNeighborResult);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private IReadOnlyList<FunctionOutput> GetFunctionOutput(TraceConfiguration configuration)
    {
      // Reads the configuration from the caller's argument. With no functions configured it
      // returns an empty list without calling the native side, and a null native result also gives
      // an empty list.
      if (!IsFunctionConfigured(configuration))
      {
        return new List<FunctionOutput>(0).AsReadOnly();
      }

      var funcs = configuration.Functions;

      Interop.UtilityNetworkTracer.UtilityNetworkTracer_GetGlobalFunctionResults(
        Handle, out var globalOutputs);

      if (globalOutputs == null)
      {
        return new List<FunctionOutput>(0).AsReadOnly();
      }

      var functionOutputList = new List<FunctionOutput>(funcs.Count);

      // Outputs are paired with functions by index. For example, functions F and G with outputs a
      // and b give the pairs (F, a) and (G, b).
      for (var i = 0; i < funcs.Count; i++)
      {
        functionOutputList.Add(new FunctionOutput(funcs[i], globalOutputs[i]));
      }

      return functionOutputList.AsReadOnly();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool IsFunctionConfigured(TraceConfiguration configuration)
    {
      // A null configuration, a null function list and an empty function list all count as not
      // configured.
      if (configuration == null || configuration.Functions == null || configuration.Functions.Count == 0)
      {
        return false;
      }

      return true;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private void ResetNativeTracer()
    {
      try
      {
        // Every exception is swallowed, so this call, made from finally blocks, cannot replace an
        // exception that is already propagating.
        Interop.UtilityNetworkTracer.UtilityNetworkTracer_ResetNativeTracer(Handle);
      }
      catch (Exception)
      {
        // ignore; just making a best effort here
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private void ReleaseTracedFeatureElementHelperReferences(ref TraceOutput traceOutput)
    {
      try
      {
        // Walks every feature helper and decrements the native references it still holds. That
        // means the three attribute handles if it has network attributes, the three field handles
        // if it has result fields, and its geometry handle if non-zero.
        if (traceOutput?.NetworkSourceIDToFeatureElementLookupTable != null)
        {
          foreach (var helperList in traceOutput.NetworkSourceIDToFeatureElementLookupTable.Select(s => s.Value))
          {
            if (helperList == null)
            {
              continue;
            }

            foreach (var helper in helperList)
            {
              var nativeObjectRefs = new List<IntPtr>();
              if (helper.HasNetworkAttributes)
              {
                nativeObjectRefs.Add(helper.NetworkAttributeNames);
                nativeObjectRefs.Add(helper.NetworkAttributeValues);
                nativeObjectRefs.Add(helper.NetworkAttributeDescriptions);
              }

              if (helper.HasResultFields)
              {
                nativeObjectRefs.Add(helper.FieldNames);
                nativeObjectRefs.Add(helper.FieldValues);
                nativeObjectRefs.Add(helper.FieldValueDescriptions);
              }

              if (helper.GeometryHandle != nint.Zero)
              {
                nativeObjectRefs.Add(helper.GeometryHandle);
              }

              // Each helper's handles are released in one batch call. Any exception is caught by
              // the outer catch, which ends the walk at that point.
              Interop.DecrementReferences(nativeObjectRefs.ToArray());
            }
          }
        }
      }
      catch
      {
        // ignore; just making a best effort here
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private PathResult CollectInfoForPathConstruction(
      IReadOnlyList<Element> startLocations, IReadOnlyList<Element> stopLocations, NearestNeighborResult nearestNeighborResult)
    {
      // Reads every path as parallel arrays, one entry per path, and parses them into PathHelpers
      // while queuing the referenced global ids by source id. It then queries each source table
      // for those ids and finally assembles one OrderedTracePath per helper.
      Interop.UtilityNetworkTracer.UtilityNetworkTracer_GetPathsResult(
        Handle, out var pathIDArray, out var pathOrderArray, out var startSourceIDArray,
        out var startGlobalIDStringArray, out var startTerminalIDArray, out var startPercentAlongArray,
        out var startFirstUnitArray, out var startLastUnitArray, out var stopSourceIDArray,
        out var stopGlobalIDStringArray, out var stopTerminalIDArray, out var stopPercentAlongArray,
        out var stopFirstUnitArray, out var stopLastUnitArray, out var serializedPathConnectivityArray,
        out var geometryHandleArray);

      var size = pathIDArray?.Length ?? 0;

      var pathHelpers = new List<ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom.PathHelper>(size);

      var sourceIDToGlobalIDDictionary = new Dictionary<int, List<string>>();

      // The checked arrays must all match the length of pathIDArray. Any mismatch, or zero paths,
      // makes the method return null, so Trace leaves the path result out.
      if (size != 0 && size == pathOrderArray?.Length &&
          size == startSourceIDArray.Length &&
          size == startGlobalIDStringArray?.Length &&
          size == startFirstUnitArray?.Length &&
          size == startLastUnitArray?.Length &&
          size == stopSourceIDArray.Length &&
          size == stopGlobalIDStringArray?.Length &&
          size == stopFirstUnitArray?.Length &&
          size == stopLastUnitArray?.Length &&
          size == serializedPathConnectivityArray?.Length &&
          size == geometryHandleArray?.Length)
      {
        for (var i = 0; i < size; i++)
        {
          // These constructors throw FormatException on a malformed string, unlike the TryParse
          // used for named configurations and traced elements.
          var startGlobalID = new Guid(startGlobalIDStringArray[i]);
          var stopGlobalID = new Guid(stopGlobalIDStringArray[i]);
          var startSourceID = startSourceIDArray[i];
          var stopSourceID = stopSourceIDArray[i];

          // ReSharper disable once AccessToModifiedClosure
          if (!startLocations.Any(element => element.GlobalID == startGlobalID))
          {
            // Start and stop ids already present in the caller's locations are not queued. Those
            // caller Element objects are reused below and changed in place.
            if (sourceIDToGlobalIDDictionary.TryGetValue(
                  startSourceID, out var startLocationGlobalIDs))
            {
              startLocationGlobalIDs.Add(startGlobalID.ToString("B").ToUpper());
            }
            else
            {
              sourceIDToGlobalIDDictionary.Add(
                startSourceID, new List<string> { startGlobalID.ToString("B").ToUpper() });
            }
          }

          // ReSharper disable once AccessToModifiedClosure
          if (!stopLocations.Any(element => element.GlobalID == stopGlobalID))
          {
            if (sourceIDToGlobalIDDictionary.TryGetValue(
                  stopSourceID, out var stopLocationGlobalIDs))
            {
              stopLocationGlobalIDs.Add(stopGlobalID.ToString("B").ToUpper());
            }
            else
            {
              sourceIDToGlobalIDDictionary.Add(
                stopSourceID, new List<string> { stopGlobalID.ToString("B").ToUpper() });
            }
          }

          var geometryHandle = geometryHandleArray[i];

          var geometry = geometryHandle != IntPtr.Zero
                           ? Interop.CreateGeometryWrapperOnHandle(geometryHandle, false)
                           : null;

          var edgeHelpers = new List<ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom.EdgeElementHelper>();

          var junctionHelpers = new List<ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom.JunctionElementHelper>();

          // The connectivity string is a ';'-separated list of entries, each a ','-separated
          // record. Fields 0 and 1 are the edge source id and global id, 3 to 6 are percent along,
          // position and unit range, 7 and 8 are the junction source id and global id, and 10 to
          // 12 are its terminal id and unit range.
          foreach (var edgeOrJunctionString in
                   serializedPathConnectivityArray[i].Split(new[] { ';' }))
          {
            var edgeOrJunctionStringComponents =
              edgeOrJunctionString.Split(new[] { ',' });

            var sourceIDString = edgeOrJunctionStringComponents[1];

            var eitherSourceIDString = edgeOrJunctionStringComponents[8];

            // An entry with any numeric field that fails to parse is skipped entirely, so neither
            // its edge nor its junction is recorded.
            if (!int.TryParse(edgeOrJunctionStringComponents[0], out var sourceID) ||
                !double.TryParse(edgeOrJunctionStringComponents[3], out var percentAlong) ||
                !double.TryParse(edgeOrJunctionStringComponents[4], out var positionFrom) ||
                !short.TryParse(edgeOrJunctionStringComponents[5], out var firstUnit) ||
                !short.TryParse(edgeOrJunctionStringComponents[6], out var lastUnit) ||
                !int.TryParse(edgeOrJunctionStringComponents[7], out var either) ||
                !int.TryParse(edgeOrJunctionStringComponents[10], out var terminalID) ||
                !short.TryParse(edgeOrJunctionStringComponents[11], out var jFirstUnit) ||
                !short.TryParse(edgeOrJunctionStringComponents[12], out var jLastUnit))
            {
              continue;
            }

            // A source id of zero or less marks an empty side of the pair, so only positive ids
            // are queued for lookup. For example, an entry whose edge id is 0 and junction id is 4
            // queues only the junction's global id.
            if (sourceID > 0)
            {
              if (sourceIDToGlobalIDDictionary.TryGetValue(sourceID,
                                                           out var edgeGlobalIDs))
              {
                edgeGlobalIDs.Add(sourceIDString);
              }
              else
              {
                sourceIDToGlobalIDDictionary.Add(sourceID, new List<string> { sourceIDString });
              }
            }

            if (either > 0)
            {
              if (sourceIDToGlobalIDDictionary.TryGetValue(either,
                                                           out var junctionGlobalIDs))
              {
                junctionGlobalIDs.Add(eitherSourceIDString);
              }
              else
              {
                sourceIDToGlobalIDDictionary.Add(either,
                                                 new List<string> { eitherSourceIDString });
              }
            }

            // Each parsed entry appends one edge helper and one junction helper, keeping the two
            // lists index-aligned. The assembly loop below reads them in pairs at the same index.
            edgeHelpers.Add(new ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom.EdgeElementHelper(
                              sourceID, new Guid(sourceIDString), percentAlong,
                              positionFrom, firstUnit, lastUnit));

            junctionHelpers.Add(new ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom.JunctionElementHelper(
                                  either, new Guid(eitherSourceIDString), terminalID, jFirstUnit,
                                  jLastUnit));
          }

          pathHelpers.Add(new ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom.PathHelper(pathIDArray[i], pathOrderArray[i],
                                        startSourceIDArray[i], startGlobalID,
                                        startTerminalIDArray[i], startPercentAlongArray[i],
                                        startFirstUnitArray[i], startLastUnitArray[i],
                                        stopSourceIDArray[i], stopGlobalID,
                                        stopTerminalIDArray[i], stopPercentAlongArray[i],
                                        stopFirstUnitArray[i], stopLastUnitArray[i], geometry,
                                        edgeHelpers, junctionHelpers));

        }
      }
      else
      {
        return null;
      }

      // Each source's queued ids are fetched with GLOBALID IN (...) queries. Every id is wrapped
      // in single quotes with embedded quotes doubled, and each clause body from
      // MultipleInClauseHelper.GetList runs as its own search.
      var sourceIDToElementsDictionary = new Dictionary<int, List<Element>>();
      foreach (var sourceIDAndGlobalIDsKvp in sourceIDToGlobalIDDictionary)
      {
        using (var table = UtilityNetwork.GetTable(
                 UtilityNetwork.Definition.GetNetworkSourceInternal(
                   sourceIDAndGlobalIDsKvp.Key)))
        {
          var multipleInClauseHelper = new MultipleInClauseHelper();

          foreach (var globalID in sourceIDAndGlobalIDsKvp.Value)
          {
            multipleInClauseHelper.Add(@"'" + globalID?.Replace(@"'", @"''") + @"'");
          }

          var queryFilter = new QueryFilter();

          foreach (var inClause in multipleInClauseHelper.GetList())
          {
            queryFilter.WhereClause = @"GLOBALID IN (" + inClause + @")";
            // Search runs with a recycling cursor, so each row is turned into an Element and
            // disposed before the next MoveNext.
            using (var rowCursor = table.Search(queryFilter, true))
            {
              while (rowCursor.MoveNext())
              {
                using (var row = rowCursor.Current)
                {
                  var element = UtilityNetwork.CreateElement(row);

                  if (sourceIDToElementsDictionary.TryGetValue(
                        sourceIDAndGlobalIDsKvp.Key,
                        out var elements))
                  {
                    elements.Add(element);
                  }
                  else
                  {
                    sourceIDToElementsDictionary.Add(
                      sourceIDAndGlobalIDsKvp.Key, new List<Element> { element });
                  }
                }
              }
            }
          }
        }
      }

      var orderedPaths = new List<OrderedTracePath>(size);

      foreach (var pathHelper in pathHelpers)
      {
        // Start and end elements come from the caller's locations when the global id matches,
        // otherwise from the queried elements. First throws if neither holds the id.
        var startElement = startLocations.FirstOrDefault(element =>
                                                           element.GlobalID == pathHelper.StartGlobalID) ??
                           sourceIDToElementsDictionary[pathHelper.StartSourceID]
                             .First(element => element.GlobalID == pathHelper.StartGlobalID);

        // The chosen element is changed in place. Terminal is set only for ids above zero and
        // percent along only for non-negative values, so -1 leaves the existing value. Telecom
        // unit ranges are always overwritten, which also changes the caller's own location
        // objects.
        if (pathHelper.StartTerminalID > 0)
        {
          startElement.Terminal =
            UtilityNetwork.Definition.GetTerminal(pathHelper.StartTerminalID);
        }

        if (pathHelper.StartPercentAlong >= 0d)
        {
          startElement.PercentAlongEdge = pathHelper.StartPercentAlong;
        }

        if (startElement is TelecomElement tStart)
        {
          tStart.FirstUnit = pathHelper.StartFirstUnit;
          tStart.LastUnit = pathHelper.StartLastUnit;
        }

        var endElement = stopLocations.FirstOrDefault(element =>
                                                        element.GlobalID == pathHelper.StopGlobalID) ??
                         sourceIDToElementsDictionary[pathHelper.StopSourceID]
                           .First(element => element.GlobalID == pathHelper.StopGlobalID);

        if (pathHelper.StopTerminalID > 0)
        {
          endElement.Terminal =
            UtilityNetwork.Definition.GetTerminal(pathHelper.StopTerminalID);
        }

        if (pathHelper.StopPercentAlong >= 0d)
        {
          endElement.PercentAlongEdge = pathHelper.StopPercentAlong;
        }

        if (endElement is TelecomElement tStop)
        {
          tStop.FirstUnit = pathHelper.StopFirstUnit;
          tStop.LastUnit = pathHelper.StopLastUnit;
        }

        var pathConnectivities = new List<PathConnectivity>();

        // Edge and junction helpers are read at the same index. A non-positive source id gives a
        // null member in that PathConnectivity pair.
        for (var i = 0; i < pathHelper.EdgeElementHelpers.Count; i++)
        {
          var edgeHelper = pathHelper.EdgeElementHelpers[i];
          var junctionHelper = pathHelper.JunctionElementHelpers[i];

          Element edgeElement;

          if (edgeHelper.SourceID > 0)
          {
            // Queried elements are shared between entries and paths, so a later entry that touches
            // the same element overwrites its positions and units.
            edgeElement = sourceIDToElementsDictionary[edgeHelper.SourceID].First(element =>
                                                                                    element.GlobalID == edgeHelper.GlobalID);

            edgeElement.PositionFrom = edgeHelper.PositionFrom;
            edgeElement.PositionTo = edgeHelper.PositionTo;

            if (edgeElement is TelecomElement tEdge)
            {
              tEdge.FirstUnit = edgeHelper.FirstUnit;
              tEdge.LastUnit = edgeHelper.LastUnit;
            }
          }
          else
          {
            edgeElement = null;
          }

          Element junctionElement;

          if (junctionHelper.SourceID > 0)
          {
            junctionElement = sourceIDToElementsDictionary[junctionHelper.SourceID].First(
              element => element.GlobalID == junctionHelper.GlobalID);

            // Unlike start and stop elements, a junction's terminal is set whatever its terminal
            // id is.
            junctionElement.Terminal = UtilityNetwork.Definition.GetTerminal(junctionHelper.TerminalID);

            if (junctionElement is TelecomElement tJunction)
            {
              tJunction.FirstUnit = junctionHelper.FirstUnit;
              tJunction.LastUnit = junctionHelper.LastUnit;
            }
          }
          else
          {
            junctionElement = null;
          }

          pathConnectivities.Add(new PathConnectivity(edgeElement, junctionElement));
        }

        orderedPaths.Add(new OrderedTracePath(pathHelper, startElement, endElement,
                                              pathConnectivities.AsReadOnly()));
      }

      return new PathResult(nearestNeighborResult, orderedPaths);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private Dictionary<int, List<Element>> CreateSourceIDToElementDictionary(
      Dictionary<int, List<string>> sourceIDToGlobalIDDictionary)
    {
      // Runs the same lookup as the second pass of CollectInfoForPathConstruction: one table per
      // source id, quoted global ids in IN clauses, and each returned row turned into an Element
      // and grouped under its source id. An id queued twice is only repeated inside the IN clause.
      var sourceIDToElementsDictionary = new Dictionary<int, List<Element>>();

      foreach (var sourceIDAndGlobalIDsKvp in sourceIDToGlobalIDDictionary)
      {
        using (var table = UtilityNetwork.GetTable(
                 UtilityNetwork.Definition.GetNetworkSourceInternal(
                   sourceIDAndGlobalIDsKvp.Key)))
        {
          var multipleInClauseHelper = new MultipleInClauseHelper();

          foreach (var globalID in sourceIDAndGlobalIDsKvp.Value)
          {
            multipleInClauseHelper.Add(@"'" + globalID?.Replace(@"'", @"''") + @"'");
          }

          var queryFilter = new QueryFilter();

          foreach (var inClause in multipleInClauseHelper.GetList())
          {
            queryFilter.WhereClause = @"GLOBALID IN (" + inClause + @")";
            using (var rowCursor = table.Search(queryFilter, true))
            {
              while (rowCursor.MoveNext())
              {
                using (var row = rowCursor.Current)
                {
                  var element = UtilityNetwork.CreateElement(row);

                  if (sourceIDToElementsDictionary.TryGetValue(
                        sourceIDAndGlobalIDsKvp.Key,
                        out var elements))
                  {
                    elements.Add(element);
                  }
                  else
                  {
                    sourceIDToElementsDictionary.Add(
                      sourceIDAndGlobalIDsKvp.Key, new List<Element> { element });
                  }
                }
              }
            }
          }
        }
      }

      return sourceIDToElementsDictionary;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private CircuitResult CollectInfoForCircuitResultConstruction(NearestNeighborResult nearestNeighborResult)
    {
      // The native call returns one entry per circuit: the circuit handle, an optional main path
      // given by the start and stop arrays plus its serialized connectivity, a path geometry and a
      // circuit geometry. A null circuit array yields an empty CircuitResult rather than null.
      Interop.UtilityNetworkTracer.UtilityNetworkTracer_GetCircuitsResult(
        Handle, out var circuitPtrArray, out var startSourceIDArray,
        out var startGlobalIDStringArray, out var startTerminalIDArray, out var startPercentAlongArray,
        out var startFirstUnitArray, out var startLastUnitArray, out var stopSourceIDArray,
        out var stopGlobalIDStringArray, out var stopTerminalIDArray, out var stopPercentAlongArray,
        out var stopFirstUnitArray, out var stopLastUnitArray, out var serializedPathConnectivityArray,
        out var pathGeometryHandleArray, out var circuitGeometryHandleArray);

      if (circuitPtrArray == null)
      {
        return new CircuitResult(nearestNeighborResult, new List<CircuitPath>(0).AsReadOnly());
      }

      var circuits = TelecomUtil.GetCircuitsFromHandles(circuitPtrArray, UtilityNetwork);

      var size = circuitPtrArray.Length;

      var sourceIDToGlobalIDDictionary = new Dictionary<int, List<string>>();

      var paths = new List<ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom.PathHelper>(size);
      // circuitSectionPaths is one flat list of the sections of all circuits, and
      // circuitSectionsSizes[i] records how many belong to circuit i. For example, sizes 2, 0, 3
      // assign entries 0 and 1 to circuit 0 and entries 2 to 4 to circuit 2.
      var circuitSectionPaths = new List<(int orderID, ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom.PathHelper pathHelper)>();

      var circuitSectionsSizes = new int[size];

      for (var i = 0; i < size; i++)
      {
        // A start source id of -1 means the circuit has no main path. Null is stored so that paths
        // stays index-aligned with circuits.
        if (startSourceIDArray[i] != -1)
        {
          // CreatePathHelper receives -1 for both path id and order id, and it queues the start,
          // stop and connectivity ids in the shared dictionary.
          paths.Add(CreatePathHelper(ref sourceIDToGlobalIDDictionary, -1, -1, startSourceIDArray[i],
                                     Guid.Parse(startGlobalIDStringArray[i]),
                                     startTerminalIDArray[i], startPercentAlongArray[i],
                                     startFirstUnitArray[i], startLastUnitArray[i],
                                     stopSourceIDArray[i], Guid.Parse(stopGlobalIDStringArray[i]),
                                     stopTerminalIDArray[i],
                                     stopPercentAlongArray[i], stopFirstUnitArray[i],
                                     stopLastUnitArray[i], serializedPathConnectivityArray[i],
                                     pathGeometryHandleArray[i]));
        }
        else
        {
          paths.Add(null);
        }

        var circuitSections = circuits[i].GetCircuitSections();

        try
        {
          // The count is recorded before the sections are walked, so the second loop knows how
          // many flat entries belong to this circuit.
          var csCount = circuitSections.Keys.Count();

          circuitSectionsSizes[i] = csCount;

          foreach (var circuitSection in circuitSections.Keys)
          {
            circuitSectionPaths.Add(
              CreateCircuitSectionPathHelper(circuitSection.Handle, ref sourceIDToGlobalIDDictionary));
          }
        }
        finally
        {
          // Every section is disposed in the finally block, so the native section objects are
          // released even if reading a section path throws.
          foreach (var circuitSection in circuitSections.Keys)
          {
            circuitSection.Dispose();
          }
        }
      }

      // The global ids of all main paths and all sections are resolved in a single round of table
      // queries before any TracePath is built.
      var sourceIDToElementsDictionary = CreateSourceIDToElementDictionary(sourceIDToGlobalIDDictionary);

      var circuitPaths = new List<CircuitPath>(size);

      var circuitSectionIdx = 0;
      for (var i = 0; i < size; i++)
      {
        var circuit = circuits[i];

        // CreatePath returns null for a circuit without a main path.
        var tracePath = CreatePath(paths[i], sourceIDToElementsDictionary);

        var geometry = circuitGeometryHandleArray[i] != nint.Zero
                         ? Interop.CreateGeometryWrapperOnHandle(circuitGeometryHandleArray[i], false)
                         : null;

        var circuitSectionSize = circuitSectionsSizes[i];

        var tracePathsDictionary = new Dictionary<int, TracePath>(circuitSectionSize);

        for (var j = 0; j < circuitSectionSize; j++)
        {
          // ElementAt walks the flat section list with a running index shared across all circuits.
          // Each section path is keyed by its order id, and Dictionary.Add throws if two sections
          // of one circuit share an order id.
          var cSectionPathHelperTuple = circuitSectionPaths.ElementAt(circuitSectionIdx++);
          var cSectionPathHelper = cSectionPathHelperTuple.pathHelper;
          var cSectionPathOrderID = cSectionPathHelperTuple.orderID;

          var tProbePath = CreatePath(cSectionPathHelper, sourceIDToElementsDictionary);

          tracePathsDictionary.Add(cSectionPathOrderID, tProbePath);
        }

        circuitPaths.Add(
          new CircuitPath(circuit, tracePath, tracePathsDictionary, geometry));
      }

      return new CircuitResult(nearestNeighborResult, circuitPaths.AsReadOnly());
    }

    /// <summary>
    /// Creates the circuit section path helper.
    /// Gets wrapped in a ValueTuple as we actually need to know all the order IDs in the forloop above
    /// where this method is called.
    /// </summary>
    /// <param name="circuitSectionHandle"></param>
    /// <param name="sourceIDToGlobalIDDictionary"></param>
    /// <returns>Returns a ValueTuple of Circuit Section PathHelper</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private (int orderID, ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom.PathHelper pathHelper) CreateCircuitSectionPathHelper(nint circuitSectionHandle,
      ref Dictionary<int, List<string>> sourceIDToGlobalIDDictionary)
    {
      // Reads one section's path from its native handle and returns it together with its order id,
      // so the caller can key the sections by order. The section's ids go into the shared
      // dictionary passed by ref.
      Interop.UtilityNetworkTracer.UtilityNetworkTracer_GetCircuitSectionPath(
        circuitSectionHandle,
        out var pOrder, out var startSourceID, out var startGlobalID, out var startTerminalID, out var startPercentAlong,
        out var startFirstUnit, out var startLastUnit,
        out var stopSourceID, out var stopGlobalID, out var stopTerminalID, out var stopPercentAlong,
        out var stopFirstUnit, out var stopLastUnit,
        out var serializedPathConnectivities, out var geometryHandle);

      return (pOrder, CreatePathHelper(ref sourceIDToGlobalIDDictionary, -1,
        -1, startSourceID, startGlobalID, startTerminalID,
        startPercentAlong, startFirstUnit, startLastUnit, stopSourceID,
        stopGlobalID, stopTerminalID, stopPercentAlong, stopFirstUnit, stopLastUnit,
        serializedPathConnectivities, geometryHandle));
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private static ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom.PathHelper CreatePathHelper(ref Dictionary<int, List<string>> sourceIDToGlobalIDDictionary,
      int pathID, int pathOrderID,
      int startSourceID, Guid startGlobalID, int startTerminalID, double startPercentAlong, short startFirstUnit,
      short startLastUnit, int stopSourceID, Guid stopGlobalID, int stopTerminalID,
      double stopPercentAlong, short stopFirstUnit, short stopLastUnit,
      string pathConnectivitiesString, IntPtr geometryHandle)
    {
      // A start source id of -1 yields null and queues nothing, and CreatePath treats a null
      // helper the same way.
      if (startSourceID == -1)
      {
        return null;
      }

      // Start and stop ids are queued as braced upper-case strings, the same form the IN clauses
      // later quote.
      if (sourceIDToGlobalIDDictionary.TryGetValue(startSourceID, out var startLocationGlobalIDs))
      {
        startLocationGlobalIDs.Add(startGlobalID.ToString("B").ToUpper());
      }
      else
      {
        sourceIDToGlobalIDDictionary.Add(startSourceID, new List<string> { startGlobalID.ToString("B").ToUpper() });
      }

      if (sourceIDToGlobalIDDictionary.TryGetValue(stopSourceID, out var stopLocationGlobalIDs))
      {
        stopLocationGlobalIDs.Add(stopGlobalID.ToString("B").ToUpper());
      }
      else
      {
        sourceIDToGlobalIDDictionary.Add(stopSourceID,
                                         new List<string> { stopGlobalID.ToString("B").ToUpper() });
      }

      var geometry = geometryHandle != IntPtr.Zero
                       ? Interop.CreateGeometryWrapperOnHandle(geometryHandle, false)
                       : null;

      var edgeHelpers = new List<ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom.EdgeElementHelper>();

      var junctionHelpers = new List<ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom.JunctionElementHelper>();

      // A null or empty connectivity string gives a helper with only a start and a stop and no
      // connectivity entries.
      if (!string.IsNullOrEmpty(pathConnectivitiesString))
      {
        foreach (var edgeOrJunctionString in
                 pathConnectivitiesString.Split(new[] { ';' }))
        {
          var edgeOrJunctionStringComponents =
            edgeOrJunctionString.Split(new[] { ',' });

          var sourceIDString = edgeOrJunctionStringComponents[1];

          var eitherSourceIDString = edgeOrJunctionStringComponents[8];

          // Parsing and skipping follow the same field layout as in
          // CollectInfoForPathConstruction: any numeric field that fails to parse drops the whole
          // entry.
          if (!int.TryParse(edgeOrJunctionStringComponents[0], out var sourceID) ||
              !double.TryParse(edgeOrJunctionStringComponents[3], out var percentAlong) ||
              !double.TryParse(edgeOrJunctionStringComponents[4], out var positionFrom) ||
              !short.TryParse(edgeOrJunctionStringComponents[5], out var firstUnit) ||
              !short.TryParse(edgeOrJunctionStringComponents[6], out var lastUnit) ||
              !int.TryParse(edgeOrJunctionStringComponents[7], out var either) ||
              !int.TryParse(edgeOrJunctionStringComponents[10], out var terminalID) ||
              !short.TryParse(edgeOrJunctionStringComponents[11], out var jFirstUnit) ||
              !short.TryParse(edgeOrJunctionStringComponents[12], out var jLastUnit))
          {
            continue;
          }

          if (sourceID > 0)
          {
            if (sourceIDToGlobalIDDictionary.TryGetValue(sourceID,
                                                         out var edgeGlobalIDs))
            {
              edgeGlobalIDs.Add(sourceIDString);
            }
            else
            {
              sourceIDToGlobalIDDictionary.Add(sourceID, new List<string> { sourceIDString });
            }
          }

          if (either > 0)
          {
            if (sourceIDToGlobalIDDictionary.TryGetValue(either,
                                                         out var junctionGlobalIDs))
            {
              junctionGlobalIDs.Add(eitherSourceIDString);
            }
            else
            {
              sourceIDToGlobalIDDictionary.Add(either,
                                               new List<string> { eitherSourceIDString });
            }
          }

          // Edge and junction helpers are appended in pairs, so CreatePath can read them at the
          // same index.
          edgeHelpers.Add(new ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom.EdgeElementHelper(
                            sourceID, new Guid(sourceIDString), percentAlong,
                            positionFrom, firstUnit, lastUnit));

          junctionHelpers.Add(new ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom.JunctionElementHelper(
                                either, new Guid(eitherSourceIDString), terminalID, jFirstUnit,
                                jLastUnit));
        }
      }

      return new ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom.PathHelper(pathID, pathOrderID, startSourceID, startGlobalID, startTerminalID,
                           startPercentAlong, startFirstUnit, startLastUnit, stopSourceID,
                           stopGlobalID, stopTerminalID, stopPercentAlong, stopFirstUnit,
                           stopLastUnit, geometry, edgeHelpers, junctionHelpers);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private TracePath CreatePath(ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom.PathHelper pathHelper,
      Dictionary<int, List<Element>> sourceIDToElementsDictionary)
    {
      // Assembles a path as CollectInfoForPathConstruction does, except that start and stop come
      // only from the queried elements. The dictionary indexer throws KeyNotFoundException if a
      // source id was never queued.
      if (pathHelper == null || pathHelper.StartSourceID == -1)
      {
        return null;
      }

      var startElement = sourceIDToElementsDictionary[pathHelper.StartSourceID]
        .First(element => element.GlobalID == pathHelper.StartGlobalID);

      // Terminal is set only for positive ids and percent along only for non-negative values.
      // Telecom unit ranges are always overwritten on the shared element.
      if (pathHelper.StartTerminalID > 0)
      {
        startElement.Terminal =
          UtilityNetwork.Definition.GetTerminal(pathHelper.StartTerminalID);
      }

      if (pathHelper.StartPercentAlong >= 0d)
      {
        startElement.PercentAlongEdge = pathHelper.StartPercentAlong;
      }

      if (startElement is TelecomElement tStart)
      {
        tStart.FirstUnit = pathHelper.StartFirstUnit;
        tStart.LastUnit = pathHelper.StartLastUnit;
      }

      var endElement = sourceIDToElementsDictionary[pathHelper.StopSourceID]
        .First(element => element.GlobalID == pathHelper.StopGlobalID);

      if (pathHelper.StopTerminalID > 0)
      {
        endElement.Terminal =
          UtilityNetwork.Definition.GetTerminal(pathHelper.StopTerminalID);
      }

      if (pathHelper.StopPercentAlong >= 0d)
      {
        endElement.PercentAlongEdge = pathHelper.StopPercentAlong;
      }

      if (endElement is TelecomElement tStop)
      {
        tStop.FirstUnit = pathHelper.StopFirstUnit;
        tStop.LastUnit = pathHelper.StopLastUnit;
      }

      var pathConnectivities = new List<PathConnectivity>();

      // Each index pairs an edge with a junction. A non-positive source id on either side gives
      // null in the PathConnectivity, and the elements found here are shared with every other path
      // and section in this result.
      for (var i = 0; i < pathHelper.EdgeElementHelpers.Count; i++)
      {
        var edgeHelper = pathHelper.EdgeElementHelpers[i];
        var junctionHelper = pathHelper.JunctionElementHelpers[i];

        Element edgeElement;

        if (edgeHelper.SourceID > 0)
        {
          edgeElement = sourceIDToElementsDictionary[edgeHelper.SourceID].First(element =>
                                                                                  element.GlobalID == edgeHelper.GlobalID);

          edgeElement.PositionFrom = edgeHelper.PositionFrom;
          edgeElement.PositionTo = edgeHelper.PositionTo;

          if (edgeElement is TelecomElement tEdge)
          {
            tEdge.FirstUnit = edgeHelper.FirstUnit;
            tEdge.LastUnit = edgeHelper.LastUnit;
          }
        }
        else
        {
          edgeElement = null;
        }

        Element junctionElement;

        if (junctionHelper.SourceID > 0)
        {
          junctionElement = sourceIDToElementsDictionary[junctionHelper.SourceID].First(
            element => element.GlobalID == junctionHelper.GlobalID);

          // As in path results, a junction's terminal is assigned whatever its terminal id is,
          // while start and stop terminals need a positive id.
          junctionElement.Terminal = UtilityNetwork.Definition.GetTerminal(junctionHelper.TerminalID);

          if (junctionElement is TelecomElement tJunction)
          {
            tJunction.FirstUnit = junctionHelper.FirstUnit;
            tJunction.LastUnit = junctionHelper.LastUnit;
          }
        }
        else
        {
          junctionElement = null;
        }

        pathConnectivities.Add(new PathConnectivity(edgeElement, junctionElement));
      }

      return new TracePath(pathHelper, startElement, endElement,
                           pathConnectivities.AsReadOnly());
    }

    #endregion Internal methods
  }
}
