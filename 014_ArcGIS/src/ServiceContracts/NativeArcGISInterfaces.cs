/*
 * Declares COM interop views of native desktop objects. Managed code uses them to read
 * edit-operation inputs such as layer and feature IDs, tolerances, flags and geometry handles, and
 * to pass results through setter and Add methods. The runtime binds each interface by its Guid
 * when a native object is cast to it. Because every interface is IUnknown-based, its methods map
 * to vtable slots in the order declared. The interfaces hold no state; any state lives in the
 * native object. IReconstructParcelBoundaries and ISplitIntoCOGOLines hand out an
 * IGroundToGridInterop, and IParcelBuild and IReconstructParcelsFromSeeds extend
 * IParcelEditOperation.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ServiceContracts
{
    #region IFieldMapping

    /// <summary>
    /// ComImport with InterfaceIsIUnknown makes the runtime call each method through the vtable
    /// slot that follows the three IUnknown slots, in declaration order. Inserting, removing or
    /// reordering members in any interface here shifts every later slot and calls the wrong native
    /// function. The Guid must equal the native interface identifier, or a cast of a native object
    /// to this type throws InvalidCastException. EditorBrowsable Never only hides the type from
    /// IntelliSense.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("B64A192A-D8C0-432C-9825-925132F4F429")]
    internal interface IFieldMappingInterop
    {
        /// <summary>
        /// Without PreserveSig the runtime treats the native method as returning an HRESULT, with
        /// the string as a trailing out value. A failing HRESULT is thrown as an exception, and
        /// strings cross as BSTRs by default.
        /// </summary>
        string GetDefaultExpression(string sourceURI, string targetURI);
    }
    #endregion

    #region IFieldValues

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("83834F06-F114-4128-88DB-59CA03728949")]
    internal interface IFieldValues
    {
		/// <summary>
		/// Count is the only member here that reports a size, so walks over Field, Value and
		/// IsPointer take their indexes from it, while Get looks up by name instead.
		/// </summary>
		int Count();
		string Field(int index);
		/// <summary>
		/// Object results are converted from a VARIANT, so the managed type, such as int, double or
		/// string, depends on what the native side stored.
		/// </summary>
		object Value(int index);
		bool IsPointer(int index);
		object Get(string name);
    }
    #endregion

    #region IFieldValuesEdit

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("8927EAB1-6C5D-4E58-A462-55EE48BE20C9")]
    internal interface IFieldValuesEdit
    {
        /// <summary>
        /// On COM interface methods a bool parameter is marshaled as a two-byte VARIANT_BOOL, with
        /// -1 meaning true, not as a four-byte BOOL. The value travels as a VARIANT.
        /// </summary>
        void Add(string fieldName, object value, bool isPointer);
    }

    #endregion

    #region IFilletFeature

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("E801E06A-D8DC-4CFC-9965-89C1CD01CB4E")]
    internal interface IFilletFeature
    {
		/// <summary>
		/// Segment1 and Segment2 share one return type, so both segments arrive in the same shape.
		/// The point comes as two plain doubles from X and Y rather than as a geometry handle.
		/// </summary>
		int LayerID();
		FilletSegmentInfo Segment1();
		FilletSegmentInfo Segment2();
		bool UsingFixedRadius();
		double GridToGroundScaleFactor();
		double GridRadius();
		double X();
		double Y();
    }
    #endregion

    #region IGaitEvaluationErrorUpdate

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("325DAB7E-2AD1-4A43-A29F-754D17907985")]
    internal interface IGaitEvaluationErrorUpdate
    {
		/// <summary>
		/// The member list matches IGeodatabaseEvaluationErrorUpdate slot for slot, but the Guid
		/// differs. The Guid decides which cast succeeds, so the shared shape doesn't let one stand
		/// in for the other.
		/// </summary>
		int LayerID();
		/// <summary>
		/// The array is built from a SAFEARRAY of interface pointers, and each element is wrapped
		/// in its own runtime-callable wrapper.
		/// </summary>
		INativePropertySet[] Updates();
    }
    #endregion

    #region IGeodatabaseEvaluationErrorUpdate

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("6720BB29-19EB-4B9D-8DB9-C220246F2235")]
    internal interface IGeodatabaseEvaluationErrorUpdate
    {
		int LayerID();
		INativePropertySet[] Updates();
    }
    #endregion

    #region IGeodatabaseValidate

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("2E3C7368-0930-47BF-B768-F12A756DA19E")]
    internal interface IGeodatabaseValidate
    {
		/// <summary>
		/// The five bool getters are independent flags, each read by its own call. Extent is
		/// declared last, so it sits in the final slot.
		/// </summary>
		int LayerID();
		bool ViewExtent();
		bool BatchCalculation();
		bool Validation();
		bool ChangesInBranch();
		bool ExecuteAsync();
		/// <summary>
		/// An IntPtr result passes through unchanged. The marshaler neither converts the pointed-to
		/// data nor manages its lifetime.
		/// </summary>
		IntPtr Extent();
    }
    #endregion

    #region IGeometryProvider

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("B5CD0948-04DC-4503-9312-DE57C94142E0")]
    internal interface IGeometryProvider
    {
        /// <summary>
        /// SetGeometry is the only member that sends a value in; the remaining members read.
        /// </summary>
        void SetGeometry(System.IntPtr geom);
        /// <summary>
        /// Two separate counts govern two index spaces: GeomCount for Geometry and Index, and
        /// ValueCount for Field and Value. An index that is valid for one isn't implied valid for
        /// the other.
        /// </summary>
        int GeomCount();
        System.IntPtr Geometry(int i);
        int Index(int i);
		int LayerID();
		object GetAttribute(string name);
		int ValueCount();
		string Field(int index);
		object Value(int index);
    }
    #endregion

    #region IGroundToGridInterop

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("6CEC02E5-EE3F-437E-AB19-2DEB13E9EF15")]
    internal interface IGroundToGridInterop
    {
		/// <summary>
		/// The four doubles are positional, in x1, y1, x2, y2 order. Because they share a type,
		/// swapped arguments compile and silently send the wrong coordinates.
		/// </summary>
		double ComputeDistanceFactorForTwoPoints(double x1, double y1, double x2, double y2);
		bool IsCorrectingDistance();
		bool IsCorrectingDirection();
		double GetDirectionOffsetOrDefault();
    }
    #endregion

    #region IIconBufferInterop

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("B36A37C8-E7B8-4C28-A044-E8C00983EB67")]
    internal interface IIconBufferInterop
    {
		/// <summary>
		/// The size and the pointer come from separate calls, so a copy such as Marshal.Copy needs
		/// both: GetBuffer for the source and GetSize for the length.
		/// </summary>
		int GetSize();
        IntPtr GetBuffer();
    }

    #endregion

    #region ILayerQuery

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("9C4B7BE0-F84A-4650-941C-42EE916B8385")]
    internal interface ILayerQuery
    {
        /// <summary>
        /// MapCount and MapID enumerate map IDs, and both Add methods take a mapID as their first
        /// argument.
        /// </summary>
        int MapCount();
        int MapID(int i);
        /// <summary>
        /// The 13 positional parameters include runs of ints, strings and bools, so misordered call
        /// arguments still compile and land in the wrong slots. ErrorCodeType, like the other enums
        /// in these interfaces, crosses as its underlying integer.
        /// </summary>
        void AddLayer(int mapID, int layerID, string name, bool editable, ErrorCodeType errorCode, int workspaceID, int workspaceSessionID, string workspaceName, string workspacePath, string workspaceType, int sessionID, bool isSDE, bool isVersioned);

        void AddLayerError(int mapID, int layerID, bool editable, ErrorCodeType errorCode, string message);
    }
    #endregion

    #region ILeastSquaresAlgorithm

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never), Guid("B8EBF066-D95A-4477-B6B7-E1B411DA79E7")]
    internal interface ILeastSquaresAlgorithm
    {
		int LayerID();
		int SourceCount();
        /// <summary>
        /// Source returns both results through out parameters, so callers need not initialize them.
        /// The object IDs arrive as a new managed array converted from a SAFEARRAY.
        /// IReconstructParcelBoundaries and IShrinkParcelsToSeeds repeat this count-then-Source
        /// shape.
        /// </summary>
        void Source(int index, out int layerID, out long[] oid);
    }
    #endregion

    #region IMakeOrthogonalFeature

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("65498771-C000-434B-B13C-4B57CEAEFAC0")]
    internal interface IMakeOrthogonalFeature
    {
        int LayerID();
        long FeatureID();
        /// <summary>
        /// FeatureLocation hands back a raw native handle rather than coordinates.
        /// </summary>
        System.IntPtr FeatureLocation();
		double Tolerance();
		bool UsingAngularTolerance();
    }
    #endregion

    #region IMakeOrthogonalFeatures

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("C4C25720-2B09-4E2F-AA80-58836913C147")]
    internal interface IMakeOrthogonalFeatures
    {
        int LayerID();
        /// <summary>
        /// Each call converts the native SAFEARRAY into a new long array, so repeated calls
        /// allocate again.
        /// </summary>
        long[] FeatureIDs();
		double Tolerance();
		bool UsingAngularTolerance();
    }
    #endregion

    #region IMapMemberDetails

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("A23ED414-6974-4EEC-AFB5-23CEB8AA1AE4")]
    internal interface IMapMemberDetailsEdit
    {
        /// <summary>
        /// Four strings come before the last one, so argument order matters with no type check to
        /// catch a swap.
        /// </summary>
        void Add(int mapMemberId, string databaseName, string databasePath, string databaseDesc, string datasetName, string mapMemberName);
    }
    #endregion

    #region IMapUnitsInterop

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("73FD724D-691B-43CD-94B3-37BF2BC79A05")]
    internal interface IMapUnitsInterop
    {
		/// <summary>
		/// The members fall into a From group of format, projection code, precision, spacing and
		/// coordinate getters, and a To group of format, code, precision and spacing getters.
		/// Coordinates go in through SetXY, SetText, SetZ or SetPoint.
		/// </summary>
		MapUnitsOperations GetOperation();
		bool HasZ();
		bool IsRelative();
		MapUnitsInitialPoint WantsInitialPoint();
		LocationUnitsFormat GetFromXYFormat();
		int GetFromXYPECode();
		int GetFromZPECode();
		int GetFromPrecision();
		bool GetFromSpacing();
		double GetFromX();
		double GetFromY();
		double GetFromZ();
		double GetFromLat();
		double GetFromLon();
		string GetFromCoordinateText();
		LocationUnitsFormat GetToXYFormat();
		int GetToXYPECode();
		int GetToZPECode();
		int GetToPrecision();
		bool GetToSpacing();
		void SetXY(double x, double y);
		void SetText(string text);
		void SetZ(double z);
		void SetPoint(IntPtr geomHandle);
		/// <summary>
		/// GetPoint returns a raw handle, the counterpart to SetPoint taking one.
		/// </summary>
		IntPtr GetPoint();
		void SetInitialPoint(double x, double y, double z);
		/// <summary>
		/// The three out doubles need no initial values, unlike the ref parameters of the property
		/// interfaces below.
		/// </summary>
		void GetInitialPoint(out double x, out double y, out double z);
    }
    #endregion

    #region IMemberPropertyCommit

    /// <summary>
    /// This interface and the next two carry no EditorBrowsable attribute, so they stay visible in
    /// IntelliSense.
    /// </summary>
    [ComImport(), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("A2B9FF6C-EF2C-4E33-A92D-3683C6A02CE0")]
    internal interface IMemberPropertyCommit
    {
        /// <summary>
        /// Every parameter is ref, so C# requires each one to be assigned before the call. The
        /// native side may read and overwrite each of them, and the ref string crosses as a BSTR in
        /// both directions.
        /// </summary>
        void GetCommitInfo(ref int projectID, ref int memberID, ref string name, ref QueryMemberType memberType, ref QueryMemberPropertyType propertyType);
        /// <summary>
        /// One typed getter each for double, bool, int and string; the value is read by a separate
        /// call after GetCommitInfo.
        /// </summary>
        double GetDouble();
		bool GetBool();
		int GetInt();
		string GetString();
    }
    #endregion

    #region IMemberPropertyQuery

    [ComImport(), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("B783D303-06B8-4054-9266-AB88C65B8493")]
    internal interface IMemberPropertyQuery
    {
        /// <summary>
        /// GetQueryInfo has the same five ref parameters as IMemberPropertyCommit.GetCommitInfo,
        /// but the interfaces have different Guids and different slot layouts after it.
        /// </summary>
        void GetQueryInfo(ref int projectID, ref int memberID, ref string name, ref QueryMemberType memberType, ref QueryMemberPropertyType propertyType);

        /// <summary>
        /// Four setters come first, then GetGeometry, then four getters in a different type order
        /// from the setters. A change to either group's order breaks the binding.
        /// </summary>
        void SetDouble(double value);
        void SetBool(bool value);
        void SetInt(int value);
        void SetString(string value);
        System.IntPtr GetGeometry();
		double GetDouble();
		int GetInt();
		string GetString();
		bool GetBool();
    }
    #endregion

    #region IMergeFeatures

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("9F4517BF-3FAB-48B1-8CBA-2A26D816E07D")]
    internal interface IMergeFeatures
    {
        /// <summary>
        /// The target and source IDs come from separate getters, and ValueCount bounds the Field
        /// and Value pair, as in IGeometryProvider.
        /// </summary>
        int LayerID();
        long FeatureID();
        int SourceLayerID();
        long FirstFeatureID();
        long[] SourceFeatureIDs();
		int ValueCount();
		string Field(int index);
		object Value(int index);
		int DefaultAreaUnitPECode();
		bool PreserveOverlappingSegments();
    }
    #endregion

    #region IMergeParcelPoints

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("6D2381FF-E660-4FF1-9940-D92A6BB79A28")]
    internal interface IMergeParcelPoints
    {
		int LayerID();
		long TargetPointID();
		long TargetGeomID();
		/// <summary>
		/// System.Int64 is the same type as long, so this array marshals the same way as the long[]
		/// results elsewhere.
		/// </summary>
		System.Int64[] PointIDs();
		int ValueCount();
		string Field(int index);
		object Value(int index);
		bool AllowPolygonOrLineDeletion();
		bool Preview();
    }
    #endregion

    #region IMergeVersionGeometryFeature

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("A33D5DBF-8D08-48AC-A65F-C7B448BC1FC4")]
    internal interface IMergeVersionGeometryFeature
    {
        int LayerID();
        string TableName();
        long FeatureID();
    }
    #endregion

    #region IModifyEdgeInternal

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("30991169-2FCE-4010-B9B5-8E06F7B7CCC1")]
    internal interface IModifyEdgeInternal
    {
		int LayerID();
		IntPtr Geometry();
    }
    #endregion

    #region IMultiMemberPropertyResult

    [ComImport(), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("BEDA08DA-32D1-44E7-8BFA-7845689062F5")]
    internal interface IMultiMemberPropertyResult
    {
        /// <summary>
        /// SetBooleans takes int[] rather than bool[], so each element crosses as a 32-bit integer.
        /// Callers convert true and false to integers themselves.
        /// </summary>
        void SetDoubles(double[] value);
        void SetBooleans(int[] value);
        void SetIntegers(int[] value);
        void SetStrings(string[] value);
    }
    #endregion

    #region IMultipleIconBufferInterop

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("7D19704D-3C1B-4DEC-AB16-481CE9673118")]
    internal interface IMultipleIconBufferInterop
    {
		/// <summary>
		/// GetCount bounds the index passed to GetSize and GetBuffer, and each index pairs one size
		/// with one pointer.
		/// </summary>
		int GetCount();
		int GetSize(int i);
        IntPtr GetBuffer(int i);
    }
    #endregion

    #region IParcelBuild

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("12C4EAFD-C85A-4235-987A-397B4D113B63")]
    internal interface IParcelBuild : IParcelEditOperation
    {
		/// <summary>
		/// These members follow those of IParcelEditOperation in this interface's declaration.
		/// RecordGuid crosses as a 16-byte GUID structure.
		/// </summary>
		bool ViewExtent();
		IntPtr Extent();
        Guid RecordGuid();
    }
    #endregion

    #region IParcelCopyRows

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("D5053ED5-021E-430B-8D88-BC503ADDD75E")]
    internal interface IParcelCopyRows
    {
        /// <summary>
        /// The only member is one flag getter.
        /// </summary>
        bool UseForParcelGeneration();
    }
    #endregion

    #region IPlanarizeFeatures

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("F88C64BF-7798-43D2-8A34-13F8C46A836C")]
    internal interface IPlanarizeFeatures
    {
        int LayerID();
        long[] FeatureIDs();
		/// <summary>
		/// ClusterTolerance is a single double, read separately from the feature ID array.
		/// </summary>
		double ClusterTolerance();
    }
    #endregion

    #region IReassignFeaturesToRecord

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("BB8296BF-B7D9-4668-8712-1DD3A04D7906")]
    internal interface IReassignFeaturesToRecord
    {
        int LayerID();
        /// <summary>
        /// Source and target records are each described three ways: a Guid, an object ID and a
        /// name, each read by its own call.
        /// </summary>
        System.Guid SourceRecordGuid();
		long SourceRecordOID();
		string SourceRecordName();
        System.Guid TargetRecordGuid();
		long TargetRecordOID();
		string TargetRecordName();
		bool DeleteSourceRecord();
    }
    #endregion

    #region IReconstructParcelBoundaries

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("EC6E7D4F-3800-4D9F-BCAD-E6F78362CDE5")]
    internal interface IReconstructParcelBoundaries
    {
        int LayerID();
        int SourceCount();
        void Source(int index, out int layerID, out long[] oid);
        /// <summary>
        /// The returned interface is wrapped by the runtime, so the caller can then use the four
        /// IGroundToGridInterop members on it directly.
        /// </summary>
        IGroundToGridInterop GroundToGridInterop();
    }
    #endregion

    #region IReconstructParcelsFromSeeds

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("90340463-43D1-4F52-860F-AE1904949FF8")]
    internal interface IReconstructParcelsFromSeeds : IParcelEditOperation
    {
		IntPtr Extent();
        /// <summary>
        /// NotifyNoClosedLoopsFound takes no arguments and returns nothing, so any effect lies on
        /// the native side.
        /// </summary>
        void NotifyNoClosedLoopsFound();
    }
    #endregion

    #region IRelationshipQuery

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("D977CB62-4C4C-475D-A189-D63E255C86E0")]
    internal interface IRelationshipQuery
    {
		int MapID();
		int LayerID();
        long OID();
        /// <summary>
        /// IDs are pointer-sized unsigned values, so their width follows the process: 32 bits in a
        /// 32-bit process and 64 bits in a 64-bit one.
        /// </summary>
        System.UIntPtr[] RelationshipIDs();
        /// <summary>
        /// Add takes 20 positional parameters, including two raw table handles and five arrays.
        /// hasChildren is short[], not bool[]. A misordered argument of matching type compiles
        /// without error.
        /// </summary>
        void Add(System.UIntPtr realationshipID, int id, int otherTableID, System.IntPtr otherTable, bool isOrigin, bool isOriginEditable, bool isDestinationEditable, bool isRelationshipEditable, bool isAttributed, string forwardLabel, string backwardLabel, ArcGIS.Core.CIM.esriRelCardinality cardinality, bool isComposite, ArcGIS.Core.Internal.CIM.esriRelNotification notification, long[] oids, long[] relationship_oids, int relationshipMemberID, System.IntPtr relationshipTable, string[] displayExpressions, short[] hasChildren);
        void AddUNRel(string str);
    }
    #endregion

    #region IRemoveAllAttachments

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("8C1A5D40-8A13-44A8-9B1F-D9C33185F039")]
    internal interface IRemoveAllAttachments
    {
		int LayerID();
        long FeatureID();
        /// <summary>
        /// Table returns a raw handle next to the IDs, the same as IRemoveAttachment.Table.
        /// </summary>
        IntPtr Table();
    }
    #endregion

    #region IRemoveAttachment

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("0E9E5DB0-D55E-45A3-AF81-7A6BCBEC5412")]
    internal interface IRemoveAttachment
    {
		int LayerID();
        long FeatureID();
        long AttachmentID();
        IntPtr Table();
    }
    #endregion

    #region IRemoveFromRelationship

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("1F2DCFF9-0887-4F2C-9300-EFFFD08B936D")]
    internal interface IRemoveFromRelationship
    {
        int LayerID();
        long FeatureID();
		/// <summary>
		/// RelationshipID uses the same UIntPtr type as the elements of
		/// IRelationshipQuery.RelationshipIDs.
		/// </summary>
		UIntPtr RelationshipID();
        int OriginLayerID();
        long OriginFeatureID();
    }
    #endregion

    #region IReplaceCurrentRowWithVersionFeature

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("E9235D13-ED93-45A3-B53E-E8636BA312CB")]
    internal interface IReplaceCurrentRowWithVersionFeature
    {
        int LayerID();
        string TableName();
        long FeatureID();
		/// <summary>
		/// The member list matches IReplaceCurrentWithVersionFeature except for FieldName, so
		/// ReplaceVersion sits one slot earlier here.
		/// </summary>
		int ReplaceVersion();
    }
    #endregion

    #region IReplaceCurrentWithVersionFeature

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("3ACE44FF-A1C2-4767-95B9-188FD811DCB0")]
    internal interface IReplaceCurrentWithVersionFeature
    {
        int LayerID();
        string TableName();
        long FeatureID();
        string FieldName();
		int ReplaceVersion();
    }
    #endregion

    #region IReshapeEdgeInternal

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("DE50CAE9-7388-4E49-B415-D0BA143D2A0C")]
    internal interface IReshapeEdgeInternal
    {
		int LayerID();
		IntPtr Geometry();
    }
    #endregion

    #region IReshapeFeature

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("83834F06-F114-4128-88DB-59CA0372895D")]
    internal interface IReshapeFeature
    {
        int LayerID();
        long FeatureID();
        /// <summary>
        /// The reshape line comes as a raw handle, and the two flag getters that follow read the
        /// side options.
        /// </summary>
        IntPtr ReshapeGeometry();
		bool OneSidedReshape();
		ReshapeSide ReshapeSide();
    }
    #endregion

    #region ISelectionSet

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("D977CB62-4C4C-475D-A189-D63E255C86DE")]
    internal interface ISelectionSet
    {
        /// <summary>
        /// Each call adds one layer and object ID pair, so a set of n entries takes n calls.
        /// </summary>
        void Add(int layerID, long oid);
    }
    #endregion

    #region IServiceConfiguration

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("74B7FBD7-C5C7-4DE5-BDD4-4AD6D4BB1EB1")]
    internal interface IServiceConfiguration
    {
        /// <summary>
        /// The count travels apart from the two arrays. The marshaler does not compare it with
        /// their lengths, so callers keep all three in step.
        /// </summary>
        void AddParameters(int count, string[] pNames, string[] pValues);
        void Remove(string name);
    }
    #endregion

    #region IShrinkParcelsToSeeds

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("8D33530C-825A-417F-9CF7-0656FF0DBD84")]
    internal interface IShrinkParcelsToSeeds
    {
        int LayerID();
        int SourceCount();
        void Source(int index, out int layerID, out long[] oid);
    }
    #endregion

    #region ISketchGetCountsInterop

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("BACBD823-AE85-4ED2-A184-4F585C7A2E16")]
    internal interface ISketchGetCountsInterop
    {
        /// <summary>
        /// Counts and flags go through three separate setters. In SetPartCounts, partCount sits
        /// next to the array, and the marshaler does not check one against the other.
        /// </summary>
        void SetCounts(int vertexCount, int partsCount);
        void SetAttributes(bool zAware, bool mAware, bool idAware);
        void SetPartCounts(int partCount, int[] partCounts);
    }
    #endregion

    #region ISketchGetDataInterop

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("192DECF7-3B45-4692-85F4-31BB2A030576")]
    internal interface ISketchGetDataInterop
    {
        /// <summary>
        /// The three ref bools must be assigned before the call and cross as VARIANT_BOOL pointers.
        /// </summary>
        void GetAttributes(ref bool pZAware, ref bool pMAware, ref bool pIdAware);
        /// <summary>
        /// One count and five parallel arrays describe a run of vertices. Nothing in the marshaling
        /// links count to the array lengths.
        /// </summary>
        void SetData(int getID, int partID, int count, double[] xs, double[] ys, double[] zs, double[] ms, int[] ids);
    }
    #endregion    

    #region ISplitAtPointFeatures

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("C161FE89-14E7-4031-A288-AF243EA04C9C")]
    internal interface ISplitAtPointFeatures
    {
        int LayerID();
        long[] FeatureIDs();
        /// <summary>
        /// SplitPoint returns a raw geometry handle shared by all IDs from FeatureIDs.
        /// </summary>
        IntPtr SplitPoint();
    }
    #endregion

    #region ISplitFeaturesByDistances

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("EB388E1D-2928-4610-874C-15A12BF9FCBF")]
    internal interface ISplitFeaturesByDistances
    {
        int LayerID();
        long[] FeatureIDs();
		bool IsCogoEnabled();
        /// <summary>
        /// The per-feature getters take an object ID as their key, while CogoMetadataName and
        /// CogoMetadataValue take an index bounded by CogoMetadataCount.
        /// </summary>
        double[] SplitDistances(long oid);
        double[] CogoDistances(long oid);
        double TotalCogoDistance(long oid);
        bool IsSplitFromStartPoint(long oid);
        int CogoMetadataCount();
		string CogoMetadataName(int metadataIndex);
		object CogoMetadataValue(int metadataIndex);
    }
    #endregion

    #region ISplitIntoCOGOLines

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("348F228D-453E-4642-90B0-325595662822")]
    internal interface ISplitIntoCOGOLines
    {
        int LayerID();
        int SourceLayerID();
        long[] SourceFeatureIDs();
		bool OverwriteCOGOAttributes();
		int ValueCount();
		string Field(int index);
		object Value(int index);
        /// <summary>
        /// This method returns the same IGroundToGridInterop type as IReconstructParcelBoundaries,
        /// wrapped by the runtime on each call.
        /// </summary>
        IGroundToGridInterop GroundToGridInterop();
    }
    #endregion

    #region ITaskService

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Guid("E094D7D0-2108-4CBD-93B0-2B2F3963A969")]
    internal interface ITaskService
    {
        /// <summary>
        /// Tasks are exchanged as strings, and every method takes a projectID first.
        /// </summary>
        string QueryTask(int projectID, string taskPath);
        System.String AddTask(int projectID, string xml);
        void UpdateTask(int projectID, string taskPath, string xml);
        /// <summary>
        /// The four out string arrays arrive as separately converted SAFEARRAYs. The marshaling
        /// does not tie a URI array's length to its names array.
        /// </summary>
        void GetContentUrisFromMap(int projectID, string mapUri, out string[] layerUris, out string[] layerNames, out string[] standaloneTableUris, out string[] standaloneTableNames);
    }
    #endregion
}
