using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  /// <summary>
  /// Bit flags: values combine with bitwise OR, and None (0) means no flag is set.
  /// </summary>
  [Flags]
  public enum NDIndexTypesFlag : int
  {
    None = 0,
    ServiceArea = 1
  }


  /// <summary>
  /// COM interface for reading and writing item info and metadata. The declaration order fixes the
  /// vtable layout, so methods must not be reordered, inserted or removed.
  /// </summary>
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("680E2029-F13D-4374-B84B-D630D66B4C6C")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IAGOItemInfoService
  {
    /// <summary>
    /// The ItemInfoValue is passed by reference, so the call can fill in or change the caller's
    /// copy.
    /// </summary>
    void GetItemInfo(string name, string type, ref ItemInfoValue iiv);

    void PutItemInfo(ref ItemInfoValue iiv);
    /// Attempts to retrieve the metadata for exactly 1 item using the given itemid 
    string GetMetadata(ref ItemInfoValue iiv);
    /// <summary>
    /// Returns the metadata XML twice over two out parameters: once untransformed and once
    /// transformed.
    /// </summary>
    void GetMetadata2(ref ItemInfoValue iiv, out string untransformedMDXML, out string transformedMDXML);
    void PutMetadata(ref ItemInfoValue iiv, string mdXML);

    // Accepts an url string (that is the thumbnail portal url path) along with the AGOS url
    // response:  full path to the thumbnail image file
    string DownloadThumbnail(string thumbnailURL);

    // True if the item exists
    [return: MarshalAs(UnmanagedType.VariantBool)]
    bool GetItemExists(string itemID);
  }



  /// <summary>
  /// Descriptor for event handlers that are invoked as folders are scanned.
  /// </summary>
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("2874506C-015A-40C1-A458-CC30D1A4C476")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  interface IDragnetFolderQueryCallback
  {
    /// <summary>
    /// Callback interface for progressive querying.
    /// </summary>
    /// <param name="info">
    /// Metadata summarizing the folder scan.
    /// </param>
    /// <param name="done">
    /// Set to true when the sampling is finished for the desired path.
    /// If true, info will be null.
    /// </param>
    void OnItemReported([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(UnmanagedType.Struct)] ref FileInfoTransport info,
        bool done);
  }


  /// <summary>
  /// Sequential layout with BStr and VariantBool marshalling; the field order and types must match
  /// the native struct exactly or every field after a mismatch is read wrongly.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  public struct FileInfoTransport
  {
    public uint id;
    [MarshalAs(UnmanagedType.BStr)]
    public string fileName;
    [MarshalAs(UnmanagedType.BStr)]
    public string displayName;
    [MarshalAs(UnmanagedType.BStr)]
    public string catalogPath;
    [MarshalAs(UnmanagedType.BStr)]
    public string fileType;
    public int shpFileGeoType;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool container;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool browseDialogOnly;
    /// <summary>
    /// Time and size are 64-bit values so that large files and fine-grained timestamps do not
    /// overflow.
    /// </summary>
    public Int64 modifiedTime;
    public Int64 file_size;
  };


  /// <summary>
  /// COM folder-scanning service. As with the interface above, member order is part of the binary
  /// contract.
  /// </summary>
  [ComImport]
  [Guid("3E68A843-9DAD-45AC-9007-8FEBE111B23E")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]

  interface IDragnetService
  {
    /// <summary>
    /// Catalog service for folder-level data sampling.
    /// </summary>
    /// <param name="folder">
    /// Directory to sample.
    /// </param>
    /// <param name="token">
    /// Query identifier, this
    /// call may be asynchronous
    /// or long running so we
    /// want a handle on the QT
    /// that was created to perform
    /// the query.
    /// </param>
    /// <param name="type">
    /// This arg is the query-modifying flags
    /// Query for normal or network datasets?
    /// </param>
    /// <param name="filter">The entries left out: hidden, super hidden or none.</param>
    /// <param name="cb">
    /// Callback interface that manages the post-processing
    /// of discoverd data sources.
    /// </param>
    void QueryFolder(string folder,
        uint token,
        ScanType type,
        HiddenType filter,
        IDragnetFolderQueryCallback cb);

    /// <summary>
    /// Stop the scanning gracefully.
    /// </summary>
    void CancelQuery(uint token);

    /// <summary>
    /// Doing a 3D scan, should we ignore coverages?
    /// </summary>
    void DetectAndIgnoreCoverages(bool flag);

    /// <summary>
    /// Should we use a single-phase fgdb scanning method
    /// </summary>
    void OnePhase(bool flag);

    /// <summary>
    /// Adds a string, extension, to a list of extensions
    /// that will be used to trick the query service
    /// in to adding non-geospatial data
    /// </summary>
    void RegisterCustomExtension(string ext);

    /// <summary>
    /// Returns TRUE if the folder can be encoded
    /// into a multibyte string
    /// </summary>
    bool TestFolder(string folder);

    /// <summary>
    /// Returns the recursive folder size of the folder passed in
    /// </summary>
    UInt64 FolderSize(string folder);
  }

}
