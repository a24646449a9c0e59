/*
 * Pushes the pending edits in the active data model designer's current configuration to the
 * knowledge graph server, in a fixed order of stages: deleted types, new types with their
 * properties, deleted and added properties on surviving types, updated properties, index deletions
 * and then index additions. Each stage picks items by their IsNew, IsDeleted and IsModified flags,
 * builds request structures and calls a KGEditService_ method with the current project ID and the
 * designer's data connection. Each stage has its own try block. Each outer catch logs an error
 * entry and calls MessageBoxDialogWarning. The two index stages share a map of modified indexes
 * keyed by type name, so a modified index is dropped first and re-created afterwards. Log entries
 * pile up in module.logs, which is handed to the designer at the end with the start and end times.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;
using ArcGIS.Desktop.Internal.Mapping;
using quaraRel;
using braroZo;
using System;
using System.Collections.Generic;
using System.Linq;
using Module = ArcGIS.Desktop.Framework.Contracts.Module;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public sealed partial class KnowledgeGraphModule : Module, IInternalKnowledgeGraphModule, IKnowledgeGraphSync, IKnowledgeLinkChartServiceSync
    {
        private sealed partial class ServerSyncContext
        {
            /// <summary>
            /// Works on module.activeDataModelDesigner, its CurrentConfiguration and
            /// currentProject, which must all be set because every stage dereferences them. The
            /// method returns nothing and reports results only through module.logs and
            /// RefreshSynchronizationLogs. The stages run in order, so type deletions reach the
            /// server before type additions, and index deletions before index additions.
            /// </summary>
            internal void SynchronizeWithServer()
            {
                // Local wall-clock time. It is used in the start message and is also passed as the
                // start bound to RefreshSynchronizationLogs at the end.
                System.DateTime startTime = System.DateTime.Now;
                // The resource string is a format string whose first placeholder receives
                // startTime.
                MessageInfoModel messageInfo = new MessageInfoModel()
                {
                    Message = string.Format(Properties.Resources.DataModel_StartServerSyncMessage, startTime),
                    MessageType = MessageType.Info
                };
                // logs belongs to the module and is not cleared here, so earlier entries stay in
                // it alongside this run's entries.
                module.logs.Add(messageInfo);

                #region Delete Types
                try
                {
                    // Type names serve as identifiers on the server. Deleted entity types and
                    // deleted relationship type groups go into one list and one call; for example,
                    // deleted entity A and deleted group R give [A, R].
                    List<string> idsToDelete = module.activeDataModelDesigner.CurrentConfiguration.QueryEntityTypes(ent => ent.IsDeleted).Select(ent => ent.Name).ToList();
                    idsToDelete.AddRange(module.activeDataModelDesigner.CurrentConfiguration.QueryRelationshipTypeGroups(rel => rel.IsDeleted).Select(rel => rel.Name));
                    // When nothing is flagged deleted, both the server call and the log entry are
                    // skipped.
                    if (idsToDelete.Count > 0)
                    {
                        // A single call deletes every collected type name, so one failing name
                        // sends the whole batch to the catch below.
                        KGEditService_DeleteTypes(currentProject.ID, module.activeDataModelDesigner.DataConnection, idsToDelete);
                        var messageInfoType = new MessageInfoModel
                        {
                            Message = string.Format(Properties.Resources.DataModel_DeletedTypesMessage, string.Join(',', idsToDelete)),
                            MessageType = MessageType.Info
                        };
                        // The info message lists the deleted names joined by commas with no
                        // spaces, for example "A,R".
                        module.logs.Add(messageInfoType);
                    }

                }
                catch (Exception ex)
                {
                    // The exception text is not put into the log entry; it reaches the user only
                    // through the dialog call below.
                    var messageInfoError = new MessageInfoModel
                    {
                        Message = Properties.Resources.DataModel_DeletedTypesErrorMessage,
                        MessageType = MessageType.Error
                    };
                    module.logs.Add(messageInfoError);
                    // Logging happens before the dialog call, so the error entry is in module.logs
                    // even while the dialog is open.
                    module.MessageBoxDialogWarning(ex, true);
                }
                #endregion

                #region New Types
                try
                {
                    // Entity types and relationship types are sent in separate calls. Each kind
                    // therefore keeps its own NewType list and its own flat NewProp list, and
                    // every type in that kind indexes into the flat list.
                    List<NewType> newTypeEntities = new List<NewType>();
                    List<NewProp> newTypeEntitiesProps = new List<NewProp>();

                    // These are the relationship-side counterparts of the two lists above, filled
                    // by the second loop.
                    List<NewType> newTypeRels= new List<NewType>();
                    List<NewProp> newTypeRelsProps = new List<NewProp>();

                    // Only types flagged IsNew are sent here. Their properties travel with them,
                    // so the later property stages exclude new types.
                    var newEntityTypes = module.activeDataModelDesigner.CurrentConfiguration.QueryEntityTypes(ent => ent.IsNew);
                    // This is a running offset into newTypeEntitiesProps. Each NewType records
                    // where its properties start and how many there are, so its properties are the
                    // slice from newPropsStartIndex of length newPropsCount. For example, types A
                    // with 2 props and B with 3 get (0,2) and (2,3), and the offset ends at 5.
                    int newPropsStartIndex = 0;
                    foreach (var entityType in newEntityTypes)
                    {
                        // isEntity true marks the request as an entity type; the relationship loop
                        // sets it to false.
                        NewType newType = new NewType();
                        newType.typeName = entityType.Name;
                        newType.isEntity = true;


                        List<NewProp> props = new List<NewProp>();

                        // first add if necessary spatial
                        var prop = entityType.Properties.FirstOrDefault(prop => (ArcGIS.Core.CIM.mitaDorType)prop.GeometryType != ArcGIS.Core.CIM.mitaDorType.mitaDorNull);
                        // Types with no such property get no geometry entry and start directly
                        // with their ordinary properties.
                        if (prop != null)
                        {
                            // The spatial entry goes first in the type's slice because it is added
                            // to props before the ordinary properties.
                            NewProp newProp = new NewProp();
                            newProp.propName = KnowledgeGraphConstants.DefaultSpatialPropertyName;
                            newProp.propType = esriFieldType.esriFieldTypeGeometry;
                            // The geometry type is copied from the designer property by casting it
                            // to the same mitaDorType enum used in the comparison above.
                            newProp.geomType = (ArcGIS.Core.CIM.mitaDorType)prop.GeometryType;
                            newProp.geomSpatRefWkt = SpatialReferences.WGS84.Wkt;
                            props.Add(newProp);
                        }

                        // add the rest of the properties
                        foreach (var typeProp in entityType.Properties.Where(prop => prop.IsNew))
                        {
                            // Empty names and names found in systemGeneratedPropertyNames are
                            // skipped. The comparison ignores case under the current culture, so a
                            // name that matches a system one in any casing is not sent.
                            if (!string.IsNullOrEmpty(typeProp.Name) && !module.systemGeneratedPropertyNames.Contains(typeProp.Name, StringComparer.CurrentCultureIgnoreCase))
                            {
                                NewProp newProp = new NewProp();
                                newProp.propName = typeProp.Name;
                                // The cast keeps the numeric value of FieldType, so the designer's
                                // field type enum and esriFieldType must line up value for value.
                                newProp.propType = (esriFieldType)typeProp.FieldType;
                                newProp.aliasName = typeProp.AliasName;
                                // The three flags are stored inverted on NewProp. For example,
                                // IsNullable true becomes notNullable false, and Editable false
                                // becomes notEditable true.
                                newProp.notNullable = !typeProp.IsNullable;
                                newProp.notEditable = !typeProp.Editable;
                                newProp.notDefaultVisibility = !typeProp.DefaultVisibility;
                                // DefaultValue is passed through as an object. Only DateTimeOffset
                                // is converted; every other type, including null, reaches
                                // defaultValue unchanged.
                                object val = typeProp.DefaultValue;
                                // A DateTimeOffset becomes a TimestampOffset that holds the clock
                                // reading as an OLE Automation date plus the offset in minutes.
                                // TimeStamp uses tmp.DateTime, the local reading, not UtcDateTime.
                                // For example, an offset of -05:30 gives PutOffsetInMinutes(-330).
                                if (val is DateTimeOffset)
                                {
                                    var tmp = (DateTimeOffset)val;
                                    TimestampOffset ddo = new braroZo.TimestampOffset();
                                    ddo.TimeStamp = tmp.DateTime.ToOADate();
                                    ddo.PutOffsetInMinutes((short)tmp.Offset.TotalMinutes);
                                    val = ddo;
                                }
                                // After the conversion above, val is either the original default
                                // or the TimestampOffset that replaced it.
                                newProp.defaultValue = val;
                                props.Add(newProp);
                            }
                        }

                        // add all props to server props
                        if (props.Count > 0)
                        {
                            newTypeEntitiesProps.AddRange(props);
                            // A type with no properties skips this block. It keeps whatever
                            // newPropsStartIndex and newPropsCount NewType starts with and does
                            // not move the offset, but it is still added to newTypeEntities below.
                            newType.newPropsStartIndex = newPropsStartIndex;
                            newType.newPropsCount = props.Count;
                            newPropsStartIndex += props.Count;
                        }

                        newTypeEntities.Add(newType);
                    }

                    // Relationship type groups build the same structures without the spatial step.
                    // The offset restarts at 0 because their properties go into the separate
                    // newTypeRelsProps array.
                    var newRelTypes = module.activeDataModelDesigner.CurrentConfiguration.QueryRelationshipTypeGroups(rg => rg.IsNew);
                    newPropsStartIndex = 0;
                    foreach (var relType in newRelTypes)
                    {
                        // isEntity false distinguishes these requests from the entity ones,
                        // although they use the same NewType structure.
                        NewType newType = new NewType();
                        newType.typeName = relType.Name;
                        newType.isEntity = false;

                        // Only properties flagged IsNew are gathered. They go through the same
                        // name filter and default-value conversion as entity properties.
                        List<NewProp> relProps = new List<NewProp>();
                        // add all relationship group properties
                        foreach (var typeProp in relType.Properties.Where(prop => prop.IsNew))
                        {
                            if (!string.IsNullOrEmpty(typeProp.Name) && !module.systemGeneratedPropertyNames.Contains(typeProp.Name, StringComparer.CurrentCultureIgnoreCase))
                            {
                                NewProp newProp = new NewProp();
                                newProp.propName = typeProp.Name;
                                newProp.propType = (esriFieldType)typeProp.FieldType;
                                newProp.aliasName = typeProp.AliasName;
                                newProp.notNullable = !typeProp.IsNullable;
                                newProp.notEditable = !typeProp.Editable;
                                newProp.notDefaultVisibility = !typeProp.DefaultVisibility;
                                object val = typeProp.DefaultValue;
                                if (val is DateTimeOffset)
                                {
                                    var tmp = (DateTimeOffset)val;
                                    TimestampOffset ddo = new braroZo.TimestampOffset();
                                    ddo.TimeStamp = tmp.DateTime.ToOADate();
                                    ddo.PutOffsetInMinutes((short)tmp.Offset.TotalMinutes);
                                    val = ddo;
                                }
                                newProp.defaultValue = val;
                                relProps.Add(newProp);
                            }
                        }

                        // add all props to server props
                        if (relProps.Count > 0)
                        {
                            // This is the same slicing as for entities. For example, groups R1
                            // with 1 prop and R2 with 2 get (0,1) and (1,2).
                            newTypeRelsProps.AddRange(relProps);
                            newType.newPropsStartIndex = newPropsStartIndex;
                            newType.newPropsCount = relProps.Count;
                            newPropsStartIndex += relProps.Count;
                        }

                        newTypeRels.Add(newType);

                    }

                    // When neither kind has anything new, no server call is made and no message is
                    // logged.
                    if (newTypeEntities.Count > 0 || newTypeRels.Count > 0)
                    {
                        // This inner try catches failures of either AddNewTypes call. It logs the
                        // error entry but does not show a dialog. Because entity types are sent
                        // first, a failure there also skips the relationship call.
                        try
                        {
                            if (newTypeEntities.Count > 0)
                            {
                                // The type array, its length and the flat property array are
                                // passed together. Each type's newPropsStartIndex and
                                // newPropsCount point into that property array.
                                KGEditService_AddNewTypes(currentProject.ID, module.activeDataModelDesigner.DataConnection, newTypeEntities.ToArray(), newTypeEntities.Count, newTypeEntitiesProps.ToArray());

                                var messageInfoType = new MessageInfoModel
                                {
                                    Message = string.Format(Properties.Resources.DataModel_AddedTypesMessage, string.Join(',', newTypeEntities.Select(ent => ent.typeName))),
                                    MessageType = MessageType.Info
                                };
                                module.logs.Add(messageInfoType);
                            }

                            if (newTypeRels.Count > 0)
                            {
                                // This call runs only if the entity call above, when made, did not
                                // throw.
                                KGEditService_AddNewTypes(currentProject.ID, module.activeDataModelDesigner.DataConnection, newTypeRels.ToArray(), newTypeRels.Count, newTypeRelsProps.ToArray());

                                var messageInfoType = new MessageInfoModel
                                {
                                    Message = string.Format(Properties.Resources.DataModel_AddedTypesMessage, string.Join(',', newTypeRels.Select(ent => ent.typeName))),
                                    MessageType = MessageType.Info
                                };
                                module.logs.Add(messageInfoType);
                            }

                        }
                        catch
                        {
                            // The exception is not captured here, so this failure is recorded only
                            // by the log entry.
                            var messageInfoError = new MessageInfoModel
                            {
                                Message = Properties.Resources.DataModel_AddedTypesErrorMessage,
                                MessageType = MessageType.Error
                            };
                            module.logs.Add(messageInfoError);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // This catch is reached by failures while building the lists, before any
                    // server call, such as reading properties from the configuration.
                    var messageInfoError = new MessageInfoModel
                    {
                        Message = Properties.Resources.DataModel_AddedTypesErrorMessage,
                        MessageType = MessageType.Error
                    };
                    module.logs.Add(messageInfoError);
                    // The outer catch shows a dialog as the other stages do; the inner catch above
                    // does not.
                    module.MessageBoxDialogWarning(ex, true);
                }
                #endregion

                #region Delete and Add Properties
                try
                {
                    // Only types that already existed and are not deleted are handled here. New
                    // types received their properties through AddNewTypes, and deleted types were
                    // removed whole in the first stage.
                    var entityTypes = module.activeDataModelDesigner.CurrentConfiguration.QueryEntityTypes(ent => !ent.IsNew && !ent.IsDeleted);
                    foreach (var entityType in entityTypes)
                    {
                        // A property that is both new and deleted is left out, both here and from
                        // the add list below. The new-type path sent only new properties.
                        List<string> deletedProps = entityType.Properties.Where(prop => !prop.IsNew && prop.IsDeleted).Select(prop => prop.Name).ToList();
                        if (deletedProps.Count > 0)
                        {
                            // The type-name array has a single element, so each type costs at most
                            // one delete call and one add call.
                            KGEditService_DeleteProperties(currentProject.ID, module.activeDataModelDesigner.DataConnection, new string[] { entityType.Name }, deletedProps.ToArray());
                            var messageInfoProp = new MessageInfoModel
                            {
                                Message = string.Format(Properties.Resources.DataModel_DeletedPropertiesMessage, entityType.Name, string.Join(',', deletedProps)),
                                MessageType = MessageType.Info
                            };
                            module.logs.Add(messageInfoProp);
                        }

                        // This list is not filtered for empty or system-generated names and adds
                        // no spatial property, unlike the new-type path.
                        List<NewProp> newProps = new List<NewProp>();
                        foreach (var typeProp in entityType.Properties.Where(prop => prop.IsNew && !prop.IsDeleted))
                        {
                            NewProp newProp = new NewProp();
                            newProp.propName = typeProp.Name;
                            newProp.propType = (esriFieldType)typeProp.FieldType;
                            newProp.aliasName = typeProp.AliasName;
                            newProp.notNullable = !typeProp.IsNullable;
                            newProp.notEditable = !typeProp.Editable;
                            newProp.notDefaultVisibility = !typeProp.DefaultVisibility;
                            object val = typeProp.DefaultValue;
                            if (val is DateTimeOffset)
                            {
                                var tmp = (DateTimeOffset)val;
                                TimestampOffset ddo = new braroZo.TimestampOffset();
                                ddo.TimeStamp = tmp.DateTime.ToOADate();
                                ddo.PutOffsetInMinutes((short)tmp.Offset.TotalMinutes);
                                val = ddo;
                            }
                            newProp.defaultValue = val;
                            // The same default-value conversion as in the new-type stage is
                            // applied before the property is queued.
                            newProps.Add(newProp);
                        }

                        if (newProps.Count > 0)
                        {
                            // The count argument repeats newProps.Count. Deletions for a type are
                            // sent before its additions, so a name can be removed and added again
                            // in the same run.
                            KGEditService_AddNewProperties(currentProject.ID, module.activeDataModelDesigner.DataConnection, new string[] { entityType.Name }, newProps.ToArray(), newProps.Count);
                            var messageInfoProp = new MessageInfoModel
                            {
                                Message = string.Format(Properties.Resources.DataModel_AddedPropertiesMessage, entityType.Name, string.Join(',', newProps.Select(prop => prop.propName))),
                                MessageType = MessageType.Info
                            };
                            module.logs.Add(messageInfoProp);
                        }
                    }

                    // Relationship type groups go through the same delete-then-add sequence as
                    // entity types, one type at a time.
                    var relationshipTypeGroups = module.activeDataModelDesigner.CurrentConfiguration.QueryRelationshipTypeGroups(rg => !rg.IsNew && !rg.IsDeleted);
                    foreach (var relationshipType in relationshipTypeGroups)
                    {
                        List<string> deletedProps = relationshipType.Properties.Where(prop => !prop.IsNew && prop.IsDeleted).Select(prop => prop.Name).ToList();
                        // An empty list skips the delete call and its log entry for this group.
                        if (deletedProps.Count > 0)
                        {
                            // The group name is wrapped in a one-element array, as in the entity
                            // loop.
                            KGEditService_DeleteProperties(currentProject.ID, module.activeDataModelDesigner.DataConnection, new string[] { relationshipType.Name }, deletedProps.ToArray());
                            var messageInfoProp = new MessageInfoModel
                            {
                                Message = string.Format(Properties.Resources.DataModel_DeletedPropertiesMessage, relationshipType.Name, string.Join(',', deletedProps)),
                                MessageType = MessageType.Info
                            };
                            module.logs.Add(messageInfoProp);
                        }

                        // Only new and not deleted properties of an existing group are collected,
                        // without the name filter of the new-type path.
                        List<NewProp> newProps = new List<NewProp>();
                        foreach (var typeProp in relationshipType.Properties.Where(prop => prop.IsNew && !prop.IsDeleted))
                        {
                            NewProp newProp = new NewProp();
                            newProp.propName = typeProp.Name;
                            newProp.propType = (esriFieldType)typeProp.FieldType;
                            newProp.aliasName = typeProp.AliasName;
                            newProp.notNullable = !typeProp.IsNullable;
                            newProp.notEditable = !typeProp.Editable;
                            newProp.notDefaultVisibility = !typeProp.DefaultVisibility;
                            object val = typeProp.DefaultValue;
                            if (val is DateTimeOffset)
                            {
                                var tmp = (DateTimeOffset)val;
                                TimestampOffset ddo = new braroZo.TimestampOffset();
                                ddo.TimeStamp = tmp.DateTime.ToOADate();
                                ddo.PutOffsetInMinutes((short)tmp.Offset.TotalMinutes);
                                val = ddo;
                            }
                            newProp.defaultValue = val;
                            newProps.Add(newProp);
                        }

                        if (newProps.Count > 0)
                        {
                            // This is one add call per group, and its log message lists the names
                            // joined by commas.
                            KGEditService_AddNewProperties(currentProject.ID, module.activeDataModelDesigner.DataConnection, new string[] { relationshipType.Name }, newProps.ToArray(), newProps.Count);
                            var messageInfoProp = new MessageInfoModel
                            {
                                Message = string.Format(Properties.Resources.DataModel_AddedPropertiesMessage, relationshipType.Name, string.Join(',', newProps.Select(prop => prop.propName))),
                                MessageType = MessageType.Info
                            };
                            module.logs.Add(messageInfoProp);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // One failure ends the whole property stage, so later types in either loop are
                    // not processed. Calls that already succeeded stay applied.
                    var messageInfoError = new MessageInfoModel
                    {
                        Message = Properties.Resources.DataModel_DeletedAddedPropertiesErrorMessage,
                        MessageType = MessageType.Error
                    };
                    module.logs.Add(messageInfoError);

                    // As in the other stages, the error entry is logged before the dialog call.
                    module.MessageBoxDialogWarning(ex, true);
                }
                #endregion


                #region Update Properties
                try
                {
                    // The type itself must be IsModified, as well as each property. A modified
                    // property under a type that is not flagged modified is not sent.
                    var entityTypes = module.activeDataModelDesigner.CurrentConfiguration.QueryEntityTypes(ent => !ent.IsNew && !ent.IsDeleted && ent.IsModified);
                    foreach (var entityType in entityTypes)
                    {
                        // Each NewProp is paired with its TypePropertyInfo because the mask below
                        // depends on IsSystemMaintained and CanEditDefaultValue, which are not
                        // copied into NewProp.
                        List<(NewProp newProp, TypePropertyInfo typePropInfo)> updatedProps = new List<(NewProp newProp, TypePropertyInfo typePropInfo)>();
                        foreach (var typeProp in entityType.Properties.Where(prop => !prop.IsNew && !prop.IsDeleted && prop.IsModified))
                        {
                            // Every field is filled for every modified property, whatever changed.
                            // The mask passed with the call is the only per-property difference.
                            NewProp newProp = new NewProp();
                            newProp.propName = typeProp.Name;
                            newProp.propType = (esriFieldType)typeProp.FieldType;
                            newProp.aliasName = typeProp.AliasName;
                            newProp.notNullable = !typeProp.IsNullable;
                            newProp.notEditable = !typeProp.Editable;
                            newProp.notDefaultVisibility = !typeProp.DefaultVisibility;
                            // The default value gets the same conversion as in the earlier stages
                            // before it goes into the update.
                            object val = typeProp.DefaultValue;
                            if (val is DateTimeOffset)
                            {
                                var tmp = (DateTimeOffset)val;
                                TimestampOffset ddo = new braroZo.TimestampOffset();
                                ddo.TimeStamp = tmp.DateTime.ToOADate();
                                ddo.PutOffsetInMinutes((short)tmp.Offset.TotalMinutes);
                                val = ddo;
                            }
                            newProp.defaultValue = val;
                            updatedProps.Add((newProp, typeProp));
                        }

                        // The collection loop above finishes before any update call, so a failure
                        // while reading properties sends nothing for this type.
                        if (updatedProps.Count > 0)
                        {
                            // Updates go one call per property, unlike the per-type batches of the
                            // earlier stages.
                            foreach ((NewProp newProp, TypePropertyInfo typePropInfo) in updatedProps)
                            {
                                // The base mask is 65 for system-maintained properties and 97 for
                                // the rest. The default-value flag is OR-ed in only when
                                // CanEditDefaultValue is set.
                                var mask = typePropInfo.IsSystemMaintained ? 65 : 97;
                                if (typePropInfo.CanEditDefaultValue)
                                    mask |= (int)esriGraphPropertyUpdateMask.esriGraphPropertyUpdateMask_DefaultValue;

                                // The type name and property name identify the property being
                                // updated. The integer mask is cast back to
                                // esriGraphPropertyUpdateMask for the call.
                                KGEditService_UpdateProperty(currentProject.ID, module.activeDataModelDesigner.DataConnection, entityType.Name, newProp.propName, newProp, (esriGraphPropertyUpdateMask)mask);
                                var messageInfoProp = new MessageInfoModel
                                {
                                    Message = string.Format(Properties.Resources.DataModel_UpdatedPropertiesMessage, entityType.Name, newProp.propName),
                                    MessageType = MessageType.Info
                                };
                                module.logs.Add(messageInfoProp);
                            }
                        }
                    }

                    // Relationship type groups follow the same rule: only a modified group that is
                    // neither new nor deleted, and within it, only modified existing properties.
                    var relationshipTypeGroups = module.activeDataModelDesigner.CurrentConfiguration.QueryRelationshipTypeGroups(rg => !rg.IsNew && !rg.IsDeleted && rg.IsModified);
                    foreach (var relationshipType in relationshipTypeGroups)
                    {
                        // The pairs have the same shape as in the entity loop, kept so the mask
                        // can be built for each property.
                        List<(NewProp newProp, TypePropertyInfo typePropInfo)> updatedProps = new List<(NewProp newProp, TypePropertyInfo typePropInfo)>();
                        foreach (var typeProp in relationshipType.Properties.Where(prop => !prop.IsNew && !prop.IsDeleted && prop.IsModified))
                        {
                            NewProp newProp = new NewProp();
                            newProp.propName = typeProp.Name;
                            newProp.propType = (esriFieldType)typeProp.FieldType;
                            newProp.aliasName = typeProp.AliasName;
                            newProp.notNullable = !typeProp.IsNullable;
                            newProp.notEditable = !typeProp.Editable;
                            newProp.notDefaultVisibility = !typeProp.DefaultVisibility;
                            object val = typeProp.DefaultValue;
                            if (val is DateTimeOffset)
                            {
                                var tmp = (DateTimeOffset)val;
                                TimestampOffset ddo = new braroZo.TimestampOffset();
                                ddo.TimeStamp = tmp.DateTime.ToOADate();
                                ddo.PutOffsetInMinutes((short)tmp.Offset.TotalMinutes);
                                val = ddo;
                            }
                            newProp.defaultValue = val;
                            updatedProps.Add((newProp, typeProp));
                        }

                        if (updatedProps.Count > 0)
                        {
                            foreach ((NewProp newProp, TypePropertyInfo typePropInfo) in updatedProps)
                            {
                                // The mask logic is identical to the entity loop: 65 or 97, plus
                                // the default-value flag when allowed.
                                var mask = typePropInfo.IsSystemMaintained ? 65 : 97;
                                if (typePropInfo.CanEditDefaultValue)
                                    mask |= (int)esriGraphPropertyUpdateMask.esriGraphPropertyUpdateMask_DefaultValue;

                                // Each relationship property update is its own server call with
                                // its own log entry.
                                KGEditService_UpdateProperty(currentProject.ID, module.activeDataModelDesigner.DataConnection, relationshipType.Name, newProp.propName, newProp, (esriGraphPropertyUpdateMask)mask);
                                var messageInfoProp = new MessageInfoModel
                                {
                                    Message = string.Format(Properties.Resources.DataModel_UpdatedPropertiesMessage, relationshipType.Name, newProp.propName),
                                    MessageType = MessageType.Info
                                };
                                module.logs.Add(messageInfoProp);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failed update ends the stage, so entity updates that succeeded stay
                    // applied while the remaining ones are not sent.
                    var messageInfoError = new MessageInfoModel
                    {
                        Message = Properties.Resources.DataModel_UpdatedPropertiesErrorMessage,
                        MessageType = MessageType.Error
                    };
                    module.logs.Add(messageInfoError);

                    module.MessageBoxDialogWarning(ex, true);
                }
                #endregion

                #region Delete Indexes
                // This map is shared with the Add Indexes region. It maps a type name to its
                // modified indexes, which are deleted here and re-created there. It is declared
                // outside the try so it survives the catch.
                var deleteIndicesPerTypePerType = new Dictionary<string, List<TypeIndexInfo>>();
                // Holds the name of the type whose modified indexes were recorded but whose delete
                // call has not completed; null means nothing is pending.
                string pendingTypeName = null;
                try
                {
                    // OfType keeps only entity types that implement ISupportTypeIndexes.
                    // Relationship groups are added without a filter, which compiles only because
                    // their element type already is ISupportTypeIndexes.
                    var supportIndexes = module.activeDataModelDesigner.CurrentConfiguration.QueryEntityTypes(ent => !ent.IsDeleted).OfType<ISupportTypeIndexes>().ToList();
                    supportIndexes.AddRange(module.activeDataModelDesigner.CurrentConfiguration.QueryRelationshipTypeGroups(rel => !rel.IsDeleted));
                    // With no types left, both the loop and its logging are skipped.
                    if (supportIndexes.Any())
                    {
                        foreach (var typeIndex in supportIndexes)
                        {
                            // The cast assumes each indexed type also implements ISupportNameInfo.
                            // An InvalidCastException would end this stage in the catch.
                            var typeName = ((ISupportNameInfo)typeIndex).Name;
                            // Modified indexes are recorded before deletion so that they can be
                            // re-created with their new definition in the next stage.
                            List<TypeIndexInfo> newIndices = typeIndex.Indexes.Where(idx => idx.IsModified).ToList();
                            if (newIndices.Any())
                            {
                                // Dictionary.Add throws on a repeated type name; the catch below
                                // then keeps the re-adds of types already deleted.
                                deleteIndicesPerTypePerType.Add(typeName, new List<TypeIndexInfo>());
                                deleteIndicesPerTypePerType[typeName].AddRange(newIndices);
                                // Set before the delete call, so a failure in that call can remove
                                // this type's entry and keep its indexes out of the re-add.
                                pendingTypeName = typeName;
                            }

                            // delete indexes
                            List<string> idxsToDelete = typeIndex.Indexes.Where(idx => idx.IsDeleted || idx.IsModified).Select(idx => idx.Name).ToList();
                            // Modified indexes are in the delete list too. For example, X deleted
                            // and Y modified on type T give one call deleting [X, Y], and Y is
                            // added back in the next stage.
                            if (idxsToDelete.Any())
                            {
                                // One TypedIndexNames per type, wrapped in a one-element array for
                                // the call.
                                TypedIndexNames typedIndexNames = new TypedIndexNames()
                                {
                                    indexNames = idxsToDelete.ToArray(),
                                    typeName = typeName
                                };

                                KGEditService_DeleteIndexes(currentProject.ID, module.activeDataModelDesigner.DataConnection, new TypedIndexNames[1] { typedIndexNames });
                                // Cleared after success, so a later failure cannot remove an entry
                                // whose deletion already happened.
                                pendingTypeName = null;
                                var messageInfoIndex = new MessageInfoModel
                                {
                                    Message = string.Format(Properties.Resources.DataModel_DeletedIndexesPerTypeMessage, typeName, string.Join(',', typedIndexNames.indexNames)),
                                    MessageType = MessageType.Info
                                };
                                module.logs.Add(messageInfoIndex);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // One failing type stops index deletion for every type after it in the list.
                    var messageInfoError = new MessageInfoModel
                    {
                        Message = Properties.Resources.DataModel_DeletedIndexesErrorMessage,
                        MessageType = MessageType.Error
                    };
                    module.logs.Add(messageInfoError);
                    // the indexes of the failing type cannot be added
                    if (pendingTypeName != null)
                        deleteIndicesPerTypePerType.Remove(pendingTypeName);
                    // Entries for types processed before the failure stay in the map, so their
                    // modified indexes are still re-added.
                    module.MessageBoxDialogWarning(ex, true);
                }
                #endregion

                #region Add Indexes
                try
                {
                    // The type list is queried again because the earlier list was local to its try
                    // block.
                    var supportIndexes = module.activeDataModelDesigner.CurrentConfiguration.QueryEntityTypes(ent => !ent.IsDeleted).OfType<ISupportTypeIndexes>().ToList();
                    supportIndexes.AddRange(module.activeDataModelDesigner.CurrentConfiguration.QueryRelationshipTypeGroups(rel => !rel.IsDeleted));
                    if (supportIndexes.Any())
                    {
                        foreach (var typeIndex in supportIndexes)
                        {
                            var typeName = ((ISupportNameInfo)typeIndex).Name;
                            // New indexes and any surviving modified ones for the type are
                            // combined into one add call.
                            List<TypeIndexInfo> newIndices = typeIndex.Indexes.Where(idx => idx.IsNew).ToList();
                            // Modified indexes come back only if their deletion above succeeded;
                            // otherwise their entry was removed from the map.
                            if (deleteIndicesPerTypePerType.TryGetValue(typeName, out List<TypeIndexInfo> modifiedIndices))
                            {
                                // For example, if T has new index Z and its entry holds Y, the
                                // call adds [Z, Y] in that order.
                                newIndices.AddRange(modifiedIndices);
                            }
                            if (newIndices.Any())
                            {
                                // Each TypeIndexInfo becomes a NewIndex that carries the current
                                // type name, so every element names its own type.
                                KGEditService_AddNewIndexes(currentProject.ID, module.activeDataModelDesigner.DataConnection, newIndices.Select(idx =>
                                {
                                    // Fields are copied into propertyNames in their stored order,
                                    // together with the uniqueness and sort direction flags.
                                    return new NewIndex()
                                    {
                                        indexName = idx.Name,
                                        isUnique = idx.IsUnique,
                                        isAscending = idx.IsAscending,
                                        propertyNames = idx.Fields.ToArray(),
                                        typeName = typeName
                                    };
                                }).ToArray());

                                // The log message lists the index names that were sent, including
                                // re-created modified ones.
                                var messageInfoIndex = new MessageInfoModel
                                {
                                    Message = string.Format(Properties.Resources.DataModel_AddedIndexesPerTypeMessage, typeName, string.Join(',', newIndices.Select(idx => idx.Name))),
                                    MessageType = MessageType.Info
                                };
                                module.logs.Add(messageInfoIndex);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure stops index additions for the remaining types. Types already
                    // processed keep their new indexes.
                    var messageInfoError = new MessageInfoModel
                    {
                        Message = Properties.Resources.DataModel_AddedIndexesErrorMessage,
                        MessageType = MessageType.Error
                    };
                    module.logs.Add(messageInfoError);
                    module.MessageBoxDialogWarning(ex, true);
                }
                #endregion

                // The end time is read after all stages, whatever their outcome.
                System.DateTime endTime = System.DateTime.Now;
                var finishMessageInfo = new MessageInfoModel()
                {
                    Message = string.Format(Properties.Resources.DataModel_EndServerSyncMessage, endTime),
                    MessageType = MessageType.Info
                };
                // The finish message is the last entry this run adds to module.logs.
                module.logs.Add(finishMessageInfo);
                // Hands the whole log list and the start and end times of this run to the
                // designer.
                module.activeDataModelDesigner.RefreshSynchronizationLogs(module.logs, startTime, endTime);
            }
        }
    }
}
