/*
 * Declares managed mirrors of COM enumerations and IUnknown-based interfaces in the namespaces
 * quaraRel, mitaDor and braroZo, so that managed code can read field, index, geometry-definition,
 * range-domain, graph-property and timestamp-offset objects supplied by native components. Nothing
 * here holds state or runs logic: members marked MethodImpl InternalCall with
 * MethodCodeType.Runtime are dispatched by the runtime through the native object's vtable, in
 * declaration order. Data flows from collection interfaces (IFields, IIndexes, IGraphProperties)
 * through their indexers to single items, whose getters return marshaled strings, VARIANTs and
 * further interfaces. Enum values cross the boundary as plain integers, so each number must match
 * the native definition.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable 0169  // Disabling warning for unused data members

#region quaraRel

namespace quaraRel {

    /// <summary>
    /// <para>Tells how to handle provenance when two records are merged.</para>
    /// </summary>
    [Guid("9246D780-84BC-11D2-AB61-000000000000")]
    public enum esriMergePolicyType {

        /// <summary>
        /// <para>When esriMergePolicyType is set to esriMPTSumValues, any number fields will 
        /// be given the sum of the values of the field from each record.
        /// Geometry will become the spatial union of the shapes.</para>
        /// </summary>
        esriMPTSumValues = 1,

        /// <summary>
        /// <para>When esriMergePolicyType is set to esriMPTAreaWeighted, any number fields 
        /// will be given the weighted average of the two numbers based on the area of each feature. 
        /// Geometry will become the spatial union of the shapes.</para>
        /// </summary>
        esriMPTAreaWeighted = 2,

        /// <summary>
        /// <para>When esriMergePolicyType is set to esriMPTDefaultValue, nonNull deafult values 
        /// will be transferred to to the merged record, otherwise a null value will result.</para>
        /// </summary>
        esriMPTDefaultValue = 3
    }

    /// <summary>
    /// Field data types as reported by IGraphProperty.Type; values run from 0 to 16 with no gaps,
    /// and because the value comes from native code a variable of this enum can still hold any
    /// other integer.
    /// </summary>
    [Guid("4CA2D959-5A38-11D2-AABD-00C04FA37585")]
    public enum esriFieldType
    {
        esriFieldTypeSmallInteger = 0,
        esriFieldTypeInteger = 1,
        esriFieldTypeSingle = 2,
        esriFieldTypeDouble = 3,
        esriFieldTypeString = 4,
        esriFieldTypeDate = 5,
        esriFieldTypeOID = 6,
        esriFieldTypeGeometry = 7,
        esriFieldTypeBlob = 8,
        esriFieldTypeRaster = 9,
        esriFieldTypeGUID = 10,
        esriFieldTypeGlobalID = 11,
        esriFieldTypeXML = 12,
        /// <summary>
        /// A switch written only for values 0 to 12 sends this and the next three types to its
        /// default branch.
        /// </summary>
        esriFieldTypeBigInteger = 13,
        esriFieldTypeDateOnly = 14,
        esriFieldTypeTimeOnly = 15, 
        esriFieldTypeTimestampOffset = 16
    }

    /// <summary>
    /// Role of a property as reported by IGraphProperty.Role; only the assigned numbers matter, not
    /// the order of declaration.
    /// </summary>
    [Guid("46FE0426-583D-49B2-817F-6A123427F27B")]
    public enum esriGraphPropertyRole
    {
        esriGraphPropertyRoleUnspecified = 0,
        esriGraphPropertyRoleRegular = 1,
        esriGraphPropertyRoleDocumentName = 2,
        esriGraphPropertyRoleDocumentTitle = 3,
        esriGraphPropertyRoleDocumentUrl = 4,
        esriGraphPropertyRoleDocumentText = 5,
        esriGraphPropertyRoleDocumentKeywords = 6,
        esriGraphPropertyRoleDocumentContentType = 7,
        esriGraphPropertyRoleDocumentMetadata = 8,
        esriGraphPropertyRoleDocumentFileExtension = 9,
        /// <summary>
        /// Assigned 21 although listed among the values up to 9; with the appended roles running up
        /// to 32, the next free value is 33, not 22.
        /// </summary>
        esriGraphPropertyRoleDocumentGeometry = 21,
        esriGraphPropertyRoleProvenanceInstanceId = 10,
        esriGraphPropertyRoleProvenanceSourceType = 11,
        esriGraphPropertyRoleProvenanceSourceName = 12,
        esriGraphPropertyRoleProvenanceSource = 13,
        esriGraphPropertyRoleProvenanceComment = 14,
        esriGraphPropertyRoleProvenanceTypeName = 15,
        esriGraphPropertyRoleProvenancePropertyName = 16,
        esriGraphPropertyRoleEditorTrackingCreator = 17,
        esriGraphPropertyRoleEditorTrackingCreateDate = 18,
        esriGraphPropertyRoleEditorTrackingEditor = 19,
        /// <summary>
        /// The four alias names that follow share the values 4, 17, 19 and 20 with earlier names,
        /// so a switch can list only one name per value, and Enum.ToString on such a value may
        /// return either name.
        /// </summary>
        esriGraphPropertyRoleEditorTrackingEditDate = 20
      , esriGraphPropertyRoleDocumentUri = esriGraphPropertyRoleDocumentUrl
      , esriGraphPropertyRoleEditorTrackingCreateUser = esriGraphPropertyRoleEditorTrackingCreator
      , esriGraphPropertyRoleEditorTrackingUpdateUser = esriGraphPropertyRoleEditorTrackingEditor
      , esriGraphPropertyRoleEditorTrackingUpdateDate = esriGraphPropertyRoleEditorTrackingEditDate
      // Roles that Utilities.PropertyValues's role tests name and that no value above stands for: appended, so the
      // tests compile; no property of this engine reports them.
      , esriGraphPropertyRoleDocumentDate = 22
      , esriGraphPropertyRoleDocumentExtent = 23
      , esriGraphPropertyRoleDocumentIdentifier = 24
      , esriGraphPropertyRoleDocumentStatus = 25
      , esriGraphPropertyRoleDocumentString = 26
      , esriGraphPropertyRoleProvenanceGeorefPrecision = 27
      , esriGraphPropertyRoleProvenanceGeorefMethod = 28
      , esriGraphPropertyRoleProvenanceAccuracy = 29
      , esriGraphPropertyRoleProvenanceProcessStep = 30
      , esriGraphPropertyRoleProvenanceGroup = 31
      , esriGraphPropertyRoleProvenanceUser = 32
    }

    /// <summary>
    /// Each value is a distinct power of two, so values combine with OR: Alias | Domain | Editable
    /// is 1 + 4 + 32 = 37, and (mask &amp; Domain) != 0 tests one attribute; Unspecified is 0 and
    /// cannot be tested that way.
    /// </summary>
    [Guid("87A323BB-741E-43AF-98EF-85A1B77DE5E7")]
    public enum esriGraphPropertyUpdateMask
    {
        esriGraphPropertyUpdateMask_Unspecified = 0,
        esriGraphPropertyUpdateMask_Alias = 1,
        esriGraphPropertyUpdateMask_DefaultValue = 2,
        esriGraphPropertyUpdateMask_Domain = 4,
        esriGraphPropertyUpdateMask_IsNullable = 8,
        esriGraphPropertyUpdateMask_Required = 16,
        esriGraphPropertyUpdateMask_Editable = 32,
        /// <summary>
        /// Highest bit in use is 64, so another attribute would take 128.
        /// </summary>
        esriGraphPropertyUpdateMask_DefaultVisibility = 64
    }

    /// <summary>
    /// Values 0 to 2 sort named object types into regular, provenance and document kinds, in
    /// parallel with the document and provenance groups of esriGraphPropertyRole.
    /// </summary>
    [Guid("ABD6DE39-7D36-48C2-B516-AEA1B3D91B9C")]
    public enum esriGraphNamedObjectTypeRole
    {
        esriGraphNamedObjectTypeRegular = 0,
        esriGraphNamedObjectTypeProvenance = 1,
        esriGraphNamedObjectTypeDocument = 2
    }

    /// <summary>
    /// Only the value 1 is named; a default-initialized variable holds 0, which names no procedure.
    /// </summary>
    [Guid("8757EB8B-C438-4DAA-B720-000543F45AFA")]
    public enum esriGraphStoredProcedure
    {
        esri_graph_db_schema_typeNames = 1
    }

    /// <summary>
    /// Each target is a single bit, but Both is its own bit 4 rather than Entities | Relationships
    /// (which is 3), so a test such as (target &amp; Entities) != 0 is false for Both.
    /// </summary>
    [Guid("FE38E242-F056-498F-8271-FA8FAC159C74")]
    public enum esriGraphSearchTarget
    {
        esriGraphSearchTargetEntities = 0x1,
        esriGraphSearchTargetRelationships = 0x2,
        esriGraphSearchTargetBoth = 0x4,
        /// <summary>
        /// Provenance is bit 8, so Entities | Provenance is 9.
        /// </summary>
        esriGraphSearchTargetProvenance = 0x8
        // No target bit: the service supports no search target (the search panel's fallback).
        , esriGraphSearchTargetNone = 0x0
    }

    /// <summary>
    /// <para>A generic field definition.</para>
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("FCB01CB3-9F0B-11D0-BEC7-00805F7C4268")]
    public interface IField
    {
        /// <summary>
        /// BStr marshaling converts the returned native string into a managed string and frees the
        /// native copy.
        /// </summary>
        [DispId(1610678272)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

    }
    /// <summary>
    /// <para>IFields Interface.</para>
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("6B2072E3-23F7-11D1-89D8-006097AFF44E")]
    public interface IFields
    {
        /// <summary>
        /// Read this count to bound iteration over the Field indexer below.
        /// </summary>
        [DispId(1610678272)]
        int FieldCount { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        /// <summary>
        /// IndexerName makes the indexer appear as Field (get_Field) to reflection and other
        /// languages; C# callers still write fields[i].
        /// </summary>
        [IndexerName("Field")]
        [DispId(1610678273)]
        IField this[[In] int Index] { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

    }

    /// <summary>
    /// <para>Definition of an Index.</para>
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("2063FD01-4CE0-11D1-89DB-006097AFF44E")]
    public interface IIndex
    {
        [DispId(1610678272)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        /// <summary>
        /// A bool in a COM interface with no MarshalAs is marshaled by default as a VARIANT_BOOL.
        /// </summary>
        [DispId(1610678273)]
        bool IsUnique { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        [DispId(1610678274)]
        bool IsAscending { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        /// <summary>
        /// Returns the fields the index is built on, which are read through IFields.FieldCount and
        /// its Field indexer.
        /// </summary>
        [DispId(1610678275)]
        IFields Fields { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

    }

    /// <summary>
    /// <para>IIndexes Interface.</para>
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("2063FD03-4CE0-11D1-89DB-006097AFF44E")]
    public interface IIndexes
    {
        [DispId(1610678272)]
        int IndexCount { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        /// <summary>
        /// Exposed as Index (get_Index); the parameter is a position, bounded by IndexCount.
        /// </summary>
        [IndexerName("Index")]
        [DispId(1610678273)]
        IIndex this[[In] int pos] { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

    }

    /// <summary>
    /// <para>Geometry Definition.</para>
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("439A0D50-3915-11D1-9CA7-0000F8780619")]
    public interface IGeometryDef
    {
        /// <summary>
        /// The runtime treats a method named _VtblGap as a reserved block of vtable slots (here
        /// one), so GeometryType stays at its native position; removing or reordering any member
        /// here shifts every later call to a different native method.
        /// </summary>
        [SpecialName()]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void _VtblGap1_1();

        [DispId(1610678273)]
        mitaDor.mitaDorType GeometryType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        /// <summary>
        /// Reserves three more slots: after the IUnknown methods the layout is gap, GeometryType,
        /// three gap slots, HasZ as the sixth and HasM as the seventh.
        /// </summary>
        [SpecialName()]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void _VtblGap2_3();

        [DispId(1610678277)]
        bool HasZ { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        [DispId(1610678278)]
        bool HasM { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

       
    }

    /// <summary>
    /// <para>An interface defining a range domain.</para>
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("FCB6BF32-475D-11D2-9932-0000F80372B4")]
    public interface IRangeDomain
    {
        /// <summary>
        /// Struct marshaling passes the value as a VARIANT, so the getter returns whatever boxed
        /// type the native side stored, and the setter converts the managed object back to a
        /// VARIANT the same way.
        /// </summary>
        [DispId(1610678272)]
        object MinValue { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }

        [DispId(1610678274)]
        object MaxValue { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }

     }

    /// <summary>
    /// <para>A graph property definition.</para>
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("67DF3B83-DC5C-4EF0-A4AC-0C896B007A20")]
    public interface IGraphProperty : IField
    {
        /// <summary>Whether the property is a key (identifier) property of its type.</summary>
        esriGraphPropertyDetailType PropertyDetailType { get; }

        /// <summary>
        /// A ComImport interface's vtable is built only from the members it declares itself, so the
        /// base IField member is declared again here; new hides IField.Name for callers holding an
        /// IGraphProperty.
        /// </summary>
        [DispId(1610678272)]
        new string Name { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        [DispId(1610678273)]
        string AliasName { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        [DispId(1610678274)]
        esriFieldType Type { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        [DispId(1610678275)]
        IDomain Domain { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        /// <summary>
        /// Arrives as a VARIANT like IRangeDomain.MinValue, so check the boxed type, together with
        /// Type, before casting.
        /// </summary>
        [DispId(1610678276)]
        object DefaultValue { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        [DispId(1610678277)]
        int Length { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        [DispId(1610678278)]
        int Precision { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        [DispId(1610678279)]
        int Scale { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        [DispId(1610678280)]
        bool IsNullable { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        [DispId(1610678281)]
        IGeometryDef GeometryDef { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        /// <summary>
        /// Reserves one slot between GeometryDef and DomainFixed so that later members keep their
        /// native positions.
        /// </summary>
        [SpecialName()]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void _VtblGap1_1();

        [DispId(1610678283)]
        bool DomainFixed { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        [DispId(1610678284)]
        bool Required { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        [DispId(1610678285)]
        bool Editable { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        /// <summary>
        /// The candidate is passed as a VARIANT, and the bool verdict comes straight from the
        /// native side, with no managed check first.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool CheckValue([In, MarshalAs(UnmanagedType.Struct)] object Value);

        /// <summary>
        /// Reserves one slot after CheckValue, keeping DefaultVisibility and the members after it
        /// at their native positions.
        /// </summary>
        [SpecialName()]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void _VtblGap2_1();

        /// <summary>
        /// DispId values only affect IDispatch late binding; calls through this IUnknown-based
        /// interface use slot order, so changing a DispId does not change which native method runs.
        /// </summary>
        [DispId(1610743808)]
        bool DefaultVisibility { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        [DispId(1610743809)]
        bool IsSystemMaintained { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

       /// <summary>
       /// Because of the alias names in esriGraphPropertyRole, compare this value by number rather
       /// than by the name ToString returns.
       /// </summary>
       [DispId(1610743810)]
       esriGraphPropertyRole Role { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
    }

    /// <summary>
    /// <para>IGraphProperties Interface</para>
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("3EF7B5BB-DDBE-46A8-BB64-741A7DAFFC83")]
    public interface IGraphProperties
    {
        /// <summary>
        /// Read this count to bound iteration over the Property indexer below.
        /// </summary>
        [DispId(1610678272)]
        int PropertyCount { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        /// <summary>
        /// Exposed as Property (get_Property) to reflection and other languages.
        /// </summary>
        [IndexerName("Property")]
        [DispId(1610678273)]
        IGraphProperty this[[In] int Index] { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        /// <summary>
        /// The name crosses as a BSTR, and the int result comes straight from the native lookup,
        /// with no managed search over the indexer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int FindProperty([In,MarshalAs(UnmanagedType.BStr)] string Name);
    }
}

#endregion quaraRel

#region mitaDor

namespace mitaDor {
    /// <summary>
    /// <para>The geometry type of the geometry.</para>
    /// </summary>
    [Guid("1B07791D-38C5-11D0-92D2-00805F7C28B0")]
    public enum mitaDorType
    {
        mitaDorNull = 0,
        mitaDorPoint = 1,
        mitaDorMultipoint = 2,
        mitaDorLine = 13,
        mitaDorCircularArc = 14,
        mitaDorEllipticArc = 16,
        mitaDorBezier3Curve = 15,
        mitaDorPath = 6,
        mitaDorPolyline = 3,
        mitaDorRing = 11,
        mitaDorPolygon = 4,
        mitaDorEnvelope = 5,
        mitaDorAny = 7,
        mitaDorBag = 17,
        mitaDorMultiPatch = 9,
        mitaDorTriangleStrip = 18,
        mitaDorTriangleFan = 19,
        mitaDorRay = 20,
        mitaDorSphere = 21,
        /// <summary>
        /// Highest value is 22; 8, 10 and 12 are unassigned, so a value read from native code may
        /// be a number with no name.
        /// </summary>
        mitaDorTriangles = 22
    }

    /// <summary>
    /// <para>The base geometry.</para>
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("1B07790D-38C5-11D0-92D2-00805F7C28B0")]
    public interface IGeometry
    {
        /// <summary>
        /// The only member, in the first slot after the IUnknown methods; the same enum comes from
        /// IGeometryDef.GeometryType, which sits behind a one-slot gap.
        /// </summary>
        [DispId(1610678272)]
        mitaDor.mitaDorType GeometryType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
    }
}

#endregion mitaDor

#region braroZo

namespace braroZo {
    /// <summary>
    /// TimeStamp is read and written as a property, while the offset is read and written through
    /// separate methods with reserved slots around them.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("81DD4902-9973-4EEB-B9CB-F0F4D60D1698")]
    public interface ITimestampOffset
    {
      /// <summary>
      /// The getter and the setter each take their own slot, the first two of this interface.
      /// </summary>
      [DispId(1610678272)]
      double TimeStamp { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [param: In] set; }

      /// <summary>
      /// Reserves five slots (the third to the seventh), so GetOffsetInMinutes falls in the eighth
      /// slot after the IUnknown methods.
      /// </summary>
      [SpecialName]
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      void _VtblGap1_5();

      /// <summary>
      /// The offset is a 16-bit count of minutes; for example, an offset of minus five hours reads
      /// as -300.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      short GetOffsetInMinutes();

      /// <summary>
      /// One reserved slot between the getter and the setter, so PutOffsetInMinutes is the tenth
      /// slot.
      /// </summary>
      [SpecialName]
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      void _VtblGap2_1();

      /// <summary>
      /// The parameter is a short, so only offsets from -32768 to 32767 minutes fit, and an
      /// unchecked cast from a larger int wraps rather than failing.
      /// </summary>
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
      void PutOffsetInMinutes([In] short offsetInMinutes);
    }
}
#endregion BraroZo
