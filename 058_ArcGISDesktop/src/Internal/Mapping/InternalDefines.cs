/*
 * Shared definitions for the mapping code that crosses into native components: a delegate for
 * error text, sequential structs for native calls, enums for exploratory 3D analysis, renderers,
 * export formats and grids, and COM interfaces declared with ComImport on IUnknown. The COM
 * interfaces have no managed bodies; the runtime binds each method to a native vtable slot in
 * declaration order, so inserting, removing or reordering members breaks every later call on that
 * interface. Strings cross as BSTR unless marked LPWStr, and result or update objects expose
 * paired getters and setters that the native side fills or reads. The bookmark interfaces are
 * managed-only and carry no COM attributes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Text.Json.Serialization;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
namespace ArcGIS.Desktop.Internal.Mapping;
/// <summary>
/// Turns a mapping error code plus one caller-supplied object into the text to show; the meaning of
/// customParam depends on the code passed with it.
/// </summary>
public delegate string ErrorMessageDelegate(MappingErrorCodes errorCode, object customParam);

#region Special data structures
/// <summary>
/// Fields are laid out in declaration order to match the native structure, so reordering them or
/// changing a MarshalAs changes what the native side reads.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct ExportSceneAOIParams
{
	/// <summary>
	/// BStr makes each string a length-prefixed COM string rather than a char pointer.
	/// </summary>
	[MarshalAs(UnmanagedType.BStr)]
	public string FolderPath;
	[MarshalAs(UnmanagedType.BStr)]
	public string FileName;
	/// <summary>
	/// VariantBool marshals as a two-byte VARIANT_BOOL, where true is -1, instead of the four-byte
	/// default used in structs.
	/// </summary>
	[MarshalAs(UnmanagedType.VariantBool)]
	public bool IsSingleFileOutput;
	[MarshalAs(UnmanagedType.VariantBool)]
	public bool SaveTextures;
	/// <summary>
	/// The extent is embedded by value inside this struct rather than passed as a pointer.
	/// </summary>
	[MarshalAs(UnmanagedType.Struct)]
	public WKSEnvelope Extent;
}

/// <summary>
/// Sequential layout with no MarshalAs on the strings, so they use the runtime's default string
/// marshaling for struct fields.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct GeocMappedLocatorField
{
	public string RoleField;
	public string TableField;
	public int TableFieldIndex;
}
#endregion

#region Exploratory analysis enums and interfaces
/// <summary>
/// Values 1 to 9 are consecutive, but the last three jump to 1000, 1001 and 1002, so code must not
/// treat this enum as a dense range or size an array by its largest value.
/// </summary>
public enum ExploratoryAnalysisType
{
	None = 0,
	Viewshed = 1,
	LineOfSight = 2,
	ThreatDome = 3,
	SliceRect = 4,
	SliceSphere = 5,
	SliceBox = 6,
	SliceCylinder = 7,
	CutAndFillRect = 8,
	CutAndFillPolygon = 9,
	ElevationProfile = 1000,
	ObjectDetection = 1001,
	SteepestPath = 1002
}

/// <summary>
/// The creation-method enums reuse names with different numbers: OneClick is 0 here and 1 in
/// IATSliceCreationMethod, and Layer is 5 here, 4 for line of sight and slice, and 2 for threat
/// dome and cut and fill; converting between them must go by name, never by casting the number.
/// </summary>
public enum IATViewshedCreationMethod : int
{
	OneClick = 0,
	TwoClick = 1,
	Camera = 2,
	NumberAlongLine = 3,
	LineSegmentLength = 4,
	Layer = 5,
}

public enum IATLineOfSightCreationMethod : int
{
	OneClick = 0,
	TwoClick = 1,
	NumberAlongLine = 2,
	LineSegmentLength = 3,
	Layer = 4,
}

/// <summary>
/// Unlike the other creation-method enums, TwoClick comes first here with value 0.
/// </summary>
public enum IATSliceCreationMethod : int
{
	TwoClick = 0,
	OneClick = 1,
	Camera = 2,
	Volume = 3,
	Layer = 4,
}

public enum IATThreatDomeCreationMethod : int
{
	OneClick = 0,
	TwoClick = 1,
	Layer = 2,
}

public enum IATCutFillCreationMethod : int
{
	OneClick = 0,
	TwoClick = 1,
	Layer = 2,
}

public enum IATTargetClickOptions : int
{
	Single = 0,
	Multiple = 1,
}

public enum IATObserverClickOptions : int
{
	Click = 0,
	Camera = 1,
}

public enum IATOrientationOptions : int
{
	Horizontal = 0,
	Vertical = 1,
}

public enum IATShapeOptions : int
{
	Sphere = 0,
	Box = 1,
	Cylinder = 2,
}

/// <summary>
/// No explicit values, so Inward is 0, Outward 1 and Camera 2; inserting a member renumbers those
/// after it.
/// </summary>
public enum ExploratoryAnalysisCullDirection : int
{
	Inward,
	Outward,
	Camera,
}

/// <summary>
/// Each value is its own bit so modes can be combined, for example Move | Scale gives 5, though the
/// enum has no Flags attribute and ToString prints a combination as a number.
/// </summary>
public enum ExploratoryAnalysisSliceEditMode : int
{
	Move = 0x1,
	Rotate = 0x2,
	Scale = 0x4,
}

/// <summary>
/// Values are implicit, 0 to 10 with Any last at 10; adding a property before Any changes Any's
/// number.
/// </summary>
internal enum ElevationSurfaceProperty
{
	VerticalExaggeration,
	Offset,
	SurfaceColor,
	EnableSurfaceShading,
	SurfaceTINShadingMode,
	EnableNavigationBelowGround,
	Name,
	Visibility,
	Expanded,
	DataConnection,
	Any,
};
#endregion

#region Interfaces

/// <summary>
/// Every color value goes in and out as XML text, and each call takes an IColorMgmtArgsInterop
/// carrying the color model and RGB and CMYK profiles that govern the conversion.
/// </summary>
[ComImport, Guid("77D52906-147E-4CE3-8D0B-CDD936C56140"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[EditorBrowsable(EditorBrowsableState.Never)]
public interface IColorService
{
	[return: MarshalAs(UnmanagedType.BStr)]
	string ConvertToColorSpace([In, MarshalAs(UnmanagedType.BStr)] string inputColorXml,
		[In, MarshalAs(UnmanagedType.I4)] NativeColorSpaceType colorSpaceType,
		[In, MarshalAs(UnmanagedType.IUnknown)] IColorMgmtArgsInterop colorMgmtArgsInterop);

	[return: MarshalAs(UnmanagedType.BStr)]
	string ConvertToHSV([In, MarshalAs(UnmanagedType.BStr)] string inputColorXml,
		[In, MarshalAs(UnmanagedType.IUnknown)] IColorMgmtArgsInterop colorMgmtArgsInterop);

	[return: MarshalAs(UnmanagedType.BStr)]
	string ConvertToRGB([In, MarshalAs(UnmanagedType.BStr)] string inputColorXml,
		[In, MarshalAs(UnmanagedType.IUnknown)] IColorMgmtArgsInterop colorMgmtArgsInterop);

	/// <summary>
	/// Takes two color-management argument sets, one for the container the color comes from and one
	/// for the display it is shown on.
	/// </summary>
	[return: MarshalAs(UnmanagedType.BStr)]
	string TransformColorToRGBForWPF([In, MarshalAs(UnmanagedType.BStr)] string inputColorXML,
	   [In, MarshalAs(UnmanagedType.IUnknown)] IColorMgmtArgsInterop directContainerColorMgmtArgsInterop,
	   [In, MarshalAs(UnmanagedType.IUnknown)] IColorMgmtArgsInterop displayColorMgmtArgsInterop);

	int GenerateColorRampPreview([In, MarshalAs(UnmanagedType.BStr)] string rampXml, int previewHeight, int previewWidth,
		[In, MarshalAs(UnmanagedType.IUnknown)] IColorMgmtArgsInterop colorMgmtArgsInterop);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetRampColor([In, MarshalAs(UnmanagedType.BStr)] string rampXml, double pos,
		[In, MarshalAs(UnmanagedType.IUnknown)] IColorMgmtArgsInterop colorMgmtArgsInterop);

	/// <summary>
	/// The positions go as a SAFEARRAY of doubles; the returned string array has no MarshalAs and
	/// uses the COM default array marshaling.
	/// </summary>
	string[] GetRampColors([In, MarshalAs(UnmanagedType.BStr)] string rampXml,
		[In, MarshalAs(UnmanagedType.SafeArray)] double[] positions,
		NativeColorSpaceType colorSpaceType,
		[In, MarshalAs(UnmanagedType.IUnknown)] IColorMgmtArgsInterop colorMgmtArgsInterop);

	INativePropertySet GetRampColorsEx([In, MarshalAs(UnmanagedType.BStr)] string rampXml, NativeColorSpaceType colorSpaceType,
		[In, MarshalAs(UnmanagedType.IUnknown)] IColorMgmtArgsInterop colorMgmtArgsInterop);

	/// <summary>
	/// Returns an integer id for a new mixer; that id is the handle every other mixer method below
	/// takes, and ReleaseColorMixer takes the same id.
	/// </summary>
	int CreateColorMixer(int width, int height,
							int type,
							[In, MarshalAs(UnmanagedType.IUnknown)] IColorMgmtArgsInterop colorMgmtArgsInterop);

	void ReleaseColorMixer(int mixerId);

	int GetColorMixerPreview(int mixerId);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetMixerColor(int mixerId);

	void SetMixerColor(int mixerId,
						   [In, MarshalAs(UnmanagedType.BStr)] string colorXml);

	void SetMixerComponent(int mixerId, int comp);

	void SetColorMixerPosition(int mixerId, float x, float y);

	void SetColorSliderPosition(int mixerId, float x);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetColorMixerPosition(int mixerId);

	/// <summary>
	/// The bivariate grid methods take the ramp XML with the old and new grid sizes and return the
	/// changed ramp as new XML rather than altering the input.
	/// </summary>
	[return: MarshalAs(UnmanagedType.BStr)]
	string InterpolateBivariateGridSize([In, MarshalAs(UnmanagedType.BStr)] string rampXML, int oldGridSize, int newGridSize);

	[return: MarshalAs(UnmanagedType.BStr)]
	string ChangeBivariateGridSize([In, MarshalAs(UnmanagedType.BStr)] string rampXML,
	[In, MarshalAs(UnmanagedType.BStr)] string searchString,
	[In, MarshalAs(UnmanagedType.BStr)] string RGBColorProfile,
	[In, MarshalAs(UnmanagedType.BStr)] string CMYKColorProfile, int oldGridSize,
	int newGridSize);

	/// <summary>
	/// clockWiseRotations counts quarter turns of the matrixSize grid if the rotation is by grid
	/// cells; only the count and size reach the native side.
	/// </summary>
	[return: MarshalAs(UnmanagedType.BStr)]
	string RotateBivariateGrid([In, MarshalAs(UnmanagedType.BStr)] string rampXML, int matrixSize,
		int clockWiseRotations);

	[return: MarshalAs(UnmanagedType.BStr)]
	string InterpolateColors([MarshalAs(UnmanagedType.BStr)] string colorOneXML, [MarshalAs(UnmanagedType.BStr)] string colorTwoXML);
}

/// <summary>
/// Holds the color model and the two color profiles that IColorService methods take; GetSettings
/// reads all three in one call and Initialize sets all three in one call.
/// </summary>
[ComImport,
 Guid("6DFD4D8A-10F2-47D1-A689-D499E3A14D04"),
 InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
 EditorBrowsableAttribute(EditorBrowsableState.Never)]
public interface IColorMgmtArgsInterop
{
	ArcGIS.Core.CIM.ColorModel GetColorModel();
	void SetColorModel(ArcGIS.Core.CIM.ColorModel colorModel);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetRgbColorProfile();
	void SetRgbColorProfile([In, MarshalAs(UnmanagedType.BStr)] string rgbColorProfile);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetCmykColorProfile();
	void SetCmykColorProfile([In, MarshalAs(UnmanagedType.BStr)] string cmykColorProfile);

	/// <summary>
	/// The two out strings are marked BStr, so the native side allocates them and the marshaler
	/// converts and frees them.
	/// </summary>
	void GetSettings(out ArcGIS.Core.CIM.ColorModel colorModel,
		 [Out, MarshalAs(UnmanagedType.BStr)] out string rgbColorProfile,
		 [Out, MarshalAs(UnmanagedType.BStr)] out string cmykColorProfile);

	void Initialize(ArcGIS.Core.CIM.ColorModel colorModel, [In, MarshalAs(UnmanagedType.BStr)] string rgbColorProfile,
		[In, MarshalAs(UnmanagedType.BStr)] string cmykColorProfile);
}

/// <summary>
/// Reports the outcome of adding data: the paths of added map members, any error messages, and the
/// numeric HRESULT, which is returned as a plain int and never raised as an exception.
/// </summary>
[ComImport,
 Guid("0356BE77-881F-486B-8245-53E81EF91B8D"),
 InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
 EditorBrowsableAttribute(EditorBrowsableState.Never)]
interface IAddDataResultInterop
{
	string[] GetMapMemberPaths();
	string[] GetErrorMessages();
	int GetHRESULT();
	[return: MarshalAs(UnmanagedType.BStr)]
	string GetFirstAddedMapMemberPath();
}

/// <summary>
/// Carries a classification result between managed and native code: number format, breaks,
/// statistics, exclusion, background and default symbols, and current versus updated payloads for
/// the renderer, SLD and group layer.
/// </summary>
[ComImport,
 Guid("E3DE42E3-BADB-4F17-9E78-2ABF258DD917"),
 InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
 EditorBrowsableAttribute(EditorBrowsableState.Never)]
public interface IClassBreakResultInterop
{
	[return: MarshalAs(UnmanagedType.BStr)]
	string GetNumberFormatXML();

	void SetNumberFormatXML([In, MarshalAs(UnmanagedType.BStr)] string numberFormat);

	IClassBreakInterop[] GetBreaks();

	void SetBreaks([In, MarshalAs(UnmanagedType.SafeArray)] IClassBreakInterop[] classes);

	IClassBreakStatisticsInterop GetStatistics();

	void SetStatistics(IClassBreakStatisticsInterop statistics);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetExclusionSymbolXML();

	/// <summary>
	/// Sets the exclusion symbol from XML together with its patch shape, optional custom legend
	/// patch, real-world sizing flag and transparency, the same parameter list SetDefaultSymbolXML
	/// takes.
	/// </summary>
	void SetExclusionSymbolXML(int repositoryID,
							   [In, MarshalAs(UnmanagedType.BStr)] string symbolXML,
							   PatchShape patchShape, CIMLegendPatch customLegendPatch,
							   bool bUseRealWorldSymbolSizes, double transparency);

	/// <summary>
	/// Returns a raw native address; GetExclusionSymbolBufferSize gives the length to pair with it,
	/// and the background and default symbol buffers follow the same pointer-and-size pattern.
	/// </summary>
	nint GetExclusionSymbolBuffer();

	int GetExclusionSymbolBufferSize();

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetBackgroundSymbolXML();

	void SetBackgroundSymbolXML([In, MarshalAs(UnmanagedType.BStr)] string symbolXML, double transparency);

	nint GetBackgroundSymbolBuffer();

	int GetBackgroundSymbolBufferSize();

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetDefaultSymbolXML();

	void SetDefaultSymbolXML(int repositoryID,
							 [In, MarshalAs(UnmanagedType.BStr)] string symbolXML,
							 PatchShape patchShape, CIMLegendPatch customLegendPatch,
							 bool bUseRealWorldSymbolSizes, double transparency);

	nint GetDefaultSymbolBuffer();

	int GetDefaultSymbolBufferSize();

	/// <summary>
	/// The Current payload getters return the state before the change and the Updated getters the
	/// state after it; only the renderer payload also has a setter here.
	/// </summary>
	ICIMPayload GetCurrentRendererPayload();

	void SetUpdatedRendererPayload(ICIMPayload payload);

	ICIMPayload GetUpdatedRendererPayload();

	ICIMPayload GetCurrentSldPayload();

	ICIMPayload GetUpdatedSldPayload();

	ICIMPayload GetCurrentGroupLayerPayload();

	ICIMPayload GetUpdatedGroupLayerPayload();

	bool GetDefaultSymbolClassCreated();

	double GetMinSymbolSize();

	void SetMinSymbolSize(double size);

	double GetMaxSymbolSize();

	void SetMaxSymbolSize(double size);

	bool GetNoClassificationField();

	//Get the color ramp XML
	[return: MarshalAs(UnmanagedType.BStr)]
	string GetColorRampXML();

	int GetExclusionSymbolPatchShape();

	int GetDefaultSymbolPatchShape();

	bool WasSuppliedColorSchemeUsedToGenerateSymbolColors();

	ICIMPayload GetCurrentSymbolLayerMaskingPayload();

	bool GetIsUnsupportedClassificationMethod();

	int GetFeatureCountForOutOfRange();

	int GetFeatureCountForExcludedValues();
}

/// <summary>
/// One class of a classified renderer: its label, symbol XML, upper bound, feature count,
/// description and patch shape, plus a native buffer with its size.
/// </summary>
[ComImport,
 Guid("B10EEEB9-13E0-47F8-9DCD-0A675DDB815E"),
 InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
 EditorBrowsableAttribute(EditorBrowsableState.Never)]
public interface IClassBreakInterop
{
	[return: MarshalAs(UnmanagedType.BStr)]
	string GetLabel();

	void SetLabel([In, MarshalAs(UnmanagedType.BStr)] string heading);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetSymbolXML();

	void SetSymbolXML([In, MarshalAs(UnmanagedType.BStr)] string symbolXML);

	/// <summary>
	/// A class is defined by its upper bound alone, so its lower edge is the previous class's upper
	/// bound or the minimum break for the first one.
	/// </summary>
	double GetUpperBound();

	void SetUpperBound(double upperBound);

	int GetFeatureCount();

	void SetFeatureCount(int featureCount);

	nint GetBuffer();

	int GetBufferSize();

	PatchShape GetPatchShape();

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetDescription();

	void SetDescription([In, MarshalAs(UnmanagedType.BStr)] string description);
}

/// <summary>
/// Summary statistics of the classified values; GetIsSampled with GetSampleSize tells whether they
/// came from a sample and how large it was.
/// </summary>
[ComImport,
 Guid("703B5B01-8AD1-4248-A99A-48140CEE2C6C"),
 InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
 EditorBrowsableAttribute(EditorBrowsableState.Never)]
public interface IClassBreakStatisticsInterop
{
	int GetSampleSize();

	void SetSampleSize(int sampleSize);

	int GetCount();

	void SetCount(int count);

	bool GetIsSampled();

	void SetIsSampled(bool isSampled);

	double GetSum();

	void SetSum(double sum);

	double GetMean();

	void SetMean(double mean);

	double GetStandardDeviation();

	void SetStandardDeviation(double standardDeviation);

	double GetStandardDeviationInterval();

	void SetStandardDeviationInterval(double standardDeviationInterval);

	double GetNormalizationTotal();

	void SetNormalizationTotal(double normalizationTotal);

	double GetMinimumBreak();

	void SetMinimumBreak(double minimumBreak);

	double GetMaximumBreak();

	void SetMaximumBreak(double maximumBreak);

	double GetDefinedIntervalSize();

	void SetDefinedIntervalSize(double definedIntervalSize);
}

/// <summary>
/// Bit flags that can be combined, for example DIALOG | NO3DBORDER gives 0x5; bit 0x8000 is left
/// unused between ENABLE_FORMS_AUTOCOMPLETE and ENABLE_INPLACE_NAVIGATION, and DPI_AWARE at
/// 0x40000000 is the highest bit that fits a positive int.
/// </summary>
[Flags]
public enum HostUIFlags
{
	DIALOG = 0x00000001,
	DISABLE_HELP_MENU = 0x00000002,
	NO3DBORDER = 0x00000004,
	SCROLL_NO = 0x00000008,
	DISABLE_SCRIPT_INACTIVE = 0x00000010,
	OPENNEWWIN = 0x00000020,
	DISABLE_OFFSCREEN = 0x00000040,
	FLAT_SCROLLBAR = 0x00000080,
	DIV_BLOCKDEFAULT = 0x00000100,
	ACTIVATE_CLIENTHIT_ONLY = 0x00000200,
	OVERRIDEBEHAVIORFACTORY = 0x00000400,
	CODEPAGELINKEDFONTS = 0x00000800,
	URL_ENCODING_DISABLE_UTF8 = 0x00001000,
	URL_ENCODING_ENABLE_UTF8 = 0x00002000,
	ENABLE_FORMS_AUTOCOMPLETE = 0x00004000,
	ENABLE_INPLACE_NAVIGATION = 0x00010000,
	IME_ENABLE_RECONVERSION = 0x00020000,
	THEME = 0x00040000,
	NOTHEME = 0x00080000,
	NOPICS = 0x00100000,
	NO3DOUTERBORDER = 0x00200000,
	DISABLE_EDIT_NS_FIXUP = 0x00400000,
	LOCAL_MACHINE_ACCESS_CHECK = 0x00800000,
	DISABLE_UNTRUSTEDPROTOCOL = 0x01000000,
	HOST_NAVIGATES = 0x02000000,
	ENABLE_REDIRECT_NOTIFICATION = 0x04000000,
	USE_WINDOWLESS_SELECTCONTROL = 0x08000000,
	USE_WINDOWED_SELECTCONTROL = 0x10000000,
	ENABLE_ACTIVEX_INACTIVATE_MODE = 0x20000000,
	DPI_AWARE = 0x40000000,
}

/// <summary>
/// Describes one configuration property: its key, the allowed values and a default; only the key
/// return is marked BStr, the others rely on the COM default.
/// </summary>
[ComImport,
Guid("640F1E48-4ED1-424E-B03A-AC95570778BD"),
InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
EditorBrowsableAttribute(EditorBrowsableState.Never)]
interface IConfigPropertyInterop
{
	[return: MarshalAs(UnmanagedType.BStr)]
	string GetPropertyKey();

	string[] GetPropertyValues();

	string GetPropertyDefaultValue();
}

/// <summary>
/// The same breaks, statistics, number format and color ramp members as the class-break result,
/// duplicated as FieldOne and FieldTwo for the two fields of a bivariate renderer, with a failure
/// flag per field.
/// </summary>
[ComImport,
Guid("EE199C02-0781-49DC-9FF9-9BFEE1873F2D"),
InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
EditorBrowsableAttribute(EditorBrowsableState.Never)]
public interface IBivariateChoroplethInterop
{
	ICIMPayload GetCurrentRendererPayload();

	ICIMPayload GetUpdatedRendererPayload();

	ICIMPayload GetCurrentSldPayload();

	ICIMPayload GetUpdatedSldPayload();

	ICIMPayload GetCurrentGroupLayerPayload();

	ICIMPayload GetUpdatedGroupLayerPayload();

	ICIMPayload GetCurrentSymbolLayerMaskingPayload();

	//Get the big number format
	INumberFormatInterop GetNumberFormatInteropFieldOne();

	//Set the big number format
	void SetNumberFormatInteropFieldOne(INumberFormatInterop numberFormat);

	//Get the bivariate cls breaks
	IClassBreakInterop[] GetBreaksFieldOne();

	//Sets the bivariate cls breaks
	void SetBreaksFieldOne([In, MarshalAs(UnmanagedType.SafeArray)] IClassBreakInterop[] classes);

	IClassBreakStatisticsInterop GetStatisticsFieldOne();

	void SetStatisticsFieldOne(IClassBreakStatisticsInterop statistics);

	//Get the big number format
	INumberFormatInterop GetNumberFormatInteropFieldTwo();
	//Set the big number format
	void SetNumberFormatInteropFieldTwo(INumberFormatInterop numberFormat);

	//Get the bivariate cls breaks
	IClassBreakInterop[] GetBreaksFieldTwo();
	//Sets the bivariate cls breaks
	void SetBreaksFieldTwo([In, MarshalAs(UnmanagedType.SafeArray)] IClassBreakInterop[] classes);

	IClassBreakStatisticsInterop GetStatisticsFieldTwo();
	void SetStatisticsFieldTwo(IClassBreakStatisticsInterop statistics);

	//Get the color ramp XML
	[return: MarshalAs(UnmanagedType.BStr)]
	string GetColorRampXMLFieldOne();

	//Get the color ramp XML
	[return: MarshalAs(UnmanagedType.BStr)]
	string GetColorRampXMLFieldTwo();

	//Sets no clasification field ok
	void SetNoClassificationFieldAvailable(bool available);

	//Gets if no classification field is available/valid
	bool GetNoClassificationFieldAvailable();

	//Sets classification field one classification failed
	void SetClassificationFieldOneFailed(bool failed);

	//Gets classification field one classification failed
	bool GetClassificationFieldOneFailed();

	//Sets classification field two classification failed
	void SetClassificationFieldTwoFailed(bool failed);

	//Gets classification field two classification failed
	bool GetClassificationFieldTwoFailed();

}

/// <summary>
/// Write side of the binning settings; each setter changes one property, and MoveUndoState takes
/// another update object of the same interface.
/// </summary>
[ComImport,
 Guid("D024958B-1F0A-4C8D-8B55-1D61EF839375"),
 InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
 EditorBrowsableAttribute(EditorBrowsableState.Never)]
interface IBinningUpdateInterop
{
	void SetIsEnabled(bool enabled);

	void SetThresholdType(int thresholdType);

	void SetMaxScale(double maxScale);

	void SetFeatureCount(int featureCount);

	void SetMinimumBinSize(double minBinSize);

	void SetFixedLevel(int fixedLevel);

	/// <summary>
	/// The coordinate system is chosen by both its name and factory code, matching the name and
	/// code pairs IBinningInterop lists by index.
	/// </summary>
	void SetSelectedCoordinateSystem([In, MarshalAs(UnmanagedType.BStr)] string name, int factoryCode);

	void SetSelectedBinType(esriFeatureBinType binType);

	void SetStandardDeviationMultiplier(StandardDeviationMultiplier stdDevMultiplier);

	void MoveUndoState(IBinningUpdateInterop undoIOP);
}

/// <summary>
/// Read side of the binning settings, alongside the separate update interface that writes them.
/// </summary>
[ComImport,
 Guid("629A3A90-1E35-4734-8EA7-866FB31CAAC8"),
 InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
 EditorBrowsableAttribute(EditorBrowsableState.Never)]
interface IBinningInterop
{
	/// <summary>
	/// I1 makes the return a one-byte boolean instead of the two-byte VARIANT_BOOL that COM
	/// interface booleans use by default.
	/// </summary>
	[return: MarshalAs(UnmanagedType.I1)]
	bool GetIsEnabled();

	int GetThresholdType();

	double GetMaxScale();

	int GetFeatureCount();

	void GetBinningRendererType(out FeatureRendererType rendererType);

	double GetMinimumBinSize();

	esriFeatureBinType GetSelectedBinType();

	int GetFixedLevel();

	/// <summary>
	/// The count bounds the indexes given to GetCoordinateSystemName and
	/// GetCoordinateSystemFactoryCode, and GetSelectedCoordinateSystem returns one of those
	/// indexes.
	/// </summary>
	int GetCoordinateSystemCount();

	//Returns the coordinate system name
	[return: MarshalAs(UnmanagedType.BStr)]
	string GetCoordinateSystemName(int index);

	//Returns the coordinate system code for the index
	int GetCoordinateSystemFactoryCode(int index);

	//Returns the currently selected coordinate system index
	int GetSelectedCoordinateSystem();

	//Returns statistics for a particular LOD
	void GetStatisticsForLOD(int lod, [In, Out] ref LevelStatistics statistics);

	//Returns the client side statistics for LOD passed in
	void GetClientSideStatisticsForLOD(int projectID, [MarshalAs(UnmanagedType.LPWStr)] string layerURI,
		int lod, LegendGroupType legendGroupType, [In, Out] ref LevelStatistics statistics);

	//Creates a cloned copy of this binning object
	[return: MarshalAs(UnmanagedType.Interface)]
	IBinningInterop Clone();

	//Returns is bining has a time aware interval set
	bool GetIsTimeAware();

	/// <summary>
	/// The fast-count and database-binning queries let callers check support before choosing a
	/// binning path.
	/// </summary>
	bool SupportsFastFeatureCount();

	/// <summary>
	/// GetBinTypeCount and GetBinType follow the same count-then-index pattern as the coordinate
	/// systems.
	/// </summary>
	int GetBinTypeCount();

	esriFeatureBinType GetBinType(int index);

	bool GetIsClientSide();

	bool GetIsDatabaseBinningAvailable();

	StandardDeviationMultiplier GetStandardDeviationMultiplier();
}

/// <summary>
/// Write side of the clustering settings, one setter per property.
/// </summary>
[ComImport,
 Guid("67298792-3A42-4040-A89A-0CAE0D40BABA"),
 InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
 EditorBrowsableAttribute(EditorBrowsableState.Never)]
interface IClusteringUpdateInterop
{
	void SetIsEnabled(bool isEnabled);

	void SetMaxScale(double maxScale);

	void SetClusterRadius(double radius);

	void SetDrawLabels(bool drawLabels);

	/// <summary>
	/// LPWStr passes the label class XML as a null-terminated UTF-16 pointer, not as a BSTR like
	/// most strings in this file.
	/// </summary>
	void SetLabelClass([In, MarshalAs(UnmanagedType.LPWStr)] string labelClassXML);
}

/// <summary>
/// Read side of the clustering settings; the boolean getters marked I1 return one byte while the
/// unmarked ones use the COM default.
/// </summary>
[ComImport,
 Guid("3937CA79-5603-4208-88ED-FB6F52324B6C"),
 InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
 EditorBrowsableAttribute(EditorBrowsableState.Never)]
interface IClusteringInterop
{
	[return: MarshalAs(UnmanagedType.I1)]
	bool GetIsEnabled();

	double GetMaxScale();

	double GetMaxBinSize();

	int GetMinLevel();

	int GetMaxLevel();

	double GetClusterRadius();

	FeatureRendererType GetClusterRendererType();

	long GetSupportedClusterRendererTypes();

	bool GetIsProportionalClusterRendererWithUnitSet();

	bool GetIsClusterRendererUsingDefaultSymbol();

	[return: MarshalAs(UnmanagedType.I1)]
	bool GetDrawLabels();

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetLabelClass();

	/// <summary>
	/// These calls identify the layer by project id plus layer URI, passed as LPWStr pointers.
	/// </summary>
	[return: MarshalAs(UnmanagedType.BStr)]
	string GetClusteringDataConnection(int projectID, [MarshalAs(UnmanagedType.LPWStr)] string layerURI);

	[return: MarshalAs(UnmanagedType.BStr)]
	string SyncTextExpression(int projectID, [MarshalAs(UnmanagedType.LPWStr)] string layerURI, [MarshalAs(UnmanagedType.LPWStr)] string existingSizeField, [MarshalAs(UnmanagedType.LPWStr)] string newSizeField);

	//Returns statistics for a particular LOD
	void GetStatisticsForLOD(int projectID, [MarshalAs(UnmanagedType.LPWStr)] string layerURI, int lod, LegendGroupType legendGroupType, [In, Out] ref LevelStatistics statistics);

	//Creates a cloned copy of this clustering object
	[return: MarshalAs(UnmanagedType.Interface)]
	IClusteringInterop Clone();
}

/// <summary>
/// A bookmark folder; Children is observable so bound views see items added or removed, and
/// FolderManager ties the folder to its manager.
/// </summary>
internal interface IBookmarkFolder : IBookmarkFolderItem
{
	System.Collections.ObjectModel.ObservableCollection<BookmarkViewModel> Children { get; }
	BookmarkFolderManager FolderManager { get; }
}

/// <summary>
/// Common shape of a bookmark-tree node; IsMap and IsFolder tell which kind a node is, and Folder
/// links it to its containing folder.
/// </summary>
internal interface IBookmarkFolderItem
{
	bool IsMap { get; }
	bool IsFolder { get; }
	bool IsSelected { get; }
	IBookmarkFolder Folder { get; }
	string Name { get; }
	string AutomationId { get; }
}

internal interface IBookmarksDockPane
{
	/// <summary>
	/// Gets both the old and the new name so the pane can match items stored under the old one.
	/// </summary>
	void OnMapRenamed(string oldName, string newName);
}
#endregion

#region Enum types
/// <summary>
/// Single-bit values listed out of numeric order, with Centroid 0x20 before Endpoint 0x10 and 0x2
/// unused; there is no Flags attribute.
/// </summary>
public enum GeometryHitPartType
{
	None = 0x0,
	Vertex = 0x1,
	Boundary = 0x4,
	Midpoint = 0x8,
	Centroid = 0x20,
	Endpoint = 0x10,
	Surface = 0x40,
}

public enum FixedColorRampFilter
{
	NoFilter = 0,
	OnlyKeepBivariateRamps = 1,
	OnlyKeepNonBivariateRamps = 2,
	OnlyKeepFixedDefaultRamps = 3,
	OnlyKeepNonFixedDefaultRamps = 4
}
#endregion

#region Misc

/// <summary>
/// Says which grid properties an interactive edit sets: both origin and rotation, only one of them,
/// or none.
/// </summary>
public enum GridMode
{
	None = 0,
	SetOriginAndRotation = 1,
	SetOrigin = 2,
	SetRotation = 3
}

/// <summary>
/// Sequential, COM-visible filter for field lists; the array field has no MarshalAs and uses the
/// default array marshaling.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
[ComVisible(true)]
struct FieldFilter
{
	//The included field types in the list of fields
	public esriFieldType[] IncludedFieldTypes;

	/// <summary>
	/// VariantBool again makes this a two-byte VARIANT_BOOL where true is -1.
	/// </summary>
	[MarshalAs(UnmanagedType.VariantBool)]
	public bool ExcludeNonISO8601DateField;
}

/// <summary>
/// Implicit values from Pdf = 0 to Mp4 = 11; inserting a format renumbers every later one.
/// </summary>
public enum ExportFileType
{
	Pdf,
	Png,
	Jpg,
	Bmp,
	Tif,
	Gif,
	Tga,
	Emf,
	Eps,
	Svg,
	Avi,
	Mp4
}
#endregion

#region Interfaces

/// <summary>
/// Callback the native side invokes to report, per item, which layers and tables were updated and
/// which failed; its unmarked strings use the COM default BSTR.
/// </summary>
[ComImport, Guid("766E1B86-4B3D-4235-A38F-146058297736"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
 EditorBrowsableAttribute(EditorBrowsableState.Never)]
interface IDataSourcesEditorCallback
{
	void RefreshStatus(string itemIdentifier, INativePropertySet updatedLayersTables, string[] failedLayersTables);
}
#endregion

/// <summary>
/// Plug-in for showing a style's content: LoadAsync receives a host and the style item, after which
/// LoadedStyle, ContentItems and ContentSelector describe what was loaded, and ShowContent decides
/// per content item whether it is displayed.
/// </summary>
public interface ICatalogStylePlugIn
{
	ArcGIS.Desktop.Mapping.StyleItemType StyleItemType { get; }
	/// <summary>
	/// Dispose(bool) follows the dispose pattern signature, where true means managed resources are
	/// being released too.
	/// </summary>
	void Dispose(bool disposing);
	System.Threading.Tasks.Task LoadAsync(ICatalogStylePlugInHost host, StyleItemInternal item);
	object LoadedStyle { get; }
	System.Windows.Controls.DataTemplateSelector ContentSelector { get; }
	CatalogStyleContentItem[] ContentItems { get; }
	bool ShowContent(CatalogStyleContentItem item);
}

/// <summary>
/// Given to a plug-in in LoadAsync; Commit is its one way to report back to the host.
/// </summary>
public interface ICatalogStylePlugInHost
{
	void Commit();
}

/// <summary>
/// Receives progress text from the native side while data sources are processed.
/// </summary>
[ComImport, Guid("04E9E48F-ED62-4F12-B089-FB8153F5A362"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
 EditorBrowsableAttribute(EditorBrowsableState.Never)]
public interface IDataSourcesStatusUpdateCallback
{
	void ProgressStatusMessage(string statusMessage);
}

/// <summary>
/// Serialized to JSON by member name rather than number; several names below share a number, so
/// reading any of them yields the same value, but the name written for a shared number is not
/// chosen by this declaration.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum FeatureRendererType
{
	/// <summary>
	/// Values 0 to 15 are the renderer kinds; the aliases below reuse them and the gallery-only
	/// kinds continue at 16 to 19.
	/// </summary>
	UnknownRenderer = 0,
	SimpleRenderer = 1,
	UniqueValueRenderer = 2,
	GraduatedColorsRenderer = 3,
	GraduatedSymbolsRenderer = 4,
	ProportionalRenderer = 5,
	DotDensityRenderer = 6,
	ChartPieRenderer = 7,
	ChartBarRenderer = 8,
	ChartStackedRenderer = 9,
	RuleRenderer = 10,
	RepresentationRenderer = 11,
	DictionaryRenderer = 12,
	HeatMapRenderer = 13,
	UnclassedChoroplethRenderer = 14,
	BivariateChoroplethRenderer = 15,
	// The legend item gallery's names of the renderers above (same values), and its kinds that no renderer above is.
	Simple = SimpleRenderer,
	Unique = UniqueValueRenderer,
	ClassBreaks = GraduatedColorsRenderer,
	ProportionalSymbol = GraduatedSymbolsRenderer,
	Proportional = ProportionalRenderer,
	DotDensity = DotDensityRenderer,
	Pie_Chart = ChartPieRenderer,
	Bar_Chart = ChartBarRenderer,
	Heatmap = HeatMapRenderer,
	RampGen = UnclassedChoroplethRenderer,
	Bivariate = BivariateChoroplethRenderer,
	Uniform = 16,
	Pie = 17,
	Proportional_Polygon = 18,
	ScaleDependent = 19,
	// The territory list's name of the class breaks (graduated colors) renderer.
	ClassBreaksRenderer = GraduatedColorsRenderer,
	// The colour-coded layer symbology's graduated symbols and colour-only (gradient) renderers.
	GradientSymbolSize = 5130,
	TotalSymbolColor = 5131,
}

/// <summary>
/// Bit flags; None is 0 so a cleared element tests false for both links, and both bits may be set
/// together, giving 0x3.
/// </summary>
[Flags]
enum ElementLinkFlags
{
	None = 0x0,
	UnlinkedFromGroup = 0x1,
	LinkedFromAttachedElement = 0x2,
}
