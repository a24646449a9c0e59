/*
 * Declares the managed side of a COM boundary for editing: IUnknown-based interfaces that native
 * COM objects implement and managed code calls, plus the enums and structs that cross that
 * boundary. Most interfaces are read-only getters that describe one edit request through layer
 * IDs, object IDs, record details and field values. ITraverseDetails, IUpdateCOGOAttributes and
 * IVertexSelectionInterop also take data back through setters or ref parameters. The structs rely
 * on sequential layout and explicit marshaling attributes, so their field order and types define a
 * binary layout. No method bodies exist here; all behavior comes from the native objects these
 * declarations bind to.
 */
using System;

namespace ServiceContracts
{
    /// <summary>
    /// ComImport with InterfaceIsIUnknown binds calls to vtable slots in declaration order, so
    /// reordering, inserting or removing a member shifts every slot after it and silently calls the
    /// wrong native method. The Guid is the interface ID used when a COM object is cast to this
    /// type, so changing it makes that cast fail. Without PreserveSig, each native HRESULT is
    /// checked and a failure throws a COMException, and the declared return type stands for the
    /// native out-retval parameter. EditorBrowsable Never only hides the type from IntelliSense.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.Guid("ECA96B64-F6AE-4965-9749-15A4309CD5BD")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface ITopologyErrorDelete
    {
        int LayerID();

        /// <summary>
        /// Array members with no MarshalAs, such as this long[], use the default COM array
        /// marshaling, a SAFEARRAY of matching element type.
        /// </summary>
        long[] ErrorIDs();
    }

    [System.Runtime.InteropServices.ComImport()]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.Guid("146EE287-9255-42F0-B25F-0F3B502E311A")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface ITopologyErrorUpdate
    {
        int LayerID();

        long[] FeatureIDs();

        /// <summary>
        /// A bool in a COM interface method marshals by default as a 2-byte VARIANT_BOOL, where -1
        /// is true and 0 is false.
        /// </summary>
        bool MarkAsException();
    }

    [System.Runtime.InteropServices.ComImport()]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.Guid("CFD79562-1AF8-46F6-BB16-007E8585274A")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface ITopologyValidate
    {
        int LayerID();

        bool ViewExtent();

        /// <summary>
        /// The returned IntPtr is a raw native address; the marshaler neither tracks nor releases
        /// what it points to.
        /// </summary>
        System.IntPtr Extent();
    }

    /// <summary>
    /// Unlike its neighbours, this interface has no EditorBrowsable attribute, so it shows in
    /// IntelliSense; the binding rules are the same.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("AB2A7DCE-0BFF-4252-8769-FC727E24B32E")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface ITransferCOGOAttributes
    {
        int LayerID();

        int SourceLayerID();

        long SourceFeatureID();

        long TargetFeatureID();
    }

    [System.Runtime.InteropServices.ComImport()]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.Guid("04D2243D-588E-47EA-9A5A-FD97314F1C33")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface ITransferParcel
    {
        int LayerID();

        /// <summary>
        /// System.Guid passes as the native 16-byte GUID struct.
        /// </summary>
        System.Guid RecordGuid();

        long RecordOID();

        /// <summary>
        /// A string return marshals as a BSTR by default; the marshaler copies it into a managed
        /// string and frees the native BSTR.
        /// </summary>
        string RecordName();

        int TransferParcelLayerID();

        long TransferParcelOID();

        int SourceParcelLayerID();

        long[] SourceParcelOIDs();

        int TargetParcelLayerID();

        long[] TargetParcelOIDs();

        int DefaultAreaUnitPECode();
    }

    [System.Runtime.InteropServices.ComImport()]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.Guid("39D7D841-A30F-47BB-9A0F-7F65F096B996")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface ITransientEditingOperation
    {
        /// <summary>
        /// Its single member occupies the first slot after the three IUnknown methods.
        /// </summary>
        bool IsTransient();
    }

