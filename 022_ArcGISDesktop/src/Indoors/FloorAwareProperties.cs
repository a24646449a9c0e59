/*
 * Fills in indoor attributes on a feature just created in a floor aware map.
 * PopulateFloorAwareProperties finds the layer whose table holds the edited row and reads that
 * layer's floor field. It then looks up a level feature, first by the level id already in that
 * field, then through the facility the new shape overlaps. With a level found, the row gets ids,
 * generated GUID keys and, where it applies, a Z taken from the level and a gross area. Every
 * lookup reads the active map view's definition and layers.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Indoors.Utilities;
using ArcGIS.Desktop.Internal.Indoors;
using ArcGIS.Desktop.Mapping;
using System;
using System.Linq;

namespace ArcGIS.Desktop.Indoors
{
	internal class FloorAwareProperties
	{
		#region InternalFields

		/// <summary>
		/// Field names on the created feature; LEVEL_ID is also read from the level feature when
		/// its id is copied into the floor field.
		/// </summary>
		private const string LevelID = "LEVEL_ID";
		private const string GrossArea = "AREA_GROSS";
		private const string UnitID = "UNIT_ID";
		private const string DetailID = "DETAIL_ID";

		#endregion InternalFields

		#region Internal Methods

		/// <summary>
		/// Called for every row change but acts only on creates; any exception anywhere in the
		/// lookup chain is swallowed, so a failed lookup leaves the new row with only the values it
		/// already had.
		/// </summary>
		internal static void PopulateFloorAwareProperties(ArcGIS.Desktop.Editing.Events.RowChangedEventArgs rowChangedEventArgs)
		{
			try
			{
				// Only handle newly created features in a floor aware map
				if (rowChangedEventArgs.EditType == ArcGIS.Desktop.Editing.EditType.Create &&
					MapView.Active.Map.GetDefinition().FloorAwareMapProperties != null)
				{
					// get field in new feature for level id
					string floorField = "";
					Layer tableLayer = null;
					// The floor field and layer are filled only when a layer showing this table
					// has floor aware table properties; otherwise the row is left alone.
					if (GetFloorFieldForTable(rowChangedEventArgs.Row.GetTable().GetID(), ref floorField, ref tableLayer))
					{
						// get level with level id for new feature's level field value
						Feature levelFeature = GetLevelById((rowChangedEventArgs.Row as Feature)[floorField] as string);
						// if the level feature still isn't found (it may be on a level that is currently hidden by the filter) get it from an overlapping facility
						// (that overlaps the one selected in the floor filter)
						if (levelFeature == null)
						{
							// The boolean result is ignored; levelFeature simply stays null when
							// no facility overlaps the new shape.
							GetLevelForOverlappingFacility(rowChangedEventArgs.Row, tableLayer, ref levelFeature);
						}
						if (levelFeature != null)
						{
							PopulateRowWithFloorAwareProperties(rowChangedEventArgs.Row as Feature, floorField, levelFeature);
						}
					}
				}
			}
			catch
			{
			}
		}

		#endregion Internal Methods

		#region Private Methods

		private static Feature GetLevelById(string id)
		{
			// A null or blank id skips the query and returns null, which sends the caller on to
			// the overlapping facility lookup.
			if (id != null && id.Trim().Length > 0)
			{
				string levelUri = MapView.Active.Map.GetDefinition().FloorAwareMapProperties.LevelLayerProperties.LayerURI;
				string levelIdField = MapView.Active.Map.GetDefinition().FloorAwareMapProperties.LevelLayerProperties.LevelIDField;
				FeatureLayer levelLayer = MapView.Active.Map.FindLayer(levelUri, true) as FeatureLayer;
				// Single quotes are doubled so the id stays one literal: an id A'1 gives the
				// clause with 'A''1'.
				string whereClause = levelIdField + " = '" + id.Replace("'", "''") + "'";
				var queryFilter = new QueryFilter { WhereClause = whereClause };
				using (RowCursor levelRows = levelLayer.Search(queryFilter))
				{
					if (levelRows.MoveNext())
					{
						// Only the first matching level is used; the cursor is disposed but the
						// returned row is kept.
						return levelRows.Current as Feature;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The id passed in is that of the edited row's table. Top-level layers are tried in map
		/// order and the first match wins, so the earliest layer showing the table supplies the
		/// floor field.
		/// </summary>
		private static bool GetFloorFieldForTable(long levelTableId, ref string floorField, ref Layer levelLayer)
		{
			foreach (Layer layer in MapView.Active.Map.Layers)
			{
				if (TraverseForFloorAwareInfo(layer, levelTableId, ref floorField, ref levelLayer))
				{
					return true;
				}
			}
			return false;
		}

		private static bool TraverseForFloorAwareInfo(Layer layer, long levelTableId, ref string floorField, ref Layer tableLayer)
		{
			// Result blocks until the layer's table is available.
			ArcGIS.Core.Data.Table table = layer.GetTable().Result;
			if (table != null && levelTableId == table.GetID())
			{
				ICIMBasicFeatureLayer indoorFeatureLayer = layer.GetDefinition() as ICIMBasicFeatureLayer;
				if ((indoorFeatureLayer?.FeatureTable as CIMDisplayTable)?.FloorAwareTableProperties != null)
				{
					tableLayer = layer;
					floorField = (indoorFeatureLayer.FeatureTable as CIMDisplayTable).FloorAwareTableProperties.FloorField;
					return true;
				}
			}
			// Group layers are searched depth first, after their own table has been checked.
			if (layer is GroupLayer groupLayer)
			{
				foreach (Layer subLayer in groupLayer.Layers)
				{
					if (TraverseForFloorAwareInfo(subLayer, levelTableId, ref floorField, ref tableLayer))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the level whose id equals the one selected in the floor filter.
		/// </summary>
		private static bool GetFloorFilterLevelFeature(ref Feature levelFeature)
		{
			CIMFloorAwareMapProperties floorAwareMapProperties = MapView.Active.Map.GetDefinition().FloorAwareMapProperties;
			if (floorAwareMapProperties?.LevelLayerProperties != null)
			{
				string uri = floorAwareMapProperties.LevelLayerProperties.LayerURI;
				string levelIdField = floorAwareMapProperties.LevelLayerProperties.LevelIDField;
				var layer = MapView.Active.Map.FindLayer(uri, true);
				if (layer != null)
				{
					var table = layer.GetTable().Result;
					QueryFilter queryFilter = new QueryFilter { WhereClause = levelIdField + " = '" + MapView.Active.FloorFilter.SelectedLevelID?.Replace("'", "''") + "'" };
					// Matching rows are gathered as an object id selection, then read back through
					// a cursor on that selection.
					using (Selection levelSelection = table.Select(queryFilter, SelectionType.ObjectID, SelectionOption.Empty))
					using (RowCursor levelCursor = levelSelection.Search(null))
					{
						if (levelCursor.MoveNext())
						{
							Row currentLevel = levelCursor.Current;
							levelFeature = currentLevel as Feature;
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Points must lie within a facility; other shapes only need to intersect one.
		/// </summary>
		private static bool GetLevelForOverlappingFacility(Row row, Layer tableLayer, ref Feature levelFeature)
		{
			try
			{
				string facilityUri = MapView.Active.Map.GetDefinition().FloorAwareMapProperties.FacilityLayerProperties.LayerURI;
				FeatureLayer facilityLayer = MapView.Active.Map.FindLayer(facilityUri, true) as FeatureLayer;
				Feature rowFeature = row as Feature;
				var queryFilter = new SpatialQueryFilter
				{
					FilterGeometry = rowFeature.GetShape(),
					SpatialRelationship = rowFeature.GetShape() is MapPoint ? SpatialRelationship.Within : SpatialRelationship.Intersects
				};
				// Searches the facility layer's table rather than the layer itself, unlike the
				// level lookups.
				using (RowCursor facilityCursor = facilityLayer.GetTable().Search(queryFilter))
				{
					// Only the first overlapping facility is considered.
					if (facilityCursor.MoveNext())
					{
						string overlapFacilityId = (string)(facilityCursor.Current as Feature)[MapView.Active.Map.GetDefinition().FloorAwareMapProperties.FacilityLayerProperties.FacilityIDField];
						string selectedFacilityId = MapView.Active.FloorFilter.SelectedFacilityID;
						// A facility other than the selected one yields its lowest level; the
						// selected facility yields the floor filter's selected level.
						if (overlapFacilityId != selectedFacilityId)
						{
							// if overlapping facility it will be lowest level in that facility, child of source level for
							// the levelized feature - new feature will be on a level below the selected facility's source level
							return GetLowestLevelOfFacility(overlapFacilityId, ref levelFeature);
						}
						else
						{
							// get the level feature that is selected in the floor filter
							return GetFloorFilterLevelFeature(ref levelFeature);
						}
					}
				}
				return false;
			}
			catch
			{
			}
			return false;
		}

		private static bool GetLowestLevelOfFacility(string facilityId, ref Feature levelFeature)
		{
			string levelUri = MapView.Active.Map.GetDefinition().FloorAwareMapProperties.LevelLayerProperties.LayerURI;
			FeatureLayer levelLayer = MapView.Active.Map.FindLayer(levelUri, true) as FeatureLayer;
			// VERTICAL_ORDER is zero-indexed for all levels in a facility, the bottom level in the facility will have order = 0
			string whereClause = "FACILITY_ID = '" + facilityId?.Replace("'", "''") + "' And VERTICAL_ORDER = 0";
			var queryFilter = new QueryFilter { WhereClause = whereClause };
			using (RowCursor levelRows = levelLayer.Search(queryFilter))
			{
				if (levelRows.MoveNext())
				{
					levelFeature = levelRows.Current as Feature;
					return true;
				}
			}
			return false;
		}

		private static void PopulateRowWithFloorAwareProperties(Feature createdFeature, string floorField, Feature levelFeature)
		{
			// When both features belong to the same class, the new feature takes the facility id
			// from the level and gets its own LEVEL_ID. Otherwise it takes the level's LEVEL_ID
			// into its floor field, gets UNIT_ID and DETAIL_ID keys, and is moved to the level's
			// height.
			if (createdFeature.HaveSameFC(levelFeature))
			{
				string facilityKeyName = MapView.Active.Map.GetDefinition().FloorAwareMapProperties.FacilityLayerProperties.FacilityIDField;
				createdFeature.CopyValuesIfTargetEmpty(facilityKeyName, levelFeature, facilityKeyName);
				// Keys take the form of an upper case GUID in braces, and are written only where
				// the field is still empty.
				createdFeature.SetFieldIfEmpty(LevelID, "{" + Guid.NewGuid().ToString().ToUpper() + "}");
			}
			else
			{
				createdFeature.CopyValuesIfTargetEmpty(floorField, levelFeature, LevelID);
				createdFeature.SetFieldIfEmpty(UnitID, "{" + Guid.NewGuid().ToString().ToUpper() + "}");
				string detailId = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
				createdFeature.SetFieldIfEmpty(DetailID, detailId);
				SetFeatureZToMatchLevel(createdFeature, levelFeature);
			}
			if (createdFeature.GetShape() is Polygon)
			{
				double area = ((Polygon)createdFeature.GetShape()).Area;
				// Unlike the id fields, the gross area is written even when the field already
				// holds a value.
				createdFeature.SetFieldByName(GrossArea, area);
			}
		}

		private static void SetFeatureZToMatchLevel(Feature toChange, Feature levelFeature)
		{
			// The height is the Z of the level polygon's first vertex, applied to the whole
			// feature.
			double surfaceZ = ((levelFeature.GetShape() as Polygon).Points)[0].Z;
			toChange.SetFeatureZ(surfaceZ);
		}

		#endregion Private Methods
	}
}
