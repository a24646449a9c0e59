using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal.Data;
using ArcGIS.Core.Internal.Data.UtilityNetwork;
using static ArcGIS.Core.Internal.Interop;
namespace ArcGIS.Core.Data.UtilityNetwork.Telecom
{
  /// <summary>
  /// Defines a subcircuit that is contained by an instance of a <see cref="Circuit"/>.
  /// </summary>
  public sealed class Subcircuit : CoreObjectsBase
  {
    /// <summary>
    /// The type is created only from a native handle, so no COM class ID is reported and the empty
    /// GUID stands in its place.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID() => Guid.Empty;

    /// <summary>
    /// Defines a new instance of this type. No error is raised if the <paramref name="circuitManager"/> already contains a subcircuit with 
    /// the same global ID. To guarantee that the global ID is unique, it is up to the client to choose a default value.
    /// </summary>
    /// <param name="circuitManager">The circuit manager that is the parent of the instance created by this call.</param>
    /// <exception cref="ArgumentNullException">If <paramref name="circuitManager"/> is <c>null</c>.</exception>
    /// <exception cref="GeodatabaseException">A Telecommunications-specific exception for errors originating from the geodatabase.</exception>
    public Subcircuit(CircuitManager circuitManager)
    {
      // The null check comes before ValidateCall, which would otherwise fail with a null reference
      // instead of ArgumentNullException.
      GeodatabaseUtil.ThrowIfArgumentIsNull(circuitManager, nameof(circuitManager));
      circuitManager.ValidateCall();

      try
      {
        // Ownership of the new native subcircuit passes to this instance through Attach;
        // duplicates of an existing global ID are not detected here.
        Attach(ArcGIS.Core.Internal.Interop.CircuitManager.CircuitManager_ConstructSubcircuit(circuitManager.Handle));
      }
      catch (COMException e)
      {
        // COM failures from the native layer are always rethrown as geodatabase exceptions, so
        // callers never see a raw COMException.
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    #region Internal Bootstrapping

    /// <summary>
    /// Called internally by the API to create an instance of this type when a handle is available.
    /// </summary>
    /// <param name="subcircuitHandle">Handle to an OLE object representing an instance of this type.</param>
    /// <exception cref="Exception">Exception errors should be handled by the caller of this constructor.</exception>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Subcircuit(IntPtr subcircuitHandle)
    {
      // A zero handle would leave the instance attached to nothing, and every later call would
      // fail on the native side instead of here.
      if (subcircuitHandle == IntPtr.Zero)
        throw new Exception("The subcircuit is invalid.");

      Attach(subcircuitHandle);
    }

    #endregion

    /// <summary>
    /// Gets the globally unique identifier for this instance.
    /// </summary>
    /// <returns>A GUID value representing the global ID of this instance.</returns>
    /// <exception cref="GeodatabaseException">A Telecommunications-specific exception for errors originating from the geodatabase.</exception>
    public Guid GetGlobalID()
    {
      ValidateCall();
      try
      {
        return ArcGIS.Core.Internal.Interop.Subcircuit.Subcircuit_GetGlobalID(Handle);
      }
      catch (COMException exception)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exception);
      }
    }

