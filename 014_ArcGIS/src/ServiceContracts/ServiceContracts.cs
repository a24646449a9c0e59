/*
 * Declares managed views of native COM interfaces used by editing operations, plus two enums and
 * one marshaled struct; nothing here is implemented in managed code. Each interface is marked
 * ComImport with an IUnknown-based layout, so casting a native COM object to one of them runs
 * QueryInterface with the interface's Guid, and each call goes through a vtable slot chosen by the
 * method's position in the declaration. Many interfaces share one access pattern: a count method
 * paired with an indexed accessor, or a layer id followed by object ids. Returned IntPtr values
 * are raw native pointers that the marshaler passes through untouched.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    /// <summary>
    /// The Guid is the interface identifier handed to QueryInterface, so it must match the native
    /// interface exactly; a mismatch makes the cast fail with InvalidCastException rather than bind
    /// to the wrong object.
    /// </summary>
    [ComImport, Guid("2893D7C8-0B64-4107-8DC7-410AAC795689"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsable(EditorBrowsableState.Never)]
    internal interface IEditing3DModel
    {
        /// <summary>
        /// Method order defines vtable slots for an IUnknown-based interface, so inserting,
        /// removing or reordering members shifts every later slot and silently calls the wrong
        /// native function. Without PreserveSig, a failing HRESULT is thrown as an exception and
        /// the declared return value comes from the native retval parameter.
        /// </summary>
        IntPtr GetGeometry();
        IntPtr GetPicture();
        void PutCIMPath(string path, string thumbnailPath);
        string GetFilePath();
        string GetCIMPath();
        void PutPicture(IntPtr pPicture);
        /// <summary>
        /// The geometry travels as a raw pointer, while the three XML descriptions are marshaled as
        /// BSTR strings, the COM interop default for string.
        /// </summary>
        void PutGeometry(IntPtr pGeom, string sketchGeomXML, string modelViewGeomXML, string symbolXML);
        string GetThumbnailPath();
        void PutInitialGeometry(IntPtr pGeom, Editing3DTransform modelViewTransform);
        IntPtr GetOriginalGeometry();
        Editing3DTransform GetFromTransform();
        Editing3DTransform GetToTransform();
    }

    [ComImport, Guid("83834F06-F114-4128-88DB-59CA03728948"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IEditingEventInfo
    {
        /// <summary>
        /// Returns the layer ids that have edits; each id is then passed to All, Creates, Modifies
        /// or Deletes to get that layer's object ids. Arrays default to SAFEARRAY marshaling in COM
        /// interop and arrive as new managed arrays.
        /// </summary>
        int[] Layers();
        bool All(int layer);
        long[] Creates(int layer);
        long[] Modifies(int layer);
        long[] Deletes(int layer);
        UIntPtr[] Relationships();
        /// <summary>
        /// The table-based queries below mirror the layer-based ones, but are keyed by the native
        /// table pointer returned here instead of a layer id.
        /// </summary>
        IntPtr[] Tables();
        bool AllTables(IntPtr table);
        long[] CreatesTables(IntPtr table);
        long[] ModifiesTables(IntPtr table);
        long[] DeletesTables(IntPtr table);
        void Clear();
    }

    [ComImport, Guid("A6C1055F-3D6A-47C1-8F84-F6EE846F0121"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IEditingOperation
    {
        /// <summary>
        /// An operation holds Count groups reached through Group(index), and each group in turn
        /// holds features reached through FeatureEdit(index), so reading every edit takes two
        /// nested count-and-index loops.
        /// </summary>
        string Name();
        int Count();
        IEditingOperationGroup Group(int index);
        bool HasVersioned();
        bool Versioned();
    }

    [ComImport, Guid("83834F06-F114-4128-88DB-59CA0372894E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IEditingOperationGroup
    {
        int Count();
        /// <summary>
        /// The returned object is wrapped in a runtime callable wrapper; casting it to another
        /// interface in this namespace queries the native object again and throws if that interface
        /// is not supported.
        /// </summary>
        IEditFeature FeatureEdit(int index);
    }

    [ComImport, Guid("83834F06-F114-4128-88DB-59CA0372894A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IEditFeature
    {
        int LayerID();
    }

    [ComImport, Guid("A9350532-62BF-470D-B3B4-DDFB787B3571"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IEditFeatureAuxiliary
    {
        int AuxiliaryCount();
        IntPtr AuxiliaryTables(int index);
        int LayerID(int index);
    }

    [ComImport, Guid("83834F06-F114-4128-88DB-59CA0372894D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IDeleteFeature
    {
        int LayerID();
        long FeatureID();
        bool Associated();
    }

    [ComImport, Guid("D58AFFEF-8A1A-4742-9893-26E9736BCB52"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IDeleteRow
    {
        int LayerID();
        IntPtr RowPtr();
        IntPtr TablePtr();
        long FeatureID();
    }

    [ComImport, Guid("CA3BB8E3-9C4F-40C7-A822-8EE2BF764787"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IDeleteAllFeatures
    {
        int LayerID();
    }

    // Interoperable struct
    [StructLayout(LayoutKind.Sequential)]
    internal struct FilletSegmentInfo
    {
        /// <summary>
        /// Sequential layout keeps the fields in declaration order for marshaling, so the order
        /// must match the native struct. With default packing the marshaled offsets are layerID 0,
        /// isPolygon 4, isCogo 6, oid 8, partIndex 16 and segmentIndex 20, giving 24 bytes.
        /// </summary>
        public int layerID;
        /// <summary>
        /// A struct bool field marshals as a 4-byte Win32 BOOL by default; VariantBool makes it a
        /// 2-byte VARIANT_BOOL, where true is -1 and false is 0.
        /// </summary>
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool isPolygon;
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool isCogo;
        /// <summary>
        /// C# long is always 64 bits, so the object id occupies 8 bytes and forces alignment to
        /// offset 8.
        /// </summary>
        public long oid;
        public int partIndex;
        public int segmentIndex;
    }

    [ComImport, Guid("D9B5E5C7-F3CA-4B6E-A03F-453801D4DB58"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IClipboardDetailsEdit
    {
        void Add(int mapMemberID, int count);
    }

    [ComImport, Guid("4B64065F-E94D-4BF4-9690-121F304D2801"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface ICopyRows
    {
        int LayerID();
        int SourceMemberID();
        /// <summary>
        /// The callee supplies the array through the out parameter, so the caller passes no buffer
        /// and receives a newly marshaled managed array.
        /// </summary>
        void SourceIDs(out long[] oid);
        /// <summary>
        /// The bool return and the out subtype come back together; in COM interop a bool return
        /// defaults to VARIANT_BOOL.
        /// </summary>
        bool SubtypeCode(out int subtype);
    }

    internal enum HigherErrorType
    {
        /// <summary>
        /// Only NONE is given an explicit value, so the rest number upward from it: WorkspaceError
        /// is 1 and ParcelDatasetError is 8. Inserting a member in the middle renumbers every
        /// member after it.
        /// </summary>
        NONE = 0,
        WorkspaceError,
        GeometricNetworkError,
        UtilityNetworkError,
        DimensionError,
        CadastralFabricError,
        RepresentationError,
        LicenseError,
        ParcelDatasetError
    }

    [ComImport, Guid("6283875D-0031-4E6B-9AA5-C45D26B8FF4D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IDuplicateFeature
    {
        int LayerID();
        long FeatureID();
        double XOffset();
        double YOffset();
        double ZOffset();
        int XCount();
        int YCount();
        int ZCount();
        /// <summary>
        /// Declared as In and Out by reference, so the caller's point is copied in and whatever the
        /// callee writes is copied back into the same variable.
        /// </summary>
        void PlanePoint1([In, Out] ref EditingPoint p);
        void PlanePoint2([In, Out] ref EditingPoint p);
        void PlanePoint3([In, Out] ref EditingPoint p);
        IntPtr RotationOriginPoint();
        double Rotation();
        bool PreserveFeatureRotation();
    }

    internal enum FolderOperation
    {
        /// <summary>
        /// The members take the implicit values 0 through 5 in declaration order, AddFolder being 0
        /// and RenameTemplate 5.
        /// </summary>
        AddFolder,
        AddTemplate,
        Remove,
        ExpandOrCollapse,
        RenameFolder,
        RenameTemplate
    }

    [ComImport, Guid("40A4EC5A-5D99-46F6-B598-BC90502E5F0D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IEditingGeomTransformation
    {
        EditingGeomTransformationType type();
        /// <summary>
        /// The two Option overloads occupy separate vtable slots in the order they are declared.
        /// This one takes a name and returns a VARIANT as object; the int overload returns the
        /// option's name for an index below OptionCount.
        /// </summary>
        object Option(string name);
        void AddGeometry(IntPtr geom, int index);
        int OptionCount();
        string Option(int index);
    }

    [ComImport, Guid("1D053C99-A0A1-467A-9D1D-0B48E46645F9"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface ICreateParcelSeeds : IParcelEditOperation
    {
        bool ViewExtent();
        IntPtr Extent();
        /// <summary>
        /// A Guid return is marshaled by value as the native GUID structure.
        /// </summary>
        Guid RecordGuid();
        void NotifyNoClosedLoopsFound();
    }

    [ComImport, Guid("CF81F81E-8D53-424B-82BF-96C8BEE18AA4"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IAddToRelationship
    {
        int LayerID();
        long FeatureID();
        UIntPtr RelationshipID();
        int OriginLayerID();
        long OriginFeatureID();
    }

    [ComImport, Guid("2FC98643-6E1F-4522-B9B7-AD11EE31EDDD"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IDuplicateParcels
    {
        int LayerID();
        int SourceCount();
        /// <summary>
        /// Called once for each index below SourceCount; each call yields one source layer id
        /// together with that layer's object ids.
        /// </summary>
        void Source(int index, out int layerID, out long[] oid);
        int TargetLayerID();
        int TargetParcelSubtye();
        Guid RecordGuid();
        long RecordOID();
        string RecordName();
        long RepeatCount();
        string UpdateField();
        long StartValue();
        long IncrementValue();
        int FieldMapCount();
        /// <summary>
        /// Each index below FieldMapCount yields a source and target layer pair plus two string
        /// arrays, returned through out parameters.
        /// </summary>
        void FieldMap(int index, out int srcLayerId, out int targetLayerId, out string[] srcFieldNames, out string[] tgtFieldNames);
    }

    [ComImport, Guid("B5CD0948-04DC-4503-9312-DE57C94142E1"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IAutoCompleteProvider
    {
        int ProviderCount();
        IGeometryProvider Provider(int i);
        void InitializeAssociationsConnector();
        /// <summary>
        /// The object id and the global id string are passed in together; the global id travels as
        /// a BSTR.
        /// </summary>
        void Created(int layerID, int index, long oid, string globalIDAsString);
        void Finish();
    }

    [ComImport, Guid("2C1C9C9C-2055-470F-8287-E4AF38D0B6A9"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IAlignEdgeInternal
    {
        int LayerID();
        bool Alternate();
    }

    [ComImport, Guid("2C1C9C9C-2055-470F-8287-E4AF38D0B6B9"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IAlignFeaturesInternal
    {
        int LayerID();
    }

    [ComImport, Guid("2A580FDD-DD54-4550-9A20-461F7FE304A9"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IAutoCompleteFeature
    {
        int LayerID();
        IntPtr AutoCompleteGeometry();
        int ValueCount();
        string Field(int index);
        object Value(int index);
        IAutoCompleteProvider Provider();
    }

    [ComImport, Guid("4440F522-6ACB-47F2-807D-6022BBC7CFBD"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IBufferOverlaysInterop
    {
        bool ShowPreview();
        bool Dissolve();
        bool IsRound();
        bool IsLeft();
        bool IsRight();
        int Rings();
        double BufferValue();
        int BufferPECode();
        void Add(int overlayID);
    }

    [ComImport, Guid("08541555-7BCF-4A8E-9CDC-BA1F48E973DD"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IConstraints
    {
        /// <summary>
        /// One count goes in with ten arrays, each marshaled as a SAFEARRAY: the property codes,
        /// the values, the x and y coordinates, and the x, y and z coordinates of two points.
        /// </summary>
        void SetPlacement(int count, int[] properties, double[] values, double[] xs, double[] ys, double[] p1xs, double[] p1ys, double[] p1zs, double[] p2xs, double[] p2ys, double[] p2zs);
        /// <summary>
        /// Both dimensions come back through out parameters for the item identified by the first
        /// argument.
        /// </summary>
        void GetPlacementDimensions(int item, out double width, out double height);
    }

    [ComImport, Guid("7C4BCE9F-6943-4EB2-8E1F-D051AA0CC1C4"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface ICombineParcelVersionEdits
    {
        int LayerID();
        string TableName();
        long FeatureID();
        /// <summary>
        /// Returns an interface declared in another namespace, which the runtime wraps in the same
        /// way as the interfaces declared here.
        /// </summary>
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet FieldIndexes();
    }

    [ComImport, Guid("F835129F-5707-4747-9B6D-1F32999218B0"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface ICallbackEdit
    {
        int LayerID();
        bool CallbackFunc();
        int EditLayerCount();
        int EditLayer(int index);
        int InvalidateFeatureCount();
        /// <summary>
        /// Each index below InvalidateFeatureCount returns one layer id and object id pair through
        /// out parameters.
        /// </summary>
        void InvalidateFeature(int index, out int layerID, out long oid);
    }

    [ComImport, Guid("1A050077-E5AB-46DA-B386-B2F05097BAA4"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface ICallbackDataEdit
    {
        int LayerID();
        /// <summary>
        /// The context is passed as a COM interface pointer; if the argument is a managed
        /// implementation, the runtime exposes it through a COM callable wrapper.
        /// </summary>
        bool CallbackFunc2(ICallbackDataContext context);
        int WorkspaceCount();
        IntPtr Workspace(int i);
    }

    [ComImport, Guid("281C3818-D043-471C-8F24-8257FBBBD540"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface ICallbackDataContext
    {
        /// <summary>
        /// All three arguments are raw native pointers that are passed through without conversion.
        /// </summary>
        void Invalidate(IntPtr table, IntPtr row, IntPtr relationship);
    }

    [ComImport, Guid("E8FCBC1E-F969-4F86-9476-234E391CA4B3"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IAssignFeaturesToRecord
    {
        int LayerID();
        int SourceCount();
        void Source(int index, out int layerID, out long[] oid);
        Guid RecordGuid();
        long RecordOID();
        string RecordName();
        esriParcelRecordAttribute WriteAttribute();
    }

    [ComImport, Guid("3900D6FE-1211-448E-A39D-3741E8D64E38"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IChangeParcelType
    {
        int LayerID();
        int SourceCount();
        void Source(int index, out int layerID, out long[] oid);
        int TargetLayerID();
        int TargetParcelSubtye();
    }

    [ComImport, Guid("0CB683D0-5C4B-4C58-8CB2-38D1479E100B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface ICopyLinesToParcelType
    {
        int LayerID();
        int SourceCount();
        void Source(int index, out int layerID, out long[] oid);
        int DestinationLayerID();
        int ParcelSubtype();
        bool MarkParentsAsHistoric();
        bool UseSourceLineAttributes();
        bool UseSourcePolygonAttributes();
        /// <summary>
        /// ValueCount, Field and Value form an indexed pattern: for one index, Field gives a name
        /// as a BSTR and Value gives a VARIANT marshaled as object.
        /// </summary>
        int ValueCount();
        string Field(int index);
        object Value(int index);
    }

    [ComImport, Guid("4C976F22-36B4-4F6D-8B30-D377DCF578AC"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IAddVisualReviewErrors
    {
        int LayerID();
        int SourceLayerID();
        long[] FeatureIDs();
        /// <summary>
        /// Each geometry is fetched one index at a time as a raw pointer, unlike FeatureIDs, which
        /// returns one whole array.
        /// </summary>
        IntPtr Geometry(int index);
        long ErrorType();
        long Severity();
        string ErrorMessage();
    }

    [ComImport, Guid("9638BC0E-5C36-4B04-B24F-8F661D81BDF1"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IAddVisualReviewMissingFeatureError
    {
        int LayerID();
        IntPtr Geometry();
        int SourceLayerID();
        long Severity();
        string ErrorMessage();
    }

    [ComImport, Guid("97642558-8CBB-46D5-A71A-8A4B6BF56D48"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IAddAssociation
    {
        int LayerID();
        /// <summary>
        /// The string argument goes in as a BSTR, and the result comes back as a VARIANT converted
        /// to a managed object.
        /// </summary>
        object Read(string x);
    }

    [ComImport, Guid("7F463FF1-1EEF-4BEB-A116-F8E7E7183A6F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface ICutAndDeleteFeature
    {
        int LayerID();
        long[] FeatureIDs();
        IntPtr CutGeometry();
        IntPtr SketchGeometry();
    }

    [ComImport, Guid("AD529ED6-69A8-4359-9359-43FE0FCAC9D8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface ICutFeature
    {
        int LayerID();
        long FeatureID();
        IntPtr CutGeometry();
    }

    [ComImport, Guid("DC54ACAC-45B8-41EA-8511-287F489E484F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface ICreateAssociation
    {
        int LayerID();
        bool IsCreate();
        int ValueCount();
        string Field(int index);
        object Value(int index);
        /// <summary>
        /// Dataset and UtilityNetwork hand back native pointers, while the field values above are
        /// marshaled to managed types.
        /// </summary>
        IntPtr Dataset();
        IntPtr UtilityNetwork();
    }

    [ComImport, Guid("B17C565E-AAE8-4828-8B2D-568C95A57B43"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    internal interface IConstructPolygons
    {
        int LayerID();
        int TargetLayerID();
        /// <summary>
        /// The selection is returned as one array of 64-bit object ids.
        /// </summary>
        long[] Selection();
        double ClusterTolerance();
        int ValueCount();
        string Field(int index);
        object Value(int index);
        bool AutoComplete();
        /// <summary>
        /// Returns an interface declared in this file, so the caller can use its ProviderCount,
        /// Provider, Created and Finish methods.
        /// </summary>
        IAutoCompleteProvider Provider();
    }
}
