using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using static ArcGIS.Core.Internal.Interop;
using Newtonsoft.Json;

namespace ArcGIS.Core.Data.UtilityNetwork.Telecom
{
	/// <summary>
	/// Circuit object.
	/// </summary>
	public sealed class Circuit : CoreObjectsBase
	{
		/// <summary>
		/// The reference to the parent network that the circuit object belongs to.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] private readonly UtilityNetwork _utilityNetwork;

		/// <summary>
		/// Returns an empty class identifier.
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override Guid GetCLSID()
		{
			// No class identifier is supplied for this object type, so an empty GUID is returned.
			return Guid.Empty;
		}

		/// <summary>
		/// Creates a new instance of circuit.
		/// </summary>
		/// <param name="circuitManager">The circuit manager associated with the circuit.</param>
		/// <exception cref="ArgumentNullException">
		/// If <paramref name="circuitManager"/> is null.
		/// </exception>
		/// <exception cref="GeodatabaseObjectException">
		/// If the circuit manager object cannot be interacted with.
		/// </exception>
		public Circuit(CircuitManager circuitManager)
		{
			// The null check runs before ValidateCall, since calling ValidateCall on a null
			// manager would throw NullReferenceException instead of ArgumentNullException.
			GeodatabaseUtil.ThrowIfArgumentIsNull(circuitManager, nameof(circuitManager));
			circuitManager.ValidateCall();

			try
			{
				// The native circuit is built through the manager's handle. The network reference
				// is stored only once construction succeeds, so a failed call leaves no half-built
				// object.
				Attach(Internal.Interop.CircuitManager.CircuitManager_ConstructCircuit(circuitManager.Handle));
				_utilityNetwork = circuitManager.UtilityNetwork;
			}
			catch (System.Runtime.InteropServices.COMException exception)
			{
				// COM failures from the native layer are turned into geodatabase exceptions, so
				// callers never see a raw COMException. Every interop call below follows this
				// pattern.
				throw GeodatabaseExceptionUtil.TranslateException(exception);
			}
		}

		/// <summary>
		/// Creates a new instance of circuit.
		/// </summary>
		/// <invalidplatforms invalid="Server" element="Discontinuity.Telecom.UnitObjects"/>
		/// <param name="circuitHandle">Pointer to a circuit.</param>
		/// <exception cref="Exception">
		/// If the circuit object cannot be interacted with.
		/// </exception>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Circuit(IntPtr circuitHandle, UtilityNetwork utilityNetwork)
		{
			// A zero handle would attach this object to nothing, so it is rejected before Attach
			// runs.
			if (circuitHandle == IntPtr.Zero)
			{
				throw new Exception(@"The circuit is invalid.");
			}

			Attach(circuitHandle);
			_utilityNetwork = utilityNetwork;
		}

		#region basic circuit information

		/// <summary>
		/// Retrieves the globally unique identifier value.
		/// </summary>
		/// <exception cref="GeodatabaseGeneralException">
		/// An error occurred while processing the operation.
		/// </exception>
		/// <exception cref="GeodatabaseObjectException">
		/// If the circuit object cannot be interacted with.
		/// </exception>
		public Guid GetGlobalID()
		{
			ValidateCall();

			try
			{
				return Internal.Interop.Circuit.Circuit_GetGlobalID(Handle);
			}
			catch (System.Runtime.InteropServices.COMException exception)
			{
				throw GeodatabaseExceptionUtil.TranslateException(exception);
			}
		}

		/// <summary>
		/// Sets the globally unique identifier value.
		/// </summary>
		/// <invalidplatforms invalid="Server" element="Discontinuity.Telecom.UnitObjects"/>
		/// <param name="globalID">GlobalID value for the circuit.</param>
		/// <exception cref="ArgumentException">
		/// If the globalID is an empty <see cref="Guid"/>.
		/// </exception>
		/// <exception cref="GeodatabaseGeneralException">
		/// An error occurred while processing the operation.
		/// </exception>
		/// <exception cref="GeodatabaseObjectException">
		/// If the circuit object cannot be interacted with.
		/// </exception>
		public void SetGlobalID(Guid globalID)
		{
			ValidateCall();

			// An empty GUID cannot identify a circuit, so it is rejected before any native call is
			// made.
			if (globalID == Guid.Empty)
			{
				throw new ArgumentException(@"The globalID cannot be empty.");
			}

			try
			{
				Internal.Interop.Circuit.Circuit_SetGlobalID(Handle, globalID);
			}
			catch (System.Runtime.InteropServices.COMException exception)
			{
				throw GeodatabaseExceptionUtil.TranslateException(exception);
			}
		}

