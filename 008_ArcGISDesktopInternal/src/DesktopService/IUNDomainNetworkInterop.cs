/*
 * Get/set COM record for a domain network. It holds names, creation time, release, structure and
 * telecom flags, tier definition, controller type, trace configuration and circuit options. It
 * also returns arrays of child records for sources, tier groups, tiers, color sets, color schemes,
 * divide and combine policies and wavelength schemes. No collection has a setter here.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	[Guid("6565679F-1815-4B01-BF49-3867C2407FAF")]
	[ComImport]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IUNDomainNetworkInterop
	{
		string GetDomainNetworkName();
		void SetDomainNetworkName(string domainNetworkName);

		string GetDomainNetworkAliasName();
		void SetDomainNetworkAliasName(string domainNetworkAliasName);

		string GetCreationTime();
		void SetCreationTime(string time);

		string GetReleaseNumber();
		void SetReleaseNumber(string release);

		bool GetIsStructureNetwork();
		void SetIsStructureNetwork(bool isStructureNetwork);

		bool GetIsTelecomNetwork();
		void SetIsTelecomNetwork(bool isTelecomNetwork);

		TierDefinition GetTierDefinition();
		void SetTierDefinition(TierDefinition tierDefinition);

		string GetSubnetworkControllerType();
		void SetSubnetworkControllerType(string subnetworkControllerType);

		IUNNetworkSourceInterop[] GetNetworkSources();
		IUNTierGroupInterop[] GetTierGroups();
		IUNTierInterop[] GetTiers();
		IUNColorSetInterop[] GetColorSets();
		IUNColorSchemeInterop[] GetColorSchemes();

		bool GetShareCircuitLocations();
		void SetShareCircuitLocations(bool shareCircuitLocations);

		bool GetImportCircuitsAsClean();
		void SetImportCircuitsAsClean(bool importCircuitsAsClean);

		string GetTraceConfiguration();
		void SetTraceConfiguration(string traceConfiguration);

		/// <summary>
		/// User attributes can only be read here, as one string.
		/// </summary>
		string GetUserAttributes();

		IUNTelecomObjectDivideCombinePolicyInterop[] GetDividePolicies();
		IUNTelecomObjectDivideCombinePolicyInterop[] GetCombinePolicies();
		IUNWavelengthSchemeInterop[] GetWavelengthSchemes();
	}
}
