/*
 * Declares the types that cross a COM boundary. The structs use sequential layout, with strings
 * marshaled as BSTR and arrays as SAFEARRAY. The enums carry numbers that must match the native
 * side. The IUnknown-based interfaces are called through their vtables. There are no method
 * bodies: the runtime carries out each interface call by slot position, so the order of
 * declarations is the contract. INetworkTravelMode returns IStringArray and IArray objects and
 * takes esriNetworkForwardStarBacktrack and esriUnits values, which links the quaraRel and braroZo
 * declarations. The JSON interfaces pass IJSONObjectEx and IPropertySet between one another.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using braroZo;

namespace ServiceContracts
{
    #region Structures

    /// <summary>
    /// LayoutKind.Sequential makes field order the native layout order, so reordering or inserting
    /// a field changes what the native reader finds at each position. EditorBrowsable(Never) only
    /// hides the type from editor completion and has no effect at run time.
    /// </summary>
    [StructLayout(LayoutKind.Sequential), EditorBrowsable(EditorBrowsableState.Never)]
    public struct TDataCollection
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string id;
        [MarshalAs(UnmanagedType.BStr)]
        public string title;
        [MarshalAs(UnmanagedType.BStr)]
        public string description;
        [MarshalAs(UnmanagedType.BStr)]
        public string owner;
        [MarshalAs(UnmanagedType.BStr)]
        public string infographics;
        [MarshalAs(UnmanagedType.BStr)]
        public string infographics2;
        [MarshalAs(UnmanagedType.BStr)]
        public string category;
        [MarshalAs(UnmanagedType.BStr)]
        public string reportid;
        [MarshalAs(UnmanagedType.BStr)]
        public string keywords;
        /// <summary>
        /// The thumbnail bytes travel as a SAFEARRAY, so the array carries its own length and the
        /// struct fixes no size for it.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray)]
        public byte[] thumbnail;
    }
    /// <summary>
    /// Three BSTR fields in declared order. Nothing here links id, name and value to one another or
    /// checks them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential), EditorBrowsable(EditorBrowsableState.Never)]
    public struct Tag
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string id;
        [MarshalAs(UnmanagedType.BStr)]
        public string name;
        [MarshalAs(UnmanagedType.BStr)]
        public string value;
    }

    /// <summary>
    /// The only member has value 0, so default(TargetMarketingTemplateType) and any field of this
    /// type left unset already equal CustomerDemographicProfileReport.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum TargetMarketingTemplateType
    {
        CustomerDemographicProfileReport
    }

    /// <summary>
    /// Seven BSTR fields come first and then DistanceType. DistanceType is marshaled as a 4-byte
    /// unsigned integer (U4) rather than by its enum type, so the native side sees only the number.
    /// </summary>
    [StructLayout(LayoutKind.Sequential), EditorBrowsable(EditorBrowsableState.Never)]
    public struct TravelModeInfo
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string ID;
        [MarshalAs(UnmanagedType.BStr)]
        public string Name;
        [MarshalAs(UnmanagedType.BStr)]
        public string AltName;
        [MarshalAs(UnmanagedType.BStr)]
        public string ImpedanceAttributeName;
        [MarshalAs(UnmanagedType.BStr)]
        public string DistanceAttributeName;
        [MarshalAs(UnmanagedType.BStr)]
        public string TimeAttributeName;
        [MarshalAs(UnmanagedType.BStr)]
        public string JsonDescription;
        [MarshalAs(UnmanagedType.U4)]
        public DistanceCalcType DistanceType;
    }

    /// <summary>
    /// The two enum fields cross as 4-byte unsigned integers and are followed by a BSTR. Nothing in
    /// the struct derives Text from DistanceType or Measure, so whoever fills it keeps the three
    /// consistent.
    /// </summary>
    [StructLayout(LayoutKind.Sequential), EditorBrowsable(EditorBrowsableState.Never)]
    public struct TravelUnit
    {
        [MarshalAs(UnmanagedType.U4)]
        public DistanceCalcType DistanceType;
        [MarshalAs(UnmanagedType.U4)]
        public MeasureUnits Measure;
        [MarshalAs(UnmanagedType.BStr)]
        public string Text;
    }
    /// <summary>
    /// Min and Max marshal as 8-byte doubles (R8), and SortedFinalScoreValues as a SAFEARRAY of
    /// doubles. Nothing here sorts the array or checks that its values lie between Min and Max, so
    /// any ordering is up to the code that fills it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential), EditorBrowsable(EditorBrowsableState.Never)]
    public struct ValuesRange
    {
        [MarshalAs(UnmanagedType.R8)]
        public double Min;

        [MarshalAs(UnmanagedType.R8)]
        public double Max;

        [MarshalAs(UnmanagedType.SafeArray)]
        public double[] SortedFinalScoreValues;
    }
    /// <summary>
    /// Wraps one string array so that it can cross inside a struct as a SAFEARRAY of BSTRs.
    /// </summary>
    [StructLayout(LayoutKind.Sequential), EditorBrowsable(EditorBrowsableState.Never)]
    public struct VariablesInfo
    {
        [MarshalAs(UnmanagedType.SafeArray)]
        public string[] categories;
    }
    /// <summary>
    /// The implicit values run 0 to 3 in declared order, from OK = 0 to NotRequired = 3. Inserting
    /// a member before the end would shift every number after it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum esriDemocalcIndexStatus
    {
        esriDemocalcIndexStatusOK,
        esriDemocalcIndexStatusNotExist,
        esriDemocalcIndexStatusOutdated,
        esriDemocalcIndexStatusNotRequired
    }

    #endregion
}

namespace quaraRel
{
    #region Interfaces & Others

    /// <summary>
    /// Each property has a getter and a setter, and on an IUnknown interface each accessor takes
    /// its own vtable slot in declared order: Name get, Name set, ImpedanceAttributeName get, and
    /// so on. Reordering properties therefore sends calls to the wrong native method. A failing
    /// HRESULT from any call surfaces as a managed exception.
    /// </summary>
    [Guid("CC5A89D8-01F3-4E50-8C4F-690B6511536C")]
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeIdentifier]
    public interface INetworkTravelMode
    {
        [DispId(1610678272)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: In, MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

        [DispId(1610678274)]
        string ImpedanceAttributeName { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: In, MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

        [DispId(1610678276)]
        string TimeAttributeName { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: In, MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

        [DispId(1610678278)]
        string DistanceAttributeName { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: In, MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

        /// <summary>
        /// UnmanagedType.Interface passes a raw COM interface pointer, so the getter hands back an
        /// IStringArray wrapper over the native list, which the caller then reads with Count and
        /// the indexer.
        /// </summary>
        [DispId(1610678280)]
        IStringArray RestrictionAttributeNames { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: In, MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

        /// <summary>
        /// IArray's indexer returns its elements typed only as IUnknown objects. A caller casts
        /// each one to the interface it expects, and a wrong cast throws InvalidCastException.
        /// </summary>
        [DispId(1610678282)]
        IArray AttributeParameterValues { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: In, MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

        /// <summary>
        /// A bool in a COM interface method with no MarshalAs is marshaled as VARIANT_BOOL, so true
        /// crosses as -1 and false as 0.
        /// </summary>
        [DispId(1610678284)]
        bool UseHierarchy
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            set;
        }

        /// <summary>
        /// Takes one of the four esriNetworkForwardStarBacktrack values declared below, numbered 0
        /// to 3.
        /// </summary>
        [DispId(1610678286)]
        esriNetworkForwardStarBacktrack RestrictUTurns
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            set;
        }

        /// <summary>
        /// UnmanagedType.Struct on an object marshals it as a VARIANT. A boxed double, int or
        /// string crosses with its VARIANT type, and reading it back gives the boxed managed
        /// equivalent.
        /// </summary>
        [DispId(1610678288)]
        object OutputGeometryPrecision { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: In, MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

        /// <summary>
        /// Uses the esriUnits enum from braroZo, where for example esriMeters is 9 and
        /// esriKilometers is 10.
        /// </summary>
        [DispId(1610678290)]
        esriUnits OutputGeometryPrecisionUnits
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            set;
        }
    }

    /// <summary>
    /// Three read-write properties take six vtable slots in declared order, the getter before the
    /// setter for each.
    /// </summary>
    [Guid("679E400C-2D04-45E8-9C1C-1C747A9FA846")]
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeIdentifier]
    public interface INetworkTravelModeParameterValue
    {
        [DispId(1610678272)]
        string AttributeName { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: In, MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

        [DispId(1610678274)]
        string ParameterName { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: In, MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

        /// <summary>
        /// Value is a VARIANT, so what comes back depends on what was stored. Callers check the
        /// runtime type before they unbox.
        /// </summary>
        [DispId(1610678276)]
        object Value { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: In, MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
    }

    /// <summary>
    /// The implicit values run 0 to 3 in declared order. With TypeIdentifier taking a scope and a
    /// name, the enum counts as the same type as any other declaration with that identity.
    /// </summary>
    [Guid("ADF2F467-0960-422B-8F74-44E8E22CEE9B")]
    [TypeIdentifier("4531fbf8-7249-463a-9dd3-e619473577ca", "quaraRel.esriNetworkForwardStarBacktrack")]
    public enum esriNetworkForwardStarBacktrack
    {
        esriNFSBNoBacktrack,
        esriNFSBAllowBacktrack,
        esriNFSBAtDeadEndsOnly,
        esriNFSBAtDeadEndsAndIntersections
    }

    #endregion
}

namespace braroZo
{
    #region Interfaces

    /// <summary>
    /// The slot order is: Count getter, indexer getter, Add, one skipped slot, then Remove. The
    /// runtime treats a SpecialName method named _VtblGap&lt;n&gt;_&lt;count&gt; as count empty
    /// slots, so dropping the gap would send Remove calls to the skipped native method.
    /// </summary>
    [Guid("AAFB54D9-AAF8-11D2-87F3-0000F8751720")]
    // IArray
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeIdentifier]
    public interface IArray
    {
        [DispId(1610678272)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        /// <summary>
        /// IndexerName("Element") names the indexer Element for languages without indexer syntax.
        /// This declaration does no range check, so an out-of-range index is handled by the native
        /// object and reported as an exception.
        /// </summary>
        [IndexerName("Element")]
        [DispId(1610678273)]
        object this[[In] int Index] { [return: MarshalAs(UnmanagedType.IUnknown)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Add([In][MarshalAs(UnmanagedType.IUnknown)] object unk);

        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void _VtblGap1_1();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Remove([In] int Index);
    }

    /// <summary>
    /// 19 slots are skipped before AddJSONObject and 3 more before ToJSONString. AddJSONObject is
    /// therefore the 20th slot after IUnknown and ToJSONString the 24th, and only those two can be
    /// called through this declaration.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("4ABE3BC0-6D3C-4FBA-9C55-C9AC7C32D9B1"), TypeIdentifier]
    public interface IJSONArray
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [SpecialName]
        void _VtblGap1_19();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void AddJSONObject([In, MarshalAs(UnmanagedType.Interface)] IJSONObject Value);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [SpecialName]
        void _VtblGap2_3();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ToJSONString([In, MarshalAs(UnmanagedType.Interface)] IPropertySet props);
    }

    /// <summary>
    /// 18 slots are skipped before AddLong, which is the 19th. Three more gaps put Add at the 23rd
    /// slot.
    /// </summary>
    [Guid("EEA70515-FA6B-4DEE-AB79-D7935BF3A838"), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeIdentifier]
    public interface IJSONObject
    {
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void _VtblGap1_18();
        /// <summary>
        /// AddLong takes a 32-bit int. A value outside that range has to go through Add, whose
        /// VARIANT can carry a wider integer or a double.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void AddLong([In, MarshalAs(UnmanagedType.BStr)] string Name, [In] int Value);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [SpecialName]
        void _VtblGap2_3();
        /// <summary>
        /// The VARIANT value takes whatever type the boxed argument has, so passing a string adds a
        /// string member and passing a double adds a number.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Add([In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.Struct)] object Value);
    }

    /// <summary>
    /// For COM calls the runtime builds this interface's slots only from the members declared in
    /// it: ParseString, then 27 skipped slots, then ToJSONString as the 29th. AddLong and Add are
    /// reached by casting the same object to IJSONObject, which makes its own QueryInterface call.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("912E9E23-2730-4194-AF50-2ED87FB62289"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IJSONObjectEx : IJSONObject
    {
        /// <summary>
        /// ParseString takes the whole JSON text as one BSTR. Malformed input is rejected by the
        /// native parser and surfaces as an exception from the failing HRESULT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void ParseString([In, MarshalAs(UnmanagedType.BStr)] string json);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [SpecialName]
        void _VtblGap1_27();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ToJSONString([In, MarshalAs(UnmanagedType.Interface)] IPropertySet props);
    }

    /// <summary>
    /// Both methods take the same two arguments in the same order, so swapping their declarations
    /// would silently swap which native method each name calls.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeIdentifier, Guid("6D7E3A0F-78EA-4859-AA1B-0D9245E9128C")]
    public interface IJSONObjectSerialize
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void SerializeJSONObject([In, MarshalAs(UnmanagedType.Interface)] IPropertySet pSerializationProps, [In, MarshalAs(UnmanagedType.Interface)] IJSONObjectEx pJSONObject);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void DeserializeJSONObject([In, MarshalAs(UnmanagedType.Interface)] IPropertySet pSerializationProps, [In, MarshalAs(UnmanagedType.Interface)] IJSONObjectEx pJSONObject);
    }

    /// <summary>
    /// The property set handed to the JSON calls above; no caller reads a member of it, and no file
    /// gives its interface id, so it is declared here as the plain type those calls pass.
    /// </summary>
    public interface IPropertySet
    {
    }

    /// <summary>
    /// The slot order is: Count getter, indexer getter, indexer setter, two skipped slots, then Add
    /// as the sixth slot.
    /// </summary>
    [Guid("206216C9-7253-4A4D-92DD-60329FD9D792")]
    // IStringArray
    [ComImport, TypeIdentifier, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IStringArray
    {
        [DispId(1610678272)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        /// <summary>
        /// The indexer can be both read and set, and each string crosses as a BSTR. Add appends,
        /// while the setter replaces an existing element in place.
        /// </summary>
        [IndexerName("Element")]
        [DispId(1610678273)]
        string this[[In] int Index] { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: In, MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [SpecialName]
        void _VtblGap1_2();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Add([In][MarshalAs(UnmanagedType.BStr)] string Element);
    }

    /// <summary>
    /// The implicit values run 0 to 18 in declared order, for example esriMeters = 9,
    /// esriDecimalDegrees = 11 and esriUnitsLast = 18. INetworkTravelMode passes them as plain
    /// numbers, so inserting a member would shift every later unit.
    /// </summary>
    [Guid("76AB764F-913C-11D1-88E1-00805F1525F4"), TypeIdentifier("746c1211-1f7c-4986-8bda-8b1930eab931", "esriSystem.esriUnits")]
    public enum esriUnits
    {
        esriUnknownUnits,
        esriInches,
        esriPoints,
        esriFeet,
        esriYards,
        esriMiles,
        esriNauticalMiles,
        esriMillimeters,
        esriCentimeters,
        esriMeters,
        esriKilometers,
        esriDecimalDegrees,
        esriDecimeters,
        esriIntInches,
        esriIntFeet,
        esriIntYards,
        esriIntMiles,
        esriIntNauticalMiles,
        esriUnitsLast
    }

    #endregion
}

namespace seldaRex
{
    #region Constants

    /// <summary>
    /// Option codes 0 to 2 in declared order. ITDAdvancedOptions uses them as the keys for SetValue
    /// and GetValue.
    /// </summary>
    [Guid("C6985E67-A047-459C-937F-DF73A355EE68")]
    [TypeIdentifier("0de47191-e8c2-41a9-9acf-612bd23cb15f", "seldaRex.ETDAdvancedOptionCode")]
    public enum ETDAdvancedOptionCode
    {
        esriTDAOCompactness,
        esriTDOFillExtentAutomatically,
        esriTDAORandomSeed,
    }
    /// <summary>
    /// The implicit values are 0, 1 and 2 in declared order.
    /// </summary>
    [Guid("B7BDF150-B0D0-4C82-AFCC-73DA2F153270")]
    [TypeIdentifier("0de47191-e8c2-41a9-9acf-612bd23cb15f", "seldaRex.ETDDistanceSolvers")]
    public enum ETDDistanceSolvers
    {
        esriTDStrightLine,
        esriTDNetworkAnalyst,
        esriTDNetworkIndex
    }
    /// <summary>
    /// The numbers are explicit: distance units take 0 to 11 and time units 1001 to 1004, so a
    /// value above 1000 marks a time unit. Meters is 1 here but esriMeters is 9, so moving between
    /// the two enums needs a mapping, not a cast.
    /// </summary>
    [TypeIdentifier("0de47191-e8c2-41a9-9acf-612bd23cb15f", "seldaRex.ETDMeasureUnits")]
    public enum ETDMeasureUnits
    {
        esriTDMeasureUnits_Unknown = 0,
        esriTDMeasureUnits_Meters = 1,
        // The name the territory list gives meters (its default distance constraint unit).
        esriTDMUMeters = esriTDMeasureUnits_Meters,
        esriTDMeasureUnits_Miles = 2,
        esriTDMeasureUnits_NauticalMiles = 3,
        esriTDMeasureUnits_Kilometers = 4,
        esriTDMeasureUnits_Yards = 5,
        esriTDMeasureUnits_Feet = 6,
        esriTDMeasureUnits_Inches = 7,
        esriTDMeasureUnits_Decimeters = 8,
        esriTDMeasureUnits_Centimeters = 9,
        esriTDMeasureUnits_Millimeters = 10,
        esriTDMeasureUnits_DecimalDegrees = 11,
        esriTDMeasureUnits_Minutes = 1001,
        esriTDMeasureUnits_Hours = 1002,
        esriTDMeasureUnits_Days = 1003,
        esriTDMeasureUnits_Seconds = 1004
    }

    /// <summary>
    /// The implicit values run 0 to 11 in declared order, with esriTDSNone = 0 and
    /// esriTDSBACollectionVar = 11.
    /// </summary>
    [TypeIdentifier("0de47191-e8c2-41a9-9acf-612bd23cb15f", "seldaRex.ETDSummarizations")]
    public enum ETDSummarizations
    {
        esriTDSNone,
        esriTDSSum,
        esriTDSMax,
        esriTDSMin,
        esriTDSAverage,
        esriTDSMedian,
        esriTDSStdDev,
        esriTDSBalanceIndex,
        esriTDSPercentOfTotal,
        esriTDSCount,
        esriTDSBABDSVar,
        esriTDSBACollectionVar
    }

    #endregion
    #region Interfaces

    /// <summary>
    /// SetValue comes first and GetValue second among this interface's own slots, and both are
    /// keyed by the same option code.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("BF03CFA9-FA43-41A2-86BE-75114721A02A"), TypeIdentifier]
    public interface ITDAdvancedOptions
    {
        /// <summary>
        /// The option value crosses as a VARIANT, so the managed type passed in decides the VARIANT
        /// type the native side receives.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void SetValue([In] ETDAdvancedOptionCode OptionCode, [In, MarshalAs(UnmanagedType.Struct)] object OptionValue);
        /// <summary>
        /// The result comes back as a boxed VARIANT value, whose managed type follows what the
        /// native side holds for that code.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetValue([In] ETDAdvancedOptionCode OptionCode);
    }

    #endregion
}
