using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.KnowledgeGraph;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
   public partial class LoadTableViewModel : Pane, IContentsProvider, IDisposable
   {
      private KnowledgeGraphViewVM _associatedKnowledgeGraph;
      private List<ProvenancePropertyConfiguration> _customProvenancePropertyConfigurations;

      private DETable _sourceTableDefinition;
      private ObservableCollection<ImportColumnInfoModel> _allImportColumns;
      private ObservableCollection<ImportColumnInfoModel> _nonSpatialColumns;
      private ObservableCollection<EntityInfoModel> _entities;

      private ObservableCollection<string> _reservedSystemPropertyNames;

      private List<(string, esriFieldType)> _allowedSystemProperties;

      public KnowledgeGraphViewVM AssociatedKnowledgeGraph => _associatedKnowledgeGraph;

      private SpatialInfoModel CreateSpatialFromConfiguration(CIMKnowledgeGraphDataLoadingEntity configuredEntity)
      {
         SpatialInfoModel result = null;
         // Only the first spatial property is used. With none configured the method returns null.
         var configuredSpatialProperty = configuredEntity.Properties.FirstOrDefault(prop => prop is CIMKnowledgeGraphSpatialProperty)
                                            as CIMKnowledgeGraphSpatialProperty;
         if (configuredSpatialProperty != null)
         {
            result = new SpatialInfoModel(AssociatedKnowledgeGraph.DataConnection) {CanEditGeometry = true, CanEditFormat = true};
            result.Use4Merge = configuredSpatialProperty.Merge;
            result.PropertyName = configuredSpatialProperty.Name;
            result.GeometryType = (SupportedMitaDorType) configuredSpatialProperty.GeometryType;
            result.CombineGeometries = configuredSpatialProperty.KeepAllWhenMerging;

            var value = configuredSpatialProperty.Value;

            var fieldValue = value as CIMKnowledgeGraphFieldPropertyValue;
            if (fieldValue != null)
            {
               result.Format = SpatialFormat.Geometry;
               // Columns are matched on their original name by exact, case-sensitive comparison.
               var foundColumn = _allImportColumns.FirstOrDefault(col => col.OriginalName == fieldValue.FieldName);
               if (foundColumn != null)
               {
                  result.ImportColumns.Add(foundColumn);
               }
               else
               {
                  // A column missing from the current table is kept as an invalid placeholder
                  // under the saved name, so the spatial setup still lists it and can be flagged
                  // rather than silently dropped.
                  var invalidImportedColumn = new ImportColumnInfoModel()
                  {
                     Name = fieldValue.FieldName,
                     IsInvalid = true
                  };
                  result.ImportColumns.Add(invalidImportedColumn);
               }
            }

            // Checked separately from the field value rather than as an else branch. If a value
            // matched both casts, the coordinates format would win because it is assigned last.
            var coordValue = configuredSpatialProperty.Value as CIMKnowledgeGraphCoordinatePropertyValue;
            if (coordValue != null)
            {
               result.Format = SpatialFormat.Coordinates;
               result.InterpretAsLongitudeLatitude = coordValue.InterpretAsLongitudeLatitude;

               // Columns are added in the order of FieldNames. Invalid placeholders keep their
               // position, so the coordinate order (for example X then Y) is preserved.
               foreach (var field in coordValue.FieldNames)
               {
                  var foundColumn = _allImportColumns.FirstOrDefault(col => col.OriginalName == field);
                  if (foundColumn != null)
                  {
                     result.ImportColumns.Add(foundColumn);
                  }
                  else
                  {
                     var invalidImportedColumn = new ImportColumnInfoModel()
                     {
                        Name = field,
                        IsInvalid = true
                     };
                     result.ImportColumns.Add(invalidImportedColumn);
                  }
               }
            }
         }

         return result;
      }

      /// <summary>
      /// Rebuild a <see cref="PropertyInfoModel"/> from the configured data.
      /// If the property is not defined in the data model cache then it is added.
      /// If the property is defined in the data model cache it will check that the defined type matches, reapply the data model cache specific information
      /// such as the type and look up settings, and update the configured property name to match the data model cache name.
      ///
      /// This is because a property name or type could have been changed by anther property using the same property.
      /// </summary>
      /// <param name="entity">The parent entity of the property.</param>
      /// <param name="relationship">The parent relationship of the property.</param>
      /// <param name="property">The configured property.</param>
      /// <param name="isTypeLookupProperty">Flags if the current property is a type lookup property.
      ///      Type lookup properties are shared across multiple, no need to re-add type lookup properties to data model.</param>
      /// <returns>An <see cref="PropertyInfoModel"/>  that is mapped from the configured property data.</returns>
      private PropertyInfoModel CreatePropertyFromConfiguration(EntityInfoModel entity, RelationshipInfoModel relationship, CIMKnowledgeGraphProperty property, bool isTypeLookupProperty = false)
      {
         PropertyInfoModel result = null;

         // Spatial properties fail this cast, and ID-valued properties are excluded next. For
         // both, the method returns null.
         var configuredNonSpatialProperty = property as CIMKnowledgeGraphNonspatialProperty;

         // If this is a configured spatial property, or a configured id property, then do not add it to the properties collection as it is stored somewhere else.
         if (configuredNonSpatialProperty != null
             && !(property.Value is CIMKnowledgeGraphIDPropertyValue))
         {
            result = new PropertyInfoModel(_associatedKnowledgeGraph.InvestigationCimPath, _reservedSystemPropertyNames, _allowedSystemProperties);
            // Property setters run with IsInitializing on while the saved values are applied.
            // Validation is then run explicitly once the flag is cleared.
            result.IsInitializing = true;
            result.Name = configuredNonSpatialProperty.Name;
            // Lookup properties stay not new, so the filter window of the folded lookup property
            // can still be shown when the entity or relationship is edited again.
            result.IsNewProperty = isTypeLookupProperty == false; // don't change the behavior of the lookup properties. When the entity/relationship
            //is opened for edit again, we still need to be able to show the filter window of the folded lookup property.

            result.Use4Merge = configuredNonSpatialProperty.Merge;

            // FieldType must be set before the fixed value and the missing-data value are parsed,
            // because both are parsed by this type.
            result.FieldType = (SupportedEsriFieldType)configuredNonSpatialProperty.PropertyType;
            var fieldValue = configuredNonSpatialProperty.Value as CIMKnowledgeGraphFieldPropertyValue;
            if (fieldValue != null)
            {
               result.ValueSource = PropertyValueSourceType.IsColumn;
               result.SourceColumnName = fieldValue.FieldName;
               result.FieldValue = null;
               result.ExpressionInfo = null;
            }
            else
            {
               var fixedValue = configuredNonSpatialProperty.Value as CIMKnowledgeGraphFixedPropertyValue;
               if (fixedValue != null)
               {
                  result.ValueSource = PropertyValueSourceType.IsValue;
                  result.SourceColumnName = String.Empty;

                  result.FieldValue = Utilities.ParseTextOnFieldType(fixedValue.FixedValue, result.FieldType);
                  result.ExpressionInfo = null;

               }
               else
               {
                  // If the value is none of the column, fixed or expression kinds, ValueSource and
                  // the related fields keep their defaults.
                  var expressionValue = configuredNonSpatialProperty.Value as CIMKnowledgeGraphExpressionPropertyValue;
                  if (expressionValue != null)
                  {
                     result.ValueSource = PropertyValueSourceType.IsExpression;
                     result.SourceColumnName = String.Empty;
                     result.FieldValue = null;
                     result.ExpressionInfo = new ExpressionInfoModel(expressionValue.Expression.Title, expressionValue.Expression.Name, expressionValue.Expression.Expression, expressionValue.Expression.ReturnType);
                  }
               }
            }

            var missingDataValue = configuredNonSpatialProperty.MissingDataValue;
            // A null or empty missing-data text leaves MissingDataValue unset instead of parsing
            // an empty string.
            if (missingDataValue != null && !String.IsNullOrEmpty(missingDataValue.FixedValue))
            {
               result.MissingDataValue = Utilities.ParseTextOnFieldType(missingDataValue.FixedValue, result.FieldType);
            }

            result.IsInitializing = false;

            // Only non-spatial columns are offered as value sources, by their original names.
            result.AvailableColumnNames = new ObservableCollection<string>(_nonSpatialColumns.Select(ac => ac.OriginalName));
            // Expression values are validated against the source table definition. Column and
            // fixed values use the general validation refresh.
            if (result.ValueIsExpression)
            {
               result.ValidateExpression(_sourceTableDefinition);
            }
            else
            {
               result.RefreshValidation();
            }

            // Type lookup properties are shared, so they are never looked up in or added to the
            // data model cache.
            if (!isTypeLookupProperty)
            {
               if (entity != null || relationship != null)
               {
                  // The cache lookup runs only when the parent type name is a fixed value.
                  // Otherwise there is no single type name to look the property up under.
                  if ((entity != null && entity.Type.NameIsValue) || (relationship != null && relationship.Type.NameIsValue))
                  {
                     var existingProperty = GetExistingPropertyFromDataModelCache(result.Name, entity, relationship);
                     if (existingProperty != null)
                     {
                        // This writes the cache's name back onto the configured CIM property, so
                        // the saved configuration follows the data model cache spelling from here
                        // on.
                        property.Name = existingProperty.Name;
                        result.IsNewProperty = false;
                        result.FieldType = existingProperty.Type;
                        result.CanEditFieldType = false;
                     }

                     // Only properties not already in the cache are registered there. Existing
                     // ones take the cache's type and have the field type locked in the step
                     // above.
                     if (result.IsNewProperty)
                     {
                        UpdateDataModelCache(result.Name, result.FieldType, false, entity, relationship);
                     }
                  }
               }
            }
         }
         return result;
      }

      /// <summary>
      /// Creates provenances from the list of provenance configurations and ads them to different properties.
      /// </summary>
      /// <param name="entity">Entity to add the provenances to.</param>
      /// <param name="provenanceEntities">Collection of provenance properties defined.</param>
      /// <param name="oldReferenceName">If the user has changed the name of the entity from its original value then they will all be treated as "ReferenceName" provenance properties and we must force that name for provenances.</param>
      private void CreateProvenanceFromConfiguration(EntityInfoModel entity, List<CIMKnowledgeGraphDataLoadingEntity> provenanceEntities, string oldReferenceName = null)
      {
         // System properties are processed before regular ones. Provenances are attached to
         // whichever property the name matches.
         List<PropertyInfoModel> entityProperties = new List<PropertyInfoModel>(entity.SystemProperties);
         entityProperties.AddRange(entity.Properties);

         foreach (var property in entityProperties)
         {
            // When oldReferenceName is given, every provenance entity that has any property
            // matches the ReferenceName property, whatever the names, because the renamed entity's
            // provenances all belong to it.
            var configuredProperties = provenanceEntities.Where(e => e.Properties.Any(p => p.Name == property.Name ||
                                                                                           (oldReferenceName != null && property.Name == Constants.ReferenceNamePropertyName)));
            foreach (var configuredProperty in configuredProperties)
            {
               var provenance = ProvenanceInfoModel.CreateProvenanceFromConfiguration(this, configuredProperty, _customProvenancePropertyConfigurations, _nonSpatialColumns.Select(nsc => nsc.OriginalName).ToList(), _sourceTableDefinition);
               // Names are refreshed after each add so they reflect the full provenance list so
               // far.
               property.Provenances.Add(provenance);
               property.RefreshProvenanceNames();
               // Provenance edits are observed only after the provenance is added to its property.
               provenance.PropertyChanged += ProvenanceInfoOnPropertyChanged;
            }
         }
      }

      private void CreateProvenanceFromConfiguration(RelationshipInfoModel relationship, List<CIMKnowledgeGraphDataLoadingEntity> provenanceEntities)
      {
         List<PropertyInfoModel> entityProperties = new List<PropertyInfoModel>(relationship.SystemProperties);
         entityProperties.AddRange(relationship.Properties);

         foreach (var property in entityProperties)
         {
            // Relationships have no rename case, so matching is by property name only.
            var configuredProperties = provenanceEntities.Where(e => e.Properties.Any(p => p.Name == property.Name));
            foreach (var configuredProperty in configuredProperties)
            {
               var provenance = ProvenanceInfoModel.CreateProvenanceFromConfiguration(this, configuredProperty, _customProvenancePropertyConfigurations, _nonSpatialColumns.Select(nsc => nsc.OriginalName).ToList(), _sourceTableDefinition);
               property.Provenances.Add(provenance);
               property.RefreshProvenanceNames();
               provenance.PropertyChanged += ProvenanceInfoOnPropertyChanged;
            }
         }
      }

      private void CreateSpatialProvenancesFromConfiguration(List<CIMKnowledgeGraphDataLoadingEntity> provenanceEntities)
      {
         // Set provenances for the spatial property
         foreach (var entity in _entities.ToList())
         {
            var entitySpatial = entity.Spatial;

            // Provenances are attached only when the entity actually creates a spatial property.
            if (entitySpatial != null && entitySpatial.CreateSpatial)
            {
               // Matching is by the spatial property's name. An entity whose spatial property name
               // is also used by a regular property will receive the same provenance entities on
               // both.
               var configuredPropertyProvenances = provenanceEntities.Where(e => e.Properties.Any(p => p.Name == entitySpatial.PropertyName));
               foreach (var provenanceProperty in configuredPropertyProvenances)
               {
                  var provenance = ProvenanceInfoModel.CreateProvenanceFromConfiguration(this, provenanceProperty, _customProvenancePropertyConfigurations, _nonSpatialColumns.Select(nsc => nsc.OriginalName).ToList(), _sourceTableDefinition);
                  entity.Spatial.Provenances.Add(provenance);
                  entity.Spatial.RefreshProvenanceNames();
                  provenance.PropertyChanged += ProvenanceInfoOnPropertyChanged;
               }
            }
         }
      }
   }
}