    [System.Runtime.InteropServices.ComImport()]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.Guid("77AB7D1C-7D19-46C9-8304-7F712C5EA262")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface ITraverseDetails
    {
        int Count();

        /// <summary>
        /// LPArray overrides the default SAFEARRAY marshaling, so this member and GetCourses
        /// exchange a C-style array of CourseDetails, while the other array members use SAFEARRAYs.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)]
        ArcGIS.Desktop.Internal.Editing.CourseDetails[] Courses();

        /// <summary>
        /// Delivers the same element type as Courses, but through an out parameter instead of the
        /// retval slot, so it is a separate vtable entry with its own native signature.
        /// </summary>
        void GetCourses([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] out ArcGIS.Desktop.Internal.Editing.CourseDetails[] courses);

        /// <summary>
        /// Geometries comes back as managed Geometry objects, while SetGeometries and
        /// SetPolygonGeometry take raw native pointers, so callers supply native handles rather
        /// than managed geometries when writing.
        /// </summary>
        ArcGIS.Core.Geometry.Geometry[] Geometries();

        void SetGeometries(System.IntPtr[] geomArray);

        void SetComputedCourses(double[] computedCourses);

        /// <summary>
        /// An object[] marshals by default as a SAFEARRAY of VARIANT, so each element must be a
        /// type that converts to a VARIANT.
        /// </summary>
        void SetCourses(object[] courses);

        void SetPolygonGeometry(System.IntPtr polygonGeom);

        /// <summary>
        /// Every argument is ref, so each must be initialized before the call and may be
        /// overwritten. The two enum arguments cross as their integer values, so the numbers pinned
        /// in esriTraverseClosureType and esriTraverseAdjustmentMethod are part of this contract.
        /// </summary>
        bool GetClosingPoint(ref double x, ref double y, ref double z, ref double closingTolerance, ref int closingIndex, ref esriTraverseClosureType closureType, ref esriTraverseAdjustmentMethod adjustmentMethod);

        void SetClosingPoint(double x, double y, double z);

        /// <summary>
        /// Results arrive only through the four ref parameters; the void return carries nothing.
        /// </summary>
        void GetMisclose(ref double miscloseX, ref double miscloseY, ref double miscloseDistance, ref double miscloseRatio);

        void SetMisclose(double miscloseX, double miscloseY, double miscloseDistance, double miscloseRatio);

        /// <summary>
        /// The area is written into the ref argument rather than returned.
        /// </summary>
        void GetCalculatedArea(ref double calculatedArea);

        void SetCalculatedArea(double calculatedArea);
    }

    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("84654C10-7046-4613-80B4-E4B81B03FC5B")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IUpdateCOGOAttributes
    {
        int LayerID();

        long FeatureID();

        double GridToGroundDistanceFactor();

        double GridToGroundDirectionOffset();

        /// <summary>
        /// The struct returns by value, so the caller gets its own copy of the parameters.
        /// </summary>
        ArcGIS.Desktop.Internal.Editing.UpdateCOGOAttributesInfo UpdateParameters();

        /// <summary>
        /// Takes no argument, so the call itself is the whole message.
        /// </summary>
        void SetIsClosedLoop();
    }

    [System.Runtime.InteropServices.ComImport()]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.Guid("83834F06-F114-4128-88DB-59CA0372894C")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IUpdateFeature
    {
        int LayerID();

        long FeatureID();

        int ValueCount();

        /// <summary>
        /// Field and Value take the same int index, so callers read a field name and its value as a
        /// pair at one index.
        /// </summary>
        string Field(int index);

        object Value(int index);
    }

    [System.Runtime.InteropServices.ComImport()]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.Guid("3255597F-B9B7-4AD1-B142-F8EA506AD897")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IUpdateFeatures
    {
        /// <summary>
        /// Declares the same members as IUpdateFeature except FeatureIDs, but it is a separate
        /// interface with its own Guid, not a derived one, so an object exposing one cannot be cast
        /// to the other unless it also implements both.
        /// </summary>
        int LayerID();
        long[] FeatureIDs();
        int ValueCount();
        string Field(int index);
        object Value(int index);
    }

    [System.Runtime.InteropServices.ComImport()]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.Guid("5D851322-3162-41F0-B71E-54C3CA20A5B5")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IUpdateParcelHistory
    {
        int LayerID();

        int SourceCount();

        /// <summary>
        /// Each call returns one source through out parameters, a layer ID and a SAFEARRAY of
        /// object IDs, rather than through a return value.
        /// </summary>
        void Source(int index, out int layerID, out long[] oid);

        System.Guid RecordGuid();

        long RecordOID();

        string RecordName();

        bool SetAsHistoric();
    }

