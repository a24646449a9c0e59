/*
 * Builds a CIM description of the knowledge-graph data model from the in-memory entity types and
 * relationship type groups, leaving out anything marked deleted. Entity types are converted first
 * under the entity lock. Relationship types follow under both locks, because their endpoints are
 * found by id in the entity list. Each type's colors, live properties and live indexes become
 * arrays on the matching CIM object. Entity types also carry a diagram position and a geometry
 * type.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.CIM;

using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;
using CIMColor = ArcGIS.Core.CIM.CIMColor;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public partial class DataModelVisualizationConfiguration : PropertyChangedBase
  {
    /// <summary>
    /// The name only sets ConfigurationName and is not checked. With no live types, EntityTypes and
    /// RelationshipTypes come back as empty arrays rather than null.
    /// </summary>
    public CIMKGDataModelVisualization GetCIMDataModelVisualizationConfiguration(string name)
    {
      var cimModel = new CIMKGDataModelVisualization()
      {
        ConfigurationName = name
      };

      var cimEntityTypes = new List<CIMKGEntityType>();
      // The entity list is only enumerated while _entityTypesLock is held.
      lock (_entityTypesLock)
      {
        foreach (var ent in _entityTypes.Where((ent) => !ent.IsDeleted))
        {
          var cimEntityType = new CIMKGEntityType
          {
            TypeName = ent.Name
          };

          // Stays mitaDorNull when no property carries a geometry, which marks a non-spatial
          // type.
          var geometryType = mitaDorType.mitaDorNull;
          // Geometry comes from the first non-deleted property with a non-null geometry type,
          // so a type with two geometry properties keeps only the first one's.
          var geomProp = ent.Properties.FirstOrDefault((prop) => !prop.IsDeleted && (mitaDorType)prop.GeometryType != mitaDorType.mitaDorNull);
          if (geomProp != null)
          {
            // The stored geometry value is cast straight to mitaDorType, so its numeric values
            // must match that enum's members.
            geometryType = (mitaDorType)(geomProp.GeometryType);
          }

          cimEntityType.GeometryType = geometryType;

          cimEntityType.DiagramPosition = new CIMKGDiagramPosition
          {
            X = ent.XDiagramPosition,
            Y = ent.YDiagramPosition
          };

          // Default and custom colors are both written whatever UseCustomColors holds. Each
          // CreateRGBColor call passes the alpha channel as its fourth argument, so transparency
          // is kept.
          cimEntityType.ColorInfo = new CIMKGColorInfo
          {
            UseCustomColors = ent.UseCustomColors,
            DefaultItemColor = CIMColor.CreateRGBColor(ent.DefaultItemColor.R, ent.DefaultItemColor.G, ent.DefaultItemColor.B, ent.DefaultItemColor.A),
            DefaultTextColor = CIMColor.CreateRGBColor(ent.DefaultTextColor.R, ent.DefaultTextColor.G, ent.DefaultTextColor.B, ent.DefaultTextColor.A),
            CustomItemColor = CIMColor.CreateRGBColor(ent.ItemColor.R, ent.ItemColor.G, ent.ItemColor.B, ent.ItemColor.A),
            CustomTextColor = CIMColor.CreateRGBColor(ent.TextColor.R, ent.TextColor.G, ent.TextColor.B, ent.TextColor.A)
          };

          var properties = new List<CIMKGTypeProperty>();
          foreach (var prop in ent.Properties.Where((prop) => !prop.IsDeleted))
          {
            // FieldType is cast directly to esriFieldType, so its numeric values must line up with
            // that enum's.
            var cimProp = new CIMKGTypeProperty
            {
              PropertyName = prop.Name,
              PropertyType = (esriFieldType)prop.FieldType,
              AliasName = prop.AliasName,
              IsNullable = prop.IsNullable,
              Editable = prop.Editable,
              DefaultVisibility = prop.DefaultVisibility,
              DefaultValue = prop.DefaultValue
            };
            properties.Add(cimProp);
          }

          cimEntityType.Properties = properties.ToArray();

          var indexes = new List<CIMKGTypeIndex>();
          foreach (var indexInfo in ent.Indexes.Where((idx) => !idx.IsDeleted))
          {
            // ToArray gives PropertyNames its own array, so later edits to the index's field list
            // do not reach this CIM object.
            var cimIdx = new CIMKGTypeIndex
            {
              IndexName = indexInfo.Name,
              IsUnique = indexInfo.IsUnique,
              IsAscending = indexInfo.IsAscending,
              PropertyNames = indexInfo.Fields.ToArray()
            };
            indexes.Add(cimIdx);
          }

          cimEntityType.Indexes = indexes.ToArray();

          cimEntityTypes.Add(cimEntityType);
        }
      }

      // EntityTypes keeps the order of _entityTypes, minus the deleted entries.
      cimModel.EntityTypes = cimEntityTypes.ToArray();

      var cimRelationshipTypes = new List<CIMKGRelationshipType>();
      // The entity pass and the relationship pass run under separate locks, so entity and
      // relationship types can come from different moments when edited concurrently. The
      // relationship pass takes the entity lock first, as everywhere, for its endpoint lookups.
      lock (_entityTypesLock)
      lock (_relationshipTypeGroupsLock)
      {
        foreach (var rg in _relationshipTypeGroups.Where((rg) => !rg.IsDeleted))
        {
          var cimRelationshipType = new CIMKGRelationshipType();
          cimRelationshipType.TypeName = rg.Name;
          // Relationship types are always written as non-spatial; unlike entity types, no property
          // geometry is consulted here.
          cimRelationshipType.GeometryType = mitaDorType.mitaDorNull;

          cimRelationshipType.ColorInfo = new CIMKGColorInfo
          {
            UseCustomColors = rg.UseCustomColors,
            DefaultItemColor = CIMColor.CreateRGBColor(rg.DefaultItemColor.R, rg.DefaultItemColor.G, rg.DefaultItemColor.B, rg.DefaultItemColor.A),
            DefaultTextColor = CIMColor.CreateRGBColor(rg.DefaultTextColor.R, rg.DefaultTextColor.G, rg.DefaultTextColor.B, rg.DefaultTextColor.A),
            CustomItemColor = CIMColor.CreateRGBColor(rg.ItemColor.R, rg.ItemColor.G, rg.ItemColor.B, rg.ItemColor.A),
            CustomTextColor = CIMColor.CreateRGBColor(rg.TextColor.R, rg.TextColor.G, rg.TextColor.B, rg.TextColor.A)
          };

          // The property and index mapping repeats the entity-type mapping above, so both copies
          // have to be changed together to keep entity and relationship output consistent.
          var properties = new List<CIMKGTypeProperty>();
          foreach (var prop in rg.Properties.Where((prop) => !prop.IsDeleted))
          {
            var cimProp = new CIMKGTypeProperty
            {
              PropertyName = prop.Name,
              PropertyType = (esriFieldType)prop.FieldType,
              AliasName = prop.AliasName,
              IsNullable = prop.IsNullable,
              Editable = prop.Editable,
              DefaultVisibility = prop.DefaultVisibility,
              DefaultValue = prop.DefaultValue
            };
            properties.Add(cimProp);
          }

          cimRelationshipType.Properties = properties.ToArray();

          var indexes = new List<CIMKGTypeIndex>();
          foreach (var indexInfo in rg.Indexes.Where((idx) => !idx.IsDeleted))
          {
            var cimIdx = new CIMKGTypeIndex
            {
              IndexName = indexInfo.Name,
              IsUnique = indexInfo.IsUnique,
              IsAscending = indexInfo.IsAscending,
              PropertyNames = indexInfo.Fields.ToArray()
            };
            indexes.Add(cimIdx);
          }

          cimRelationshipType.Indexes = indexes.ToArray();

          var endpoints = new List<CIMKGRelationshipTypeEndpoint>();
          // Each relationship in the group adds at most one endpoint. Only IsOrphaned is checked
          // before the lookups.
          foreach (var relationshipType in rg.Relationships)
          {
            if (!relationshipType.IsOrphaned)
            {
              // Endpoints are looked up in _entityTypes while holding both locks,
              // and deleted entity types are not filtered here, so an endpoint can name a type
              // left out of EntityTypes above.
              var originEntity = _entityTypes.FirstOrDefault((ent) => ent.Id == relationshipType.OriginEntityTypeId);
              // FirstOrDefault takes the first match, so if two entity types shared an id, the
              // earlier one in the list would name the endpoint.
              var destEntity = _entityTypes.FirstOrDefault((ent) => ent.Id == relationshipType.DestinationEntityTypeId);

              // When either id finds no entity type, the endpoint is dropped without notice. For
              // example, a group with one orphaned relationship and one whose destination id
              // matches nothing ends with an Endpoints array of length zero.
              if ((originEntity != null) && (destEntity != null))
              {
                var endpoint = new CIMKGRelationshipTypeEndpoint();
                endpoint.OriginEntityTypeName = originEntity.Name;
                endpoint.DestinationEntityTypeName = destEntity.Name;
                endpoints.Add(endpoint);
              }
            }
          }

          cimRelationshipType.Endpoints = endpoints.ToArray();

          cimRelationshipTypes.Add(cimRelationshipType);
        }
      }

      // RelationshipTypes follows the order of _relationshipTypeGroups, minus the deleted groups.
      cimModel.RelationshipTypes = cimRelationshipTypes.ToArray();

      return cimModel;
    }
  }
}