		/// <summary>
		/// Retrieves the name.
		/// </summary>
		/// <exception cref="GeodatabaseGeneralException">
		/// If an error occurred while processing the operation.
		/// </exception>
		/// <exception cref="GeodatabaseObjectException">
		/// If the circuit object cannot be interacted with.
		/// </exception>
		public string GetName()
		{
			ValidateCall();

			try
			{
				return Internal.Interop.Circuit.Circuit_GetName(Handle);
			}
			catch (System.Runtime.InteropServices.COMException exception)
			{
				throw GeodatabaseExceptionUtil.TranslateException(exception);
			}
		}

		/// <summary>
		/// Sets the name.
		/// </summary>
		/// <invalidplatforms invalid="Server" element="Discontinuity.Telecom.UnitObjects"/>
		/// <param name="name">Name for the circuit.</param>
		/// <exception cref="GeodatabaseGeneralException">
		/// If an error occurred while processing the operation.
		/// </exception>
		/// <exception cref="GeodatabaseObjectException">
		/// If the circuit object cannot be interacted with.
		/// </exception>
		public void SetName(string name)
		{
			ValidateCall();

			try
			{
				Internal.Interop.Circuit.Circuit_SetName(Handle, name);
			}
			catch (System.Runtime.InteropServices.COMException exception)
			{
				throw GeodatabaseExceptionUtil.TranslateException(exception);
			}
		}

		/// <summary>
		/// Retrieves the type for the circuit.
		/// </summary>
		/// <exception cref="GeodatabaseGeneralException">
		/// An error occurred while processing the operation.
		/// </exception>
		/// <exception cref="GeodatabaseObjectException">
		/// If the circuit object cannot be interacted with.
		/// </exception>
		public CircuitType GetCircuitType()
		{
			ValidateCall();

			try
			{
				return (CircuitType) Internal.Interop.Circuit.Circuit_GetType(Handle);
			}
			catch (System.Runtime.InteropServices.COMException exception)
			{
				throw GeodatabaseExceptionUtil.TranslateException(exception);
			}
		}

		/// <summary>
		/// Sets the type for the circuit.
		/// </summary>
		/// <invalidplatforms invalid="Server" element="Discontinuity.Telecom.UnitObjects"/>
		/// <param name="circuitType">Circuit type to assign to the circuit.</param>
		/// <exception cref="InvalidEnumArgumentException">
		/// If the <paramref name="circuitType"/> has an invalid value.
		/// </exception>
		/// <exception cref="GeodatabaseGeneralException">
		/// An error occurred while processing the operation.
		/// </exception>
		/// <exception cref="GeodatabaseObjectException">
		/// If the circuit object cannot be interacted with.
		/// </exception>
		public void SetCircuitType(CircuitType circuitType)
		{
			ValidateCall();
			// The enum is checked before the cast to int, so an undefined value such as
			// (CircuitType)99 never reaches the native layer.
			GeodatabaseUtil.ThrowIfEnumIsInvalid(typeof(CircuitType), circuitType);

			try
			{
				Internal.Interop.Circuit.Circuit_SetType(Handle, (int) circuitType);
			}
			catch (System.Runtime.InteropServices.COMException exception)
			{
				throw GeodatabaseExceptionUtil.TranslateException(exception);
			}
		}

		#endregion

		#region sectioning

