using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using ServiceSynchronizationType = ArcGIS.Core.Data.ServiceSynchronizationType;

namespace ArcGIS.Core.Data.UtilityNetwork.Telecom
{
	/// <summary>
	/// CircuitManager class provides an interface to perform operations on circuits and circuit sections.
	/// </summary>
	/// <remarks>
	/// <para>
	/// <see cref="CircuitManager"/> cannot be instantiated directly. Use the <see cref="UtilityNetwork.CircuitManager"/> property of the <see cref="UtilityNetwork"/> class to retrieve it.
	/// </para>
	/// 
	/// </remarks>
	public sealed class CircuitManager : CoreObjectsBase
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly TelecomDomainNetwork _telecomDomainNetwork;

		#region Constructors
		/// <summary>
		/// For internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override Guid GetCLSID()
		{
			return Guid.Empty;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CircuitManager"/> class based on an IntPtr to the native CircuitManager class.
		/// Called exclusively by the parent UtilityNetwork.
		/// </summary>
		/// <param name="circuitManagerHandle">
		/// The unmanaged ArcObjects CircuitManager object.
		/// </param>
		/// <param name="utilityNetwork">The UtilityNetwork.</param>
		/// <param name="telecomDomainNetwork">The telecom domain network associated with this circuit manager.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal CircuitManager(IntPtr circuitManagerHandle, UtilityNetwork utilityNetwork, TelecomDomainNetwork telecomDomainNetwork)
		{
			if (circuitManagerHandle == IntPtr.Zero)
			{
				throw new ArgumentException(string.Empty, nameof(circuitManagerHandle));
			}

			Attach(circuitManagerHandle);
			UtilityNetwork = utilityNetwork;
			_telecomDomainNetwork = telecomDomainNetwork;
		}
		#endregion Constructors


		[EditorBrowsable(EditorBrowsableState.Never)]
		internal UtilityNetwork UtilityNetwork { get; }
		public TelecomDomainNetwork TelecomDomainNetwork => _telecomDomainNetwork;

		/// <summary>
		/// Gets the names of circuits that match the given filter.
		/// </summary>
		/// <returns>The circuit names.  An empty list if no circuits match the filter.</returns>
		///
		/// <param name="circuitFilter">The circuit filter. Specify a null value to gets all names of all circuits.</param>
		///
		/// <remarks> For more information, see <see cref="CircuitFilter"/>.</remarks>
		/// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException</exception>
		///
		/// <since>1.7</since>
		public IReadOnlyList<string> GetCircuitNames(CircuitFilter circuitFilter)
		{
			ValidateCall();
			// The filter is checked before it is read, so a null filter throws
			// ArgumentNullException here and the filter properties below are never dereferenced.
			ValidateCircuitFilter(circuitFilter);

			try
			{
				// Only one criterion set is filled in: names win over global IDs, and global IDs
				// win over locations; the unused arrays stay null.
				GetCircuitFilterValues(circuitFilter, out string[] circuitNames, out string[] circuitGlobalIDs, out short[] locationSourceIDs, out string[] locationGlobalIDs, out short[] locationFirstUnits, out short[] locationLastUnits);
				var result = Internal.Interop.CircuitManager.CircuitManager_GetCircuitNames(Handle, circuitNames, circuitGlobalIDs, locationSourceIDs, locationGlobalIDs, locationFirstUnits, locationLastUnits, (int)circuitFilter.LocationType, (int)circuitFilter.Hierarchy, (int)circuitFilter.Status);
				// A null array from the native call means no match and is turned into an empty
				// list rather than returned as null.
				if (result == null)
				{
					return new List<string>(0).AsReadOnly();
				}
				return result.ToList().AsReadOnly();
			}
			catch (COMException comExc)
			{
				// COM failures are rethrown as geodatabase exceptions so callers see one exception
				// family.
				throw GeodatabaseExceptionUtil.TranslateException(comExc);
			}
		}

		/// <summary>
		/// Gets the circuits that match the given filter.
		/// </summary>
		/// <returns>The circuits.  An empty list if no circuits match the filter.</returns>
		///
		/// <param name="circuitFilter">The circuit filter.  Specify a null value to gets all circuits.</param>
		///
		/// <remarks> For more information, see <see cref="CircuitFilter"/>.</remarks>
		/// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException</exception>
		///
		/// <since>1.7</since>
		public IReadOnlyList<Circuit> GetCircuits(CircuitFilter circuitFilter)
		{
			ValidateCall();
			ValidateCircuitFilter(circuitFilter);

			try
			{
				GetCircuitFilterValues(circuitFilter, out string[] circuitNames, out string[] circuitGlobalIDs, out short[] locationSourceIDs, out string[] locationGlobalIDs, out short[] locationFirstUnits, out short[] locationLastUnits);
				var result = Internal.Interop.CircuitManager.CircuitManager_GetCircuits(Handle, circuitNames, circuitGlobalIDs, locationSourceIDs, locationGlobalIDs, locationFirstUnits, locationLastUnits, (int)circuitFilter.LocationType, (int)circuitFilter.Hierarchy, (int)circuitFilter.Status);
				return TelecomUtil.GetCircuitsFromHandles(result, UtilityNetwork);
			}
			catch (COMException comExc)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comExc);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private static void ValidateCircuitFilter(CircuitFilter circuitFilter)
		{
			// Location type is not checked here, only hierarchy and status, so an out-of-range
			// location type reaches the native call as its int value.
			GeodatabaseUtil.ThrowIfArgumentIsNull(circuitFilter, nameof(circuitFilter));
			GeodatabaseUtil.ThrowIfEnumIsInvalid(typeof(CircuitHierarchy), circuitFilter.Hierarchy);
			GeodatabaseUtil.ThrowIfEnumIsInvalid(typeof(CircuitStatusFilter), circuitFilter.Status);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private static void GetCircuitFilterValues(CircuitFilter circuitFilter, out string[] circuitNames, out string[] circuitGlobalIDs, out short[] locationSourceIDs, out string[] locationGlobalIDs, out short[] locationFirstUnits, out short[] locationLastUnits)
		{
			// Every out array starts as null so that the native side can tell which criterion was
			// given.
			circuitNames = circuitGlobalIDs = null;
			locationSourceIDs = locationFirstUnits = locationLastUnits = null;
			locationGlobalIDs = null;

			// A filter with no names, no global IDs and no locations is rejected below instead of
			// matching everything.
			if (circuitFilter.Names.Count > 0)
			{
				circuitNames = circuitFilter.Names.ToArray();
			}
			else if (circuitFilter.GlobalIDs.Count > 0)
			{
				// Global IDs are sent in braced upper-case form, for example {0A1B...}, which
				// matches the format used for location IDs below.
				circuitGlobalIDs = circuitFilter.GlobalIDs.Select(id => id.ToString("B").ToUpper()).ToArray();
			}
			else if (circuitFilter.Locations.Count > 0)
			{
				var locationCount = circuitFilter.Locations.Count;
				locationSourceIDs = new short[locationCount];
				locationGlobalIDs = new string[locationCount];
				locationFirstUnits = new short[locationCount];
				locationLastUnits = new short[locationCount];
				var index = 0;
				foreach (var location in circuitFilter.Locations)
				{
					// The source ID is narrowed to short; an ID above 32767 would wrap to a
					// negative value.
					locationSourceIDs[index] = (short)location.NetworkSource.ID;
					locationGlobalIDs[index] = location.GlobalID.ToString("B").ToUpper();
					// A missing first or last unit is sent as -1, so all four arrays keep the same
					// length and index.
					locationFirstUnits[index] = location.FirstUnit ?? -1;
					locationLastUnits[index] = location.LastUnit ?? -1;
					++index;
				}
			}
			else
			{
				throw new ArgumentException("The CircuitFilter is invalid.");
			}
		}

		/// <summary>
		/// Creates a new circuit.
		/// </summary>
		///
		/// <param name="circuit">Circuit.</param>
		///
		/// <remarks> For more information, see <see cref="Circuit"/>.</remarks>
		/// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException</exception>
		///
		/// <since>1.7</since>
		public void Create(Circuit circuit)
		{
			// The editing check runs before Execute, so an invalid edit state throws without
			// starting the operation.
			TelecomUtil.ValidateCircuitEditingOperation(UtilityNetwork);
			UtilityNetwork.Execute(() => CreateInternal(circuit));
		}

		/// <summary>
		/// Creates a new circuit.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void CreateInternal(Circuit circuit)
		{
			ValidateCall();
			GeodatabaseUtil.ThrowIfArgumentIsNull(circuit, nameof(circuit));
			circuit.ValidateCall();

			try { Internal.Interop.CircuitManager.CircuitManager_CreateCircuit(Handle, circuit.Handle); }
			catch (COMException comExc) { throw GeodatabaseExceptionUtil.TranslateException(comExc); }
		}

		/// <summary>
		/// Saves changes made to an existing or new circuit.
		/// </summary>
		///
		/// <param name="circuit">Circuit.</param>
		///
		/// <remarks> For more information, see <see cref="Circuit"/>.</remarks>
		/// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException</exception>
		///
		/// <since>1.7</since>
		public void Alter(Circuit circuit)
		{
			TelecomUtil.ValidateCircuitEditingOperation(UtilityNetwork);
			UtilityNetwork.Execute(() => AlterInternal(circuit));
		}

		/// <summary>
		/// Saves changes made to an existing or new circuit.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void AlterInternal(Circuit circuit)
		{
			ValidateCall();
			GeodatabaseUtil.ThrowIfArgumentIsNull(circuit, nameof(circuit));
			circuit.ValidateCall();

			try { Internal.Interop.CircuitManager.CircuitManager_AlterCircuit(Handle, circuit.Handle); }
			catch (COMException comExc) { throw GeodatabaseExceptionUtil.TranslateException(comExc); }
		}

		/// <summary>
		/// Deletes the circuit with the given name.
		/// </summary>
		///
		/// <param name="circuitNames">List of circuit names to be deleted.</param>
		///
		/// <remarks> For more information, see <see cref="Circuit"/>.</remarks>
		/// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException</exception>
		///
		/// <since>1.7</since>
		public void Delete(IEnumerable<string> circuitNames)
		{
			TelecomUtil.ValidateCircuitEditingOperation(UtilityNetwork);
			UtilityNetwork.Execute(() => DeleteInternal(circuitNames));
		}

		/// <summary>
		/// Deletes the circuits with the given names.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void DeleteInternal(IEnumerable<string> circuitNames)
		{
			ValidateCall();
			GeodatabaseUtil.ThrowIfArgumentIsNull(circuitNames, nameof(circuitNames));

			if (!circuitNames.Any())
			{
				// An empty list is rejected here rather than passed to the native delete as a
				// no-op.
				throw new ArgumentException("There must be at least one circuit to delete.");
			}

			// Names are upper-cased before the delete; a null entry stays null instead of
			// throwing.
			try { Internal.Interop.CircuitManager.CircuitManager_DeleteCircuits(Handle, circuitNames.Select(name => name?.ToUpper()).ToArray()); }
			catch (COMException comExc) { throw GeodatabaseExceptionUtil.TranslateException(comExc); }
		}

		/// <summary>
		/// Validates the correctness of the given circuits within the databasse.
		/// </summary>
		///
		/// <param name="circuitNames">List of circuit names to be verified.</param>
		/// <param name="circuitVerifyOptions">Options to validate the circuits. For more information, see <see cref="CircuitVerifyOptions"/>.</param>
		///
		/// <returns>Verify result for each circuit. An empty list if no circuits are given.</returns>
		///
		/// <remarks> For more information, see <see cref="CircuitVerifyResult"/>.</remarks>
		/// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException</exception>
		///
		/// <since>1.7</since>
		public IReadOnlyList<CircuitVerifyResult> Verify(IEnumerable<string> circuitNames, CircuitVerifyOptions circuitVerifyOptions)
		{
			TelecomUtil.ValidateCircuitEditingOperation(UtilityNetwork);
			return UtilityNetwork.Execute<IReadOnlyList<CircuitVerifyResult>>(() => VerifyInternal(circuitNames, circuitVerifyOptions));
		}

		/// <summary>
		/// Validates the correctness of the given circuits within the database.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IReadOnlyList<CircuitVerifyResult> VerifyInternal(IEnumerable<string> circuitNames, CircuitVerifyOptions circuitVerifyOptions)
		{
			ValidateCall();
			GeodatabaseUtil.ThrowIfArgumentIsNull(circuitNames, nameof(circuitNames));
			GeodatabaseUtil.ThrowIfArgumentIsNull(circuitVerifyOptions, nameof(circuitVerifyOptions));

			if (!circuitNames.Any())
			{
				throw new ArgumentException("There must be at least one circuit to verify.");
			}
			// A spatial reference is only meaningful for synthesized geometries, so giving one
			// without them is an error.
			if (!circuitVerifyOptions.SynthesizeGeometries && circuitVerifyOptions.SpatialReference != null)
			{
				throw new ArgumentException("The spatial reference can only be used when verifying with synthesized geometries.");
			}

			// The native spatial reference wrapper is kept outside the try so the finally block
			// can dispose it on every path.
			CoreObjectsBase disposableObject = null;

			try
			{
				var hSpatialReference = IntPtr.Zero;
				if (circuitVerifyOptions.SpatialReference != null)
				{
					disposableObject = circuitVerifyOptions.SpatialReference.ToCoreObjectsBase();
					hSpatialReference = disposableObject.Handle;
				}
				Internal.Interop.CircuitManager.CircuitManager_VerifyCircuits(Handle, circuitNames.ToArray(), circuitVerifyOptions.ServiceSynchronizationType == ServiceSynchronizationType.Asynchronous, circuitVerifyOptions.ForceVerify, circuitVerifyOptions.SynthesizeGeometries, hSpatialReference, out var names, out var hrs, out var geometries);
				var count = names.Length;
				// A count mismatch between names, result codes and geometries gives an empty list
				// rather than a partial, misaligned one.
				if (count == 0 || count != hrs?.Length || (circuitVerifyOptions.SynthesizeGeometries && count != geometries?.Length))
				{
					return new List<CircuitVerifyResult>(0).AsReadOnly();
				}
				var verifyResults = new List<CircuitVerifyResult>(count);

				for (var index = 0; index < count; ++index)
				{
					var name = names[index];
					// A zero geometry handle for a circuit gives a null Geometry on its result
					// instead of a wrapper.
					var geometry = circuitVerifyOptions.SynthesizeGeometries && geometries[index] != IntPtr.Zero
						? ArcGIS.Core.Internal.Interop.CreateGeometryWrapperOnHandle(geometries[index], false) : null;
					var hr = hrs[index];
					// A nonzero HRESULT marks the circuit as failed, and its message is looked up
					// from that code; success leaves the message empty.
					var hasError = hr != 0;
					var message = hasError ? GeodatabaseExceptionUtil.GetErrorMessageFromHResult(hr) : string.Empty;
					var verifyResult = new CircuitVerifyResult(name, hasError, message, geometry);
					verifyResults.Add(verifyResult);
				}

				return verifyResults.AsReadOnly();
			}
			catch (COMException comExc)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comExc);
			}
			finally
			{
				disposableObject?.Dispose();
			}
		}

