/*
 * Declares the managed binding to a native presentation service. It creates, opens, copies,
 * renames and removes presentations, and manages their pages and page graphics maps. It also
 * handles element storage, binary references, image capture, export sessions, JSON import and
 * export, and CIM definitions. Presentations and pages are named by URI strings under a repository
 * ID. Pages are often handled as parallel SAFEARRAYs of URIs and definition XML. Several mutating
 * calls take a notifyUI VARIANT_BOOL alongside their data.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Core.CIM;

namespace ServiceContracts
{
  /// <summary>
  /// As with the other interfaces here, members bind to vtable slots by position, so the
  /// declaration order must match the native interface.
  /// </summary>
  [Guid("724913CD-8E82-4FCD-85AB-DAED6C454A62"), ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  internal interface IPresentationService
  {
    /// <summary>
    /// name is In/Out, so the caller's variable holds whatever string the native side writes back,
    /// which may differ from the name passed in.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string CreatePresentation(int repositoryID, [MarshalAs(UnmanagedType.BStr), In, Out] ref string name);

    /// <summary>
    /// Each element of the returned SAFEARRAY of VARIANT becomes a boxed managed value, so callers
    /// must check each element's type before casting it.
    /// </summary>
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
    object[] OpenPresentation([MarshalAs(UnmanagedType.I4), In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string presentationURI);

    /// <summary>
    /// destName is out only: its value on entry is ignored, and after the call it holds the string
    /// the native side produced.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string CopyPresentation([MarshalAs(UnmanagedType.I4), In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string srcPresentationURI, [MarshalAs(UnmanagedType.BStr), Out] out string destName);

    void RemovePresentation([MarshalAs(UnmanagedType.I4), In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string presentationURI, [MarshalAs(UnmanagedType.VariantBool), In] bool notifyUI);

    void RenamePresentation([MarshalAs(UnmanagedType.I4), In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string presentationURI, [MarshalAs(UnmanagedType.BStr), In] string newName, [MarshalAs(UnmanagedType.VariantBool), In] bool notifyUI);

    void ChangePageSettings([MarshalAs(UnmanagedType.I4), In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string presentationURI, [MarshalAs(UnmanagedType.BStr), In] string pageGraphicsMapURI, [MarshalAs(UnmanagedType.BStr), In] string pageSettingsXML, [MarshalAs(UnmanagedType.BStr), In] string aspectRatioXML, [MarshalAs(UnmanagedType.R8), In] double shortSide);

    void UpdateColorManagement([MarshalAs(UnmanagedType.I4), In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string presentationURI, ColorModel colorModel, [MarshalAs(UnmanagedType.BStr), In] string RGBColorProfile, [MarshalAs(UnmanagedType.BStr), In] string CMYKColorProfile);

    PresentationPageSize GetPageSize([MarshalAs(UnmanagedType.BStr), In] string pageSettingsXML, [MarshalAs(UnmanagedType.R8), In] double aspectRatio);

    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    string[] CreatePageGraphicsLayerDefinitions(int repositoryID, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] pageURIs, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] elementStorageURIs);

    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    string[] CreatePageGraphicsMap([MarshalAs(UnmanagedType.I4), In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string presentationURI);

    void SyncPageGraphicsMap([MarshalAs(UnmanagedType.I4), In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string presentationURI, [MarshalAs(UnmanagedType.BStr), In] string pageGraphicsMapURI);

    /// <summary>
    /// num crosses as a 64-bit integer; the strings come back in a new managed string[].
    /// </summary>
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    string[] GenerateObjectReferenceURIs(long num);

    /// <summary>
    /// pageDefinitionXMLs and generatedPageURIs are separate arrays. Nothing in the marshaling
    /// forces them to the same length, so matching them by index is a contract the two sides must
    /// keep.
    /// </summary>
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    string[] InsertPresentationPages([MarshalAs(UnmanagedType.I4), In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string presentationURI, [MarshalAs(UnmanagedType.I4), In] int insertIndex, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] pageDefinitionXMLs, [MarshalAs(UnmanagedType.BStr), In] string graphicsMapURI, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] generatedPageURIs, [MarshalAs(UnmanagedType.VariantBool), In] bool notifyUI);

    /// <summary>
    /// startIndex and numPages are 32-bit ints that address the pages by position, unlike
    /// RemovePresentationPageURIs, which names pages by URI.
    /// </summary>
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    string[] RemovePresentationPageRange([MarshalAs(UnmanagedType.I4), In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string presentationURI, [MarshalAs(UnmanagedType.I4), In] int startIndex, [MarshalAs(UnmanagedType.I4), In] int numPages, [MarshalAs(UnmanagedType.VariantBool), In] bool notifyUI);

    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    string[] RemovePresentationPageURIs([MarshalAs(UnmanagedType.I4), In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string presentationURI, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] pageURIs, [MarshalAs(UnmanagedType.VariantBool), In] bool notifyUI);

    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    string[] GetPresentationPageURIs([MarshalAs(UnmanagedType.I4), In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string presentationURI);

    void SetPresentationPageURIs([MarshalAs(UnmanagedType.I4), In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string presentationURI, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] pageURIs, [MarshalAs(UnmanagedType.VariantBool), In] bool notifyUI);

    /// <summary>
    /// Each returned element is a boxed value from a VARIANT, so its type must be checked before
    /// use.
    /// </summary>
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
    object[] LoadBinaryReferences([MarshalAs(UnmanagedType.I4), In] int repositoryID, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] binaryReferencePaths);

    /// <summary>
    /// bytesArray is a SAFEARRAY of VARIANT. A byte[] element crosses as a VARIANT wrapping a
    /// SAFEARRAY of unsigned bytes.
    /// </summary>
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    string[] SaveBinaryReferences([MarshalAs(UnmanagedType.I4), In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string binaryFolderPath, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT), In] object[] bytesArray);

    /// <summary>
    /// pageUpdateHints crosses as a SAFEARRAY of 32-bit ints, not as an enum type, so hint values
    /// are passed as their integer codes. setElementStorage and notifyUI are VARIANT_BOOL, where
    /// true is -1.
    /// </summary>
    void UpdatePresentationPage([MarshalAs(UnmanagedType.I4), In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string presentationURI, [MarshalAs(UnmanagedType.BStr), In] string pageURI, [MarshalAs(UnmanagedType.BStr), In] string pageDefinitionXML, [MarshalAs(UnmanagedType.BStr), In] string elementStorageXML, [MarshalAs(UnmanagedType.VariantBool), In] bool setElementStorage, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4), In] int[] pageUpdateHints, [MarshalAs(UnmanagedType.VariantBool), In] bool notifyUI);

    void UpdatePresentationPages([MarshalAs(UnmanagedType.I4), In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string presentationURI, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] pageURIs, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] pageDefinitionXMLs, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4), In] int[] pageUpdateHints, [MarshalAs(UnmanagedType.VariantBool), In] bool notifyUI);

    [return: MarshalAs(UnmanagedType.BStr)]
    string CreateElementStorageURI(int repositoryID);

    [return: MarshalAs(UnmanagedType.BStr)]
    string CreatePageElementStorageURI(int repositoryID, string pageURI);

    [return: MarshalAs(UnmanagedType.BStr)]
    string CopyElementStorage([MarshalAs(UnmanagedType.I4), In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string graphicsMapURI, [MarshalAs(UnmanagedType.BStr), In] string pageURI, [MarshalAs(UnmanagedType.BStr), In] string sourceElementStorageURI);

    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    string[] LoadPageDefinitions([MarshalAs(UnmanagedType.I4), In] int repositoryID, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] pageURIs);

    /// <summary>
    /// The image bytes come back as a SAFEARRAY of VT_UI1. imageWidth, imageHeight and cimCameraXML
    /// are In/Out, so their values after the call may differ from those passed in.
    /// </summary>
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI1)]
    byte[] CaptureView([MarshalAs(UnmanagedType.I4), In] int viewerID, [MarshalAs(UnmanagedType.I4), In, Out] ref int imageWidth, [MarshalAs(UnmanagedType.I4), In, Out] ref int imageHeight, [MarshalAs(UnmanagedType.BStr), In, Out] ref string cimCameraXML);

    /// <summary>
    /// The ulong result has the same type as the sessionID that ExportPages and CancelExport take.
    /// A caller that wants to cancel must keep the value it passed to ExportPages.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U8)]
    ulong CreateExportSessionID();

    /// <summary>
    /// Both structs are In/Out by ref, so the native side's changes to either one reach the caller.
    /// exportEventsCallback is an interface pointer the native side can call back through.
    /// </summary>
    void ExportPages([MarshalAs(UnmanagedType.I4), In] int repositoryID, [MarshalAs(UnmanagedType.Struct), In, Out] ref ExportParameters exportParameters, [MarshalAs(UnmanagedType.Struct), In, Out] ref PresentationExportParams presExportParams, IExportEventsCallback exportEventsCallback, ulong sessionID);

    void CancelExport(ulong sessionID);

    [return: MarshalAs(UnmanagedType.BStr)]
    string QueryPresentationJSON([MarshalAs(UnmanagedType.I4), In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string presentationURI);

    [return: MarshalAs(UnmanagedType.BStr)]
    string ImportPresentationJSON([MarshalAs(UnmanagedType.I4), In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string presentationJSON, [MarshalAs(UnmanagedType.VariantBool), In] bool markDatasetsTransient, [MarshalAs(UnmanagedType.VariantBool), In] bool importMaps, [MarshalAs(UnmanagedType.VariantBool), In] bool isClone);

    void SavePresentationFile([MarshalAs(UnmanagedType.I4), In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string presentationURI, [MarshalAs(UnmanagedType.BStr), In] string saveAsPath);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetDefinition([MarshalAs(UnmanagedType.I4), In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string cimDefinitionURI);

    void SetDefinition([MarshalAs(UnmanagedType.I4), In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string presentationURI, [MarshalAs(UnmanagedType.BStr), In] string pageGraphicsMapURI, [MarshalAs(UnmanagedType.BStr), In] string definitionXML);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetMonitors();

    /// <summary>
    /// The four flags are In/Out VARIANT_BOOLs, so each variable holds the native side's value
    /// after the call, alongside the BSTR result.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string MapHasTimeRange([MarshalAs(UnmanagedType.I4), In] int repositoryID, [MarshalAs(UnmanagedType.BStr), In] string mapURI, [MarshalAs(UnmanagedType.VariantBool), In, Out] ref bool isTimeAware, [MarshalAs(UnmanagedType.VariantBool), In, Out] ref bool isTimeEnabled, [MarshalAs(UnmanagedType.VariantBool), In, Out] ref bool isRangeAware, [MarshalAs(UnmanagedType.VariantBool), In, Out] ref bool isRangeEnabled);
  }
}