		/// <summary>
		/// Checks if sectioning has been turned on.
		/// </summary>
		/// <remarks>
		/// An important caveat here is that while turning sectioning on and off there is no
		/// automatic logic run to compute sections as this logic will vary based up on the data model.
		/// </remarks>
		/// <exception cref="GeodatabaseGeneralException">
		/// An error occurred while processing the operation.
		/// </exception>
		/// <exception cref="GeodatabaseObjectException">
		/// If the circuit object cannot be interacted with.
		/// </exception>
		public bool IsSectioned()
		{
			ValidateCall();

			try
			{
				return Internal.Interop.Circuit.Circuit_IsSectioned(Handle);
			}
			catch (System.Runtime.InteropServices.COMException exception)
			{
				throw GeodatabaseExceptionUtil.TranslateException(exception);
			}
		}

		/// <summary>
		/// Marks the circuit as being able to be sectioned.
		/// </summary>
		/// <invalidplatforms invalid="Server" element="Discontinuity.Telecom.UnitObjects"/>
		/// <param name="isSectioned">Should the circuit be marked as being sectioned?</param>
		/// <remarks>
		/// An important caveat here is that while turning sectioning on and off there is no
		/// automatic logic run to compute sections as this logic will vary based up on the data model.
		/// </remarks>
		/// <exception cref="GeodatabaseGeneralException">
		/// An error occurred while processing the operation.
		/// </exception>
		/// <exception cref="GeodatabaseObjectException">
		/// If the circuit object cannot be interacted with.
		/// </exception>
		public void SetSectioned(bool isSectioned)
		{
			ValidateCall();

			try
			{
				Internal.Interop.Circuit.Circuit_SetSectioned(Handle, isSectioned);
			}
			catch (System.Runtime.InteropServices.COMException exception)
			{
				throw GeodatabaseExceptionUtil.TranslateException(exception);
			}
		}

		#endregion

		#region circuit locations

		/// <summary>
		/// Retrieves the location of the beginning of the circuit.
		/// </summary>
		/// <returns>A circuit location.</returns>
		/// <exception cref="GeodatabaseGeneralException">
		/// An error occurred while processing the operation.
		/// </exception>
		/// <exception cref="GeodatabaseObjectException">
		/// If the circuit object cannot be interacted with.
		/// </exception>
		public CircuitLocation GetStartLocation()
		{
			ValidateCall();

			// The two flags choose which end to read: true, true reads the start and true, false
			// reads the stop. The network reference is passed so the returned location can resolve
			// its network source.
			return TelecomUtil.GetCircuitLocation(Handle, _utilityNetwork, true, true);
		}

		/// <summary>
		/// Sets the location for the beginning of the circuit.
		/// </summary>
		/// <invalidplatforms invalid="Server" element="Discontinuity.Telecom.UnitObjects"/>
		/// <param name="startLocation">The start location of the circuit.</param>
		/// <exception cref="ArgumentException">
		/// If the <paramref name="startLocation"/> does not have a valid network source or global ID defined.
		/// </exception>
		/// <exception cref="GeodatabaseGeneralException">
		/// An error occurred while processing the operation.
		/// </exception>
		/// <exception cref="GeodatabaseObjectException">
		/// If the circuit object cannot be interacted with.
		/// </exception>
		/// <exception cref="GeodatabaseTableException">
		/// OR the network source does not reside in the associated network.
		/// OR the network source does is not valid.
		/// </exception>
		public void SetStartLocation(CircuitLocation startLocation)
		{
			// This setter calls no ValidateCall here, unlike GetStartLocation. The flags match the
			// getter: true, true writes the start location.
			TelecomUtil.SetCircuitLocation(Handle, startLocation, true, true);
		}

		/// <summary>
		/// Retrieves the location of the end of the circuit.
		/// </summary>
		/// <returns>A circuit location.</returns>
		/// <exception cref="GeodatabaseGeneralException">
		/// An error occurred while processing the operation.
		/// </exception>
		/// <exception cref="GeodatabaseObjectException">
		/// If the circuit object cannot be interacted with.
		/// </exception>
		public CircuitLocation GetStopLocation()
		{
			ValidateCall();

			return TelecomUtil.GetCircuitLocation(Handle, _utilityNetwork, true, false);
		}

