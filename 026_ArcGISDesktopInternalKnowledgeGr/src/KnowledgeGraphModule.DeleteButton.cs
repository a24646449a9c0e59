/*
 * Deletes the entities and relationships selected in a knowledge graph Content view. After the
 * user confirms, or at once in test mode, it groups the selected named objects by type name into
 * parallel dictionaries of object IDs and graph IDs. It then runs one delete call for all of them
 * and sends a data-updated notification. That notification carries the deleted IDs and the
 * relationship types linked to the deleted entity types. Finally it reports the removed values to
 * the results manager and clears the view's selection, and it shows any failure in a message box.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Internal.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public sealed partial class KnowledgeGraphModule : Module, IInternalKnowledgeGraphModule, IKnowledgeGraphSync, IKnowledgeLinkChartServiceSync
    {
        #region Delete Button Handling

        /// <summary>
        /// Handles the Delete Content button click in Content view. It will delete the currently selected content.
        /// </summary>
        private static async Task DeleteButton()
        {
            // The delete goes ahead only when there is a view model and at least one item is
            // selected. A null selection makes the count comparison false. At least one selected
            // item must also not be a provenance source, and the user must answer Yes, with a
            // singular or plural prompt; test mode skips the prompt.
            if (
                GetAssociatedKnowledgeGraphViewVM() is { } kgViewVM 
                && kgViewVM.GraphContent?.QueryResultsMgr?.SelectedItems?.Count! > 0 
                && kgViewVM.GraphContent?.QueryResultsMgr?.SelectedItems?.All(x => x is QueryResultValue_SelectableProvenanceSource)! != true
                && (FrameworkApplication.TestMode || DialogManager.ShowMessageBox(kgViewVM.GraphContent?.QueryResultsMgr?.SelectedItems?.Count == 1 ?  ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.DeleteItemPrompt : ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.DeleteItemsPrompt, ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Delete, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Exclamation) == System.Windows.MessageBoxResult.Yes))
            {  
                // Object IDs per entity type name, used for the delete call.
                Dictionary<string, List<long>>
                    oidsByTableName = new Dictionary<string, List<long>>();
                // Graph IDs per entity type name, kept in the same order as the object IDs for the
                // update notification.
                Dictionary<string, List<object>>
                    oidsByTableNameEntityTypeID = new Dictionary<string, List<object>>();
                Dictionary<string, List<long>>
                    relOIDsByTableName = new Dictionary<string, List<long>>();
                Dictionary<string, List<object>>
                    relOIDsByTableNameRelTypeID = new Dictionary<string, List<object>>();
                // Built lazily on the first selected entity, so a selection with only
                // relationships never reads the type graph.
                Dictionary<string, HashSet<string>>? entityTypeToRelationshipTypesDict = null;
                HashSet<string>? relationshipTypesToSync = null;
                // The provenance check's result decides whether the link symbol description is
                // read and passed on in the update notification.
                var linkSymbolDescriptionsChanged = await GetSupportsProvenanceAsync_IgnoreExceptions(kgViewVM.DataConnection.ToXml());
                string linkSymbolDescriptions = string.Empty;
                if (linkSymbolDescriptionsChanged)
                {
                    // The description is read on the queued worker thread.
                    linkSymbolDescriptions = await QueuedTask.Run(() => kgViewVM.LinkSymbolDescription.ToString());
                }
                var queryResultValues = kgViewVM.GraphContent.QueryResultsMgr.SelectedItems;

                // The using declaration disposes the dialog when the method exits, including the
                // early return when nothing qualifies.
                using var progressDialog = new
                    ProgressDialog(ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Deleting, false);
                // Items that are not named objects, or whose dataset is neither Entity nor
                // Relationship, are skipped.
                foreach (var queryResultValue in queryResultValues)
                {
                    if (queryResultValue is QueryResultValue_NamedObject namedObj)
                    {
                        if (namedObj.Dataset == KnowledgeGraphItemType.Entity)
                        {
                            if (entityTypeToRelationshipTypesDict is null)
                            {
                                entityTypeToRelationshipTypesDict = new Dictionary<string, HashSet<string>>();
                                // The loop maps each relationship concept's ID to the IDs of its
                                // non-null child concepts.
                                await QueuedTask.Run(() => {
                                    foreach (var item in kgViewVM.EntityTypesGraph.EnumGraphItems<SKOSConcept>(ConceptScheme.CONCEPTSCHEME.RELATIONSHIP, true))
                                    {
                                        if (item?.ID is not null)
                                        {
                                            entityTypeToRelationshipTypesDict[item.ID] = item.Concepts.Select(x => x?.ID).OfType<string>().ToHashSet();
                                        }
                                    }
                                });
                            }
                            if (relationshipTypesToSync is null)
                            {
                                relationshipTypesToSync = new HashSet<string>();
                            }
                            // When a type is already present, its object ID and graph ID are
                            // appended together, so both lists stay index-aligned.
                            if (oidsByTableName.TryGetValue(namedObj.Type, out var typeOIDs))
                            {
                                typeOIDs.Add(namedObj.ObjectID);
                                oidsByTableNameEntityTypeID[namedObj.Type].Add(namedObj.ID);
                            }
                            else
                            {
                                oidsByTableName[namedObj.Type] = new List<long>() { namedObj.ObjectID };
                                oidsByTableNameEntityTypeID[namedObj.Type] = new List<object>() { namedObj.ID };
                                // This runs only the first time an entity type is seen, so each
                                // type adds its relationship types to the sync set once. For
                                // example, two entities of type A and one of type B trigger two
                                // unions, not three.
                                if (entityTypeToRelationshipTypesDict.TryGetValue(namedObj.Type, out var relTypeIDs))
                                {
                                    relationshipTypesToSync.UnionWith(relTypeIDs);
                                }
                            }
                        }
                        else if (namedObj.Dataset == KnowledgeGraphItemType.Relationship)
                        {
                            if (relOIDsByTableName.TryGetValue(namedObj.Type, out var relOIDs))
                            {
                                relOIDs.Add(namedObj.ObjectID);
                                relOIDsByTableNameRelTypeID[namedObj.Type].Add(namedObj.ID);
                            }
                            else
                            {
                                relOIDsByTableName[namedObj.Type] = new List<long>() { namedObj.ObjectID };
                                relOIDsByTableNameRelTypeID[namedObj.Type] = new List<object>() { namedObj.ID };
                            }
                        }
                    }
                }
                // This returns without deleting or notifying when no selected item was an entity
                // or relationship.
                if (!oidsByTableName.Any() && !relOIDsByTableName.Any()) return;
                var oidsAndRelOIDsOutOfDateTypesToDelete = new List<TypedOIDs>();
                var oidsAndRelOIDsOutOfDateTypesToDelete2 = new List<TypedOIDs>();
                foreach (var oidsForTypeName in oidsByTableName)
                {
                    oidsAndRelOIDsOutOfDateTypesToDelete.Add(new TypedOIDs() { typeName = oidsForTypeName.Key, OIDs = oidsForTypeName.Value.ToArray() });
                }
                foreach (var relOIDsForTypeName in relOIDsByTableName)
                {
                    oidsAndRelOIDsOutOfDateTypesToDelete2.Add(new TypedOIDs() { typeName = relOIDsForTypeName.Key, OIDs = relOIDsForTypeName.Value.ToArray() });
                }
                // The progress dialog is shown only outside test mode; it is created in both
                // cases.
                if (!FrameworkApplication.TestMode)
                {
                progressDialog.Show();
                }
                try
                {
                    // Entity groups come first and relationship groups follow in the single array
                    // sent to the delete call.
                    var allOutOfDateTypeNamesANDOIDs = new List<TypedOIDs>(oidsAndRelOIDsOutOfDateTypesToDelete);
                    allOutOfDateTypeNamesANDOIDs.AddRange(oidsAndRelOIDsOutOfDateTypesToDelete2);
                    await InternalDeleteEntityRelationship(Project.Current.ID, kgViewVM.DataConnection, allOutOfDateTypeNamesANDOIDs.ToArray());

                    // The relationship type list is passed only if an entity was selected, because
                    // the set stays null otherwise. The link symbol list is passed only when the
                    // provenance check returned true.
                    await DataUpdated(kgViewVM.DataConnection, null,
                        null,
                        new ERMTypedIDs(oidsByTableNameEntityTypeID, relOIDsByTableNameRelTypeID, null),
                        new ERMTypes(null, relationshipTypesToSync?.ToList(), linkSymbolDescriptionsChanged ? new List<string>() { linkSymbolDescriptions } : null), null
                        );
                    // Every selected named object is reported as deleted, whatever its dataset
                    // kind.
                    var deletedValues = queryResultValues.Where(p => p is QueryResultValue_NamedObject).Cast<QueryResultValue_NamedObject>().ToList();
                    kgViewVM.QueryResultsManager.InvokeResultsDeleted(deletedValues);
                    // Passing null clears the view's selection after the removal.
                    kgViewVM.InvokeSelectedItemsInViewChanged(null);
                }
                catch (Exception ex)
                {
                    // In test mode the exception is caught and nothing is shown. Otherwise the
                    // message appears after the fixed text, on a new line, when it is not blank.
                    if (!FrameworkApplication.TestMode)
                    {
                    MessageBox.Show(
                        Resources.DeleteFailed +
                        (string.IsNullOrWhiteSpace(ex.Message) ? "" : "\n" + ex.Message),
                        Resources.Failed, System.Windows.MessageBoxButton.OK,
                        System.Windows.MessageBoxImage.Error);
                    }
                }
            }
        }
        #endregion
    }
}
