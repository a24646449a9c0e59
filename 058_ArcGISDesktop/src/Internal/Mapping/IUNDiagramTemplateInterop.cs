/*
 * Declares a COM interface for one diagram template, with name, description, creation and update
 * times as BSTR pairs and three bool flags for storage, tier use and extension. Members keep the
 * native vtable order.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping
{

  #region Interfaces

  /// <exclude/>
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("CF0990FC-D996-42F7-BA75-8DEA03CCA185")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IUNDiagramTemplateInterop
  {
    #region public methods

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetTemplateName();

    void SetTemplateName([MarshalAs(UnmanagedType.BStr), In]string templateName);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetDescription();

    void SetDescription([MarshalAs(UnmanagedType.BStr), In]string description);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetCreationTime();

    void SetCreationTime([MarshalAs(UnmanagedType.BStr), In]string time);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetLastUpdateTime();

    void SetLastUpdateTime([MarshalAs(UnmanagedType.BStr), In]string time);

    /// <summary>
    /// These bool pairs carry no MarshalAs attribute, so they use the runtime's default boolean
    /// marshaling for COM interfaces.
    /// </summary>
    bool GetEnableDiagramStorage();

    void SetEnableDiagramStorage(bool enableDiagramStorage);

    bool GetUsedByTier();

    void SetUsedByTier(bool usedByTier);

    bool GetEnableToExtendDiagram();

    void SetEnableToExtendDiagram(bool enableToExtendDiagram);

    #endregion
  }
  #endregion
}
