/*
 * COM service behind network dataset schema editing. It reports customization errors for
 * evaluators and directions on an item passed by ref, and maps evaluator class IDs to display
 * names. It also lists unit descriptions and directions mapping items, and queries traffic feed
 * portals and the status of a candidate feed.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	[Guid("7F941B89-C26F-4061-80DE-2789883EE860")]
	[ComImport]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface INetworkDatasetSchemaService
	{
		string[] GetNetworkDatasetEvaluatorsCustomizationErrors(ref ItemInfoValue itemInfoValue,
			string attribute);

		string[] GetNetworkDatasetDirectionsCustomizationErrors(ref ItemInfoValue itemInfoValue);

		/// <summary>
		/// Class IDs travel as strings, not Guid values, and the returned array holds the display
		/// names computed for them.
		/// </summary>
		string[] GetNetworkEvaluatorInternalDisplayNames(string[] evaluatorTypeCLSIDs);

		INativePropertySet GetRestrictionUsageParameterDomainItems();

		void QueryLinearUnitsEnumDescriptions(
			out esriUnits[] linearUnitsEnums,
			out string[] pluralNames,
			out string[] abbreviatedNames);

		void QueryNetworkAttributeUnitsDescriptions(
			out esriNetworkAttributeUnits[] networkAttributeUnits,
			out string[] pluralNames,
			out string[] abbreviatedNames);

		/// <summary>
		/// Both out arrays hold interface pointers to the read-only mapping records, which are read
		/// through their getters.
		/// </summary>
		void QueryNetworkDirectionsMappingSchemaItems(
		   out INDSchemaDirectionsAttributeMappingInterop[] ndSchemaDirectionsAttributeMappingInteropArray,
		   out INDSchemaSourceDirectionsFieldMappingInterop[] ndSchemaSourceDirectionsFieldMappingInteropArray);

		INDTrafficFeedGPServiceAuthorizationPortalInterop[] GetNDTrafficFeedGPServiceAuthorizationPortals(
			string usedPortalUrl,
		   string usedTaskName,
		   string hintTaskName);

		/// <summary>
		/// The results come back only through two out strings rather than a return value, so read
		/// both after the call.
		/// </summary>
		void GetNDCandidateTrafficFeedGPServiceAuthorizedByCredentialsStatusInfo(
		   string gpServiceName,
		   string gpTaskName,
		   string xmlConnectionProps,
		   out string trafficFeedUrl,
		   out string errorMessage);
	}
}