		/// <summary>
		/// Sets the location for the end of the circuit.
		/// </summary>
		/// <invalidplatforms invalid="Server" element="Discontinuity.Telecom.UnitObjects"/>
		/// <param name="stopLocation">The stop location of the circuit.</param>
		/// <exception cref="ArgumentException">
		/// If the <paramref name="stopLocation"/> does not have a valid network source or global ID defined.
		/// </exception>
		/// <exception cref="GeodatabaseGeneralException">
		/// An error occurred while processing the operation.
		/// </exception>
		/// <exception cref="GeodatabaseObjectException">
		/// If the circuit object cannot be interacted with.
		/// </exception>
		/// <exception cref="GeodatabaseTableException">
		/// OR the network source does not reside in the associated network.
		/// OR the network source does is not valid.
		/// </exception>
		public void SetStopLocation(CircuitLocation stopLocation)
		{
			// The flags true, false write the stop end, mirroring GetStopLocation.
			TelecomUtil.SetCircuitLocation(Handle, stopLocation, true, false);
		}

		#endregion

		#region circuit sections

		/// <summary>
		/// When applicable, returns the circuit sections of the circuit.
		/// </summary>
		/// <returns>
		/// The result of the query.
		/// </returns>
		/// <exception cref="GeodatabaseGeneralException">
		/// An error occurred while processing the operation.
		/// </exception>
		/// <exception cref="GeodatabaseObjectException">
		/// If the circuit object cannot be interacted with.
		/// </exception>
		public IReadOnlyDictionary<CircuitSection, List<CircuitSection>> GetCircuitSections()
		{
			ValidateCall();

			try
			{
				Internal.Interop.Circuit.Circuit_GetCircuitSections(Handle, out IntPtr[] circuitSectionArray,
					out int[] circuitSectionIDs, out string circuitSectionGraph);

				// If any of the three native outputs is missing or empty, the result is an empty
				// dictionary rather than an error.
				if (circuitSectionArray is not {Length: > 0} ||
					circuitSectionIDs is not {Length: > 0} ||
					string.IsNullOrEmpty(circuitSectionGraph))
				{
					return new Dictionary<CircuitSection, List<CircuitSection>>();
				}

				// Dictionary mapping each circuit section ID to its corresponding CircuitSection.
				Dictionary<int, CircuitSection> internalCircuitSectionMap = 
					new Dictionary<int, CircuitSection>(circuitSectionArray.Length);
				
				// Create the CircuitSection objects keyed by their section IDs.
				for (int i = 0; i < circuitSectionArray.Length; i++)
				{
					// The two native arrays are paired by index: circuitSectionIDs[i] is the ID of
					// circuitSectionArray[i]. A repeated ID makes Add throw ArgumentException.
					internalCircuitSectionMap.Add(circuitSectionIDs[i], new CircuitSection(circuitSectionArray[i], _utilityNetwork));
				}

				Dictionary<CircuitSection, List<CircuitSection>> cachedCircuitSectionAdjacencyMap = new Dictionary<CircuitSection, List<CircuitSection>>();
				
				// Using the JSON string data store each CircuitSection with its adjacent circuit sections.
				Dictionary<int, List<int>> circuitSectionIDsAdjacencyMap = 
					JsonConvert.DeserializeObject<Dictionary<int, List<int>>>(circuitSectionGraph);
				// The graph is JSON that maps a section ID to the IDs of its adjacent sections,
				// for example {"1":[2,3],"2":[]}. An ID missing from the handle map makes the
				// indexer throw KeyNotFoundException.
				foreach (KeyValuePair<int, List<int>> keyValuePair in circuitSectionIDsAdjacencyMap)
				{
					List<CircuitSection> circuitSections = new List<CircuitSection>(keyValuePair.Value.Count);
					foreach (int i in keyValuePair.Value)
					{
						// The same CircuitSection instance is reused wherever an ID appears, so a
						// key and an adjacency entry for ID 2 refer to the same object.
						circuitSections.Add(internalCircuitSectionMap[i]);
					}

					cachedCircuitSectionAdjacencyMap.Add(internalCircuitSectionMap[keyValuePair.Key], circuitSections);
				}

				// The caller gets a read-only view, so the returned map cannot be changed.
				return cachedCircuitSectionAdjacencyMap.AsReadOnly();
			}
			catch (System.Runtime.InteropServices.COMException exception)
			{
				throw GeodatabaseExceptionUtil.TranslateException(exception);
			}
		}