		/// <summary>
		/// Exports circuits to an Excel file.
		/// </summary>
		///
		/// <param name="circuitNames">List of circuit names to be exported.</param>
		/// <param name="circuitExportOptions">Options to specify additional information exported. For more information, see <see cref="CircuitExportOptions"/>.</param>
		/// <param name="outputFolderPath">The name of the output file. The file extension will be replaced with .xlsx if the extension is not .xlsx. The file name may be appended with an underscore and a number when the original file name exists and if multiple files are generated. The output file path must have write access.</param>
		///
		/// <remarks> For more information, see <see cref="CircuitVerifyResult"/>.</remarks>
		/// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException</exception>
		///
		/// <since>1.7</since>
		public void Export(IEnumerable<string> circuitNames, CircuitExportOptions circuitExportOptions, Uri outputFolderPath)
		{
			ValidateCall();
			UtilityNetwork.ValidateCall();
			GeodatabaseUtil.ThrowIfArgumentIsNull(circuitNames, nameof(circuitNames));
			GeodatabaseUtil.ThrowIfArgumentIsNull(circuitExportOptions, nameof(circuitExportOptions));
			GeodatabaseUtil.ThrowIfArgumentIsNull(outputFolderPath, nameof(outputFolderPath));

			// Setting the acknowledged flag writes to the database, so that path needs no open
			// edit operation and runs through Execute; a plain export is read-only and runs
			// directly.
			if (circuitExportOptions.SetAcknowledged)
			{
				GeodatabaseUtil.ThrowIfEditOperationIsInProgress(UtilityNetwork.Geodatabase);
				UtilityNetwork.Execute(() => ExportPrivate(circuitNames, circuitExportOptions, outputFolderPath));
			}
			else
			{
				ExportPrivate(circuitNames, circuitExportOptions, outputFolderPath);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ExportPrivate(IEnumerable<string> circuitNames, CircuitExportOptions circuitExportOptions, Uri outputFolderPath)
		{
			// Both native wrappers are declared before the try so the finally block releases them
			// even if the export fails.
			InternalTraceConfiguration traceConfiguration = null;
			CoreObjectsBase disposableObject = null;
			try
			{
				var setAcknowledged = circuitExportOptions.SetAcknowledged;
				var asynchronous = circuitExportOptions.ServiceSynchronizationType == ServiceSynchronizationType.Asynchronous;
				var hTraceConfiguration = IntPtr.Zero;
				if (circuitExportOptions.TraceConfiguration != null)
				{
					hTraceConfiguration = Internal.Interop.UtilityNetworkTracer.UtilityNetworkTracer_CreateTraceConfiguration();
					traceConfiguration = new InternalTraceConfiguration(hTraceConfiguration, circuitExportOptions.TraceConfiguration);
					traceConfiguration.ToNative();
				}
				// A set is used so that duplicate result types add their option only once.
				var options = new HashSet<int>();
				var networkAttributeNames = Array.Empty<string>();
				var resultFields = Array.Empty<string>();
				foreach (var resultType in circuitExportOptions.ResultTypes)
				{
					switch (resultType)
					{
						case ResultType.Circuit:
							options.Add(12);
							break;
						case ResultType.ContainmentAndAttachment:
							options.Add(7);
							break;
						case ResultType.Connectivity:
							options.Add(6);
							break;
						case ResultType.Feature:
							// Set only once in case it contains duplicates
							if (options.Add(1))
							{
								// Get NetworkAttributeNames and ResultFields matching the ResultOptions list
								(networkAttributeNames, resultFields) = TraceUtil.GetNetworkAttributeNamesAndResultFields(circuitExportOptions.ResultOptions, UtilityNetwork.Definition);
							}
							break;
						default:
							// Any other result type stops the whole export before the native call
							// is made.
							throw new ArgumentException($"Export does not support the result type {resultType}");
					}
				}

				var hSpatialReference = IntPtr.Zero;
				if (circuitExportOptions.SpatialReference != null)
				{
					disposableObject = circuitExportOptions.SpatialReference.ToCoreObjectsBase();
					hSpatialReference = disposableObject.Handle;
				}

				// The Uri is passed as its LocalPath, so it must be a file URI.
				Internal.Interop.CircuitManager.CircuitManager_ExportCircuits(Handle, UtilityNetwork.Handle, circuitNames.ToArray(), setAcknowledged, hTraceConfiguration, options.ToArray(), networkAttributeNames, resultFields, false, circuitExportOptions.IncludeDomainDescriptions, asynchronous, hSpatialReference, outputFolderPath.LocalPath);
			}
			catch (COMException comExc)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comExc);
			}
			finally
			{
				traceConfiguration?.Dispose();
				disposableObject?.Dispose();
			}
		}

