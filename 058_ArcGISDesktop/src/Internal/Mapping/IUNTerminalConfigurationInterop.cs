/*
 * Declares a COM interface for one terminal configuration, exposing id, name, traversability
 * model, terminals, legal configurations and creation time as getter and setter pairs, with
 * strings crossing as BSTRs.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping
{

  #region Interfaces

  /// <exclude/>
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("80A083A9-5675-4799-B514-0813DD60CB47")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IUNTerminalConfigurationInterop
  {
    #region public methods

    long GetConfigurationId();

    void SetConfigurationId(long confId);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetConfigurationName();

    void SetConfigurationName([MarshalAs(UnmanagedType.BStr), In]string confName);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetTraversabilityModel();

    void SetTraversabilityModel([MarshalAs(UnmanagedType.BStr), In]string travesabilityModel);

    /// <summary>
    /// Terminals and legal configurations each arrive as one string rather than a collection, so
    /// callers split or parse them.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetTerminals();

    void SetTerminals([MarshalAs(UnmanagedType.BStr), In]string termSummary);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetLegalConfigurations();

    void SetLegalConfigurations([MarshalAs(UnmanagedType.BStr), In]string legalConfigs);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetCreationTime();

    void SetCreationTime([MarshalAs(UnmanagedType.BStr), In]string time);

    #endregion
  }
  #endregion
}
