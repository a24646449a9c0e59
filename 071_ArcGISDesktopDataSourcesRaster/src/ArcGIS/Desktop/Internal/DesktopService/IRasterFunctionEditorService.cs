/*
 * Declares the imported COM service that acts as the factory and entry point for raster function
 * work. It creates editors from a property-set registry and creates empty definition,
 * argument-metadata, property-set and history objects. It also offers one-shot operations on
 * layers, templates, mosaic datasets, portal items and online analysis jobs. Layers are named by
 * the same repository id, map path and layer path triple that IRasterFunctionEditor uses. Results
 * come back as BSTRs, SAFEARRAYs, property sets or enums, and declaration order is the vtable
 * order, which must mirror the native object.
 */
using ESRI.ArcGIS.ItemIndex;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	[Guid("A558825A-525D-4107-8D3D-16968F641DB1")]
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal interface IRasterFunctionEditorService
	{
		/// <summary>
		/// The property set passed here is the registry for the new editor. The returned
		/// IRasterFunctionEditor owns the container ids and the per-function methods.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)]
		IRasterFunctionEditor CreateEditor([MarshalAs(UnmanagedType.Interface)] INativePropertySet rfxRegistry);

		/// <summary>
		/// Both CanRunFunction and CanEdit return one-byte booleans rather than the default
		/// VARIANT_BOOL.
		/// </summary>
		[return: MarshalAs(UnmanagedType.I1)]
		bool CanRunFunction([MarshalAs(UnmanagedType.BStr)] string name);

		[return: MarshalAs(UnmanagedType.I1)]
        bool CanEdit(
          [MarshalAs(UnmanagedType.I4)] int repositoryID,
          [MarshalAs(UnmanagedType.BStr)] string mapPath,
          [MarshalAs(UnmanagedType.BStr)] string layerPath);

		[return: MarshalAs(UnmanagedType.Interface)]
		INativePropertySet CreatePropertySet();

		/// <summary>
		/// These factories return new COM objects. CreateRasterFunctionArgumentsInfo produces the
		/// type that IRasterFunctionDefinition.SetArgumentsInfo accepts.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)]
		IRasterFunctionDefinition CreateRasterFunctionDefinition();

		[return: MarshalAs(UnmanagedType.Interface)]
		IRasterFunctionArgumentInfo CreateRasterFunctionArgumentInfo();

		[return: MarshalAs(UnmanagedType.Interface)]
		IRasterFunctionArgumentsInfo CreateRasterFunctionArgumentsInfo();

		[return: MarshalAs(UnmanagedType.Interface)]
		IRasterFunctionArgumentDomain CreateRasterFunctionArgumentDomain();

		[return: MarshalAs(UnmanagedType.Interface)]
		IRasterFunctionArgumentDataType CreateRasterFunctionArgumentDataType();

		/// <summary>
		/// module and className lack MarshalAs but still default to BSTR, as in
		/// IRasterFunctionEditor.AddPyRasterFunctionDefinition.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)]
		IRasterFunctionDefinition CreatePyRasterFunctionDefinition(string module, string className);

        [return: MarshalAs(UnmanagedType.BStr)]
        string TemplatizeFunctionRasterLayer(
            [MarshalAs(UnmanagedType.I4)] int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.BStr)] string layerPath);

        [return: MarshalAs(UnmanagedType.BStr)]
        string ConvertRasterFunctionTemplate(
          [MarshalAs(UnmanagedType.BStr)] string rftPathOrStr,
          [MarshalAs(UnmanagedType.BStr)] string format);

		/// <summary>
		/// The colors come back as a SAFEARRAY of 32-bit integers, and numColors crosses as I4.
		/// </summary>
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
		int[] GetColorsFromColorRamp(
          [MarshalAs(UnmanagedType.BStr)] string colorRampXml,
          [MarshalAs(UnmanagedType.I4)] int numColors);

		/// <summary>
		/// Results come back through two out SAFEARRAYs of BSTR rather than through a return value.
		/// Each array is allocated natively and converted to a managed string array.
		/// </summary>
		void ReadStatsHistogramsFromFile(
          [MarshalAs(UnmanagedType.I4)] int repositoryID,
          ItemInfoValue iiv,
          [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] statsXmlArr,
          [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] histXmlArr);

		/// <summary>
		/// The single-input variant returns a SAFEARRAY of BSTR. The multi-input method below takes
		/// the same five parameters but returns one BSTR.
		/// </summary>
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        string[] CreateSingleInputFunctionRasterLayers(
          [MarshalAs(UnmanagedType.I4)] int repositoryID,
          [MarshalAs(UnmanagedType.BStr)] string mapPath,
          [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] layerPaths,
          [MarshalAs(UnmanagedType.BStr)] string functionID,
          [MarshalAs(UnmanagedType.BStr)] string functionTemplateXML);

		[return: MarshalAs(UnmanagedType.BStr)]
        string CreateMultiInputFunctionRasterLayer(
          [MarshalAs(UnmanagedType.I4)] int repositoryID,
          [MarshalAs(UnmanagedType.BStr)] string mapPath,
          [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] layerPaths,
          [MarshalAs(UnmanagedType.BStr)] string functionID,
          [MarshalAs(UnmanagedType.BStr)] string functionTemplateXML);

        
        /// <summary>
        /// ApplyFunctionOnExistingLayers takes the same parameter list as the two creation methods
        /// above but returns a property set.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        INativePropertySet ApplyFunctionOnExistingLayers(
          [MarshalAs(UnmanagedType.I4)] int repositoryID,
          [MarshalAs(UnmanagedType.BStr)] string mapPath,
          [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] layerPaths,
          [MarshalAs(UnmanagedType.BStr)] string functionID,
          [MarshalAs(UnmanagedType.BStr)] string functionTemplateXML);

        /// <summary>
        /// Band names go in as a SAFEARRAY of BSTR, and the indices come back as a SAFEARRAY of
        /// 32-bit integers.
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
		int[] ComputeBandIndices(
          [MarshalAs(UnmanagedType.I4)] int repositoryID,
          [MarshalAs(UnmanagedType.BStr)] string mapPath,
          [MarshalAs(UnmanagedType.BStr)] string layerPath,
          [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] bandNames);


        /// <summary>
        /// mapPath and rftXml have no MarshalAs here but still default to BSTR. addToHistory is
        /// sent as a VARIANT_BOOL, and mdimDisplayDefXml is marked for one-way input.
        /// </summary>
        void OpenReadyMadeRFT(
          [MarshalAs(UnmanagedType.I4)] int repositoryID,
          string mapPath,
          string rftXml,
          [MarshalAs(UnmanagedType.BStr)] string layerName,
          bool addToHistory,
          [MarshalAs(UnmanagedType.BStr)] [In] string mdimDisplayDefXml);

        /// <summary>
        /// This method takes the same inputs as OpenReadyMadeRFT plus a layer container URI and a
        /// property set of layer properties, and it returns a BSTR instead of nothing.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string OpenReadyMadeRFTInContainer(
          [MarshalAs(UnmanagedType.I4)] int repositoryID,
          string mapPath,
          [MarshalAs(UnmanagedType.BStr)] string layerContainerUri,
          [MarshalAs(UnmanagedType.BStr)] string rftXml,
          [MarshalAs(UnmanagedType.BStr)] string layerName,
          bool addToHistory,
          [MarshalAs(UnmanagedType.BStr)][In] string mdimDisplayDefXml,
          [MarshalAs(UnmanagedType.Interface)] INativePropertySet layerProps);

		void ShareRFTOnPortal([MarshalAs(UnmanagedType.Interface)] INativePropertySet rftInfo);

		[return: MarshalAs(UnmanagedType.BStr)]
		string DownloadRFTFromPortal(
          [MarshalAs(UnmanagedType.BStr)] string itemID,
          [MarshalAs(UnmanagedType.BStr)] string tempRFTPath);

		[return: MarshalAs(UnmanagedType.Interface)]
		INativePropertySet GetMDFunctionTemplates(ItemInfoValue itemInfoValue);

		void ExecuteMDFunctionTemplatesOperation(
          [MarshalAs(UnmanagedType.I4)] int repositoryID,
          [MarshalAs(UnmanagedType.BStr)] string mosaicConnectionXML,
          [MarshalAs(UnmanagedType.BStr)] string opName,
          [MarshalAs(UnmanagedType.Interface)] INativePropertySet opParams);

		[return: MarshalAs(UnmanagedType.BStr)]
		string EncodeThumbnailToBase64String(
          [MarshalAs(UnmanagedType.BStr)] string thumbnailPath);

		[return: MarshalAs(UnmanagedType.BStr)]
        string GenerateMosaicThumbnailFromExtent(
          [MarshalAs(UnmanagedType.I4)] int repositoryID,
          [MarshalAs(UnmanagedType.BStr)] string dataConnectionXml,
          [MarshalAs(UnmanagedType.BStr)] string templateName,
          [MarshalAs(UnmanagedType.BStr)] string currentMapExtentXml,
          [MarshalAs(UnmanagedType.BStr)] string tempRFTPath,
          bool refreshConnectedLayers);
		
        void RefreshConnectedMosaicLayers(
			[MarshalAs(UnmanagedType.I4)] int repositoryID,
			[MarshalAs(UnmanagedType.BStr)] string dataConnectionXml);

        /// <summary>
        /// This method has no return value and is handed a _IBatchEditorCallback. The mosaic layer,
        /// selected object ids (a SAFEARRAY of 32-bit integers), registry and search method recur
        /// in the two batch methods below.
        /// </summary>
        void SearchItemsForBatchProcessing(
		  LayerURI mosaicLayer,
		  [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] int[] selectedOIDs,
		  INativePropertySet rfxRegistry,
		  esriRFxBatchEditMethod editMethod,
		  esriRFxBatchSearchMethod searchMethod,
		  _IBatchEditorCallback sync);

		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		string[] GetInputDatasetTagsForBatchRemoval(
		  LayerURI mosaicLayer,
		  [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] int[] selectedOIDs,
		  INativePropertySet rfxRegistry,
		  esriRFxBatchSearchMethod searchMethod,
		  BatchEditorSearchResult searchResult);

		/// <summary>
		/// RunBatchProcessing adds an insert flag, a BatchEditorSearchResult, the template XML, a
		/// SAFEARRAY of argument names and a one-way tag string. It returns a SAFEARRAY of 32-bit
		/// integers.
		/// </summary>
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
		int[] RunBatchProcessing(
		  LayerURI mosaicLayer,
		  [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] int[] selectedOIDs,
		  INativePropertySet rfxRegistry,
		  esriRFxBatchEditMethod editMethod,
		  bool insertAboveTopMost,
		  esriRFxBatchSearchMethod searchMethod,
		  BatchEditorSearchResult searchResult,
		  [MarshalAs(UnmanagedType.BStr)] string rftXml,
		  [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] argsToUpdate,
		  [MarshalAs(UnmanagedType.BStr)][In] string tagOfDSToRetain);

		[return: MarshalAs(UnmanagedType.Interface)]
		IRasterFunctionHistory CreateRasterFunctionHistoryManager();

		[return: MarshalAs(UnmanagedType.I1)]
		bool CanDoOnlineRasterAnalysis();

		/// <summary>
		/// The job id returns as a BSTR and validation messages come back through an out SAFEARRAY
		/// of BSTR. The job methods below each take a jobId string.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		string SubmitRasterAnalysisJob(
		  INativePropertySet toolParams,
		  INativePropertySet auxParams,
		  [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] validationMessages);

        /// <summary>
        /// The status enum has no MarshalAs, so it crosses by the default enum marshaling as its
        /// underlying integer type.
        /// </summary>
        esriOnlineRasterAnalysisJobStatus GetRasterAnalysisJobStatus([MarshalAs(UnmanagedType.BStr)] string jobId);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetRasterAnalysisJobMessages([MarshalAs(UnmanagedType.BStr)] string jobId);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetRasterAnalysisJobStateInfo([MarshalAs(UnmanagedType.BStr)] string jobId);

		/// <summary>
		/// Both arrays cross as SAFEARRAYs of BSTR, and the method returns nothing.
		/// </summary>
		void QueryRasterAnalysisJobsStateInfo(
		  [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] jobIDs,
		  [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] historyItemIDs);
        
        /// <summary>
        /// The result is a one-byte boolean, and historyItemID is marked as one-way input.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        bool CancelRasterAnalysisJob(
          [MarshalAs(UnmanagedType.BStr)] string jobId,
          [MarshalAs(UnmanagedType.BStr)][In] string historyItemID);
	};
}