		/// <summary>
		/// Gets the User Fields for Circuit.
		/// </summary>
		///
		/// <returns>The circuit user fields.</returns>
		///
		/// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException</exception>
		///
		/// <since>1.7</since>
		public IReadOnlyList<Field> GetCircuitUserFields()
		{
			return GetCircuitManagementUserFields(SourceUsageType.Circuit);
		}

		/// <summary>
		/// Gets the User Fields for Circuit Section.
		/// </summary>
		///
		/// <returns>The circuit section user fields.</returns>
		///
		/// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException</exception>
		///
		/// <since>1.7</since>
		public IReadOnlyList<Field> GetCircuitSectionUserFields()
		{
			return GetCircuitManagementUserFields(SourceUsageType.CircuitSection);
		}

		/// <summary>
		/// Gets the User Fields for Subcircuit.
		/// </summary>
		///
		/// <returns>The subcircuit user fields.</returns>
		///
		/// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException</exception>
		///
		/// <since>1.7</since>
		public IReadOnlyList<Field> GetSubcircuitUserFields()
		{
			return GetCircuitManagementUserFields(SourceUsageType.Subcircuit);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IReadOnlyList<Field> GetCircuitManagementUserFields(SourceUsageType sourceUsageType)
		{
			ValidateCall();
			UtilityNetwork.ValidateCall();
			UtilityNetwork.Definition.ValidateCall();
			int eClassType;
			// Each usage type maps to a fixed class-type code for the native call; any other usage
			// is rejected.
			if (sourceUsageType == SourceUsageType.Circuit)
			{
				eClassType = 12;
			}
			else if (sourceUsageType == SourceUsageType.CircuitSection)
			{
				eClassType = 13;
			}
			else if (sourceUsageType == SourceUsageType.Subcircuit)
			{
				eClassType = 14;
			}
			else
			{
				throw new ArgumentException("The SourceUsageType is invalid.");
			}

			try { return GeodatabaseUtil.WrapHandleInFieldObject(Internal.Interop.CircuitManager.CircuitManager_GetCircuitUserFields(UtilityNetwork.Handle, UtilityNetwork.Definition.Handle, _telecomDomainNetwork.Name, eClassType)); }
			catch (COMException comExc) { throw GeodatabaseExceptionUtil.TranslateException(comExc); }
		}
	}
}
