/*
 * Lets managed code call native network analysis services through a COM interface bound by its
 * GUID. The calls count rows in a layer's analysis classes, build and remove a proxy workspace of
 * online network source classes, ask whether a solve uses credits and what a credit estimate
 * needs, and read or write a layer's travel modes. Most calls name their target by a project or
 * repository ID plus map and layer path strings. The workspace name that
 * CreateProxyWorkspaceOfSchemaOnlyOnlineNetworkSourceClasses hands out is the value
 * DeleteProxyWorkspaceOfSchemaOnlyOnlineNetworkSourceClasses takes back.
 */
namespace ArcGIS.Desktop.Internal.DesktopService;

using System.ComponentModel;
using System.Runtime.InteropServices;

using ArcGIS.Desktop.Internal.Mapping;

[ComImport]
[Guid("9BDAA297-736D-42D0-AE00-42E497532A45")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[EditorBrowsable(EditorBrowsableState.Never)]
interface IMapTransportationNetworkService
{
	/// <summary>
	/// The class names go in as a SAFEARRAY of BSTRs, and the counts come back as a SAFEARRAY of
	/// 32-bit ints. The halt flag is marshalled as a one-byte I1 value, so the native side receives
	/// a single byte.
	/// </summary>
	[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
	int[] GetAnalysisClassChildMapMembersRowCounts(int projectID, [MarshalAs(UnmanagedType.BStr), In] string mapPath, [MarshalAs(UnmanagedType.BStr), In] string layerPath, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] naClassNames, [MarshalAs(UnmanagedType.I1), In] bool haltCountAfterFirstNonEmpty);
	/// <summary>
	/// filterNetSourceTypes goes in as a SAFEARRAY of 32-bit ints. The results come back through
	/// four out parameters: a BSTR workspace name and three SAFEARRAYs of ints or BSTRs.
	/// </summary>
	void CreateProxyWorkspaceOfSchemaOnlyOnlineNetworkSourceClasses(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4), In] int[] filterNetSourceTypes, [MarshalAs(UnmanagedType.BStr)] out string proxyWorkspaceName, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] out int[] netSourceTypes, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] netSourceNames, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] proxyTableNames);
	/// <summary>
	/// Takes the proxyWorkspaceName handed out by the create call above.
	/// </summary>
	void DeleteProxyWorkspaceOfSchemaOnlyOnlineNetworkSourceClasses([MarshalAs(UnmanagedType.BStr)] string proxyWorkspaceName);
	/// <summary>
	/// Besides the one-byte boolean result, it hands back the subset as a single unsigned 64-bit
	/// value (U8) rather than as an array.
	/// </summary>
	[return: MarshalAs(UnmanagedType.I1)]
	bool QueryAreAnyCreditConsumingAnalysisTypesOnNASolveUsingPortal([MarshalAs(UnmanagedType.BStr), In] string dataConnectionPortalUrl, [MarshalAs(UnmanagedType.U8)] out ulong subsetCreditConsumingAnalysisTypesEncodedValue);
	/// <summary>
	/// Asks about one analysis type, given as a plain 32-bit int, against the same kind of portal
	/// URL string that the call above takes.
	/// </summary>
	[return: MarshalAs(UnmanagedType.I1)]
	bool QueryIsCreditConsumingAnalysisTypeOnNASolveUsingPortal([In] int analysisType, [MarshalAs(UnmanagedType.BStr), In] string dataConnectionPortalUrl);
	/// <summary>
	/// Answers the credit question for a layer found by project, map path and layer path instead of
	/// by portal URL.
	/// </summary>
	[return: MarshalAs(UnmanagedType.I1)]
	bool QueryIsCreditConsumingOnNASolveUsingLayer(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);
	/// <summary>
	/// Returns its two results through out parameters, a BSTR service type and a 64-bit number, and
	/// has no return value.
	/// </summary>
	void QueryNASolveCreditEstimatorParams(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] out string creditServiceType, out long numberParam);
	/// <summary>
	/// With no MarshalAs, COM interop defaults apply: the strings go as BSTRs and isModified comes
	/// back as a two-byte VARIANT_BOOL, unlike the one-byte I1 booleans above. It also takes a
	/// repository ID where the calls above take a project ID.
	/// </summary>
	void GetAnalysisTravelModeIsModified(int repositoryID, string mapPath, string layerPath, string travelModeJSON, out string name, out bool isModified);
	/// <summary>
	/// The two index values and the two arrays of interop objects all come back through out
	/// parameters. synchronizeByBaseName goes in as a default-marshalled VARIANT_BOOL.
	/// </summary>
	void GetTravelModeInteropsFromLayer(int repositoryID, string mapPath, string layerPath, bool synchronizeByBaseName, out int activeTMIndex, out int defaultTMIndex, out IMapTransportationNetworkAttributeInterop[] networkAttributes, out IMapTransportationNetworkTravelModeInterop[] travelModes);
	// The network dataset layer's travel modes page's calls (no declaration gives them; added last so that
	// the slots above keep their places): the layer's network dataset as its DENetworkDataset XML, the
	// dataset's edit status ("IsReadOnly", "ReadOnlyMessage") and its travel modes ("TravelModes" as JSON
	// strings, "DefaultTravelModeName") from its data connection XML, and the travel modes written back.
	[return: MarshalAs(UnmanagedType.BStr)]
	string GetDENetworkDatasetFromLayer(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);
	/// <summary>
	/// Takes only data connection XML, with no project, map or layer, and answers with a native
	/// property set.
	/// </summary>
	INativePropertySet GetNetworkDatasetEditStatusFromDataConnection([MarshalAs(UnmanagedType.BStr)] string dataConnectionXml);
	INativePropertySet GetTravelModesFromDataConnection([MarshalAs(UnmanagedType.BStr)] string dataConnectionXml);
	/// <summary>
	/// Sends the travel modes back as a native property set to the layer named by project, map path
	/// and layer path.
	/// </summary>
	void UpdateTravelModesFromLayer(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, INativePropertySet travelModes);
}
