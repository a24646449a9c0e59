/*
 * Defines a capability contract over an enum type and an ArcGIS module base class that fulfils it.
 * Each interface member is implemented explicitly and only forwards to the protected abstract
 * method of the same name. Subclasses therefore supply all the behaviour, while outside code
 * reaches it only through an ICapabilityCheckModule<T> reference.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Intelligence.Common
{
  public interface ICapabilityCheckModule<T> where T : System.Enum
  {
    bool IsCapabilityEnabled(T capability);
    void EnableCapability(T capability);
    void DisableCapability(T capability);
    T[] EnabledCapabilities();
    void EnableCapabilities();
  }

  internal abstract class CapabilityCheckModuleBase<T> : Module, ICapabilityCheckModule<T> where T : System.Enum
  {
    /// <summary>
    /// Subclasses supply a string for each capability value, keyed by the enum.
    /// </summary>
    protected abstract Dictionary<T, string> CapabilityEnumDamlStateDictionary { get; }
    protected abstract bool IsCapabilityEnabled(T capability);
    protected abstract void EnableCapability(T capability);
    protected abstract void DisableCapability(T capability);
    protected abstract T[] EnabledCapabilities();
    protected abstract void EnableCapabilities();

    #region ICapabilityCheckModule<T> Members

    /// <summary>
    /// Explicit implementation is required here because protected abstract members cannot
    /// implicitly satisfy public interface members.
    /// </summary>
    bool ICapabilityCheckModule<T>.IsCapabilityEnabled(T capability)
    {
      return this.IsCapabilityEnabled(capability);
    }

    void ICapabilityCheckModule<T>.EnableCapability(T capability)
    {
      this.EnableCapability(capability);
    }

    void ICapabilityCheckModule<T>.DisableCapability(T capability)
    {
      this.DisableCapability(capability);
    }

    T[] ICapabilityCheckModule<T>.EnabledCapabilities()
    {
      return this.EnabledCapabilities();
    }

    void ICapabilityCheckModule<T>.EnableCapabilities()
    {
      this.EnableCapabilities();
    }

    #endregion
  }
}
