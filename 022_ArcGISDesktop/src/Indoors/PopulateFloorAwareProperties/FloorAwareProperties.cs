/*
 * Finds the floor-aware layers of the active map and tells which kind of indoor layer a feature
 * layer is by its schema. DefaultIndoorsLayers reads the map's floor-aware definition when it is
 * constructed. It resolves the facility, level and site layers by URI and records the facility and
 * level ID field names. isFloorAware becomes true only when both the facility and level layers are
 * found. IndoorSchema lists the fields each layer kind must carry, and the Is… checks require
 * every one of them. GetLayer walks the active map, recursing into group layers, to find the layer
 * whose table handle matches a feature's table.
 */
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Indoors;
using ArcGisMap = ArcGIS.Desktop.Mapping.Map;
using ArcGIS.Desktop.Catalog;

namespace ArcGIS.Desktop.Indoors.PopulateFloorAwareProperties
{
	/// <summary>
	/// Column names of the indoor schema; LongName and FacilityLongName both map to the same
	/// column, NAME_LONG.
	/// </summary>
	class IndoorFieldNames
	{
    public const string LevelID = "LEVEL_ID";
    public const string GrossArea = "AREA_GROSS";
    public const string UnitID = "UNIT_ID";
    public const string DetailID = "DETAIL_ID";
    public const string Name = "NAME";
    public const string LongName = "NAME_LONG";
    public const string UseType = "USE_TYPE";
    public const string FacilityID = "FACILITY_ID";
    public const string FacilityName = "FACILITY_NAME";
    public const string FacilityLongName = "NAME_LONG";
    public const string LevelNameShort = "NAME_SHORT";
    public const string VerticalOrder = "VERTICAL_ORDER";
    public const string HeightFrom = "HEIGHT_FROM";
    public const string HeightTo = "HEIGHT_TO";
    public const string Length3D = "LENGTH_3D";
		public const string VerticalOrderFrom = "VERTICAL_ORDER_FROM";
		public const string VerticalOrderTo = "VERTICAL_ORDER_TO";		
		public const string LevelNameFrom = "LEVEL_NAME_FROM";
    public const string LevelNameTo = "LEVEL_NAME_TO";
		public const string PathwayRank = "PATHWAY_RANK";
		public const string PathwayType = "PATHWAY_TYPE";
    public const string TravelDirection = "TRAVEL_DIRECTION";
    public const string Delay = "DELAY";    
		public const string TransitionRank = "TRANSITION_RANK";
		public const string TransitionType = "TRANSITION_TYPE";
	}

  /// <summary>
  /// A layer counts as a given indoor kind only when FindField locates every name in the matching
  /// list, so adding a name here makes the check stricter for all callers.
  /// </summary>
  static class IndoorSchema
  {
    internal static List<string> pathwaysFields = new List<string>() { "FACILITY_ID", "FACILITY_NAME", "LENGTH_3D", "LEVEL_NAME_FROM", "LEVEL_NAME_TO", "VERTICAL_ORDER", "PATHWAY_RANK", "PATHWAY_TYPE", "TRAVEL_DIRECTION", "DELAY" };
    internal static List<string> transitionsFields = new List<string>() { "FACILITY_ID", "FACILITY_NAME", "HEIGHT_TO", "HEIGHT_FROM", "LENGTH_3D", "LEVEL_NAME_FROM", "LEVEL_NAME_TO", "VERTICAL_ORDER_FROM", "VERTICAL_ORDER_TO", "TRANSITION_RANK", "TRANSITION_TYPE", "TRAVEL_DIRECTION" };
    internal static List<string> unitsFields = new List<string>() { "UNIT_ID", "NAME", "USE_TYPE", "AREA_GROSS", "NAME_LONG" };
    internal static List<string> detailsFields = new List<string>() { "DETAIL_ID", "USE_TYPE" };

  }

  internal class DefaultIndoorsLayers
  {
    /// <summary>
    /// Set only after both facility and level layers resolve; the site layer can still be set while
    /// this is false, when the map lacks a facility or level URI.
    /// </summary>
    public bool isFloorAware = false;
    public ArcGIS.Desktop.Mapping.FeatureLayer _siteLayer = null;
    public ArcGIS.Desktop.Mapping.FeatureLayer _facilityLayer = null;
    public ArcGIS.Desktop.Mapping.FeatureLayer _LevelLayer = null;
    public ArcGIS.Desktop.Mapping.FeatureLayer _unitsLayer = null;
    public ArcGIS.Desktop.Mapping.FeatureLayer _detailsLayer = null;

