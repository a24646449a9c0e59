/*
 * Declares COM interfaces through which the native side exposes several kinds of utility-network
 * schema item to managed code as getter and setter pairs. Each interface is found by its GUID and
 * called through an IUnknown-based vtable, so the runtime maps each method to a slot by its place
 * in the declaration. Inserting, removing or reordering members shifts every later slot and sends
 * calls to the wrong native method. Strings cross as BSTR by default, and a failing HRESULT from
 * the native side surfaces as an exception. Rule, terminal-configuration and trace-configuration
 * objects reach managed code as arrays returned by the two utility-network services.
 */
namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// One rule record. It holds a 64-bit id, a rule type, three parallel groups of class, asset
    /// group, asset type and terminal strings, and a creation time kept as a string.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("D2395484-3218-4E04-B38D-41F1BDA68B5C")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    internal interface IUNRuleInterop
    {

        long GetId();

        void SetId(long id);

        /// <summary>
        /// This member has the same name and empty signature as object.GetType. A call on an
        /// IUNRuleInterop-typed expression therefore binds to this COM slot and returns the rule
        /// type, not a System.Type.
        /// </summary>
        UtilityNetworkRuleType GetType();

        /// <summary>
        /// Only the enum's underlying int crosses the boundary, so the explicit numbers in
        /// UtilityNetworkRuleType, starting at 1, must match the native values.
        /// </summary>
        void SetType(UtilityNetworkRuleType type);

        /// <summary>
        /// The 1, 2 and 3 suffixes mark three parallel groups, and each group field has its own
        /// getter and setter slot.
        /// </summary>
        string GetClass1();

        void SetClass1(string class1);

        string GetAssetGroup1();

        void SetAssetGroup1(string assetGroup1);

        string GetAssetType1();

        void SetAssetType1(string assetType1);

        string GetTerminal1();

        void SetTerminal1(string terminal1);

        string GetClass2();

        void SetClass2(string class2);

        string GetAssetGroup2();

        void SetAssetGroup2(string assetGroup2);

        string GetAssetType2();

        void SetAssetType2(string assetType2);

        string GetTerminal2();

        void SetTerminal2(string terminal2);

        string GetClass3();

        void SetClass3(string class3);

        string GetAssetGroup3();

        void SetAssetGroup3(string assetGroup3);

        string GetAssetType3();

        void SetAssetType3(string assetType3);

        string GetTerminal3();

        void SetTerminal3(string createdTime);

        string GetCreatedTime();

        void SetCreatedTime(string createdTime);
    }

    /// <summary>
    /// Pairs a source name and a field name with a policy. All three are plain strings, so this
    /// interface does not constrain their content.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("86ACC0B5-2658-4B19-A639-9679145896EE")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    internal interface IUNTelecomObjectDivideCombinePolicyInterop
    {

        string GetSourceName();

        void SetSourceName(string sourceName);

        string GetFieldName();

        void SetFieldName(string fieldName);

        string GetPolicy();

        void SetPolicy(string policy);
    }

    /// <summary>
    /// The terminal list and the legal configurations each arrive as a single string rather than an
    /// array, so this interface exposes no structure inside them.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("80A083A9-5675-4799-B514-0813DD60CB47")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    internal interface IUNTerminalConfigurationInterop
    {
        /// <summary>
        /// C# long is 64 bits on every platform, so the native slot must take and return a 64-bit
        /// integer; changing this to int would misread the value.
        /// </summary>
        long GetConfigurationId();

        void SetConfigurationId(long confId);

        string GetConfigurationName();

        void SetConfigurationName(string confName);

        string GetTraversabilityModel();

        void SetTraversabilityModel(string travesabilityModel);

        string GetTerminals();

        void SetTerminals(string termSummary);

        string GetLegalConfigurations();

        void SetLegalConfigurations(string legalConfigs);

        string GetCreationTime();

        void SetCreationTime(string time);
    }

    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("5AB87A67-6312-43E2-BACF-30227645411B")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    internal interface IUNTierGroupInterop
    {

        string GetTierGroupName();

        void SetTierGroupName(string tierGroupName);

        string GetCreationTime();

        void SetCreationTime(string time);
    }

    /// <summary>
    /// Mixes read-write values with read-only ones. The getters from GetValidSubnetworkControllers
    /// through GetTraceConfiguration have no matching setters.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("AB12BDB0-3D6A-4D70-A700-36B8F9F12528")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    internal interface IUNTierInterop
    {

        string GetTierName();

        void SetTierName(string tierName);

        long GetTierRank();

        void SetTierRank(long time);

        /// <summary>
        /// TierTopologyType has no zero member, so an uninitialized TierTopologyType value of 0 is
        /// not one of its named values.
        /// </summary>
        TierTopologyType GetTierTopologyType();

        void SetTierTopologyType(TierTopologyType topologyType);

        /// <summary>
        /// With no MarshalAs, a bool in a COM interface method crosses as a two-byte VARIANT_BOOL.
        /// </summary>
        bool GetSupportDisjointSubnetwork();

        void SetSupportDisjointSubnetwork(bool supportDisjointSubnetwork);

        string GetTierGroupName();

        void SetTierGroupName(string tierGroupkName);

        string GetSubnetworkFieldName();

        void SetSubnetworkFieldName(string subnetworkFieldName);

        string GetUpdateSubnetworkPolicy();

        void SetUpdateSubnetworkPolicy(string policy);

        /// <summary>
        /// Like the other list-like values here, these come back as one string each rather than as
        /// arrays.
        /// </summary>
        string GetValidSubnetworkControllers();

        string GetValidDevices();

        string GetValidLines();

        string GetValidJunctions();

        string GetValidJunctionObjects();

        string GetValidEdgeObjects();

        string GetAggregatedLinesForSubnetLine();

        string GetDiagramTemplates();

        string GetTraceConfiguration();

        string GetCreationTime();

        void SetCreationTime(string time);
    }

    /// <summary>
    /// Unlike the rule and terminal-configuration records, this one carries its id as a string.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("8131EA12-EA69-4132-B88C-3266D48A3D2B")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    internal interface IUNTraceConfigurationInterop
    {

        string GetId();

        void SetId(string id);

        string GetTraceConfigurationName();

        void SetTraceConfigurationName(string categoryName);

        string GetTraceConfigurationDescription();

        void SetTraceConfigurationDescription(string categoryName);

        string GetTraceConfigurationCreator();

        void SetTraceConfigurationCreator(string categoryName);

        /// <summary>
        /// Reading returns a double while SetCreationTime takes a string, so each direction must be
        /// handled in its own type.
        /// </summary>
        double GetCreationTime();

        void SetCreationTime(string time);

        string GetTraceConfigurationTags();

        void SetTraceConfigurationTags(string traceConfigTags);
    }

    /// <summary>
    /// The wavelengths come back as one string, not as an array.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("1875E771-5EA0-46CC-AC33-469DD4B84758")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    internal interface IUNWavelengthSchemeInterop
    {

        string GetWavelengthSchemeName();

        void SetWavelengthSchemeName(string wavelengthSchemeName);

        string GetWavelengths();

        void SetWavelengths(string wavelengths);
    }

    /// <summary>
    /// This interface is public while the others here are internal, so it can be used outside the
    /// assembly, though editors still hide it from completion.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("95901111-E961-4E1D-9EFF-53AD8F9FDBDD")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IUNWeightAssociationInterop
    {

        string GetSourceName();

        void SetSourceName(string sourceName);

        string GetFieldName();

        void SetFieldName(string fieldName);

        /// <summary>
        /// The weight is carried both as a 64-bit id and as a name, next to the source and field it
        /// is tied to.
        /// </summary>
        long GetWeightId();

        void SetWeightId(long wId);

        string GetWeightName();

        void SetWeightName(string weightName);
    }
}
