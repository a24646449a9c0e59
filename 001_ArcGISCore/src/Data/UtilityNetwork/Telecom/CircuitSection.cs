using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;

namespace ArcGIS.Core.Data.UtilityNetwork.Telecom
{
	/// <summary>
	/// Circuit Section class provides an interface to set properties on CircuitSection object.
	/// </summary>
	/// <remarks>
	/// <para>
	/// <see cref="CircuitSection"/> is a standalone type, and can be instantiated directly.
	/// </para>
	/// </remarks>
	public sealed class CircuitSection : CoreObjectsBase
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly UtilityNetwork _utilityNetwork;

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
		/// Initializes a new instance of the <see cref="CircuitSection"/> class with specified <see cref="CircuitManager"/>. The circuit's context is defined by the provided circuit manager.
		/// </summary>
		///
		/// <param name="circuitManager">Circuit manager.</param>
		///
		/// <remarks> For more information, see <see cref="Subcircuit"/> and <see cref="CircuitManager"/>.</remarks>
		/// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException</exception>
		///
		/// <since>1.7</since>
		public CircuitSection(CircuitManager circuitManager)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(circuitManager, nameof(circuitManager));
			circuitManager.ValidateCall();
			// The network is assigned only after the native section is attached, so a failed
			// construct leaves neither set.
			try {
				Attach(Internal.Interop.CircuitManager.CircuitManager_ConstructCircuitSection(circuitManager.Handle));
				_utilityNetwork = circuitManager.UtilityNetwork;
			}
			catch (COMException comExc)
			{
				throw GeodatabaseExceptionUtil.TranslateException(comExc);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CircuitSection"/> class wrapping the given unmanaged native CircuitSection pointer.
		/// </summary>
		/// <param name="circuitSectionHandle">Unmanaged native CircuitSection pointer.</param>
		/// <param name="utilityNetwork">Utility Network.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal CircuitSection(IntPtr circuitSectionHandle, UtilityNetwork utilityNetwork)
		{
			if (circuitSectionHandle == IntPtr.Zero)
			{
				// A zero handle is refused so that the wrapper never holds a null native object.
				throw new Exception();
			}
			Attach(circuitSectionHandle);
			_utilityNetwork = utilityNetwork;
		}
		#endregion Constructors

		/// <summary>
		/// Gets the global ID of the circuit section object.
		/// </summary>
		///
		/// <returns>The circuit section global ID.</returns>
		///
		/// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException</exception>
		///
		/// <since>1.7</since>
		public Guid GetGlobalID()
		{
			ValidateCall();

			try { return Internal.Interop.CircuitSection.CircuitSection_GetGlobalID(Handle); }
			catch (COMException comExc) { throw GeodatabaseExceptionUtil.TranslateException(comExc); }
		}

		/// <summary>
		/// Sets the global ID of the circuit section object.
		/// </summary>
		///
		/// <param name="globalID">Circuit section global ID.</param>
		///
		/// <remarks> For more information, see <see cref="CircuitSection"/>.</remarks>
		/// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException</exception>
		///
		/// <since>1.7</since>
		public void SetGlobalID(Guid globalID)
		{
			ValidateCall();

			// An empty Guid cannot be used as a section ID and is rejected before the native call.
			if (globalID == Guid.Empty)
			{
				throw new ArgumentException("The globalID cannot be empty.");
			}

			try { Internal.Interop.CircuitSection.CircuitSection_SetGlobalID(Handle, globalID); }
			catch (COMException comExc) { throw GeodatabaseExceptionUtil.TranslateException(comExc); }
		}

		/// <summary>
		/// Gets the circuit section ID.
		/// </summary>
		///
		/// <returns>The circuit section ID.</returns>
		///
		/// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException</exception>
		///
		/// <since>1.7</since>
		public int GetSectionID()
		{
			ValidateCall();

			try { return Internal.Interop.CircuitSection.CircuitSection_GetSectionID(Handle); }
			catch (COMException comExc) { throw GeodatabaseExceptionUtil.TranslateException(comExc); }
		}

		/// <summary>
		/// Gets the the section type.
		/// </summary>
		///
		/// <returns>The circuit section type.</returns>
		///
		/// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException</exception>
		///
		/// <since>1.7</since>
		public CircuitSectionType GetSectionType()
		{
			ValidateCall();

			try { return (CircuitSectionType)Internal.Interop.CircuitSection.CircuitSection_GetSectionType(Handle); }
			catch (COMException comExc) { throw GeodatabaseExceptionUtil.TranslateException(comExc); }
		}

		/// <summary>
		/// Sets the section type.
		/// </summary>
		///
		/// <param name="circuitSectionType">Circuit section type (e.g. Normal, Backup section).</param>
		///
		/// <remarks> For more information, see <see cref="CircuitSection"/>.</remarks>
		/// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException</exception>
		///
		/// <since>1.7</since>
		public void SetSectionType(CircuitSectionType circuitSectionType)
		{
			ValidateCall();
			// Values outside the enum are rejected before being cast to int for the native call.
			GeodatabaseUtil.ThrowIfEnumIsInvalid(typeof(CircuitSectionType), circuitSectionType);

			try { Internal.Interop.CircuitSection.CircuitSection_SetSectionType(Handle, (int)circuitSectionType); }
			catch (COMException comExc) { throw GeodatabaseExceptionUtil.TranslateException(comExc); }
		}

		/// <summary>
		/// Gets the section role.
		/// </summary>
		///
		/// <returns>The circuit section role.</returns>
		///
		/// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException</exception>
		///
		/// <since>1.7</since>
		public CircuitSectionRole GetSectionRole()
		{
			ValidateCall();

			try { return (CircuitSectionRole)Internal.Interop.CircuitSection.CircuitSection_GetSectionRole(Handle); }
			catch (COMException comExc) { throw GeodatabaseExceptionUtil.TranslateException(comExc); }
		}

		/// <summary>
		/// Gets the start location.
		/// </summary>
		///
		/// <returns>The circuit start location.</returns>
		///
		/// <remarks> For more information, see <see cref="CircuitSection"/>.</remarks>
		/// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException</exception>
		///
		/// <since>1.7</since>
		public CircuitLocation GetStartLocation()
		{
			ValidateCall();
			return TelecomUtil.GetCircuitLocation(Handle, _utilityNetwork, isCircuit: false, isStartLocation: true);
		}

		/// <summary>
		/// Sets the start location.
		/// </summary>
		///
		/// <param name="startLocation">Circuit start location.</param>
		///
		/// <remarks> For more information, see <see cref="CircuitSection"/>.</remarks>
		/// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException</exception>
		///
		/// <since>1.7</since>
		public void SetStartLocation(CircuitLocation startLocation)
		{
			// The handle is used without a ValidateCall here, unlike the getter.
			TelecomUtil.SetCircuitLocation(Handle, startLocation, isCircuit: false, isStartLocation: true);
		}

		/// <summary>
		/// Gets the stop location.
		/// </summary>
		///
		/// <returns>The circuit stop location.</returns>
		///
		/// <remarks> For more information, see <see cref="CircuitSection"/>.</remarks>
		/// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException</exception>
		///
		/// <since>1.7</since>
		public CircuitLocation GetStopLocation()
		{
			ValidateCall();
			return TelecomUtil.GetCircuitLocation(Handle, _utilityNetwork, isCircuit: false, isStartLocation: false);
		}

		/// <summary>
		/// Sets the stop location.
		/// </summary>
		///
		/// <param name="stopLocation">Circuit stop location.</param>
		///
		/// <remarks> For more information, see <see cref="CircuitSection"/>.</remarks>
		/// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException</exception>
		///
		/// <since>1.7</since>
		public void SetStopLocation(CircuitLocation stopLocation)
		{
			TelecomUtil.SetCircuitLocation(Handle, stopLocation, isCircuit: false, isStartLocation: false);
		}

		/// <summary>
		/// Gets the subcircuit.
		/// </summary>
		///
		/// <returns>The subcircuit.</returns>
		///
		/// <remarks> For more information, see <see cref="Subcircuit"/>.</remarks>
		/// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException</exception>
		///
		/// <since>1.7</since>
		public Subcircuit GetSubcircuit()
		{
			ValidateCall();

			try { var subcircuitHandle = Internal.Interop.CircuitSection.CircuitSection_GetSubcircuit(Handle);
				// A zero handle means no subcircuit is set and gives null rather than an empty
				// wrapper.
				return subcircuitHandle == IntPtr.Zero ? null : new Subcircuit(subcircuitHandle); }
			catch (COMException comExc) { throw GeodatabaseExceptionUtil.TranslateException(comExc); }
		}

		/// <summary>
		/// Sets the subcircuit.
		/// </summary>
		///
		/// <param name="subcircuit">Subcircuit.</param>
		///
		/// <remarks> For more information, see <see cref="Subcircuit"/>.</remarks>
		/// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException">ArcGIS.Core.Data.Exceptions.GeodatabaseGeneralException</exception>
		///
		/// <since>1.7</since>
		public void SetSubcircuit(Subcircuit subcircuit)
		{
			ValidateCall();
			// Passing null clears the subcircuit by sending a zero handle.
			var hSubcircuit = IntPtr.Zero;
			if (subcircuit != null)
			{
				subcircuit.ValidateCall();
				hSubcircuit = subcircuit.Handle;
			}
			try { Internal.Interop.CircuitSection.CircuitSection_SetSubcircuit(Handle, hSubcircuit); }
			catch (COMException comExc) { throw GeodatabaseExceptionUtil.TranslateException(comExc); }
		}

		/// <summary>
		/// Gets or sets the value for the field at the corresponding index.
		/// </summary>
		///
		/// <param name="index">Zero-based index of the field.</param>
		///
		/// <returns>The value of the field at the corresponding index.</returns>
		///
		/// <since>1.7</since>
		public object this[int index]
		{
			get
			{
				ValidateCall();
				// The index is zero-based and follows the order of the circuit section user
				// fields.
				return TelecomUtil.GetCircuitUserAttribute(Handle, index);
			}
			set
			{
				ValidateCall();
				TelecomUtil.SetCircuitUserAttribute(Handle, index, value);
			}
		}

		/// <summary>
		/// Gets or sets the value for the field with the specified case-sensitive name.
		/// </summary>
		///
		/// <param name="fieldName">The case-sensitive name of the field.</param>
		///
		/// <returns>The value of the field with the specified name.</returns>
		///
		/// <since>1.7</since>
		public object this[string fieldName]
		{
			get
			{
				ValidateCall();
				// Field names are matched case-sensitively.
				return TelecomUtil.GetCircuitUserAttribute(Handle, fieldName);
			}
			set
			{
				ValidateCall();
				TelecomUtil.SetCircuitUserAttribute(Handle, fieldName, value);
			}
		}
	}
}
