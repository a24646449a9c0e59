using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Geometry;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
  /// <summary>
  /// Represents an object that is used to query and create <c>Circuits</c> in the utility network.
  /// </summary>
  /// <remarks>
  /// <para>This class is thread-safe and can be used by multiple threads concurrently,
  /// however there are limits on the COM threading model. <see href="https://docs.microsoft.com/en-us/dotnet/standard/native-interop/cominterop#com-threading-and-thread-affinity"/></para>
  /// </remarks>
  public sealed class CircuitManager : CoreObjectsBase
  {
    #region Member variables

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly ArcGIS.Core.Data.UtilityNetwork.UtilityNetwork _utilityNetwork = null;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly TelecomDomainNetwork _telecomDomainNetwork = null;

    #endregion

    #region Private methods

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      // An empty CLSID tells the base class no COM object is created from a class ID; the instance
      // is only ever attached to an existing handle.
      return Guid.Empty;
    }

    #endregion

    #region Ctors

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal CircuitManager(IntPtr circuitManagerHandle, ArcGIS.Core.Data.UtilityNetwork.UtilityNetwork utilityNetwork, TelecomDomainNetwork telecomDomainNetwork)
    {
      // A zero handle is rejected before Attach so no manager wraps a null native object.
      if (circuitManagerHandle == IntPtr.Zero)
        throw new ArgumentException(string.Empty, nameof(circuitManagerHandle));

      Attach(circuitManagerHandle);

      _utilityNetwork = utilityNetwork;
      _telecomDomainNetwork = telecomDomainNetwork;
    }

    #endregion

    #region Public methods

    /// <summary>
    /// The telecom domain network that this class is defined for.
    /// </summary>
    public TelecomDomainNetwork TelecomDomainNetwork
    {
      get
      {
        return _telecomDomainNetwork;
      }
    }

    /// <summary>
    /// Queries the names of circuits for a given circuit location and search type.
    /// </summary>
    /// <param name="circuitLocation">The circuit location that the query will use.</param>
    /// <param name="circuitQueryType">What type of circuit the query will search for.</param>
    /// <param name="returnConsumerCircuits">If <paramref name="circuitQueryType"/> is <see cref="CircuitQueryType.Subcircuit"/>, setting this
    /// to true will return consumer circuits that use the subcircuit.</param>
    /// <returns>The names of any circuits that match the query conditions.</returns>
    /// <exception cref="GeodatabaseNotFoundOnServerException">The target database doesn't have the schema created
    /// with a descriptive exception error message.</exception>
    public IReadOnlyList<string> GetCircuitNames(CircuitLocation circuitLocation, CircuitQueryType circuitQueryType, bool returnConsumerCircuits)
    {
      // Every public call checks the wrapper state first, then arguments, then the edit session,
      // before any native call.
      ValidateCall();
      GeodatabaseUtil.ThrowIfArgumentIsNull(circuitLocation, nameof(circuitLocation));
      // Casting an arbitrary int to the enum compiles, so undefined values are rejected here
      // rather than passed to native code as an unknown query type.
      if (!Enum.IsDefined(typeof(CircuitQueryType), circuitQueryType))
      {
        throw new ArgumentOutOfRangeException(nameof(circuitQueryType));
      }

      try
      {
        string[] circuitNames;
        // The network source ID is narrowed to short for the native call; an ID above 32767 would
        // wrap.
        Interop.CircuitManager.CircuitManager_GetCircuitNames(Handle, circuitLocation.GlobalID, (short)circuitLocation.NetworkSource.ID, circuitLocation.FirstUnit,
          circuitLocation.LastUnit, (int)circuitQueryType, returnConsumerCircuits, out circuitNames);

        // Native code may return no array when nothing matches; callers always receive an empty
        // list, never null.
        if (circuitNames == null)
          return new List<string>(0).AsReadOnly();

        return circuitNames.ToList().AsReadOnly();
      }
      catch (COMException ex)
      {
        // COM failures are rethrown as geodatabase exceptions so callers never see raw HRESULTs.
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Queries for all <see cref="Circuit"/>s that match the queries parameters.
    /// </summary>
    /// <param name="circuitLocation">The circuit location that the query will use.</param>
    /// <param name="circuitQueryType">What type of circuit the query will search for.</param>
    /// <param name="returnConsumerCircuits">If <paramref name="circuitQueryType"/> is <see cref="CircuitQueryType.Subcircuit"/>, setting this
    /// to true will return consumer circuits that use the subcircuit.</param>
    /// <returns>A read-only list of circuits that match the query.</returns>
    /// <exception cref="GeodatabaseNotFoundOnServerException">The target database doesn't have the schema created
    /// with a descriptive exception error message.</exception>
    /// <exception cref="ArcGIS.Core.Data.UnknownSchemaVersionOnServerException">The database's schema version is out-of-date and cannot be used.</exception>
    public IReadOnlyList<Circuit> GetCircuits(CircuitLocation circuitLocation, CircuitQueryType circuitQueryType, bool returnConsumerCircuits)
    {
      ValidateCall();
      GeodatabaseUtil.ThrowIfArgumentIsNull(circuitLocation, nameof(circuitLocation));
      if (!Enum.IsDefined(typeof(CircuitQueryType), circuitQueryType))
      {
        throw new ArgumentOutOfRangeException(nameof(circuitQueryType));
      }

      try
      {
        string[] circuitNames, circuitGlobalIDs;
        int[] circuitQueryType2;
        bool[] isSectioned;
        int[] circuitType;
        double[] startX, startY;
        bool[] includesConsumerCircuits;
        short[] locationType;
        string[] globalID;
        short[] networkSourceIDs, firstUnits, lastUnits;
        string[] subcircuitNames;
        short[] startNetworkSourceIDs, endNetworkSourceIDs;
        string[] startGlobalIDs, endGlobalIDs, providerIDs;
        // The native call returns parallel arrays, one row per circuit, location or subcircuit;
        // TelecomUtil reassembles them into objects.
        Interop.CircuitManager.CircuitManager_GetCircuits(Handle, circuitLocation.GlobalID, (short)circuitLocation.NetworkSource.ID, circuitLocation.FirstUnit,
          circuitLocation.LastUnit, (int)circuitQueryType, returnConsumerCircuits,
          out circuitNames, out circuitGlobalIDs, out circuitQueryType2,
          out isSectioned, out circuitType, out startX, out startY,
          out includesConsumerCircuits, out locationType, out globalID,
          out networkSourceIDs, out firstUnits, out lastUnits,
          out subcircuitNames,
          out startNetworkSourceIDs, out endNetworkSourceIDs,
          out startGlobalIDs, out endGlobalIDs, out providerIDs);

        return TelecomUtil.ConstructCircuitList(_utilityNetwork, _telecomDomainNetwork,
          circuitNames, circuitGlobalIDs,
          circuitQueryType2, isSectioned,
          circuitType, startX, startY,
          includesConsumerCircuits, locationType, globalID,
          networkSourceIDs, firstUnits, lastUnits,
          subcircuitNames,
          startNetworkSourceIDs, endNetworkSourceIDs,
          startGlobalIDs, endGlobalIDs, providerIDs);
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Queries for a list of circuits given a list of circuit names.
    /// </summary>
    /// <param name="circuitNames">The circuits to fetch from the geodatabase.</param>
    /// <returns>A read-only list of circuits that match the collection of names.  The matching is case-insensitive.</returns>
    /// <exception cref="UnknownSchemaVersionOnServerException">The database's schema version is out-of-date and cannot be used.</exception>
    /// <exception cref="ArgumentNullException">The list of circuit names must not be null.</exception>
    /// <exception cref="ArgumentException">The collection providing circuit names must not be empty.</exception>
    public IReadOnlyList<Circuit> GetCircuits(IEnumerable<string> circuitNames)
    {
      ValidateCall();
      GeodatabaseUtil.ThrowIfArgumentIsNull(circuitNames, nameof(circuitNames));
      // Any() enumerates the sequence once and ToArray enumerates it again, so a one-shot
      // enumerable passed in would reach native code empty.
      if (!circuitNames.Any())
        throw new ArgumentException("There must be at least one circuit name to query for.");

      try
      {
        string[] circuitNames2, circuitGlobalIDs;
        int[] circuitQueryType2;
        bool[] isSectioned;
        int[] circuitType;
        double[] startX, startY;
        bool[] includesConsumerCircuits;
        short[] locationType;
        string[] globalID;
        short[] networkSourceIDs, firstUnits, lastUnits;
        string[] subcircuitNames;
        short[] startNetworkSourceIDs, endNetworkSourceIDs;
        string[] startGlobalIDs, endGlobalIDs, providerIDs;
        Interop.CircuitManager.CircuitManager_GetCircuitsFromNames(Handle, circuitNames.ToArray(),
          out circuitNames2, out circuitGlobalIDs,
          out circuitQueryType2, out isSectioned,
          out circuitType, out startX, out startY,
          out includesConsumerCircuits, out locationType, out globalID,
          out networkSourceIDs, out firstUnits, out lastUnits,
          out subcircuitNames,
          out startNetworkSourceIDs, out endNetworkSourceIDs,
          out startGlobalIDs, out endGlobalIDs, out providerIDs);

        return TelecomUtil.ConstructCircuitList(_utilityNetwork, _telecomDomainNetwork,
          circuitNames2, circuitGlobalIDs,
          circuitQueryType2, isSectioned,
          circuitType, startX, startY,
          includesConsumerCircuits, locationType, globalID,
          networkSourceIDs, firstUnits, lastUnits,
          subcircuitNames,
          startNetworkSourceIDs, endNetworkSourceIDs,
          startGlobalIDs, endGlobalIDs, providerIDs);
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Creates a circuit in the telecom network.
    /// </summary>
    /// <param name="circuit">The circuit to create.</param>
    /// <exception cref="ArgumentNullException">The <paramref name="circuit"/> must not be null.</exception>
    /// <exception cref="ArgumentException">Circuits that are sectioned must not have a start and stop location, and conversely.</exception>
    /// <exception cref="ArgumentException">Circuit sections must all have either a (start, stop) pair or a subcircuit instance.</exception>
    /// <exception cref="NotSupportedException">There is currently an editing operation running.</exception>
    public void Create(Circuit circuit)
    {
      EditCircuit(circuit, true);
    }

    /// <summary>
    /// Edits an existing circuit in the geodatabase.
    /// </summary>
    /// <param name="circuit">The edited circuit to save to the geodatabase.</param>
    /// <exception cref="ArgumentNullException">The <paramref name="circuit"/> must not be null.</exception>
    /// <exception cref="ArgumentException">Circuits that are sectioned must not have a start and stop location, and conversely.</exception>
    /// <exception cref="ArgumentException">Circuit sections must all have either a (start, stop) pair or a subcircuit instance.</exception>
    /// <exception cref="NotSupportedException">There is currently an editing operation running.</exception>
    public void Alter(Circuit circuit)
    {
      EditCircuit(circuit, false);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private void EditCircuit(Circuit circuit, bool isCreateOperation)
    {
      ValidateCall();
      GeodatabaseUtil.ThrowIfArgumentIsNull(circuit, nameof(circuit));
      // Create and Alter both need an open edit session; the check runs before any validation of
      // the circuit contents.
      TelecomUtil.ThrowIfEditingIsNotInProgress(_utilityNetwork);

      ValidateCircuit(circuit);

      // Populate circuit sections list.
      bool isSectioned = circuit.IsSectioned;
      // Section arrays are sized from the dictionary only when sectioned; otherwise they are
      // zero-length but still non-null for the native call.
      int sectionCount = isSectioned && circuit.CircuitSections != null ? circuit.CircuitSections.Keys.Count() : 0;
      short networkSrcID1, networkSrcID2, firstUnit1, firstUnit2, lastUnit1, lastUnit2;
      Guid sourceGlobalID, stopGlobalID;
      string connectedSections;
      int[] internalSectionIDs = new int[sectionCount];
      int[] sectionTypes = new int[sectionCount];
      string[] sectionGlobalIDs = new string[sectionCount];
      string[] startGlobalIDs = new string[sectionCount], stopGlobalIDs = new string[sectionCount], subcircuitGlobalIDs = new string[sectionCount], subcircuitProviderIDs = new string[sectionCount];
      string[] subcircuitNames = new string[sectionCount];
      short[] startNetworkSrcIDs = new short[sectionCount], stopNetworkSrcIDs = new short[sectionCount];
      short[] startFirstUnit = new short[sectionCount], startLastUnit = new short[sectionCount];
      short[] stopFirstUnit = new short[sectionCount], stopLastUnit = new short[sectionCount];
      bool[] hasStartStopLocations = new bool[sectionCount];
      if (isSectioned)
      {
        // -1 and an empty Guid in the top-level start and stop slots mark them as unused for
        // sectioned circuits.
        networkSrcID1 = networkSrcID2 = firstUnit1 = firstUnit2 = lastUnit1 = lastUnit2 = -1;

        sourceGlobalID = stopGlobalID = Guid.Empty;

        int currSectionID;
        // New circuits number fresh sections from 1; on alter, fresh numbers start past the
        // highest existing ID. Example: existing IDs 1, 2, 3 give new sections 4, 5.
        if (isCreateOperation)
        {
          currSectionID = 1;
        }
        else
        {
          // If every key still has the default ID -1, Max gives -1, so the counter becomes 0 and
          // is raised to 1 below.
          currSectionID = circuit.CircuitSections.Keys.Select(section => section.SectionID).DefaultIfEmpty(0).Max() + 1;
          if (currSectionID < 1)
            currSectionID = 1;
        }

        Dictionary<int, List<int>> connections = new Dictionary<int, List<int>>();

        // All internal IDs must be assigned before the connection loop, because a section's
        // neighbours may appear later in the dictionary and their IDs are read there.
        foreach (CircuitSection section in circuit.CircuitSections.Keys)
        {
          // Sections keep a positive SectionID; sections with none draw the next free number.
          section.SectionIDInternal = section.SectionID > 0 ? section.SectionID : currSectionID++;
        }

        int index = 0;
        foreach (var kvp in circuit.CircuitSections)
        {
          // This null check runs only after the ID loop above, which already dereferenced every
          // key.
          CircuitSection section = kvp.Key ?? throw new ArgumentNullException(nameof(circuit), "The circuit must not contain null values in the circuit sections.");
          if (kvp.Value == null)
            throw new ArgumentNullException(nameof(circuit), "The circuit must not contain null values in the circuit sections.");

          // Rejects sections that mix a start and stop location with a subcircuit, or that have
          // neither, and records which kind each is.
          ValidateCircuitSection(section, out hasStartStopLocations[index]);

          // Verified the section passed has values that are not null.
          sectionGlobalIDs[index] = section.GlobalID.ToString("B").ToUpper();
          internalSectionIDs[index] = section.SectionIDInternal;
          sectionTypes[index] = (int)section.Type;
          if (section.StartLocation != null || section.StopLocation != null)
          {
            if (section.StartLocation == null || section.StopLocation == null)
              throw new ArgumentException("All circuit sections that have a start location must also have a stop location and vice-versa.");

            startNetworkSrcIDs[index] = (short)section.StartLocation.NetworkSource.ID;
            startGlobalIDs[index] = section.StartLocation.GlobalID.ToString("B");
            startFirstUnit[index] = section.StartLocation.FirstUnit;
            startLastUnit[index] = section.StartLocation.LastUnit;
            stopNetworkSrcIDs[index] = (short)section.StopLocation.NetworkSource.ID;
            stopGlobalIDs[index] = section.StopLocation.GlobalID.ToString("B");
            stopFirstUnit[index] = section.StopLocation.FirstUnit;
            stopLastUnit[index] = section.StopLocation.LastUnit;
          }
          else if (section.Subcircuit != null)
          {
            subcircuitNames[index] = section.Subcircuit.Name;
            subcircuitGlobalIDs[index] = section.Subcircuit.GlobalID.ToString("B");
            subcircuitProviderIDs[index] = section.Subcircuit.ProviderID.ToString("B");
          }
          else
          {
            // Shouldn't ever run because this is caught by the ValidateCircuitSection method call, but just in case...
            throw new ArgumentException("The circuit's sections must all either have both a start and stop point or have a subcircuit.", nameof(circuit));
          }

          // Want the sections that are touching *second* below.
          List<int> toSectionIDs = new List<int>();
          foreach (CircuitSection section2 in kvp.Value)
          {
            if (section2 == null)
              throw new ArgumentNullException(nameof(circuit), "The circuit must not contain null values in the circuit sections.");
            
            toSectionIDs.Add(section2.SectionIDInternal);
          }
          // Add throws on a duplicate key, so two sections sharing one positive SectionID fail
          // here.
          connections.Add(section.SectionIDInternal, toSectionIDs);

          index++;
        }

        // Connections go to native code as JSON mapping each section ID to the IDs it touches,
        // e.g. {"1":[2],"2":[3]}.
        connectedSections = JsonConvert.SerializeObject(connections);
      }
      else
      {
        // A non-sectioned circuit may omit either end; a missing end is sent as -1 values and an
        // empty Guid.
        if (circuit.StartLocation == null)
        {
          networkSrcID1 = firstUnit1 = lastUnit1 = -1;
          sourceGlobalID = Guid.Empty;
        }
        else
        {
          networkSrcID1 = (short)circuit.StartLocation.NetworkSource.ID;
          sourceGlobalID = circuit.StartLocation.GlobalID;
          firstUnit1 = circuit.StartLocation.FirstUnit;
          lastUnit1 = circuit.StartLocation.LastUnit;
        }

        if (circuit.StopLocation == null)
        {
          networkSrcID2 = firstUnit2 = lastUnit2 = -1;
          stopGlobalID = Guid.Empty;
        }
        else
        {
          networkSrcID2 = (short)circuit.StopLocation.NetworkSource.ID;
          stopGlobalID = circuit.StopLocation.GlobalID;
          firstUnit2 = circuit.StopLocation.FirstUnit;
          lastUnit2 = circuit.StopLocation.LastUnit;
        }

        // An empty string, not "{}", marks that there are no section connections.
        connectedSections = string.Empty;
      }

      // Populate subcircuits list.
      int subCircuitCount;
      string[] subNames, subGlobalIDs, subProviderIDs;
      bool[] subIsReserved;
      // Subcircuits are sent for sectioned and non-sectioned circuits alike; a null or empty list
      // becomes zero-length arrays.
      if (circuit.Subcircuits != null && circuit.Subcircuits.Count > 0)
      {
        subCircuitCount = circuit.Subcircuits.Count;
        subNames = new string[subCircuitCount];
        subGlobalIDs = new string[subCircuitCount];
        subProviderIDs = new string[subCircuitCount];
        subIsReserved = new bool[subCircuitCount];
        for (int i = 0; i < subCircuitCount; i++)
        {
          // A null entry in the list throws NullReferenceException here, not
          // ArgumentNullException.
          Subcircuit subcircuit = circuit.Subcircuits[i];
          subNames[i] = subcircuit.Name;
          subGlobalIDs[i] = subcircuit.GlobalID.ToString("B").ToUpper();
          subProviderIDs[i] = subcircuit.ProviderID.ToString("B").ToUpper();
          subIsReserved[i] = subcircuit.IsReserved;
        }
      }
      else
      {
        subCircuitCount = 0;
        subNames = Array.Empty<string>();
        subProviderIDs = Array.Empty<string>();
        subGlobalIDs = Array.Empty<string>();
        subIsReserved = Array.Empty<bool>();
      }


      try
      {
        // A null name is sent as an empty string; the native side receives no null name.
        Interop.CircuitManager.CircuitManager_EditCircuit(Handle, isCreateOperation, circuit.Name ?? string.Empty, circuit.GlobalID,
          (int)circuit.Type, circuit.IsSectioned,
          networkSrcID1, sourceGlobalID, firstUnit1, lastUnit1,
          networkSrcID2, stopGlobalID, firstUnit2, lastUnit2,
          sectionGlobalIDs, internalSectionIDs, sectionTypes, hasStartStopLocations,
          startNetworkSrcIDs, startGlobalIDs, startFirstUnit, startLastUnit,
          stopNetworkSrcIDs, stopGlobalIDs, stopFirstUnit, stopLastUnit,
          subcircuitNames, subcircuitGlobalIDs, subcircuitProviderIDs,
          connectedSections, subNames, subGlobalIDs, subIsReserved);
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>
    /// Deletes one or multiple circuits in the geodatabase from their names.
    /// </summary>
    /// <param name="circuitNames">The circuits to delete from the geodatabase.</param>
    /// <exception cref="ArgumentNullException">The collection <paramref name="circuitNames"/>> must not be null.</exception>
    /// <exception cref="ArgumentException">The collection <paramref name="circuitNames"/> must have at least one name.</exception>
    /// <exception cref="NotSupportedException">An edit session must be running to delete circuits.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.UnknownSchemaVersionOnServerException">The schema version in the database does not match the version the runtime expects.</exception>
    public void Delete(IEnumerable<string> circuitNames)
    {
      ValidateCall();
      GeodatabaseUtil.ThrowIfArgumentIsNull(circuitNames, nameof(circuitNames));
      if (!circuitNames.Any())
        throw new ArgumentException("There must be at least one circuit to delete.");
      TelecomUtil.ThrowIfEditingIsNotInProgress(_utilityNetwork);

      try
      {
        // Names are upper-cased before deletion; null names are passed through as null.
        Interop.CircuitManager.CircuitManager_DeleteCircuits(Handle, circuitNames.Select(name => name?.ToUpper()).ToArray());
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    /// <summary>
    /// Verifies one or multiple circuits in the geodatabase from their names, primarily used to validate their geometries.
    /// </summary>
    /// <param name="circuitNames">The circuits to verify.</param>
    /// <param name="synthesizeGeometries">Whether the verification tool should also create synthesized geometries in the result set.</param>
    /// <returns>A read-only list of results, one for each circuit name in <paramref name="circuitNames"/>.</returns>
    /// <exception cref="ArgumentNullException">The collection <paramref name="circuitNames"/> must not be null.</exception>
    /// <exception cref="ArgumentException">The collection <paramref name="circuitNames"/> must have at least one name.</exception>
    /// <exception cref="NotSupportedException">An edit session must be running to verify circuits.</exception>
    /// <exception cref="ArcGIS.Core.Data.Exceptions.UnknownSchemaVersionOnServerException">The schema version in the database does not match the version the runtime expects.</exception>
    public IReadOnlyList<VerifyCircuitResult> Verify(IEnumerable<string> circuitNames, bool synthesizeGeometries)
    {
      ValidateCall();
      GeodatabaseUtil.ThrowIfArgumentIsNull(circuitNames, nameof(circuitNames));
      if (!circuitNames.Any())
        throw new ArgumentException("There must be at least one circuit to verify.");
      TelecomUtil.ThrowIfEditingIsNotInProgress(_utilityNetwork);

      try
      {
        string[] names;
        // HResult error codes returned by the server.
        int[] hResults;

        // The synthesized geometries, if requested.
        IntPtr[] synthesizedGeometryHandles;
        // Verification needs an edit session as well, checked above.
        Interop.CircuitManager.CircuitManager_VerifyCircuits(Handle, circuitNames.ToArray(), synthesizeGeometries, out names, out hResults, out synthesizedGeometryHandles);

        int nameCount = names.Length;
        // If the returned arrays disagree in length, the whole result is dropped and an empty list
        // is returned rather than pairing mismatched rows.
        if (nameCount == 0 || nameCount != hResults?.Length || (synthesizeGeometries && nameCount != synthesizedGeometryHandles?.Length))
          return new List<VerifyCircuitResult>(0).AsReadOnly();

        List<VerifyCircuitResult> results = new List<VerifyCircuitResult>(nameCount);
        for (int i = 0; i < nameCount; i++)
        {
          string name = names[i];
          // A zero geometry handle gives a null geometry, so a result may carry none even when
          // synthesis was requested.
          ArcGIS.Core.Geometry.Geometry geometry = (synthesizeGeometries && synthesizedGeometryHandles[i] != IntPtr.Zero) ? Interop.CreateGeometryWrapperOnHandle(synthesizedGeometryHandles[i], false) : null;
          int hresult = hResults[i];
          // Any non-zero HRESULT counts as an issue and its message becomes the description; zero
          // gives an empty description.
          bool isIssue = (hresult != 0);
          string issueDescription = isIssue ? GeodatabaseExceptionUtil.GetErrorMessageFromHResult(hresult) : string.Empty;
          VerifyCircuitResult result = new VerifyCircuitResult(name, isIssue, issueDescription, geometry);
          results.Add(result);
        }

        return results.AsReadOnly();
      }
      catch (COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    #endregion

    #region Internal methods

    [EditorBrowsable(EditorBrowsableState.Never)]
    private static void ValidateCircuit(Circuit circuit)
    {
      // If sectioned, doesn't have (start/end).  If not sectioned, doesn't have sections.
      if (circuit.IsSectioned)
      {
        if (circuit.StartLocation != null || circuit.StopLocation != null)
          throw new ArgumentException("Sectioned circuits cannot have a start or stop location.");
        if (circuit.CircuitSections == null)
          throw new ArgumentException("Sectioned circuits must have circuit sections.", nameof(circuit));
      }
      else
      {
        // A null dictionary and an empty one are both accepted for non-sectioned circuits.
        if (circuit.CircuitSections != null && circuit.CircuitSections.Count > 0)
          throw new ArgumentException("Non-sectioned circuits cannot have circuit sections.");
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private static void ValidateCircuitSection(CircuitSection circuitSection, out bool hasStartStop)
    {
      // Verify the term (start/stop/subcircuit at play)
      if (circuitSection.StartLocation == null && circuitSection.StopLocation == null && circuitSection.Subcircuit == null)
        throw new ArgumentException("A circuit section must either have a start/stop location or a subcircuit.");

      if (circuitSection.Subcircuit != null)
      {
        // A subcircuit section must have no location at all, not even one end.
        if (circuitSection.StartLocation != null || circuitSection.StopLocation != null)
          throw new ArgumentException("A circuit section cannot have both a start/stop location and a subcircuit.");

        hasStartStop = false;
      }
      else
      {
        // Reaching this branch means at least one location is set, so exactly one missing end is
        // what is being reported.
        if (circuitSection.StartLocation == null)
          throw new ArgumentException("A circuit section with a stop location must have a start location.");
        else if (circuitSection.StopLocation == null)
          throw new ArgumentException("A circuit section with a start location must have a stop location.");

        hasStartStop = true;
      }
    }

    #endregion

  }
}
