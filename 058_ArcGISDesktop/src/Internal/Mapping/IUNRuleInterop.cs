/*
 * Declares a COM interface for one network rule, holding an id, a rule type, a creation time and
 * up to three numbered endpoint sets. Each set names a class, asset group, asset type and terminal
 * as BSTR getter and setter pairs. Members must keep the native vtable order, since the interface
 * derives from IUnknown.
 */
using ArcGIS.Desktop.Internal.DesktopService;

using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping
{

  #region Interfaces

  /// <exclude/>
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("D2395484-3218-4E04-B38D-41F1BDA68B5C")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IUNRuleInterop
  {
    #region public methods

    long GetId();

    void SetId(long id);

    /// <summary>
    /// On an expression typed as this interface, GetType resolves to this member and returns the
    /// rule type; through another static type it is System.Object.GetType.
    /// </summary>
    UtilityNetworkRuleType GetType();
    void SetType(UtilityNetworkRuleType type);

    /// <summary>
    /// Sets 1, 2 and 3 repeat the same four fields in the same order, each as a getter followed by
    /// its setter.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetClass1();

    void SetClass1([MarshalAs(UnmanagedType.BStr), In]string class1);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetAssetGroup1();

    void SetAssetGroup1([MarshalAs(UnmanagedType.BStr), In]string assetGroup1);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetAssetType1();

    void SetAssetType1([MarshalAs(UnmanagedType.BStr), In]string assetType1);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetTerminal1();

    void SetTerminal1([MarshalAs(UnmanagedType.BStr), In]string terminal1);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetClass2();

    void SetClass2([MarshalAs(UnmanagedType.BStr), In]string class2);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetAssetGroup2();

    void SetAssetGroup2([MarshalAs(UnmanagedType.BStr), In]string assetGroup2);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetAssetType2();

    void SetAssetType2([MarshalAs(UnmanagedType.BStr), In]string assetType2);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetTerminal2();

    void SetTerminal2([MarshalAs(UnmanagedType.BStr), In]string terminal2);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetClass3();

    void SetClass3([MarshalAs(UnmanagedType.BStr), In]string class3);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetAssetGroup3();

    void SetAssetGroup3([MarshalAs(UnmanagedType.BStr), In]string assetGroup3);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetAssetType3();

    void SetAssetType3([MarshalAs(UnmanagedType.BStr), In]string assetType3);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetTerminal3();

    void SetTerminal3([MarshalAs(UnmanagedType.BStr), In]string createdTime);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetCreatedTime();

    void SetCreatedTime([MarshalAs(UnmanagedType.BStr), In]string createdTime);

    #endregion
  }
  #endregion
}
