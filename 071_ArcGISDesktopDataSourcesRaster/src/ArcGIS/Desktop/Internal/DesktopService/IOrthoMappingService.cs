/*
 * Declares the COM interfaces that managed code uses to manage ortho mapping workspaces. Through
 * them it creates, opens, copies and removes workspaces, edits workspace items, ground control
 * points, tie points and fiducials, and runs processing. Most IOrthoMappingService methods take
 * the IOrthoWorkspaceInfoInterop returned by CreateWorkspace, OpenWorkspace,
 * OpenWorkspaceInNewWorkflowMap or CopyWorkspace, while others locate a workspace by project ID
 * and path. IOrthoWorkspaceInfoInterop exposes only getters for one workspace, and
 * IOrthoWksItemInfoInterop gives the ID and path of one item. Warning CS0108 is disabled because
 * IOrthoWorkspaceInfoInterop declares GetType(), which hides object.GetType().
 */
#pragma warning disable 0108
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using ArcGIS.Core.CIM;

using ESRI.ArcGIS.ItemIndex;

using ArcGIS.Desktop;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	#region IOrthoMappingService
	/// <summary>
	/// The Guid must equal the native interface ID. Because the interface derives only from
	/// IUnknown, calls bind by vtable slot in declaration order, so adding, removing or reordering
	/// methods here shifts every later slot and breaks calls into the native object.
	/// </summary>
	[Guid("A1EAB4CF-0677-4BB9-8923-C85A145572A9")]
	[ComImport()]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal interface IOrthoMappingService
	{
		/// <summary>
		/// No method sets PreserveSig, so a failing HRESULT from any of these calls surfaces as a
		/// COMException rather than as a return value.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)]
		IOrthoWorkspaceInfoInterop CreateWorkspace(CreateOrthoWksParams @params);

		[return: MarshalAs(UnmanagedType.Interface)]
		IOrthoWorkspaceInfoInterop OpenWorkspace(OpenOrthoWksParams @params);

		/// <summary>
		/// Takes the same info object that the create, open or copy calls returned.
		/// </summary>
		void CloseWorkspace(IOrthoWorkspaceInfoInterop wksInfo);

		/// <summary>
		/// Unlike OpenWorkspace, this call locates the workspace by project ID and path rather than
		/// by a parameter object.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)]
		IOrthoWorkspaceInfoInterop OpenWorkspaceInNewWorkflowMap([In] int projectID, [In] string workspacePath);

		void AddWorkspaceItems(AddOrthoWksItemsParams @params);

		/// <summary>
		/// Both item calls find the workspace by project ID and path, and the item by its type plus
		/// an info object such as the one IOrthoWorkspaceInfoInterop.GetItemInfo returns.
		/// </summary>
		void UpdateWorkspaceItemPath([In] int projectID, [In] string workspacePath, [In] esriOrthoWksItemType type, [In] IOrthoWksItemInfoInterop itemInfo, [In] string newPath);
		void RemoveWorkspaceItem([In] int projectID, [In] string workspacePath, [In] esriOrthoWksItemType type, [In] IOrthoWksItemInfoInterop itemInfo);

		void UpdateWorkspaceState(IOrthoWorkspaceInfoInterop wksInfo, esriOrthoWksState state);

		void UpdateWorkspaceProperties(IOrthoWorkspaceInfoInterop wksInfo, UpdateOrthoWksPropsParams @params);

		/// <summary>
		/// Parameters travel as a native property set chosen by the processing type, the same kind
		/// of set that GetProcessingParameters on the workspace info reads back.
		/// </summary>
		void UpdateProcessingParameters(IOrthoWorkspaceInfoInterop wksInfo, esriOrthoWksProcessingParamsType type, INativePropertySet @params);

		void GenerateAdjustmentReport(IOrthoWorkspaceInfoInterop wksInfo);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetWorkspaceItemCategory([In] int projectID, [In] string workflowMapPath, [In] string uri);

		[return: MarshalAs(UnmanagedType.BStr)]
		string RenameWorkspace([In] int projectID, [In] string workspacePath, [In] string newName);

		/// <summary>
		/// Returns an info object for the copy, and inclProds crosses with the default COM bool
		/// marshalling, which is VARIANT_BOOL.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)]
		IOrthoWorkspaceInfoInterop CopyWorkspace([In] int projectID, [In] string sourcePath, [In] string destinationPath, bool inclProds, [In] string auxInfo);

		void RemoveWorkspace([In] int projectID, [In] string workspacePath);

		void DeleteWorkspace([In] int projectID, [In] string workspacePath);

		/// <summary>
		/// Generic entry point where the command enum picks the operation; input and result cross
		/// as VARIANTs, so their actual types depend on the command.
		/// </summary>
		object Execute([In] int projectID, esriOrthoWksCommand command, object input);

		[return: MarshalAs(UnmanagedType.Interface)]
		INativePropertySet ImportGCPsToTemp(ImportGCPParams importParams);

		void ImportPointSets([In, MarshalAs(UnmanagedType.Interface)] IOrthoWorkspaceInfoInterop wksInfo, [In] string pointSetsJSONFile);

		/// <summary>
		/// Returns nothing, so any output reaches the caller only through the sync callback object.
		/// </summary>
		void CrawlDroneImagery(string path, string filters, int batchsize, bool recursive, _IDroneImageryCrawlerCallback sync);

		/// <summary>
		/// hPolygon is passed as a raw native handle, and each double crosses as an 8-byte R8.
		/// </summary>
		[return: MarshalAs(UnmanagedType.R8)]
		double ComputePanelReflectanceFactor([In, MarshalAs(UnmanagedType.BStr)] string sensorName, [In, MarshalAs(UnmanagedType.BStr)] string bandName, [In, MarshalAs(UnmanagedType.BStr)] string panelImagePath, [In] IntPtr hPolygon, [In, MarshalAs(UnmanagedType.R8)] double averagePanelReflectance);

		void AlignExtentToCellsize([In] IOrthoWorkspaceInfoInterop wksInfo, double cellsize);

		void RollbackToRestorePoint([In] IOrthoWorkspaceInfoInterop wksInfo, string name);

		void UpdateGCPManagerOptions(IOrthoWorkspaceInfoInterop WksInfo, String tpSymbolXml, Int32 xyDecimal, Int32 zDecimal, Int32 imgPairSelLmt);
		/// <summary>
		/// Returns a 32-bit integer, where hLoc is a native location handle and datumXml is passed
		/// as a string.
		/// </summary>
		[return: MarshalAs(UnmanagedType.I4)]
		int AddGCP(IOrthoWorkspaceInfoInterop wksInfo, IntPtr hLoc, string datumXml);

		/// <summary>
		/// Returns a native handle and hands back a second result, auxInfo, as a BSTR through the
		/// out parameter.
		/// </summary>
		IntPtr GetGCP(IOrthoWorkspaceInfoInterop wksInfo, int oid, [MarshalAs(UnmanagedType.BStr)] out string auxInfo);

		/// <summary>
		/// oids cross as a SAFEARRAY of 32-bit integers, so one call applies the same value, passed
		/// as a VARIANT, to every listed point.
		/// </summary>
		void UpdateGCPProperty(IOrthoWorkspaceInfoInterop wksInfo, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] int[] oids, esriGCPProperty property, object value);

		/// <summary>
		/// Both flags cross as VARIANT_BOOL, a 16-bit value where true is -1, unlike the one-byte
		/// I1 booleans returned by the workspace info getters.
		/// </summary>
		void DeleteGCP(IOrthoWorkspaceInfoInterop wksInfo, int oid, int pid, [MarshalAs(UnmanagedType.VariantBool)] bool delAllLnks, [MarshalAs(UnmanagedType.VariantBool)] bool removeOnlyLnks);

		void DeleteAllGCPs(IOrthoWorkspaceInfoInterop wksInfo);

		/// <summary>
		/// Besides the returned integer, a second result comes back as the out BSTR
		/// matchPointsJSONStr, and imgOIDs crosses as a SAFEARRAY of 32-bit integers.
		/// </summary>
		[return: MarshalAs(UnmanagedType.I4)]
		int AddTiePoint(IOrthoWorkspaceInfoInterop wksInfo, int gcpOID, int gcpPID, int imgOID, IntPtr hLoc, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] int[] imgOIDs, esriTiePointAddMode tpMode, [In][MarshalAs(UnmanagedType.BStr)] string pointSetsJSONFile, [MarshalAs(UnmanagedType.BStr)] out string matchPointsJSONStr);

		IntPtr GetTiePoint(IOrthoWorkspaceInfoInterop wksInfo, int oid);

		void UpdateTiePoint(IOrthoWorkspaceInfoInterop wksInfo, int oid, IntPtr hLoc);

		void DeleteTiePoint(IOrthoWorkspaceInfoInterop wksInfo, int gcpOID, int gcpPID, int imgOID, int oid);

		void DeleteAllTiePoints(IOrthoWorkspaceInfoInterop wksInfo, string pids, string resFilter);

		IntPtr GetAdjustedGCPAndSlnPoint(IOrthoWorkspaceInfoInterop wksInfo, int iid, int gid, int pid);

		/// <summary>
		/// This and the other void Query calls return nothing through their own signature.
		/// </summary>
		void QueryGCPs(IOrthoWorkspaceInfoInterop wksInfo);

		void QueryOverlappingImagesAndTiePointsForGCP(IOrthoWorkspaceInfoInterop wksInfo, int oid, int pid);

		void QueryOverlappingImages(IOrthoWorkspaceInfoInterop wksInfo, int oid, int pid, IntPtr hAOI, string imageIDs);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetControlPointsAsJSON([MarshalAs(UnmanagedType.Interface)] IOrthoWorkspaceInfoInterop wksInfo);

		/// <summary>
		/// Both area queries take the AOI as a native handle and return a SAFEARRAY of 32-bit
		/// integers, which arrives as int[].
		/// </summary>
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
		int[] GetGCPsInAOI(IOrthoWorkspaceInfoInterop wksInfo, IntPtr hAOI);

		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
		int[] GetPointsets(IOrthoWorkspaceInfoInterop wksInfo, IntPtr hAOI, string whereclause);

		/// <summary>
		/// page selects one page of matching tie points, and the call itself returns nothing.
		/// </summary>
		void QueryTiePoints(IOrthoWorkspaceInfoInterop wksInfo, IntPtr hAOI, string whereclause, string resFilter, int page);

		void QueryTiePointsInPointset(IOrthoWorkspaceInfoInterop wksInfo, int pid);

		[return: MarshalAs(UnmanagedType.I4)]
		int AddNewTiePoint(IOrthoWorkspaceInfoInterop wksInfo, int pid, int imgOID, IntPtr hLoc);

		IntPtr GetTiePointInICS(IOrthoWorkspaceInfoInterop pWksInfo, int oid, int iid);

		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)]
		double[] GetPointsetsProperties(IOrthoWorkspaceInfoInterop pWksInfo);

		[return: MarshalAs(UnmanagedType.BStr)]
		string ProjectToICS(IOrthoWorkspaceInfoInterop WksInfo, int imgOID, IntPtr hAOI, int orgOID);

		[return: MarshalAs(UnmanagedType.BStr)]
		string ProjectPoint(IntPtr hLoc, string wkt);

		void InitializeFiducialTables(IOrthoWorkspaceInfoInterop wksInfo);

		void QueryFiducialTemplates(IOrthoWorkspaceInfoInterop wksInfo);

		void UpdateFiducialTemplate(IOrthoWorkspaceInfoInterop wksInfo, int oid, int imageOID, IntPtr center, IntPtr corner, string position);

		void ImportFiducialTemplates(IOrthoWorkspaceInfoInterop wksInfo, string tblPath);

		void ResetFiducialTemplate(IOrthoWorkspaceInfoInterop wksInfo, int oid);

		void InsertFiducialTemplate(IOrthoWorkspaceInfoInterop wksInfo, int oid);

		void DeleteFiducialTemplate(IOrthoWorkspaceInfoInterop wksInfo, int oid);

		void QueryFiducials(IOrthoWorkspaceInfoInterop wksInfo, int imageId);

		void UpdateFiducial(IOrthoWorkspaceInfoInterop wksInfo, int oid, double imageX,
													 double imageY, int status, bool bStatusOnly);

		void MergeFiducials(IOrthoWorkspaceInfoInterop wksInfo, string selIDs, string tblPath);

		void UpdateFiducials(IOrthoWorkspaceInfoInterop pWksInfo, string selIDs, bool bApply);

		/// <summary>
		/// All three results arrive through out parameters: an integer SAFEARRAY, a BSTR SAFEARRAY
		/// and a BSTR selection string.
		/// </summary>
		void QueryImageList(IOrthoWorkspaceInfoInterop wksInfo, [In][MarshalAs(UnmanagedType.BStr)] string selString, esriFiducialFilter filter, [In][MarshalAs(UnmanagedType.BStr)] string fiducialQueryString, [In][MarshalAs(UnmanagedType.BStr)] string cameraFilter, [In] bool bWithCam, [Out][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] out int[] ppImageIDs, [Out][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] ppImageNames, [Out][MarshalAs(UnmanagedType.BStr)] out string newSelString);

		[return: MarshalAs(UnmanagedType.BStr)]
		string QueryImageExtent(IOrthoWorkspaceInfoInterop wksInfo, int imageId);

		void ConnectLayer(int repositoryID, string layerPath, bool bConnect);

		/// <summary>
		/// coordsX and coordsY are marshalled in and out, so values written by the native side are
		/// copied back to the caller.
		/// </summary>
		void CalculateFilmCoords(IOrthoWorkspaceInfoInterop wksInfo, string cameraID, int imageId, [In, Out] double[] coordsX, [In, Out] double[] coordsY);

		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool IsDrone2MapAdvanced();

		/// <summary>
		/// jobID selects which job's progress is returned as a string, and
		/// UpdateReconStatusInfoEntities also takes its status information as a string.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		string QueryReconProgress(IOrthoWorkspaceInfoInterop wksInfo, string jobID);

		void UpdateReconStatusInfoEntities(IOrthoWorkspaceInfoInterop wksInfo, string reconInfo);

		CudaGpuInformation FindBestCudaComputeVersionForAvailableCards();
	}
	#endregion

	#region IOrthoWorkspaceInfoInterop * IOrthoWksItemInfoInterop
	/// <summary>
	/// The Guid and vtable-order rule applies here just as it does for IOrthoMappingService, so
	/// members must keep their order.
	/// </summary>
	[Guid("D790698F-7DC1-4EBF-89A7-D279D3D60893")]
	[ComImport()]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal interface IOrthoWorkspaceInfoInterop
	{
		[return: MarshalAs(UnmanagedType.I4)]
		int GetVersion();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetID();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetName();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetDescription();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetAcquisitionDate();

		/// <summary>
		/// I1 means the native side returns a one-byte boolean, not a VARIANT_BOOL.
		/// </summary>
		[return: MarshalAs(UnmanagedType.I1)]
		bool GetIsRealityMapping();

		/// <summary>
		/// Enum results cross as 32-bit integers and are cast to the enum, so a native value the
		/// enum does not define still arrives as that number rather than raising an error.
		/// </summary>
		[return: MarshalAs(UnmanagedType.I4)]
		esriOrthoWksType GetType();

		[return: MarshalAs(UnmanagedType.I4)]
		esriOrthoWksState GetState();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetSpatialReference();

		/// <summary>
		/// Basemap is marshalled as a plain 32-bit integer, so its numeric values must agree with
		/// the native enumeration.
		/// </summary>
		[return: MarshalAs(UnmanagedType.I4)]
		ArcGIS.Desktop.Mapping.Basemap GetBasemap();

		[return: MarshalAs(UnmanagedType.I1)]
		bool GetAllowAdjustmentReset();

		[return: MarshalAs(UnmanagedType.I1)]
		bool GetIsManagedUsingSDE();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetFilePath();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetPrimaryDBPath();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetWorkflowMapPath();

		/// <summary>
		/// Returns a VARIANT whose runtime type depends on the requested property.
		/// </summary>
		object GetProperty(esriOrthoWksProperty property);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetRestorePointsDBPath();
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetItemID(esriOrthoWksItemType type);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetItemPath(esriOrthoWksItemType type);

		/// <summary>
		/// Item lookups are keyed by esriOrthoWksItemType, and the info object returned here is the
		/// kind that UpdateWorkspaceItemPath and RemoveWorkspaceItem accept.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)]
		IOrthoWksItemInfoInterop GetItemInfo(esriOrthoWksItemType type);

		[return: MarshalAs(UnmanagedType.I1)]
		bool GetIsRemoteProcessing();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetHostPortal();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetPortalItemDefaultsJSON();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetFolderPath(esriOrthoWksFolderType type);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetTransientItemPath(esriOrthoWksTransientItemType type);

		[return: MarshalAs(UnmanagedType.Interface)]
		INativePropertySet GetProcessingParameters(esriOrthoWksProcessingParamsType type);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetRecommendedDefaultNameForItemType(esriOrthoWksItemType type);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetRecommendedPathForProcessData(esriOrthoWksState state, esriOrthoWksItemType type);

		/// <summary>
		/// Restore point info is selected by workspace state, whereas RollbackToRestorePoint on the
		/// service selects by name.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)]
		IOrthoAdjRestorePointInfoInterop GetAdjustmentRestorePointInfo(esriOrthoWksState state);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetPreprocessingOperations();

		/// <summary>
		/// options is a plain string parameter, which COM interop marshals as a BSTR by default.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		string ToJSONString(string options);
	}

	/// <summary>
	/// Holds the ID and path of one item, both returned as BSTRs.
	/// </summary>
	[Guid("BD7C7485-0FE8-4828-8132-F3E05860D9E1")]
	[ComImport()]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal interface IOrthoWksItemInfoInterop
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetID();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetPath();

	}

	#endregion
}