		/// <summary>
		/// Assigns the circuit sections to the circuit.
		/// </summary>
		/// <invalidplatforms invalid="Server" element="Discontinuity.Telecom.UnitObjects"/>
		/// <param name="circuitSections">
		/// A dictionary of circuit sections.
		/// The key is a <see cref="CircuitSection"/> and the value is the direct from trace downstream adjacent circuit sections.
		/// If there are no downstream adjacency defined, a empty list should be used <c>new List&lt;CircuitSection&gt;()</c>.
		/// </param>
		/// <exception cref="GeodatabaseGeneralException">
		/// An error occurred while processing the operation.
		/// </exception>
		/// <exception cref="GeodatabaseObjectException">
		/// If the circuit object cannot be interacted with.
		/// </exception>
		/// <exception cref="ArgumentNullException">
		/// If a <see cref="CircuitSection"/> is null.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// If no circuit section IDs could be derived from the supplied <see cref="CircuitSection"/> inputs.
		/// OR the circuit sections have a null list of circuit sections.
		/// </exception>
		public void SetCircuitSections(IReadOnlyDictionary<CircuitSection, List<CircuitSection>> circuitSections)
		{
			ValidateCall();
			GeodatabaseUtil.ThrowIfArgumentIsNull(circuitSections, nameof(circuitSections));

			// A null adjacency list would fail later during ID lookup, so it is rejected up front.
			// Sections with no neighbours must use an empty list.
			if (circuitSections.Any(cs => cs.Value == null))
			{
				throw new ArgumentNullException(nameof(circuitSections), @"No item in circuitSections can have a null list of circuit sections.");
			}

			try
			{
				// An empty dictionary clears the sections by passing null handles and null JSON to
				// the native layer.
				if (circuitSections.Count == 0)
				{
					// This is purposiely not an exception, to allow values to then be set back to null.
					Internal.Interop.Circuit.Circuit_SetCircuitSections(Handle, null, null);
					return;
				}

				// Collect the unique handles of all circuit sections, including the adjacent ones.
				HashSet<IntPtr> uniqueCircuitSectionHandles = new HashSet<IntPtr>();
				// Handles are deduplicated so that each section's ID is requested only once. This
				// set covers both keys and adjacent sections, so every later lookup by handle
				// succeeds.
				foreach (KeyValuePair<CircuitSection, List<CircuitSection>> circuitSectionPair in circuitSections)
				{
					uniqueCircuitSectionHandles.Add(circuitSectionPair.Key.Handle);
					foreach (CircuitSection adjacentCircuitSection in circuitSectionPair.Value)
					{
						uniqueCircuitSectionHandles.Add(adjacentCircuitSection.Handle);
					}
				}

				// Retrieve the associated circuit section IDs for each of the handles.
				int[] circuitSectionIDs = Internal.Interop.CircuitSection.CircuitSection_GetMultipleSectionIDs(uniqueCircuitSectionHandles.ToArray());
				Dictionary<IntPtr, int> circuitSectionHandleIDMap = new Dictionary<IntPtr, int>();
				for (int i = 0; i < uniqueCircuitSectionHandles.Count; i++)
				{
					// Because the handles are already unique, TryAdd fails only when two entries
					// share a handle.
					if (!circuitSectionHandleIDMap.TryAdd(uniqueCircuitSectionHandles.ElementAt(i), circuitSectionIDs[i]))
					{
						throw new ArgumentException(@"Circuit sections must have a unique ID.");
					}
				}

				// This rebuilds the same ID-to-adjacent-IDs JSON shape that GetCircuitSections
				// reads back. For example, section A (ID 1) whose neighbour is B (ID 2) becomes
				// {"1":[2]}.
				Dictionary<int, List<int>> circuitSectionIDMap = new Dictionary<int, List<int>>();
				foreach (KeyValuePair<CircuitSection, List<CircuitSection>> circuitSectionPair in circuitSections)
				{
					int circuitSectionID = circuitSectionHandleIDMap[circuitSectionPair.Key.Handle];
					List<int> adjacentSectionIDs = new List<int>(circuitSectionPair.Value.Count);
					foreach (CircuitSection adjacentCircuitSection in circuitSectionPair.Value)
					{
						adjacentSectionIDs.Add(circuitSectionHandleIDMap[adjacentCircuitSection.Handle]);
					}
					
					circuitSectionIDMap.Add(circuitSectionID, adjacentSectionIDs);
				}

				string circuitSectionJSON = JsonConvert.SerializeObject(circuitSectionIDMap);

				// Only the key handles are passed as sections. Adjacent-only sections appear in
				// the JSON by ID alone.
				Internal.Interop.Circuit.Circuit_SetCircuitSections(Handle, circuitSections.Keys.Select(cs => cs.Handle).ToArray(), circuitSectionJSON);
			}
			catch (System.Runtime.InteropServices.COMException exception)
			{
				throw GeodatabaseExceptionUtil.TranslateException(exception);
			}
		}

