/*
 * Builds a two-level tree of portal item-type filters from registry XML and turns the checked
 * entry into a portal search query fragment. Load runs from the constructor and reads every
 * portalGroup element, with its portalSubGroup children, from the components registered under
 * "portalTypes" into PortalGroups. ClearSelection unchecks every entry but the one passed in and
 * reruns the active project window's search. GetSelectedItem finds the first checked entry, and
 * the static GetIDs maps that entry's Type to query text. GetIDs reaches the view model through
 * _this, which holds the most recently constructed instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using System.Xml.Linq;
using System.Configuration;

namespace ArcGIS.Desktop.Internal.Catalog
{
	/// <summary>
	/// Groups are themselves PortalSubGroup instances, so either a whole group or one of its
	/// subgroups can be the checked entry that GetSelectedItem returns.
	/// </summary>
	class CustomSearchTypesVM : CustomControl
	{
		#region Public Properties

		/// <summary>
		/// Holds the top-level groups in the order their XML elements are read; Load replaces the
		/// whole collection each time it runs.
		/// </summary>
		public ObservableCollection<PortalGroup> PortalGroups { get; set; }

		#endregion

		#region Private Members

		/// <summary>
		/// Every constructor call overwrites this field. It stays null until the first instance is
		/// built, and GetIDs returns an empty string until then.
		/// </summary>
		internal static CustomSearchTypesVM _this = null;

		#endregion

		#region constructors

		public CustomSearchTypesVM()
		{
			// This is assigned before Load runs, so if Load throws, _this already points at this
			// partly filled instance.
			_this = this;
			this.Load();
		}

		#endregion

		#region Internal Help Methods

		/// <summary>
		/// Access from other equations
		/// </summary>
		/// <returns></returns>
		internal static string GetIDs()
		{
			// When no view model has been constructed yet, control falls through to the final
			// empty-string return.
			if (_this != null)
			{
				// This is null when no group or subgroup is checked, and the method then adds no
				// type filter.
				PortalSubGroup ps = _this.GetSelectedItem();
				if (ps == null)
					return string.Empty;
				// Matching is exact and case-sensitive against the type attribute read from the
				// XML, so a Type of "Maps" falls to default. Each case returns text that begins
				// with a space and excludes the Code Attachment and Map Area types. For example, a
				// checked subgroup with Type "pdf" yields ' (type:"PDF") -type:("Code Attachment")
				// -typekeywords:("MapAreaPackage") -type:("Map Area")'.
				switch (ps.Type)
				{
					case ("maps"):
						// This ORs package, document and web map types and removes web mapping
						// applications and layer packages inside the group. Unlike the other
						// cases, it does not exclude the MapAreaPackage type keyword.
						return " (type:(\"Project Package\" OR \"Windows Mobile Package\" OR \"Map Package\" OR \"Basemap Package\" OR \"Mobile Basemap Package\"" +
							" OR \"Mobile Map Package\" OR \"Pro Map\" OR \"Project Package\" OR \"Web Map\" OR \"CityEngine Web Scene\" OR \"Map Document\"" +
							" OR \"Globe Document\" OR \"Scene Document\" OR \"Published Map\" OR \"Explorer Map\" OR \"ArcPad Package\" OR \"Map Template\") -type:(\"Web Mapping Application\" OR \"Layer Package\"))" +
							" -type:\"Code Attachment\" -type:\"Featured Items\" -type:\"Symbol Set\" -type:\"Color Set\" -type:\"Windows Viewer Add In\" -type:\"Windows Viewer Configuration\" -type:\"Map Area\"";
					case ("webmaps"):
						// This matches only Web Map and CityEngine Web Scene items, with the maps
						// case's trailing exclusions plus the MapAreaPackage keyword.
						return " (type:(\"Web Map\" OR \"CityEngine Web Scene\") -type:\"Web Mapping Application\") "
							 + " -type:\"Code Attachment\" -type:\"Featured Items\" -type:\"Symbol Set\" -type:\"Color Set\" -type:\"Windows Viewer Add In\" -type:\"Windows Viewer Configuration\" -type:\"Map Area\" -typekeywords:\"MapAreaPackage\"";
					case ("mapfiles"):
						// This uses the same types as the maps case except Web Map and CityEngine
						// Web Scene, so it matches file and package items only.
						return " (type:(\"Map Document\" OR \"Windows Mobile Package\" OR \"Globe Document\" OR \"Scene Document\" OR \"Published Map\" OR \"Explorer Map\" OR \"ArcPad Package\" OR \"Map Package\" OR \"Basemap Package\" OR \"Mobile Basemap Package\" OR \"Mobile Map Package\" OR \"Pro Map\" OR \"Project Package\" OR \"Map Template\")) "
							 + " -type:\"Code Attachment\" -type:\"Featured Items\" -type:\"Symbol Set\" -type:\"Color Set\" -type:\"Windows Viewer Add In\" -type:\"Windows Viewer Configuration\" -type:\"Map Area\" -typekeywords:\"MapAreaPackage\"";
					case ("layers"):
						// Items whose type is Web Mapping Application or Geodata Service are
						// removed even if they match the OGC or Geodata Service type keyword.
						return " ((type:\"Scene Service\" OR type:\"Feature Collection\" OR type:\"Route Layer\""
							+ " OR type:\"Layer\" OR type:\"Explorer Layer\" OR type:\"Tile Package\" OR type:\"Compact Tile Package\" OR type:\"Vector Tile Package\" OR type:\"Scene Package\" OR type:\"Layer Package\""
							+ " OR type:\"Feature Service\" OR type:\"Stream Service\" OR type:\"Feed\""
							+ " OR type:\"Map Service\" OR type:\"Vector Tile Service\" OR type:\"Image Service\" OR type:\"WMS\" OR type:\"WFS\"  OR type:\"OGCAPI\" OR type:\"WMTS\" OR type:\"KML\" OR typekeywords:\"OGC\" OR typekeywords:\"Geodata Service\""
							+ " OR type:\"Globe Service\" OR type:\"CSV\" OR type:\"Shapefile\" OR type:\"GeoJson\" OR type:\"Service Definition\" OR type:\"File Geodatabase\" OR type:\"CAD Drawing\" OR type:\"Relational Database Connection\") -type:(\"Web Mapping Application\" OR \"Geodata Service\"))"
							+ " -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
					case ("featurelayers"):
						// Items tagged with the Table type keyword are removed; those are what the
						// tables case selects.
						return " (type:(\"Feature Collection\" OR \"Feature Service\" OR \"Stream Service\" OR \"WFS\" OR \"OGCAPI\") -typekeywords:\"Table\")"
							+ " -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
					case ("tilelayers"):
						// An item must have both a listed type and the Hosted or Tiled keyword.
						// The mapimagelayers case excludes those same keywords, so a Map Service
						// item matches only one of the two cases.
						return " (type:(\"WMTS\" OR \"Map Service\" OR \"Vector Tile Service\") typekeywords:(\"Hosted\" OR \"Tiled\"))"
							+ " -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
					case ("mapimagelayers"):
						return " (type:(\"Map Service\" OR \"WMS\") -typekeywords:(\"Hosted\" OR \"Tiled\") -type:(\"Web Map\" OR \"Web Mapping Application\" OR \"Shapefile\"))"
							+ " -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
					case ("imagerylayers"):
						return " (type:\"Image Service\") -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
					case ("scenelayers"):
						return " (type:\"Scene Service\") -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
					case ("tables"):
						return " (typekeywords:Table) -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
					case ("layerfiles"):
						return " (type:(\"Layer\" OR \"Explorer Layer\" OR \"Tile Package\" OR \"Compact Tile Package\" OR \"Vector Tile Package\" OR \"Scene Package\" OR \"Layer Package\""
							+ " OR \"CSV\" OR \"Shapefile\" OR \"GeoJson\" OR \"Service Definition\" OR \"File Geodatabase\" OR \"CAD Drawing\" OR \"Microsoft Excel\")"
							+ " -type:(\"Explorer Maps\" OR \"Map Documents\")) -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
					case ("scenes"):
						// CityEngine Web Scene is excluded here, although the webmaps case
						// includes it.
						return " (-type:\"CityEngine Web Scene\" type:\"Web Scene\") -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
					case ("apps"):
						return " (type:(\"Code Sample\" OR \"Web Mapping Application\" OR \"Mobile Application\" OR \"Application\" OR \"Desktop Application Template\""
							+ " OR \"Desktop Application\" OR \"Operation View\" OR \"Dashboard\" OR \"Operations Dashboard Extension\" "
							+ "OR \"Workforce Project\" OR \"Insights Workbook\" OR \"Insights Page\" OR \"Insights Model\" OR \"Hub Page\" OR \"Hub Initiative\" OR \"Hub Site Application\" OR \"StoryMap\"))"
							+ " -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
                    case ("webapps"):
                        // This matches Web Mapping Application items minus the Web AppBuilder
                        // keyword terms that the webbuilderapps case searches for.
                        return " (type:(\"Web Mapping Application\") NOT (typekeywords:\"Web AppBuilder\" OR \"WABTemplateFromAGOL\" OR \"WABTemplateFromXT\"))"
                            + " -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
                    case ("dashboards"):
                        return " (type:(\"Dashboard\") typekeywords:(\"Dashboard\" NOT \"ArcGIS Operation View\" NOT \"Add In\" NOT \"Extension\"))"
                        + " -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
                    case ("sites"):
                        return " (typekeywords:\"hubSite\")"
                            + " -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
                    case ("storymaps"):
                        return " (type:(\"StoryMap\"))"
                            + " -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
                    case ("webbuilderapps"):
						return " (typekeywords:\"Web AppBuilder\" OR \"WABTemplateFromAGOL\" OR \"WABTemplateFromXT\")"
							+ " -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
					case ("mobileapps"):
						return " (type:\"Mobile Application\")"
							+ " -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
					case ("desktopapps"):
						// Desktop Application Template is excluded here, although the apps case
						// includes it.
						return " (type:\"Desktop Application\" -type:\"Desktop Application Template\")"
							+ " -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
					case ("tools"):
						// This matches anything with the tool type keyword or a listed type,
						// except KML items.
						return " ((typekeywords:\"tool\""
							+ " OR type:\"Raster function template\" OR type:\"Geodata Service\""
							+ " OR type:\"Workflow Manager Package\" OR type:\"Rule Package\""
							+ " OR type:\"Operations Dashboard Add In\""
							+ " OR type:\"Workflow Manager Service\" OR type:\"ArcGIS Pro Configuration\")"
							+ " -type:\"KML\")"
							+ " -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
					case ("locators"):
						return " (type:(\"Geocoding Service\" OR \"Locator Package\"))"
							+ " -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
					case ("geodatabaseaccess"):
						return " (type:\"Geodata Service\")"
							+ " -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
					case ("geometricoperations"):
						return " (type:\"Geometry Service\")"
							+ " -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
					case ("geoprocessingtasks"):
						return " (type:(\"Geoprocessing Service\" OR \"Geoprocessing Package\" OR \"Geoprocessing Sample\"))"
							+ " -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
					case ("networkanalysis"):
						return " (type:\"Network Analysis Service\")"
							+ " -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
					case ("files"):
						// Image services and several document and map types are excluded from the
						// general file match.
						return " ((typekeywords:\"Document\" OR type:\"Image\" OR type:\"Layout\" OR type:\"Desktop Style\" OR type:\"Project Template\""
							+ " OR type:\"Report Template\" OR type:\"Pro Report\" OR type:\"Statistical Data Collection\" OR type:\"360 VR Experience\" OR type:\"netCDF\")"
							+ " -type:(\"Image Service\" OR \"Explorer Document\" OR \"Explorer Map\" OR \"Globe Document\" OR \"Scene Document\"))"
							+ " -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
					case ("documents"):
						// PDF is removed here and is matched on its own by the pdf case.
						return " (typekeywords:\"Document\" -type:\"PDF\") -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
					case ("images"):
						// Image Service is excluded here, as it is in the files case.
						return " (type:(\"Image\" OR \"360 VR Experience\") -type:\"Image Service\")"
							+ " -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
					case ("pdf"):
						return " (type:\"PDF\") -type:(\"Code Attachment\") -typekeywords:(\"MapAreaPackage\") -type:(\"Map Area\")";
					// An empty or unrecognised Type adds no filter.
					default:
						return string.Empty;
				}
			}

			return string.Empty;
		}

		#endregion

		#region XML methods

		/// <summary>
		/// Load the "Desktop Project Type" search definitions
		/// </summary>
		void Load()
		{
			// Because Load starts a new collection, calling it again does not duplicate groups.
			this.PortalGroups = new ObservableCollection<PortalGroup>();

			// The Elements calls below match only elements in this registry namespace; same-named
			// elements in any other namespace are skipped.
			XNamespace dns = "http://schemas.esri.com/DADF/Registry";

			// Every component registered under portalTypes contributes its groups, which are
			// appended in enumeration order.
			foreach (ComponentElement componentElement in Categories.GetComponentElements("portalTypes"))
			{
				foreach (XElement groupElement in componentElement.GetContent().Elements(dns + "portalGroup"))
				{

					// A missing displayName or type attribute makes Attribute return null, so
					// reading .Value throws and Load and the constructor are aborted.
					string portalGroupName = groupElement.Attribute("displayName").Value;

					string portalGroupType = groupElement.Attribute("type").Value;

					PortalGroup portalGroup = new PortalGroup(portalGroupName, portalGroupType);

					// Only direct portalSubGroup children are read; deeper nesting is ignored.
					foreach (XElement subGroupElement in groupElement.Elements(dns + "portalSubGroup"))
					{
						string pSubGroupName = subGroupElement.Attribute("displayName").Value;

						string pSubGroupType = subGroupElement.Attribute("type").Value;

						PortalSubGroup pSubGroup = new PortalSubGroup(pSubGroupName, pSubGroupType);

						portalGroup.SubGroups.Add(pSubGroup);
					}
					// The group is added only after its subgroups are filled, so observers of
					// PortalGroups see each group complete.
					PortalGroups.Add(portalGroup);
				}
			}
		}

		#endregion

		#region Selection Methods

		/// <summary>
		/// Clear all other selections
		/// </summary>
		/// <param name="selectedGroup"></param>
		internal void ClearSelection(PortalSubGroup selectedGroup)
		{
			foreach (PortalGroup portalGroup in this.PortalGroups)
			{
				// Groups derive from PortalSubGroup, so a selected group is recognised here and
				// stays checked.
				if (selectedGroup != portalGroup)
					portalGroup.IsChecked = false;

				foreach (PortalSubGroup subGroup in portalGroup.SubGroups)
				{
					// Every subgroup in every group except the selected one is unchecked; passing
					// null unchecks everything.
					if (selectedGroup != subGroup)
						subGroup.IsChecked = false;
				}

			}
			// The search is rerun only when the active pane implements IProjectWindowInternal.
			if (ArcGIS.Desktop.Framework.FrameworkApplication.Panes.ActivePane is IProjectWindowInternal pwi)
				pwi.Search();
		}

		/// <summary>
		/// Return the selected item
		/// </summary>
		/// <returns></returns>
		internal PortalSubGroup GetSelectedItem()
		{
			// Go thru and check what's checked and return that type
			foreach (PortalGroup portalGroup in this.PortalGroups)
			{
				// A checked group is returned ahead of its own subgroups and all later groups, so
				// the first checked entry in traversal order wins.
				if (portalGroup.IsChecked)
					return portalGroup;

				foreach (PortalSubGroup subGroup in portalGroup.SubGroups)
				{
					if (subGroup.IsChecked)
						return subGroup;
				}

			}
			// Null here makes GetIDs return an empty string.
			return null;
		}
		#endregion
	}

	/// <summary>
	/// Custom wrapper class for PortalTypes
	/// (i.e. Maps)
	/// </summary>
	class PortalGroup : PortalSubGroup
	{
		public PortalGroup(string name, string type)
			: base(name, type)
		{
			// The list starts empty and Load fills it. When the group itself is checked, its own
			// Type is the key GetIDs uses.
			this.SubGroups = new List<PortalSubGroup>();
		}

		#region Public Properties

		public List<PortalSubGroup> SubGroups { get; set; }

		#endregion
	}

	/// <summary>
	/// Custom wrapper class for PortalTypes
	/// (i.e. Maps)
	/// </summary>
	class PortalSubGroup : ViewModelBase
	{
		/// <summary>
		/// New entries start unchecked.
		/// </summary>
		bool _isChecked = false;

		public PortalSubGroup(string name, string type)
		{
			this.Name = name;
			this.Type = type;
		}

		#region Public Properties

		/// <summary>
		/// Name of the Project like "Maps"
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// Type defined for filtering "maps", "layers", etc
		/// </summary>
		public string Type { get; set; }

		/// <summary>
		/// Is the group checked
		/// </summary>
		public bool IsChecked
		{
			get
			{
				return _isChecked;
			}
			set
			{
				_isChecked = value;
				// The notification is raised on every set, even when the value does not change.
				this.NotifyPropertyChanged("IsChecked");
			}
		}

		#endregion
	}
}
