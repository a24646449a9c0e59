/*
 * Declares the imported COM interface for an editing session over raster function chains. Most
 * entry points return a BSTR, and work on a single function is addressed by 64-bit ids.
 * GetFunctionContainer turns an id into an IRasterFunctionContainer, while the input, copy,
 * validate, preview, apply, save, scalar and remove methods take ids directly. In those methods,
 * targetId names the receiving container and sourceId or sourceIds names the one feeding it. As
 * with every IUnknown interface here, declaration order is the vtable slot order and must match
 * the native object exactly.
 */
using ESRI.ArcGIS.ItemIndex;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	[Guid("CBDCADFC-7A75-42CE-9DE7-2B593F42413C")]
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal interface IRasterFunctionEditor
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		string Open([MarshalAs(UnmanagedType.BStr)] string file);

		[return: MarshalAs(UnmanagedType.BStr)]
		string OpenNewTemplate([MarshalAs(UnmanagedType.BStr)] string datasetVariableName);

		[return: MarshalAs(UnmanagedType.BStr)]
		string OpenFunctionRasterDataset([MarshalAs(UnmanagedType.BStr)] string dataConnection);

        /// <summary>
        /// A layer is identified by a triple used throughout these interfaces: a 32-bit repository
        /// id plus map and layer path strings.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string OpenRasterLayerSource(
            [MarshalAs(UnmanagedType.I4)] int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.BStr)] string layerPath);

        [return: MarshalAs(UnmanagedType.Interface)]
        IRasterFunctionDefinition GetRasterFunctionDefinition([MarshalAs(UnmanagedType.BStr)] string uri);

        void AddRasterFunctionDefinition([MarshalAs(UnmanagedType.BStr)] string uri, [MarshalAs(UnmanagedType.Interface)] IRasterFunctionDefinition definition);

        /// <summary>
        /// module and className carry no MarshalAs, but string parameters on COM interface methods
        /// default to BSTR, so they marshal like the annotated strings.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IRasterFunctionDefinition AddPyRasterFunctionDefinition(string module, string className);

        [return: MarshalAs(UnmanagedType.BStr)]
        string InsertNewFunction([MarshalAs(UnmanagedType.BStr)] string uri);

        /// <summary>
        /// isWkRFT is an unannotated bool and so crosses as a VARIANT_BOOL, as it does in
        /// InsertFunctionChain.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
		IRasterFunctionContainer OpenNewFunction([MarshalAs(UnmanagedType.BStr)] string uri, bool isWkRFT);

		[return: MarshalAs(UnmanagedType.BStr)]
		string InsertFunctionChain([MarshalAs(UnmanagedType.BStr)] string @file, bool isWkRFT);

		[return: MarshalAs(UnmanagedType.Interface)]
        IRasterFunctionContainer GetFunctionContainer(long id);

		/// <summary>
		/// Validity comes back as a one-byte boolean and messages come back through an out BSTR.
		/// The native side allocates that string, and the marshaler copies it into a managed string
		/// and frees the native copy.
		/// </summary>
		[return: MarshalAs(UnmanagedType.I1)]
		bool ValidateContainer(long id, [MarshalAs(UnmanagedType.BStr)] out string msgs);

		[return: MarshalAs(UnmanagedType.Interface)]
		INativePropertySet GetTemplateProperties();

		void PreviewContainerOutput(long id);

		void ApplyEditsFromContainer(
          long id,
          [MarshalAs(UnmanagedType.I4)] int repositoryID);

		[return: MarshalAs(UnmanagedType.BStr)]
		string ContainerToXML(long id);

		void SaveContainerAsXML(
          long id,
          [MarshalAs(UnmanagedType.BStr)] string filePath);

		void SaveTemplateAsXML([MarshalAs(UnmanagedType.BStr)] string filePath);

		void SetInputRaster(
          long targetId,
          [MarshalAs(UnmanagedType.BStr)] string argName,
          long sourceId);

		/// <summary>
		/// sourceIds marshals as a SAFEARRAY of 64-bit integers, matching the long type used for
		/// every other container id in this interface.
		/// </summary>
		void SetInputRasters(
          long targetId,
          [MarshalAs(UnmanagedType.BStr)] string argName,
          [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I8)] long[] sourceIds,
          bool append);

		void SetInputTable(
          long targetId,
          [MarshalAs(UnmanagedType.BStr)] string argName,
          long sourceId);

		void SetInputGeometry(
          long targetId,
          [MarshalAs(UnmanagedType.BStr)] string argName,
          long sourceId);

		/// <summary>
		/// The target and source argument names travel as two separate SAFEARRAYs of BSTR.
		/// </summary>
		void CopyArgumentValues(
          long targetId,
          [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] tgtArgNames,
          long sourceId,
          [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] srcArgNames);

        //element accessors
        [return: MarshalAs(UnmanagedType.BStr)]
		string OpenRasterInput(ItemInfoValue itemInfo);

		[return: MarshalAs(UnmanagedType.BStr)]
		string OpenLayerAsRasterInput(
          [MarshalAs(UnmanagedType.I4)] int repositoryID,
          [MarshalAs(UnmanagedType.BStr)] string mapPath,
          [MarshalAs(UnmanagedType.BStr)] string layerPath);

		[return: MarshalAs(UnmanagedType.BStr)]
	    string OpenTableInput(ItemInfoValue itemInfo);

		[return: MarshalAs(UnmanagedType.BStr)]
		string OpenLayerAsTableInput(
          [MarshalAs(UnmanagedType.I4)] int repositoryID,
          [MarshalAs(UnmanagedType.BStr)] string mapPath,
          [MarshalAs(UnmanagedType.BStr)] string layerPath);

		/// <summary>
		/// isCollection is an unannotated bool, sent as a VARIANT_BOOL. ItemInfoValue uses its
		/// type's default marshaling.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		string OpenGeometryInput(
          ItemInfoValue itemInfo,
          bool isCollection);

		[return: MarshalAs(UnmanagedType.BStr)]
        string GetGeometryFromLayer(
          [MarshalAs(UnmanagedType.I4)] int repositoryID,
          [MarshalAs(UnmanagedType.BStr)] string mapPath,
          [MarshalAs(UnmanagedType.BStr)] string layerPath,
          bool isCollection);

		/// <summary>
		/// values is a SAFEARRAY of doubles. UpdateScalar later takes an id together with an array
		/// of the same shape.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		string CreateScalarInput(
          [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] values);

		[return: MarshalAs(UnmanagedType.BStr)]
		string CreateDatasetVariableInput([MarshalAs(UnmanagedType.BStr)] string name);

		void UpdateScalar(long id,
          [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] values);

		/// <summary>
		/// value crosses as a VARIANT, so it must be a VARIANT-compatible object.
		/// </summary>
		void UpdateRasterFunctionVariableProperty(long id, [MarshalAs(UnmanagedType.BStr)] string name, [MarshalAs(UnmanagedType.Struct)] object value);

		[return: MarshalAs(UnmanagedType.Struct)]
		object GetRasterInfo(long id);

		[return: MarshalAs(UnmanagedType.Struct)]
		object GetRasterProperty(long id, [MarshalAs(UnmanagedType.BStr)] string name, int bandIndex);

		[return: MarshalAs(UnmanagedType.Struct)]
        object GetRasterKeyProperty(long id, [MarshalAs(UnmanagedType.BStr)] string name, int bandIndex);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetRasterAttributeTableInfo(long id);

		/// <summary>
		/// Unique values come back as a SAFEARRAY of VARIANT, so each element may be a different
		/// runtime type and callers must check it before use.
		/// </summary>
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
        object[] QueryUniqueValues(
          long id,
          [MarshalAs(UnmanagedType.BStr)] string fieldName);

		[return: MarshalAs(UnmanagedType.Interface)]
        INativePropertySet QueryRasterSourceInfo(long id);

        /// <summary>
        /// input has no MarshalAs, and COM interface marshaling sends an object parameter as a
        /// VARIANT. The result also returns as a VARIANT.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Struct)]
		object Execute(
          [MarshalAs(UnmanagedType.I4)] int repositoryId,
          [MarshalAs(UnmanagedType.BStr)] string command, object input);

        /// <summary>
        /// RemoveItem, like the other per-item methods, takes the 64-bit id.
        /// </summary>
        void RemoveItem(long id);

        void SetAuxViewerVirtualRepositoryID([MarshalAs(UnmanagedType.I4)] int id);

		void Close();
	};
}
