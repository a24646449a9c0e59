using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using ArcGIS.Core.Geometry;
using System.Collections;

namespace ArcGIS.Desktop.Core.Portal
{
	/// <summary>
	/// Encapsulates parameters for a portal query.
	/// </summary>
	public class PortalQueryParameters
	{
		/// <summary>
		/// Defaults match the values SearchQuery leaves out of the string: start 1, limit 10,
		/// ascending; changing them here without changing SearchQuery makes those defaults silently
		/// differ from what is sent.
		/// </summary>
		internal PortalQueryParameters()
		{
			this.SortOrder = PortalQuerySortOrder.Ascending;
			this.StartIndex = 1;
			this.Limit = 10;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PortalQueryParameters" /> class.
		/// </summary>
		/// <param name="query">A text string that is used to filter items that match the query.</param>
		public PortalQueryParameters(string query)
			: this()
		{
			this.Query = query;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PortalQueryParameters" /> class.
		/// </summary>
		/// <param name="query">A text string that is used to filter items that match the query.</param>
		/// <param name="limit">The maximum number of portal items to return.</param>
		public PortalQueryParameters(string query, int limit)
			: this()
		{
			this.Query = query;
			this.Limit = limit;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PortalQueryParameters" /> class.
		/// </summary>
		/// <param name="boundingBox">The bounding box of the map area within which to look for items.</param>
		public PortalQueryParameters(Envelope boundingBox)
			: this()
		{
			this.BoundingBox = boundingBox;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PortalQueryParameters" /> class.
		/// </summary>
		/// <param name="query">A text string that is used to filter items that match the query.</param>
		/// <param name="boundingBox">The bounding box of the map area within which to look for items.</param>
		public PortalQueryParameters(string query, Envelope boundingBox)
			: this(query)
		{
			this.BoundingBox = boundingBox;
		}

		/// <summary>
		/// Creates portal query parameters that can be used to retrieve portal items of a specific type.
		/// </summary>
		/// <param name="type">The <see cref="PortalItemType"/> of the portal items to query for.</param>
		/// <param name="search">A text string to search for in the item's title and tags.</param>
		/// <returns>The <see cref="PortalQueryParameters"/> that are ready to be used in a portal query.</returns>
		public static PortalQueryParameters CreateForItemsOfType(PortalItemType type, string search = "")
		{
			// Unknown has no string form, so PortalItemTypeToString would throw on it; rejecting
			// it here gives a clearer argument error.
			if (type == PortalItemType.Unknown)
			{
				throw new ArgumentOutOfRangeException(nameof(type));
			}

			return new PortalQueryParameters(CreateQueryString(new PortalItemType[] { type }, "", "", "", "", search));
		}

		/// <summary>
		/// Creates portal query parameters that can be used to retrieve portal items of a specific type in a specific group.
		/// </summary>
		/// <param name="type">The <see cref="PortalItemType"/> of the portal items to query for.</param>
		/// <param name="groupId">A string representation of the unique group identifier to search.</param>
		/// <param name="search">A text string to search for in the item's title and tags.</param>
		/// <returns>The <see cref="PortalQueryParameters"/> that are ready to be used in a portal query.</returns>
		public static PortalQueryParameters CreateForItemsOfTypeInGroup(PortalItemType type, string groupId, string search = "")
		{
			if (type == PortalItemType.Unknown)
			{
				throw new ArgumentOutOfRangeException(nameof(type));
			}

			// Null and empty are both rejected, because CreateQueryString skips an empty group and
			// the query would then match every group.
			if (String.IsNullOrEmpty(groupId))
			{
				throw new ArgumentNullException(nameof(groupId));
			}

			return new PortalQueryParameters(CreateQueryString(new PortalItemType[] { type }, "", groupId, "", "", search));
		}

		/// <summary>
		/// Creates portal query parameters that can be used to retrieve portal items within a specific group.
		/// </summary>
		/// <param name="groupId">A string representation of the unique group identifier to search.</param>
		/// <returns>The <see cref="PortalQueryParameters"/> that are ready to be used in a portal query.</returns>
		public static PortalQueryParameters CreateForItemsInGroup(string groupId)
		{
			// An empty group id would drop the group clause entirely and return all items, so it
			// is rejected up front.
			if (String.IsNullOrEmpty(groupId))
			{
				throw new ArgumentNullException(nameof(groupId));
			}

			return new PortalQueryParameters(CreateQueryString(null, "", groupId, "", "", ""));
		}

		/// <summary>
		/// Creates portal query parameters that can be used to retrieve portal items with a specific identifier.
		/// </summary>
		/// <param name="itemId">A string representation of the unique portal item identifier to search for.</param>
		/// <returns>The <see cref="PortalQueryParameters"/> that are ready to be used in a portal query.</returns>
		public static PortalQueryParameters CreateForItemsWithId(string itemId)
		{
			// An empty id would leave only "created:>0", which matches everything instead of one
			// item.
			if (String.IsNullOrEmpty(itemId))
			{
				throw new ArgumentNullException(nameof(itemId));
			}

			return new PortalQueryParameters(CreateQueryString(null, itemId, "", "", "", ""));
		}

		/// <summary>
		/// Creates portal query parameters that can be used to retrieve portal items with a specific owner.
		/// </summary>
		/// <param name="owner">A string representation of the unique portal user identifier of the owner of whose items are to be searched for.</param>
		/// <returns>The <see cref="PortalQueryParameters"/> that are ready to be used in a portal query.</returns>
		public static PortalQueryParameters CreateForItemsWithOwner(string owner)
		{
			// An empty owner would drop the owner clause and return items from all users, so it is
			// rejected.
			if (String.IsNullOrEmpty(owner))
			{
				throw new ArgumentNullException(nameof(owner));
			}

			return new PortalQueryParameters(CreateQueryString(null, "", "", owner, "", ""));
		}

		/// <summary>
		/// Creates portal query parameters that can be used to retrieve portal items with a specific type with a specific owner.
		/// </summary>
		/// <param name="type">The <see cref="PortalItemType"/> of the portal items to query for.</param>
		/// <param name="owner">A string representation of the unique portal user identifier of the owner of whose items are to be searched for.</param>
		/// <param name="search">A text string to search for in the item's title and tags.</param>
		/// <returns>The <see cref="PortalQueryParameters"/> that are ready to be used in a portal query.</returns>
		public static PortalQueryParameters CreateForItemsOfTypeWithOwner(PortalItemType type, string owner, string search = "")
		{
			if (type == PortalItemType.Unknown)
			{
				throw new ArgumentOutOfRangeException(nameof(type));
			}
			// Both type and owner are required here; the search text stays optional.
			if (String.IsNullOrEmpty(owner))
			{
				throw new ArgumentNullException(nameof(owner));
			}

			return new PortalQueryParameters(CreateQueryString(new PortalItemType[] { type }, "", "", owner, "", search));
		}

		/// <summary>
		/// Creates portal query parameters that can be used to retrieve portal items of multiple item types with an optional owner.
		/// </summary>
		/// <param name="types">The types of the items to query for.</param>
		/// <param name="owner">A string representation of the unique portal user identifier of the owner of whose items are to be searched for. If not specified
		/// portal items of the specified types from all users matching the filters are returned.</param>
		/// <param name="groupId">A string representation of the unique group identifier to search. If not specified portal items of the specified types
		/// are returned regardless of group.</param>
		/// <param name="search">A text string to search for in the item's title and tags.</param>
		/// <returns>The <see cref="PortalQueryParameters"/> that are ready to be used in a portal query.</returns>
		public static PortalQueryParameters CreateForItemsOfTypes(IEnumerable<PortalItemType> types, string owner = "", string groupId = "", string search = "")
		{
			// At least one type other than Unknown is required; a list of only Unknown values
			// would leave no type clause after filtering and the query would match all types.
			if (types == null || !types.Any(t => t != PortalItemType.Unknown))
			{
				throw new ArgumentNullException(nameof(types));
			}

			// Owner and groupId are optional here: an empty value simply adds no clause.
			return new PortalQueryParameters(CreateQueryString(types, "", groupId, owner, "", search));
		}

		/// <summary>
		/// Joins the filters with AND in a fixed order: type, id, group, owner, title, then free
		/// search. For example, a Web Map type with owner "u1" and search "roads" gives:
		/// type:(+"Web Map" -"Web Mapping Application") AND owner:"u1" AND (roads).
		/// </summary>
		static string CreateQueryString(IEnumerable<PortalItemType> types = null, string itemId = "", string groupId = "", string owner = "", string title = "", string search = "")
		{
			string query = String.Empty;

			// Unknown entries are dropped so they never reach PortalItemTypeToString, which would
			// throw on them.
			var typesArray = types?.Where(t => t != PortalItemType.Unknown)?.ToArray();
			if (typesArray != null && typesArray.Any())
			{
				string typesString = String.Empty;
				foreach (var type in typesArray)
				{
					if (typesString.Length > 0)
					{
						typesString += " OR ";
					}

					// Matching "Web Map" also matches items typed "Web Mapping Application", so
					// that type is excluded unless the caller asked for it too; the check uses the
					// unfiltered types list.
					if (type == PortalItemType.WebMap && !types.Contains(PortalItemType.WebMappingApplication))
					{
						var webMapType = PortalItemTypeToString(type);
						var webmappingAppType = PortalItemTypeToString(PortalItemType.WebMappingApplication);
						typesString += $"(+\"{webMapType}\" -\"{webmappingAppType}\")";
					}
					else if (type == PortalItemType.FeatureCollection && !types.Contains(PortalItemType.FeatureCollectionTemplate))
					{
						var featureCollectionType = PortalItemTypeToString(type);
						var featureCollectionTemplateType = PortalItemTypeToString(PortalItemType.FeatureCollectionTemplate);
						typesString += $"(+\"{featureCollectionType}\" -\"{featureCollectionTemplateType}\")";
					}
					else
						typesString += "\"" + PortalItemTypeToString(type) + "\"";
				}

				// Several types are wrapped in parentheses so their ORs stay grouped when AND
				// clauses follow.
				query += typesArray.Length > 1 ? "type:" + '(' + typesString + ')' : "type:" + typesString;
			}

			if (!String.IsNullOrEmpty(itemId))
			{
				if (query.Length > 0)
				{
					query += " AND ";
				}

				// Values are quoted as given and not escaped, so a value containing a double quote
				// changes the query.
				query += "id:\"" + itemId + "\"";
			}

			if (!String.IsNullOrEmpty(groupId))
			{
				if (query.Length > 0)
				{
					query += " AND ";
				}

				query += "group:\"" + groupId + "\"";
			}

			if (!String.IsNullOrEmpty(owner))
			{
				if (query.Length > 0)
				{
					query += " AND ";
				}

				query += "owner:\"" + owner + "\"";
			}

			if (!String.IsNullOrEmpty(title))
			{
				if (query.Length > 0)
				{
					query += " AND ";
				}

				query += "title:\"" + title + "\"";
			}

			// The free search is parenthesised so any OR inside it cannot escape the AND with the
			// earlier filters; on its own it is used unchanged.
			if (!string.IsNullOrEmpty(search))
			{
				if (query.Length > 0)
				{
					query += " AND (" + search + ")";
				}
				else
				{
					query = search;
				}
			}

			// An empty q is replaced by a clause that matches every item, so the request always
			// carries a filter.
			if (String.IsNullOrEmpty(query))
			{
				// no query filter was found.
				// so add created:>0 which basically means everything
				query = "created:>0";
			}

			return query;
		}

		// This is the total set of allowable sort fields from the Portal API
		internal static List<string> _validSortFields = new List<string>()
		{
			"title",
			"created",
			"type",
			"owner",
			"modified",
			"avgRating",
			"numRatings",
			"numComments",
			"numViews"
		};

		/// <summary>
		/// Maps each type to the name the portal uses in type: filters; the spelling and case must
		/// match the portal exactly, e.g. "netCDF" and "Raster function template". Any value
		/// without a case, including Unknown, throws.
		/// </summary>
		internal static string PortalItemTypeToString(PortalItemType portalType)
		{
			switch (portalType)
			{
				case PortalItemType.ElraVoAddIn: return "ArcGIS Pro Add In";
				case PortalItemType.ElraVoConfiguration: return "ArcGIS Pro Configuration";
				case PortalItemType.ArcPadPackage: return "ArcPad Package";
				case PortalItemType.Application: return "Application";
				case PortalItemType.AppBuilderExtension: return "AppBuilder Extension";
				case PortalItemType.AppBuilderWidgetPackage: return "AppBuilder Widget Package";
				case PortalItemType.BasemapPackage: return "Basemap Package";
				case PortalItemType.BigDataFileShare: return "Big Data File Share";
				case PortalItemType.CADDrawing: return "CAD Drawing";
				case PortalItemType.CSV: return "CSV";
				case PortalItemType.CSVCollection: return "CSV Collection";
				case PortalItemType.CityEngineWebScene: return "CityEngine Web Scene";
				case PortalItemType.CodeAttachment: return "Code Attachment";
				case PortalItemType.CodeSample: return "Code Sample";
				case PortalItemType.ColorSet: return "Color Set";
				case PortalItemType.Dashboard: return "Dashboard";
				case PortalItemType.DesktopAddIn: return "Desktop Add In";
				case PortalItemType.DesktopApplication: return "Desktop Application";
				case PortalItemType.DesktopApplicationTemplate: return "Desktop Application Template";
				case PortalItemType.DesktopStyle: return "Desktop Style";
				case PortalItemType.DocumentLink: return "Document Link";
				case PortalItemType.ExplorerAddIn: return "Explorer Add In";
				case PortalItemType.ExplorerLayer: return "Explorer Layer";
				case PortalItemType.ExplorerMap: return "Explorer Map";
				case PortalItemType.FeatureCollection: return "Feature Collection";
				case PortalItemType.FeatureCollectionTemplate: return "Feature Collection Template";
				case PortalItemType.FeatureService: return "Feature Service";
				case PortalItemType.FileGeodatabase: return "File Geodatabase";
				case PortalItemType.Form: return "Form";
				case PortalItemType.GeocodingService: return "Geocoding Service";
				case PortalItemType.GeodataService: return "Geodata Service";
				case PortalItemType.GeometryService: return "Geometry Service";
				case PortalItemType.GeoprocessingPackage: return "Geoprocessing Package";
				case PortalItemType.GeoprocessingPackageProVersion: return "Geoprocessing Package (Pro version)";
				case PortalItemType.GeoprocessingSample: return "Geoprocessing Sample";
				case PortalItemType.GeoprocessingService: return "Geoprocessing Service";
				case PortalItemType.GlobeDocument: return "Globe Document";
				case PortalItemType.GlobeService: return "Globe Service";
				case PortalItemType.HubInitiative: return "Hub Initiative";
				case PortalItemType.HubSiteApplication: return "Hub Site Application";
				case PortalItemType.HubPage:return "Hub Page";
				case PortalItemType.Image: return "Image";
				case PortalItemType.ImageCollection: return "Image Collection";
				case PortalItemType.ImageService: return "Image Service";
				case PortalItemType.InsightsModel: return "Insights Model";
				case PortalItemType.InsightsPage: return "Insights Page";
				case PortalItemType.InsightsWorkbook: return "Insights Workbook";
				case PortalItemType.IWorkKeynote: return "iWork Keynote";
				case PortalItemType.IWorkNumbers: return "iWork Numbers";
				case PortalItemType.IWorkPages: return "iWork Pages";
				case PortalItemType.KML: return "KML";
				case PortalItemType.KMLCollection: return "KML Collection";
				case PortalItemType.Layer: return "Layer";
				case PortalItemType.LayerPackage: return "Layer Package";
				case PortalItemType.Layout: return "Layout";
				case PortalItemType.LocatorPackage: return "Locator Package";
				case PortalItemType.MapArea: return "Map Area";
				case PortalItemType.MapDocument: return "Map Document";
				case PortalItemType.MapPackage: return "Map Package";
				case PortalItemType.MapService: return "Map Service";
				case PortalItemType.MapTemplate: return "Map Template";
				case PortalItemType.MicrosoftExcel: return "Microsoft Excel";
				case PortalItemType.MicrosoftPowerpoint: return "Microsoft Powerpoint";
				case PortalItemType.MicrosoftWord: return "Microsoft Word";
				case PortalItemType.MobileApplication: return "Mobile Application";
				case PortalItemType.MobileBasemapPackage: return "Mobile Basemap Package";
				case PortalItemType.MobileMapPackage: return "Mobile Map Package";
				case PortalItemType.NativeApplication: return "Native Application";
				case PortalItemType.NativeApplicationInstaller: return "Native Application Installer";
				case PortalItemType.NativeApplicationTemplate: return "Native Application Template";
				case PortalItemType.NetCDF: return "netCDF";
				case PortalItemType.NetworkAnalysisService: return "Network Analysis Service";
				case PortalItemType.OperationView: return "Operation View";
				case PortalItemType.OperationsDashboardAddIn: return "Operations Dashboard Add In";
				case PortalItemType.OperationsDashboardExtension: return "Operations Dashboard Extension";
				case PortalItemType.PDF: return "PDF";
				case PortalItemType.ProjectPackage: return "Project Package";
				case PortalItemType.ProjectTemplate: return "Project Template";
				case PortalItemType.ProMap: return "Pro Map";
				case PortalItemType.ProProject: return "Pro Project";
				case PortalItemType.PublishedMap: return "Published Map";
				case PortalItemType.RasterFunctionTemplate: return "Raster function template";
				case PortalItemType.RelationalDatabaseConnection: return "Relational Database Connection";
				case PortalItemType.ReportTemplate: return "Report Template";
				case PortalItemType.RulePackage: return "Rule Package";
				case PortalItemType.SceneDocument: return "Scene Document";
				case PortalItemType.ScenePackage: return "Scene Package";
				case PortalItemType.SceneService: return "Scene Service";
				case PortalItemType.ServiceDefinition: return "Service Definition";
				case PortalItemType.ShapeFile: return "Shapefile";
				case PortalItemType.StatisticalDataCollection: return "Statistical Data Collection";
				case PortalItemType.StreamService: return "Stream Service";
				case PortalItemType.SQLiteGeodatabase: return "SQLite Geodatabase";
				case PortalItemType.SuitabilityModel: return "Suitability Model";
				case PortalItemType.SuitabilityModelTemplate: return "Suitability model template";
				case PortalItemType.SymbolSet: return "Symbol Set";
				case PortalItemType.TaskFile: return "Task File";
				case PortalItemType.TilePackage: return "Tile Package";
				case PortalItemType.VectorTilePackage: return "Vector Tile Package";
				case PortalItemType.VectorTileService: return "Vector Tile Service";
				case PortalItemType.VisioDocument: return "Visio Document";
				case PortalItemType.Vr360Experience: return "360 VR Experience";
				case PortalItemType.WFS: return "WFS";
				case PortalItemType.WMS: return "WMS";
				case PortalItemType.WMTS: return "WMTS";
				case PortalItemType.WebLinkChart: return "Web Link Chart";
				case PortalItemType.WebMap: return "Web Map";
				case PortalItemType.WebMappingApplication: return "Web Mapping Application";
				case PortalItemType.WebScene: return "Web Scene";
				case PortalItemType.WindowsMobilePackage: return "Windows Mobile Package";
				case PortalItemType.WorkflowManagerPackage: return "Workflow Manager Package";
				case PortalItemType.WorkflowManagerService: return "Workflow Manager Service";
				case PortalItemType.WorkforceProject: return "Workforce Project";
				default: throw new ArgumentException($"Invalid type {portalType}");
			}
		}

		/// <summary>
		/// Reverse of PortalItemTypeToString, but it is many-to-one: "Style" maps to DesktopStyle
		/// and every "Scene Layer" variant maps to SceneService, so a round trip does not always
		/// return the same string. The match is case-sensitive, and unmatched or null input gives
		/// Unknown instead of throwing.
		/// </summary>
		internal static PortalItemType PortalItemTypeFromString(string portalType)
		{
			switch (portalType)
			{
				case "ArcGIS Pro Add In": return PortalItemType.ElraVoAddIn;
				case "ArcGIS Pro Configuration": return PortalItemType.ElraVoConfiguration;
				case "ArcPad Package": return PortalItemType.ArcPadPackage;
				case "Application": return PortalItemType.Application;
				case "AppBuilder Extension": return PortalItemType.AppBuilderExtension;
				case "AppBuilder Widget Package": return PortalItemType.AppBuilderWidgetPackage;
				case "Basemap Package": return PortalItemType.BasemapPackage;
				case "Big Data File Share": return PortalItemType.BigDataFileShare;
				case "CAD Drawing": return PortalItemType.CADDrawing;
				case "CSV": return PortalItemType.CSV;
				case "CSV Collection": return PortalItemType.CSVCollection;
				case "CityEngine Web Scene": return PortalItemType.CityEngineWebScene;
				case "Code Attachment": return PortalItemType.CodeAttachment;
				case "Code Sample": return PortalItemType.CodeSample;
				case "Color Set": return PortalItemType.ColorSet;
				case "Dashboard": return PortalItemType.Dashboard;
				case "Desktop Add In": return PortalItemType.DesktopAddIn;
				case "Desktop Application": return PortalItemType.DesktopApplication;
				case "Desktop Application Template": return PortalItemType.DesktopApplicationTemplate;
				case "Desktop Style": return PortalItemType.DesktopStyle;
				case "Style": return PortalItemType.DesktopStyle;
				case "Document Link": return PortalItemType.DocumentLink;
				case "Explorer Add In": return PortalItemType.ExplorerAddIn;
				case "Explorer Layer": return PortalItemType.ExplorerLayer;
				case "Explorer Map": return PortalItemType.ExplorerMap;
				case "Feature Collection": return PortalItemType.FeatureCollection;
				case "Feature Collection Template": return PortalItemType.FeatureCollectionTemplate;
				case "Feature Service": return PortalItemType.FeatureService;
				case "File Geodatabase": return PortalItemType.FileGeodatabase;
				case "Form": return PortalItemType.Form;
				case "Geocoding Service": return PortalItemType.GeocodingService;
				case "Geodata Service": return PortalItemType.GeodataService;
				case "Geometry Service": return PortalItemType.GeometryService;
				case "Geoprocessing Package": return PortalItemType.GeoprocessingPackage;
				case "Geoprocessing Package (Pro version)": return PortalItemType.GeoprocessingPackageProVersion;
				case "Geoprocessing Sample": return PortalItemType.GeoprocessingSample;
				case "Geoprocessing Service": return PortalItemType.GeoprocessingService;
				case "Globe Document": return PortalItemType.GlobeDocument;
				case "Globe Service": return PortalItemType.GlobeService;
				case "Hub Initiative": return PortalItemType.HubInitiative;
				case "Hub Site Application": return PortalItemType.HubSiteApplication;
				case "Hub Page": return PortalItemType.HubPage;
				case "Image": return PortalItemType.Image;
				case "Image Collection": return PortalItemType.ImageCollection;
				case "Image Service": return PortalItemType.ImageService;
				case "Insights Model": return PortalItemType.InsightsModel;
				case "Insights Page": return PortalItemType.InsightsPage;
				case "Insights Workbook": return PortalItemType.InsightsWorkbook;
				case "iWork Keynote": return PortalItemType.IWorkKeynote;
				case "iWork Numbers": return PortalItemType.IWorkNumbers;
				case "iWork Pages": return PortalItemType.IWorkPages;
				case "KML": return PortalItemType.KML;
				case "KML Collection": return PortalItemType.KMLCollection;
				case "Layer": return PortalItemType.Layer;
				case "Layer Package": return PortalItemType.LayerPackage;
				case "Layout": return PortalItemType.Layout;
				case "Locator Package": return PortalItemType.LocatorPackage;
				case "Map Area": return PortalItemType.MapArea;
				case "Map Document": return PortalItemType.MapDocument;
				case "Map Package": return PortalItemType.MapPackage;
				case "Map Service": return PortalItemType.MapService;
				case "Map Template": return PortalItemType.MapTemplate;
				case "Microsoft Excel": return PortalItemType.MicrosoftExcel;
				case "Microsoft Powerpoint": return PortalItemType.MicrosoftPowerpoint;
				case "Microsoft Word": return PortalItemType.MicrosoftWord;
				case "Mobile Application": return PortalItemType.MobileApplication;
				case "Mobile Basemap Package": return PortalItemType.MobileBasemapPackage;
				case "Mobile Map Package": return PortalItemType.MobileMapPackage;
				case "Native Application": return PortalItemType.NativeApplication;
				case "Native Application Installer": return PortalItemType.NativeApplicationInstaller;
				case "Native Application Template": return PortalItemType.NativeApplicationTemplate;
				case "netCDF": return PortalItemType.NetCDF;
				case "Network Analysis Service": return PortalItemType.NetworkAnalysisService;
				case "Operation View": return PortalItemType.OperationView;
				case "Operations Dashboard Add In": return PortalItemType.OperationsDashboardAddIn;
				case "Operations Dashboard Extension": return PortalItemType.OperationsDashboardExtension;
				case "PDF": return PortalItemType.PDF;
				case "Project Package": return PortalItemType.ProjectPackage;
				case "Project Template": return PortalItemType.ProjectTemplate;
				case "Pro Map": return PortalItemType.ProMap;
				case "Pro Project": return PortalItemType.ProProject;
				case "Published Map": return PortalItemType.PublishedMap;
				case "Raster function template": return PortalItemType.RasterFunctionTemplate;
				case "Relational Database Connection": return PortalItemType.RelationalDatabaseConnection;
				case "Report Template": return PortalItemType.ReportTemplate;
				case "Rule Package": return PortalItemType.RulePackage;
				case "Scene Document": return PortalItemType.SceneDocument;
				case "Scene Package": return PortalItemType.ScenePackage;
				case "Scene Service": return PortalItemType.SceneService;
				case "Scene Layer": return PortalItemType.SceneService;
				case "Scene Layer - Point": return PortalItemType.SceneService;
				case "Scene Layer - Line": return PortalItemType.SceneService;
				case "Scene Layer - Polygon": return PortalItemType.SceneService;
				case "Scene Layer - Integrated Mesh": return PortalItemType.SceneService;
				case "Scene Layer - Point Cloud": return PortalItemType.SceneService;
				case "Scene Layer - 3D Object": return PortalItemType.SceneService;
				case "Scene Layer - Building": return PortalItemType.SceneService;
				case "Service Definition": return PortalItemType.ServiceDefinition;
				case "Shapefile": return PortalItemType.ShapeFile;
				case "Statistical Data Collection": return PortalItemType.StatisticalDataCollection;
				case "Stream Service": return PortalItemType.StreamService;
				case "SQLite Geodatabase": return PortalItemType.SQLiteGeodatabase;
				case "Suitability Model": return PortalItemType.SuitabilityModel;
				case "Suitability model template": return PortalItemType.SuitabilityModelTemplate;
				case "Symbol Set": return PortalItemType.SymbolSet;
				case "Task File": return PortalItemType.TaskFile;
				case "Tile Package": return PortalItemType.TilePackage;
				case "Vector Tile Package": return PortalItemType.VectorTilePackage;
				case "Vector Tile Service": return PortalItemType.VectorTileService;
				case "Visio Document": return PortalItemType.VisioDocument;
				case "360 VR Experience": return PortalItemType.Vr360Experience;
				case "WFS": return PortalItemType.WFS;
				case "WMS": return PortalItemType.WMS;
				case "WMTS": return PortalItemType.WMTS;
				case "Web Link Chart": return PortalItemType.WebLinkChart;
				case "Web Map": return PortalItemType.WebMap;
				case "Web Mapping Application": return PortalItemType.WebMappingApplication;
				case "Web Scene": return PortalItemType.WebScene;
				case "Windows Mobile Package": return PortalItemType.WindowsMobilePackage;
				case "Workflow Manager Package": return PortalItemType.WorkflowManagerPackage;
				case "Workflow Manager Service": return PortalItemType.WorkflowManagerService;
				case "Workforce Project": return PortalItemType.WorkforceProject;
			}
			return PortalItemType.Unknown;
		}

		/// <summary>
		/// Gets a string representation of the query parameters that can be used in a portal query.
		/// </summary>
		public string SearchQuery
		{
			// Builds a string starting with "q=". Start 1 and limit 10 are left out because they
			// equal the defaults, and values are not URL-encoded here.
			get
			{
				var query = this.Query ?? String.Empty;

				// The existing query is parenthesised so that an OR inside it cannot bypass the
				// organization restriction. Unlike GetQueryParameters, the orgid value is not
				// quoted here.
				if (!String.IsNullOrEmpty(this.OrganizationId))
				{
					if (query.Length > 0)
					{
						query = '(' + query + ") AND ";
					}

					query += "orgid:" + this.OrganizationId;
				}

				query = "q=" + query;

				if (!String.IsNullOrEmpty(this.SortField))
				{
					if (query.Length > 0)
					{
						query += "&";
					}

					query += "sortField=\"" + this.SortField + "\"&sortOrder=" + EnumSerializer<PortalQuerySortOrder>.Serialize(this.SortOrder);
				}

				if (this.BoundingBox != null)
				{
					if (query.Length > 0)
					{
						query += "&";
					}

					// Invariant formatting keeps '.' as the decimal separator, so a comma-decimal
					// culture cannot corrupt the comma-separated bbox list.
					query += FormattableString.Invariant($"bbox={this.BoundingBox.XMin},{this.BoundingBox.YMin},{this.BoundingBox.XMax},{this.BoundingBox.YMax}");
				}

				// Values of zero or less are left out, and the server default then applies.
				if (this.StartIndex > 0 && this.StartIndex != 1)
				{
					if (query.Length > 0)
					{
						query += "&";
					}

					query += "start=" + this.StartIndex.ToString(CultureInfo.InvariantCulture);
				}

				if (this.Limit > 0 && this.Limit != 10)
				{
					if (query.Length > 0)
					{
						query += "&";
					}

					query += "num=" + this.Limit.ToString(CultureInfo.InvariantCulture);
				}

				return query;
			}
		}

		/// <summary>
		/// The text that is used to filter items that match the query. 
		/// </summary>
		public string Query { get; set; }

		/// <summary>
		/// The field by which to sort the returned results.
		/// </summary>
		public string SortField { get; set; }

		/// <summary>
		/// The sort order for the specified field name.
		/// </summary>
		public PortalQuerySortOrder SortOrder { get; set; }

		/// <summary>
		/// Gets the index position of the first result to return (the first result is at startindex=1, second at startindex=2, etc.). 
		/// </summary>
		public int StartIndex { get; set; }

		/// <summary>
		/// Gets the maximum number of portal items to return.
		/// </summary>
		public int Limit { get; set; }

		/// <summary>
		/// Gets the organization identifier to which the query is to be restricted.
		/// </summary>
		public string OrganizationId { get; set; }

		/// <summary>
		/// Gets the bounding box (area of interest) to filter results.
		/// </summary>
		public Envelope BoundingBox { get; set; }

		/// <summary>
		/// Unlike SearchQuery, this sends start and num whenever they are positive, even when they
		/// equal the defaults, and leaves out q when it is empty.
		/// </summary>
		internal IDictionary<string, string> GetQueryParameters()
		{
			IDictionary<string, string> parameters = new Dictionary<string, string>();
			var query = this.Query ?? String.Empty;

			if (!String.IsNullOrEmpty(this.OrganizationId))
			{
				if (query.Length > 0)
				{
					query = '(' + query + ") AND ";
				}

				query += "orgid:\"" + this.OrganizationId + "\"";
			}

			if (!String.IsNullOrEmpty(query))
			{
				parameters.Add("q", query);
			}

			if (!String.IsNullOrEmpty(this.SortField))
			{
				parameters.Add("sortField", this.SortField);
				parameters.Add("sortOrder", EnumSerializer<PortalQuerySortOrder>.Serialize(this.SortOrder));
			}

			if (this.BoundingBox != null)
			{
				parameters.Add("bbox", String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2},{3}", this.BoundingBox.XMin, this.BoundingBox.YMin, this.BoundingBox.XMax, this.BoundingBox.YMax));
			}

			if (this.StartIndex > 0)
			{
				parameters.Add("start", this.StartIndex.ToString(CultureInfo.InvariantCulture));
			}

			if (this.Limit > 0)
			{
				parameters.Add("num", this.Limit.ToString(CultureInfo.InvariantCulture));
			}

			return parameters;
		}

		/// <summary>
		/// A bounding box with no spatial reference passes; one with any reference other than WGS84
		/// is rejected, because bbox values are sent as raw coordinates.
		/// </summary>
		internal void Validate()
		{
			if (this.BoundingBox != null && this.BoundingBox.SpatialReference != null && !this.BoundingBox.SpatialReference.IsEqual(SpatialReferences.WGS84, false))
			{
				throw new ArgumentException("BoundingBox spatial reference must be WGS84", nameof(BoundingBox));
			}
		}

		/// <summary>
		/// A shallow copy: the clone shares the same Envelope instance as the original.
		/// </summary>
		internal PortalQueryParameters Clone()
		{
			var clone = new PortalQueryParameters()
			{
				Query = this.Query,
				SortField = this.SortField,
				SortOrder = this.SortOrder,
				StartIndex = this.StartIndex,
				Limit = this.Limit,
				OrganizationId = this.OrganizationId,
				BoundingBox = this.BoundingBox
			};
			return clone;
		}
	}
}
