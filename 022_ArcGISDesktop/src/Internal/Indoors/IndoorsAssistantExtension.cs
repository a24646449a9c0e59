/*
 * Implements assistant-callable functions for indoor maps: one configures the active map as a
 * floor-aware indoor map, and two run readiness checks for the active 2D map. AddFloorFilter sorts
 * the map's polygon layers into site, facility and level candidates by the fields they carry,
 * checks any existing indoor layer settings against those candidates, and picks layers by name
 * similarity. It then writes the floor-aware map properties back in one SetDefinition call and
 * gives floor fields to the remaining layers. If the floor filter is disabled or the old setup no
 * longer matched, it turns the filter on. Every public function checks the license and the active
 * map first, then does its map work inside QueuedTask.Run and returns any exception as an
 * AIFunctionError.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Indoors;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls.FloorFilter;
using ArcGIS.Desktop.Internal.Indoors.Assistant;

namespace ArcGIS.Desktop.Internal.Indoors
{
	/// <summary> This is the extension for AIAssistant. Do not delete this class! </summary>
	[Description("This extension allows users to work with Indoors data. Capabilities include:" +
		"1. Creating an indoors map by enabling the floor filter on the active map and making it floor aware." +
		"2. Checks that a map is ready to be used by Space Planner" +
		"3. Verify the map is configured correctly to be published for use in Floor Plan Editor")]
	internal class IndoorsAssistantExtension : AIAssistantExtension
	{
		/// <summary>
		/// Holds a candidate layer's display name and URI. The URI is matched against the map
		/// definition's layer URIs, and the name is used by GetCandidateLayer and by the later
		/// lookups that turn a chosen name back into a layer.
		/// </summary>
		struct IndoorLayer
		{
			/// <summary>
			/// Gets or sets the name of indoor layer.
			/// </summary>
			public string Name { get; set; }
			/// <summary>
			/// Gets or sets the URI of indoor layer.
			/// </summary>
			public string URI { get; set; }
			/// <summary>
			/// Gets or sets a value indicating whether the indoor layer is a map service sublayer.
			/// </summary>
			public bool IsMapServiceSubLayer { get; set; }
		}

		/// <summary>
		/// A value snapshot of the map's floor-aware settings, built by IsMapFloorAware. Because it
		/// is a struct, AddFloorFilter changes only its own copy while deciding which configured
		/// layers are still valid.
		/// </summary>
		internal struct IndoorMapProperties
		{
			public bool IsFloorAware { get; set; }
			public bool HasSiteLayer { get; set; }
			public bool HasFacilityLayer { get; set; }
			public bool HasLevelLayer { get; set; }
			public string SiteLayerURI { get; set; }
			public string FacilityLayerURI { get; set; }
			public string LevelLayerURI { get; set; }

			/// <summary>
			/// This parameterless struct constructor runs for "new IndoorMapProperties()", so the
			/// URIs start as empty strings rather than null. The language does not run it for
			/// default(IndoorMapProperties).
			/// </summary>
			public IndoorMapProperties()
			{
				IsFloorAware = false;
				HasSiteLayer = false;
				HasFacilityLayer = false;
				HasLevelLayer = false;
				SiteLayerURI = string.Empty;
				FacilityLayerURI = string.Empty;
				LevelLayerURI = string.Empty;
			}
		}

		/// <summary>
		/// Field names are kept in lower case because each check lowercases the layer's field name
		/// before comparing. For example, a field named "SITE_ID" matches _siteIDField.
		/// </summary>
		private const string _levelIDField = "level_id";
		private const string _siteIDField = "site_id";
		private const string _nameField = "name";
		private const string _facilityIDField = "facility_id";
		private const string _nameShortField = "name_short";
		private const string _levelNumberField = "level_number";
		private const string _verticalOrderField = "vertical_order";
		/// <summary>
		/// Possible floor field names, in priority order, for GetCandidateField. Every entry is
		/// tried for an exact Name or Alias match before any entry is tried as a substring. So a
		/// layer with fields "BLDG_FLOOR" and "LVL" gets "LVL", because the exact pass finds it
		/// before the partial pass would reach "FLOOR".
		/// </summary>
		private readonly List<string> _candidateLevelIdFields = new List<string>()
		{
			"LEVEL_ID",
			"LEVEL",
			"LVL",
			"FLOOR",
			"FLR",
			"STORY",
			"STOREY"
		};
		/// <summary>
		/// A format string whose {0} takes the tool name passed by the readiness functions.
		/// </summary>
		private static string Not2DMap = "3D scenes are not supported by {0}. Switch to a 2D map to evaluate readiness.";

		/// <summary>
		/// Turns items into a bulleted block by prefixing the first item and joining the rest with
		/// "\n* ". For example, ["a", "b"] becomes "\n\n* a\n* b\n\n". The first element of the
		/// caller's list is rewritten in place. A null or empty list, or any exception, gives an
		/// empty string.
		/// </summary>
		private static string AsBulletedListString(List<string> input)
		{
			try
			{
				if (input == null || input.Count == 0)
				{
					return string.Empty;
				}
				input[0] = $"* {input[0]}";
				return $"\n\n{string.Join("\n* ", input)}\n\n";
			}
			catch
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Reads the map's CIM definition, which AddFloorFilter calls inside QueuedTask.Run. Each
		/// Has flag is true when its properties object exists, and each URI is copied only then.
		/// IsFloorAware needs both a facility and a level entry with non-empty URIs; the site layer
		/// is optional. If the map has no FloorAwareMapProperties at all, the struct comes back
		/// with every flag false and every URI empty.
		/// </summary>
		internal static IndoorMapProperties IsMapFloorAware(Map map)
		{
			IndoorMapProperties mapProperties = new IndoorMapProperties();
			CIMMap mapDefn = map.GetDefinition();
			if (mapDefn.FloorAwareMapProperties != null)
			{
				mapProperties.HasSiteLayer = mapDefn.FloorAwareMapProperties.SiteLayerProperties != null;
				if (mapProperties.HasSiteLayer)
				{
					mapProperties.SiteLayerURI = mapDefn.FloorAwareMapProperties.SiteLayerProperties.LayerURI;
				}
				mapProperties.HasFacilityLayer = mapDefn.FloorAwareMapProperties.FacilityLayerProperties != null;
				if (mapProperties.HasFacilityLayer)
				{
					mapProperties.FacilityLayerURI = mapDefn.FloorAwareMapProperties.FacilityLayerProperties.LayerURI;
				}
				mapProperties.HasLevelLayer = mapDefn.FloorAwareMapProperties.LevelLayerProperties != null;
				if (mapProperties.HasLevelLayer)
				{
					mapProperties.LevelLayerURI = mapDefn.FloorAwareMapProperties.LevelLayerProperties.LayerURI;
				}
				mapProperties.IsFloorAware = mapProperties.HasFacilityLayer && mapProperties.HasLevelLayer &&
					!string.IsNullOrEmpty(mapProperties.FacilityLayerURI) && !string.IsNullOrEmpty(mapProperties.LevelLayerURI);
			}
			return mapProperties;
		}

		/// <summary>
		/// Walks a map service layer tree depth-first and keeps only operational layers. A
		/// ServiceSubLayer is a leaf and is recorded with IsMapServiceSubLayer set to true. A
		/// ServiceCompositeSubLayer is not recorded itself, but its children are visited
		/// recursively. Any other layer type is ignored.
		/// </summary>
		static void CollectMapServiceSublayers(ref List<IndoorLayer> mapServiceSublayers, ref Layer subLayer)
		{
			ServiceSubLayer? serviceSubLayer = subLayer as ServiceSubLayer;
			if (serviceSubLayer != null && serviceSubLayer.MapLayerType == MapLayerType.Operational)
			{
				mapServiceSublayers.Add(new IndoorLayer()
				{
					Name = serviceSubLayer.Name,
					URI = serviceSubLayer.URI,
					IsMapServiceSubLayer = true,
				});
				return;
			}
			ServiceCompositeSubLayer? serviceCompositeSubLayer = subLayer as ServiceCompositeSubLayer;
			if (serviceCompositeSubLayer != null && serviceCompositeSubLayer.MapLayerType == MapLayerType.Operational)
			{
				for (int i = 0; i < serviceCompositeSubLayer.Layers.Count; i++)
				{
					Layer proplayer = serviceCompositeSubLayer.Layers[i];
					CollectMapServiceSublayers(ref mapServiceSublayers, ref proplayer);
				}
			}
		}

		/// <summary>
		/// Sorts layers into three lists by which of the indoor fields they have, with names
		/// compared in lower case. Sites need site_id and name but neither facility_id nor
		/// level_id. Facilities need site_id, name and facility_id but no level_id. Levels need
		/// level_id, name, facility_id, name_short, level_number and vertical_order. Because
		/// facility_id and level_id are tested in opposite ways, no layer can enter more than one
		/// list. Layers that are neither FeatureLayer nor FeatureSceneLayer are skipped, and a null
		/// input gives three empty lists.
		/// </summary>
		static async Task<Tuple<List<IndoorLayer>, List<IndoorLayer>, List<IndoorLayer>>> PopulateLayerLists(List<Layer> mapLayerList)
		{
			List<IndoorLayer> sitesLayers = new List<IndoorLayer>();
			List<IndoorLayer> facilitiesLayers = new List<IndoorLayer>();
			List<IndoorLayer> levelsLayers = new List<IndoorLayer>();
			if (mapLayerList != null)
			{
				foreach (Layer mapLayer in mapLayerList)
				{
					List<FieldDescription> fieldDescriptionsList = new List<FieldDescription>();
					FeatureLayer? featureLayer = mapLayer as FeatureLayer;
					if (featureLayer != null)
					{
						fieldDescriptionsList = await QueuedTask.Run(() => { return featureLayer.GetFieldDescriptions(); });
					}
					else
					{
						FeatureSceneLayer? featureSceneLayer = mapLayer as FeatureSceneLayer;
						if (featureSceneLayer == null) { continue; }
						fieldDescriptionsList = await QueuedTask.Run(() => { return featureSceneLayer.GetFieldDescriptions(); });
					}
					bool hasSiteIdField = fieldDescriptionsList.Any(x => x.Name.ToLower() == _siteIDField);
					bool hasNameField = fieldDescriptionsList.Any(x => x.Name.ToLower() == _nameField);
					bool hasFacilityIdField = fieldDescriptionsList.Any(x => x.Name.ToLower() == _facilityIDField);
					bool hasLevelIdField = fieldDescriptionsList.Any(x => x.Name.ToLower() == _levelIDField);
					bool hasLevelShortNameField = fieldDescriptionsList.Any(x => x.Name.ToLower() == _nameShortField);
					bool hasLevelNumberField = fieldDescriptionsList.Any(x => x.Name.ToLower() == _levelNumberField);
					bool hasVerticalOrderField = fieldDescriptionsList.Any(x => x.Name.ToLower() == _verticalOrderField);

					// For example, a layer with SITE_ID, NAME and FACILITY_ID fails this test
					// because it has facility_id, and it passes the facility test below.
					if (hasSiteIdField && hasNameField && !hasFacilityIdField && !hasLevelIdField)
					{
						sitesLayers.Add(new IndoorLayer()
						{
							Name = mapLayer.Name,
							URI =  mapLayer.URI,
							IsMapServiceSubLayer = false,
						});
					}
					if (hasSiteIdField && hasNameField && hasFacilityIdField && !hasLevelIdField)
					{
						facilitiesLayers.Add(new IndoorLayer()
						{
							Name = mapLayer.Name,
							URI = mapLayer.URI,
							IsMapServiceSubLayer = false,
						});
					}
					if (hasLevelIdField && hasNameField && hasFacilityIdField && hasLevelShortNameField && hasLevelNumberField && hasVerticalOrderField)
					{
						levelsLayers.Add(new IndoorLayer()
						{
							Name = mapLayer.Name,
							URI = mapLayer.URI,
							IsMapServiceSubLayer = false,
						});
					}
				}
			}
			return new Tuple<List<IndoorLayer>, List<IndoorLayer>, List<IndoorLayer>>(sitesLayers, facilitiesLayers, levelsLayers);
		}

		/// <summary>
		/// Builds site layer properties for the layer whose URI equals layerUri exactly (an ordinal
		/// ==, not the case-insensitive compare AddFloorFilter uses). The field names stored are
		/// the layer's own names with their original casing. It returns null when no layer has that
		/// URI or the layer reports no fields. It reads fields synchronously, so it relies on being
		/// called on the MCT, as AddFloorFilter does.
		/// </summary>
		CIMSiteLayerProperties? CreateSiteLayerProperties(List<Layer> mapLayerList, string layerUri)
		{
			CIMSiteLayerProperties siteLayerProps = new CIMSiteLayerProperties();
			Layer? mapLayer = mapLayerList.FirstOrDefault(c => c.URI == layerUri);
			if (mapLayer != null)
			{
				siteLayerProps.LayerURI = layerUri;
				List<FieldDescription>? fieldDescriptionList = new List<FieldDescription>();
				FeatureLayer? featureLayer = mapLayer as FeatureLayer;
				if (featureLayer != null)
				{
					fieldDescriptionList = featureLayer.GetFieldDescriptions();
				}
				else
				{
					FeatureSceneLayer? featureSceneLayer = mapLayer as FeatureSceneLayer;
					if (featureSceneLayer != null)
					{
						fieldDescriptionList = featureSceneLayer.GetFieldDescriptions();
					}
				}
				if (fieldDescriptionList.Count == 0) { return null; }
				var sitesIdField = fieldDescriptionList.First(x => x.Name.ToLower() == _siteIDField);
				if (sitesIdField != null)
				{
					siteLayerProps.SiteIDField = sitesIdField.Name;
				}
				else
				{
					return null;
				}
				var nameField = fieldDescriptionList.First(x => x.Name.ToLower() == _nameField);
				if (nameField != null)
				{
					siteLayerProps.NameField = nameField.Name;
				}
				else
				{
					return null;
				}
			}
			else
			{
				return null;
			}
			return siteLayerProps;
		}

		/// <summary>
		/// Works like CreateSiteLayerProperties, but fills the facility ID, name and site ID fields
		/// from the layer with the given URI. It returns null when the layer is not found or
		/// reports no fields.
		/// </summary>
		CIMFacilityLayerProperties? CreateFacilityLayerProperties(List<Layer> mapLayerList, string layerUri)
		{
			CIMFacilityLayerProperties facilityLayerProps = new CIMFacilityLayerProperties();
			Layer? mapLayer = mapLayerList.FirstOrDefault(c => c.URI == layerUri);
			if (mapLayer != null)
			{
				facilityLayerProps.LayerURI = layerUri;
				List<FieldDescription> fieldDescriptionList = new List<FieldDescription>();
				FeatureLayer? featureLayer = mapLayer as FeatureLayer;
				if (featureLayer != null)
				{
					fieldDescriptionList = featureLayer.GetFieldDescriptions();
				}
				else
				{
					FeatureSceneLayer? featureSceneLayer = mapLayer as FeatureSceneLayer;
					if (featureSceneLayer != null)
					{
						fieldDescriptionList = featureSceneLayer.GetFieldDescriptions();
					}
				}
				if (fieldDescriptionList.Count == 0) { return null; }
				var facilityIdField = fieldDescriptionList.First(x => x.Name.ToLower() == _facilityIDField);
				if (facilityIdField != null)
				{
					facilityLayerProps.FacilityIDField = facilityIdField.Name;
				}
				else
				{
					return null;
				}
				var nameField = fieldDescriptionList.First(x => x.Name.ToLower() == _nameField);
				if (nameField != null)
				{
					facilityLayerProps.NameField = nameField.Name;
				}
				else
				{
					return null;
				}
				var siteIdField = fieldDescriptionList.First(x => x.Name.ToLower() == _siteIDField);
				if (siteIdField != null)
				{
					facilityLayerProps.SiteIDField = siteIdField.Name;
				}
				else
				{
					return null;
				}
			}
			else
			{
				return null;
			}
			return facilityLayerProps;
		}

		/// <summary>
		/// Works like CreateSiteLayerProperties, but fills all six level fields. name_short becomes
		/// ShortNameField and name becomes LongNameField. It returns null when the layer is not
		/// found or reports no fields.
		/// </summary>
		CIMLevelLayerProperties? CreateLevelLayerProperties(List<Layer> mapLayerList, string layerUri)
		{
			CIMLevelLayerProperties levelLayerProps = new CIMLevelLayerProperties();
			Layer? mapLayer = mapLayerList.FirstOrDefault(c => c.URI == layerUri);
			if (mapLayer != null)
			{
				levelLayerProps.LayerURI = layerUri;
				List<FieldDescription>? fieldDescriptionList = new List<FieldDescription>();
				FeatureLayer? featureLayer = mapLayer as FeatureLayer;
				if (featureLayer != null)
				{
					fieldDescriptionList = featureLayer.GetFieldDescriptions();
				}
				else
				{
					FeatureSceneLayer? featureSceneLayer = mapLayer as FeatureSceneLayer;
					if (featureSceneLayer != null)
					{
						fieldDescriptionList = featureSceneLayer.GetFieldDescriptions();
					}
				}
				if (fieldDescriptionList.Count == 0) { return null; }
				var facilityIdField = fieldDescriptionList.First(x => x.Name.ToLower() == _facilityIDField);
				if (facilityIdField != null)
				{
					levelLayerProps.FacilityIDField = facilityIdField.Name;
				}
				else
				{
					return null;
				}
				var levelIdField = fieldDescriptionList.First(x => x.Name.ToLower() == _levelIDField);
				if (levelIdField != null)
				{
					levelLayerProps.LevelIDField = levelIdField.Name;
				}
				else
				{
					return null;
				}
				var levelNumberField = fieldDescriptionList.First(x => x.Name.ToLower() == _levelNumberField);
				if (levelNumberField != null)
				{
					levelLayerProps.LevelNumberField = levelNumberField.Name;
				}
				else
				{
					return null;
				}
				var shortNameField = fieldDescriptionList.First(x => x.Name.ToLower() == _nameShortField);
				if (shortNameField != null)
				{
					levelLayerProps.ShortNameField = shortNameField.Name;
				}
				else
				{
					return null;
				}
				var longNameField = fieldDescriptionList.First(x => x.Name.ToLower() == _nameField);
				if (longNameField != null)
				{
					levelLayerProps.LongNameField = longNameField.Name;
				}
				else
				{
					return null;
				}
				var verticalOrderField = fieldDescriptionList.First(x => x.Name.ToLower() == _verticalOrderField);
				if (verticalOrderField != null)
				{
					levelLayerProps.VerticalOrderField = verticalOrderField.Name;
				}
				else
				{
					return null;
				}
			}
			else
			{
				return null;
			}
			return levelLayerProps;
		}

		/// <summary>
		/// Picks one layer for a target name. A case-insensitive exact name match wins outright,
		/// and the scan stops at the first such match. Otherwise the layer ranked first by the
		/// length of the AIAssistantUtils.LongestCommonSubsequence result is returned.
		/// OrderByDescending is stable, so equal scores keep the input order. For example, with
		/// target "Levels" and layers "Levels_old" and "LEVELS", "LEVELS" is returned. An empty
		/// list gives null.
		/// </summary>
		IndoorLayer? GetCandidateLayer(string targetLayerName, List<IndoorsAssistantExtension.IndoorLayer>? layers)
		{
			var sortedList = layers.OrderByDescending(layer => AIAssistantUtils.LongestCommonSubsequence(layer.Name, targetLayerName).Length);
			List<IndoorLayer> perfectScoreLayers = new List<IndoorLayer>();
			foreach (var layer in sortedList)
			{
				if (layer.Name.Equals(targetLayerName, StringComparison.CurrentCultureIgnoreCase))
				{
					perfectScoreLayers.Add(layer);
					break;
				}
			}
			// The count here is either 0 or 1 because of the break above, so this branch runs only
			// when there is no exact match.
			if (perfectScoreLayers.Count != 1) //if there is a perfect match just use it otherwise sort the list
			{
				perfectScoreLayers = sortedList.ToList();
			}
			if (perfectScoreLayers.Count > 0)
			{
				return perfectScoreLayers[0];
			}
			return null;
		}

		/// <summary>
		/// Returns the first field whose Alias or Name matches a matchList entry, ignoring case.
		/// The outer loop runs over matchList, so list order sets the priority rather than field
		/// order. It makes a full pass for equality, then a second pass for substring containment.
		/// It returns null when either list is null or empty, or nothing matches.
		/// </summary>
		FieldDescription GetCandidateField(List<FieldDescription>? fields, List<string>? matchList)
		{
			if (fields == null || !fields.Any())
			{
				return null;
			}

			if (matchList == null || !matchList.Any())
			{
				return null;
			}

			// First, look for exact matches between the matchList and Name or Alias
			foreach (var itemToMatch in matchList)
			{
				foreach (var field in fields)
				{
					if (field.Alias.Equals(itemToMatch, StringComparison.OrdinalIgnoreCase) || field.Name.Equals(itemToMatch, StringComparison.OrdinalIgnoreCase))
					{
						return field;
					}
				}
			}

			// Next, look for partial matches
			foreach (var itemToMatch in matchList)
			{
				foreach (var field in fields)
				{
					if (field.Alias.Contains(itemToMatch, StringComparison.OrdinalIgnoreCase) || field.Name.Contains(itemToMatch, StringComparison.OrdinalIgnoreCase))
					{

						return field;
					}
				}
			}

			return null; // No match found
		}

		/// <summary>
		/// A license value already cached on IndoorsModule is used as is. If the indoors module
		/// cannot be found, the answer is false without asking the service. Only when neither
		/// applies is ServiceMethods.IsLicensed queried.
		/// </summary>
		private static async Task<bool> IsLicensed()
		{
			if (IndoorsModule.IsLicensed.HasValue)
			{
				return IndoorsModule.IsLicensed.Value;
			}
			if (FrameworkApplication.FindModule("esri_indoors_module") == null)
			{
				return false;
			}
			return await ServiceMethods.IsLicensed(true);
		}

		/// <summary>
		/// When the layer sits under a SubtypeGroupLayer, the parent's definition is checked
		/// instead, because the group holds the feature table. The definition types are tried in
		/// order: subtype group, then basic feature layer, then indexed scene layer. The result is
		/// true only when the matching table or scene definition has FloorAwareTableProperties. A
		/// missing table or an unrecognized definition gives false.
		/// </summary>
		bool IsLayerFloorAware(Layer layer)
		{
			CIMBaseLayer? layerDef = layer.GetDefinition();
			//Tree structure for subtype groups in the display table layer
			SubtypeGroupLayer subtypeGroupLayer = layer.Parent as SubtypeGroupLayer;
			if (subtypeGroupLayer != null)
			{
				layerDef = subtypeGroupLayer.GetDefinition();
			}

			CIMSubtypeGroupLayer? subtypeGroupLayerDef = layerDef as CIMSubtypeGroupLayer;
			if (subtypeGroupLayerDef != null)
			{
				if (subtypeGroupLayerDef.FeatureTable != null)
				{
					return subtypeGroupLayerDef.FeatureTable.FloorAwareTableProperties != null;
				}
			}
			else
			{
				ICIMBasicFeatureLayer? basicFeatureLayerDef = layerDef as ICIMBasicFeatureLayer;
				if (basicFeatureLayerDef != null)
				{
					CIMDisplayTable displayTable = basicFeatureLayerDef.FeatureTable;
					if (displayTable != null)
					{
						return displayTable.FloorAwareTableProperties != null;
					}
				}
				else
				{
					CIMIndexedSceneLayer? indexedSceneLayerDef = layerDef as CIMIndexedSceneLayer;
					if (indexedSceneLayerDef != null)
					{
						return indexedSceneLayerDef.FloorAwareTableProperties != null;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Writes floor-aware table properties with FloorFilterRank.Last, targeting the parent
		/// subtype group when there is one. The group branch replaces any existing properties. The
		/// basic feature layer branch acts only when the table has none yet. The indexed scene
		/// branch creates properties if they are missing and always overwrites the floor field and
		/// rank. Each branch that changes the definition writes it back with SetDefinition, so the
		/// edit takes effect on the layer.
		/// </summary>
		void MakeLayerFloorAware(Layer mapLayer, string floorFieldName)
		{
			Layer updatedMapLayer = mapLayer;
			SubtypeGroupLayer subLayer = mapLayer.Parent as SubtypeGroupLayer;
			if (subLayer != null)
			{
				updatedMapLayer = subLayer;
			}
			CIMBaseLayer? layerDef = updatedMapLayer.GetDefinition();
			//Tree structure for subtype groups in the display table layer
			CIMSubtypeGroupLayer? subtypeGroupLayerDef = layerDef as CIMSubtypeGroupLayer;
			if (subtypeGroupLayerDef != null)
			{
				//Make the group layer floor aware
				if (subtypeGroupLayerDef.FeatureTable != null)
				{
					// Create floor aware properties
					CIMFloorAwareTableProperties floorAwareProps = new CIMFloorAwareTableProperties();
					floorAwareProps.FloorField = floorFieldName;
					floorAwareProps.FloorFilterRank = FloorFilterRank.Last;
					subtypeGroupLayerDef.FeatureTable.FloorAwareTableProperties = floorAwareProps;
					updatedMapLayer.SetDefinition(layerDef);

					// Make the child layers floor aware
					List<Layer> sublayerList = GetSubLayers(updatedMapLayer);
					if (sublayerList != null && sublayerList.Count > 0)
					{
						foreach (Layer subLayerItem in sublayerList)
						{
							ICIMBasicFeatureLayer? sublayerDef = subLayerItem.GetDefinition() as ICIMBasicFeatureLayer;
							if (sublayerDef != null)
							{
								sublayerDef.FeatureTable.FloorAwareTableProperties = subtypeGroupLayerDef.FeatureTable.FloorAwareTableProperties;
							}
						}
					}
				}
			}
			else
			{
				ICIMBasicFeatureLayer? basicFeatureLayerDef = layerDef as ICIMBasicFeatureLayer;
				if (basicFeatureLayerDef != null)
				{
					CIMDisplayTable displayTable = basicFeatureLayerDef.FeatureTable;
					if (displayTable != null && displayTable.FloorAwareTableProperties == null)
					{
						// Create floor aware properties
						CIMFloorAwareTableProperties floorAwareProps = new CIMFloorAwareTableProperties()
						{
							FloorField = floorFieldName,
							FloorFilterRank = FloorFilterRank.Last,
						};
						displayTable.FloorAwareTableProperties = floorAwareProps;
						updatedMapLayer.SetDefinition(layerDef);
					}
				}
				else
				{
					CIMIndexedSceneLayer? indexedSceneLayerDef = layerDef as CIMIndexedSceneLayer;
					if (indexedSceneLayerDef != null)
					{
						var indexedSceneLayer = indexedSceneLayerDef as CIMIndexedSceneLayer;
						if (indexedSceneLayer.FloorAwareTableProperties == null)
						{
							indexedSceneLayer.FloorAwareTableProperties = new CIMFloorAwareTableProperties();
						}
						indexedSceneLayerDef.FloorAwareTableProperties.FloorField = floorFieldName;
						indexedSceneLayerDef.FloorAwareTableProperties.FloorFilterRank = FloorFilterRank.Last;
						updatedMapLayer.SetDefinition(layerDef);
					}
				}
			}
		}

		/// <summary>
		/// Returns an empty list for a non-composite layer. Otherwise it returns every nested
		/// layer, flattened.
		/// </summary>
		List<Layer> GetSubLayers(Layer layer)
		{
			List<Layer> layers = new List<Layer>();
			CompositeLayer compLayer = layer as CompositeLayer;
			if (compLayer == null)
			{
				return layers;
			}
			return compLayer.GetLayersAsFlattenedList().ToList();
		}

		/// <summary>
		/// Collects the pieces of AddFloorFilter's reply. MapProperties stays null when the map was
		/// already floor aware, so no map changes are listed in that case.
		/// </summary>
		struct AddFloorFilterResult
		{
			/// <summary>
			/// Gets or sets the message that represents summary of the changes.
			/// </summary>
			public string Message { get; set; }
			/// <summary>
			/// Gets or sets the list of map properties that were configured.
			/// </summary>
			public List<string> MapProperties { get; set; }
			/// <summary>
			/// Gets or sets the list of map layer properties that were configured.
			/// </summary>
			public List<string> LayerProperties { get; set; }
		}

		/// <summary>
		/// An assistant entry point that checks the license, then the active map, and then does all
		/// map and layer work on the MCT inside QueuedTask.Run. Site, facility and level candidates
		/// must exist before any map definition is written. Only facilities and levels are
		/// required; a missing site layer is reported as None.
		/// </summary>
		[AIAssistantFunction(NoCacheResult = true)]
		[Description("Adds floor filter to the map and makes it a floor aware indoors map. Updates the Map's Indoor Layers properties to set " +
			"the Sites, Facilities and Floors layers. The function also sets the Floor field on all the layers in the map that have a corresponding field.")]
		public async Task<AIFunctionResult> AddFloorFilter()
		{
			if (!await IsLicensed())
				return new AIFunctionError(AIAssistantRes.IndoorsLicenseRequired);

			// The internal map view is needed as well, because it supplies Is2D, Map and Controls
			// for the floor filter step below.
			if (MapView.Active == null || MapView.Active.Map == null || MapUtilities.ActiveMapViewInternal == null)
				return new AIFunctionError(AIAssistantRes.NoActiveMap);

			MapViewInternal mapView = MapUtilities.ActiveMapViewInternal;

			List<Layer> polygonFeatureLayerList = new ();
			List<IndoorLayer> mapServiceSublayers = new List<IndoorLayer>();
			return await QueuedTask.Run(async () =>
			{
				try
				{
					// In 2D only polygon feature layers are candidates. In 3D, multipatch feature
					// layers and indexed feature scene layers backed by a feature service are also
					// accepted.
					if (mapView.Is2D)
					{
						var polygonLayerList = mapView.Map?.GetLayersAsFlattenedList()?.OfType<FeatureLayer>().Where(x => x.ShapeType == mitaDorType.mitaDorPolygon).ToList();
						if (polygonLayerList != null)
						{
							polygonFeatureLayerList.AddRange(polygonLayerList);
						}
					}
					else
					{
						var polygonLayerList = mapView.Map?.GetLayersAsFlattenedList()?.OfType<FeatureLayer>().Where(x => x.ShapeType == mitaDorType.mitaDorPolygon || x.ShapeType == mitaDorType.mitaDorMultiPatch).ToList();
						if (polygonLayerList != null)
						{
							polygonFeatureLayerList.AddRange(polygonLayerList);
						}

						//handle 3D indexed feature layers
						var polygon3DLayerList = mapView.Map?.GetLayersAsFlattenedList()?.OfType<FeatureSceneLayer>().Where(x =>
						x.HasAssociatedFeatureService && x.FeatureSceneLayerType == FeatureSceneLayerType.Indexed).ToList();
						if (polygon3DLayerList != null && polygon3DLayerList.Count > 0)
						{
							foreach (var fsl in polygon3DLayerList)
							{
								// A scene layer that throws or reports no fields while its fields
								// are read is left out without raising an error.
								try
								{
									List<FieldDescription>? fieldsList = fsl.GetFieldDescriptions();
									if (fieldsList != null && fieldsList.Count > 0)
									{
										polygonFeatureLayerList.Add(fsl);
									}
								}
								catch (Exception)
								{
								}
							}
						}
					}

					// Operational sublayers are gathered only from connected dynamic service
					// layers whose URL ends with "mapserver" in lower case, and only when they
					// have child layers.
					var mapServiceLayers = mapView.Map?.GetLayersAsFlattenedList()?.OfType<DynamicServiceLayer>().ToList();
					if (mapServiceLayers != null)
					{
						foreach (var msl in mapServiceLayers)
						{
							if (msl != null)
							{
								DynamicServiceLayer serviceLayer = msl as DynamicServiceLayer;
								if (serviceLayer.ConnectionStatus == ConnectionStatus.Connected && serviceLayer.URL.ToLower().EndsWith("mapserver")
									&& serviceLayer.Layers != null && serviceLayer.Layers.Count > 0)
								{
									for (int i = 0; i < serviceLayer.Layers.Count; i++)
									{
										Layer proplayer = serviceLayer.Layers[i];
										CollectMapServiceSublayers(ref mapServiceSublayers, ref proplayer);
									}
								}
							}
						}
					}

					var layerList =  await PopulateLayerLists(polygonFeatureLayerList);
					var sitesLayers = layerList.Item1;
					var facilitiesLayers = layerList.Item2;
					var levelsLayers = layerList.Item3;
					AddFloorFilterResult addFlFltr = new AddFloorFilterResult();
					// The map definition is edited in memory from here on. It is written back only
					// once, below, and only when something changed.
					var mapDefn = ArcGIS.Desktop.Mapping.MapView.Active.Map.GetDefinition();
					IndoorMapProperties indoorMapProperties = IsMapFloorAware(ArcGIS.Desktop.Mapping.MapView.Active.Map);
					string? siteLayerName = string.Empty;
					string? facilityLayerName = string.Empty;
					string? floorLayerName = string.Empty;
					bool siteCleared = false;
					// An existing site entry is kept only if its URI, compared case-insensitively,
					// matches a detected site layer. Otherwise it is removed, and siteCleared
					// makes sure the removal is saved even if no new site layer is assigned.
					if (indoorMapProperties.HasSiteLayer)
					{
						if (sitesLayers.Count == 0 || !sitesLayers.Any(layer => layer.URI.Equals(indoorMapProperties.SiteLayerURI, StringComparison.CurrentCultureIgnoreCase)))
						{
							indoorMapProperties.HasSiteLayer = false;
							siteLayerName = string.Empty;
							mapDefn.FloorAwareMapProperties.SiteLayerProperties = null;
							siteCleared = true;
						}
						else
						{
							siteLayerName = sitesLayers.Where(layer => layer.URI.Equals(indoorMapProperties.SiteLayerURI, StringComparison.CurrentCultureIgnoreCase)).First().Name;
						}
					}
					// No flag is needed when the facility entry is cleared. Either a replacement
					// is assigned below, which sets madeChange, or the function returns an error
					// before anything is written. The level entry below follows the same rule.
					if (indoorMapProperties.HasFacilityLayer)
					{
						if (facilitiesLayers.Count == 0 || !facilitiesLayers.Any(layer => layer.URI.Equals(indoorMapProperties.FacilityLayerURI, StringComparison.CurrentCultureIgnoreCase)))
						{
							indoorMapProperties.HasFacilityLayer = false;
							facilityLayerName = string.Empty;
							mapDefn.FloorAwareMapProperties.FacilityLayerProperties = null;
						}
						else
						{
							facilityLayerName = facilitiesLayers.Where(layer => layer.URI.Equals(indoorMapProperties.FacilityLayerURI, StringComparison.CurrentCultureIgnoreCase)).First().Name;
						}
					}
					if (indoorMapProperties.HasLevelLayer)
					{
						if (levelsLayers.Count == 0 || !levelsLayers.Any(layer => layer.URI.Equals(indoorMapProperties.LevelLayerURI, StringComparison.CurrentCultureIgnoreCase)))
						{
							indoorMapProperties.HasLevelLayer = false;
							floorLayerName = string.Empty;
							mapDefn.FloorAwareMapProperties.LevelLayerProperties = null;
						}
						else
						{
							floorLayerName = levelsLayers.Where(layer => layer.URI.Equals(indoorMapProperties.LevelLayerURI, StringComparison.CurrentCultureIgnoreCase)).First().Name;
						}
					}
					// A map that looked floor aware but lost its facility or level match counts as
					// corrupted. That forces the floor filter to be refreshed further down, even
					// if it is already enabled.
					bool indoorMapCorrupted = false;
					if (indoorMapProperties.IsFloorAware)
					{
						if (!indoorMapProperties.HasFacilityLayer || !indoorMapProperties.HasLevelLayer)
						{
							indoorMapProperties.IsFloorAware = false;
							indoorMapCorrupted = true;
						}
					}
					// This message may be replaced later, either by the floor filter step or when
					// the map was not floor aware at the start.
					if (indoorMapProperties.IsFloorAware)
					{
						addFlFltr.Message = AIAssistantRes.AlreadyFloorAware;
					}
					// An unconfigured role searches for a default name. For example, with site
					// layers "Campus Sites" and "sites", the exact case-insensitive match "sites"
					// is chosen.
					siteLayerName = indoorMapProperties.HasSiteLayer ? siteLayerName : "Sites";
					facilityLayerName = indoorMapProperties.HasFacilityLayer ? facilityLayerName : "Facilities";
					floorLayerName = indoorMapProperties.HasLevelLayer ? floorLayerName : "Levels";
					if (indoorMapProperties.HasSiteLayer == false && sitesLayers.Count > 0)
					{
						var indoorLayer = GetCandidateLayer(siteLayerName, sitesLayers);
						siteLayerName = indoorLayer?.Name;
						indoorMapProperties.HasSiteLayer = indoorLayer != null;
					}
					if (indoorMapProperties.HasFacilityLayer == false && facilitiesLayers.Count > 0)
					{
						var indoorLayer = GetCandidateLayer(facilityLayerName, facilitiesLayers);
						facilityLayerName = indoorLayer?.Name;
						indoorMapProperties.HasFacilityLayer = indoorLayer != null;
					}
					if (indoorMapProperties.HasLevelLayer == false && levelsLayers.Count > 0)
					{
						var indoorLayer = GetCandidateLayer(floorLayerName, levelsLayers);
						floorLayerName = indoorLayer?.Name;
						indoorMapProperties.HasLevelLayer = indoorLayer != null;
					}
					// Any error return here happens before SetDefinition, so a map missing
					// facilities or levels is left unchanged.
					if (indoorMapProperties.HasFacilityLayer == false || indoorMapProperties.HasLevelLayer == false)
					{
						if (indoorMapProperties.HasFacilityLayer == false && indoorMapProperties.HasLevelLayer == false)
						{
							return new AIFunctionError(AIAssistantRes.NoFacilitiesAndFloorsLayers);
						}
						else if (indoorMapProperties.HasFacilityLayer == false)
						{
							return new AIFunctionError(AIAssistantRes.NoFacilitiesLayer);
						}
						else if (indoorMapProperties.HasLevelLayer == false)
						{
							return new AIFunctionError(AIAssistantRes.NoFloorsLayer);
						}
					}
					//set the indoor map properties
					if (mapDefn.FloorAwareMapProperties == null)
					{
						mapDefn.FloorAwareMapProperties = new CIMFloorAwareMapProperties();
					}
					var mapProperties = new List<string>();
					bool madeChange = siteCleared;
					// A site entry that is already set with a URI is left alone and not reported.
					// Only a newly assigned site is added to the report.
					if (indoorMapProperties.HasSiteLayer)
					{
						// The layer is found again by its chosen name, ignoring case. If several
						// layers share the name, the first one is used.
						var siteLayer = sitesLayers.Where(layer => layer.Name.Equals(siteLayerName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
						CIMSiteLayerProperties? curSitesProps = mapDefn.FloorAwareMapProperties?.SiteLayerProperties;
						if (curSitesProps == null || string.IsNullOrEmpty(curSitesProps.LayerURI))
						{
							//Site layer exists, set it as Site layer if not already is one
							mapDefn.FloorAwareMapProperties.SiteLayerProperties = CreateSiteLayerProperties(polygonFeatureLayerList, siteLayer.URI);
							mapProperties.Add(string.Format(AIAssistantRes.SitesLayerSet, siteLayerName));
							madeChange = true;
						}
					}
					else
					{
						mapProperties.Add(string.Format(AIAssistantRes.SitesLayerSet, AIAssistantRes.None));
					}
					// The facility is known to exist at this point, because the checks above would
					// otherwise have returned, so its URI is always available.
					var faciltiesLayer = facilitiesLayers.Where(layer => layer.Name.Equals(facilityLayerName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
					if (mapDefn.FloorAwareMapProperties.FacilityLayerProperties == null || string.IsNullOrEmpty(mapDefn.FloorAwareMapProperties.FacilityLayerProperties.LayerURI))
					{
						//Facilities layer exists, set it as Facilities layer if not already is one
						mapDefn.FloorAwareMapProperties.FacilityLayerProperties = CreateFacilityLayerProperties(polygonFeatureLayerList, faciltiesLayer.URI);
						mapProperties.Add(string.Format(AIAssistantRes.FaciltiesLayerSet, facilityLayerName));
						madeChange = true;
					}
					var levelsLayer = levelsLayers.Where(layer => layer.Name.Equals(floorLayerName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
					if (mapDefn.FloorAwareMapProperties.LevelLayerProperties == null || string.IsNullOrEmpty(mapDefn.FloorAwareMapProperties.LevelLayerProperties.LayerURI))
					{
						//Levels layer exists, set it as Floors layer if not already is one.
						mapDefn.FloorAwareMapProperties.LevelLayerProperties = CreateLevelLayerProperties(polygonFeatureLayerList, levelsLayer.URI);
						mapProperties.Add(string.Format(AIAssistantRes.FloorsLayerSet, floorLayerName));
						madeChange = true;
					}
					if (madeChange)
					{
						// All map-level changes are saved together. A map whose settings were all
						// valid already is not rewritten.
						MapView.Active.Map.SetDefinition(mapDefn);
					}
					if (!indoorMapProperties.IsFloorAware)
					{
						addFlFltr.MapProperties = mapProperties;
					}

					//get all other layers in the map
					var layerList2 = ArcGIS.Desktop.Mapping.MapView.Active.Map.GetLayersAsFlattenedList();
					List<string> layerProperties = new List<string>();
					foreach (var layer in layerList2)
					{
						if (layer is FeatureLayer || layer is FeatureSceneLayer)
						{
							if (layer.ConnectionStatus == ConnectionStatus.Broken)
							{
								continue;
							}

							CIMBaseLayer? layerDef = await ((IInternalLayer)layer).QueryCIMDefinitionAsync();
							if (layerDef == null)
							{
								continue;
							}

							if (layer.Name.Equals(facilityLayerName, StringComparison.CurrentCultureIgnoreCase) ||
								layer.Name.Equals(siteLayerName, StringComparison.CurrentCultureIgnoreCase) ||
								IsLayerFloorAware(layer))
							{
								//ignore all floor aware layers
								continue;
							}
							// Get the field descriptions
							List<FieldDescription> fieldDescriptionsList = new List<FieldDescription>();
							FeatureLayer? featureLayer = layer as FeatureLayer;
							if (featureLayer != null)
							{
								fieldDescriptionsList = featureLayer.GetFieldDescriptions();
							}
							else
							{
								FeatureSceneLayer? featureSceneLayer = layer as FeatureSceneLayer;
								if (featureSceneLayer != null)
								{
									fieldDescriptionsList = featureSceneLayer.GetFieldDescriptions();
								}
							}
							// Only string-typed fields can become the floor field, and each is
							// matched against _candidateLevelIdFields.
							var longDescDomainFieldDefs = fieldDescriptionsList.Where(field => field.GetDatabaseField().Type == esriFieldType.esriFieldTypeString).ToList();
							FieldDescription? candidateField = GetCandidateField(longDescDomainFieldDefs, _candidateLevelIdFields);
							string? layerName = layer.Name;
							// A layer with no suitable field stays as it is but is still listed,
							// with None as its floor field.
							if (candidateField == null)
							{
								//no unique field was found
								layerProperties.Add(string.Format(AIAssistantRes.FloorFieldSet, layerName, AIAssistantRes.None));
								continue;
							}
							MakeLayerFloorAware(layer, candidateField.Name);
							//vector tile layers support subtype group layers
							SubtypeGroupLayer subtypeGroup = layer.Parent as SubtypeGroupLayer;
							if (subtypeGroup != null)
							{
								layerName = subtypeGroup.Name;
							}
							// The report shows the field's alias, while the layer definition
							// stores the field's name.
							layerProperties.Add(string.Format(AIAssistantRes.FloorFieldSet, layerName, candidateField.Alias));
						}
					}
					addFlFltr.LayerProperties = layerProperties;
					// When FloorFilterSettings is null, "?.Enabled == false" evaluates to false,
					// so the filter is reconfigured only if the map was also corrupted. The model
					// then runs in order: refresh the layers, load the settings, enable them,
					// update them with the levels, and redraw.
					if (mapView.Controls.FloorFilterSettings?.Enabled == false || indoorMapCorrupted)
					{
						FloorFilterModel? floorFilterModel = new FloorFilterModel(mapView);
						await floorFilterModel.RefreshFloorFilterLayers();
						CIMFloorFilterSettings? floorFilterSettings = await floorFilterModel.LoadFloorFilterSettings();
						if (floorFilterSettings != null)
						{
							floorFilterSettings.Enabled = true;
							List<LevelProps>? propsList = new List<LevelProps>();
							// Levels are queried only when a facility is already selected.
							// Otherwise, or when the query returns null, an empty level collection
							// is passed.
							if (!string.IsNullOrEmpty(floorFilterSettings.SelectedFacilityID))
							{
								propsList = await floorFilterModel.QueryLevelsAsync(floorFilterSettings.SelectedFacilityID);
								if (propsList == null)
								{
									propsList = new List<LevelProps>();
								}
							}
							await floorFilterModel.UpdateFloorFilterSettings(floorFilterSettings, new System.Collections.ObjectModel.ObservableCollection<LevelProps>(propsList));
							await mapView.RedrawAsync(true);
							addFlFltr.Message = AIAssistantRes.AlreadyFloorAwareButEnabled;
						}
						floorFilterModel = null;
						floorFilterSettings = null;
					}
					// For a map that was not floor aware at the start, this message replaces any
					// earlier one. An already floor-aware map with a disabled filter ends with
					// AlreadyFloorAwareButEnabled. An already floor-aware map with the filter
					// enabled keeps AlreadyFloorAware.
					if (!indoorMapProperties.IsFloorAware)
					{
						addFlFltr.Message = AIAssistantRes.FloorFilterEnabled;
					}
					// The reply is the message, then the map properties block, then the layer
					// properties block. Each part is left out when it is empty.
					string? resultStr = string.Empty;
					if (!string.IsNullOrEmpty(addFlFltr.Message))
					{
						resultStr += $"{addFlFltr.Message}\n\n";
					}
					if (addFlFltr.MapProperties != null && addFlFltr.MapProperties.Count > 0)
					{
						resultStr += AIAssistantRes.MapProperties + AsBulletedListString(addFlFltr.MapProperties);
					}
					if (addFlFltr.LayerProperties != null && addFlFltr.LayerProperties.Count > 0)
					{
						resultStr += AIAssistantRes.LayerProperties + AsBulletedListString(addFlFltr.LayerProperties);
					}
					return new AIFunctionResult(resultStr, true);
				}
				catch (Exception ex)
				{
					return new AIFunctionError(AIAssistantRes.ErrorEnablingFloorFilter, ex.Message);
				}
			});
		}

		/// <summary>
		/// Checks the license, then the active map. A 3D scene returns an ordinary result holding
		/// the Not2DMap text rather than an error. Otherwise the check is handed to
		/// SpacePlannerReadiness, given a new AssistantMapModel, on the MCT, and its message string
		/// is returned as the result.
		/// </summary>
		[AIAssistantFunction(NoCacheResult = true)]
		[Description("Checks that a map is properly configured to be used by Space Planner.")]
		public async Task<AIFunctionResult> CheckMapForSpacePlannerReadiness()
		{
			if (!await IsLicensed())
				return new AIFunctionError(AIAssistantRes.IndoorsLicenseRequired);

			if (MapView.Active == null || MapView.Active.Map == null || MapUtilities.ActiveMapViewInternal == null)
				return new AIFunctionError(AIAssistantRes.NoActiveMap);

			if (!MapView.Active.Map.Is2D())
			{
				return new AIFunctionResult(string.Format(Not2DMap, "Space Planner"));
			}

			MapViewInternal mapView = MapUtilities.ActiveMapViewInternal;

			List<Layer> polygonFeatureLayerList = new();
			List<IndoorLayer> mapServiceSublayers = new List<IndoorLayer>();
			return await QueuedTask.Run(async () =>
			{
				try
				{
					var driver = new Internal.Indoors.Assistant.SpacePlannerReadiness(new AssistantMapModel());
					string msg = await driver.RunSpacePlannerReadiness();
					return new AIFunctionResult(msg);
				}
				catch (Exception ex)
				{
					return new AIFunctionError($"An error was thrown while trying to check for space planner readiness", ex.Message);
				}
			});
		}
		/// <summary>
		/// Follows the same sequence as CheckMapForSpacePlannerReadiness: license, active map, a
		/// 2D-only guard that returns an ordinary result, and then FloorPlanEditorReadiness run on
		/// the MCT with a new AssistantMapModel.
		/// </summary>
		[AIAssistantFunction(NoCacheResult = true)]
		[Description("Checks that a map is properly configured to be used by Floor Plan Editor.")]
		public async Task<AIFunctionResult> CheckMapForFloorPlanEditorReadiness()
		{
			if (!await IsLicensed())
				return new AIFunctionError(AIAssistantRes.IndoorsLicenseRequired);

			if (MapView.Active == null || MapView.Active.Map == null || MapUtilities.ActiveMapViewInternal == null)
				return new AIFunctionError(AIAssistantRes.NoActiveMap);

			if (!MapView.Active.Map.Is2D())
			{
				return new AIFunctionResult(string.Format(Not2DMap, "Floor Plan Editor"));
			}

			MapViewInternal mapView = MapUtilities.ActiveMapViewInternal;

			List<Layer> polygonFeatureLayerList = new();
			List<IndoorLayer> mapServiceSublayers = new List<IndoorLayer>();
			return await QueuedTask.Run(async () =>
			{
				try
				{
					var driver = new Internal.Indoors.Assistant.FloorPlanEditorReadiness(new AssistantMapModel());
					string msg = await driver.RunFloorPlanEditorReadiness();
					return new AIFunctionResult(msg);
				}
				catch (Exception ex)
				{
					return new AIFunctionError($"An error was thrown while trying to check for Floro Plan Editor readiness", ex.Message);
				}
			});
		}
	}
}
