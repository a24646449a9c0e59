/*
 * Declares how managed code binds to a native COM viewer that handles map navigation,
 * screen-to-world conversion, snapping, sketch and text editing, selection, animation, display
 * effects and a stereo cursor. The interface is ComImport and IUnknown-based, so the runtime calls
 * each member through the native vtable by its declared position. Inserting, removing or
 * reordering a member therefore shifts every later slot and sends calls to the wrong native
 * functions. MarshalAs attributes and the interop defaults fix the wire types: booleans cross as
 * VARIANT_BOOL, integers as 32-bit, strings as BSTR and arrays as SAFEARRAY. Many results come
 * back through ref doubles that the native side overwrites. Most operations come as Get/Set,
 * Start/End or Begin/End pairs.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
    /// <summary>
    /// The Guid is the IID the runtime passes to QueryInterface when a native object is cast to
    /// IViewer, so changing it makes those casts throw InvalidCastException. InterfaceIsIUnknown
    /// means no IDispatch slots come before these members. EditorBrowsable Never hides the type
    /// from IntelliSense.
    /// </summary>
    [Guid("97BDADA9-8256-4BF6-B371-853FA8F14387"),ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsable(EditorBrowsableState.Never)]
    
    public interface IViewer
    {
        /// <summary>
        /// VARIANT_BOOL is 16-bit, with 0 meaning false and -1 meaning true. The marshaller
        /// converts it to a .NET bool on the way back.
        /// </summary>
        bool IsBusy
        {
            [return:MarshalAs(UnmanagedType.VariantBool)]
            get;
        }
        /// <summary>
        /// Each accessor takes its own vtable slot and crosses as a 32-bit signed integer.
        /// </summary>
        int ID
        {
            [return:MarshalAs(UnmanagedType.I4)]
            get;
            [param: MarshalAs(UnmanagedType.I4)]
            set;
        }

        /// <summary>
        /// The enum crosses as its raw 32-bit value, so ViewLocking's numeric members must match
        /// the native constants.
        /// </summary>
        ViewLocking Locking
        {
            [return:MarshalAs(UnmanagedType.I4)]
            get;
            [param: MarshalAs(UnmanagedType.I4)]
            set;
        }

        /// <summary>
        /// Declared as a method rather than a property. It returns a raw window handle in an
        /// IntPtr, so nothing on the managed side releases it.
        /// </summary>
        IntPtr hWnd();

        /// <summary>
        /// With no MarshalAs attribute, a string on a COM interface still marshals as a BSTR by
        /// default.
        /// </summary>
        string ActiveDatasetPath
        {
            get;
        }

        int ActiveRepositoryId
        {
            get;
        }
        string ElementName
        {
            get;
            set;
        }

        /// <summary>
        /// The cursor arguments are native cursor handles passed through unchanged as IntPtr
        /// values.
        /// </summary>
        void SetDefaultCursor(IntPtr hCursor);
        void SetOverrideCursor(IntPtr hCursor);
        /// <summary>
        /// Besides the handle, the stereo cursor takes a resource URL, a size and a colour
        /// serialized as CIM XML text.
        /// </summary>
        void SetStereoCursor(IntPtr hCursor, string resourceURL, double size, string cimColorXml);

        /// <summary>
        /// Unlike hWnd, this takes a parent handle and returns a handle related to it.
        /// </summary>
        IntPtr GetWindowHandle(IntPtr hParent);
        void CloseMSD();
        /// <summary>
        /// durationSeconds is passed straight through as a double to the native navigation.
        /// </summary>
        void ZoomToFullExtent(double durationSeconds);
        void ZoominFixed(double durationSeconds);
        void ZoomoutFixed(double durationSeconds);
        /// <summary>
        /// The position is given in screen coordinates as doubles, while the step is an int delta.
        /// </summary>
        void Zoom(double xScreen, double yScreen, int delta);
        /// <summary>
        /// The geometry crosses as XML text. The flag is converted to VARIANT_BOOL.
        /// </summary>
        void GoToWorldGeometry(string geometryXml, [In, MarshalAs(UnmanagedType.VariantBool)] bool zoomOrCenterAt);
        void PanToWorld(double x, double y);
        void PanOnScreenPlane(double x, double y);
        void CenterAt(double xScreen, double yScreen);
        /// <summary>
        /// WKSPointZ is passed by value as a struct, so its managed layout must match the native
        /// one.
        /// </summary>
        void LookAt(DesktopService.WKSPointZ mapPoint, double durationSeconds);
        void SetFixedCenterZoom([In, MarshalAs(UnmanagedType.VariantBool)] bool val);
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetFixedCenterZoom();
        /// <summary>
        /// Both takes and returns a UserInputMode, each crossing as a 32-bit integer.
        /// </summary>
        [return:MarshalAs(UnmanagedType.I4)]
        UserInputMode SetCurrentUserInputMode([In, MarshalAs(UnmanagedType.I4)] UserInputMode action);
        [return:MarshalAs(UnmanagedType.I4)]
        UserInputMode GetCurrentUserInputMode();
        /// <summary>
        /// Key bindings are addressed by an action and an index, so one action can hold several
        /// keys.
        /// </summary>
        void SetKeyLayout(InputKeyAction action, InputKeyIndex index, Win32Key key);
        Win32Key QueryKeyLayout([In] InputKeyAction action, InputKeyIndex index);
        void EnableInputKeysAction([In] InputKeyAction action);
        void DisableInputKeysAction([In] InputKeyAction action);
        /// <summary>
        /// QueryMouseLayout reads back the action stored here for the same mouse part.
        /// </summary>
        void SetMouseLayout(InputMouseLayout mousePart, InputMouseAction action);
        InputMouseAction QueryMouseLayout(InputMouseLayout mousePart);
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetMouseWheelZoomsIn();
        void SetMouseWheelZoomsIn([In, MarshalAs(UnmanagedType.VariantBool)] bool val);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetEnableNavigationHistory();
        /// <summary>
        /// Two setters exist for the same history flag and differ only in the NoClear suffix.
        /// Callers must pick the one matching the behaviour they rely on.
        /// </summary>
        void SetEnableNavigationHistory([In, MarshalAs(UnmanagedType.VariantBool)] bool flag);
        void SetEnableNavigationHistoryNoClear([In, MarshalAs(UnmanagedType.VariantBool)] bool flag);

        /// <summary>
        /// Together with HasNextNavigationPos, this lets a caller check for a history entry before
        /// calling the matching GoTo method.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool HasPrevNavigationPos();
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool HasNextNavigationPos();
        void GoToPrevNavigationPos(double durationSeconds);
        void GoToNextNavigationPos(double durationSeconds);

        /// <summary>
        /// Sets the extent by value. GetExtent below reads it back through four [In, Out]
        /// references whose incoming values are overwritten.
        /// </summary>
        void Extent(double xMin, double yMin, double xMax, double yMax);
        void GetExtent([MarshalAs(UnmanagedType.R8), In, Out] ref double xMin, [MarshalAs(UnmanagedType.R8), In, Out] ref double yMin, [MarshalAs(UnmanagedType.R8), In, Out] ref double xMax, [MarshalAs(UnmanagedType.R8), In, Out] ref double yMax);
        /// <summary>
        /// Returns six values through references: the four extent bounds plus scale and rotation.
        /// Every argument must be an initialized variable.
        /// </summary>
        void GetEstimatedExtent(
            [MarshalAs(UnmanagedType.R8), In, Out] ref double xMin, [MarshalAs(UnmanagedType.R8), In, Out] ref double yMin,
            [MarshalAs(UnmanagedType.R8), In, Out] ref double xMax, [MarshalAs(UnmanagedType.R8), In, Out] ref double yMax,
            [MarshalAs(UnmanagedType.R8), In, Out] ref double scale, [MarshalAs(UnmanagedType.R8), In, Out] ref double rotation);

        /// <summary>
        /// Maps a client-space point to a 3D point. Rotate3D takes that target together with the
        /// client point and a screen offset.
        /// </summary>
        DesktopService.WKSPointZ GetNavigationTarget3D(DesktopService.WKSPoint targetClient);

        void Rotate3D(DesktopService.WKSPoint offset, DesktopService.WKSPoint targetClient, DesktopService.WKSPointZ target3D);

        /// <summary>
        /// Returns the readout text as a BSTR and also writes viewer coordinates into xViewer and
        /// yViewer. The pixel position and cursor position go in by value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string UpdateCoordinateReadout(int xPix, int yPix, DesktopService.WKSPointZ stCursorPos,
                                                     [MarshalAs(UnmanagedType.R8), In, Out] ref double xViewer,
                                                     [MarshalAs(UnmanagedType.R8), In, Out] ref double yViewer);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCurrentZValueReadout();
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCurrentDistanceToTargetReadout();
        /// <summary>
        /// Returns the plain distance as a double, while GetCurrentDistanceToTargetReadout returns
        /// formatted text.
        /// </summary>
        double GetCurrentDistanceToTarget();
        double GetCurrentDistanceToFocusPlane();
        /// <summary>
        /// Recomputes the factor on the native side, which GetHeightConversionFactor then reads.
        /// </summary>
        void UpdateHeightConversionFactor();
        [return: MarshalAs(UnmanagedType.R8)]
        double GetHeightConversionFactor();
        /// <summary>
        /// Position and separation each have a setter and getter pair that exchange WKS structs by
        /// value.
        /// </summary>
        void SetStereoCursorPosition(DesktopService.WKSPointZ position);
        DesktopService.WKSPointZ GetStereoCursorPosition();
        void SetStereoSeparation(DesktopService.WKSPoint separation);
        DesktopService.WKSPoint GetStereoSeparation();

        /// <summary>
        /// By-ref parameters default to [In, Out], so both point structs are sent and then
        /// overwritten, as is the snapped VARIANT_BOOL.
        /// </summary>
        void SnappingClientToWorld(int x, int y, [In, Out, MarshalAs(UnmanagedType.VariantBool)] ref bool snapped, ref DesktopService.WKSPointZ client, ref DesktopService.WKSPointZ world);
        /// <summary>
        /// Converts integer client pixels to world X/Y. The ref doubles carry the result back.
        /// </summary>
        void ClientToWorld(int x, int y, [MarshalAs(UnmanagedType.R8), In, Out] ref double worldX, [MarshalAs(UnmanagedType.R8), In, Out] ref double worldY);
        /// <summary>
        /// The two bool parameters have no MarshalAs attribute but still cross as VARIANT_BOOL, the
        /// default for COM interfaces.
        /// </summary>
        void ClientToWorld3D(int x, int y, bool hitSuccessOnly, bool hitTerrainOnly, [MarshalAs(UnmanagedType.R8),In,Out] ref double worldX, [MarshalAs(UnmanagedType.R8),In,Out] ref double worldY, [MarshalAs(UnmanagedType.R8),In,Out] ref double worldZ );
        /// <summary>
        /// WorldToClient3D below adds a Z input but still returns only client X and Y.
        /// </summary>
        void WorldToClient(double x, double y, [MarshalAs(UnmanagedType.R8), In, Out] ref double clientX, [MarshalAs(UnmanagedType.R8),In,Out] ref double clientY);
        void WorldToClient3D(double x, double y, double z, [MarshalAs(UnmanagedType.R8), In, Out] ref double clientX, [MarshalAs(UnmanagedType.R8), In, Out] ref double clientY);
        /// <summary>
        /// Converts a length rather than a point: one client size becomes a world size, and
        /// WorldToClientSize goes the other way.
        /// </summary>
        void ClientToWorldSize(double clientSize, [MarshalAs(UnmanagedType.R8), In, Out] ref double worldSize);
        void WorldToClientSize(double worldSize, [MarshalAs(UnmanagedType.R8), In, Out] ref double clientSize);

        /// <summary>
        /// The graphic crosses as CIM XML text. The returned int identifies it for
        /// RemoveOverlayGraphic and UpdateOverlayGraphic.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I4)]
        int AddOverlayGraphic([In] string cimGraphicXML, [In, MarshalAs(UnmanagedType.VariantBool)] bool snappable);
        void RemoveOverlayGraphic(int graphicID);
        /// <summary>
        /// The id is passed by reference, so the native side can write back a different id. Callers
        /// should keep the value left in the variable.
        /// </summary>
        void UpdateOverlayGraphic([In,Out, MarshalAs(UnmanagedType.I4)] ref int graphicID, [In] string cimGraphicXML, [In, MarshalAs(UnmanagedType.VariantBool)] bool snappable);

        void CreateSelection(SketchGeometryType geoType, [In, MarshalAs(UnmanagedType.VariantBool)] bool graphicHitTest);
        void StartSwipeState(int layerID, string elevationSurfaceID, int elevationSurfaceID2);
        void EndSwipeState();
        void StartEyedropperState();
        void EndEyedropperState();
        /// <summary>
        /// StartSelectionState is paired with EndSelectionState below, and selection properties use
        /// matching Begin and End calls.
        /// </summary>
        void StartSelectionState(SelectionType selectionType, SketchGeometryType geoType, string selectionIdentifier);
        void EndSelectionState();
        void BeginSelectionProperty(SketchProperty prop);
        void EndSelectionProperty(SketchProperty prop);
        /// <summary>
        /// An object parameter marshals as a VARIANT by default. bFinal is passed alongside each
        /// value.
        /// </summary>
        void SetSelectionProperty(SketchProperty prop, Object value, bool bFinal);
        void SetSelectionRadius(double value, bool bFinal);
        [return: MarshalAs(UnmanagedType.R8)]
        double GetSelectionRadius();
        void ClearSelection([In, MarshalAs(UnmanagedType.VariantBool)] bool clearSelectionFeedback);
        
        /// <summary>
        /// Returns a 32-bit thread count from the native viewer.
        /// </summary>
        [return:MarshalAs(UnmanagedType.I4)]
        int GetThreadCount();
        /// <summary>
        /// Takes a VARIANT_BOOL useDefault together with a custom Z delta and acceleration and
        /// deceleration factors.
        /// </summary>
        void SetStereoCursorZSensitivity([In, MarshalAs(UnmanagedType.VariantBool)] bool useDefault, double customZDelta, double accelFactor, double decelFactor);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetSnapEnabled();
        void SetSnapEnabled([In, MarshalAs(UnmanagedType.VariantBool)] bool snapEnabled);
        /// <summary>
        /// The snap type crosses as an unsigned 32-bit value with no enum, so callers must use the
        /// native numbering.
        /// </summary>
        [return:MarshalAs(UnmanagedType.U4)]
        uint GetSnapType();
        void SetSnapType([In, MarshalAs(UnmanagedType.U4)] uint snapType);
        /// <summary>
        /// The XY tolerance is read and written per unit, so the same unit must be passed to get
        /// and set a comparable value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.R8)]
        double GetSnapXYTolerance(esriSnapXYToleranceUnit unit);
        void SetSnapXYTolerance(esriSnapXYToleranceUnit unit, double value);
        [return: MarshalAs(UnmanagedType.U4)]
        uint GetXYToleranceUnit();
        [return: MarshalAs(UnmanagedType.R8)]
        double GetSnapZTolerance();
        void SetSnapZTolerance(double value);
        /// <summary>
        /// The cursor Z getter and setter sit among the snapping members and exchange a plain
        /// double.
        /// </summary>
        [return: MarshalAs(UnmanagedType.R8)]
        double GetCursorZ();
        void SetCursorZ(double value);
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetSnapZToleranceEnabled();
        void SetSnapZToleranceEnabled([In, MarshalAs(UnmanagedType.VariantBool)] bool val);
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetSnapToSketchEnabled();
        void SetSnapToSketchEnabled([In, MarshalAs(UnmanagedType.VariantBool)] bool val);
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetSnapToGridEnabled();
        void SetSnapToGridEnabled([In, MarshalAs(UnmanagedType.VariantBool)] bool val);
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetInferFromGridEnabled();
        void SetInferFromGridEnabled([In, MarshalAs(UnmanagedType.VariantBool)] bool val);
        /// <summary>
        /// Like the snap type, the request type is a raw unsigned 32-bit value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U4)]
        uint GetSnapRequestType();
        void SetSnapRequestType([In, MarshalAs(UnmanagedType.U4)] uint snapRequestType);
        /// <summary>
        /// The four colour channels come back as doubles through references. The matching setter
        /// takes them by value in the same red, green, blue, alpha order.
        /// </summary>
        void GetSnappingGeometricFeedbackColor([MarshalAs(UnmanagedType.R8), In, Out] ref double red, [MarshalAs(UnmanagedType.R8), In, Out] ref double green, [MarshalAs(UnmanagedType.R8), In, Out] ref double blue, [MarshalAs(UnmanagedType.R8), In, Out] ref double alpha);
        void SetSnappingGeometricFeedbackColor(double red, double green, double blue, double alpha);
        void GetSnappingVisualFeedbackColor([MarshalAs(UnmanagedType.R8), In, Out] ref double red, [MarshalAs(UnmanagedType.R8), In, Out] ref double green, [MarshalAs(UnmanagedType.R8), In, Out] ref double blue, [MarshalAs(UnmanagedType.R8), In, Out] ref double alpha);
        void SetSnappingVisualFeedbackColor(double red, double green, double blue, double alpha);
        /// <summary>
        /// This getter and setter carry no attributes; bool still defaults to VARIANT_BOOL here.
        /// </summary>
        bool GetZSnappingEnabled();
        void SetZSnappingEnabled(bool enable);
        [return: MarshalAs(UnmanagedType.U4)]
        uint GetSnapTipDisplayParts();
        void SetSnapTipDisplayParts([In, MarshalAs(UnmanagedType.U4)] uint snapTipDisplayType);

        /// <summary>
        /// Each Start variant returns a 32-bit int. StartEditSketchGraphicElement omits the
        /// attribute, but int already marshals as I4.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I4)]
        int StartEditSketchScreen(SketchGeometryType geoType);
        [return: MarshalAs(UnmanagedType.I4)]
        int StartEditSketch(SketchGeometryType geoType, string symXML);
        [return: MarshalAs(UnmanagedType.I4)]
        int StartGraphicsEditSketch(SketchGeometryType geoType, string symXML);
        [return: MarshalAs(UnmanagedType.I4)]
        int StartEditSketchGeometry(SketchGeometryType geoType, double transparency);
        [return: MarshalAs(UnmanagedType.I4)]
        int StartEditSketchTextElement(string elementName, double transparency);
        int StartEditSketchGraphicElement(string elementName, double transparency);
        void ClearEditSketch();
        /// <summary>
        /// CancelEditSketch takes an unmarked bool, which crosses as VARIANT_BOOL.
        /// </summary>
        void CancelEditSketch(bool esc);
        void FinishEditSketch();
        void FinishEditSketchPart();
        bool CanFinishEditSketchPart();
        void BeginEditSketchProperty(SketchProperty prop);
        void EndEditSketchProperty(SketchProperty prop);
        void SetEditSketchProperty(SketchProperty prop, Object value, bool bFinal);
        /// <summary>
        /// The property value comes back as a VARIANT converted to object, so callers must cast it
        /// to the type the property expects.
        /// </summary>
        Object GetEditSketchProperty(SketchProperty prop);
        void DeleteEditSketchCharacters([In, MarshalAs(UnmanagedType.VariantBool)] bool back);
        /// <summary>
        /// Returns the selected text and writes the selection bounds into start and end.
        /// SetEditSketchTextSelection takes the same pair by value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryEditSketchTextSelection([MarshalAs(UnmanagedType.I4), In, Out] ref int start, [MarshalAs(UnmanagedType.I4), In, Out] ref int end);
        void SetEditSketchTextSelection([MarshalAs(UnmanagedType.I4), In] int start, [MarshalAs(UnmanagedType.I4), In] int end);
        void InsertEditSketchCharacters(string text);
        void ReplaceEditSketchTaggedText(string text);
        /// <summary>
        /// Returns four SAFEARRAYs through out parameters. FontType values travel as VT_INT, so the
        /// enum must stay int-sized.
        /// </summary>
        void QueryEditSketchSelectedFonts(
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] fontNames,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] fontStyles,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_INT)] out FontType[] fontTypes,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] fontVariations);
        /// <summary>
        /// Uses the same four-array layout as the query above, sent in only.
        /// </summary>
        void SetEditSketchSelectedFonts(
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] fontNames,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] fontStyles,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_INT), In] FontType[] fontTypes,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] string[] fontVariations);
        /// <summary>
        /// The click position goes in as doubles. The word span comes back through start and end
        /// alongside the returned word.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryEditSketchSpellingError(double x, double y, [MarshalAs(UnmanagedType.I4), In, Out] ref int start, [MarshalAs(UnmanagedType.I4), In, Out] ref int end);
        void ReplaceEditSketchSpellingError(int start, int end, string oldWord, string newWord);
        void RefreshEditSketchSpellingErrors();
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryEditSketchText();
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryEditSketchTaggedText();
        void AddEditSketchBulletList();
        void RemoveEditSketchBulletList();
        /// <summary>
        /// An int array return marshals as a SAFEARRAY by default.
        /// </summary>
        int[] QueryEditSketchSelectedListLevels();
        void ChangeEditSketchSelectedListLevels([In, MarshalAs(UnmanagedType.VariantBool)] bool increaseDecrease);

        [return: MarshalAs(UnmanagedType.I4)]
        int StartEditSketchLayerExtent(int layerId);
        /// <summary>
        /// The selection ids cross as a SAFEARRAY of 64-bit integers.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I4)]
        int StartEditSketchSet(Int64[] selection);

        void SetEditSketchGeometry(string geomXML);

        void AddEditSketchVertex(DesktopService.WKSPointZ vertex);
        /// <summary>
        /// The modification kind is a bare int with no enum attached.
        /// </summary>
        void ModifyEditSketch(int type);
        int GetEditSketchVertexSelectionCount();
        DesktopService.WKSPointZ GetEditSketchAnchorPoint();
        /// <summary>
        /// Returns a volume as the result and writes a centre point through the out parameter.
        /// </summary>
        double QueryEditSketchVolume(out DesktopService.WKSPointZ center);
        void ChangeEditSketchVertexColor(int type, string cimColorXml);
        [return: MarshalAs(UnmanagedType.I4)]
        int GetEditSketchId();
        /// <summary>
        /// Returns the sketch geometry as a raw pointer, whereas GetEditSketchGeometryXML returns
        /// it as BSTR text.
        /// </summary>
        IntPtr GetEditSketchGeometry();
        string GetEditSketchGeometryXML();

        /// <summary>
        /// Settings for this selection travel as a native property set interface rather than as
        /// separate arguments, unlike the three rail, cluster and plane selections below.
        /// </summary>
        void ExecuteCatenaryCurveSelection(string geometryXml, DesktopService.INativePropertySet properties, [In, MarshalAs(UnmanagedType.VariantBool)] bool visualIntersect, SelectionCombinationMethod comboMethod);
        void ExecuteRailSelection(string geometryXml, [In, MarshalAs(UnmanagedType.VariantBool)] bool visualIntersect, SelectionCombinationMethod comboMethod, double searchRadius, double railThickness, double railMovingLength, double verticalTolerance, double verticalThreshold, double initialVerticalThreshold, double minVerticalClearance, double maxLength, uint maxOutliers);
        void ExecuteClusterSelection(string geometryXml, [In, MarshalAs(UnmanagedType.VariantBool)] bool visualIntersect, SelectionCombinationMethod comboMethod, double searchRadius, uint maxNumberOfPoints);
        void ExecuteLasPlaneSelection(string geometryXml, [In, MarshalAs(UnmanagedType.VariantBool)] bool visualIntersect, SelectionCombinationMethod comboMethod, double clusteringDistance, double planeTolerance, double maximumDistance);

        /// <summary>
        /// Three VARIANT_BOOL flags select containment, coordinate space and visual intersection.
        /// The combination method decides how the result merges with the existing selection.
        /// </summary>
        void ExecuteSelectionGeometry(string geometryXml, [In, MarshalAs(UnmanagedType.VariantBool)] bool isFullyWithin, [In, MarshalAs(UnmanagedType.VariantBool)] bool clientSpace, [In, MarshalAs(UnmanagedType.VariantBool)] bool visualIntersect, SelectionCombinationMethod comboMethod);
        void ExecuteElementSelectionGeometry(int graphicsLayerID, string geometryXml, [In, MarshalAs(UnmanagedType.VariantBool)] bool isFullyWithin, [In, MarshalAs(UnmanagedType.VariantBool)] bool clientSpace, [In, MarshalAs(UnmanagedType.VariantBool)] bool visualIntersect, SelectionCombinationMethod comboMethod);
        /// <summary>
        /// Takes another IViewer as parent. GetParentViewer returns an interface pointer wrapped as
        /// IViewer.
        /// </summary>
        void InitGraphicView(IViewer parentViewer, string elementName);
        [return: MarshalAs(UnmanagedType.Interface)]
        IViewer GetParentViewer();
        void UndoSketch();
        void RedoSketch();
        void ZoomToGeometry(IntPtr geometryHandle, bool zoomOrCenterAt, double dDurationSecs);
        void EnableDrawTiming(bool enable);
        double GetLastDrawTime();
        /// <summary>
        /// Both statistics come back through out parameters. GetFrameStats extends this with
        /// unsigned 64-bit counts and memory sizes.
        /// </summary>
        void GetFramerateStats(out double minFrames, out double avgFrames);
        void GetFrameStats(out double minFrames, out double avgFrames, out UInt64 numTriangles, out UInt64 numColorTiles, out UInt64 numEleTiles, out UInt64 vertexMemory, out UInt64 indexMemory, out UInt64 textureMemory);
        void InstallNavigationCallback(IGraphicViewNavigationCallback extCounter);
        /// <summary>
        /// Turns a frame number and frame rate into a time value as a double.
        /// </summary>
        double GetTimeForAnimationFrame(int frameNumber, double frameRate);
        void SetAnimationTrack(string tracksXML);
        void PlayAnimation(double startingTime);
        void PauseAnimation();
        void SetAnimationRepeat(bool bRepeat);
        void SetFastPlayback(bool bFastPlay);
        void SetAnimationRoundedRange(bool bRoundRangeValues);
        void GoToAnimationTime(double time);
        /// <summary>
        /// The times cross as a SAFEARRAY of doubles, and the result comes back as a single string.
        /// </summary>
        string GetAnimationValues(double[] times);
        bool IsTextEditingActive();
        void CancelHitTestRequests();
        /// <summary>
        /// Takes pause flags for drawing and symbol animation together with an x and y position.
        /// </summary>
        void PauseDrawing(bool pause, bool pauseSymbolAnimation, double x, double y);
        void PauseSymbolAnimation(bool pause);
        void ResumeSymbolAnimationFrom(double time);
        /// <summary>
        /// The arguments run left, right, top, bottom, not the left, top, right, bottom order of a
        /// Win32 RECT. Callers must pass them in this order.
        /// </summary>
        void SetZoomRectangle(int left, int right, int top, int bottom);
        void CancelDrawing();
        void PrioritizeViewer(bool prioritize);
        void SetAspectRatioLock([MarshalAs(UnmanagedType.VariantBool)] bool isAspectRatioLocked);
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetAspectRatioLock();

        /// <summary>
        /// Identification starts for elements or a graphics layer and ends with
        /// FinishIdentifyElement, which returns the result as a string.
        /// </summary>
        void StartIdentifyElement(bool useBoundingBox);
        void StartIdentifyGraphicsLayer(int layerId, bool useBoundingBox);
        string FinishIdentifyElement();

        /// <summary>
        /// Several vertex operations below take mouse coordinates and return a VARIANT_BOOL result.
        /// </summary>
        GeometryHitPartType HitTestSketch();
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool AddSketchVertex(double xMouse, double yMouse);
        void DeleteSketchVertexSelection();
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool DeleteSketchVertex(double xMouse, double yMouse);
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool MoveSketchVertex(double xMouse, double yMouse, double xDelta, double yDelta);
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool ChangeSketchVertexLength(double xMouse, double yMouse, double delta);
        /// <summary>
        /// The segment type crosses as its underlying integer in both the getter and
        /// ChangeSketchSegmentType.
        /// </summary>
        mitaDorType GetSketchSegmentType(double xMouse, double yMouse);
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool ChangeSketchSegmentType(double xMouse, double yMouse, mitaDorType type);
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool ReverseSketchOrientation();
        /// <summary>
        /// Moves the element selection by dx and dy. The VARIANT_BOOL fireUpdate is passed along
        /// with the move.
        /// </summary>
        void MoveElementSelection(double dx, double dy, [MarshalAs(UnmanagedType.VariantBool)] bool fireUpdate);
        void MoveGuide( [MarshalAs(UnmanagedType.VariantBool)] bool isVertical, double from, double to);
        void FinishEditSketchElement();
        void SetAnimationScreenGraphic(string graphicXML, int graphicID);
        /// <summary>
        /// Returns a raw pointer, and its byte size comes back through the out parameter. Both are
        /// needed to read the thumbnail.
        /// </summary>
        IntPtr CaptureThumbnail(int dx, int dy, out UInt64 thumbnailBufferSize);

        /// <summary>
        /// Each effect setter takes XML text or an enum plus a flag for caching it as the default
        /// map state. CacheDefaultMapStates does the caching on its own.
        /// </summary>
        void SetVisualEffect(string effectXML, bool cacheAsDefaultMapState);
        void SetCameraEffect(string effectXML, bool cacheAsDefaultMapState);
        void SetPostprocessingEffects(string effectsXML, bool cacheAsDefaultMapState);
        void SetColorVisionDeficiencyMode(ColorVisionDeficiencyType colorVisionMode, bool cacheAsDefaultMapState);
        void CacheDefaultMapStates();
        /// <summary>
        /// Visibility overrides go as two int arrays, each marshalled as a SAFEARRAY.
        /// </summary>
        void SetLayerVisibilityOverride(int[] layerIDs, int[] visibleStates);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetSnapResultEventEnabled();
        void SetSnapResultEventEnabled([MarshalAs(UnmanagedType.VariantBool)] bool enabled);

        /// <summary>
        /// Each Toggle method returns a VARIANT_BOOL result from the native side.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool ToggleStatsOverlay();
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool ToggleStereoFixedCursorMode();
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool IsCursorFixed();
        /// <summary>
        /// The POINT struct is passed by reference with In and Out, so the native side can write a
        /// position back into it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool IsCursorFixedPosition([In, Out, MarshalAs(UnmanagedType.Struct)] ref Win32.POINT pt);
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool ToggleStereoCursorGroundSnap();
        void OverrideStereoFixedCursorMode();
        void SetMoveToCursorZ();
        void SetMoveCursorToZ();
        void LookAtMapCenter();
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool ToggleStereoXParallaxAdjustment();
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool ToggleStereoAllFeatureDisplay();
        void SnapStereoCursorToGround();
        /// <summary>
        /// Returns a ground position as a WKSPointZ, separate from GetStereoCursorPosition.
        /// </summary>
        DesktopService.WKSPointZ GetStereoCursorPositionOnGround();
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool ToggleStereoCursorZAdjustment();

        /// <summary>
        /// Returns a window handle for the duplicate. RemoveDuplicate takes that same handle back.
        /// </summary>
        IntPtr CreateDuplicate(IntPtr parentHwnd);
        void RemoveDuplicate(IntPtr hwnd);
    }
}