		#endregion

		#region subcircuits

		/// <summary>
		/// When applicable, returns the subcircuits of the circuit.
		/// </summary>
		/// <returns>
		/// The result of the query.
		/// </returns>
		/// <exception cref="GeodatabaseGeneralException">
		/// An error occurred while processing the operation.
		/// </exception>
		/// <exception cref="GeodatabaseObjectException">
		/// If the circuit object cannot be interacted with.
		/// </exception>
		public IReadOnlyList<Subcircuit> GetSubcircuits()
		{
			ValidateCall();

			try
			{
				IntPtr[] handles = Internal.Interop.Circuit.Circuit_GetSubcircuits(Handle);

				// A null array from the native layer means the circuit has no subcircuits, and an
				// empty list is returned.
				if (handles == null)
				{
					return new List<Subcircuit>(0).AsReadOnly();
				}
				
				List<Subcircuit> subcircuits = new List<Subcircuit>(handles.Length);
				foreach (IntPtr handle in handles)
				{
					subcircuits.Add(new Subcircuit(handle));
				}
				
				return subcircuits.AsReadOnly();
			}
			catch (System.Runtime.InteropServices.COMException exception)
			{
				throw GeodatabaseExceptionUtil.TranslateException(exception);
			}
		}

		/// <summary>
		/// Assigns the subcircuits to the circuit.
		/// </summary>
		/// <invalidplatforms invalid="Server" element="Discontinuity.Telecom.UnitObjects"/>
		/// <param name="subcircuits">The circuits to use.</param>
		/// <exception cref="GeodatabaseGeneralException">
		/// An error occurred while processing the operation.
		/// </exception>
		/// <exception cref="GeodatabaseObjectException">
		/// If the circuit object cannot be interacted with.
		/// </exception>
		/// <exception cref="ArgumentNullException">
		/// If the <paramref name="subcircuits"/> is null.
		/// </exception>
		public void SetSubcircuits(IEnumerable<Subcircuit> subcircuits)
		{
			ValidateCall();
			GeodatabaseUtil.ThrowIfArgumentIsNull(subcircuits, nameof(subcircuits));

			// The sequence is enumerated once to count it and again for each element. ElementAt on
			// a non-list source re-walks it each time, which is O(n²), and this assumes the
			// sequence yields the same items every time.
			int length = subcircuits.Count();
			var subcircuitHandles = new IntPtr[length];

			for (int i = 0; i < length; i++)
			{
				var subcircuit = subcircuits.ElementAt(i);

				// Each subcircuit is validated before its handle is collected, so an unusable
				// subcircuit stops the call before anything is sent to the native layer.
				subcircuit.ValidateCall();
				subcircuitHandles[i] = subcircuit.Handle;
			}

			try
			{
				Internal.Interop.Circuit.Circuit_SetSubcircuits(Handle, subcircuitHandles);
			}
			catch (System.Runtime.InteropServices.COMException exception)
			{
				throw GeodatabaseExceptionUtil.TranslateException(exception);
			}
		}

		#endregion

		#region other