    [System.Runtime.InteropServices.ComImport()]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.Guid("8EFA0654-03D0-435D-8E83-8ADFEB11A959")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IVertexSelectionInterop
    {
        int GetVertexCount();
        int GetRangeCount();
        /// <summary>
        /// lo and hi are ref, so they must be initialized before the call and receive the range's
        /// bounds; the bool result is marshaled as VARIANT_BOOL.
        /// </summary>
        bool GetRange(int rangeIndex, ref int lo, ref int hi);
        void StartLoading();
        void FinishLoading();
        void AddRange(int loIndex, int hiIndex);
    }

    /// <summary>
    /// None is 0, so default(ImportTraverseErrorType) and any unset field of this type read as
    /// None.
    /// </summary>
    internal enum ImportTraverseErrorType
    {
        None = 0,
        CannotOpenFile = 1,
        CannotLoadWholeFile = 2,
        CannotLoadLine = 3,
        StartPointMissingEndPointExists = 4,
        StartEndPointsBothMissing = 5,
        StartOrEndPointInvalid = 6
    }

    /// <summary>
    /// Start is 0, so an unset value of this type means Start rather than "no target".
    /// </summary>
    internal enum InsertVertexTarget
    {
        Start = 0,
        End = 1,
        PartStart = 2,
        PartEnd = 3,
        MMin = 4,
        MMax = 5,
        Distance = 6,
        Measure = 7
    }

    /// <summary>
    /// With default sequential layout on a 64-bit process, the marshaled struct is 40 bytes:
    /// line1PartID at 0, padding to 8, line1Ext at 8, line2PartID at 16, line2Ext at 24,
    /// intersectionPoint at 32. Reordering fields changes these offsets.
    /// </summary>
    internal struct LineIntersectionSolution
    {
        public int line1PartID;
        public System.IntPtr line1Ext;
        public int line2PartID;
        public System.IntPtr line2Ext;
        public System.IntPtr intersectionPoint;
    }

    /// <summary>
    /// NotFound is 0, so a zero-initialized value reads as NotFound.
    /// </summary>
    internal enum LinkType
    {
        NotFound = 0,
        Digitized = 1,
        Generated = 2,
        Pending = 3
    }

    internal enum LocationUnitsFormat
    {
        XYZ = 0,
        DD = 1,
        DDM = 2,
        DMS = 3,
        MGRS = 4,
        USNG = 5,
        UTM = 6
    }

    internal enum MakeRouteCoordinatePriority
    {
        LowerLeft = 0,
        LowerRight = 1,
        UpperLeft = 2,
        UpperRight = 3
    }

    internal enum MapUnitsInitialPoint
    {
        None = 0,
        LastVertex = 1,
        NearestVertex = 2
    }

    internal enum MapUnitsOperations
    {
        FormatInitialSketch = 0,
        FormatInitialSelection = 1,
        FormatInitialModelParam = 2,
        UpdateLocation = 3,
        ConvertLocation = 4,
        ConvertElevation = 5,
        ConvertModelParam = 6,
        ValidateAsPoint = 7,
        ValidateAsNumber = 8,
        AddVertex = 9,
        MoveToVertex = 10
    }

    internal enum MeasureCOGOToolID
    {
        DirectionDistance = 0,
        Offset = 1,
        Angle = 2
    }

    /// <summary>
    /// bool fields in a struct default to a 4-byte Win32 BOOL, so each needs VariantBool to become
    /// 2 bytes. On 64-bit the marshaled layout is hasResult at 0, wasMouseDown at 2, geometryHandle
    /// at 8, offsetOnRight at 16 and offsetAlong at 24, giving 32 bytes.
    /// </summary>
    internal struct MeasureCOGOTrackInterop
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool hasResult;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool wasMouseDown;

        /// <summary>
        /// nint is the same type as System.IntPtr, so this is a pointer-sized raw handle.
        /// </summary>
        public nint geometryHandle;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool offsetOnRight;

