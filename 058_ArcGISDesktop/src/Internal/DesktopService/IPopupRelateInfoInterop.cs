/*
 * Describes one relate as a COM interface: its name, cardinality, fields, table name, key fields,
 * origin side and OID flag, mostly as getter and setter pairs. The interface derives directly from
 * IUnknown, so its methods fill vtable slots in declaration order, and reordering or inserting
 * members would misroute every later call into the native object.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  //
  // Zusammenfassung:
  //     Defines an interface for querying relate info from a feature service map or
  //     layer internal implementation
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("AAAE9592-6345-49D4-A382-4CEB8B75276D")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IPopupRelateInfoInterop
  {
    string GetName();

    void SetName(string name);

    PopupRelateCardinality GetCardinality();

    void SetCardinality(PopupRelateCardinality cardinality);

    IFieldInfoInterop[] GetFields();

    void SetFields(IFieldInfoInterop[] fieldInfos);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetTableName();

    void SetTableName(string name);

    /// <summary>
    /// This flag has no setter, so it can only be read through this interface.
    /// </summary>
    bool IsAttachmentRelationship();

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetPrimaryKey();

    void SetPrimaryKey(string fieldName);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetForeignKey();

    void SetForeignKey(string fieldName);

    bool GetIsOriginRelate();

    void SetIsOriginRelate(bool isOriginRelate);

    bool GetIsOIDRelationship();

    void SetIsOIDRelationship();

    //
    // Zusammenfassung:
    //     The table DisplayName
    string GetDisplayName();

    //
    // Zusammenfassung:
    //     The CIM path
    string GetDestinationCIMPath();
  }
}
