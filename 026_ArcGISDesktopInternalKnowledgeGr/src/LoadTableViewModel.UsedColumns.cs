/*
 * Builds a column-mapping list that pairs the source columns read by a knowledge graph load setup
 * with the columns of the non-spatial table. It snapshots the shared entity, relationship, spatial
 * and column lists under a lock, then works only on those copies. Column names are taken from
 * direct column references, from field names found in Arcade expressions, from coordinate spatial
 * import columns and, when provenance is supported, from provenance records. Names are collected
 * once each, compared ignoring case, then sorted and turned into mapping models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public partial class LoadTableViewModel : Pane, IContentsProvider, IDisposable
    {
        /// <summary>
        /// Returns one mapping per distinct used column, in sorted order. If there are no entities,
        /// relationships, qualifying spatials or provenance columns, it returns an empty list.
        /// </summary>
        public async Task<List<ColumnMappingInfoModel>> GetDatasetInfoUsedColumns()
        {
            List<ColumnMappingInfoModel> columnMappingInfos = new List<ColumnMappingInfoModel>();
            List<string> usedColumns = new List<string>();
            List<EntityInfoModel> entities = new List<EntityInfoModel>();
            List<RelationshipInfoModel> relations = new List<RelationshipInfoModel>();
            List<SpatialInfoModel> spatials = new List<SpatialInfoModel>();
            List<string> nonSpatialTableColumns = new List<string>();

            // The copies are taken inside the lock and the rest of the method works on them
            // outside it. C# does not allow await inside a lock block, and the method awaits
            // expression parsing further down.
            lock (_resetProcessSync)
            {

                entities.AddRange(_entities.Where(ent => !ent.IsPlaceholder));
                relations.AddRange(_relationships.Where(rel => !rel.IsPlaceholder));
                // Only spatial settings that will be created and that use the coordinates format
                // add their import columns.
                spatials.AddRange(_spatials.Where(spat => spat.CreateSpatial && spat.Format == SpatialFormat.Coordinates));
                // These original names become the choices offered to each mapping and the pool
                // searched for a match further down.
                nonSpatialTableColumns.AddRange(_nonSpatialColumns.Select(col => col.OriginalName).ToList());
            }

            foreach (EntityInfoModel entityInfo in entities)
            {
                // Every add goes through a check with current-culture case-insensitive matching,
                // so the first spelling found wins. For example, if "Name" is added here, a later
                // "NAME" from an expression is skipped.
                if (entityInfo.Type.NameIsColumn && !usedColumns.Contains(entityInfo.Type.Name, StringComparer.CurrentCultureIgnoreCase))
                {
                    usedColumns.Add(entityInfo.Type.Name);
                }

                // The Arcade expression is parsed, and each field name it reads counts as a used
                // column.
                if (entityInfo.Type.NameIsExpression && entityInfo.Type.NameExpression != null)
                {
                    List<string> fieldNames = await GetFieldNamesInExpressionAsync(
                        entityInfo.Type.NameExpression.Expression, LabelExpressionEngine.Arcade);
                    foreach (string fieldName in fieldNames)
                    {
                        if (!usedColumns.Contains(fieldName, StringComparer.CurrentCultureIgnoreCase))
                        {
                            usedColumns.Add(fieldName);
                        }
                    }
                }

                // When the entity type comes from a type lookup, the column and expression
                // properties of each lookup entry add their columns in the same way as ordinary
                // properties.
                if (entityInfo.Type.NameIsTypeLookup && entityInfo.Type.MultipleTypeLookup != null)
                {
                    foreach (TypeLookupInfoModel typeLookupInfo in entityInfo.Type.MultipleTypeLookup.TypeLookups)
                    {
                        foreach (PropertyInfoModel propInfo in typeLookupInfo.Properties.Where(
                            prop => prop.ValueIsColumn || prop.ValueIsExpression))
                        {
                            // Column-valued properties with a null or empty source column add
                            // nothing.
                            if (propInfo.ValueIsColumn && !string.IsNullOrEmpty(propInfo.SourceColumnName) &&
                                !usedColumns.Contains(propInfo.SourceColumnName, StringComparer.CurrentCultureIgnoreCase))
                            {
                                usedColumns.Add(propInfo.SourceColumnName);
                            }

                            if (propInfo.ValueIsExpression && propInfo.ExpressionInfo != null)
                            {
                                List<string> fieldNames = await GetFieldNamesInExpressionAsync(propInfo.ExpressionInfo.Expression,
                                    LabelExpressionEngine.Arcade);
                                foreach (string fieldName in fieldNames)
                                {
                                    if (!usedColumns.Contains(fieldName, StringComparer.CurrentCultureIgnoreCase))
                                    {
                                        usedColumns.Add(fieldName);
                                    }
                                }
                            }
                        }
                    }
                }

                foreach (PropertyInfoModel propInfo in entityInfo.Properties.Where(prop => prop.ValueIsColumn || prop.ValueIsExpression))
                {
                    if (propInfo.ValueIsColumn && !string.IsNullOrEmpty(propInfo.SourceColumnName) &&
                        !usedColumns.Contains(propInfo.SourceColumnName, StringComparer.CurrentCultureIgnoreCase))
                    {
                        usedColumns.Add(propInfo.SourceColumnName);
                    }

                    if (propInfo.ValueIsExpression && propInfo.ExpressionInfo != null)
                    {
                        List<string> fieldNames =
                            await GetFieldNamesInExpressionAsync(propInfo.ExpressionInfo.Expression,
                                LabelExpressionEngine.Arcade);
                        foreach (string fieldName in fieldNames)
                        {
                            if (!usedColumns.Contains(fieldName, StringComparer.CurrentCultureIgnoreCase))
                            {
                                usedColumns.Add(fieldName);
                            }
                        }
                    }
                }
            }

            // Relationships follow the same rules as entities for the type name and properties,
            // but they have no type-lookup branch.
            foreach (RelationshipInfoModel relationInfo in relations)
            {
                if (relationInfo.Type.NameIsColumn && !usedColumns.Contains(relationInfo.Type.Name, StringComparer.CurrentCultureIgnoreCase))
                {
                    usedColumns.Add(relationInfo.Type.Name);
                }

                if (relationInfo.Type.NameIsExpression && relationInfo.Type.NameExpression != null)
                {
                    List<string> fieldNames = await GetFieldNamesInExpressionAsync(
                        relationInfo.Type.NameExpression.Expression, LabelExpressionEngine.Arcade);
                    foreach (string fieldName in fieldNames)
                    {
                        if (!usedColumns.Contains(fieldName, StringComparer.CurrentCultureIgnoreCase))
                        {
                            usedColumns.Add(fieldName);
                        }
                    }
                }

                foreach (PropertyInfoModel propInfo in relationInfo.Properties.Where(prop => prop.ValueIsColumn || prop.ValueIsExpression))
                {
                    if (propInfo.ValueIsColumn && !string.IsNullOrEmpty(propInfo.SourceColumnName) &&
                        !usedColumns.Contains(propInfo.SourceColumnName, StringComparer.CurrentCultureIgnoreCase))
                    {
                        usedColumns.Add(propInfo.SourceColumnName);
                    }

                    if (propInfo.ValueIsExpression && propInfo.ExpressionInfo != null)
                    {
                        List<string> fieldNames =
                            await GetFieldNamesInExpressionAsync(propInfo.ExpressionInfo.Expression,
                                LabelExpressionEngine.Arcade);
                        foreach (string fieldName in fieldNames)
                        {
                            if (!usedColumns.Contains(fieldName, StringComparer.CurrentCultureIgnoreCase))
                            {
                                usedColumns.Add(fieldName);
                            }
                        }
                    }
                }
            }

            foreach (SpatialInfoModel spatialInfo in spatials)
            {
                foreach (ImportColumnInfoModel spatialFieldInfo in spatialInfo.ImportColumns)
                {
                    // The original name is used when it is set, and the display name only when it
                    // is null.
                    string columnName = spatialFieldInfo.OriginalName ?? spatialFieldInfo.Name;
                    if (!usedColumns.Contains(columnName, StringComparer.CurrentCultureIgnoreCase))
                    {
                        usedColumns.Add(columnName);
                    }
                }
            }

            // Provenance is checked only when it is supported, and it can add columns that no
            // entity, relationship or spatial mapping references.
            if (_isProvenanceSupported)
            {
                List<ISupportProvenanceInfo> provenanceInfos = new List<ISupportProvenanceInfo>();
                foreach (EntityInfoModel entityInfo in entities.Where(ent => !ent.IsPlaceholder))
                {
                    foreach (PropertyInfoModel property in entityInfo.SystemProperties)
                    {
                        // Each property's Parent is set to its owning entity before it is
                        // collected. This changes the shared models, not only the local lists.
                        property.Parent = entityInfo;
                        provenanceInfos.Add(property);
                    }

                    foreach (PropertyInfoModel property in entityInfo.Properties.Where(prop => !prop.IsPlaceholder))
                    {
                        property.Parent = entityInfo;
                        provenanceInfos.Add(property);
                    }

                    if (entityInfo.Spatial != null && entityInfo.Spatial.CreateSpatial)
                    {
                        // The entity's spatial settings count as a provenance source only when
                        // they are set to be created.
                        provenanceInfos.Add(entityInfo.Spatial);
                    }
                }

                foreach (RelationshipInfoModel relationshipInfo in relations)
                {
                    foreach (PropertyInfoModel property in relationshipInfo.SystemProperties)
                    {
                        property.Parent = relationshipInfo;
                        provenanceInfos.Add(property);
                    }

                    foreach (PropertyInfoModel property in relationshipInfo.Properties.Where(prop => !prop.IsPlaceholder))
                    {
                        property.Parent = relationshipInfo;
                        provenanceInfos.Add(property);
                    }
                }

                // The provenances of all collected items are flattened, and the column names each
                // one reports are awaited and enumerated one by one, with the same
                // case-insensitive de-duplication.
                await foreach (string filterColumn in provenanceInfos.SelectMany(prop => prop.Provenances)
                                   .SelectManyAsync(prov => prov.GetUsedColumnNamesAsync()))
                {
                    if (!usedColumns.Contains(filterColumn, StringComparer.CurrentCultureIgnoreCase))
                    {
                        usedColumns.Add(filterColumn);
                    }
                }
            }

            // Names are sorted with the default string comparer, so the output order does not
            // depend on the order in which columns were found.
            foreach (string usedColumn in usedColumns.OrderBy(uc => uc))
            {
                ColumnMappingInfoModel columnMappingInfo = new ColumnMappingInfoModel(nonSpatialTableColumns)
                {
                    SourceColumn = usedColumn
                };

                // The mapping takes the table's own spelling rather than the used name. For
                // example, a used name "name" with a table column "Name" gets MappedColumn "Name".
                // If there is no match, MappedColumn keeps the value the model gives it.
                if (nonSpatialTableColumns.Contains(usedColumn, StringComparer.CurrentCultureIgnoreCase))
                {
                    columnMappingInfo.MappedColumn = nonSpatialTableColumns.FirstOrDefault(cn => string.Equals(cn,
                        usedColumn, StringComparison.CurrentCultureIgnoreCase));
                }
                columnMappingInfos.Add(columnMappingInfo);
            }
            // The list is newly built for this call, so callers can change it without touching the
            // view model's shared lists.
            return columnMappingInfos;
        }
    }
}
