/*
 * Declares the COM interfaces that give managed code access to native utility network data and to
 * several small native records. Two service interfaces read the same kinds of network facts: one
 * identifies the network by a ref ItemInfoValue struct, the other by a repository ID plus BSTR map
 * and layer paths. Their results are text, numbers, native property sets, or SAFEARRAYs of record
 * interfaces such as IUNTraceConfigurationInterop. The record interfaces expose fields as Get
 * methods, most paired with a Set. Each interface is bound by its IID and called by vtable slot in
 * declaration order, so members must keep their order and signatures in step with the native side.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// Every method takes the item's ItemInfoValue by reference marked [In], so the native side
    /// receives a pointer to the caller's struct as input only. Return values are the native [out,
    /// retval] slot behind an HRESULT. The ComAliasName attributes only record native alias names;
    /// marshaling is decided by the managed types and any MarshalAs.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("074FB6AE-076E-4175-9433-4DE07173EFE9")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1306:Field names should begin with lower-case letter", Justification = "Property naming needs to match UN rule object property naming to work with ArcObjects PropertySet APIs.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames", Justification = "Interop type, need to match regardless of this rule")]
	internal interface IUtilityNetworkItemInfoService
	{
		/// <summary>
		/// The bool result has no MarshalAs, unlike IVersionInfoInterop.GetIsOwner, which states
		/// VariantBool, so its native width comes from the interop default for COM interfaces.
		/// </summary>
		bool ResetBaseNetworkCache([In, ComAliasName("ESRI.ArcGIS.ItemIndex.ItemInfoValue")] ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue);
		/// <summary>
		/// The text arrives as a BSTR, which the marshaller copies into a managed string and then
		/// frees, so the caller owns nothing native afterwards.
		/// </summary>
		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriBStr")]
		string GetBaseNetworkCreatedTime([In, ComAliasName("ESRI.ArcGIS.ItemIndex.ItemInfoValue")] ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue);
		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriBStr")]
		string GetBaseNetworkRelease([In, ComAliasName("ESRI.ArcGIS.ItemIndex.ItemInfoValue")] ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue);
		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriBStr")]
		string GetProVersion([In, ComAliasName("ESRI.ArcGIS.ItemIndex.ItemInfoValue")] ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue);
		/// <summary>
		/// Returns a bool through the same default marshaling as ResetBaseNetworkCache.
		/// </summary>
		bool GetIsFileGDB([In, ComAliasName("ESRI.ArcGIS.ItemIndex.ItemInfoValue")] ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue);
		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriBStr")]
		string GetUserIdentity([In, ComAliasName("ESRI.ArcGIS.ItemIndex.ItemInfoValue")] ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue);
		/// <summary>
		/// Two results come back through out parameters rather than a return value: time as a
		/// double and duration as a 64-bit long. buildInfo goes in as input only.
		/// IUtilityNetworkLayerService.GetIndexUpdateInfo has the same shape but is keyed by paths.
		/// </summary>
		void GetIndexUpdateInfo([In, ComAliasName("ESRI.ArcGIS.ItemIndex.ItemInfoValue")] ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue, [In] IndexUpdateInfo buildInfo, out double time, out long duration);
		/// <summary>
		/// The property set comes back as an INativePropertySet wrapper around the native object.
		/// GetTraceNetworkParticipatingClasses below uses the same return type.
		/// </summary>
		INativePropertySet GetBaseNetworkPropertySet([In, ComAliasName("ESRI.ArcGIS.ItemIndex.ItemInfoValue")] ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue);
		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriBStr")]
		string GetIsValidIndex([In, ComAliasName("ESRI.ArcGIS.ItemIndex.ItemInfoValue")] ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue);
		
		/// <summary>
		/// The counts from here through GetJunctionCount come back as BSTR text, whereas
		/// IUtilityNetworkLayerService returns the error and dirty area counts as long, so callers
		/// here must parse the string before using it as a number.
		/// </summary>
		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriBStr")]
		string GetPointErrorCount([In, ComAliasName("ESRI.ArcGIS.ItemIndex.ItemInfoValue")] ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue);
		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriBStr")]
		string GetLineErrorCount([In, ComAliasName("ESRI.ArcGIS.ItemIndex.ItemInfoValue")] ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue);
		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriBStr")]
		string GetPolygonErrorCount([In, ComAliasName("ESRI.ArcGIS.ItemIndex.ItemInfoValue")] ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue);
		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriBStr")]
		string GetNonSpatialErrorCount([In, ComAliasName("ESRI.ArcGIS.ItemIndex.ItemInfoValue")] ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue);
		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriBStr")]
		string GetDirtyAreaCount([In, ComAliasName("ESRI.ArcGIS.ItemIndex.ItemInfoValue")] ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue);
		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriBStr")]
		string GetEdgeCount([In, ComAliasName("ESRI.ArcGIS.ItemIndex.ItemInfoValue")] ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue);

		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriBStr")]
		string GetJunctionCount([In, ComAliasName("ESRI.ArcGIS.ItemIndex.ItemInfoValue")] ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue);

		/// <summary>
		/// Collections come back as SAFEARRAYs of interface pointers, which the marshaller turns
		/// into managed arrays of runtime callable wrappers, one wrapper per element.
		/// </summary>
		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<ArcGIS.Desktop.Internal.DesktopService.IUNRuleInterop>")]
		IUNRuleInterop[] GetUNRules([In, ComAliasName("ESRI.ArcGIS.ItemIndex.ItemInfoValue")] ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue);
		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<ArcGIS.Desktop.Internal.DesktopService.IUNDomainNetworkInterop>")]
		IUNDomainNetworkInterop[] GetUNDomainNetworks([In, ComAliasName("ESRI.ArcGIS.ItemIndex.ItemInfoValue")] ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue);
		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<ArcGIS.Desktop.Internal.DesktopService.IUNAttributeInterop>")]
		IUNAttributeInterop[] GetBaseNetworkAttributes([In, ComAliasName("ESRI.ArcGIS.ItemIndex.ItemInfoValue")] ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue);
		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<ArcGIS.Desktop.Internal.DesktopService.IUNAssignmentInterop>")]
		IUNAssignmentInterop[] GetBaseNetworkAssignments([In, ComAliasName("ESRI.ArcGIS.ItemIndex.ItemInfoValue")] ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue);
		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<ArcGIS.Desktop.Internal.DesktopService.IUNTerminalConfigurationInterop>")]
		IUNTerminalConfigurationInterop[] GetUNTerminalConfigurations([In, ComAliasName("ESRI.ArcGIS.ItemIndex.ItemInfoValue")] ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue);
		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<ArcGIS.Desktop.Internal.DesktopService.IUNCategoryInterop>")]
		IUNCategoryInterop[] GetUNCategories([In, ComAliasName("ESRI.ArcGIS.ItemIndex.ItemInfoValue")] ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue);
		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<ArcGIS.Desktop.Internal.DesktopService.IUNDiagramTemplateInterop>")]
		IUNDiagramTemplateInterop[] GetNetworkDiagramTemplates([In, ComAliasName("ESRI.ArcGIS.ItemIndex.ItemInfoValue")] ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue);
		/// <summary>
		/// These two methods carry no return ComAliasName, but they marshal the same way as the
		/// annotated methods around them, because the alias is informational only.
		/// </summary>
		INativePropertySet GetTraceNetworkParticipatingClasses([In, ComAliasName("ESRI.ArcGIS.ItemIndex.ItemInfoValue")] ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue);
		IUNTraceConfigurationInterop[] GetBaseNetworkTraceConfigurations([In, ComAliasName("ESRI.ArcGIS.ItemIndex.ItemInfoValue")] ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue);
		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriBStr")]
		string GetMinimumClientVersion([In, ComAliasName("ESRI.ArcGIS.ItemIndex.ItemInfoValue")] ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue);
		/// <summary>
		/// Last slot of this interface, so new members have to be appended after it to keep the
		/// vtable offsets of the existing ones unchanged.
		/// </summary>
		bool GetHasClusterKey([In, ComAliasName("ESRI.ArcGIS.ItemIndex.ItemInfoValue")] ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue);
	}

	#region IUtilityNetworkLayerService

	/// <summary>
	/// Path-keyed counterpart of the item service. Most methods locate the network by a repository
	/// ID plus BSTR map and layer paths, but GetUtilityNetwork, GetBaseNetworkDiagramManager and
	/// HasTelecomDomain take only the repository ID and one path, and
	/// QueryUtilityNetworkBuildMoments takes a data connection string in place of the layer path.
	/// </summary>
	[ComImport]
    [Guid("F2E0CC9E-74C6-4011-87F2-3C7642CFF39E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsable(EditorBrowsableState.Never)]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1306:Field names should begin with lower-case letter", Justification = "Property naming needs to match UN rule object property naming to work with ArcObjects PropertySet APIs.")]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames", Justification = "Interop type, need to match regardless of this rule")]
    internal interface IUtilityNetworkLayerService
	{
		/// <summary>
		/// Takes a source network data connection string instead of a layer path. It returns a
		/// SAFEARRAY of doubles, which the marshaller copies into a managed double[] whose length
		/// the native side sets.
		/// </summary>
		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<double>")]
		double[] QueryUtilityNetworkBuildMoments(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string sourceNetworkDataConnection);

		/// <summary>
		/// Results come back only through the out time and duration parameters, as on the item
		/// service's GetIndexUpdateInfo.
		/// </summary>
		void GetIndexUpdateInfo(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath, [In] IndexUpdateInfo buildInfo, out double time, out long duration);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetBaseNetworkCreatedTime(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetBaseNetworkRelease(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);

		bool GetIsFileGDB(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetUserIdentity(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetProVersion(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);

		/// <summary>
		/// The error counts and the dirty area count from here through GetDirtyAreaCount return
		/// long, a 64-bit integer on the managed side, so the native slots must return 64-bit
		/// values. The edge and junction counts that follow come back as BSTR text instead.
		/// </summary>
		long GetPointErrorCount(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);

		long GetLineErrorCount(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);

		long GetPolygonErrorCount(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);

		long GetNonSpatialErrorCount(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);

		long GetDirtyAreaCount(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetEdgeCount(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetJunctionCount(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetIsValidIndex(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);

		/// <summary>
		/// Returns a plain double and has no counterpart on the item service.
		/// </summary>
		double GetUNMinDirtyAreaSize(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);

		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<ArcGIS.Desktop.Internal.DesktopService.IUNRuleInterop>")]
		IUNRuleInterop[] GetUNRules(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);

		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<ArcGIS.Desktop.Internal.DesktopService.IUNDomainNetworkInterop>")]
		IUNDomainNetworkInterop[] GetUNDomainNetworks(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);

		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<ArcGIS.Desktop.Internal.DesktopService.IUNAttributeInterop>")]
		IUNAttributeInterop[] GetBaseNetworkAttributes(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);

		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<ArcGIS.Desktop.Internal.DesktopService.IUNAssignmentInterop>")]
		IUNAssignmentInterop[] GetBaseNetworkAssignments(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);

		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<ArcGIS.Desktop.Internal.DesktopService.IUNTerminalConfigurationInterop>")]
		IUNTerminalConfigurationInterop[] GetUNTerminalConfigurations(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);

		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<ArcGIS.Desktop.Internal.DesktopService.IUNCategoryInterop>")]
		IUNCategoryInterop[] GetUNCategories(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);

		/// <summary>
		/// Returns a raw IntPtr instead of a typed interface, so the marshaller creates no wrapper
		/// and does no conversion or reference handling for the result. The caller has to turn the
		/// pointer into a usable object itself.
		/// </summary>
		IntPtr GetUtilityNetwork(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string utilityNetworkLayerPath);

		[return: ComAliasName("ESRI.ArcGIS.ItemIndex.EsriCollectionT<ArcGIS.Desktop.Internal.DesktopService.IUNDiagramTemplateInterop>")]
		IUNDiagramTemplateInterop[] GetBaseNetworkDiagramTemplates(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);

		INativePropertySet GetBaseNetworkPropertySet(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);
		INativePropertySet GetTraceNetworkParticipatingClasses(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);
		IUNTraceConfigurationInterop[] GetBaseNetworkTraceConfigurations(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);
		/// <summary>
		/// Like GetUtilityNetwork, it returns an untyped IntPtr and takes no map path.
		/// </summary>
		IntPtr GetBaseNetworkDiagramManager(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath);
		/// <summary>
		/// Identifies the network by repository ID and layer path alone.
		/// </summary>
		bool HasTelecomDomain(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string layerPath);
		bool GetHasClusterKey(int repositoryID, [MarshalAs(UnmanagedType.BStr)] string mapPath, [MarshalAs(UnmanagedType.BStr)] string layerPath);
	}
    #endregion

    #region IUNTelecomObjectDivideCombinePolicyInterop

    /// <summary>
    /// Record with three BSTR fields: source name, field name and policy. Each is read and written
    /// through its own Get and Set methods.
    /// </summary>
    [ComImport]
    [Guid("86ACC0B5-2658-4B19-A639-9679145896EE")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1306:Field names should begin with lower-case letter", Justification = "Property naming needs to match UN rule object property naming to work with ArcObjects PropertySet APIs.")]
	internal interface IUNTelecomObjectDivideCombinePolicyInterop
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetSourceName();
		void SetSourceName([MarshalAs(UnmanagedType.BStr)] string sourceName);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetFieldName();
		void SetFieldName([MarshalAs(UnmanagedType.BStr)] string fieldName);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetPolicy();
		void SetPolicy([MarshalAs(UnmanagedType.BStr)] string policy);
	} 
    #endregion

    #region IUNTerminalConfigurationInterop

    /// <summary>
    /// Configuration record. Its ID is a 64-bit long, and every other field, including the creation
    /// time, is exchanged as BSTR text. The terminals and legal configurations each come back as a
    /// single string whose layout is set by the native side.
    /// </summary>
    [ComImport]
    [Guid("80A083A9-5675-4799-B514-0813DD60CB47")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1306:Field names should begin with lower-case letter", Justification = "Property naming needs to match UN rule object property naming to work with ArcObjects PropertySet APIs.")]
	internal interface IUNTerminalConfigurationInterop
	{
		long GetConfigurationId();
		void SetConfigurationId(long confId);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetConfigurationName();
		void SetConfigurationName([MarshalAs(UnmanagedType.BStr)] string confName);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetTraversabilityModel();
		void SetTraversabilityModel([MarshalAs(UnmanagedType.BStr)] string travesabilityModel);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetTerminals();
		void SetTerminals([MarshalAs(UnmanagedType.BStr)] string termSummary);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetLegalConfigurations();
		void SetLegalConfigurations([MarshalAs(UnmanagedType.BStr)] string legalConfigs);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetCreationTime();
		void SetCreationTime([MarshalAs(UnmanagedType.BStr)] string time);
	}

    #endregion

    #region IUNTierGroupInterop

    /// <summary>
    /// Holds only a tier group name and a creation time, both as BSTR text with Get and Set
    /// methods.
    /// </summary>
    [ComImport]
    [Guid("5AB87A67-6312-43E2-BACF-30227645411B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1306:Field names should begin with lower-case letter", Justification = "Property naming needs to match UN rule object property naming to work with ArcObjects PropertySet APIs.")]
	internal interface IUNTierGroupInterop
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetTierGroupName();
		void SetTierGroupName([MarshalAs(UnmanagedType.BStr)] string tierGroupName);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetCreationTime();
		void SetCreationTime([MarshalAs(UnmanagedType.BStr)] string time);
	}

    #endregion

    #region IUNTierInterop

    /// <summary>
    /// Tier record. Name, rank, topology type, disjoint-subnetwork flag, group name, subnetwork
    /// field name, update policy and creation time can be both read and written, while the
    /// valid-element lists, aggregated lines, diagram templates and trace configuration are
    /// read-only strings.
    /// </summary>
    [ComImport]
    [Guid("AB12BDB0-3D6A-4D70-A700-36B8F9F12528")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1306:Field names should begin with lower-case letter", Justification = "Property naming needs to match UN rule object property naming to work with ArcObjects PropertySet APIs.")]
	internal interface IUNTierInterop
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetTierName();
		void SetTierName([MarshalAs(UnmanagedType.BStr)] string tierName);
		/// <summary>
		/// The rank is a 64-bit long. TierTopologyType crosses as its underlying integer, so its
		/// numbering must match the native definition.
		/// </summary>
		long GetTierRank();
		void SetTierRank(long time);
		TierTopologyType GetTierTopologyType();
		void SetTierTopologyType(TierTopologyType topologyType);
		bool GetSupportDisjointSubnetwork();
		void SetSupportDisjointSubnetwork(bool supportDisjointSubnetwork);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetTierGroupName();
		void SetTierGroupName([MarshalAs(UnmanagedType.BStr)] string tierGroupkName);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetSubnetworkFieldName();
		void SetSubnetworkFieldName([MarshalAs(UnmanagedType.BStr)] string subnetworkFieldName);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetUpdateSubnetworkPolicy();
		void SetUpdateSubnetworkPolicy([MarshalAs(UnmanagedType.BStr)] string policy);
		/// <summary>
		/// From here through GetTraceConfiguration the getters have no matching setters, so these
		/// values can only be read through this interface.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetValidSubnetworkControllers();
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetValidDevices();
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetValidLines();
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetValidJunctions();
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetValidJunctionObjects();
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetValidEdgeObjects();
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetAggregatedLinesForSubnetLine();
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetDiagramTemplates();
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetTraceConfiguration();
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetCreationTime();
		void SetCreationTime([MarshalAs(UnmanagedType.BStr)] string time);
	}

    #endregion

    #region IUNTraceConfigurationInterop

    /// <summary>
    /// Trace configuration record with BSTR id, name, description, creator and tags. The creation
    /// time is read as a double but written as a BSTR, so the two directions use different
    /// representations.
    /// </summary>
    [ComImport]
    [Guid("8131EA12-EA69-4132-B88C-3266D48A3D2B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1306:Field names should begin with lower-case letter", Justification = "Property naming needs to match UN rule object property naming to work with ArcObjects PropertySet APIs.")]
	internal interface IUNTraceConfigurationInterop
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetId();
		void SetId([MarshalAs(UnmanagedType.BStr)] string id);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetTraceConfigurationName();
		void SetTraceConfigurationName([MarshalAs(UnmanagedType.BStr)] string categoryName);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetTraceConfigurationDescription();
		void SetTraceConfigurationDescription([MarshalAs(UnmanagedType.BStr)] string categoryName);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetTraceConfigurationCreator();
		void SetTraceConfigurationCreator([MarshalAs(UnmanagedType.BStr)] string categoryName);
		double GetCreationTime();
		void SetCreationTime([MarshalAs(UnmanagedType.BStr)] string time);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetTraceConfigurationTags();
		void SetTraceConfigurationTags([MarshalAs(UnmanagedType.BStr)] string traceConfigTags);

	}

	#endregion

	#region IUNWeightAssociationInterop

	
	/// <summary>
	/// Unlike the other interfaces in this file it is public, so code outside the assembly can see
	/// and cast to it, although EditorBrowsable still hides it from IntelliSense.
	/// </summary>
	[ComImport]
    [Guid("95901111-E961-4E1D-9EFF-53AD8F9FDBDD")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1306:Field names should begin with lower-case letter", Justification = "Property naming needs to match UN rule object property naming to work with ArcObjects PropertySet APIs.")]
	public interface IUNWeightAssociationInterop
	{
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetSourceName();
		void SetSourceName([MarshalAs(UnmanagedType.BStr)] string sourceName);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetFieldName();
		void SetFieldName([MarshalAs(UnmanagedType.BStr)] string fieldName);
		/// <summary>
		/// The weight ID is a 64-bit long, while the source, field and weight names travel as BSTR
		/// text.
		/// </summary>
		long GetWeightId();
		void SetWeightId(long wId);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetWeightName();
		void SetWeightName([MarshalAs(UnmanagedType.BStr)] string weightName);
	} 
    #endregion
}
