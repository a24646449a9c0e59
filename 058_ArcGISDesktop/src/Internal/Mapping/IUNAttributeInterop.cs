/*
 * Declares a COM interface for one network attribute, exposing id, name, data and field types,
 * domain, creation time, substitution target, bit size and three flags as getter and setter pairs.
 * Strings cross as BSTRs, and the enum types come from the desktop service namespace.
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
  [Guid("D1F23E31-1F7E-4E49-AEF1-F501939623D8")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IUNAttributeInterop
  {
    #region public methods

    /// <summary>
    /// Each Get and Set sits in adjacent vtable slots, so moving or splitting a pair breaks every
    /// call after it.
    /// </summary>
    long GetAttributeId();

    void SetAttributeId(long attributeId);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetAttributeName();

    void SetAttributeName([MarshalAs(UnmanagedType.BStr), In]string attributeName);

    AttributeDataType GetAttributeDataType();

    void SetAttributeDataType(AttributeDataType dataType);

    AttributeFieldType GetAttributeFieldType();

    void SetAttributeFieldType(AttributeFieldType fieldType);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetAttributeDomainName();

    void SetAttributeDomainName([MarshalAs(UnmanagedType.BStr), In]string attributeDomainName);

    /// <summary>
    /// Creation time is plain text, not a DateTime; any parsing is left to the caller.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetCreationTime();

    void SetCreationTime([MarshalAs(UnmanagedType.BStr), In]string time);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetNetworkAttributeToSubstitute();

    void SetNetworkAttributeToSubstitute([MarshalAs(UnmanagedType.BStr), In]string networkAttributeToSubstitute);

    long GetAttributeBitSize();

    void SetAttributeBitSize(long bitsize);

    /// <summary>
    /// These three bool pairs carry no MarshalAs attribute and use the runtime's default boolean
    /// marshaling.
    /// </summary>
    bool GetAttributeIsNullable();

    void SetAttributeIsNullable(bool isNullable);

    bool GetAttributeIsEmbedded();

    void SetAttributeIsEmbedded(bool isEmbedded);

    bool GetAttributeIsApportionable();

    void SetAttributeIsApportionable(bool isApportionable);

    #endregion
  }
  #endregion
}