    /// <summary>
    /// Taken from the map's floor-aware properties and null until resolution succeeds; they may
    /// stay null even when isFloorAware is true if the map defines no such field.
    /// </summary>
    public string _facilityIDField = null;
    public string _levelIDField = null;
     
    /// <summary>
    /// Resolution runs only here and in explicit calls, so an instance reflects the map that was
    /// active when it last ran.
    /// </summary>
    public DefaultIndoorsLayers()
    {
      GetIndoorsLayerFromCurrentMap();
    }

    internal void GetIndoorsLayerFromCurrentMap()
    {
      // With the application closing or no active map view, every result is cleared and no lookup
      // is made.
      if (IndoorsExtension.IsAppClosing || null == MapUtilities.ActiveMapViewInternal)
      {
        this.isFloorAware = false;
        this._siteLayer = null;
        this._facilityLayer = null;
        this._LevelLayer = null;
        this._unitsLayer = null;
        this._detailsLayer = null;
        this._facilityIDField = null;
        this._levelIDField = null;
        return;
      }

      try
			{
        // Earlier results are cleared first, so an early return cannot leave a facility or level
        // layer from a previous map.
        this.isFloorAware = false;
        this._siteLayer = null;
        this._facilityLayer = null;
        this._LevelLayer = null;
        this._facilityIDField = null;
        this._levelIDField = null;
        var map = MapUtilities.ActiveMapViewInternal.Map;
        if (map != null)
        {
          var floorAwareMapProperties = map.GetDefinition()?.FloorAwareMapProperties;
          if (floorAwareMapProperties != null)
          {
            var facilityLayerURI = floorAwareMapProperties?.FacilityLayerProperties?.LayerURI;
            var levelLayerURI = floorAwareMapProperties?.LevelLayerProperties?.LayerURI;
            if (facilityLayerURI != null && levelLayerURI != null)
            {
              // The true argument makes the search include nested layers, and the cast yields null
              // when the URI resolves to a layer that is not a feature layer.
              this._facilityLayer = map.FindLayer(facilityLayerURI, true) as FeatureLayer;
              this._LevelLayer = map.FindLayer(levelLayerURI, true) as FeatureLayer;
              // Both layers are required, and this return also skips the site lookup below.
              if (this._facilityLayer == null || this._LevelLayer == null)
              {
                this.isFloorAware = false;
                return;
              }

              this._facilityIDField = floorAwareMapProperties?.FacilityLayerProperties?.FacilityIDField;
              this._levelIDField = floorAwareMapProperties?.LevelLayerProperties?.LevelIDField;

              this.isFloorAware = true;
            }

            // The site layer is optional and is looked up whenever its URI exists, independent of
            // the facility and level result.
            var siteLayerURI = floorAwareMapProperties?.SiteLayerProperties?.LayerURI;
            if (siteLayerURI != null)
              this._siteLayer = map.FindLayer(siteLayerURI, true) as FeatureLayer;
          }
        }
      }
			catch
			{
        // Any exception during lookup leaves the object fully reset and not floor aware.
        this.isFloorAware = false;
        this._siteLayer = null;
        this._facilityLayer = null;
        this._LevelLayer = null;
        this._unitsLayer = null;
        this._detailsLayer = null;
        this._facilityIDField = null;
        this._levelIDField = null;
      }
    }

    /// <summary>
    /// Only field presence is checked, not geometry; a null layer, table or definition gives false,
    /// and the first missing field ends the scan.
    /// </summary>
    public bool IsLayerIndoorsPathways(ArcGIS.Desktop.Mapping.FeatureLayer featureLayer)
		{
			if (featureLayer?.GetTable()?.GetDefinition() == null)
				return false;
			foreach (var field in IndoorSchema.pathwaysFields)
				if (featureLayer.GetTable().GetDefinition().FindField(field) == -1)
					return false;
			return true;
		}

    /// <summary>
    /// Same presence test as for pathways, but against the twelve transition fields.
    /// </summary>
    public bool IsLayerIndoorsTransitions(ArcGIS.Desktop.Mapping.FeatureLayer featureLayer)
    {
      if (featureLayer?.GetTable()?.GetDefinition() == null)
        return false;
      foreach (var field in IndoorSchema.transitionsFields)
        if (featureLayer.GetTable().GetDefinition().FindField(field) == -1)
          return false;
      return true;
    }

