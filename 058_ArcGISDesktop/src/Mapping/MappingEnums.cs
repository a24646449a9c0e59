/*
 * Declares the contracts and option values that the mapping code shares: interfaces for a
 * table-of-contents drag payload, a symbol factory, a table's definition queries and a table pane,
 * one internal value struct, and a long run of enums. The interfaces carry no code and connect
 * only through their signatures. For example, ISymbolFactory takes SimpleMarkerStyle,
 * Simple3DMarkerStyle, SimpleLineStyle, SimpleFillStyle, SimpleStipplePattern and
 * OutputImageFormat from below, and several of its results fit as arguments to its other members.
 * Several enums end with alias members that reuse an earlier member's number, so one stored value
 * answers to two or three names. Nothing here holds state or requires calls in a set order.
 */
namespace ArcGIS.Desktop.Mapping
{
    /// <summary>
    /// The drag payload has getters only, so a receiver can read the dragged members, the source
    /// map's URI string and the InProcess flag but cannot reassign them. DraggedContent is typed as
    /// a read-only list, which offers no add or remove.
    /// </summary>
    public interface TOCDragData
    {
        System.Collections.Generic.IReadOnlyList<MapMember> DraggedContent { get; }
        string SourceMapURI { get; }
        bool InProcess { get; }
    }
    /// <summary>
    /// Builds CIM symbols and their parts through overloads that run from few arguments to many. By
    /// type, several results fit other members here: a Polygon from ConstructMarkerShape fits the
    /// markerShape overloads of ConstructMarker, and a marker fits ConstructPointSymbol. A stroke
    /// fits ConstructLineSymbol and the outline parameters, and a material and a mesh edge fit
    /// ConstructMeshSymbol.
    /// </summary>
    public interface ISymbolFactory
    {
        double DefaultSize { get; }
        double DefaultWidth { get; }
        ArcGIS.Core.CIM.CIMMarker DefaultMarker { get; }
        ArcGIS.Core.CIM.CIMPointSymbol DefaultPointSymbol { get; }
        ArcGIS.Core.CIM.CIMStroke DefaultStroke { get; }
        ArcGIS.Core.CIM.CIMLineSymbol DefaultLineSymbol { get; }
        ArcGIS.Core.CIM.CIMFill DefaultFill { get; }
        ArcGIS.Core.CIM.CIMPolygonSymbol DefaultPolygonSymbol { get; }
        ArcGIS.Core.CIM.CIMMeshSymbol DefaultMeshSymbol { get; }
        ArcGIS.Core.CIM.CIMMaterialSymbolLayer DefaultMaterial { get; }
        ArcGIS.Core.CIM.CIMTextSymbol DefaultTextSymbol { get; }
        (string fontName, string fontStyle) DefaultFont { get; }
        /// <summary>
        /// Each entry pairs a font family name with a List of its style names. The outer list is
        /// read-only, but each inner List&lt;string&gt; is an ordinary mutable list.
        /// </summary>
        System.Collections.Generic.IReadOnlyList<(string familyName, System.Collections.Generic.List<string> styleNames)> GetAvailableFonts();
        /// <summary>
        /// Takes the same family and style strings as the font overloads below, plus a CIM font
        /// type and variation settings. A caller can therefore check a font before passing its
        /// names to ConstructTextSymbol or to the character-index overloads of ConstructMarker.
        /// </summary>
        bool IsFontAvailable(string fontName, string fontStyle, ArcGIS.Core.CIM.FontType fontType, System.Collections.Generic.List<ArcGIS.Core.CIM.CIMFontVariation> fontVariationSettings);
        ArcGIS.Core.CIM.CIMMeshEdge DefaultMeshEdge { get; }
        ArcGIS.Core.CIM.CIMMarker ConstructMarker();
        ArcGIS.Core.CIM.CIMMarker ConstructMarker(ArcGIS.Core.CIM.CIMColor color);
        ArcGIS.Core.CIM.CIMMarker ConstructMarker(ArcGIS.Core.CIM.CIMColor color, double size);
        ArcGIS.Core.CIM.CIMMarker ConstructMarker(ArcGIS.Core.CIM.CIMColor color, double size, SimpleMarkerStyle markerStyle);
        /// <summary>
        /// The CIMColor, CIMStroke and CIMPolygonSymbol overloads that take a size and a
        /// markerShape differ only in the type of the first argument. A call whose first argument
        /// is the null literal is therefore ambiguous and will not compile; cast the null to the
        /// intended type.
        /// </summary>
        ArcGIS.Core.CIM.CIMMarker ConstructMarker(ArcGIS.Core.CIM.CIMColor color, double size, ArcGIS.Core.Geometry.Polygon markerShape);
        ArcGIS.Core.CIM.CIMMarker ConstructMarker(ArcGIS.Core.CIM.CIMStroke outline, double size, ArcGIS.Core.Geometry.Polygon markerShape);
        ArcGIS.Core.CIM.CIMMarker ConstructMarker(ArcGIS.Core.CIM.CIMFill fill, ArcGIS.Core.CIM.CIMStroke outline, double size, ArcGIS.Core.Geometry.Polygon markerShape);
        ArcGIS.Core.CIM.CIMMarker ConstructMarker(ArcGIS.Core.CIM.CIMPolygonSymbol fillSymbol, double size, ArcGIS.Core.Geometry.Polygon markerShape);
        /// <summary>
        /// The character-index overloads take size as int, while the color overloads take a double.
        /// ConstructMarker(12, name) with a string name binds here, whereas ConstructMarker(color,
        /// 12) with a CIMColor binds to the color-and-size overload and converts 12 to 12.0.
        /// </summary>
        ArcGIS.Core.CIM.CIMMarker ConstructMarker(int characterIndex, string fontFamily);
        ArcGIS.Core.CIM.CIMMarker ConstructMarker(int characterIndex, string fontFamily, string fontStyle);
        ArcGIS.Core.CIM.CIMMarker ConstructMarker(int characterIndex, string fontFamily, string fontStyle, int size);
        ArcGIS.Core.CIM.CIMMarker ConstructMarker(int characterIndex, string fontFamily, string fontStyle, int size, ArcGIS.Core.CIM.CIMColor color);
        ArcGIS.Core.CIM.CIMMarker ConstructMarker(Simple3DMarkerStyle markerStyle);
        ArcGIS.Core.CIM.CIMMarker ConstructMarker(ArcGIS.Core.CIM.CIMColor color, Simple3DMarkerStyle markerStyle);
        ArcGIS.Core.CIM.CIMMarker ConstructMarker(ArcGIS.Core.CIM.CIMColor color, double size, Simple3DMarkerStyle markerStyle);
        ArcGIS.Core.CIM.CIMMarker ConstructMarkerFromFile(string file);
        ArcGIS.Core.CIM.CIMMarker ConstructMarkerFromStream(System.IO.Stream stream);
        ArcGIS.Core.CIM.CIMMarker ConstructMarkerFromBitmapSource(System.Windows.Media.Imaging.BitmapSource bitmapSource);
        /// <summary>
        /// Returns a Polygon for a SimpleMarkerStyle. That Polygon can go to the markerShape
        /// overloads of ConstructMarker above, together with a chosen fill, stroke or polygon
        /// symbol.
        /// </summary>
        ArcGIS.Core.Geometry.Polygon ConstructMarkerShape(SimpleMarkerStyle markerStyle);
        ArcGIS.Core.CIM.CIMPointSymbol ConstructPointSymbol();
        ArcGIS.Core.CIM.CIMPointSymbol ConstructPointSymbol(ArcGIS.Core.CIM.CIMColor color);
        ArcGIS.Core.CIM.CIMPointSymbol ConstructPointSymbol(ArcGIS.Core.CIM.CIMColor color, double size);
        ArcGIS.Core.CIM.CIMPointSymbol ConstructPointSymbol(ArcGIS.Core.CIM.CIMColor color, double size, SimpleMarkerStyle style);
        ArcGIS.Core.CIM.CIMPointSymbol ConstructPointSymbol(Simple3DMarkerStyle style);
        ArcGIS.Core.CIM.CIMPointSymbol ConstructPointSymbol(ArcGIS.Core.CIM.CIMColor color, Simple3DMarkerStyle style);
        ArcGIS.Core.CIM.CIMPointSymbol ConstructPointSymbol(ArcGIS.Core.CIM.CIMColor color, double size, Simple3DMarkerStyle style);
        /// <summary>
        /// Takes a marker from any ConstructMarker overload, including the file, stream and bitmap
        /// ones.
        /// </summary>
        ArcGIS.Core.CIM.CIMPointSymbol ConstructPointSymbol(ArcGIS.Core.CIM.CIMMarker marker);
        ArcGIS.Core.CIM.CIMStroke ConstructStroke();
        ArcGIS.Core.CIM.CIMStroke ConstructStroke(ArcGIS.Core.CIM.CIMColor color);
        ArcGIS.Core.CIM.CIMStroke ConstructStroke(ArcGIS.Core.CIM.CIMColor color, double width);
        ArcGIS.Core.CIM.CIMStroke ConstructStroke(ArcGIS.Core.CIM.CIMColor color, double width, SimpleLineStyle lineStyle);
        /// <summary>
        /// The 3D line style and anchor come from ArcGIS.Core.CIM, while SimpleLineStyle is the
        /// enum declared below. The same pairing of 2D and 3D styles repeats on the
        /// ConstructLineSymbol overloads.
        /// </summary>
        ArcGIS.Core.CIM.CIMStroke ConstructStroke(ArcGIS.Core.CIM.CIMColor color, double width, SimpleLineStyle lineStyle, ArcGIS.Core.CIM.Simple3DLineStyle lineStyle3D);
        ArcGIS.Core.CIM.CIMStroke ConstructStroke(ArcGIS.Core.CIM.CIMColor color, double width, SimpleLineStyle lineStyle, ArcGIS.Core.CIM.Simple3DLineStyle lineStyle3D, ArcGIS.Core.CIM.Simple3DLineAnchor anchor3D);
        ArcGIS.Core.CIM.CIMLineSymbol ConstructLineSymbol();
        ArcGIS.Core.CIM.CIMLineSymbol ConstructLineSymbol(ArcGIS.Core.CIM.CIMColor color);
        ArcGIS.Core.CIM.CIMLineSymbol ConstructLineSymbol(ArcGIS.Core.CIM.CIMColor color, double width);
        ArcGIS.Core.CIM.CIMLineSymbol ConstructLineSymbol(ArcGIS.Core.CIM.CIMColor color, double width, SimpleLineStyle lineStyle);
        ArcGIS.Core.CIM.CIMLineSymbol ConstructLineSymbol(ArcGIS.Core.CIM.CIMColor color, double width, SimpleLineStyle lineStyle, ArcGIS.Core.CIM.Simple3DLineStyle lineStyle3D);
        ArcGIS.Core.CIM.CIMLineSymbol ConstructLineSymbol(ArcGIS.Core.CIM.CIMColor color, double width, SimpleLineStyle lineStyle, ArcGIS.Core.CIM.Simple3DLineStyle lineStyle3D, ArcGIS.Core.CIM.Simple3DLineAnchor anchor3D);
        ArcGIS.Core.CIM.CIMLineSymbol ConstructLineSymbol(ArcGIS.Core.CIM.CIMStroke stroke);
        ArcGIS.Core.CIM.CIMFill ConstructFill();
        ArcGIS.Core.CIM.CIMFill ConstructSolidFill(ArcGIS.Core.CIM.CIMColor color);
        /// <summary>
        /// Both gradient overloads default to GradientFillMethod.Buffered with an interval of 36.
        /// C# copies optional-parameter defaults into each call site at compile time, so a change
        /// here reaches a caller only when that caller is recompiled.
        /// </summary>
        ArcGIS.Core.CIM.CIMFill ConstructGradientFill(ArcGIS.Core.CIM.CIMColor color1, ArcGIS.Core.CIM.CIMColor color2, ArcGIS.Core.CIM.GradientFillMethod gradientFillMethod = ArcGIS.Core.CIM.GradientFillMethod.Buffered, int interval = 36);
        ArcGIS.Core.CIM.CIMFill ConstructGradientFill(ArcGIS.Core.CIM.CIMColorRamp colorRamp, ArcGIS.Core.CIM.GradientFillMethod gradientFillMethod = ArcGIS.Core.CIM.GradientFillMethod.Buffered, int interval = 36);
        ArcGIS.Core.CIM.CIMFill ConstructHatchFill(ArcGIS.Core.CIM.CIMColor color, double angle, double separation);
        ArcGIS.Core.CIM.CIMFill ConstructHatchFill(ArcGIS.Core.CIM.CIMStroke lineStroke, double angle, double separation, double offset);
        ArcGIS.Core.CIM.CIMFill ConstructPictureFill(string fileName, double size);
        ArcGIS.Core.CIM.CIMFill ConstructWaterFill(ArcGIS.Core.CIM.CIMColor color);
        ArcGIS.Core.CIM.CIMFill ConstructWaterFill(ArcGIS.Core.CIM.CIMColor color, ArcGIS.Core.CIM.WaterbodySize waterBodySize, ArcGIS.Core.CIM.WaveStrength waveStrength);
        ArcGIS.Core.CIM.CIMPolygonSymbol ConstructPolygonSymbol();
        ArcGIS.Core.CIM.CIMPolygonSymbol ConstructPolygonSymbol(ArcGIS.Core.CIM.CIMColor color);
        ArcGIS.Core.CIM.CIMPolygonSymbol ConstructPolygonSymbol(ArcGIS.Core.CIM.CIMColor color, SimpleFillStyle fillStyle);
        ArcGIS.Core.CIM.CIMPolygonSymbol ConstructPolygonSymbol(ArcGIS.Core.CIM.CIMColor color, SimpleFillStyle fillStyle, ArcGIS.Core.CIM.CIMStroke outline);
        /// <summary>
        /// Pairs a fill with an outline stroke, and the next overload adds a marker. The stipple
        /// overloads below take a SimpleStipplePattern with one or two colors where these take a
        /// fill.
        /// </summary>
        ArcGIS.Core.CIM.CIMPolygonSymbol ConstructPolygonSymbol(ArcGIS.Core.CIM.CIMFill fill, ArcGIS.Core.CIM.CIMStroke outline);
        ArcGIS.Core.CIM.CIMPolygonSymbol ConstructPolygonSymbol(ArcGIS.Core.CIM.CIMFill fill, ArcGIS.Core.CIM.CIMStroke outline, ArcGIS.Core.CIM.CIMMarker pointMarker);
        ArcGIS.Core.CIM.CIMPolygonSymbol ConstructPolygonSymbol(ArcGIS.Core.CIM.CIMColor color, SimpleStipplePattern stipplePattern);
        ArcGIS.Core.CIM.CIMPolygonSymbol ConstructPolygonSymbol(ArcGIS.Core.CIM.CIMColor color, SimpleStipplePattern stipplePattern, ArcGIS.Core.CIM.CIMColor fillColor);
        ArcGIS.Core.CIM.CIMPolygonSymbol ConstructPolygonSymbol(ArcGIS.Core.CIM.CIMFill fill, ArcGIS.Core.CIM.CIMStroke outline, ArcGIS.Core.CIM.CIMColor color, SimpleStipplePattern stipplePattern);
        ArcGIS.Core.CIM.CIMPolygonSymbol ConstructPolygonSymbolWithPenInkRipple(ArcGIS.Core.CIM.CIMColor color);
        ArcGIS.Core.CIM.CIMPolygonSymbol ConstructPolygonSymbolWithPenInkStipple(ArcGIS.Core.CIM.CIMColor color, bool includeBorder);
        ArcGIS.Core.CIM.CIMPolygonSymbol ConstructPolygonSymbolWithPenInkCrossHatch(ArcGIS.Core.CIM.CIMColor color, bool includeBorder);
        ArcGIS.Core.CIM.CIMTextSymbol ConstructTextSymbol();
        ArcGIS.Core.CIM.CIMTextSymbol ConstructTextSymbol(double size);
        ArcGIS.Core.CIM.CIMTextSymbol ConstructTextSymbol(ArcGIS.Core.CIM.CIMColor color, double size);
        ArcGIS.Core.CIM.CIMTextSymbol ConstructTextSymbol(ArcGIS.Core.CIM.CIMColor color);
        ArcGIS.Core.CIM.CIMTextSymbol ConstructTextSymbol(string fontFamilyName);
        ArcGIS.Core.CIM.CIMTextSymbol ConstructTextSymbol(string fontFamilyName, string fontStyleName);
        ArcGIS.Core.CIM.CIMTextSymbol ConstructTextSymbol(ArcGIS.Core.CIM.CIMColor color, double size, string fontFamilyName);
        ArcGIS.Core.CIM.CIMTextSymbol ConstructTextSymbol(ArcGIS.Core.CIM.CIMColor color, double size, string fontFamilyName, string fontStyleName);
        /// <summary>
        /// These two overloads take a CIMPolygonSymbol where the others take a CIMColor, so a
        /// symbol from ConstructPolygonSymbol can be passed in.
        /// </summary>
        ArcGIS.Core.CIM.CIMTextSymbol ConstructTextSymbol(ArcGIS.Core.CIM.CIMPolygonSymbol symbol, double size, string fontFamilyName);
        ArcGIS.Core.CIM.CIMTextSymbol ConstructTextSymbol(ArcGIS.Core.CIM.CIMPolygonSymbol symbol, double size, string fontFamilyName, string fontStyleName);
        ArcGIS.Core.CIM.CIMMeshSymbol ConstructMeshSymbol();
        ArcGIS.Core.CIM.CIMMeshSymbol ConstructMeshSymbol(ArcGIS.Core.CIM.CIMColor color);
        ArcGIS.Core.CIM.CIMMeshSymbol ConstructMeshSymbol(ArcGIS.Core.CIM.CIMColor color, ArcGIS.Core.CIM.MaterialMode materialMode);
        /// <summary>
        /// Takes the two parts that ConstructMaterial and ConstructMeshEdge return.
        /// </summary>
        ArcGIS.Core.CIM.CIMMeshSymbol ConstructMeshSymbol(ArcGIS.Core.CIM.CIMMaterialSymbolLayer material, ArcGIS.Core.CIM.CIMMeshEdge edge);
        ArcGIS.Core.CIM.CIMMaterialSymbolLayer ConstructMaterial();
        ArcGIS.Core.CIM.CIMMaterialSymbolLayer ConstructMaterial(ArcGIS.Core.CIM.CIMColor color);
        ArcGIS.Core.CIM.CIMMaterialSymbolLayer ConstructMaterial(ArcGIS.Core.CIM.CIMColor color, ArcGIS.Core.CIM.MaterialMode materialMode);
        ArcGIS.Core.CIM.CIMMeshEdge ConstructMeshEdge();
        ArcGIS.Core.CIM.CIMMeshEdge ConstructMeshEdge(ArcGIS.Core.CIM.CIMColor color);
        /// <summary>
        /// overrides defaults to null, so a two-argument call passes null rather than an empty
        /// sequence. The two checks below take the same FeatureLayer, and the first also takes the
        /// same rule package path; GetRulePackageDescription reads that path alone.
        /// </summary>
        ArcGIS.Core.CIM.CIMSymbolReference ConstructProceduralSymbol(string rulePackagePath, FeatureLayer featureLayer, System.Collections.Generic.IEnumerable<ArcGIS.Core.CIM.CIMPrimitiveOverride> overrides = null);
        bool LayerIsCompatibleWithRulePackage(string rulePackagePath, FeatureLayer featureLayer);
        bool ShapeTypeSupportedWithRulePackage(FeatureLayer featureLayer);
        RulePackageDescription GetRulePackageDescription(string rulePackagePath);
        /// <summary>
        /// values is a Dictionary&lt;string, object&gt;, so an entry of a value type is boxed, and
        /// each value's type is checked only at run time, not by the compiler.
        /// </summary>
        ArcGIS.Core.CIM.CIMSymbol GetDictionarySymbol(string dictionaryName, System.Collections.Generic.Dictionary<string, object> values);
        /// <summary>
        /// Returns the image as a MemoryStream in the given OutputImageFormat. Width and height are
        /// long, dpi and scaleFactor are double, and backgroundColor is a CIMColor like the
        /// factory's other colors.
        /// </summary>
        System.IO.MemoryStream GenerateImage(ArcGIS.Core.CIM.CIMPointSymbol pointSymbol, OutputImageFormat imageFormat, double scaleFactor, bool centerAnchorPoint, double dpi, long width, long height, ArcGIS.Core.CIM.CIMColor backgroundColor);
    }
    /// <summary>
    /// Members address queries by name (SetActiveDefinitionQuery, RemoveDefinitionQueries), by
    /// position (RemoveDefinitionQuery) or as the single ActiveDefinitionQuery. The DefinitionQuery
    /// property is a string, while SetDefinitionQuery returns the DefinitionQuery type.
    /// </summary>
    public interface ITableDefinitionQueries
    {
        string DefinitionQuery { get; }
        DefinitionQuery SetDefinitionQuery(string whereClause);
        DefinitionQuery ActiveDefinitionQuery { get; }
        void SetActiveDefinitionQuery(string queryName);
        System.Collections.Generic.IReadOnlyList<DefinitionQuery> DefinitionQueries { get; }
        /// <summary>
        /// makeActive defaults to false, and that default is compiled into the caller, so a
        /// one-argument call passes false.
        /// </summary>
        void InsertDefinitionQuery(DefinitionQuery definitionQuery, bool makeActive = false);
        void InsertDefinitionQueries(System.Collections.Generic.IEnumerable<DefinitionQuery> queries);
        void RemoveActiveDefinitionQuery();
        void RemoveDefinitionQuery(int index);
        void RemoveDefinitionQueries(System.Collections.Generic.IEnumerable<string> queryNames);
        void RemoveAllDefinitionQueries();
    }
    /// <summary>
    /// ActiveObjectID is a nullable long, so a reader must handle null as well as an ID. ZoomLevel
    /// is read through the property but changed only through SetZoomLevel. BringIntoView returns a
    /// Task that a caller awaits to learn when it has completed.
    /// </summary>
    public interface ITablePane
    {
        MapMember MapMember { get; }
        ArcGIS.Core.Data.Field ActiveColumn { get; }
        long? ActiveObjectID { get; }
        int ZoomLevel { get; }
        void SetZoomLevel(int zoomLevel);
        System.Threading.Tasks.Task BringIntoView(int rowIndex);
    }
    /// <summary>
    /// Values run from None = 0 to JPEG2000 = 6, and every name from NONE on is an alias of one of
    /// those. ToString of 0 may give None, NONE or PDFNone, with no guarantee which.
    /// Enum.Parse("none", true) matches both None and NONE, but both are 0.
    /// </summary>
    public enum ImageCompression
    {
        None,
        RLE,
        Deflate,
        LZW,
        JPEG,
        Adaptive,
        JPEG2000,
        // The compressions under the names the export pane's PDF, AIX and EMF plug-ins give them.
        NONE = None,
        /// <summary>
        /// A switch cannot list both None and PDFNone as cases, because equal constants make
        /// duplicate labels. A member added after PDFJPEG2000 without a value gets JPEG2000 + 1,
        /// which is 7.
        /// </summary>
        PDFNone = None,
        PDFRLE = RLE,
        PDFDeflate = Deflate,
        PDFLZW = LZW,
        PDFJPEG = JPEG,
        PDFAdaptive = Adaptive,
        PDFJPEG2000 = JPEG2000
    }
    /// <summary>
    /// Values run from Best = 1 to Fastest = 5, so default(ImageQuality) is 0. That value names no
    /// member, fails Enum.IsDefined, and is what an unset field holds.
    /// </summary>
    public enum ImageQuality
    {
        Best = 1,
        Better,
        Normal,
        Faster,
        Fastest
    }
    /// <summary>
    /// None is 0, so an unset value reads as None; the other members take 1 to 19 in declaration
    /// order.
    /// </summary>
    internal enum InteractiveAnalysisOperationType
    {
        None,
        WrongItemType,
        Add,
        Delete,
        Multiple,
        PositionXY,
        PositionZ,
        TargetXY,
        TargetZ,
        HorizontalAngle,
        VerticalAngle,
        MinDistance,
        MaxDistance,
        Pitch,
        Heading,
        Width,
        Height,
        Depth,
        Radius,
        Direction
    }
    /// <summary>
    /// Starts at 1, so the two modes are 1 and 2 and an unset value is 0, which no member names;
    /// the aliases below keep 1 and 2.
    /// </summary>
    public enum JPEGColorMode
    {
        EightBitGrayScale = 1,
        TwentyFourBitTrueColor,
        /// <summary>Gray scale under the name the export pane's JPEG plug-in gives it.</summary>
        ClrgbGrayScale = EightBitGrayScale,
        /// <summary>24 bit color under the name the export pane's JPEG plug-in gives it.</summary>
        Clrgb24bit = TwentyFourBitTrueColor
    }
    public enum KnowledgeGraphFilterType
    {
        AllEntities,
        AllRelationships,
        AllNamedObjects
    }
    public enum LabelEngine
    {
        Standard,
        Maplex
    }
    /// <summary>
    /// Each member is a distinct power of two, but the enum has no [Flags]. A combination such as
    /// ReturnNumber | Classification is 2 + 32 = 34, is not a member, and formats as the number 34
    /// rather than as names.
    /// </summary>
    public enum LasAttributeType
    {
        None = 0,
        ReturnNumber = 2,
        NumberOfReturns = 4,
        Classification = 32,
        UserData = 128,
        PointSourceID = 256
    }
    public enum LasClassFlagEditType
    {
        NoChange,
        Set,
        Clear
    }
    public enum LasPointDisplayFilterType
    {
        AllPoints,
        Ground,
        NonGround,
        FirstReturnPoints
    }
    public enum LayerCacheType
    {
        None,
        Session,
        MaxAge,
        Permanent
    }
    public enum LayerCreationRollbackBehavior
    {
        NoRollback,
        RollbackOnMissingLayers,
        RollbackOnCannotApplyLayerProperties
    }
    public enum LayerElevationType
    {
        None,
        OnGround,
        OnCustomSurface,
        RelativeToGround,
        RelativeToCustomSurface,
        AtAbsoluteHeight,
        RelativeToScene
    }
    public enum LayerExpandedState
    {
        Default,
        Expanded,
        Collapsed
    }
    /// <summary>
    /// The last member has the same name as the enum, so code outside it writes
    /// LayersAndAttributes.LayersAndAttributes for the value 2.
    /// </summary>
    public enum LayersAndAttributes
    {
        None,
        LayersOnly,
        LayersAndAttributes
    }
    /// <summary>
    /// Unsupported is 0, Unloaded 1 and Loaded 2, then CannotDisplay to HideGroupLayer take 3 to 6;
    /// NotLoaded and LoadNeeded both equal 1. A member appended after LoadNeeded without a value
    /// would get 1 + 1 = 2 and equal Loaded, so a new member needs an explicit number to stay
    /// distinct.
    /// </summary>
    public enum LegendStatus
    {
        Unsupported,
        Unloaded,
        Loaded,
        // The legend states that the layout's legend reads of a layer (appended: nothing sets them here yet, so a
        // layer's legend is taken as it loaded): it cannot show on its own, it shows as one group, a group layer's
        // heading shows or is hidden.
        CannotDisplay,
        CanDisplaySingleGroup,
        GroupLayer,
        HideGroupLayer,
        // Not loaded yet, under the name the geostatistical contour renderer (021) reads.
        NotLoaded = Unloaded,
        // Not loaded yet, under the name the territory list (041) reads.
        LoadNeeded = Unloaded
    }
    [System.FlagsAttribute()]
    public enum LinkMode
    {
        /// <summary>
        /// With [Flags] and bits 1 and 2, Center | Scale is 3, which ToString writes as "Center,
        /// Scale". HasFlag(None) is true for every value, because any value ANDed with 0 gives 0.
        /// </summary>
        None = 0,
        Center = 1,
        Scale = 2,
    }
    internal enum LocationMarkerStyle
    {
        Pushpin,
        LabeledPushpin,
        Callout
    }
    public enum MapConversionType
    {
        Map,
        SceneLocal,
        SceneGlobal,
        BaseMap
    }
    /// <summary>
    /// AutoArrange to Index take 0 to 3. Below is set apart at 5120, so it is not 4, and a member
    /// appended after it would take 5121.
    /// </summary>
    public enum MapMemberPosition
    {
        AutoArrange,
        AddToTop,
        AddToBottom,
        Index,
        /// <summary>Below the member at the explicit index (placed at that index, as Index places it).</summary>
        Below = 5120
    }
    /// <summary>
    /// Any is 0, so a default MapProperty is Any.
    /// </summary>
    internal enum MapProperty
    {
        Any,
        Name,
        ReferenceScale,
        SpatialReference,
        URI,
        ID,
        ViewingMode,
        MapType,
        IncludeMaximumInScaleRanges,
        ScaleFormat,
        ScaleDisplayFormat,
        Scales,
        MapContexts,
        ElevationSurfaces,
        NearPlaneClipDistanceMode,
        NearPlaneClipDistance,
        UsesMaplex,
        MaplexQualityType,
        DrawUnplacedLabels,
        HasGroundToGridCorrections,
        RGBColorProfile,
        CMYKColorProfile,
        EDLEnabled,
        ColorModel,
        SimulateOverprint,
        SnapToScales,
        AutoFillFeatureCache,
        UseMasking
    }
    public enum MapTOCContentType
    {
        Unknown,
        DrawingOrder,
        DataSource,
        Selection,
        Editing,
        Snapping,
        Labeling,
        PerspectiveImagery,
        OrthoMapping,
        RealityMapping
    }
    /// <summary>
    /// Being a struct, assigning or passing it copies all three fields, and a change to the copy
    /// leaves the original unchanged. A default instance has null for both unit names and the
    /// default value of Type.
    /// </summary>
    internal struct MeasureViewDefaults
    {
        public ArcGIS.Desktop.Internal.Mapping.MeasurementType Type;
        public string LinearUnitDisplayName;
        public string AreaUnitDisplayName;
    }
    /// <summary>
    /// The named values are 1 to 5 and 100. The default 0 and the numbers 6 to 99 name no member.
    /// </summary>
    internal enum MouseType
    {
        StealthS1 = 1,
        StealthS2,
        StealthS3,
        StealthS4,
        SoftMouse,
        Unknown = 100
    }
    public enum OutputImageFormat
    {
        PNG,
        JPEG,
        BMP,
        GIF,
        SVG,
        SVGZ
    }
    public enum OverlayControlRelativePosition
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center,
        TopCenter,
        BottomCenter,
        CenterLeft,
        CenterRight,
        CurrentPosition
    }
    /// <summary>
    /// Values are explicit from 1 to 3, so the default 0 is none of the options.
    /// </summary>
    public enum PDFSecurityEncryptionOption
    {
        AllContent = 1,
        NoMetaData = 2,
        FileAttachmentOnly = 3
    }
    [System.FlagsAttribute()]
    public enum PDFSecurityPermission : uint
    {
        /// <summary>
        /// HasFlag(None) is true for any value, since x &amp; 0 is always 0; to test for no
        /// permissions, compare the value with None instead.
        /// </summary>
        None = 0,
        Open = 1,
        Secure = 2,
        Print = 4,
        Edit = 8,
        Copy = 16,
        EditNotes = 32,
        FillAndSign = 256,
        Accessible = 512,
        DocAssembly = 1024,
        /// <summary>
        /// 2052 is 2048 + 4, so HighPrint holds the Print bit plus bit 2048, which no member names
        /// alone. Any value with HighPrint set also returns true for HasFlag(Print).
        /// </summary>
        HighPrint = 2052,
        SpawnTempl = 131072,
        All = 4294967295,
        /// <summary>
        /// 2108 is 2048 + 32 + 16 + 8 + 4, that is, bit 2048 together with EditNotes, Copy, Edit
        /// and Print. It leaves out Open, Secure and the bits from 256 up.
        /// </summary>
        AllMaster = 2108,
        // The permissions under the names the export pane gives them (its PDF security options).
        PermitsNone = None,
        /// <summary>
        /// Worked values: PermitsCommentingFillingSigning is 32 | 256 = 288, and
        /// PermitAnyExceptExtractingPagesCropping is 8 | 32 | 256 | 1024 = 1320.
        /// </summary>
        PermitsCopying = Copy,
        PermitAccessibilityExtractContent = Accessible,
        PermitsInsertingDeletingRotating = DocAssembly,
        PermitsFillingSigning = FillAndSign,
        PermitsCommentingFillingSigning = EditNotes | FillAndSign,
        PermitAnyExceptExtractingPagesCropping = Edit | EditNotes | FillAndSign | DocAssembly,
    }
    /// <summary>
    /// Members 0 to 3 match TGAColorMode and TIFFColorMode by name and number.
    /// OneBitMonochromeThreshold is set to 6, the number that name has in TIFFColorMode, and 4 and
    /// 5 name nothing here.
    /// </summary>
    public enum PNGColorMode
    {
        EightBitAdaptivePalette,
        EightBitGrayScale,
        TwentyFourBitTrueColor,
        ThirtyTwoBitWithAlpha,
        OneBitMonochromeThreshold = 6
    }
    public enum ParcelLayerCreationRole
    {
        ParcelEditingLayers,
        ParcelPublicationLayers
    }
    public enum PieChartOrientation
    {
        CounterClockwise,
        Clockwise
    }
    public enum PieChartSizeOptions
    {
        Fixed,
        SumSelectedFields,
        Field
    }
    public enum PointCloudRendererType
    {
        UnknownRenderer,
        StretchRenderer,
        ClassBreaksRenderer,
        UniqueValueRenderer,
        RGBRenderer
    }
    /// <summary>
    /// UnknownColorizer to ShadedReliefColorizer take 0 to 9 in declaration order.
    /// </summary>
    public enum RasterColorizerType
    {
        UnknownColorizer,
        RGBColorizer,
        CMYKColorizer,
        StretchColorizer,
        DiscreteColorColorizer,
        ColormapColorizer,
        ClassifyColorizer,
        UniqueValueColorizer,
        VectorFieldColorizer,
        ShadedReliefColorizer
        ,
        // The legend item gallery's names of the colorizers above (same values), and its kinds that no colorizer above is.
        Unassigned = UnknownColorizer,
        RGBRendererType = RGBColorizer,
        Stretch = StretchColorizer,
        ClassifyType = ClassifyColorizer,
        Unique = UniqueValueColorizer,
        /// <summary>
        /// The remaining kinds are numbered explicitly from 10 to 13, right after
        /// ShadedReliefColorizer (9), so none collides with a colorizer. An unvalued member added
        /// after UntypedRenderer would get 14.
        /// </summary>
        PVRendererType = 10,
        ATRendererType = 11,
        ARRendererType = 12,
        UntypedRenderer = 13
    }
    internal enum ReorderLayersOption
    {
        LayerName,
        LayerType
    }
    public enum SceneLayerDataSourceType
    {
        Unknown,
        SLPK,
        Service
    }
    public enum SceneLayerType
    {
        SceneLayer3D,
        SceneLayer2D,
        KML,
        ElevationSurfaceLayer,
        Simulation,
        // The kinds that the sharing pages and the performance pane tell apart: none (a 3D layer of a web scene), a
        // 3D layer, a layer of an elevation source, another 3D layer, a point cloud.
        None,
        Layer3D,
        ElevationSource,
        Other,
        PointCloud
        // The kind the workflow client adds a file geodatabase feature class as: a feature layer.
        , Feature
    }
    /// <summary>
    /// Subtract is 2 and Remove aliases it. An unvalued member appended after Remove would get 3
    /// and equal And, so a new member needs its own number.
    /// </summary>
    public enum SelectionCombinationMethod
    {
        New,
        Add,
        Subtract,
        And,
        XOR
        // The workflow client's name for Subtract (same value); the comma leads the line so the one above stays as it was.
        , Remove = Subtract
    }
    public enum SelectionMethod
    {
        Intersects,
        Contains
    }
    public enum Simple3DMarkerStyle
    {
        Tetrahedron,
        Cube,
        Cone,
        Cylinder,
        Diamond,
        Sphere,
        SphereFrame,
        Hexagon
    }
    public enum SimpleFillStyle
    {
        Solid,
        BackwardDiagonal,
        ForwardDiagonal,
        DiagonalCross,
        Horizontal,
        Vertical,
        Cross,
        Null
    }
    public enum SimpleLineStyle
    {
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot,
        Null
    }
    /// <summary>
    /// Style numbers run from Circle 0 to Cloud 18 in declaration order, so inserting a member
    /// mid-list renumbers every later style that is held as a number.
    /// </summary>
    public enum SimpleMarkerStyle
    {
        Circle,
        Cross,
        Diamond,
        Square,
        X,
        Triangle,
        Pushpin,
        Star,
        RoundedSquare,
        RoundedTriangle,
        Rod,
        Rectangle,
        RoundedRectangle,
        Hexagon,
        StretchedHexagon,
        RaceTrack,
        RightTriangle,
        HalfCircle,
        Cloud
    }
    public enum SimpleStipplePattern
    {
        Fixed,
        FixedDiagonal,
        Random
    }
    public enum SketchGeometryType
    {
        /// <summary>
        /// Point is 0, so default(SketchGeometryType) is Point, not None (33). A variable holds
        /// None only when None is assigned explicitly.
        /// </summary>
        Point,
        Rectangle,
        Circle,
        Line,
        Polygon,
        Lasso,
        OpenLasso,
        Multipoint,
        Ellipse,
        Multipatch,
        Radial,
        AngledRectangle,
        AngledEllipse,
        BezierLine,
        BezierPolygon,
        /// <summary>The layout's graphic shapes (15 to 22).</summary>
        Triangle,
        RoundedRectangle,
        HalfCircle,
        Arc,
        CubicBezier,
        Freehand,
        RectangleNoSnapping,
        PolygonNoSnapping,
        /// <summary>
        /// The numbers jump from 22 (PolygonNoSnapping) to 28. Every member after this one counts up
        /// from 28, so GeoSphere3D is 29 and None is 33. Adding a member before None shifts None's
        /// number.
        /// </summary>
        GeoBox3D = 28,
        GeoSphere3D,
        GeoCylinder3D,
        RegularPolygon,
        RegularPolyline,
        None
    }
    public enum SketchOutputMode
    {
        Screen,
        Map
    }
    /// <summary>
    /// Members are declared out of numeric order: Backward is 0, Forward 1 and Camera 2, so the
    /// default value is Backward.
    /// </summary>
    public enum SliceRectangleCullDirection
    {
        Forward = 1,
        Backward = 0,
        Camera = 2
    }
    public enum SliceVolumeCullDirection
    {
        Inward,
        Outward
    }
    public enum SnapMode
    {
        Point,
        End,
        Vertex,
        Edge,
        Midpoint,
        Intersection,
        Tangent,
        Guide,
        Element
    }
    /// <summary>
    /// Each value is its own bit from 1 to 128, with None = 0, but the enum has no [Flags]. Point |
    /// Edge is 9 and ToString gives "9"; a bit test with &amp; or HasFlag works either way.
    /// </summary>
    public enum SnapType
    {
        None = 0,
        Point = 1,
        Endpoint = 2,
        Vertex = 4,
        Edge = 8,
        Midpoint = 16,
        Intersection = 32,
        Tangent = 64,
        Grid = 128,
    }
    public enum StackChartSizeOptions
    {
        Fixed,
        SumSelectedFields
    }
    /// <summary>
    /// One to OneQuarter take 0 to 3.
    /// </summary>
    public enum StandardDeviationInterval
    {
        One,
        OneHalf,
        OneThird,
        OneQuarter
    }
    /// <summary>
    /// Grid is 11 and MapGridSymbol shares that value. A member added after MapGridSymbol without a
    /// value would get 12 and equal MeshSymbol.
    /// </summary>
    public enum StyleItemType
    {
        Unknown,
        Color,
        ColorRamp,
        PointSymbol,
        LineSymbol,
        PolygonSymbol,
        TextSymbol,
        NorthArrow,
        ScaleBar,
        StandardLabelPlacement,
        MaplexLabelPlacement,
        Grid,
        MeshSymbol,
        Legend,
        TableFrame,
        MapSurround,
        DimensionStyle,
        LegendItem,
        TableFrameField,
        AreaLegendPatch,
        LineLegendPatch,
        LayoutElement,
        Layout,
        ArrowHeadStyle,
        Attachment,
        ProfileFrame,
        ProceduralSymbol,
        /// <summary>The map grid style items (Grid) by the name the layout's map grid gallery and catalog style use.</summary>
        MapGridSymbol = Grid
    }
    public enum SurfaceInterpolationMethod
    {
        Linear,
        NaturalNeighbor,
        NaturalNeighborZMin,
        NaturalNeighborZMax,
        NaturalNeighborZAverage,
        NaturalNeighborZNearest,
        NaturalNeighborInverseDistanceWeight
    }
    public enum SurfaceRendererTarget
    {
        Surface,
        Contours,
        Edges,
        Points,
        DirtyArea
    }
    public enum SurfaceZsResultStatus
    {
        Ok,
        /// <summary>
        /// OK is an alias of Ok (0). NoVisibleSource has no value of its own and counts on from OK,
        /// so it is 1, and the rest run up to InvalidState at 5.
        /// </summary>
        OK = Ok,
        NoVisibleSource,
        Canceled,
        OutsideDomain,
        CalculationError,
        InvalidState
    }
    internal enum SvgFontEmbeddingType
    {
        Svg,
        Cef,
        Woff
    }
    internal enum SvgImageCompression
    {
        Png,
        Jpeg
    }
    /// <summary>
    /// Default is 0; the members whose names contain Line take 1 to 6, and those whose names
    /// contain Poly take 7 to 12.
    /// </summary>
    public enum SymbolPatchType
    {
        Default,
        HorizontalLine,
        ZigzagLine,
        ArcLine,
        CurveLine,
        TrailLine,
        HydroLine,
        CirclePoly,
        FootprintPoly,
        BoundaryPoly,
        HydroPoly,
        NaturalPoly,
        SquarePoly
    }
    public enum TGAColorMode
    {
        EightBitAdaptivePalette,
        EightBitGrayScale,
        TwentyFourBitTrueColor,
        ThirtyTwoBitWithAlpha
    }
    /// <summary>
    /// The first four members carry the same numbers as in PNGColorMode and TGAColorMode.
    /// ThirtyTwoBitCMYK is 4, FortyBitCMYKWithAlpha 5 and OneBitMonochromeThreshold 6.
    /// </summary>
    public enum TIFFColorMode
    {
        EightBitAdaptivePalette,
        EightBitGrayScale,
        TwentyFourBitTrueColor,
        ThirtyTwoBitWithAlpha,
        ThirtyTwoBitCMYK,
        FortyBitCMYKWithAlpha,
        OneBitMonochromeThreshold
    }
    /// <summary>
    /// None to Deflate take 0 to 4, and CCITT3 is 5.
    /// </summary>
    public enum TIFFImageCompression
    {
        None,
        Packbits,
        JPEG,
        LZW,
        Deflate,
        /// <summary>CCITT group 3 fax compression (one-bit images); the TIFF plug-in's compression where none is picked.</summary>
        CCITT3
    }
    /// <summary>
    /// The Description texts are metadata that reflection or TypeDescriptor reads. Parsing by name
    /// needs the eAllRecords and eSelectedRecords spellings, and eAllRecords is 0 and therefore the
    /// default.
    /// </summary>
    [System.ComponentModel.DescriptionAttribute("The view mode for the table pane. This determines which records are shown in the table pane.")]
    public enum TableViewMode
    {
        [System.ComponentModel.DescriptionAttribute("Show all records in the table pane.")]
        eAllRecords,
        [System.ComponentModel.DescriptionAttribute("Show only selected records in the table pane.")]
        eSelectedRecords
    }
    public enum TilingOptions
    {
        ActualSize,
        ScaleToPaper
    }
    public enum TimeIntervalType
    {
        None,
        Regular,
        Irregular,
        FeatureSpecific
    }
    /// <summary>
    /// Milliseconds is 0 and Centuries 9, and each member is a longer unit than the one before, so
    /// comparing two values with &lt; orders them by unit length. A unit inserted mid-list keeps
    /// that order only if it goes in by length.
    /// </summary>
    public enum TimeUnit
    {
        Milliseconds,
        Seconds,
        Minutes,
        Hours,
        Days,
        Weeks,
        Months,
        Years,
        Decades,
        Centuries
    }
    public enum TrayButtonType
    {
        Button,
        ToggleButton,
        PopupToggleButton
    }
}
