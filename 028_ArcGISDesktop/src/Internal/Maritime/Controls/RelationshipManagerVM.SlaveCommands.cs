/*
 * Commands of the relationship manager dock pane that delete S-57 collections, link candidate
 * slaves to masters, and select master, slave and collection objects on the active map. Each
 * command is a RelayCommand built on first access and cached in its field. The handler works on
 * the geodatabase or the map selection inside QueuedTask.Run. The add and delete handlers then
 * update the in-memory model (S57GdbRelationships, S57Master, S57RelationshipChild, S57Collection)
 * under _lockObj. FREL and collection tables are looked up by connection string in m_mapFRELTables
 * and m_mapCollectionTables. The add and delete handlers run their edit operation first and change
 * the model only after it succeeds, so a failed or cancelled edit leaves the model as it was.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Maritime;
using ArcGIS.Desktop.Internal.Maritime.Resources;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    internal partial class RelationshipManagerVM : DockPane, IDisposable
    {
        /// <summary>
        /// DeleteCollectionCommand
        /// </summary>
        public System.Windows.Input.ICommand DeleteCollectionCommand
        {
            get
            {
                // The command is created once, on first access of the property, and the same
                // instance is returned on every later access.
                if (_deleteCollectionCmd == null)
                    _deleteCollectionCmd = new RelayCommand(async (param) =>
                    {
                        // Busy is set before any lookup. The outer finally clears it on every
                        // exit, including the early returns below, because a return inside a try
                        // still runs the finally.
                        SetBusy();
                        // The count and both completion flags are reset at the start, so their
                        // values after the command always come from this run and never from an
                        // earlier add or delete.
                        RelationshipCreationCount = 0;
                        AddRelationshipCompleted = false;
                        RemoveBrokenRelationshipsCompleted = false;

                        try
                        {
                            // Any other parameter type only sets and clears the busy state and
                            // resets the counters; no edit is made.
                            if (param is S57Collection)
                            {
                                Table collectionTable;
                                Table frelTable;
                                S57Collection collection = param as S57Collection;
                                // Both the FREL table and the collection table must be known for
                                // the collection's connection string. If either lookup fails,
                                // nothing is deleted and an error box is shown, except in test
                                // mode.
                                if (!m_mapFRELTables.TryGetValue(collection.ParentS57GdbRelationships?.ConnectionString, out frelTable))
                                {
                                    if (!FrameworkApplication.TestMode)
                                        DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorDeleteCollection, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                    return;
                                }

                                if (!m_mapCollectionTables.TryGetValue(collection.ParentS57GdbRelationships?.ConnectionString, out collectionTable))
                                {
                                    if (!FrameworkApplication.TestMode)
                                        DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorDeleteCollection, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                    return;
                                }
                                // One edit operation holds the collection row and all of its
                                // member relationship rows, so the delete is a single undo step.
                                // For example, a collection with three members queues four
                                // deletes: the collection row and three FREL rows.
                                var deleteFeatureOp = new EditOperation();
                                deleteFeatureOp.Name = RelationshipManagerRes.DeleteCollection;
                                // Undo and redo change the tables without running this handler, so
                                // both callbacks reload the relationships and rebuild the
                                // in-memory model from what the tables now hold.
                                deleteFeatureOp.SetOnUndone(async () =>
                                {
                                    await RefreshRelationshipsAsync(true);
                                });
                                deleteFeatureOp.SetOnRedone(async () =>
                                {
                                    await RefreshRelationshipsAsync(true);
                                });

                                // The deletes are only queued on the operation inside
                                // QueuedTask.Run; nothing is written until ExecuteAsync runs the
                                // whole operation below.
                                await QueuedTask.Run(() =>
                                {
                                    deleteFeatureOp.Delete(collectionTable, collection.OID);
                                    // Each member's RelationshipRowOID gives its row in the FREL
                                    // table. Only those relationship rows are deleted, not the
                                    // member features that the rows link.
                                    foreach (var child in collection.Members)
                                        deleteFeatureOp.Delete(frelTable, child.RelationshipRowOID);
                                });

                                try
                                {
                                    SetBusy();
                                    // A false result that is not a user cancel shows an error; a
                                    // cancel returns without a message. In both cases the return
                                    // skips the model update, so the collection stays in the
                                    // model.
                                    if (!await deleteFeatureOp.ExecuteAsync())
                                    {
                                        if (!deleteFeatureOp.IsCancelled && !FrameworkApplication.TestMode)
                                            DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorDeleteCollection, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                        return;
                                    }
                                }
                                catch (Exception e)
                                {
                                    // An exception from ExecuteAsync is reported, and the
                                    // in-memory model is left as it is.
                                    MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                                    return;
                                }
                                finally
                                {
                                    // Busy is cleared here, before the model update, and the outer
                                    // finally clears it a second time.
                                    SetBusy(false);
                                }

                                // The collection leaves the model only after the edit succeeded.
                                // This happens under _lockObj, the lock the add commands also hold
                                // when they change masters and slaves.
                                lock (_lockObj)
                                {
                                    collection.ParentS57GdbRelationships.RemoveCollection(collection);
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            MessageBox.Show(exc.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        finally
                        {
                            SetBusy(false);
                        }
                    }, (obj) =>
                    {
                        // The command is enabled only for an S57Collection whose OID is above
                        // zero, so a collection with OID 0 or a negative OID cannot be deleted
                        // through it.
                        if ((obj is S57Collection) && (obj as S57Collection).OID > 0)
                            return true;
                        return false;
                    }, true, true);
                return _deleteCollectionCmd;
            }
        }

        /// <summary>
        /// AddSelectedSlavesCommand
        /// </summary>
        public System.Windows.Input.ICommand AddSelectedSlavesCommand
        {
            get
            {
                // The command is created once, on first access of the property, and cached in
                // _addSelectedSlavesCmd.
                if (_addSelectedSlavesCmd == null)
                    _addSelectedSlavesCmd = new RelayCommand(async (param) =>
                    {
                        SetBusy();
                        RelationshipCreationCount = 0;
                        AddRelationshipCompleted = false;
                        RemoveBrokenRelationshipsCompleted = false;

                        // The target connection string comes only from a RelationshipGroup
                        // parameter. For any other parameter it stays empty, and the FREL table
                        // lookup below decides whether the command can go on.
                        string sTargetConnectionString = "";
                        if (param is RelationshipGroup)
                        {
                            RelationshipGroup group = param as RelationshipGroup;
                            sTargetConnectionString = group.ParentS57GdbRelationships.ConnectionString;
                        }

                        try
                        {
                            // These locals are filled inside QueuedTask.Run and read after it
                            // returns. bCancelled carries an early stop out of the lambda, because
                            // a return there only ends the lambda and not the handler.
                            bool bCancelled = false;
                            EditOperation insertOp = new EditOperation();
                            string sConnectionString = "";
                            ArcGIS.Desktop.Mapping.Map msConfig = null;
                            Table frelTable = null;
                            S57GdbRelationships selectedS57GdbRelationship = null;
                            List<S57Master> listSelectedMasters = new List<S57Master>();
                            List<S57RelationshipChild> listSelectedCandidateSlaves = new List<S57RelationshipChild>();
                            // Each tuple pairs the chosen master and slave with the RowToken of
                            // the FREL row queued for them. After the operation runs, the token
                            // supplies the new row's object ID for the model update.
                            List<System.Tuple<S57Master, S57RelationshipChild, RowToken>> listNewRelationshipsToCreate = new List<Tuple<S57Master, S57RelationshipChild, RowToken>>();
                            int iScaleBandMismatchCount = 0;
                            // Slaves that intersect more than one candidate master are collected
                            // here. They are reported together after the edit and are not linked.
                            List<S57RelationshipChild> listAmbiguousSlaves = new List<S57RelationshipChild>();

                            await QueuedTask.Run(async () =>
                            {
                                // With an empty map selection the command stops before any edit or
                                // model change.
                                if (m_mapSelection.Count <= 0)
                                {
                                    bCancelled = true;
                                    return;
                                }

                                // The configuration map comes from the first selection entry whose
                                // map is a Map, has more than one member and is not named Routes.
                                // Entries that fail these tests are skipped, and the loop stops at
                                // the first match.
                                foreach (KeyValuePair<MapMember, List<long>> kvp in m_mapSelection)
                                {
                                    // Ensure enough map selection
                                    Map configMap = kvp.Key.Map as Map;
                                    if (configMap == null || configMap.GetAllMapMembers().Count <= 1 || kvp.Key.Map.Name == "Routes")
                                        continue;
                                    else
                                    {
                                        msConfig = configMap;
                                        break;
                                    }
                                }

                                // No usable map, or a map of type NetworkAnalysis, cancels the
                                // command. msConfig is used only for this check.
                                if (msConfig == null || msConfig.MapType == MapType.NetworkAnalysis)
                                {
                                    bCancelled = true;
                                    return;
                                }

                                // determine if a Relationship already exists
                                if (!m_mapFRELTables.TryGetValue(sTargetConnectionString, out frelTable))
                                {
                                    // Without a FREL table for the target connection string there
                                    // is nowhere to write relationship rows, so the command stops.
                                    // Otherwise that string is used for all the matching below.
                                    bCancelled = true;
                                    return;
                                }
                                else
                                    sConnectionString = sTargetConnectionString;
                                
                                // assume there's only one S57_GDB_FREL in the current map. Later consider other combination
                                if (m_mapS57GdbRelationships.TryGetValue(sConnectionString, out selectedS57GdbRelationship))
                                {
                                    // Each selected layer is tried both as a master layer and as a
                                    // slave layer, because one layer can hold objects of both
                                    // roles. Both lookups are scoped to the chosen relationship
                                    // set.
                                    foreach (KeyValuePair<MapMember, List<long>> kvp in m_mapSelection)
                                    {
                                        // an S57_Master, can also be a ZOC candidate slave
                                        if (FAMS_MapMemberToS57_Master.TryGetValue(kvp.Key, out S57Master selectedMaster, selectedS57GdbRelationship))
                                        {
                                            // A layer that maps to a master adds that master. Each
                                            // selected OID that is a key in its MapCandidateSlaves
                                            // becomes a candidate slave; a selected OID that is
                                            // not a candidate of that master is ignored.
                                            listSelectedMasters.Add(selectedMaster);
                                            foreach (long oid in kvp.Value)
                                            {
                                                // only include a candidate slave if it does not have a master yet
                                                if (selectedMaster.MapCandidateSlaves.TryGetValue(oid, out S57RelationshipChild candidateSlave))
                                                    listSelectedCandidateSlaves.Add(candidateSlave);
                                            }
                                        }

                                        // an S57_Slave, can also be a ZOC candidate master
                                        if (FAMS_MapMemberToS57_Slave.TryGetValue(kvp.Key, out S57RelationshipChild selectedSlave, selectedS57GdbRelationship))
                                        {
                                            // For a slave layer, a selected OID matches a
                                            // relationship path when both the path's OID and its
                                            // connection string agree. The path's GUID then names
                                            // the master in this relationship set.
                                            foreach (long oid in kvp.Value)
                                            {
                                                foreach (System.Tuple<string, Guid, long, MapMember> tuple in selectedSlave.AllRelationshipFullPaths)
                                                {
                                                    if (tuple.Item3 == oid && tuple.Item1 == sConnectionString)
                                                    {
                                                        selectedS57GdbRelationship.Masters.TryGetValue(tuple.Item2, out S57Master master);
                                                        // The master joins the list only once. The slave
                                                        // becomes a candidate only if the master exists in
                                                        // the set and the slave has no relationship yet.
                                                        if (master != null && !selectedSlave.HasRelationship)  // only include a candidate slave if it does not have a master yet
                                                        {
                                                            if (!listSelectedMasters.Contains(master))
                                                                listSelectedMasters.Add(master);
                                                            listSelectedCandidateSlaves.Add(selectedSlave);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // Each candidate slave is linked to at most one master, chosen
                                // from the selected masters that its relationship paths name for
                                // the same connection string.
                                foreach (S57RelationshipChild slave in listSelectedCandidateSlaves)
                                {
                                    // for each candidate S57_Slave, determine candidates of S57_Master to be its relationship
                                    // the candidates is determined by finding the one Master whose geometry if intersecting the Slave
                                    List<S57Master> listCandidateMasters = new List<S57Master>();
                                    // For example, if a slave's paths name masters A and B and
                                    // only A was selected, the candidate list is [A]. A is then
                                    // used without any geometry test, because that test runs only
                                    // for two or more candidates.
                                    foreach (System.Tuple<string, Guid, long, MapMember> tuple in slave.AllRelationshipFullPaths)
                                    {
                                        if (tuple.Item1 == sConnectionString)
                                        {
                                            foreach (S57Master master in listSelectedMasters)
                                            {
                                                if (tuple.Item2 == master.GUID)
                                                {
                                                    if (!listCandidateMasters.Contains(master))
                                                        listCandidateMasters.Add(master);
                                                }
                                            }
                                        }
                                    }

                                    // A slave whose paths name no selected master is left unlinked
                                    // and adds nothing to any report.
                                    if (listCandidateMasters.Count == 0)
                                        continue;

                                    // default case: assume that each slave has only one candidate master
                                    S57Master selectedMasterObject = listCandidateMasters[0];

                                    // find the geometry type of this slave
                                    bool bIsPointSlave = false;
                                    // The slave's SHAPE value decides which intersection rule
                                    // applies below. Point and multipoint slaves get a stricter
                                    // containment test than line or area slaves.
                                    if (slave.gdbFields.TryGetValue("SHAPE", out object slaveShape))
                                    {
                                        if (((ArcGIS.Core.Geometry.Geometry)slaveShape).GeometryType == ArcGIS.Core.Geometry.GeometryType.Point
                                            || ((ArcGIS.Core.Geometry.Geometry)slaveShape).GeometryType == ArcGIS.Core.Geometry.GeometryType.Multipoint)
                                            bIsPointSlave = true;
                                    }

                                    ArcGIS.Core.Geometry.Geometry slaveGeometry;
                                    // A slave with no geometry is skipped, and the loop goes on
                                    // with the next slave.
                                    if (slaveShape is ArcGIS.Core.Geometry.Geometry)
                                        slaveGeometry = (ArcGIS.Core.Geometry.Geometry)slaveShape;
                                    else
                                        continue;

                                    // if this slave's possible master object count is more than one
                                    if (listCandidateMasters.Count > 1)
                                    {
                                        // subset of this slave's possible master that are actually intersecting the slave
                                        List<S57Master> listActualIntersectingMasterObjects = new List<S57Master>();

                                        // find out which of this slave's possible master objects, are actually intersecting the slave
                                        for (var iCandidateMasterIndex = 0; iCandidateMasterIndex < listCandidateMasters.Count; iCandidateMasterIndex++)
                                        {
                                            // find the geometry of this possible master object
                                            if (listCandidateMasters[iCandidateMasterIndex].gdbFields.TryGetValue("SHAPE", out object masterShape))
                                            {
                                                // A candidate master without a SHAPE geometry is
                                                // never counted as intersecting. A line or area
                                                // slave counts a master when the master contains it,
                                                // or when the Disjoint test with the Touches
                                                // relationship type returns false for the pair.
                                                if (masterShape is ArcGIS.Core.Geometry.Geometry && slaveGeometry is ArcGIS.Core.Geometry.Geometry)
                                                {
                                                    // compare the master shape with slave shape and determine whether this master is actually intersecting the slave
                                                    // when comparing, consider the slave type - whether its a point or a polyline, combined with the master type - whether its an area or a line
                                                    ArcGIS.Core.Geometry.Geometry masterGeometry = (ArcGIS.Core.Geometry.Geometry)masterShape;

                                                    // For a point or multipoint slave, only a polygon,
                                                    // point or multipoint master that contains it
                                                    // counts, so a line master never matches a point
                                                    // slave.
                                                    if (bIsPointSlave)
                                                    {
                                                        //if slave is a point
                                                        if ((masterGeometry.GeometryType == ArcGIS.Core.Geometry.GeometryType.Polygon
                                                            || masterGeometry.GeometryType == ArcGIS.Core.Geometry.GeometryType.Point
                                                            || masterGeometry.GeometryType == ArcGIS.Core.Geometry.GeometryType.Multipoint)
                                                            && GeometryEngine.Instance.Contains(masterGeometry, slaveGeometry))
                                                            listActualIntersectingMasterObjects.Add(listCandidateMasters[iCandidateMasterIndex]);
                                                    }
                                                    else
                                                    {
                                                        //if slave is not a point
                                                        if (GeometryEngine.Instance.Contains(masterGeometry, slaveGeometry) 
                                                            || GeometryEngine.Instance.Disjoint(masterGeometry, slaveGeometry, ArcGIS.Core.Geometry.BinaryRelationshipType.Touches) == false)
                                                            listActualIntersectingMasterObjects.Add(listCandidateMasters[iCandidateMasterIndex]);
                                                    }
                                                }
                                            }
                                        }

                                        // One intersecting master replaces the default choice.
                                        // None keeps listCandidateMasters[0]. More than one puts
                                        // the slave on the ambiguous list and skips it. Example:
                                        // with candidates A, B and C, where only B contains a
                                        // point slave, B is linked.
                                        if (listActualIntersectingMasterObjects.Count == 1)
                                            selectedMasterObject = listActualIntersectingMasterObjects[0];
                                        else if (listActualIntersectingMasterObjects.Count > 1)
                                        {
                                            listAmbiguousSlaves.Add(slave);
                                            continue;
                                        }
                                    }

                                    // check if compilation scale are the same and also the IS_CONFLATE
                                    if (!(await S57CompilationScale.GetInstanceAsync()).AreSameScaleBand(slave.CompilationScale, selectedMasterObject.CompilationScale))
                                    {
                                        // if there's a mismatch, use the lower scale value if the "Is_Conflate" is true for that master/slave object
                                        if (!(slave.IsConflate && slave.CompilationScale < selectedMasterObject.CompilationScale) 
                                            && !(selectedMasterObject.IsConflate && selectedMasterObject.CompilationScale < slave.CompilationScale))
                                        {
                                            // Across scale bands, the link is still made when the
                                            // object with the smaller compilation scale value has
                                            // IS_CONFLATE set; otherwise the slave is counted as a
                                            // mismatch and skipped. Example: a conflate slave at
                                            // 22000 with a master at 45000 passes, while two
                                            // objects without conflate fail.
                                            iScaleBandMismatchCount++;
                                            continue;
                                        }
                                    }

                                    // create the records.
                                    var attributes = new Dictionary<string, object>()
                                        {
                                            { "RIND", 2 },
                                            { "SRC_UID", selectedMasterObject.GUID },
                                            { "SRC_FC", selectedMasterObject.TableName },
                                            { "SRC_SUB", selectedMasterObject.Subtype },
                                            { "SRC_LNAM", selectedMasterObject.LNAM },
                                            { "DEST_UID", slave.GUID },
                                            { "DEST_FC", slave.TableName },
                                            { "DEST_SUB", slave.Subtype },
                                            { "DEST_LNAM", slave.LNAM },
                                            { "PLTS_COMP_SCALE", selectedMasterObject.CompilationScale },
                                            { "IS_CONFLATE", Convert.ToInt32(selectedMasterObject.IsConflate) },
                                            { "NIS_PRODUCTS", selectedMasterObject.NISProductType },
                                         };
                                    // The scale, conflate flag and products come from the master;
                                    // UID, feature class, subtype and LNAM come from both sides;
                                    // RIND is always 2. Create only queues the row and returns a
                                    // token, whose ObjectID is read after the operation has run.
                                    var newRelationship = new System.Tuple<S57Master, S57RelationshipChild, RowToken>(selectedMasterObject, slave, insertOp.Create(frelTable, attributes));
                                    listNewRelationshipsToCreate.Add(newRelationship);
                                }

                                // All new rows go into one operation and execute together, so they
                                // form a single undo step. If nothing was queued, no operation
                                // runs. A false result clears the list, so the model gets no links
                                // and the count below becomes zero.
                                if (listNewRelationshipsToCreate.Count > 0)
                                {
                                    insertOp.Name = RelationshipManagerRes.AddEquipment;
                                    if (!await insertOp.ExecuteAsync())
                                        listNewRelationshipsToCreate.Clear();
                                }
                            });

                            // A cancel skips both the ambiguous report and the model update; the
                            // finally still clears the busy state.
                            if (bCancelled)
                                return;

                            // if there's a slaves in list of ambiguous master, show them all together in a message box and do not create.
                            if (listAmbiguousSlaves.Count > 0)
                            {
                                // The message is the resource text followed by one line per
                                // ambiguous slave. For example, a slave with LNAM L1 and subtype 5
                                // adds the line "L1 (5)".
                                string strSlaveList = RelationshipManagerRes.AmbiguousMasterMessage;
                                foreach (S57RelationshipChild slave in listAmbiguousSlaves)
                                    strSlaveList = strSlaveList + "\n" + slave.LNAM + " (" + slave.Subtype + ")";

                                MessageBox.Show(strSlaveList, "", MessageBoxButton.OK, MessageBoxImage.Warning);
                            }

                            // add the master to the slave objects' property and update slaves' master
                            lock (_lockObj)
                            {
                                // Each created link is added to the master's slaves, the slave
                                // stores its FREL row OID, and the master is registered with the
                                // relationship set. AddMaster is called once per tuple, so a
                                // master with two new slaves is passed twice.
                                foreach (System.Tuple<S57Master, S57RelationshipChild, RowToken> tuple in listNewRelationshipsToCreate)
                                {
                                    tuple.Item1.AddSlave(tuple.Item2);
                                    tuple.Item2.RelationshipRowOID = tuple.Item3.ObjectID.Value;
                                    selectedS57GdbRelationship.AddMaster(tuple.Item1);
                                }
                                // The count and the flag are set inside the lock, after the model
                                // has changed. The flag becomes true even when the count is zero,
                                // for example when every slave was skipped.
                                RelationshipCreationCount = listNewRelationshipsToCreate.Count;
                                AddRelationshipCompleted = true;
                            }
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        finally
                        {
                            SetBusy(false);
                        }
                    }, () =>
                    {
                        // The command is enabled only for at least two selected rows: two or more
                        // selection entries, or one entry holding two or more OIDs. Example: one
                        // layer with a single selected OID leaves the command disabled.
                        if (m_mapSelection == null)
                            return false;
                        else
                            return m_mapSelection.Count > 1 || (m_mapSelection.Count == 1 && m_mapSelection.First().Value.Count > 1);
                    }, true, true);
                return _addSelectedSlavesCmd;
            }
        }

        /// <summary>
        /// AddSlaveCommand
        /// </summary>
        public System.Windows.Input.ICommand AddSlaveCommand
        {
            get
            {
                // The command is created once, on first access of the property, and cached in
                // _addSlaveCmd.
                if (_addSlaveCmd == null)
                    _addSlaveCmd = new RelayCommand(async (param) =>
                    {
                        SetBusy();
                        RelationshipCreationCount = 0;
                        AddRelationshipCompleted = false;
                        RemoveBrokenRelationshipsCompleted = false;

                        try
                        {
                            // param can only be a two item array, the first one is a Candidate Slave, the 2nd is the master it is to be linked to.
                            if (param is object[])
                            {
                                object[] arr = param as object[];
                                // An array of any other length does nothing. An element of the
                                // wrong type becomes null through the as casts, and the null check
                                // below then skips the edit.
                                if (arr.Length != 2)
                                    return;
                                S57RelationshipChild candidateSlave = arr[0] as S57RelationshipChild;
                                S57Master master = arr[1] as S57Master;

                                if (candidateSlave != null && master != null)
                                {
                                    // The operation and the token live outside the lambda, so the
                                    // result can be checked after QueuedTask.Run returns. A null
                                    // token means no row was written.
                                    var addSlaveOp = new EditOperation();
                                    RowToken token = null;
                                    await QueuedTask.Run(async () =>
                                    {
                                        // make sure the FREL is found in the configuration
                                        if (!m_mapFRELTables.TryGetValue(candidateSlave.ParentS57GdbRelationships?.ConnectionString, out Table frelTable))
                                        {
                                            // The FREL table is found through the slave's
                                            // relationship set, not the master's. When it is
                                            // missing, the return leaves only the lambda and the
                                            // token stays null.
                                            if (!FrameworkApplication.TestMode)
                                                DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorAddEquipment, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                            return;
                                        }

                                        // if there's a mismatch of scale, and neither is_conflate is true, or if there's a mismatch of scale, and neither master nor slave compilation_scale is bigger, do not create.
                                        if (!(await S57CompilationScale.GetInstanceAsync()).AreSameScaleBand(candidateSlave.CompilationScale, master.CompilationScale))
                                        {
                                            // These nested tests reject a link across scale bands
                                            // unless the object with the smaller compilation scale
                                            // has IS_CONFLATE set. Example: a slave at 10000
                                            // without conflate and a conflate master at 50000 is
                                            // rejected; setting the slave's conflate passes the
                                            // first test and allows the link.
                                            if (!candidateSlave.IsConflate || candidateSlave.CompilationScale >= master.CompilationScale)
                                            {
                                                if (!master.IsConflate || master.CompilationScale >= candidateSlave.CompilationScale)
                                                {
                                                    if (!FrameworkApplication.TestMode)
                                                        DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorAddEquipmentMismatchScale, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                                    return;
                                                }
                                            }
                                        }

                                        addSlaveOp.Name = RelationshipManagerRes.AddEquipment;
                                        // Undo and redo replay this edit outside the handler, so
                                        // both callbacks reload the relationships and the model
                                        // follows the restored tables.
                                        addSlaveOp.SetOnUndone(async () =>
                                        {
                                            await RefreshRelationshipsAsync(true);
                                        });
                                        addSlaveOp.SetOnRedone(async () =>
                                        {
                                            await RefreshRelationshipsAsync(true);
                                        });

                                        var attributes = new Dictionary<string, object>()
                                        {
                                            { "RIND", 2 },
                                            { "SRC_UID", master.GUID },
                                            { "SRC_FC", master.TableName },
                                            { "SRC_SUB", master.Subtype },
                                            { "SRC_LNAM", master.LNAM },
                                            { "DEST_UID", candidateSlave.GUID },
                                            { "DEST_FC", candidateSlave.TableName },
                                            { "DEST_SUB", candidateSlave.Subtype },
                                            { "DEST_LNAM", candidateSlave.LNAM },
                                            { "PLTS_COMP_SCALE", master.CompilationScale },
                                            { "IS_CONFLATE", Convert.ToInt32(master.IsConflate) },
                                            { "NIS_PRODUCTS", master.NISProductType },
                                         };
                                        // The attributes use the same layout as the bulk add:
                                        // scale, conflate flag and products from the master,
                                        // identifiers from both sides, and RIND fixed at 2.
                                        token = addSlaveOp.Create(frelTable, attributes);

                                        try
                                        {
                                            SetBusy();
                                            // Execute runs synchronously because the code is
                                            // already inside QueuedTask.Run. A false result clears
                                            // the token so the model is left unchanged; a user
                                            // cancel shows no message.
                                            if (!addSlaveOp.Execute())
                                            {
                                                token = null;
                                                if (!addSlaveOp.IsCancelled && !FrameworkApplication.TestMode)
                                                    DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorAddEquipment, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                                return;
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            // An exception clears the token too, so the model is
                                            // not updated for a row that was not written.
                                            token = null;
                                            if (!FrameworkApplication.TestMode)
                                                MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                                        }
                                        finally
                                        {
                                            SetBusy(false);
                                        }
                                    });

                                    // Every return inside the lambda only leaves the lambda. This
                                    // check on the token is what keeps the model unchanged after
                                    // any of those returns or after an exception.
                                    if (token != null)
                                    {
                                        lock (_lockObj)
                                        {
                                            // The token's ObjectID is the new FREL row's OID. It
                                            // is stored as the slave's RelationshipRowOID, the
                                            // value the collection delete uses to find
                                            // relationship rows.
                                            candidateSlave.RelationshipRowOID = (long)token.ObjectID;
                                            master.AddSlave(candidateSlave);

                                            RelationshipCreationCount = 1;
                                            AddRelationshipCompleted = true;
                                            // remove this slave from other masters' candidate slave list
                                            foreach (S57Master otherMaster in master.ParentS57GdbRelationships.Masters)
                                            {
                                                // A slave that is now linked is removed from every
                                                // other master's candidate list in the same
                                                // relationship set, so no other master still offers
                                                // it as a candidate.
                                                if (otherMaster != master)
                                                    otherMaster.RemoveCandidateSlave(candidateSlave);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        finally
                        {
                            SetBusy(false);
                        }
                    }, (obj) =>
                    {
                        // The command is enabled when the first array element is a slave with no
                        // relationship yet. The master element and the exact length of two are
                        // checked only when the command runs.
                        if (obj is object[] && (obj as object[]).Length > 0 && (obj as object[])[0] is S57RelationshipChild)
                            return !((obj as object[])[0] as S57RelationshipChild).HasRelationship;

                        return false;
                    }, true, true);
                return _addSlaveCmd;
            }
        }

        /// <summary>
        /// SelectCommand
        /// </summary>
        public System.Windows.Input.ICommand SelectCommand
        {
            get
            {
                if (_selectCmd == null)
                    _selectCmd = new RelayCommand(async (param) =>
                    {
                        // This command sets the busy state but has no catch. An exception leaves
                        // the handler after the finally has cleared busy.
                        SetBusy();
                        try
                        {
                            await QueuedTask.Run(() =>
                            {
                                // The parameter is an array holding the object to select and a
                                // flag. When the flag is true, the active map's selection is
                                // cleared first; otherwise the object is added to the existing
                                // selection.
                                object[] arr = param as object[];
                                if ((bool)arr[1])
                                    MapView.Active.Map.ClearSelection();

                                // Find the feature layer, OID information

                                // 1. if OID has been assigned, easy, just find the Map Member contain the OID
                                MapMember mapMember = null;
                                long iOID = -1;
                                S57ObjectBase selectedS57Object = arr[0] as S57ObjectBase;
                                if (selectedS57Object == null)
                                {
                                    if (!ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
                                        DialogManager.ShowMessageBox(RelationshipManagerRes.SelectedObjectNull, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                    return;
                                }

                                // 2. if OID has not been assigned, and this s57 object is Candidate Master or Candidate Slave, iterate Map Members through AllRelationshipFullPath to find OID
                                // this is the case where when ZOC file was loaded, but the relationships file hasn't. Could be multiple relationships file so need to iterate.
                                if (selectedS57Object.FeatureMapMember == null || selectedS57Object.OID < 0)
                                {
                                    bool bMoreThanOne = false;
                                    // FindS57ObjectMapMember fills in the object's map member and
                                    // OID. On failure, bMoreThanOne picks the message:
                                    // layer-not-found when it is set, feature-not-found otherwise.
                                    if (!FindS57ObjectMapMember(selectedS57Object, ref bMoreThanOne))
                                    {
                                        if (!FrameworkApplication.TestMode)
                                        {
                                            if (bMoreThanOne)
                                                DialogManager.ShowMessageBox(String.Format(RelationshipManagerRes.FailedToFindLayer, selectedS57Object.TableName), RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                            else
                                                DialogManager.ShowMessageBox(String.Format(RelationshipManagerRes.FailedToFindFeatureInTable, selectedS57Object.TableName), RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                        }
                                        return;
                                    }
                                }

                                mapMember = selectedS57Object.FeatureMapMember;
                                iOID = selectedS57Object.OID;
                                Table mapMemberTable = null;
                                TableDefinition mapMemberTableDef = null;
                                string strTableName = "";
                                string strMapMemberName = mapMember?.Name ?? "";

                                // The map member and OID are checked again after any lookup, so an
                                // object that still has no map member or has a negative OID stops
                                // here with the layer message.
                                if (mapMember == null || iOID < 0)
                                {
                                    if (!FrameworkApplication.TestMode)
                                        DialogManager.ShowMessageBox(String.Format(RelationshipManagerRes.FailedToFindLayer, selectedS57Object.TableName), RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                    return;
                                }

                                // Only feature layers and standalone tables are handled. For any
                                // other map member type the table definition stays null, no query
                                // runs, and one of the not-found messages below is shown.
                                if (mapMember is FeatureLayer)
                                {
                                    FeatureLayer mapMemberFeatureLayer = mapMember as FeatureLayer;
                                    // A layer or table that is not selectable stops with its own
                                    // message before any query runs.
                                    if (!mapMemberFeatureLayer.IsSelectable)
                                    {
                                        if (!FrameworkApplication.TestMode)
                                            DialogManager.ShowMessageBox(RelationshipManagerRes.LayerNotSelectable, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                        return;
                                    }
                                    mapMemberTable = (mapMemberFeatureLayer as BasicFeatureLayer).GetTable();
                                    mapMemberTableDef = mapMemberTable?.GetDefinition();
                                }
                                else if (mapMember is StandaloneTable)
                                {
                                    StandaloneTable mapMemberStandaloneTable = mapMember as StandaloneTable;
                                    if (!mapMemberStandaloneTable.IsSelectable)
                                    {
                                        if (!FrameworkApplication.TestMode)
                                            DialogManager.ShowMessageBox(RelationshipManagerRes.StandaloneTableNotSelectable, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                        return;
                                    }
                                    mapMemberTable = mapMemberStandaloneTable.GetTable();
                                    mapMemberTableDef = mapMemberTable?.GetDefinition();
                                }

                                // locate the row with given OID and add it to the selection.
                                bool bFoundMapMemberFeature = false;
                                // The row is queried by OID first, so the selection changes only
                                // for a row that exists in the table. Example: OID 42 with an OID
                                // field named OBJECTID gives the where clause OBJECTID = 42.
                                if (mapMemberTableDef != null && iOID >= 0)
                                {
                                    strTableName = mapMemberTable.GetName();
                                    QueryFilter qf = new QueryFilter
                                    {
                                        SubFields = mapMemberTableDef.GetObjectIDField(), // if we don't do this, the Core/native code will throw an exception because we are probably returning a geodetabase field that can't be converted into CIM
                                        WhereClause = mapMemberTableDef.GetObjectIDField() + " = " + iOID
                                    };

                                    // A recycling cursor is enough because only MoveNext is used.
                                    // The using block disposes the cursor before the message logic
                                    // below runs.
                                    using (RowCursor cursor = mapMemberTable.Search(qf, true))
                                    {
                                        if (cursor != null && cursor.MoveNext())
                                        {
                                            SelectionSetBuilder builder = new SelectionSetBuilder();
                                            builder.Add(mapMember, iOID);
                                            // SelectionCombinationMethod.Add keeps any selection
                                            // already on the map, which only matters when the
                                            // clear flag was false.
                                            MapView.Active.Map.SetSelection(builder.ToPublicSelectionSet(), SelectionCombinationMethod.Add);
                                            bFoundMapMemberFeature = true;
                                        }
                                    }
                                }

                                // The not-found message names the table when its name was read,
                                // otherwise the layer, and otherwise uses the generic text.
                                if (!bFoundMapMemberFeature && !FrameworkApplication.TestMode)
                                {
                                    if (strTableName.Length > 0)
                                        DialogManager.ShowMessageBox(String.Format(RelationshipManagerRes.FailedToFindFeatureInTable, strTableName), RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                    else if (strMapMemberName.Length > 0)
                                        DialogManager.ShowMessageBox(String.Format(RelationshipManagerRes.FailedToFindFeatureInLayer, strMapMemberName), RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                    else
                                        DialogManager.ShowMessageBox(RelationshipManagerRes.FailedToFindFeature, RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                            });
                        }
                        finally
                        {
                            SetBusy(false);
                        }
                        return;
                    }, (param) => { return true; }, true, true);

                return _selectCmd;
            }
        }

        /// <summary>
        /// SelectAllCommand - to select all master/slave objects on the map
        /// </summary>
        public System.Windows.Input.ICommand SelectAllCommand
        {
            get
            {
                if (_selectAllCmd == null)
                    _selectAllCmd = new RelayCommand(async (param) =>
                    {
                        // This command never sets the busy state. Exceptions from the queued work
                        // are caught and shown in a message box.
                        try
                        {
                            await QueuedTask.Run(() =>
                            {
                                // The parameter has the same layout as SelectCommand: the object
                                // at index 0 and the clear flag at index 1.
                                object[] arr = param as object[];
                                var inputS57Object = arr[0] as S57ObjectBase;
                                if ((bool)arr[1])
                                    MapView.Active.Map.ClearSelection();

                                // Master
                                IEnumerable<S57ObjectBase> childS57Objects = null;
                                // A master selects itself and then its slaves. A collection
                                // selects itself and then its members. Any other object leaves
                                // childS57Objects null, so nothing is selected beyond the optional
                                // clear.
                                if (inputS57Object is S57Master)
                                {
                                    S57Master selectedS57Master = inputS57Object as S57Master;
                                    childS57Objects = selectedS57Master.Slaves;

                                    // Find the FeatureMapMember and OID
                                    if (selectedS57Master.FeatureMapMember == null || selectedS57Master.OID < 0)
                                    {
                                        bool bMoreThanOne = false;
                                        // The lookup result is ignored here. An object whose map
                                        // member or OID stays unresolved is simply not selected,
                                        // and no message is shown.
                                        FindS57ObjectMapMember(selectedS57Master, ref bMoreThanOne);
                                    }

                                    if (selectedS57Master.FeatureMapMember != null && selectedS57Master.OID >= 0)
                                    {
                                        SelectionSetBuilder builder = new SelectionSetBuilder();
                                        builder.Add(selectedS57Master.FeatureMapMember, selectedS57Master.OID);
                                        MapView.Active.Map.SetSelection(builder.ToPublicSelectionSet(), SelectionCombinationMethod.Add);
                                    }
                                }

                                // Collection 
                                else if (inputS57Object is S57Collection)
                                {
                                    S57Collection selectedS57Collection = inputS57Object as S57Collection;
                                    childS57Objects = selectedS57Collection.Members;

                                    // Find the FeatureMapMember and OID
                                    if (selectedS57Collection.FeatureMapMember == null || selectedS57Collection.OID < 0)
                                    {
                                        bool bMoreThanOne = false;
                                        FindS57ObjectMapMember(selectedS57Collection, ref bMoreThanOne);
                                    }

                                    if (selectedS57Collection.FeatureMapMember != null && selectedS57Collection.OID >= 0)
                                    {
                                        SelectionSetBuilder builder = new SelectionSetBuilder();
                                        builder.Add(selectedS57Collection.FeatureMapMember, selectedS57Collection.OID);
                                        MapView.Active.Map.SetSelection(builder.ToPublicSelectionSet(), SelectionCombinationMethod.Add);
                                    }
                                }

                                // Slaves
                                if (childS57Objects != null)
                                {
                                    // Each child is added with its own SetSelection call in Add
                                    // mode, so the selection grows one row at a time. Null entries
                                    // are skipped, and so are children that cannot be resolved.
                                    foreach (S57ObjectBase childS57Object in childS57Objects)
                                    {
                                        if (childS57Object == null)
                                            continue;

                                        // Find the FeatureMapMember and OID
                                        if (childS57Object.FeatureMapMember == null || childS57Object.OID < 0)
                                        {
                                            bool bMoreThanOne = false;
                                            FindS57ObjectMapMember(childS57Object, ref bMoreThanOne);
                                        }

                                        if (childS57Object.FeatureMapMember != null && childS57Object.OID >= 0)
                                        {
                                            SelectionSetBuilder builder = new SelectionSetBuilder();
                                            builder.Add(childS57Object.FeatureMapMember, childS57Object.OID);
                                            MapView.Active.Map.SetSelection(builder.ToPublicSelectionSet(), SelectionCombinationMethod.Add);
                                        }
                                    }
                                }
                            });
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }, (param) => { return true; }, true, true);

                return _selectAllCmd;
            }
        }
    }
}