		/// <summary>
		/// Returns the status for the circuit.
		/// </summary>
		/// <returns>Circuit status.</returns>
		/// <exception cref="GeodatabaseGeneralException">
		/// An error occurred while processing the operation.
		/// </exception>
		/// <exception cref="GeodatabaseObjectException">
		/// If the circuit object cannot be interacted with.
		/// </exception>
		public CircuitStatus GetStatus()
		{
			ValidateCall();

			try
			{
				Internal.Interop.Circuit.Circuit_GetStatus(Handle, out int status);
				// The native integer is cast without a range check, so a value the enum does not
				// define comes through unchanged.
				return (CircuitStatus) status;
			}
			catch (System.Runtime.InteropServices.COMException exception)
			{
				throw GeodatabaseExceptionUtil.TranslateException(exception);
			}
		}

		/// <summary>
		/// Returns the last time the circuit was verified.
		/// </summary>
		/// <returns>Last verified time.</returns>
		/// <exception cref="GeodatabaseGeneralException">
		/// An error occurred while processing the operation.
		/// </exception>
		/// <exception cref="GeodatabaseObjectException">
		/// If the circuit object cannot be interacted with.
		/// </exception>
		public DateTime GetLastVerified()
		{
			ValidateCall();

			try
			{
				return Internal.Interop.Circuit.Circuit_GetLastVerified(Handle);
			}
			catch (System.Runtime.InteropServices.COMException exception)
			{
				throw GeodatabaseExceptionUtil.TranslateException(exception);
			}
		}

		/// <summary>
		/// Returns the time the circuit was last exported.
		/// </summary>
		/// <returns>Last exported time.</returns>
		/// <exception cref="GeodatabaseGeneralException">
		/// An error occurred while processing the operation.
		/// </exception>
		/// <exception cref="GeodatabaseObjectException">
		/// If the circuit object cannot be interacted with.
		/// </exception>
		public DateTime GetLastAcknowledgedExport()
		{
			ValidateCall();

			try
			{
				return Internal.Interop.Circuit.Circuit_GetLastAcknowledgedExport(Handle);
			}
			catch (System.Runtime.InteropServices.COMException exception)
			{
				throw GeodatabaseExceptionUtil.TranslateException(exception);
			}
		}

		/// <summary>
		/// Gets or sets the circuit attribute for the specified zero-based attribute index.
		/// </summary>
		/// <invalidplatforms invalid="Server" element="Discontinuity.Telecom.UnitObjects"/>
		/// <param name="index">
		/// The index of the field's value to get or set.  Can be retrieved through <see cref="Fields.FindField(string)"/> or
		/// <see cref="DatasetDefinition.FindField(string)"/>.
		/// </param>
		/// <returns>
		/// The value of the field at the specified index.
		/// </returns>
		/// <exception cref="ArgumentOutOfRangeException">
		/// If the <paramref name="index"/> is out of range.
		/// </exception>
		public object this[int index]
		{
			get
			{
				ValidateCall();
				// Index range checks are left to TelecomUtil. The only check done here is on the
				// circuit object itself.
				return TelecomUtil.GetCircuitUserAttribute(Handle, index);
			}
			set
			{
				ValidateCall();
				TelecomUtil.SetCircuitUserAttribute(Handle, index, value);
			}
		}

		/// <summary>
		/// Gets or sets the circuit attribute for the specified field name.
		/// </summary>
		/// <invalidplatforms invalid="Server" element="Discontinuity.Telecom.UnitObjects"/>
		/// <param name="fieldName">
		/// The name of the field.
		/// </param>
		/// <returns>
		/// The value of the field with the specified field name.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// If the <paramref name="fieldName"/> is null.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// If the <paramref name="fieldName"/> is empty.
		/// OR the <paramref name="fieldName"/> is invalid for the dataset definition.
		/// </exception>
		/// <exception cref="GeodatabaseGeneralException">
		/// An error occurred while processing the operation.
		/// </exception>
		/// <exception cref="GeodatabaseObjectException">
		/// If the circuit object cannot be interacted with.
		/// </exception>
		public object this[string fieldName]
		{
			get
			{
				ValidateCall();
				// Null, empty and unknown field names are checked inside TelecomUtil, not here.
				return TelecomUtil.GetCircuitUserAttribute(Handle, fieldName);
			}
			set
			{
				ValidateCall();
				TelecomUtil.SetCircuitUserAttribute(Handle, fieldName, value);
			}
		}

		#endregion

	}
}
