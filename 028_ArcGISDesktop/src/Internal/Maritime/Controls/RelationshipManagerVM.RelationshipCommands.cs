/*
 * Exposes the relationship manager's editing commands for S-57 relationships: removing orphaned
 * relationships, refreshing, removing one relationship or all slaves of a master, adding the
 * selection to a collection and creating a new collection. Each command is a RelayCommand built on
 * first access and kept in a backing field, so bindings always get the same instance. Each editing
 * command resets the status flags, then reads and edits the geodatabase inside QueuedTask.Run
 * through an EditOperation whose undo and redo handlers refresh the relationship view. Tables are
 * found through maps keyed by the workspace connection string. In-memory model changes happen
 * under _lockObj, and errors are shown in message boxes, most of them suppressed when
 * FrameworkApplication.TestMode is set.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Maritime.Resources;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Mapping;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    internal partial class RelationshipManagerVM : DockPane, IDisposable
    {
        /// <summary>
        /// Finds displayed relationship entries whose feature no longer exists in its table and
        /// deletes their relationship rows from the FREL table in one undoable edit operation. The
        /// parameter must be the S57GdbRelationships whose groups are on display. The completion
        /// message and flag are set only when at least one row was deleted.
        /// </summary>
        public ICommand RemoveBrokenRelationshipsCommand
        {
            get
            {
                return _removeBrokenRelationshipsCommand ?? (_removeBrokenRelationshipsCommand = new RelayCommand(
                    async param =>
                    {
                        // Clears the count and both completion flags first, so a status message
                        // left by an earlier command is not shown alongside this one's result.
                        SetBusy(true);
                        RelationshipCreationCount = 0;
                        AddRelationshipCompleted = false;
                        RemoveBrokenRelationshipsCompleted = false;

                        try
                        {
                            // A null parameter casts to a null reference without error, so the
                            // explicit check below is what rejects it. A parameter of another type
                            // throws InvalidCastException, which the outer catch reports.
                            S57GdbRelationships parentGdbRelationships = (S57GdbRelationships)param;
                            if (param == null)
                            {
                                throw new Exception(@"Invalid parameter");
                            }

                            // Builds two lookups: displayed objects grouped by table name, which
                            // drive one query per table, and objects by GUID, which maps each
                            // missing GUID back to the object that owns the relationship rows.
                            Dictionary<string, List<S57ObjectBase>> dictTable2DisplayedFeatures = new();
                            Dictionary<Guid, S57ObjectBase> dictGuid2S57Object = new();
                            foreach (RelationshipGroup relGroup in parentGdbRelationships.RelationshipGroups)
                            {
                                foreach (S57ObjectBase s57Object in relGroup.Relationships)
                                {
                                    // Build a list of all of the features we're currently displaying for this relationship class
                                    if (!dictTable2DisplayedFeatures.ContainsKey(s57Object.TableName))
                                        dictTable2DisplayedFeatures[s57Object.TableName] = new();
                                    // The same object can be added to a table's list more than
                                    // once, for example as a top-level entry and again as a child.
                                    // The list is turned into a HashSet of GUIDs later, so
                                    // duplicates are harmless.
                                    dictTable2DisplayedFeatures[s57Object.TableName].Add(s57Object);
                                    // When two entries share a GUID, the one added last wins.
                                    // Children are added after their parent, so a child entry
                                    // replaces a top-level entry with the same GUID.
                                    dictGuid2S57Object[s57Object.GUID] = s57Object;

                                    // Cache children relationships (CMPS->EQPT)
                                    IEnumerable<S57RelationshipChild> children = null;
                                    // Masters expose their children as Slaves and collections as
                                    // Members. Any other object has no children here, and only its
                                    // own GUID is checked.
                                    if (s57Object is S57Master)
                                        children = (s57Object as S57Master).Slaves;
                                    else if (s57Object is S57Collection)
                                        children = (s57Object as S57Collection).Members;
                                    if (children != null)
                                    {
                                        foreach (S57RelationshipChild child in children)
                                        {
                                            // Cache the child relationships in our lookup
                                            if (!dictTable2DisplayedFeatures.ContainsKey(child.TableName))
                                                dictTable2DisplayedFeatures[child.TableName] = new();
                                            dictTable2DisplayedFeatures[child.TableName].Add(child);
                                            dictGuid2S57Object[child.GUID] = child;
                                        }
                                    }
                                }
                            }

                            // A connection string missing from the cache makes the dictionary
                            // indexer throw before the null check is reached. In either case the
                            // outer catch reports the message.
                            Table oFRELTable = m_mapFRELTables[parentGdbRelationships.ConnectionString];
                            if (oFRELTable == null)
                                throw new Exception("Failed to find FREL table in internal cache!");
                            int iRelationshipDeleteCount = 0;
                            // All geodatabase access runs on the ArcGIS Pro main CIM thread. The
                            // lambda's return statements leave only this block, so control always
                            // reaches the refresh check after it.
                            await QueuedTask.Run(async () =>
                            {
                                // Get the workspace and its full name
                                using Datastore datastore = oFRELTable.GetDatastore();
                                // The datastore is needed as a Geodatabase so that the other
                                // tables can be opened by name with OpenDataset.
                                Geodatabase gdb = datastore as Geodatabase;
                                if (gdb == null)
                                    throw new Exception("Failed to obtain reference to geodatabase!");
                                // The database and owner parsed from the FREL table's name are
                                // reused to qualify every other table name. This relies on all
                                // related tables sharing the FREL table's database and owner.
                                SQLSyntax syntax = datastore.GetSQLSyntax();
                                (string sDb, string sOwner, string sTable) = syntax.ParseTableName(oFRELTable.GetName());

                                // Build the edit operation
                                EditOperation deleteFeatureOp = new EditOperation();
                                // The operation's name is the text shown in the undo and redo
                                // lists. Refreshing after undo or redo keeps the pane in step with
                                // the restored or removed rows.
                                deleteFeatureOp.Name = RelationshipManagerRes.RemoveBrokenRelationships;
                                deleteFeatureOp.SetOnUndone(async () => { await RefreshRelationshipsAsync(true); });
                                deleteFeatureOp.SetOnRedone(async () => { await RefreshRelationshipsAsync(true); });

                                // Process each feature class that is involved in a displayed relationship
                                foreach (KeyValuePair<string, List<S57ObjectBase>> keyValuePair in dictTable2DisplayedFeatures)
                                {
                                    // Open the feature class and cache all the GUIDs of the displayed features
                                    string sTableFullName = syntax.QualifyTableName(sDb, sOwner, keyValuePair.Key);
                                    using Table fc = gdb.OpenDataset<Table>(sTableFullName);
                                    // Starts by assuming every displayed GUID for this table is
                                    // missing. The query below takes out each GUID it finds, so
                                    // only orphans remain.
                                    HashSet<Guid> displayedFeatGuids = new HashSet<Guid>(keyValuePair.Value.Select(x => x.GUID));

                                    // Prepare to execute a query against the feature class for only those features we're currently displaying
                                    string sFCObjectID = fc.GetDefinition().GetObjectIDField();
                                    string sFCGlobalID = fc.GetDefinition().GetGlobalIDField();
                                    string sWhereClause = MaritimeUtilities.BuildInWhereClause(displayedFeatGuids.ToList(), sFCGlobalID);
                                    // Only the ObjectID and GlobalID fields are fetched, because
                                    // only the GlobalID is read back.
                                    QueryFilter queryFilter = new QueryFilter { WhereClause = sWhereClause, SubFields = sFCObjectID + "," + sFCGlobalID };

                                    // Run the query and remove any displayed features that we located in the feature class
                                    using (RowCursor rowCursor = fc.Search(queryFilter, true))
                                    {
                                        // The cursor is recycling (second Search argument true),
                                        // so each Row is only valid until the next MoveNext.
                                        // Disposing it inside the loop matches that.
                                        while (rowCursor != null && rowCursor.MoveNext())
                                        {
                                            using (Row row = rowCursor.Current)
                                            {
                                                // Removing a GUID that is not in the set does
                                                // nothing, so duplicate or unexpected rows are
                                                // harmless.
                                                displayedFeatGuids.Remove(row.GetGlobalID());
                                            }
                                        }
                                    }

                                    // Now, any remaining objects in our hash set are references to features that are missing
                                    // from the database and should be removed
                                    foreach (Guid brokenRef in displayedFeatGuids)
                                    {
                                        // The "B" format yields the braced GUID form, upper-cased
                                        // here for the log line. The message is built on every
                                        // pass, but it is written only when information-level
                                        // logging is enabled.
                                        string sDebugMsg = $"Removing relationships referencing orphan record: {brokenRef.ToString("B").ToUpper()} ({keyValuePair.Key})";
                                        if (EventLog.ShouldLog(EventLog.EventType.Information))
                                            EventLog.Write(EventLog.EventType.Information, sDebugMsg, @"RemoveBrokenRelationshipsCommand", @"RelationshipManagerVM");

                                        // The relationship rows to delete depend on what the
                                        // orphan was. A missing child loses only its own FREL row.
                                        // A missing collection loses every member's row, and a
                                        // missing master loses every slave's row, since those rows
                                        // would otherwise point to nothing.
                                        S57ObjectBase remObj = dictGuid2S57Object[brokenRef];
                                        if (remObj is S57RelationshipChild)
                                        {
                                            deleteFeatureOp.Delete(oFRELTable, (remObj as S57RelationshipChild).RelationshipRowOID);
                                            // The counter goes up once per Delete call, so it is
                                            // zero exactly when the operation is empty. It is
                                            // shown in the finished message, for example 3 rows
                                            // gives RemoveBrokenRelationshipFinished formatted
                                            // with 3.
                                            ++iRelationshipDeleteCount;
                                        }
                                        else if (remObj is S57Collection)
                                        {
                                            // A collection with no members queues nothing and adds
                                            // nothing to the count.
                                            foreach (S57RelationshipChild child in (remObj as S57Collection).Members)
                                            {
                                                deleteFeatureOp.Delete(oFRELTable, child.RelationshipRowOID);
                                                ++iRelationshipDeleteCount;
                                                sDebugMsg = $"\tRemoved collection child relationship: {child.GUID.ToString("B").ToUpper()} ({child.TableName})";
                                                if (EventLog.ShouldLog(EventLog.EventType.Information))
                                                    EventLog.Write(EventLog.EventType.Information, sDebugMsg, @"RemoveBrokenRelationshipsCommand", @"RelationshipManagerVM");
                                            }
                                        }
                                        else if (remObj is S57Master)
                                        {
                                            S57Master masterObj = (S57Master) remObj;
                                            foreach (S57RelationshipChild child in masterObj.Slaves)
                                            {
                                                deleteFeatureOp.Delete(oFRELTable, child.RelationshipRowOID);
                                                ++iRelationshipDeleteCount;
                                                sDebugMsg = $"\tRemoved slave with orphan master: {child.GUID.ToString("B").ToUpper()} ({child.TableName})";
                                                if (EventLog.ShouldLog(EventLog.EventType.Information))
                                                    EventLog.Write(EventLog.EventType.Information, sDebugMsg, @"RemoveBrokenRelationshipsCommand", @"RelationshipManagerVM");
                                            }
                                        }
                                    }
                                }

                                // At this point, see if we ended up with any edits to make. If no broken relationships were found, don't
                                // bother running an edit operation, and just let the user know everything's fine
                                if (deleteFeatureOp.IsEmpty)
                                {
                                    // Dialogs are skipped in test mode so automated runs do not
                                    // block on a modal box.
                                    if (!FrameworkApplication.TestMode) {
                                        DialogManager.ShowMessageBox(RelationshipManagerRes.NoBrokenRelationshipsFound, RelationshipManagerRes.RemoveBrokenRelationships, MessageBoxButton.OK, MessageBoxImage.Information);
                                    }
                                    return;
                                }

                                // Execute the operation
                                if (!await deleteFeatureOp.ExecuteAsync())
                                {
                                    // ExecuteAsync returns false both on failure and on user
                                    // cancellation. Only a real failure shows the error.
                                    if (!deleteFeatureOp.IsCancelled && !FrameworkApplication.TestMode)
                                        DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorDeleteRelationship, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                    // Resetting the count makes the code after the QueuedTask skip
                                    // the refresh and the success message when the edit did not
                                    // apply.
                                    iRelationshipDeleteCount = 0;
                                    return;
                                }
                            });

                            // Refresh and prepare the status message
                            if (iRelationshipDeleteCount > 0)
                            {
                                // The view is rebuilt only after a successful delete, so the
                                // removed entries disappear from the pane before the completion
                                // message is set.
                                await RefreshRelationshipsAsync(true);
                                BrokenRelationshipsDeletedMessage =
                                    string.Format(RelationshipManagerRes.RemoveBrokenRelationshipFinished, iRelationshipDeleteCount);
                                RemoveBrokenRelationshipsCompleted = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Exceptions from the cast, the table lookup or the QueuedTask body
                            // all end here. The message is shown even in test mode.
                            MessageBox.Show(ex.Message, @"Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        finally
                        {
                            // The finally block clears the busy state on every exit path,
                            // including the early returns inside the QueuedTask lambda.
                            SetBusy(false);
                        }
                    },
                    obj =>
                    {
                        // The command is always enabled. A bad parameter is caught when it runs.
                        return true;
                    },
                    canExecuteOnBusy: true, isExclusive: true));
            }
        }

        /// <summary>
        /// Reloads the relationships with the argument false. The edit commands in this file call
        /// RefreshRelationshipsAsync with true after their edits and on undo and redo.
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                return _refreshCmd ??
                       (_refreshCmd = new RelayCommand(() => { return RefreshRelationshipsAsync(false); },
                           true));
            }
        }

        /// <summary>
        /// Passes one relationship entry to RemoveRelationshipAsync. Any parameter that is not an
        /// S57ObjectBase is ignored with no message. This command does not set the busy state
        /// itself.
        /// </summary>
        public ICommand RemoveRelationshipCommand
        {
            get
            {
                return _removeRelationshipCmd ?? (_removeRelationshipCmd = new RelayCommand(
                    async param =>
                    {
                        RelationshipCreationCount = 0;
                        AddRelationshipCompleted = false;
                        RemoveBrokenRelationshipsCompleted = false;

                        if (param is S57ObjectBase)
                            await RemoveRelationshipAsync(param);
                    },
                    () => { return true; },
                    canExecuteOnBusy: true, isExclusive: true));
            }
        }

        /// <summary>
        /// Deletes the FREL rows linking a master to all of its slaves in one undoable operation.
        /// The freed slaves then become candidate slaves of every master in the same workspace.
        /// </summary>
        public ICommand RemoveAllSlavesCommand
        {
            get
            {
                return _removeAllSlavesCmd ?? (_removeAllSlavesCmd = new RelayCommand(
                    async param =>
                    {
                        SetBusy(true);
                        RelationshipCreationCount = 0;
                        AddRelationshipCompleted = false;
                        RemoveBrokenRelationshipsCompleted = false;

                        try
                        {
                            if (param is S57Master)
                            {
                                var master = param as S57Master;
                                // The FREL table is looked up by the master's workspace connection
                                // string. If there is none, an error is shown and nothing is
                                // edited.
                                if (!m_mapFRELTables.TryGetValue(master.ParentS57GdbRelationships?.ConnectionString,
                                        out var frelTable))
                                {
                                    if (!FrameworkApplication.TestMode)
                                    {
                                        DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorDeleteAllEquipment,
                                            RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                    }

                                    return;
                                }

                                var deleteFeatureOp = new EditOperation();
                                deleteFeatureOp.Name = RelationshipManagerRes.RemoveAllEquipment;
                                deleteFeatureOp.SetOnUndone(async () => { await RefreshRelationshipsAsync(true); });
                                deleteFeatureOp.SetOnRedone(async () => { await RefreshRelationshipsAsync(true); });

                                // The Delete calls are queued on the main CIM thread and applied
                                // only by ExecuteAsync below. Until then the operation holds
                                // pending edits only.
                                await QueuedTask.Run(() =>
                                {
                                    foreach (var child in master.Slaves)
                                    {
                                        // Slaves with a negative relationship row OID get no
                                        // delete, so only slaves with a stored relationship row
                                        // (OID 0 or higher) are removed. For example, a slave with
                                        // OID -1 is left out.
                                        if (child.RelationshipRowOID >= 0)
                                        {
                                            deleteFeatureOp.Delete(frelTable, child.RelationshipRowOID);
                                        }
                                    }
                                });

                                try
                                {
                                    SetBusy(true);
                                    // If ExecuteAsync returns false or throws, the command returns
                                    // before touching the in-memory model. This keeps the model in
                                    // step with the database.
                                    if (!await deleteFeatureOp.ExecuteAsync())
                                    {
                                        if (!deleteFeatureOp.IsCancelled && !FrameworkApplication.TestMode)
                                            DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorDeleteRelationship,
                                                RelationshipManagerRes.Error,
                                                MessageBoxButton.OK, MessageBoxImage.Error);
                                        return;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    if (!FrameworkApplication.TestMode)
                                    {
                                        MessageBox.Show(ex.Message, @"Error", MessageBoxButton.OK, MessageBoxImage.Error);
                                    }
                                    return;
                                }
                                finally
                                {
                                    SetBusy(false);
                                }

                                // The relationship lists are changed under _lockObj, the same lock
                                // that guards adding a new collection in CreateCollectionCommand.
                                lock (_lockObj)
                                {
                                    // Cache slaves that we are about to remove
                                    var slaves = master.Slaves.ToList();

                                    // Remove our slaves from there and also from our LoadedEquipment and available master lists
                                    master.ClearSlaves();
                                    // When only existing relationships are shown, a master with no
                                    // slaves left is removed from the list.
                                    if (ShowOnlyExistingRelationships)
                                        master.ParentS57GdbRelationships.RemoveMaster(master);

                                    // Add these slaves to the master candidate slave list
                                    foreach (var m in master.ParentS57GdbRelationships.Masters)
                                    {
                                        foreach (var s in slaves)
                                            m.AddCandidateSlave((S57RelationshipChild) s);

                                        if (m.IsExpanded)
                                            m.FilterCandidateSlavesAsync().ContinueWith(t => System.Diagnostics.Debug.WriteLine(t.Exception), System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, @"Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        finally
                        {
                            SetBusy(false);
                        }
                    },
                    obj => obj is S57Master && ((S57Master) obj).Slaves.Any(),
                    canExecuteOnBusy: true, isExclusive: true));
            }
        }


        /// <summary>
        /// Adds the current map selection to an existing collection passed as the parameter.
        /// AddRelationshipCompleted is set only if AddSelectedToCollectionAsync completes without
        /// throwing.
        /// </summary>
        public ICommand AddSelectedToCollectionCommand
        {
            get
            {
                return _addToCollectionCmd ?? (_addToCollectionCmd = new RelayCommand(
                    async param =>
                    {
                        SetBusy(true);
                        RelationshipCreationCount = 0;
                        AddRelationshipCompleted = false;
                        RemoveBrokenRelationshipsCompleted = false;

                        try
                        {
                            if (param is S57Collection) //We already have our collection in the selection.
                            {
                                await AddSelectedToCollectionAsync(param);
                                AddRelationshipCompleted = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, @"Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        finally
                        {
                            SetBusy(false);
                        }
                    },
                    () =>
                    {
                        // Enabled whenever there is any selection. Unlike creating a collection, a
                        // single selected feature is enough to add to an existing one.
                        return m_mapSelection != null
                            ? m_mapSelection.Count > 0
                            : false;
                    },
                    canExecuteOnBusy: true, isExclusive: true));
            }
        }

        // Creates a collection from the current selection
        public ICommand CreateCollectionCommand
        {
            get
            {
                // Creates a new collection row in the PLTS collections table, then calls
                // AddSelectedToCollectionAsync with the new collection and the same edit
                // operation. If adding members fails, the creation is undone and dropped from the
                // redo stack. The parameter must be a RelationshipGroup, which decides whether an
                // aggregation or an association is created.
                return _createCollectionCmd ?? (_createCollectionCmd = new RelayCommand(
                    async param =>
                    {
                        SetBusy(true);
                        RelationshipCreationCount = 0;
                        AddRelationshipCompleted = false;
                        RemoveBrokenRelationshipsCompleted = false;

                        try
                        {
                            if (param is RelationshipGroup)
                            {
                                var relGroup = param as RelationshipGroup;
                                var addCollectionOp = new EditOperation();
                                var bIsAggregation =
                                    relGroup.MemberType == RelationshipGroup.GroupType.eAggregationsGroup;
                                // The subtype is matched by name against the collection table's
                                // subtypes to find its code. If no name matches, iSubtype stays -1
                                // and that value is written to the new row.
                                var sSubtype =
                                    bIsAggregation
                                        ? "C_AGGR_Aggregation"
                                        : "C_ASSO_Association";
                                // These locals are set inside the QueuedTask lambda and read after
                                // it. token stays null when the table is missing or the create
                                // fails, and that is what skips the rest of the command.
                                var iSubtype = -1;
                                string sNewCollectionLNAM = string.Empty;
                                MapMember collectionTableMapMember = null;
                                RowToken token = null;
                                bool bCollectionMembersAdded = false;
                                uint iCurrentCompScale = 0;

                                // The in-memory collection is built before the row exists. Its
                                // identity fields are filled in from the token after the row is
                                // created.
                                var newCollection = new S57Collection()
                                {
                                    ParentS57GdbRelationships = relGroup.ParentS57GdbRelationships,
                                    S57CollectionType = relGroup.MemberType == RelationshipGroup.GroupType.eAggregationsGroup ? S57Collection.CollectionType.eAggregation : S57Collection.CollectionType.eAssociation,
                                    Subtype = sSubtype
                                };

                                // Update Collection feature database table
                                await QueuedTask.Run(async () =>
                                {
                                    // First, we must obtain the target database for the edit operation
                                    string sConnectionString = relGroup.ParentS57GdbRelationships?.ConnectionString;
                                    // Without a cached collections table for this workspace, the
                                    // lambda returns with token still null, so the command ends
                                    // quietly after the message.
                                    if (!m_mapCollectionTables.TryGetValue(sConnectionString, out Table collectionTable))
                                    {
                                        if (!FrameworkApplication.TestMode)
                                        {
                                            DialogManager.ShowMessageBox(
                                                string.Format(RelationshipManagerRes.InvalidTargetWorkspace,
                                                    sConnectionString), RelationshipManagerRes.Error,
                                                MessageBoxButton.OK,
                                                MessageBoxImage.Error);
                                        }

                                        return;
                                    }

                                    //Get the Subtype code fro aggregation or association
                                    foreach (var subtype in collectionTable.GetDefinition().GetSubtypes())
                                    {
                                        if (subtype.GetName() == sSubtype)
                                        {
                                            iSubtype = subtype.GetCode();
                                            break;
                                        }
                                    }

                                    // Get the current compilation scale
                                    var scale = await S57CompilationScale.GetInstanceAsync();
                                    // The current compilation scale is stored both on the new row
                                    // and on the in-memory collection, so the two match.
                                    iCurrentCompScale = (uint) scale.CompilationScale;

                                    // Build the edit operation
                                    addCollectionOp.Name = bIsAggregation
                                        ? RelationshipManagerRes.CreateAggregation
                                        : RelationshipManagerRes.CreateAssociation;
                                    addCollectionOp.SetOnUndone(async () =>
                                    {
                                        await RefreshRelationshipsAsync(true);
                                    });
                                    addCollectionOp.SetOnRedone(async () =>
                                    {
                                        await RefreshRelationshipsAsync(true);
                                    });

                                    //Build up the attributes dictionary for creation of the new collection record
                                    Dictionary<string, object> attributes = new Dictionary<string, object>();
                                    // The new row gets the subtype code, the compilation scale and
                                    // NIS_PRODUCTS set to 1 in the table's subtype field and the
                                    // named fields.
                                    attributes.Add(collectionTable.GetDefinition().GetSubtypeField(), iSubtype);
                                    attributes.Add("PLTS_COMP_SCALE", iCurrentCompScale);
                                    attributes.Add("NIS_PRODUCTS", 1);

                                    // Create the new record
                                    token = addCollectionOp.Create(collectionTable, attributes);

                                    // Execute the operation
                                    if (!addCollectionOp.Execute())
                                    {
                                        token = null;
                                        if (!addCollectionOp.IsCancelled && !FrameworkApplication.TestMode)
                                        {
                                            DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorCreateCollection,
                                                RelationshipManagerRes.Error, MessageBoxButton.OK,
                                                MessageBoxImage.Error);
                                        }

                                        return;
                                    }

                                    if (!m_mapConnectionToFeatureCache.ContainsKey(sConnectionString))
                                    {
                                        m_mapConnectionToFeatureCache[sConnectionString] = new WorkspaceFeatureCache();
                                    }

                                    // The new collection is registered in the workspace's feature
                                    // cache by GlobalID, creating the cache entry for a new
                                    // connection first, so later lookups by GUID resolve to this
                                    // object.
                                    m_mapConnectionToFeatureCache[sConnectionString].m_relationshipObjectLookup[token.GlobalID.Value] = (S57ObjectBase)newCollection;

                                    // Obtain the LNAM value associated with the rows we just created
                                    string sFilter = collectionTable.GetDefinition().GetGlobalIDField() + " = '" +
                                                     token.GlobalID.Value.ToString("B").ToUpper() + "'";
                                    QueryFilter queryFilter = new QueryFilter {WhereClause = sFilter, SubFields = "LNAM"};
                                    using (RowCursor rowCursor = collectionTable.Search(queryFilter, true))
                                    {
                                        if (rowCursor.MoveNext())
                                        {
                                            sNewCollectionLNAM = (string) ((Row) rowCursor.Current)["LNAM"];
                                        }
                                    }

                                    //We just need the workspace here.
                                    if (relGroup.Relationships.Count > 0)
                                    {
                                        // Only a layer or table from the same workspace is needed.
                                        // The first existing relationship's map member is used
                                        // when the group has any entries. Otherwise the active
                                        // map's standalone tables are searched for
                                        // PLTS_COLLECTIONS in the same trimmed connection.
                                        collectionTableMapMember = relGroup.Relationships[0].FeatureMapMember;
                                    }
                                    else
                                    {
                                        // With no active map or map, the loop runs over an empty
                                        // sequence and collectionTableMapMember stays null.
                                        foreach (StandaloneTable table in MapView.Active?.Map?.StandaloneTables ?? Enumerable.Empty<StandaloneTable>())
                                        {
                                            using Table t = table.GetTable();
                                            using (Datastore ds = t.GetDatastore())
                                            {
                                                if (MaritimeUtilities.TrimConnectionString(ds.GetConnectionString()) ==
                                                    relGroup.ParentS57GdbRelationships.ConnectionString)
                                                {
                                                    (string sDb, string sOwner, string sTable) = ds.GetSQLSyntax()
                                                        .ParseTableName(t.GetName());
                                                    if (sTable == @"PLTS_COLLECTIONS")
                                                    {
                                                        collectionTableMapMember = table;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                });

                                // If we didn't create a collection (somehow), cancel out of this command
                                if (token != null)
                                {
                                    // Copies the row's identity from the executed token onto the
                                    // in-memory collection before members are added, so
                                    // AddSelectedToCollectionAsync sees the real GUID, OID and
                                    // LNAM.
                                    newCollection.FeatureMapMember = collectionTableMapMember;
                                    newCollection.LNAM = sNewCollectionLNAM;
                                    newCollection.GUID = (Guid) token.GlobalID;
                                    newCollection.OID = (long) token.ObjectID;
                                    newCollection.FCSubtype = iSubtype;
                                    newCollection.CompilationScale = iCurrentCompScale;

                                    // Add the children to the collection
                                    string sFailureMsg = string.Empty;
                                    // An exception inside the QueuedTask is stored as text instead
                                    // of thrown. bCollectionMembersAdded stays false, which sends
                                    // the command down the undo path, and the message is shown
                                    // afterwards.
                                    await QueuedTask.Run(async () =>
                                    {
                                        try
                                        {
                                            bool bAdded =
                                                await AddSelectedToCollectionAsync(newCollection, true, addCollectionOp);
                                            bCollectionMembersAdded = bAdded;
                                        }
                                        catch (Exception ex)
                                        {
                                            sFailureMsg = ex.Message;
                                        }
                                    });

                                    // If we added all of our collection members, add in the collection row
                                    // Otherwise revoke our edit operation and display an error message box
                                    if (bCollectionMembersAdded)
                                    {
                                        // The collection joins the shown relationships only when
                                        // its members were added.
                                        lock (_lockObj)
                                            newCollection.ParentS57GdbRelationships.AddCollection(newCollection);
                                    }
                                    else
                                    {
                                        // Undoes the last operation, which removes the
                                        // just-created collection row. The matching redo entry,
                                        // found by operation name, is then removed so the empty
                                        // collection cannot be redone.
                                        await OperationManager.UndoAsync();
                                        var ops = OperationManager.FindRedoOperations(op => { return op.Name == addCollectionOp.Name; });
                                        if (ops.Count > 0)
                                            OperationManager.RemoveRedoOperation(ops.First());
                                        if (!string.IsNullOrEmpty(sFailureMsg))
                                            MessageBox.Show(sFailureMsg, @"Error", MessageBoxButton.OK, MessageBoxImage.Error);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Exceptions from the QueuedTask bodies, the undo or the redo cleanup
                            // end here and are shown in a message box.
                            MessageBox.Show(ex.Message, @"Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        finally
                        {
                            SetBusy(false);
                        }
                    },
                    () =>
                    {
                        if (m_mapSelection == null)
                            return false;
                        // Needs at least two selected features in total: either features in more
                        // than one selection entry, or two or more in a single entry. For example,
                        // one layer with one feature gives false, and one layer with two features
                        // gives true.
                        return m_mapSelection.Count > 1 ||
                               (m_mapSelection.Count == 1 && m_mapSelection.First().Value.Count() > 1);
                    },
                    canExecuteOnBusy: true, isExclusive: true));
            }
        }
    }
}
