using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// The network dataset pages' way to the desktop service's network dataset schema service and
	/// to the item info helper's traffic feed queries.
	/// </summary>
	internal static class NetworkDatasetSchemaHelper
	{
		private static INetworkDatasetSchemaService _networkDatasetSchemaService;

		internal static INetworkDatasetSchemaService NetworkDatasetSchemaService => _networkDatasetSchemaService ??= ServiceManager.Find<INetworkDatasetSchemaService>();

		internal static Task<(string feedUrl, string errorMessage)> GetNDCandidateTrafficFeedGPServiceAuthorizedByCredentialsStatusInfoAsync(ArcGIS.Core.Internal.CIM.TrafficFeedGPService trafficFeedGPService)
			=> ItemInfoHelper.GetNDCandidateTrafficFeedGPServiceAuthorizedByCredentialsStatusInfoAsync(trafficFeedGPService);

		internal static Task<ArcGIS.Desktop.Internal.DesktopService.NDTrafficFeedGPServiceAuthorizationPortal[]> GetNDTrafficFeedGPServiceAuthorizationPortalsAsync(string usedPortalUrl, string usedTaskName, string hintTaskName)
			=> ItemInfoHelper.GetNDTrafficFeedGPServiceAuthorizationPortalsAsync(usedPortalUrl, usedTaskName, hintTaskName);
	}

	/// <summary>
	/// Makes the pages' schema structs: empty ones, and copies of the desktop service's structs.
	/// </summary>
	internal static class NDStructFactory
	{
		/// <summary>
		/// An empty source schema: no table, fields or subtypes, and -1 for the unknown indexes.
		/// </summary>
		internal static NDSchemaSource NDSchemaSourceFactory()
		{
			return new NDSchemaSource()
			{
				TableName = string.Empty,
				OIDBytes = -1,
				OtherControllerNetworkName = string.Empty,
				OtherControllerNetworkTypeName = string.Empty,
				FieldNames = System.Array.Empty<string>(),
				FieldTypes = System.Array.Empty<int>(),
				SubtypeFieldIndex = -1,
				DefaultSubtypeCodeIndex = -1,
				SubtypeNames = System.Array.Empty<string>(),
				SubtypeCodes = System.Array.Empty<int>(),
				TimeZoneEncodedValues = System.Array.Empty<string>(),
			};
		}

		internal static NDTrafficFeedGPServiceAuthorizationPortal NDTrafficFeedGPServiceAuthorizationPortalFactory()
		{
			return new NDTrafficFeedGPServiceAuthorizationPortal()
			{
				PortalUrl = string.Empty,
				TrafficDataServiceUrl = string.Empty,
				TrafficFeedUrl = string.Empty,
				AuthorizedTaskNames = System.Array.Empty<string>(),
				DefaultTaskName = string.Empty,
				OrganizationName = string.Empty,
				ErrorMessage = string.Empty,
			};
		}

		internal static NDTrafficFeedGPServiceAuthorizationPortal NDTrafficFeedGPServiceAuthorizationPortalFactory(ArcGIS.Desktop.Internal.DesktopService.NDTrafficFeedGPServiceAuthorizationPortal interop)
		{
			return new NDTrafficFeedGPServiceAuthorizationPortal()
			{
				PortalUrl = interop.PortalUrl ?? string.Empty,
				TrafficDataServiceUrl = interop.TrafficDataServiceUrl ?? string.Empty,
				TrafficFeedUrl = interop.TrafficFeedUrl ?? string.Empty,
				AuthorizedTaskNames = interop.AuthorizedTaskNames ?? System.Array.Empty<string>(),
				DefaultTaskName = interop.DefaultTaskName ?? string.Empty,
				IsUsedAuthorizationPortal = interop.IsUsedAuthorizationPortal,
				IsManaged = interop.IsManaged,
				IsActive = interop.IsActive,
				IsSignedOn = interop.IsSignedOn,
				OrganizationName = interop.OrganizationName ?? string.Empty,
				ErrorCode = interop.ErrorCode,
				ErrorSubCode = interop.ErrorSubCode,
				ErrorMessage = interop.ErrorMessage ?? string.Empty,
			};
		}
	}

	/// <summary>
	/// Reads the network dataset's customization (its custom evaluators and directions), stored as
	/// JSON under the "Customization" key of the dataset's properties.
	/// </summary>
	internal static class CustomizationPropertyDefinition
	{
		/// <summary>
		/// Null when the dataset has no customization or it cannot be read.
		/// </summary>
		internal static Customization QueryCustomization(ArcGIS.Core.Internal.CIM.DENetworkDataset deNDS, ESRI.ArcGIS.ItemIndex.ItemInfoValue? schemaItemInfoValue)
		{
			var propKey = NetworkDatasetSchemaProps.QueryPropKeyName(NetworkDatasetReadCoreSchemaPropKeyEnum.CustomizationsJson);
			var json = System.Linq.Enumerable.FirstOrDefault(deNDS?.Properties?.PropertyArray ?? System.Array.Empty<ArcGIS.Core.Internal.CIM.PropertySetProperty>(), psp => psp.Key == propKey)?.Value as string;
			if (string.IsNullOrWhiteSpace(json))
				return null;
			try
			{
				var customization = new Customization();
				Newtonsoft.Json.JsonConvert.PopulateObject(json, customization);
				return customization;
			}
			catch (System.Exception ex)
			{
				ExceptionLogger.Log(ex);
				return null;
			}
		}
	}
}
