/*
 * Decides whether a catalog item, path or URL can back a 3D tiles layer or a Gaussian splat layer.
 * The item overloads reject raster products and pass the catalog path with service type None. The
 * string overloads apply quick checks on service type, http prefix and file extension before
 * asking the map authoring service to confirm.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Linq;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping.Tiles3D
{
	public static partial class Tiles3DLayerUtilities
	{
		/// <summary>
		/// Quick check mechanism for ItemInfoValue.
		/// </summary>				
		public static bool Is3DTilesDataSource(ItemInfoValue iiv)
		{
			if (iiv.typeID == "raster_product")
			{
				return false;
			}

			return Is3DTilesDataSource(iiv.catalogPath, AddDataServiceType.None);
		}

		public static bool Is3DTilesDataSource(string uri, AddDataServiceType? serviceType)
		{
			// An explicit Tiles3D service type goes straight to the service, even for a null or
			// empty uri.
			if (serviceType == AddDataServiceType.Tiles3D)
			{
				return MappingModule.Current.MapAuthoringService.IsDataSourceForTiles3DLayer(uri);
			}

			if (!string.IsNullOrEmpty(uri))
			{
				// Here the URL qualifies only if it contains 3DTilesServer and the service
				// confirms it. An http URL with any other service type, including None, returns
				// false.
				if (serviceType == AddDataServiceType.ArcGISServiceSupportsCustomParameters)
				{
					return (uri.Contains("3DTilesServer") && MappingModule.Current.MapAuthoringService.IsDataSourceForTiles3DLayer(uri));
				}
				else
				{
					// handle file paths
					if (!Utilities.DoesPathStartWithHttp(uri))
					{
						// Surrounding whitespace and quotes are removed first. For example,
						// "scene.3tz" with its quotes becomes scene.3tz, which passes the
						// case-sensitive extension test, while scene.JSON does not.
						var uriTrimmed = uri.Trim().Trim('"');
						return ((uriTrimmed.EndsWith(".json") || uriTrimmed.EndsWith(".3tz")) && MappingModule.Current.MapAuthoringService.IsDataSourceForTiles3DLayer(uriTrimmed));
					}
				}
			}

			return false;
		}

		public static bool IsGaussianSplatDataSource(ItemInfoValue iiv)
		{
			if (iiv.typeID == "raster_product")
			{
				return false;
			}

			return IsGaussianSplatDataSource(iiv.catalogPath, AddDataServiceType.None);
		}

		public static bool IsGaussianSplatDataSource(string uri, AddDataServiceType? serviceType)
		{
			// Unlike Is3DTilesDataSource, serviceType is not consulted, and http URLs go to the
			// service with no extension check.
			if (!Utilities.DoesPathStartWithHttp(uri))
			{
				var uriTrimmed = uri.Trim().Trim('"');
				return ((uriTrimmed.EndsWith(".json") || uriTrimmed.EndsWith(".3tz")) && MappingModule.Current.MapAuthoringService.IsDataSourceForGaussianSplatLayer(uriTrimmed));
			}
			return MappingModule.Current.MapAuthoringService.IsDataSourceForGaussianSplatLayer(uri);
		}
	}
}