        public double offsetAlong;
    }

    internal enum ParcelEditingErrorType
    {
        None = 0,
        InvalidParcelDataset = 1,
        VersionNotSupported = 2,
        TopologyDisabled = 3
    }

    /// <summary>
    /// Values 5, 6 and 11 are absent, so this enum cannot be treated as a dense index range;
    /// converting an arbitrary int needs a check such as Enum.IsDefined.
    /// </summary>
    internal enum QueryMemberPropertyType
    {
        Double = 0,
        Int = 1,
        String = 2,
        Bool = 3,
        G2G = 4,
        CurrentZ = 7,
        BackgroundColor = 8,
        DefaultRotation = 9,
        Snapping = 10,
        SnappingCircle = 12,
        HasZ = 13
    }

    /// <summary>
    /// QueryCompleted is 0, so a zero-initialized result reads as completed.
    /// </summary>
    internal enum QueryMemberResult
    {
        QueryCompleted = 0,
        QueryUnsupported = 1,
        QueryError = 2
    }

    internal enum QueryMemberType
    {
        Map = 0,
        Layer = 1,
        Table = 2,
        Viewer = 3
    }

    internal enum ReshapeSide
    {
        Unspecified = 0,
        Left = 1,
        Right = 2
    }

    /// <summary>
    /// Each num field is paired with a pointer to native memory that the marshaler does not read;
    /// elements must be read manually from the address, and the element type is not stated on these
    /// fields.
    /// </summary>
    internal struct ResultInfo
    {
        public int numAttributes;
        public System.IntPtr pAttributes;
        public int numDomains;
        public System.IntPtr pDomains;
        public int numSubtypes;
        public System.IntPtr pSubtypes;

        /// <summary>
        /// BStr fields are copied into managed strings when the struct is marshaled; a null BSTR
        /// becomes a null string.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string timeZoneID;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string timeZoneDisplayName;
        /// <summary>
        /// Unlike the other counts, numTables has no matching pointer field.
        /// </summary>
        public int numTables;
    }

    internal enum SegmentConstructType
    {
        None = 0,
        DistanceDistance = 1,
        DirectionDistance = 2,
        DirectionDirection = 3
    }

    internal enum SketchGeometryTypeImpl
    {
        Point = 0,
        Rectangle = 1,
        Circle = 2,
        Line = 3,
        Polygon = 4,
        Lasso = 5,
        OpenLasso = 6,
        Multipoint = 7,
        Ellipse = 8,
        Multipatch = 9,
        Radial = 10,
        AngledRectangle = 11,
        AngledEllipse = 12,
        BezierLine = 13,
        BezierPolygon = 14,
        RectLine = 15,
        CircleLine = 16,
        EllipseLine = 17,
        AngledRectLine = 18,
        AngledEllipseLine = 19,
        MeasureVertical = 20,
        AuxNodesAndEdges = 21
    }

    /// <summary>
    /// Members are distinct powers of two and combine with bitwise OR, so Move | Rotate is 5 and
    /// VertexAdd | VertexDelete is 72. Because None is 0, HasFlag(None) is true for every value, so
    /// test for None with equality.
    /// </summary>
    [System.Flags()]
    internal enum SketchModifyType
    {
        None = 0,
        Move = 1,
        Scale = 2,
        Rotate = 4,
        VertexAdd = 8,
        VertexInsert = 16,
        VertexMove = 32,
        VertexDelete = 64,
        TextEdit = 128,
        DimensionEdit = 256
    }

    /// <summary>
    /// The values 1, 2 and 5 equal Rectangle, Circle and Lasso in SketchGeometryTypeImpl, so a cast
    /// between the two enums keeps these three shapes. There is no 0 member, so
    /// default(SketchVertexSelectionModeType) matches no named value.
    /// </summary>
    internal enum SketchVertexSelectionModeType
    {
        esriSketchGeoRect = 1,
        esriSketchGeoCircle = 2,
        esriSketchGeoLasso = 5
    }

    internal enum SnapToFeatureTarget
    {
        Endpoint = 0,
        Vertex = 1,
        Midpoint = 2,
        Edge = 3
    }

    internal struct SubtypeInfo
    {
        public int subtypeCode;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string subtypeName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool inSet;

        /// <summary>
        /// Marshals as a SAFEARRAY of 4-byte integers; the managed side receives its own int[].
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_I4)]
        public int[] domainIDs;

        /// <summary>
        /// Each VARIANT element is converted by the standard rules to a boxed managed value or
        /// null.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_VARIANT)]
        public object[] defaults;

        public int tableIndex;
    }

    /// <summary>
    /// With a 4-byte enum followed by an 8-byte aligned double, the struct is 16 bytes, with z at
    /// offset 8.
    /// </summary>
    internal struct SurfaceZResult
    {
        public SurfaceZResultType resultType;
        public double z;
    }

    internal enum SurfaceZResultType
    {
        Ok = 0,
        CalculationError = 1,
        OutsideSurfaceDomain = 2,
        UserCancelled = 3,
        SurfaceDoesntExist = 4,
        MapDoesntExist = 5,
        BadQueryCache = 6
    }

    internal enum ThreeDGeometryLayers
    {
        onlyThreeDOFL = 0,
        onlyMultipatch = 1,
        bothThreeDOFLMultipatch = 2
    }

    [System.Flags()]
    internal enum VertexOperationType
    {
        DeleteGivenSelection = 0,
        DeleteCurrentSelection = 1,
        Flash = 2,
        GetAll = 3,
        Pan = 4,
        SetAll = 5,
        SetM = 6,
        SetZ = 7,
        Zoom = 8
    }

    /// <summary>
    /// The BStr and VariantBool fields make this struct non-blittable, so the marshaler builds a
    /// separate native copy in field order instead of pinning the managed one.
    /// </summary>
    internal struct ViewerHandleInfo
    {
        public ArcGIS.Desktop.Internal.Mapping.esriGVFHandleType Type;
        public ArcGIS.Desktop.Internal.DesktopService.WKSPointZ AnchorPoint;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string ColorXML;
        public double Size;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool HitTestEnabled;
        public ArcGIS.Desktop.Internal.DesktopService.WKSPointZ Direction;
        public double Length;
        public double LineWidth;
    }

    /// <summary>
    /// No member is 0, so default(esriAzimuthType) matches none of the named values.
    /// </summary>
    internal enum esriAzimuthType
    {
        esriAzimuthTypeGrid = 1,
        esriAzimuthTypeRhumb = 2,
        esriAzimuthTypeGeodetic = 3,
        esriAzimuthTypeTrueMean = 4,
        esriAzimuthTypeReverseGeodetic = 5
    }

    internal enum esriCOGODefinitionType
    {
        esriCOGODirectionDistance = 1,
        esriCOGOChordBearingChordLength = 2,
        esriCOGOChordBearingArcLength = 3,
        esriCOGOChordBearingDelta = 4,
        esriCOGOChordBearingTangentLength = 5,
        esriCOGOTangentEntranceBearingChordLength = 6,
        esriCOGOTangentExitBearingChordLength = 7,
        esriCOGOTangentEntranceBearingArcLength = 8,
        esriCOGOTangentExitBearingArcLength = 9,
        esriCOGOTangentEntranceBearingDelta = 10,
        /// <summary>
        /// The value 11 is skipped, so a range loop from 1 to 33 passes through an undefined value.
        /// </summary>
        esriCOGOTangentExitBearingDelta = 12,
        esriCOGOTangentEntranceBearingTangentLength = 13,
        esriCOGOTangentExitBearingTangentLength = 14,
        esriCOGORadialEntranceBearingChordLength = 15,
        esriCOGORadialExitBearingChordLength = 16,
        esriCOGORadialEntranceBearingArcLength = 17,
        esriCOGORadialExitBearingArcLength = 18,
        esriCOGORadialEntranceBearingDelta = 19,
        esriCOGORadialExitBearingDelta = 20,
        esriCOGORadialEntranceBearingTangentLength = 21,
        esriCOGORadialExitBearingTangentLength = 22,
        esriCOGODigitized = 23,
        esriCOGOSpiral = 24,
        esriCOGOTangentEntranceBearingDeltaAngleChordLength = 25,
        esriCOGOTangentEntranceBearingDeltaAngleArcLength = 26,
        esriCOGOTangentEntranceBearingChordLengthArcLength = 27,
        esriCOGOChordBearingDeltaAngleChordLength = 28,
        esriCOGOChordBearingDeltaAngleArcLength = 29,
        esriCOGOChordBearingChordLengthArcLength = 30,
        esriCOGORadialEntranceBearingDeltaAngleChordLength = 31,
        esriCOGORadialEntranceBearingDeltaAngleArcLength = 32,
        esriCOGORadialEntranceBearingChordLengthArcLength = 33
    }

    internal enum esriClipMode
    {
        esriClipModePreserveArea = 0,
        esriClipModeDiscardArea = 1,
        esriClipModePreserveBothAreasSplit = 2,
        esriClipModeContain = 3
    }

    internal enum esriConstructPointMethod
    {
        ByNumberOfPoints = 0,
        ByEqualDistance = 1,
        ByVaryingDistances = 2,
        ByMeasure = 3
    }

    internal enum esriConstructionAngleType
    {
        esriCATDirection = 1,
        esriCATDeflection = 2,
        esriCATSegmentDeflection = 3,
        esriCATTangentDirection = 4
    }

    internal enum esriDirectionType
    {
        esriDTNorthAzimuth = 1,
        esriDTSouthAzimuth = 2,
        esriDTPolar = 3,
        esriDTQuadrantBearing = 4
    }

    /// <summary>
    /// The values are not contiguous, so an int converted to this type should be checked against
    /// the named members.
    /// </summary>
    internal enum esriDirectionUnits
    {
        esriDURadians = 9101,
        esriDUDecimalDegrees = 2,
        esriDUDegreesMinutesSeconds = 3,
        esriDUGradians = 9105,
        esriDUGons = 9106
    }

    internal enum esriDivideMethodType
    {
        esriDivideMethodByProportionalArea = 0,
        esriDivideMethodByEqualArea = 1,
        esriDivideMethodByEqualWidth = 2
    }

    internal enum esriParcelRecordAttribute
    {
        esriParcelRecordCreatedByRecord = 0,
        esriParcelRecordRetiredByRecord = 1
    }

    internal enum esriRequestSketchProperty
    {
        esriGetSketchRadius = 0,
        esriGetSketchHeight = 1,
        esriGetSketchWidth = 2,
        esriGetSketchArcLength = 3,
        esriGetSketchChordLength = 4,
        esriGetSketchDeltaAngle = 5,
        esriGetSketchChordDirection = 6,
        esriGetSketchRadialDirection = 7,
        esriGetSketchTangentDirection = 8,
        esriGetSketchOrientation = 9
    }

    internal enum esriSRUnitType
    {
        esriSRUnit_Meter = 9001,
        esriSRUnit_Foot = 9002,
        esriSRUnit_SurveyFoot = 9003,
        esriSRUnit_SurveyMile = 9035,
        esriSRUnit_Kilometer = 9036
    }

    internal enum esriSketchConstraintType
    {
        esriSketchFixedSegmentAngle = 1,
        esriSketchFixedSegmentLength = 2,
        esriSketchFixedSegmentXY = 3,
        esriSketchFixedZ = 4,
        esriSketchRadius = 5,
        esriSketchShapeWidth = 6,
        esriSketchShapeHeight = 7,
        esriSketchShapeAspectRatio = 8,
        esriSketchFixedSegmentLengthMeters = 9,
        esriSketchSurfaceZ = 10
    }

    internal enum esriSplitMethodType
    {
        esriSplitMethodByGeometry = 0,
        esriSplitMethodByPercentage = 1,
        esriSplitMethodByEqualParts = 2,
        esriSplitMethodByDistance = 3,
        esriSplitMethodByEqualDistance = 4,
        esriSplitMethodByVaryingDistance = 5
    }

    internal enum esriTopologyElementType
    {
        esriTopologyNode = 1,
        esriTopologyEdge = 2,
        esriTopologyFace = 4
    }

    internal enum esriTransformationMethod
    {
        Affine = 0,
        Similarity2D = 1,
        Similarity3D = 2,
        Piecewise = 3,
        PiecewiseNN = 4
    }

    /// <summary>
    /// The numeric value of each member crosses the COM boundary through GetClosingPoint, so
    /// changing a number changes the native meaning.
    /// </summary>
    internal enum esriTraverseAdjustmentMethod
    {
        esriTraverseAdjustmentMethodNone = 0,
        esriTraverseAdjustmentMethodCompass = 1,
        esriTraverseAdjustmentMethodTransit = 2,
        esriTraverseAdjustmentMethodCrandall = 3
    }

    /// <summary>
    /// Like the adjustment method, this enum passes by ref through GetClosingPoint as its integer
    /// value, so the pinned numbers must stay as they are.
    /// </summary>
    internal enum esriTraverseClosureType
    {
        esriTraverseClosureNone = 0,
        esriTraverseClosureCloseWithinTol = 1,
        esriTraverseClosureForceClosure = 2,
        esriTraverseClosureComputeFinal = 3
    }
}
