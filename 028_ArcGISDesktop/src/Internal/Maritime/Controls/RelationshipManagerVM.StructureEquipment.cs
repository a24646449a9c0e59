/*
 * Builds new Master–Slave relationship rows from the current map selection as one edit. A first
 * pass walks m_mapSelection layer by layer and sorts each selected OID into one of three groups:
 * existing Masters, unparented candidate Slaves, or OIDs still to be read. The OIDs still to be
 * read are then turned into new S57Master or S57RelationshipChild records according to their RIND.
 * A second pass pairs each candidate Slave with the single selected Master whose geometry it
 * intersects and drops pairs whose compilation scales clash. Surviving pairs become rows queued on
 * one EditOperation against the FREL table; otherwise a dialog tells the user why nothing was
 * created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Maritime.Controls;
using ArcGIS.Desktop.Editing.Events;
using MapMember = ArcGIS.Desktop.Mapping.MapMember;
using Layer = ArcGIS.Desktop.Mapping.Layer;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Maritime.Resources;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    internal partial class RelationshipManagerVM : DockPane, IDisposable
    {
        /// <summary>
        /// The explicit values 0 and 1 keep each member's number fixed even if the members are
        /// reordered.
        /// </summary>
        public enum SelectionMethodEnum
        {
            CurrentExtent = 0,
            SelectedSet = 1
        };

        /// <summary>
        /// Links each selected Master to the Slave it intersects and queues one relationship row
        /// per pair on insertOp. Only layers of the workspace named by sTargetConnectionString
        /// give candidates. The first layer visited sets sConnectionString and the
        /// relationship table. Every later layer must share that connection string, or the method
        /// shows an error and stops.
        /// </summary>
        async Task CreateStructureEquipment(string sTargetConnectionString)
        {
            bool bCancelled = false;
            // A single operation collects every relationship row, so the batch is executed, and
            // later undone or redone, as one step.
            EditOperation insertOp = new EditOperation();
            // Stays empty until the first feature layer with a table is reached; its Length is the
            // test that tells the first layer from later ones.
            string sConnectionString = "";
            // Loaded from the first table that has OIDs left to read and reused for every later
            // layer.
            MasterSlaveConfiguration msConfig = null;
            Table frelTable = null;
            S57GdbRelationships selectedS57GdbRelationship = null;
            // Holds both Masters already known to selectedS57GdbRelationship and new Masters read
            // from the layers.
            List<S57Master> listSelectedMasters = new List<S57Master>();
            // Holds unparented existing candidates and new Slaves read from the layers; these are
            // the only Slaves the matching pass considers.
            List<S57RelationshipChild> listSelectedCandidateSlaves = new List<S57RelationshipChild>();
            // The RowToken slot starts as null and is filled once the row has been queued on
            // insertOp.
            List<System.Tuple<S57Master, S57RelationshipChild, RowToken>> listNewRelationshipsToCreate = new List<Tuple<S57Master, S57RelationshipChild, RowToken>>();
            // Counts pairs rejected only because of their scales; this decides which message
            // appears when no pair survives.
            int iScaleBandMismatchCount = 0;
            List<S57RelationshipChild> listAmbiguousSlaves = new List<S57RelationshipChild>();
            // Awaited once before the loop; only its AreSameScaleBand check is used, in the
            // matching pass.
            S57CompilationScale s57CompilationScale = await S57CompilationScale.GetInstanceAsync();
            // Each entry maps a selected map member to its selected OIDs; members that are not
            // feature layers are passed over.
            Dictionary<MapMember, List<long>>.Enumerator iterMapSelection = m_mapSelection.GetEnumerator();
            while (iterMapSelection.MoveNext())
            {
                if (iterMapSelection.Current.Key is FeatureLayer)
                {
                    // Get reference to the current feature layer that's in the selection
                    FeatureLayer featureLayer = iterMapSelection.Current.Key as FeatureLayer;

                    Table table = featureLayer.GetTable();
                    if (table != null)
                    {
                        // The datastore is disposed in the finally block, which also runs on every
                        // continue and return inside the try.
                        Datastore ds = table.GetDatastore();
                        try {
                            // Get the path (output) for the table name.
                            (var temp, var temp1, string tableName) = ds.GetSQLSyntax().ParseTableName(table.GetName());
                            string mapTableName = tableName;

                            // Get the connection string of the table.
                            string sTableConnectionString = MaritimeUtilities.TrimConnectionString(ds.GetConnectionString());

                            // Set to the first connection string
                            if (sConnectionString.Length == 0)
                            {
                                // Set the connection string.
                                sConnectionString = sTableConnectionString;

                                // Set to the selected S-57 GDB.
                                try
                                {
                                    // First throws when no relationship set has this connection
                                    // string, and the catch moves on to the next layer.
                                    // sConnectionString stays set, so later layers are still
                                    // compared with it.
                                    selectedS57GdbRelationship = S57GdbRelationships.Where(gdbRel => gdbRel.ConnectionString == sConnectionString).First();
                                }
                                catch (Exception ex)
                                {
                                    // Could not find the FREL table given the connection string.  FCs are probably
                                    // not being managed by a workspace.  This seems to happen when the project's
                                    // connection string and the path to where the FCs reside does not match.
                                    // Example: workspace is c:\users\root\mydata\geodatabase.gdb but the
                                    // project connstr is C:\Users\root\mydata\geodatabase.gdb
                                    continue;
                                }

                                // Try to get the associated FREL table.
                                if (!m_mapFRELTables.TryGetValue(sConnectionString, out frelTable))
                                {
                                    // In TestMode the dialog is not shown, but the method still
                                    // returns without creating anything.
                                    if (!FrameworkApplication.TestMode)
                                    {
                                        DialogManager.ShowMessageBox(
                                        string.Format(RelationshipManagerRes.FailedToGetFRELTable, sConnectionString),
                                        RelationshipManagerRes.Error, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                                    }

                                    return;
                                }
                            }
                            else if (sConnectionString != sTableConnectionString)
                            {
                                // Check to make sure that all layers selected are from the same workspace.
                                MessageBox.Show(RelationshipManagerRes.MultipleGeodatabaseError, RelationshipManagerRes.Error,
                                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);

                                // Returning here discards everything gathered so far, and insertOp
                                // is never executed.
                                return;
                            }

                            // Every layer that gets this far shares sConnectionString, so the
                            // first layer decides this test. If its workspace is not the target
                            // one, no layer adds candidates, the count stays 0, and the invalid
                            // selection message follows.
                            if (sConnectionString == sTargetConnectionString)
                            {
                                // Get a list of all OIDs of selected features for this feature layer.
                                List<long> listSelectedOIDs = new List<long>();
                                // Each selected OID is first checked against the relationships
                                // already known for this workspace, and only then read from the
                                // layer.
                                foreach (long lOID in iterMapSelection.Current.Value)
                                {
                                    // Determine if the OID of the selected feature is already a Master and/or Slave of a relationship.
                                    bool bAlreadyChild = false;
                                    foreach (S57Master itS57Master in selectedS57GdbRelationship.Masters)
                                    {
                                        // An OID that is already a Master is reused as it is, so
                                        // new Slaves can be linked to an existing Master without
                                        // reading the feature again.
                                        if (itS57Master.TableName == mapTableName &&
                                            itS57Master.OID == lOID)
                                        {
                                            bAlreadyChild = true;
                                            listSelectedMasters.Add(itS57Master);
                                            break;
                                        }
                                        // An OID already linked as a Slave is flagged and joins no
                                        // list, so it can't be linked a second time.
                                        foreach (S57RelationshipChild itS57MasterChild in itS57Master.Slaves)
                                        {
                                            if (itS57MasterChild.TableName == mapTableName && itS57MasterChild.OID == lOID)
                                            {
                                                bAlreadyChild = true;
                                                break;
                                            }
                                        }

                                        if (!bAlreadyChild)
                                        {
                                            foreach (S57RelationshipChild itS57MasterChild in itS57Master.CandidateSlaves)
                                            {
                                                if (itS57MasterChild.TableName == mapTableName && itS57MasterChild.OID == lOID)
                                                {
                                                    bAlreadyChild = true;
                                                    // A candidate that already has a Parent is flagged
                                                    // but not added, which keeps it out of the matching
                                                    // pass.
                                                    if (null == itS57MasterChild.Parent)
                                                    {
                                                        listSelectedCandidateSlaves.Add(itS57MasterChild);
                                                    }
                                                    break;
                                                }
                                            }
                                        }

                                        // As soon as we found the OID we can exit the loop (based on Master).
                                        if (bAlreadyChild)
                                        {
                                            // The first Master whose records mention the OID ends
                                            // the search, and later Masters are not checked.
                                            break;
                                        }
                                    }

                                    // Make sure we iterate through all of the selections.
                                    if (!bAlreadyChild)
                                    {
                                        // Only OIDs that no known Master mentions are read from
                                        // the layer below.
                                        listSelectedOIDs.Add(lOID);
                                    }
                                }

                                // Add into the list
                                if (listSelectedOIDs.Count > 0)
                                {
                                    QueryFilter querySelectedSet = new QueryFilter();
                                    // The search is limited to these OIDs, so the cursor returns
                                    // only the features still to be classified.
                                    querySelectedSet.ObjectIDs = listSelectedOIDs;

                                    // Get MSCAT config (only once)
                                    if (msConfig == null)
                                    {
                                        // All accepted layers share one workspace, so the
                                        // configuration read from this table also serves the rest;
                                        // a null result ends the whole method.
                                        msConfig = MasterSlaveConfiguration.GetInstance(table);
                                        if (msConfig == null)
                                        {
                                            MessageBox.Show(string.Format(RelationshipManagerRes.InvalidNauticalWorkspace, sConnectionString), RelationshipManagerRes.Error,
                                                System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                                            return;
                                        }
                                    }

                                    // Get all of the subtypes for this particular layer.
                                    IReadOnlyList<Subtype> subtypes = featureLayer.GetFeatureClass()?.GetDefinition()?.GetSubtypes();
                                    // A layer without subtypes is skipped because both record
                                    // types need a subtype name; the finally block still disposes
                                    // the datastore.
                                    if (subtypes == null || subtypes.Count == 0)
                                    {
                                        continue;
                                    }

                                    using (RowCursor rowCursor = featureLayer.Search(querySelectedSet))
                                    {
                                        // The null test lets the loop end quietly if Search gives
                                        // no cursor.
                                        while (rowCursor != null && rowCursor.MoveNext())
                                        {
                                            // Each Feature is disposed at the end of this block;
                                            // the record keeps the geometry returned by GetShape.
                                            using (Feature feature = rowCursor.Current as Feature)
                                            {
                                                // Get the FCSubtype from the featureclass
                                                int iFCSubtype = (int)feature["FCSubtype"];

                                                // Get the RIND value for this type (FCSubtype)
                                                MasterSlaveConfiguration.RIND r = msConfig.GetRIND(mapTableName, iFCSubtype);

                                                // GetRIND sorts the feature by table name and
                                                // FCSubtype, and a feature that is neither Master
                                                // nor Slave is left out. In both records a null
                                                // IS_CONFLATE counts as 0. The subtype name comes
                                                // from the first subtype whose code equals
                                                // FCSubtype; if no code matches, FirstOrDefault
                                                // gives null and GetName throws.
                                                if (r == MasterSlaveConfiguration.RIND.Master)
                                                {
                                                    // Master
                                                    S57Master s57Master = new S57Master()
                                                    {
                                                        FCSubtype = iFCSubtype,
                                                        CompilationScale = Convert.ToUInt32(feature["PLTS_COMP_SCALE"]),
                                                        FeatureMapMember = iterMapSelection.Current.Key,
                                                        GUID = feature.GetGlobalID(),
                                                        TableName = mapTableName,
                                                        OID = feature.GetObjectID(),
                                                        IsConflate = (((int?)feature["IS_CONFLATE"]) ?? 0) == 1, // handle nullable column
                                                        LNAM = (string)feature["LNAM"],
                                                        Subtype = (from subtype in subtypes where subtype.GetCode() == (int)feature["FCSubtype"] select subtype).FirstOrDefault().GetName(),
                                                        NISProductType = Convert.ToUInt32(feature["NIS_PRODUCTS"]),
                                                        ParentS57GdbRelationships = selectedS57GdbRelationship,
                                                        Geometry = feature.GetShape()
                                                    };

                                                    listSelectedMasters.Add(s57Master);
                                                }
                                                else if (r == MasterSlaveConfiguration.RIND.Slave)
                                                {
                                                    // Slave
                                                    S57RelationshipChild s57Slave = new S57RelationshipChild()
                                                    {
                                                        AllowedSlave = true,
                                                        TableName = mapTableName,
                                                        FCSubtype = iFCSubtype,
                                                        Subtype = (from subtype in subtypes where subtype.GetCode() == (int)feature["FCSubtype"] select subtype).FirstOrDefault().GetName(),
                                                        FeatureMapMember = featureLayer,
                                                        GUID = feature.GetGlobalID(),
                                                        OID = feature.GetObjectID(),
                                                        CompilationScale = Convert.ToUInt32(feature["PLTS_COMP_SCALE"]),
                                                        IsConflate = (((int?)feature["IS_CONFLATE"]) ?? 0) == 1, // handle nullable column
                                                        LNAM = (string)feature["LNAM"],
                                                        NISProductType = Convert.ToUInt32(feature["NIS_PRODUCTS"]),
                                                        ParentS57GdbRelationships = selectedS57GdbRelationship,
                                                        Geometry = feature.GetShape()
                                                    };
                                                    // Every Slave read here is marked AllowedSlave and
                                                    // enters the matching pass.
                                                    listSelectedCandidateSlaves.Add(s57Slave);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        finally
                        {
                            if (ds != null)
                            {
                                ds.Dispose();
                            }
                        }
                    }
                }
            }

            // Each candidate Slave needs exactly one intersecting selected Master. Example: a
            // Slave intersecting Masters A and B takes A first, is marked ambiguous at B, and gets
            // no pair. With a third intersecting Master it would be added to listAmbiguousSlaves a
            // second time.
            foreach (S57RelationshipChild s57Slave in listSelectedCandidateSlaves)
            {
                S57Master s57Master = null;

                bool lAmbiguous = false;
                foreach (S57Master selectedMaster in listSelectedMasters)
                {
                    if (GeometryEngine.Instance.Intersects(selectedMaster.Geometry, s57Slave.Geometry))
                    {
                        if(s57Master != null)
                        {
                            lAmbiguous = true;
                            listAmbiguousSlaves.Add(s57Slave);
                        }
                        else
                        {
                            s57Master = selectedMaster;
                        }
                    }
                }

                // A Slave that intersects no selected Master is dropped without being counted
                // anywhere.
                if (!lAmbiguous && s57Master != null)
                {
                    // Suppose AreSameScaleBand(22000, 90000) is false for a Slave at 22000 and a
                    // Master at 90000. The pair still goes ahead if the Slave is conflate, since
                    // 22000 < 90000. If only the Master is conflate, or neither is, the pair
                    // counts as a mismatch.
                    if (!s57CompilationScale.AreSameScaleBand(s57Slave.CompilationScale, s57Master.CompilationScale))
                    {
                        if (!((s57Slave.IsConflate && s57Slave.CompilationScale < s57Master.CompilationScale)
                            || (s57Master.IsConflate && s57Master.CompilationScale < s57Slave.CompilationScale)))
                        {
                            iScaleBandMismatchCount++;
                            // The rejected pair only raises the counter, and its Slave gets no
                            // relationship.
                            continue;
                        }
                    }
                    listNewRelationshipsToCreate.Add(new Tuple<S57Master, S57RelationshipChild, RowToken>(s57Master, s57Slave, null));
                }
            }

            // When no pair survives, the message is chosen in order: scale mismatch if any pair
            // failed on scale, otherwise invalid selection.
            if (listNewRelationshipsToCreate.Count > 0)
            {
                insertOp.Name = RelationshipManagerRes.CreateStructureEquipment;
                // This resets some of the sub-tasks.
                insertOp.SetOnUndone(() => { ResetAfterUndo(); });
                // These callbacks are tied to undoing and redoing the whole operation, not to
                // single rows.
                insertOp.SetOnRedone(() => { ResetAfterRedo(); });

                // An index loop is used so each tuple can be replaced in place once its token
                // exists.
                for (int i = 0; i < listNewRelationshipsToCreate.Count; i++)
                {
                    Tuple<S57Master, S57RelationshipChild, RowToken> itRelationshipToken = listNewRelationshipsToCreate[i];
                    S57Master itMasterRelationshipToken = itRelationshipToken.Item1;
                    S57RelationshipChild itSlaveRelationshipToken = itRelationshipToken.Item2;

                    Dictionary<string, object> rowAttributes = new Dictionary<string, object>();
                    // Every row gets the same RIND value; SRC fields come from the Master and DEST
                    // fields from the Slave.
                    rowAttributes.Add("RIND", 2);
                    rowAttributes.Add("SRC_UID", itMasterRelationshipToken.GUID);
                    rowAttributes.Add("SRC_FC", itMasterRelationshipToken.TableName);
                    rowAttributes.Add("SRC_SUB", itMasterRelationshipToken.Subtype);
                    rowAttributes.Add("SRC_LNAM", itMasterRelationshipToken.LNAM);
                    rowAttributes.Add("DEST_UID", itSlaveRelationshipToken.GUID);
                    rowAttributes.Add("DEST_FC", itSlaveRelationshipToken.TableName);
                    rowAttributes.Add("DEST_SUB", itSlaveRelationshipToken.Subtype);
                    rowAttributes.Add("DEST_LNAM", itSlaveRelationshipToken.LNAM);
                    // Scale, conflate flag and products come only from the Master, so a pair let
                    // through by the conflate rule stores the Master's scale.
                    rowAttributes.Add("PLTS_COMP_SCALE", itMasterRelationshipToken.CompilationScale);
                    // The boolean is stored as 1 or 0.
                    rowAttributes.Add("IS_CONFLATE", Convert.ToInt32(itMasterRelationshipToken.IsConflate));
                    rowAttributes.Add("NIS_PRODUCTS", itMasterRelationshipToken.NISProductType);

                    // Create only queues the row; nothing is written to frelTable until Execute
                    // runs.
                    RowToken insertFRELToken = insertOp.Create(frelTable, rowAttributes);

                    // Tuples are immutable, so a new tuple replaces the old one to hold the token.
                    listNewRelationshipsToCreate[i] = new Tuple<S57Master, S57RelationshipChild, RowToken>(itRelationshipToken.Item1, itRelationshipToken.Item2, insertFRELToken);
                }

                // Call the execute method.
                if (!insertOp.Execute())
                {
                    // Send an error to the users or log an error.
                    if (!insertOp.IsCancelled && !FrameworkApplication.TestMode)
                    {
                        // The dialog appears only when the failure was not a cancel and TestMode
                        // is off; in every other case bCancelled is set instead.
                        DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorAddEquipment, RelationshipManagerRes.Error,
                            System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    }
                    else
                    {
                        bCancelled = true;
                    }
                    return;
                }
            }
            else if (iScaleBandMismatchCount > 0)
            {
                if (!FrameworkApplication.TestMode)
                {
                    DialogManager.ShowMessageBox(RelationshipManagerRes.CreateMasterSlaveMismatchScale, RelationshipManagerRes.Error,
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
            }
            else
            {
                if (!FrameworkApplication.TestMode)
                {
                    DialogManager.ShowMessageBox(RelationshipManagerRes.CreateMasterSlaveInvalidSelection, RelationshipManagerRes.Error,
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
            }
        }
    }
}