    /// <summary>
    /// Sets the globally unique identifier for this instance. It is up to the client to ensure this value is unique.
    /// </summary>
    /// <param name="globalID">The new value of the global ID.</param>
    /// <exception cref="ArgumentException">If the <paramref name="globalID"/> is empty.</exception>
    /// <exception cref="GeodatabaseException">A Telecommunications-specific exception for errors originating from the geodatabase.</exception>
    public void SetGlobalID(Guid globalID)
    {
      ValidateCall();

      // An empty global ID is rejected because it has no identity, unlike the provider ID, which
      // may be cleared to empty.
      if (globalID == Guid.Empty)
        throw new ArgumentException("The globalID cannot be empty.");

      try
      {
        ArcGIS.Core.Internal.Interop.Subcircuit.Subcircuit_SetGlobalID(Handle, globalID);
      }
      catch (COMException exception)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exception);
      }
    }

    /// <summary>
    /// Returns the value of the name field, if any.
    /// </summary>
    /// <returns>The circuit name, or <c>null</c> if no name has been set.</returns>
    /// <exception cref="GeodatabaseException">A Telecommunications-specific exception for errors originating from the geodatabase.</exception>
    public string GetName()
    {
      ValidateCall();
      try
      {
        return ArcGIS.Core.Internal.Interop.Subcircuit.Subcircuit_GetName(Handle);
      }
      catch (COMException exception)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exception);
      }
    }

    /// <summary>
    /// Sets the circuit name of this instance.
    /// </summary>
    /// <param name="name">The new value of the name field.</param>
    /// <exception cref="GeodatabaseException">A Telecommunications-specific exception for errors originating from the geodatabase.</exception>
    public void SetName(string name)
    {
      ValidateCall();
      try
      {
        ArcGIS.Core.Internal.Interop.Subcircuit.Subcircuit_SetName(Handle, name);
      }
      catch (COMException exception)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exception);
      }
    }

    /// <summary>
    /// Gets the global ID of the user at the 'From' end of this instance.
    /// </summary>
    /// <returns>An empty <see cref="Guid"/> means no provider has been explicitly set for this instance.</returns>
    /// <exception cref="GeodatabaseException">A Telecommunications-specific exception for errors originating from the geodatabase.</exception>
    public Guid GetProviderID()
    {
      ValidateCall();
      try
      {
        return ArcGIS.Core.Internal.Interop.Subcircuit.Subcircuit_GetProviderID(Handle);
      }
      catch (COMException exception)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exception);
      }
    }

    /// <summary>
    /// Explicitly sets the global ID of the user that is at the 'From' end of this instance.
    /// </summary>
    /// <param name="providerID">The global ID of the user that defines the 'From' end of this instance. May be empty.</param>    
    /// <exception cref="GeodatabaseException">A Telecommunications-specific exception for errors originating from the geodatabase.</exception>
    public void SetProviderID(Guid providerID)
    {
      ValidateCall();
      try
      {
        // Guid.Empty is passed through unchanged and means that no provider is set.
        ArcGIS.Core.Internal.Interop.Subcircuit.Subcircuit_SetProviderID(Handle, providerID);
      }
      catch (COMException exception)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exception);
      }
    }

    /// <summary>
    /// Gets the global ID of the user that is at the 'To' end of this instance.
    /// </summary>
    /// <returns>The global ID of the user at the 'To' end of this instance.</returns>
    /// <exception cref="GeodatabaseException">A Telecommunications-specific exception for errors originating from the geodatabase.</exception>
    public Guid GetConsumerID()
    {
      ValidateCall();
      try
      {
        return ArcGIS.Core.Internal.Interop.Subcircuit.Subcircuit_GetConsumerID(Handle);
      }
      catch (COMException exception)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exception);
      }
    }

    /// <summary>
    /// Gets the state of this subcircuit.
    /// </summary>
    /// <returns>The <see cref="SubcircuitState"/> value for this instance.</returns>
    /// <exception cref="GeodatabaseException">A Telecommunications-specific exception for errors originating from the geodatabase.</exception>
    public SubcircuitState GetState()
    {
      ValidateCall();
      try
      {
        // The native integer is cast without range checks, so an unknown native value comes back
        // as an undefined enum member.
        return (SubcircuitState)ArcGIS.Core.Internal.Interop.Subcircuit.Subcircuit_GetSubcircuitState(Handle);
      }
      catch (COMException exception)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exception);
      }
    }

    /// <summary>
    /// Explicitly sets the subcircuit state of this instance.
    /// </summary>
    /// <param name="state">The new value of the subcircuit state.</param>
    /// <exception cref="ArgumentException">If the <paramref name="state"/> value is out of bounds for <see cref="SubcircuitState"/>.</exception>
    /// <exception cref="GeodatabaseException">A Telecommunications-specific exception for errors originating from the geodatabase.</exception>
    public void SetState(SubcircuitState state)
    {
      ValidateCall();
      // Checking the enum before the native call stops an out-of-range integer such as
      // (SubcircuitState)99 from reaching native code.
      GeodatabaseUtil.ThrowIfEnumIsInvalid(typeof(SubcircuitState), state);

      try
      {
        ArcGIS.Core.Internal.Interop.Subcircuit.Subcircuit_SetSubcircuitState(Handle, (int)state);
      }
      catch (COMException exception)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exception);
      }
    }

    /// <summary>
    /// Gets or sets the value of the attribute at a specified index. 
    /// </summary>
    /// <param name="index">The index of the attribute value to get or set.</param>
    /// <returns>The value of the attribute at a specified index.</returns>
    /// <exception cref="GeodatabaseException">A Telecommunications-specific exception for errors originating from the geodatabase.</exception>
    public object this[int index]
    {
      get
      {
        ValidateCall();
        // Conversion to managed types such as DateOnly or MemoryStream is done in TelecomUtil,
        // shared with circuits.
        return TelecomUtil.GetCircuitUserAttribute(Handle, index);
      }
      set
      {
        ValidateCall();
        TelecomUtil.SetCircuitUserAttribute(Handle, index, value);
      }
    }

    /// <summary>
    /// Gets or sets the value of the attribute with a specified field name. 
    /// </summary>
    /// <param name="fieldName">The name of the field where the value resides. It must collate as an existing field of this instance's attribute store.</param>
    /// <returns>The value at the specified field.</returns>
    /// <exception cref="GeodatabaseException">Any geodatabase errors in getting or setting the value.</exception>
    /// <remarks><para>
    /// When setting a value with this method, there is no error checking on the correctness of the inputs. 
    /// For example, it is possible set an int to a boolean, a string to an int, etc.
    /// </para></remarks>
    public object this[string fieldName]
    {
      get
      {
        ValidateCall();
        // The lookup by field name goes through the same conversion as the index overload, so both
        // return the same managed types.
        return TelecomUtil.GetCircuitUserAttribute(Handle, fieldName);
      }
      set
      {
        ValidateCall();
        // The value is converted to its native form but not checked against the field type.
        TelecomUtil.SetCircuitUserAttribute(Handle, fieldName, value);
      }
    }
  }
}