    /// <summary>
    /// Identity is by table handle, so any layer over the facility table matches; this needs
    /// _facilityLayer to have been resolved.
    /// </summary>
    public bool IsFacilityLayer(ArcGIS.Desktop.Mapping.FeatureLayer featureLayer)
		{
			if (featureLayer.GetTable().Handle == this._facilityLayer.GetTable().Handle)
				return true;
			return false;
		}

		/// <summary>
		/// Same handle comparison against the resolved level layer, which must not be null.
		/// </summary>
		public bool IsLevelsLayer(ArcGIS.Desktop.Mapping.FeatureLayer featureLayer)
		{
			if (featureLayer.GetTable().Handle == this._LevelLayer.GetTable().Handle)
				return true;
			return false;
		}

		/// <summary>
		/// Units also need polygon geometry; for example, a polygon layer that lacks AREA_GROSS
		/// returns false.
		/// </summary>
		public bool IsUnitsLayer(ArcGIS.Desktop.Mapping.FeatureLayer featureLayer)
		{
			if (featureLayer?.GetTable()?.GetDefinition() == null)
				return false;
			if (featureLayer?.GetFeatureClass()?.GetDefinition()?.GetShapeType() != ArcGIS.Core.Geometry.GeometryType.Polygon)
				return false;
			foreach (var field in IndoorSchema.unitsFields)
				if (featureLayer.GetTable().GetDefinition().FindField(field) == -1)
					return false;
			return true;
		}

		/// <summary>
		/// Details need multipatch geometry plus the DETAIL_ID and USE_TYPE fields.
		/// </summary>
		public bool IsDetailsLayer(ArcGIS.Desktop.Mapping.FeatureLayer featureLayer)
		{
			if (featureLayer?.GetTable()?.GetDefinition() == null)
				return false;
      if (featureLayer?.GetFeatureClass()?.GetDefinition()?.GetShapeType() != ArcGIS.Core.Geometry.GeometryType.Multipatch)
				return false;
			foreach (var field in IndoorSchema.detailsFields)
				if (featureLayer.GetTable().GetDefinition().FindField(field) == -1)
					return false;
			return true;
		}

		/// <summary>
		/// A layer is floor aware when its CIM feature table names a floor field; definitions that
		/// are not basic feature layers give false.
		/// </summary>
		public bool IsFloorAwareLayer(ArcGIS.Desktop.Mapping.FeatureLayer featureLayer)
		{
			return ((featureLayer.GetDefinition() as ICIMBasicFeatureLayer)?.FeatureTable?.FloorAwareTableProperties?.FloorField != null);
		}

		/// <summary>
		/// Returns null for a null layer or when no floor field is defined.
		/// </summary>
		public string GetFloorField(ArcGIS.Desktop.Mapping.FeatureLayer layer)
		{
			string levelField = null;
			if (null != layer)
				levelField = (layer.GetDefinition() as ICIMBasicFeatureLayer)?.FeatureTable?.FloorAwareTableProperties?.FloorField;
			return levelField;
		}

		/// <summary>
		/// Depth-first search through nested groups; the first feature layer whose table handle
		/// equals the feature's table handle is returned.
		/// </summary>
		internal static FeatureLayer GetFeatueLayerFromGroupLayer(GroupLayer groupLayer, Feature feature)
		{
			foreach (var layer in groupLayer.Layers)
			{
				if (layer is GroupLayer)
				{
					var featureLayer = GetFeatueLayerFromGroupLayer(layer as GroupLayer, feature);
					if (featureLayer != null)
						return featureLayer;
				}
				else if (layer is FeatureLayer)
					if (layer.GetTable().Result.Handle == feature.GetTable().Handle)
						return layer as FeatureLayer;
			}
			return null;
		}

		/// <summary>
		/// Scans the active map's top-level layers in order, descending into groups, and returns
		/// null when no layer uses the feature's table.
		/// </summary>
		public FeatureLayer GetLayer(Feature feature)
    {
      var layers = MapView.Active.Map.Layers;
      foreach (var layer in layers)
      {
        if (layer is GroupLayer)
        {
          var featureLayer = GetFeatueLayerFromGroupLayer(layer as GroupLayer, feature);
          if (featureLayer != null)
            return featureLayer;
        }
        else if ((layer is FeatureLayer) && (layer.GetTable().Result.Handle == feature.GetTable().Handle))
            return layer as FeatureLayer;
      }
      return null;
    }


  }


}
