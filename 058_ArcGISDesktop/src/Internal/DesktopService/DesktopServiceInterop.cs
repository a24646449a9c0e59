/*
 * Declares managed views of native COM interfaces for symbol-level drawing (SLD) details,
 * standalone tables, styles and style searches, summary statistics, surface Z values and symbol
 * layer masking. Each interface is marked ComImport with a fixed GUID and an IUnknown-based
 * layout, so every call goes straight through the native vtable in declaration order. The SLD
 * interfaces nest: a layer info yields group infos and sub-layer infos of its own type, and each
 * group info yields per-symbol-layer infos. IStyleService creates content filters and style items,
 * starts searches identified by an integer cookie and produces preview buffers; IStyleSync's
 * methods take that same cookie.
 */
using System;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Xml.Serialization;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	/// <summary>
	/// A cast from a native object to this interface asks the object for this GUID through
	/// QueryInterface, so the GUID must match the native definition exactly or the cast fails.
	/// </summary>
	[ComImport]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("9F7FB95C-EC85-4473-9B92-970630ABBF2A")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IRepairMapStatusCallback
	{
		void SetMapMemberName(string mapMemberName);
	}
	/// <summary>
	/// Describes one group within a layer's symbol-level drawing setup: its legend group and class
	/// indices, its symbol reference XML, the per-symbol-layer infos it holds, its draw type and a
	/// raw native buffer.
	/// </summary>
	[ComImport]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("8F35E62F-872E-44BF-93E2-744B1680F281")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ISLDGroupInfoInterop
	{
		/// <summary>
		/// Because the return is marshalled as a BSTR, the interop layer copies it into a managed
		/// string and releases the native string, so callers never free it themselves.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetGroupName();

		int GetLegendGroupIndex();

		int GetLegendClassIndex();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetSymbolReferenceXML();

		/// <summary>
		/// Each returned element is another COM interface, so the group-to-symbol-layer hierarchy
		/// can be walked without any XML parsing.
		/// </summary>
		ISLDInfoInterop[] GetSLDInfos();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetLayerURI();

		SldGroupDrawType GetDrawType();

		/// <summary>
		/// The returned pointer carries no length and is not tracked by the garbage collector; it
		/// only makes sense paired with GetBufferSize, and its lifetime is governed on the native
		/// side.
		/// </summary>
		IntPtr GetBuffer();

		int GetBufferSize();
	}
	/// <summary>
	/// Describes one symbol layer's place in symbol-level drawing: its position inside its symbol
	/// reference, its drawing order index, its legend indices, its scale range and its relation to
	/// alternate symbols.
	/// </summary>
	[ComImport]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[Guid("83489A7A-B069-4458-93F8-23A6061E98D6")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ISLDInfoInterop
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetSymbolLayerName();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetSymbolReferenceXML();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetDisplayLabel();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetLayerURI();

		int GetLegendGroupIndex();

		int GetLegendClassIndex();

		/// <summary>
		/// This index and the count below locate a symbol layer inside its symbol reference; with a
		/// count of 3, the valid positions of this index are 0, 1 and 2.
		/// </summary>
		int GetIndexOfSymbolLayerInSymbolReference();

		int GetSldDrawingOrderIndex();

		int GetCountOfSymbolLayersInSymbolRef();

		int GetIndexOfAlternateSymbolReference();

		double GetMinScale();

		double GetMaxScale();

		/// <summary>
		/// With no MarshalAs attribute, a bool in a COM interface uses the interop default
		/// VARIANT_BOOL. The native signature must use the same type, or the result is read with
		/// the wrong size.
		/// </summary>
		bool IsVisibleAtCurrentMapScale(int repositoryID, double currentMapScale);

		bool IsMainSymbolOfAlternateSymbols();
	}
	/// <summary>
	/// The top of the SLD tree for a single layer. A group layer returns sub-layer infos of this
	/// same interface, so code that walks the tree has to recurse through GetSubLayerInterops.
	/// </summary>
	[ComImport]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[Guid("E3AE0927-2DCC-4AD1-B046-D145FE5498D6")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ISLDLayerInfoInterop
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetLayerURI();

		/// <summary>
		/// The current and updated definitions both come back as CIM payloads rather than XML
		/// strings, so a caller can compare or apply them without serialising.
		/// </summary>
		ICIMPayload GetCurrentLayerDefinitionPayload();

		ICIMPayload GetUpdatedLayerDefinitionPayload();

		ISLDGroupInfoInterop[] GetSLDGroupInfos();

		bool IsGroupLayer();

		/// <summary>
		/// Returns infos of this same type, which is what makes the structure recursive;
		/// IsGroupLayer reports whether the layer is a group layer.
		/// </summary>
		ISLDLayerInfoInterop[] GetSubLayerInterops();

		SldViewType GetSldViewType();

		bool DoesLayerUseSymbolLevelDrawing();

		bool DoesRendererUseAlternateSymbols();

		bool DidLayerHaveSldSetupAtAnyTime();

		bool DoesLayerHaveCorruptedSld();

		bool IsAdvancedViewShownBecauseBasicViewCannot();
	}
	/// <summary>
	/// Exposes a standalone table's container map member path and its subtables. Both are read and
	/// written as whole values, and the subtables are passed as a complete array rather than added
	/// or removed one by one.
	/// </summary>
	[ComImport]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[Guid("73CF20FB-D79C-4C68-8350-8B9638C977C1")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IStandaloneTableInterop
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetContainerMapMemberPath();

		void SetContainerMapMemberPath(string path);

		IMapMemberInterop[] GetSubtables();

		void SetSubtables(IMapMemberInterop[] subtables);
	}
	/// <summary>
	/// This interface is public, unlike most interfaces here; EditorBrowsable(Never) only hides it
	/// from code completion and does not limit access.
	/// IStyleService.CreateStyleContentFilterInterop returns an instance, which is then passed into
	/// StartSearch.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("36095ACE-17E9-400B-9A9B-4F730FF8262E")]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public interface IStyleContentFilterInterop
	{
		/// <summary>
		/// Because it is named GetType, a call through a reference typed as this interface resolves
		/// to this method and returns the filter kind; the runtime type needs a call through an
		/// object-typed reference instead.
		/// </summary>
		StyleContentFilterType GetType();

		void SetType(StyleContentFilterType type);

		bool GetOnlyKeepContinuousRamps();

		void SetOnlyKeepContinuousRamps(bool onlyKeepContinuousRamps);

		FixedColorRampFilter GetFixedColorRampFilter();

		void SetFixedColorRampFilter(FixedColorRampFilter fixedColorRampFilter);

		BivariateColorRampType GetBivariateRampType();

		void SetBivariateRampType(BivariateColorRampType bivariateRampType);

		/// <summary>
		/// The flag and the count below are separate properties, so setting NumberOfClasses alone
		/// does not turn on filtering by class count.
		/// </summary>
		bool GetFilterOnNumberOfClasses();

		void SetFilterOnNumberOfClasses(bool filterOnNumberOfClasses);

		int GetNumberOfClasses();

		void SetNumberOfClasses(int numberOfClasses);

		string[] GetCategories();

		void SetCategories(string[] categories);

		bool GetDontFilterOnNumberOfClassesOrCategoriesForPersonalOrMobileOrUserStyle();

		void SetDontFilterOnNumberOfClassesOrCategoriesForPersonalOrMobileOrUserStyle(bool dontFilterOnNumberOfClassesOrCategoriesForPersonalOrMobileOrUserStyle);

		bool GetExcludeProceduralSymbol();

		void SetExcludeProceduralSymbol(bool excludeProceduralSymbol);
	}
	/// <summary>
	/// A read-only summary of one style (type, name, group name, key and dictionary flag), as
	/// returned in bulk by IStyleService.GetCoreStyles.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("133413B7-A246-436A-82DB-B2FC46CE3E12")]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal interface IStyleInterop
	{
		StyleType GetType();

		string GetName();

		string GetGroupName();

		string GetKey();

		bool GetIsDictionary();
	}
	/// <summary>
	/// One style item with paired getters and setters. An instance comes from
	/// IStyleService.CreateStyleItem or LookupStyleItem and can be saved with SaveStyleItemInterop.
	/// The item's content is available both as XML and as a CIM payload.
	/// </summary>
	[ComImport]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[Guid("9E4373F3-A0E5-43D1-83DF-E4BD8E4533A7")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IStyleItemInterop
	{
		int GetID();

		string GetName();

		void SetName(string name);

		string GetKey();

		void SetKey(string key);

		string GetStylePath();

		void SetStylePath(string stylePath);

		StyleItemType GetType();

		void SetType(StyleItemType itemType);

		StyleType GetStyleType();

		string GetCategory();

		void SetCategory(string category);

		string GetTags();

		void SetTags(string tags);

		string GetXml();

		void SetXml(string itemXml);

		ICIMPayload GetPayload();

		void SetPayload(ICIMPayload payload);

		/// <summary>
		/// Takes another item through the same interface, so the source can be any object
		/// implementing it on the native side.
		/// </summary>
		void Copy(IStyleItemInterop other);

		/// <summary>
		/// PatchShapeArgs is passed by reference, which gives the native side the address of the
		/// caller's struct instead of a copy of it.
		/// </summary>
		IPreviewBufferInterop GeneratePreviewBuffer(ref PatchShapeArgs patchShapeArgs, bool fitSizeToSymbol, IColorMgmtArgsInterop colorMgmtArgsInterop, double transparency);
	}
	/// <summary>
	/// The main entry point for style work: loading and referencing styles, reading and editing
	/// items, running searches, querying and changing symbols, and generating previews, 3D model
	/// symbols and web styles.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("1989D4DE-08C8-432D-9BB5-D737D6C318B2")]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal interface IStyleService
	{
		string LocalizedStyleName(string styleName);

		string[] AddStylesFromFile(int projectID, string filePath);

		void LoadReferencedStyles(int projectID);

		void ResetReferencedStyles();

		void Upgrade(string stylePath);

		string CIMVersion(string stylePath);

		StyleType GetStyleType(string stylePath);

		int GetStyleFlags(string stylePath);

		bool GetStyleIsDictionary(string stylePath);

		int[] ItemCounts(string stylePath);

		void DeleteItems(string stylePath, int[] ids);

		IStyleContentFilterInterop CreateStyleContentFilterInterop();

		/// <summary>
		/// Returns an integer cookie that identifies the search; GetNextSearchResults, CloseSearch
		/// and CancelSearch take that cookie, as do the IStyleSync methods.
		/// </summary>
		int StartSearch(string stylePath, StyleItemType criteria, IStyleContentFilterInterop contentFilter, string searchFilter, bool isAllSystemStyles, StyleGroupOption grouping, bool sortByName, string RGBColorProfile, string CMYKColorProfile, int patchSize, bool buildImages, int maxResults);

		/// <summary>
		/// Takes only the cookie and paging sizes and returns nothing, so results do not come back
		/// from this call itself.
		/// </summary>
		void GetNextSearchResults(int searchCookie, int pageSize, int maxResults);

		void CloseSearch(int searchCookie);

		void CancelSearch(int searchCookie);

		string GetDefaultStyleItem(StyleItemType criteria, string searchFilter, string RGBColorProfile, string CMYKColorProfile);

		string GetPersonalStyle();

		IStyleInterop[] GetCoreStyles();

		bool IsSupportedStyle(string styleName);

		void SetStyleReferenced(int projectID, string styleName, bool referenced);

		void ReferenceStyle(string styleName, bool reference);

		bool IsStyleReferenced(string styleName);

		void CreateStyle(string styleName);

		void CreateMobileStyle(string styleName);

		void ConvertStyle(string srcStyleName, string dstStyleName);

		void SaveStyleItem(string styleFileName, StyleItemType type, string name, string category, string tags, string key, string symbolXml, string fromStylePath);

		void SaveStyleItemInterop(IStyleItemInterop styleItem, string fromStylePath);

		void UpdateStyleItem(string styleFileName, int id, StyleItemType type, string name, string category, string tags, string key, string symbolXml);

		void ClearStyleGallery();

		string[] GetCategories(string stylePath);

		void SetMetaData(string stylePath, string key, string value);

		string GetMetaData(string stylePath, string key);

		void UpdateColorManagement(string stylePath, string colorModel, string RGBColorProfile, string CMYKColorProfile);

		double QuerySymbolSize(string symbolXml);

		string QuerySymbolColor(string symbolXml);

		string QuerySymbolOutlineColor(string symbolXml);

		double QuerySymbolRotation(string symbolXml);

		string QueryPointSymbolEnvelope(ICIMPayload symbol);

		string QuerySymbolDefaultTags(ICIMPayload symbol);

		bool QueryPointSymbolIsCircle(ICIMPayload symbol);

		bool QuerySymbolContainsProceduralOrMarker3DSymbolLayer(ICIMPayload symbol);

		string ApplySymbolSize(string symbolXml, double size);

		string ApplySymbolColor(string symbolXml, string colorXml);

		string ApplySymbolOutlineColor(string symbolXml, string colorXml);

		string ApplySymbolRotation(string symbolXml, double rotation);

		/// <summary>
		/// Unlike the color and symbol previews below, which return a plain int, the preview
		/// methods in this group return a buffer interface.
		/// </summary>
		IPreviewBufferInterop GenerateGlyphPreviewBuffer(string font, string fontStyle, FontType fontType, ICIMPayload[] fontVariations, int characterIndex, int patchHeight, int patchWidth, IColorMgmtArgsInterop colorMgmtArgsInterop, double transparency);

		int GenerateColorPreview(string symbolXml, int patchHeight, int patchWidth, IColorMgmtArgsInterop colorMgmtArgsInterop);

		int[] GenerateColorPreviews(string[] colorXmls, int patchHeight, int patchWidth, IColorMgmtArgsInterop colorMgmtArgsInterop);

		int GenerateSymbolPreview(string symbolXml, int patchHeight, int patchWidth, IColorMgmtArgsInterop colorMgmtArgsInterop, double transparency);

		IPreviewBufferInterop GenerateStyleItemPreviewBuffer(string itemXml, string stylePath, ref PatchShapeArgs patchShapeArgs, string highlightColorXml, IColorMgmtArgsInterop colorMgmtArgsInterop, bool fitSymbol, double transparency);

		IPreviewBufferInterop GenerateStyleItemPreviewBufferFromBinary(ICIMPayload item, string stylePath, ref PatchShapeArgs patchShapeArgs, ICIMPayload highlightColor, IColorMgmtArgsInterop colorMgmtArgsInterop, bool fitSymbol, double transparency);

		IPreviewBufferInterop GenerateSymbolLayerPreviewBuffer(ICIMPayload multiLayerSymbol, int index, int patchHeight, int patchWidth, IColorMgmtArgsInterop colorMgmtArgsInterop, double transparency);

		/// <summary>
		/// The geometry is a raw native pointer rather than a payload, so the caller must keep
		/// whatever it points to alive for the whole call.
		/// </summary>
		IPreviewBufferInterop GenerateMarkerGraphicPreviewBuffer(ICIMPayload vectorMarker, IntPtr optionalGeometry, int index, int patchHeight, int patchWidth, IColorMgmtArgsInterop colorMgmtArgsInterop, double transparency);

		IPreviewBufferInterop[] GenerateMarkerGraphicPreviewBuffers(ICIMPayload vectorMarker, int patchHeight, int patchWidth, IColorMgmtArgsInterop colorMgmtArgsInterop, double transparency);

		IPreviewBufferInterop GenerateDimensionStylePreviewBuffer(ICIMPayload dimensionStyle, int patchHeight, int patchWidth, ICIMPayload backgroundColor, IColorMgmtArgsInterop colorMgmtArgsInterop);

		/// <summary>
		/// The _NATIVE variant takes the dimension style and background color as raw pointers
		/// instead of the CIM payloads used by GenerateDimensionStylePreviewBuffer.
		/// </summary>
		IPreviewBufferInterop GenerateDimensionStylePreview_NATIVE(IntPtr dimensionStyle, int patchHeight, int patchWidth, IntPtr backgroundColor);

		IStyleItemInterop CreateStyleItem();

		IStyleItemInterop LookupStyleItem(StyleItemType type, string styleFileName, string itemKey);

		/// <summary>
		/// The result arrives as a SAFEARRAY of IUnknown pointers, so each element is a COM object
		/// reference that the caller has to cast to a concrete interface.
		/// </summary>
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)]
		object[] GetPatchShapes(StyleItemType itemType, int patchHeight, int patchWidth, IColorMgmtArgsInterop colorMgmtArgsInterop);

		string GetPatchShapeXmlFromBinaryReference(int repositoryID, string binaryRefPath, mitaDorType geometryType);

		ICIMPayload RepositorizeItem(int repositoryID, ICIMPayload itemPayload, string stylePath);

		string UnrepositorizeXml(int repositoryID, string xml);

		ICIMPayload ChangeSymbolUnits(ICIMPayload symbol, double scale);

		ICIMPayload CreateMarker3DSymbolLayer(int repositoryID, ArcGIS.Desktop.Mapping.Simple3DMarkerStyle style, double size);

		string CreateMarker3DSymbolLayerForSession(int repositoryID, ArcGIS.Desktop.Mapping.Simple3DMarkerStyle style);

		/// <summary>
		/// Returns the new layer payload together with three status flags through out parameters,
		/// so the caller must check the flags as well as the payload.
		/// </summary>
		void CreateModel3DSymbolLayer(int repositoryID, string fileName, out ICIMPayload payload, out bool hasTextures, out bool requiresUnsupportedglTFExtension, out bool tooLarge);

		double[] GetModelSize(int repositoryID, ICIMPayload marker3DSymbolLayer);

		string CreateVectorMarkerSymbolLayer(int repositoryID, string fileName);

		void GetRulePackageProperties(string rulePackagePath, out mitaDorType inputGeomType, out bool leafShapes);

		void GetUIPropsFromProcSymLayer(ICIMPayload proceduralSymbolLayer, out mitaDorType inputGeomType, out IRulePackageAttribute[] attrs);

		string GetUniqueName(string destFolder, string srcFile);

		string[] GetFontUnicodeRanges(string fontName, string fontStyle, FontType fontType);

		void GetOnlineStyleItemsForUI(string uri, out string[] names, out string[] titles, out string[] thumbnailPaths);

		ICIMPayload CreateDefaultTextSymbol(double size);

		string CreateDefaultKMLTextSymbol();

		string DownloadGenericPortalItem(string uri, string fileName, string itemID);

		/// <summary>
		/// Declared as object[], vals crosses the COM boundary as an array of variants, so each
		/// element must be a type that VARIANT can hold.
		/// </summary>
		ICIMPayload GetDictionarySymbol(string dictionaryName, string[] keys, object[] vals);

		void CreateWebStyle(string inputStylOrStylx, string baseUrl, string outputPath, bool alwaysAddGlTF, bool disableMaxFileCount);

		/// <summary>
		/// Produces two results through out parameters: the rotated model's URI and a double array
		/// named mbb.
		/// </summary>
		void Rotate3DModel(int repositoryID, string modelURI, double rotationX, double rotationY, double rotationZ, RotationOrder rotation_order, out string uri, out double[] mbb);

		ICIMPayload ConstructMultiLODMarkerFromFiles(string[] modelFilePaths, string outputPath, int maxNumberOfLODs, int alphaMode, double metallicFactor, double roughnessFactor, string jsonExtras);

		double QueryModelAnimationDuration(int repositoryID, string modelURI);

		double QueryGIFAnimationDuration(string modelURI);

		bool QueryFeatureLayerHasGLTFAsset(int repositoryID, string mapPath, string layerPath);

		string[] QueryLayersHaveAnimatedSymbols(int repositoryID, string mapPath, string[] layerPaths);

		string[] QueryMapHasAnimatedSymbols(int repositoryID, string mapPath);

		IPreviewBufferInterop GenerateImageFromPointSymbol(ICIMPayload symbol, OutputImageFormat format, double scaleFactor, bool centerAnchorPoint, double dpi, long width, long height, ICIMPayload bgColor);
	}
	/// <summary>
	/// Every method takes the search cookie returned by IStyleService.StartSearch, so one
	/// implementation can tell several concurrent searches apart.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("3BDFFA25-5066-4A1B-8717-967276608DB4")]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal interface IStyleSync
	{
		void OnSearchStart(int searchCookie);

		/// <summary>
		/// Results arrive as an array of style items rather than one item per call.
		/// </summary>
		bool OnSearchResult(int searchCookie, IStyleItemInterop[] resultItem);

		void OnSearchComplete(int searchCookie);
	}
	/// <summary>
	/// Public, like IStyleContentFilterInterop. It carries one field's summary: name, alias, model
	/// name, most frequent values, minimum, maximum and a numeric flag.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[Guid("D8C36233-4FD0-40E6-9D1A-A9AE28146C8E")]
	public interface ISummaryStatisticsInterop
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetName();

		void SetName(string name);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetAlias();

		void SetAlias(string alias);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetModelName();

		void SetModelName(string modelName);

		string[] GetMostFrequentValues();

		void SetMostFrequentValues(string[] mostFrequentValues);

		double GetMinimum();

		void SetMinimum(double minimum);

		double GetMaximum();

		void SetMaximum(double maximum);

		bool GetIsNumeric();

		void SetIsNumeric(bool isNumeric);
	}
	/// <summary>
	/// Three getters read the missing-Z inputs; SetOutcome, SetGeometry and Commit write results
	/// back. SetGeometry takes a raw native pointer rather than a managed geometry.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("ED40007D-AEBC-45F7-A26C-5E3478D06D7F")]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal interface ISurfaceZsInterop
	{
		double GetMissingInputZ();

		double GetMissingOutputZ();

		bool GetOnlyProcessingMissingInputZs();

		void SetOutcome(SurfaceZsStatusInterop outcome);

		void SetGeometry(IntPtr pGeometry);

		void Commit();
	}
	/// <summary>
	/// Pairs a layer URI with the SLD infos used for masking, reusing the same per-symbol-layer
	/// interface as the symbol-level drawing groups.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("166AF46E-0EE9-4C15-976E-F2709ACA9646")]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal interface ISymbolLayerMaskingInfoInterop
	{
		ISLDInfoInterop[] GetInfos();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetLayerURI();
	}
}
