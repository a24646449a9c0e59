/*
 * Declares two COM interfaces for voxel layers. IVoxelInterop is a record holding the volume and
 * static section collections, plus a visibility flag and an expanded flag for each of the dynamic
 * section, slice, isosurface and static section containers, each read and written through Get and
 * Set methods. IVoxelLayerService is a wide service. Most of its methods locate a layer by a
 * project or repository ID with BSTR map and layer paths, then create, update, remove or query
 * isosurfaces, slices, dynamic and static sections, renderers and unique value classes. A few
 * handle mouse-driven plane editing and coordinate conversion. Both interfaces are bound by IID
 * and called by vtable slot in declaration order, so members must keep their order and signatures
 * in step with the native side.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	#region IVoxelInterop

	[ComImport]
    [Guid("56135E43-44BB-406B-AD66-FC8C422BEBEC")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1306:Field names should begin with lower-case letter", Justification = "Property naming needs to match interface rule object property naming to work with ArcObjects PropertySet APIs.")]
	internal interface IVoxelInterop
	{
		/// <summary>
		/// The volumes come back as a SAFEARRAY of interface pointers, which the marshaller turns
		/// into a managed array of IVoxelVolumeInterop wrappers.
		/// </summary>
		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<ArcGIS.Desktop.Internal.DesktopService.IVoxelVolumeInterop>")]
		IVoxelVolumeInterop[] GetVolumes();
		/// <summary>
		/// The whole collection goes in as one array marked [In], so nothing the native side does
		/// to the array is copied back into the caller's array.
		/// </summary>
		void SetVolumes([In, ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<ArcGIS.Desktop.Internal.DesktopService.IVoxelVolumeInterop>")] IVoxelVolumeInterop[] volumes);
		/// <summary>
		/// The container flags are plain bools without MarshalAs, unlike the VariantBool stated on
		/// IVersionInfoInterop, so their width comes from the interop default.
		/// </summary>
		bool GetDynamicSectionContainerVisibility();
		void SetDynamicSectionContainerVisibility(bool visible);
		bool GetDynamicSectionContainerExpanded();
		void SetDynamicSectionContainerExpanded(bool expanded);
		bool GetSliceContainerVisibility();
		void SetSliceContainerVisibility(bool visible);
		bool GetSliceContainerExpanded();
		void SetSliceContainerExpanded(bool expanded);
		bool GetIsosurfaceContainerVisibility();
		void SetIsosurfaceContainerVisibility(bool visible);
		bool GetIsosurfaceContainerExpanded();
		void SetIsosurfaceContainerExpanded(bool expanded);
		/// <summary>
		/// Static sections cross the same way as volumes, as a SAFEARRAY of interface pointers in
		/// each direction.
		/// </summary>
		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<ArcGIS.Desktop.Internal.DesktopService.IVoxelStaticSectionInterop>")]
		IVoxelStaticSectionInterop[] GetStaticSections();
		void SetStaticSections([In, ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<ArcGIS.Desktop.Internal.DesktopService.IVoxelStaticSectionInterop>")] IVoxelStaticSectionInterop[] staticSections);
		bool GetStaticSectionContainerVisibility();
		void SetStaticSectionContainerVisibility(bool visible);
		bool GetStaticSectionContainerExpanded();
		void SetStaticSectionContainerExpanded(bool expanded);
	} 
	#endregion

	#region IVoxelLayerService

	/// <summary>
	/// Each method is an HRESULT call without PreserveSig, so void methods report failure only by
	/// throwing. Most take a project or repository ID and BSTR map and layer paths, but the mouse
	/// handlers, CancelVerticalPlaneCreation and the two current-state getters identify their
	/// target by layer ID or take no arguments.
	/// </summary>
	[ComImport]
    [Guid("30DEB9EA-2061-4683-BBE7-108AEF60A735")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsable(EditorBrowsableState.Never)]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1306:Field names should begin with lower-case letter", Justification = "Property naming needs to match rule object property naming to work with PropertySet APIs.")]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1715:IdentifiersShouldHaveCorrectPrefix", Justification = "Name matches ArcObjects")]
	internal interface IVoxelLayerService
	{
		/// <summary>
		/// Takes the ItemInfoValue by value, so the whole struct is copied into the call, whereas
		/// the utility network item service passes the same struct by reference.
		/// </summary>
		bool IsNetCDFFile([In, ComAliasName("ESRI.ArcGIS.ItemIndex.ItemInfoValue")] ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv);
		/// <summary>
		/// Needs only a BSTR path, with no project, map or layer context.
		/// </summary>
		bool CheckIsVoxelPath([MarshalAs(UnmanagedType.BStr)] string path);
		/// <summary>
		/// Returns both results through out parameters: the volumes as a SAFEARRAY of interface
		/// pointers and the warnings as a BSTR, which the marshaller copies and frees.
		/// </summary>
		void QueryDataSourceInfo([MarshalAs(UnmanagedType.BStr)] string datasourcePath, out IVoxelVolumeInterop[] volumeInterops, [MarshalAs(UnmanagedType.BStr)] out string warnings);
		/// <summary>
		/// The variable IDs are a SAFEARRAY of ints.
		/// The result is a SAFEARRAY of doubles.
		/// </summary>
		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<double>")]
		double[] QueryVariablePrecisionEstimates([MarshalAs(UnmanagedType.BStr)] string datasourcePath, [MarshalAs(UnmanagedType.BStr)] string volumeSignature, [In, ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<int>")] int[] variableIds);
		/// <summary>
		/// variableNames, itemIndices and values travel as three separate SAFEARRAYs beside one
		/// VoxelIsosurfaceProperty. Any pairing between their elements is by position, and the
		/// marshaller does not compare their lengths.
		/// </summary>
		void UpdateVoxelIsosurface(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [In, MarshalAs(UnmanagedType.BStr), ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<esriVoxel3DVariable>")] string[] variableNames, [In, ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<esriVoxelPropertyIndexType>")] int[] itemIndices, VoxelIsosurfaceProperty prop, [In, MarshalAs(UnmanagedType.Struct), ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<esriVoxelPropertyType>")] object[] values);
		/// <summary>
		/// All inputs travel in one CreateIsosurfaceArgs struct passed by reference, and the result
		/// comes back as a BSTR.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		string CreateIsosurface([In, ComAliasName("ArcGIS.Desktop.Internal.DesktopService.CreateIsosurfaceArgs")] ref CreateIsosurfaceArgs args);
		/// <summary>
		/// Variable names and isosurface XML strings go in as two separate BSTR arrays, and nothing
		/// in the signature ties their lengths together.
		/// </summary>
		void CreateIsosurfaceFromXml(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [In, MarshalAs(UnmanagedType.BStr), ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<esriVoxel3DVariable>")] string[] variableNames, [In, MarshalAs(UnmanagedType.BStr), ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<BSTR>")] string[] isosurfaceXmls);
		/// <summary>
		/// Returns nothing, so a failed removal shows up only as an exception raised from the
		/// native HRESULT.
		/// </summary>
		void RemoveIsosurfaces(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [In, ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<esriVoxel3DVariable>")] string[] variableNames, [In, ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<esriVoxelPropertyIndexType>")] int[] itemIndices);
		/// <summary>
		/// Addresses one isosurface by variable name and index and sends its definition as XML
		/// text. The setter also returns a BSTR.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		string SetIsosurfaceDefinition(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string variableName, int index, [MarshalAs(UnmanagedType.BStr)] string isosurfaceXml);
		/// <summary>
		/// Mirror of SetIsosurfaceDefinition with the same addressing, returning the definition
		/// XML.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetIsosurfaceDefinition(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string variableName, int index);
		/// <summary>
		/// Takes a single double value for the named variable and returns a BSTR.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetIsosurfaceValueColor(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string variableName, double value);
		/// <summary>
		/// Like the other renderer updates below, it carries an identifier BSTR besides the layer
		/// path and variable name, and the symbolizer travels as XML text.
		/// </summary>
		void UpdateLayerRenderer(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string variableName, [MarshalAs(UnmanagedType.BStr)] string symbolizerXML, [MarshalAs(UnmanagedType.BStr)] string identifier);
		/// <summary>
		/// Takes no project, map or layer arguments, only a symbolizer XML string and a colour ramp
		/// XML string, and returns an XML string.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetRendererWithUpdatedColorScheme([MarshalAs(UnmanagedType.BStr)] string symbolizerXML, [MarshalAs(UnmanagedType.BStr)] string colorRampXML);
		/// <summary>
		/// Takes a layer path without a map path and returns a SAFEARRAY of ILegendGroupInterop
		/// wrappers; QueryVariableProfileLegendGroups below has the same shape.
		/// </summary>
		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<ArcGIS.Desktop.Internal.DesktopService.ILegendGroupInterop>")]
		ILegendGroupInterop[] QueryLegendGroups(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string variableName);

		/// <summary>
		/// Sends the heading as plain BSTR text, together with the same identifier used by the
		/// renderer updates.
		/// </summary>
		void UpdateSymbolizerHeading(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string variableName, [MarshalAs(UnmanagedType.BStr)] string heading, [MarshalAs(UnmanagedType.BStr)] string identifier);
		/// <summary>
		/// Passes CreatePlaneArgs by reference, whereas CreateVoxelDynamicSection takes the same
		/// struct by value. updateRendering and selectedSliceIndex travel as plain values beside
		/// it.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		string CreateVoxelSlice([In, ComAliasName("ArcGIS.Desktop.Internal.DesktopService.CreatePlaneArgs")] ref CreatePlaneArgs args, bool updateRendering, int selectedSliceIndex);
		/// <summary>
		/// itemIndices and voxelSliceXml are separate arrays whose lengths the marshaller does not
		/// check against each other. The result is a BSTR.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		string CreateVoxelSliceFromXml(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [In, ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<esriVoxelPropertyIndexType>")] int[] itemIndices, [In, MarshalAs(UnmanagedType.BStr), ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<BSTR>")] string[] voxelSliceXml, bool updateRenderingThread, int selectedSliceIndex);
		/// <summary>
		/// Returns a SAFEARRAY of BSTRs, which the marshaller copies into a managed string[].
		/// </summary>
		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<BSTR>")]
		string[] RemoveVoxelSlices(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [In, ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<esriVoxelPropertyIndexType>")] int[] itemIndices, int selectedSliceIndex);
		/// <summary>
		/// Same shape as UpdateVoxelIsosurface, but with a VoxelSliceProperty selector and a
		/// selectedSliceIndex passed as well.
		/// </summary>
		void UpdateVoxelSliceProperties(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [In, ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<esriVoxelPropertyIndexType>")] int[] itemIndices, VoxelSliceProperty prop, [In, MarshalAs(UnmanagedType.Struct), ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<esriVoxelPropertyType>")] object[] values, int selectedSliceIndex);
		/// <summary>
		/// point and normal are WKSPointZ structs passed by value, so each call copies both into
		/// the native frame.
		/// </summary>
		void UpdateVoxelSlicePointNormal(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, int index, WKSPointZ point, WKSPointZ normal, bool updateRenderingThread, int selectedSliceIndex);
		/// <summary>
		/// Returns a bool and takes both layerID and the two selected indices.
		/// UninitializeShellEditorState takes the same project, paths and layerID without the
		/// indices.
		/// </summary>
		bool InitializeShellEditorState(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, int layerID, int selectedSliceIndex, int selectedDynamicSliceIndex);
		void UninitializeShellEditorState(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, int layerID);
		/// <summary>
		/// Needs only the map and layer paths, not a project or layer ID.
		/// </summary>
		bool ShellEditorStateExists([MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);
		/// <summary>
		/// Takes a viewer ID, a layer ID, a client point, a ray origin and direction, and the
		/// client rectangle. Beside its bool result it returns newPlanePoint, newPlaneNormal and
		/// haveFirstPointVertical through out parameters.
		/// </summary>
		bool OnMouseDown(int viewerID, int layerID, WKSPoint client, WKSPointZ rayOrigin, WKSPointZ rayDirection, int selectedDynamicSectionIndex, [In, ComAliasName("ArcGIS.Desktop.Internal.Mapping.WKSEnvelope")] ArcGIS.Desktop.Internal.Mapping.WKSEnvelope clientRect, out WKSPointZ newPlanePoint, out WKSPointZ newPlaneNormal, out bool haveFirstPointVertical);
		/// <summary>
		/// Identifies its target only by layerID, with no project or paths, and returns position,
		/// maxPosition, orientation and tilt through out parameters.
		/// </summary>
		void OnMouseMove(int layerID, WKSPoint client, WKSPointZ rayOrigin, WKSPointZ rayDirection, out double position, out double maxPosition, out double orientation, out double tilt);
		/// <summary>
		/// Returns an int and reports the old and the new plane point and normal through four out
		/// parameters.
		/// </summary>
		int OnMouseUp(int layerID, out WKSPointZ oldPlanePoint, out WKSPointZ oldPlaneNormal, out WKSPointZ newPlanePoint, out WKSPointZ newPlaneNormal);
		/// <summary>
		/// These three setters each pass one index for the layer named by project ID and paths, one
		/// for each of slices, dynamic sections and static sections.
		/// </summary>
		void SetSelectedSliceIndex(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, int sliceIndex);
		void SetSelectedDynamicSectionIndex(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, int dynamicSectionIndex);
		void SetSelectedStaticSectionIndex(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, int staticSectionIndex);
		/// <summary>
		/// Takes a map path and layer ID, but GetCurrentEditTool takes no arguments, so the getter
		/// cannot select a layer and returns a single value from the implementation.
		/// </summary>
		void SetCurrentEditTool([MarshalAs(UnmanagedType.BStr)] string mapPath, int layerID, VoxelEditTool tool);
		VoxelEditTool GetCurrentEditTool();
		/// <summary>
		/// Same pattern as SetCurrentEditTool: the setter names a repository, map and layer, while
		/// GetCurrentPlaneSet takes no arguments.
		/// </summary>
		void SetCurrentPlaneSet(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, int layerID, VoxelPlaneSet planeSet);
		VoxelPlaneSet GetCurrentPlaneSet();
		/// <summary>
		/// Returns position, max_position, orientation, tilt and clip_forward through out
		/// parameters for the plane chosen by planeSet and slice_index.
		/// </summary>
		void GetUIPropertiesForPlane(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, VoxelPlaneSet planeSet, int slice_index, out double position, out double max_position, out double orientation, out double tilt, out bool clip_forward);
		/// <summary>
		/// Sends one position and an updateViaGUI flag and returns nothing.
		/// </summary>
		void UIUpdatePosition(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, VoxelPlaneSet set, int slice_index, double position, bool updateViaGUI);
		/// <summary>
		/// Sends orientation, tilt and clip_forward and reads back new_position and
		/// new_max_position in the same call.
		/// </summary>
		void UIUpdateOrientationTiltDirection(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, VoxelPlaneSet set, int slice_index, double orientation, double tilt, bool clip_forward, bool updateViaGUI, out double new_position, out double new_max_position);
		/// <summary>
		/// The item indices are a SAFEARRAY of ints. Each element of
		/// values is marshaled as a VARIANT.
		/// </summary>
		void UpdateVoxelStaticSectionProperties(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [In, ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<esriVoxelPropertyIndexType>")] int[] itemIndices, VoxelStaticSectionProperty prop, [In, MarshalAs(UnmanagedType.Struct), ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<esriVoxelPropertyType>")] object[] values);
		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<ArcGIS.Desktop.Internal.DesktopService.ILegendGroupInterop>")]
		ILegendGroupInterop[] QueryVariableProfileLegendGroups(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string variable);
		/// <summary>
		/// Returns a SAFEARRAY of BSTRs. It takes a bool updateSelectedStaticSection where
		/// RemoveVoxelSlices and RemoveVoxelDynamicSections take a selected index.
		/// </summary>
		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<BSTR>")]
		string[] RemoveVoxelStaticSections(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [In, ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<esriVoxelPropertyIndexType>")] int[] indices, bool updateSelectedStaticSection);
		/// <summary>
		/// Unlike CreateVoxelDynamicSectionFromXml, it takes no selected index, only the index and
		/// XML arrays.
		/// </summary>
		void CreateVoxelStaticSectionFromXml(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [In, ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<esriVoxelPropertyIndexType>")] int[] itemIndices, [In, MarshalAs(UnmanagedType.BStr), ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<BSTR>")] string[] voxelStaticSectionXml);
		/// <summary>
		/// Takes exactly the arguments CopyVoxelStaticSection takes, so the check can be made with
		/// the same values later passed to the copy.
		/// </summary>
		bool CanCopyVoxelStaticSection(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, int sectionIndex);
		void CopyVoxelStaticSection(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, int sectionIndex);
		/// <summary>
		/// Returns a BSTR, as LockVoxelDynamicSection does for dynamic sections.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		string UnlockVoxelStaticSection(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, int sectionIndex);
		// dynamic sections
		[return: MarshalAs(UnmanagedType.BStr)]
		string CreateVoxelDynamicSection([In, ComAliasName("ESRI.ArcGIS.ItemIndex.CreatePlaneArgs")] CreatePlaneArgs createArgs, bool updateRendering, int selectedDynamicSectionIndex);
		/// <summary>
		/// Same shape as UpdateVoxelSliceProperties, but with a VoxelDynamicSectionProperty
		/// selector and selectedDynamicSectionIndex.
		/// </summary>
		void UpdateVoxelDynamicSectionProperties(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [In, ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<esriVoxelPropertyIndexType>")] int[] itemIndices, VoxelDynamicSectionProperty prop, [In, MarshalAs(UnmanagedType.Struct), ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<esriVoxelPropertyType>")] object[] values, int selectedDynamicSectionIndex);
		/// <summary>
		/// Returns a SAFEARRAY of BSTRs and takes the selected dynamic section index alongside the
		/// indices to remove.
		/// </summary>
		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<BSTR>")]
		string[] RemoveVoxelDynamicSections(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [In, ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<esriVoxelPropertyIndexType>")] int[] indices, int selectedDynamicSectionIndex);
		/// <summary>
		/// Index and XML arrays travel as separate SAFEARRAYs, with the selected dynamic section
		/// index passed beside them.
		/// </summary>
		void CreateVoxelDynamicSectionFromXml(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [In, ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<esriVoxelPropertyIndexType>")] int[] itemIndices, [In, MarshalAs(UnmanagedType.BStr), ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<BSTR>")] string[] voxelDynamicSectionXml, int selectedDynamicSectionIndex);
		void CopyVoxelDynamicSection(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, int sectionIndex);
		/// <summary>
		/// Takes the same arguments as LockVoxelDynamicSection, so the check and the lock can be
		/// made with identical values.
		/// </summary>
		bool CanLockVoxelDynamicSection(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, int sectionIndex);
		[return: MarshalAs(UnmanagedType.BStr)]
		string LockVoxelDynamicSection(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, int sectionIndex);
		/// <summary>
		/// Same shape as UpdateVoxelSlicePointNormal: both WKSPointZ structs are copied by value,
		/// plus a rendering flag and the selected dynamic section index.
		/// </summary>
		void UpdateVoxelDynamicSectionPointNormal(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, int index, WKSPointZ point, WKSPointZ normal, bool updateRenderingThread, int selectedDynamicSectionIndex);
		/// <summary>
		/// classIndices goes in as an int array and colorXMLs as a BSTR array. The marshaller
		/// copies each independently and does not compare their lengths.
		/// </summary>
		void UpdateUniqueValueClassColors(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string variable, [MarshalAs(UnmanagedType.BStr)] string identifier, [In, ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<int>")] int[] classIndices, [In, MarshalAs(UnmanagedType.BStr), ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<BSTR>")] string[] colorXMLs);
		/// <summary>
		/// Sets a single default colour as one XML string, without any class index.
		/// </summary>
		void UpdateDefaultUniqueValueClassColor(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string variable, [MarshalAs(UnmanagedType.BStr)] string identifier, [MarshalAs(UnmanagedType.BStr)] string colorXML);
		/// <summary>
		/// Names a single class by index and sends its label as BSTR text.
		/// </summary>
		void UpdateUniqueValueClassLabel(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string variable, int classIndex, [MarshalAs(UnmanagedType.BStr)] string label, [MarshalAs(UnmanagedType.BStr)] string identifier);
		void UpdateDefaultUniqueValueClassLabel(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string variable, [MarshalAs(UnmanagedType.BStr)] string label, [MarshalAs(UnmanagedType.BStr)] string identifier);
		void UpdateLayerUVShowClassVisibilityInContents(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string variable, bool visible, [MarshalAs(UnmanagedType.BStr)] string identifier);
		/// <summary>
		/// Two int arrays, one of legend group indices and one of legend class indices, go in with
		/// one bool that applies to the whole call.
		/// </summary>
		void UpdateLayerLegendClassIsVisible(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string variable, [In, ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<int>")] int[] legendGroupIndices, [In, ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<int>")] int[] legendClassIndices, bool visible, [MarshalAs(UnmanagedType.BStr)] string identifier);
		/// <summary>
		/// Sends the colour ramp as XML text, as GetRendererWithUpdatedColorScheme takes it, but
		/// applies it to the named layer and variable.
		/// </summary>
		void UpdateRendererColorScheme(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string variable, [MarshalAs(UnmanagedType.BStr)] string identifier, [MarshalAs(UnmanagedType.BStr)] string colorRampXML);
		/// <summary>
		/// Colours, integer values and labels travel as three separate arrays, each copied
		/// independently with no length check by the marshaller.
		/// </summary>
		void AddUniqueValueClasses(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string variable, [MarshalAs(UnmanagedType.BStr)] string identifier, [In, MarshalAs(UnmanagedType.BStr), ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<BSTR>")] string[] colorXMLs, [In, ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<int>")] int[] values, [In, MarshalAs(UnmanagedType.BStr), ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<BSTR>")] string[] labels);
		/// <summary>
		/// Class XML strings and target indices go in as two separate arrays.
		/// </summary>
		void InsertUniqueValueClasses(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string variable, [MarshalAs(UnmanagedType.BStr)] string identifier, [In, MarshalAs(UnmanagedType.BStr), ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<BSTR>")] string[] classXMLs, [In, ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<int>")] int[] indices);
		/// <summary>
		/// Identifies the classes to remove by an int array of values, not by class index.
		/// </summary>
		void RemoveUniqueValueClasses(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string variable, [MarshalAs(UnmanagedType.BStr)] string identifier, [In, ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<int>")] int[] valuesToRemove);
		/// <summary>
		/// Takes only source class indices, while MoveUniqueValueClasses below takes both source
		/// and destination index arrays.
		/// </summary>
		void ReorderUniqueValueClasses(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string variable, [MarshalAs(UnmanagedType.BStr)] string identifier, [In, ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<int>")] int[] sourceClassIndices);
		void MoveUniqueValueClasses(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string variable, [MarshalAs(UnmanagedType.BStr)] string identifier, [In, ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<int>")] int[] sourceClassIndices, [In, ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<int>")] int[] destinationClassIndices);
		/// <summary>
		/// Sends value, colour XML and visibility for one isosurface, chosen by variable name and
		/// index, with an updateViaGUI flag.
		/// </summary>
		void UIUpdateIsosurface(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string variableName, int isosurfaceIndex, double value, [MarshalAs(UnmanagedType.BStr)] string colorXML, bool isVisible, bool updateViaGUI);
		/// <summary>
		/// The value is an object with no MarshalAs, so it crosses as a VARIANT, and its managed
		/// type must be one the native side accepts for the chosen VoxelStretchRendererProperty.
		/// </summary>
		void UpdateStretchRendererProperty(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string variableName, VoxelStretchRendererProperty prop, object value, [MarshalAs(UnmanagedType.BStr)] string identifier);
		/// <summary>
		/// The only section method here that also takes a viewer ID.
		/// </summary>
		void ZoomToVoxelStaticSection(int projectID, int viewerID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, int sectionIndex);
		/// <summary>
		/// Returns colour XML as a SAFEARRAY of BSTR and patch handles as a SAFEARRAY of 4-byte
		/// ints, matching the 32-bit OLE_HANDLE alias. count and the patch sizes go in as plain
		/// ints.
		/// </summary>
		void QueryUniqueValueColors(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string variable, int count, int patchHeight, int patchWidth, [ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<BSTR>")][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] colorXMLs, [ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<OLE_HANDLE>")][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] out int[] patchHandles);
		/// <summary>
		/// Takes the values to label as an int array and returns the labels as a SAFEARRAY of BSTR.
		/// It needs no map path.
		/// </summary>
		void QueryUniqueValueLabels(int projectID, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] string variable, [In, ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<int>")] int[] values, [ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<BSTR>")][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] labels);
		/// <summary>
		/// Returns three XML BSTRs through out parameters in a single call.
		/// </summary>
		void GetSurfacesAndPlanes(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [MarshalAs(UnmanagedType.BStr)] out string isosurfacesXML, [MarshalAs(UnmanagedType.BStr)] out string dynamicSectionPlanesXML, [MarshalAs(UnmanagedType.BStr)] out string slicePlanesXML);
		/// <summary>
		/// Returns a BSTR for the layer, while UpdateFromAnimation below takes keyframe XML with
		/// only a project ID and map path.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetUIPropertiesForAnimation(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);
		void UpdateFromAnimation(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string voxelKeyframeArrayXML);
		/// <summary>
		/// Returns a WKSPointZ struct by value as the [out, retval] slot, computed from one angle
		/// in degrees; the next method also takes a tilt.
		/// </summary>
		WKSPointZ ConvertOrientationAngleInDegreesToNormal(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, double orientationAngleInDegrees);
		WKSPointZ ConvertOrientationAngleInDegreesAndTiltToNormal(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, double orientationAngleInDegrees, double tilt);
		/// <summary>
		/// Set and get definition methods for sections, static sections and slices follow one
		/// pattern: an index selects the item, the definition travels as XML text, and each setter
		/// also returns a BSTR.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		string SetSectionDefinition(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, int index, [MarshalAs(UnmanagedType.BStr)] string definitionXml);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetSectionDefinition(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, int index);
		[return: MarshalAs(UnmanagedType.BStr)]
		string SetStaticSectionDefinition(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, int index, [MarshalAs(UnmanagedType.BStr)] string definitionXml);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetStaticSectionDefinition(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, int index);
		[return: MarshalAs(UnmanagedType.BStr)]
		string SetSliceDefinition(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, int index, [MarshalAs(UnmanagedType.BStr)] string definitionXml);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetSliceDefinition(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, int index);
		/// <summary>
		/// Takes a WKSPointZ normal by value and returns orientation angle and tilt through out
		/// parameters.
		/// </summary>
		void ConvertNormalToOrientationAngleInDegreesAndTilt(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, WKSPointZ normal, out double orientationAngleInDegrees, out double tilt);
		/// <summary>
		/// Returns the volume size packed into a WKSPointZ struct.
		/// </summary>
		WKSPointZ GetVolumeSize(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);
		/// <summary>
		/// Takes a position and a normal by value and returns pMinPoint and pMaxPoint through out
		/// parameters.
		/// </summary>
		void CalculateFullVolumeIntersectionPoints(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, WKSPointZ positionInVoxelSpace, WKSPointZ normalInVoxelSpace, out WKSPointZ pMinPoint, out WKSPointZ pMaxPoint);
		/// <summary>
		/// Like the mouse handlers it takes no project or paths, only the layer ID and two selected
		/// indices.
		/// </summary>
		void CancelVerticalPlaneCreation(int layerID, int selectedDynSec, int selectedSlice);
		/// <summary>
		/// src and dst are values of ArcGIS.Desktop.Mapping.Voxel.Space, and the result comes back
		/// through an out WKSPointZ rather than as a return value.
		/// </summary>
		void TransformPosition(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, ArcGIS.Desktop.Mapping.Voxel.Space src, ArcGIS.Desktop.Mapping.Voxel.Space dst, WKSPointZ position, out WKSPointZ transformedPosition);
		/// <summary>
		/// Same shape as TransformPosition, applied to a normal instead of a position.
		/// </summary>
		void TransformNormal(int projectID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, ArcGIS.Desktop.Mapping.Voxel.Space src, ArcGIS.Desktop.Mapping.Voxel.Space dst, WKSPointZ normal, out WKSPointZ transformedNormal);
	} 
	#endregion    
}
