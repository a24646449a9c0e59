/*
 * Adds the selected map features and table rows to the currently selected nautical collection by
 * inserting one relationship row per new member into the FREL table. Each selected layer or
 * standalone table is filtered by dataset or table name, by required fields and by connection
 * string. The selected OIDs are then queried, and rows with no LNAM, the collection's own LNAM, an
 * existing member's LNAM or an incompatible compilation scale are left out. All inserts, plus an
 * optional Modify of the collection row, run in one EditOperation. Only after that commits are the
 * new children given their relationship OIDs and added to Members.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Maritime.Resources;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    internal partial class RelationshipManagerVM : DockPane, IDisposable
    {
	    /// <summary>
	    /// async void, so callers cannot await it; it only triggers a relationship refresh with
	    /// true.
	    /// </summary>
	    internal async void CreateCollectionAsync()
	    {
		    await RefreshRelationshipsAsync(true);
	    }

			/// <summary>
			/// bNewCollection changes the commit threshold: a new collection needs at least two
			/// created relationships, an existing one needs one, and for a new collection a
			/// too-small selection shows no message.
			/// </summary>
			internal async Task AddToSelectedCollectionAsync(bool bNewCollection)
	    {
					// Add newly created relationships to the member list and increase the count
		    S57Collection collection = Collections[SelectedCollectionIndex];
		    var sConnectionString = collection.ParentS57GdbRelationships?.ConnectionString;
		    // The FREL table is found by the collection's connection string; without it nothing
		    // can be inserted, so the method ends before any edit is queued.
		    if (!m_mapFRELTables.TryGetValue(sConnectionString, out Table frelTable))
		    {
			    if (!FrameworkApplication.TestMode)
				    DialogManager.ShowMessageBox(
					    string.Format(RelationshipManagerRes.FailedToGetFRELTable, sConnectionString),
					    ArcGIS.Desktop.Internal.Maritime.Resources.RelationshipManagerRes.Error, MessageBoxButton.OK,
					    MessageBoxImage.Error);
			    return;
			}

		    // iConflatedCount counts conflated rows queued in this call, and uiInUseScale holds
		    // the largest of their scales, with 0 meaning none yet.
		    int iConflatedCount = 0;
		    int iRelationshipCreationCount = 0;
		    UInt32 uiInUseScale = 0;

		    // Token and child are paired because the token's ObjectID is only usable after Execute
		    // commits.
		    List<Tuple<RowToken, S57RelationshipChild>> newMemberList = new List<Tuple<RowToken, S57RelationshipChild>>();
		    bool bEditCommitted = false;
		    // One operation holds every Create and the collection Modify, so they commit or fail
		    // together.
		    EditOperation insertOp = new EditOperation();
		    using (Datastore frelDatastore = frelTable.GetDatastore())
		    {
			    SQLSyntax sqlSyntax = (frelDatastore as Geodatabase)?.GetSQLSyntax();

			    // Create relationships as required and add to collection
			    foreach (var kvp in m_mapSelection)
			    {
				    Table targetFeatureTable = null;
				    // Discard slave FCs that are not in the GDB from which the FREL was loaded
				    if (kvp.Key is FeatureLayer layer)
				    {
					    targetFeatureTable = layer.GetTable();
					    FeatureDataset dataset = layer.GetFeatureClass()?.GetFeatureDataset();
					    // Check for presence of Nautical Collections layer
					    if (dataset is null)
						    continue;
					    // Only the unqualified part of the qualified dataset name is compared,
					    // without regard to case, so a layer is kept only inside a NAUTICAL
					    // feature dataset.
					    var (databaseName, catalogSchemaName, tableName) = sqlSyntax.ParseTableName(dataset.GetName());
					    if (tableName.ToUpper() != "NAUTICAL")
						    continue;
				    }
				    else if (kvp.Key is StandaloneTable table)
				    {
					    targetFeatureTable = table.GetTable();
					    // Standalone tables are kept only if their name ends with
					    // PLTS_COLLECTIONS, ignoring case.
					    if (targetFeatureTable is null || !targetFeatureTable.GetName().ToUpper().EndsWith("PLTS_COLLECTIONS"))
						    continue;
				    }

				    if (targetFeatureTable is null)
					    continue;
				    TableDefinition targetFeatureTableDefn = targetFeatureTable.GetDefinition();
				    // Don't use the target feature table if one of the following is TRUE:
				    // 1) It doesn't have an LNAM field.
				    // 2) It doesn't have an OID field.
				    // 3) It doesn't have a Global ID field.
				    // 4) It doesn't have a subtype field.
				    // 5) The connection string of the target feature table doesn't match that of the source.
				    if (targetFeatureTableDefn.FindField("LNAM") < 0 ||
				        targetFeatureTableDefn.GetObjectIDField().Length == 0 ||
				        targetFeatureTableDefn.GetGlobalIDField().Length == 0 ||
				        targetFeatureTableDefn.GetSubtypeField().Length == 0)
					    continue;

				    string targetDataset = "";
				    using (var datastore = targetFeatureTable.GetDatastore())
				    {
					    // The unqualified table name is later written as DEST_FC and as the
					    // child's TableName.
					    targetDataset = datastore.GetSQLSyntax().ParseTableName(targetFeatureTable.GetName()).Item3;
					    // Targets from another connection than the collection's are skipped, so a
					    // relationship never spans databases.
					    if (MaritimeUtilities.TrimConnectionString(datastore.GetConnectionString()) !=
					        collection.ParentS57GdbRelationships.ConnectionString)
						    continue;
				    }

				    IReadOnlyList<Subtype> targetFeatureTableSubtypes = targetFeatureTableDefn.GetSubtypes();
				    // Builds an OID list filter; selected OIDs 5, 9 and 12 give "<OID field> IN
				    // (5,9,12)".
				    string sWhereClause =
					    $"{targetFeatureTableDefn.GetObjectIDField()} IN (";
				    bool bFirst = true;
				    foreach (int iSelectedOID in kvp.Value)
				    {
					    if (!bFirst)
					    {
						    sWhereClause += $",{iSelectedOID}";
					    }
					    else
					    {
						    bFirst = false;
						    sWhereClause += $"{iSelectedOID}";
					    }
				    }

				    sWhereClause += ")";

				    var queryFilter = new QueryFilter()
				    {
					    WhereClause = sWhereClause,
					    SubFields = $"{targetFeatureTableDefn.GetObjectIDField()}, {targetFeatureTableDefn.GetGlobalIDField()}, " +
					                $"{targetFeatureTableDefn.GetSubtypeField()}, LNAM, {Constants.CompScaleField}, {Constants.IsConflateField}"
				    };
				    // The shape field is fetched only for feature classes, because the child's
				    // Geometry is read from it further down.
				    if (targetFeatureTableDefn is FeatureClassDefinition fcFD)
				    {
					    queryFilter.SubFields += $", {fcFD.GetShapeField()}";
				    }

				    using (var cursor = targetFeatureTable.Search(queryFilter))
				    {
					    while (cursor.MoveNext())
					    {
						    using Row selectedRow = cursor.Current;
						    var selectedLNAM = (string)selectedRow["LNAM"];
						    if (selectedLNAM is null || selectedLNAM.Length == 0)
							    continue;
						    if (collection.LNAM == selectedLNAM)
							    continue;
						    // Members holds only members present before this call, so the check
						    // compares against those.
						    bool bIsDuplicate = false;
						    foreach (var child in collection.Members)
						    {
							    if (child.LNAM == selectedLNAM)
							    {
								    bIsDuplicate = true;
								    break;
							    }
						    }

						    if (bIsDuplicate)
							    continue;
						    // The default compilation scale comes from the shared instance; the
						    // row's own value replaces it when it converts to UInt32, and any
						    // conversion failure keeps the default.
						    var instance = await S57CompilationScale.GetInstanceAsync();
						    UInt32 uiScale = (uint)instance.CompilationScale;
						    try
						    {
							    uiScale = Convert.ToUInt32(selectedRow[Constants.CompScaleField]);
						    }
						    catch { }
						    // A null conflate value counts as not conflated.
						    Boolean isConflated = ((int?)selectedRow[Constants.IsConflateField]).GetValueOrDefault() == 1;
						    if (isConflated)
						    {
							    uiInUseScale = Math.Max(uiInUseScale, uiScale);
							    iConflatedCount++;
						    }

						    // Outside the collection's scale band a row is allowed only when
						    // conflated and its scale is not below the collection's: a conflated
						    // 45000 feature passes against a 22000 collection, while a
						    // non-conflated one fails.
						    if (!instance.AreSameScaleBand(uiScale, collection.CompilationScale))
						    {
							    if (!isConflated || uiScale < collection.CompilationScale)
							    {
								    if (!FrameworkApplication.TestMode)
									    DialogManager.ShowMessageBox(
										    $"Cannot add {(isConflated ? "conflated feature " : "")}'{selectedLNAM}' with compilation scale {uiScale} to collection with compilation scale {collection.CompilationScale}!",
										    ArcGIS.Desktop.Internal.Maritime.Resources.RelationshipManagerRes.Error, MessageBoxButton.OK,
										    MessageBoxImage.Error);
								    // Returning here discards every Create already queued, since
								    // Execute never runs.
								    return;
								}
						    }

						    Dictionary<string, object> attributes = new Dictionary<string, object>();
						    attributes.Add("RIND", 3);
						    attributes.Add("SRC_UID", collection.GUID);
						    attributes.Add("SRC_FC", collection.TableName);
						    attributes.Add("SRC_SUB", collection.Subtype);
						    attributes.Add("SRC_LNAM", collection.LNAM);
						    attributes.Add("DEST_UID", (string) selectedRow[targetFeatureTableDefn.GetGlobalIDField()]);
						    attributes.Add("DEST_FC", targetDataset);
						    // The subtype name is looked up from the row's subtype code and is
						    // null when no subtype matches.
						    string destSubtype = targetFeatureTableSubtypes.Where(subtype =>
							    subtype.GetCode() == (Int32)selectedRow[targetFeatureTableDefn.GetSubtypeField()])
							    .FirstOrDefault()?.GetName();
						    attributes.Add("DEST_SUB", destSubtype);
						    attributes.Add("DEST_LNAM", selectedLNAM);
						    attributes.Add(Constants.CompScaleField, uiScale);
						    attributes.Add(Constants.IsConflateField, Convert.ToInt32(isConflated));
						    attributes.Add("NIS_PRODUCTS", 1);
						    // Create only queues the insert; the returned token gets its ObjectID
						    // on commit.
						    RowToken token = insertOp.Create(frelTable, attributes);
						    S57RelationshipChild newChild = new S57RelationshipChild()
						    {
							    ParentS57GdbRelationships = collection.ParentS57GdbRelationships,
							    Parent = collection,
							    NISProductType = 1,
							    FCSubtype = (Int32) selectedRow["FCSubtype"],
							    FeatureMapMember = kvp.Key,
							    GUID = Guid.Parse((string) selectedRow[targetFeatureTableDefn.GetGlobalIDField()]),
							    LNAM = selectedLNAM, OID = (Int32) selectedRow[targetFeatureTableDefn.GetObjectIDField()],
							    Subtype = destSubtype, TableName = targetDataset,
							    CompilationScale = uiScale,
						    };
						    newChild.IsConflate = isConflated;
						    if (targetFeatureTableDefn is FeatureClassDefinition fcDefn)
						    {
							    newChild.Geometry =
								    (Geometry) selectedRow[fcDefn.GetShapeField()];
						    }

						    newMemberList.Add(new Tuple<RowToken, S57RelationshipChild>(token, newChild));
						    iRelationshipCreationCount++;
						    selectedLNAM = null;
					    }
				    }
			    }
		    }

		    // For example, a new collection with one valid selected feature falls to the else
		    // branch, and nothing is written.
		    if (iRelationshipCreationCount > 1 || (!bNewCollection && iRelationshipCreationCount > 0))
		    {
			    // Without a known collection table the collection row is not modified, but the
			    // relationship inserts still execute.
			    if (m_mapCollectionTables.TryGetValue(sConnectionString, out Table nauTable))
			    {
				    // Every commit sets the field returned by GetVerifiedField to 0 on the
				    // collection row.
				    string collNameField = MaritimeUtilities.GetVerifiedField(nauTable);
				    Dictionary<string, object> attributes = new Dictionary<string, object>()
					    { { collNameField, 0 } };
				    if (bNewCollection)
				    {
					    // For a new collection the scale is only raised when more than one added
					    // feature is conflated; two conflated features at 12000 and 22000 set the
					    // collection to 22000 and mark it conflated.
					    if (iConflatedCount > 1)
					    {
						    // New collection requires a scale update for added features
						    if (uiInUseScale > 0)
						    {
							    attributes[Constants.CompScaleField] = uiInUseScale;
							    attributes[Constants.IsConflateField] = 1;
						    }
					    }
				    }
				    else
				    {
					    // For an existing collection its own scale joins the maximum once any
					    // added feature is conflated; with none, uiInUseScale stays 0 and the
					    // scale is left alone.
					    if (iConflatedCount > 0)
						    uiInUseScale = Math.Max(uiInUseScale, collection.CompilationScale);
					    // New collection requires a scale update for the original collection and the added features
					    int iExistingConflatedCount = 0;
					    foreach (var child in collection.Members)
					    {
						    if (child.IsConflate)
							    iExistingConflatedCount++;
					    }

					    // For example, one existing conflated member plus one added conflated
					    // feature at 45000 on a 22000 collection gives 45000 and a total of 2, so
					    // the collection takes 45000.
					    if (uiInUseScale > 0 && iExistingConflatedCount + iConflatedCount > 1)
					    {
						    attributes[Constants.CompScaleField] = uiInUseScale;
						    if (!collection.IsConflate)
							    attributes[Constants.IsConflateField] = 1;
					    }
				    }

				    insertOp.Modify(nauTable, collection.OID, attributes);
			    }

			    try
			    {
				    SetBusy(true);
				    // Execute returns false on failure or user cancel; a cancel shows no message.
				    bool bSuccessful = insertOp.Execute();
				    if (!bSuccessful)
				    {
						iRelationshipCreationCount = 0;
						if (!insertOp.IsCancelled && !FrameworkApplication.TestMode)
						    DialogManager.ShowMessageBox(RelationshipManagerRes.ErrorAddMember,
								    RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
						return;
					}

				    bEditCommitted = true;
			    }
			    catch (Exception ex)
			    {
				    // After an exception bEditCommitted stays false, so the member tree is not
				    // changed.
				    MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
			    }
			    finally
			    {
				    // Runs on every path out of the try, including the early return after a failed
				    // Execute.
				    SetBusy(false);
			    }
		    }
		    else
		    {
					// In this branch Execute never runs, so any queued Creates are dropped.
					iRelationshipCreationCount = 0;
					if (!bNewCollection && !FrameworkApplication.TestMode)
				    DialogManager.ShowMessageBox(RelationshipManagerRes.CreateCollectionInvalidSelection,
						    RelationshipManagerRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
		    }

		    // The tree is updated only when the edit committed; each new member takes the OID that
		    // the committed row token now holds.
		    if (bEditCommitted)
		    {
			    lock (_lockObj)
			    {
				    foreach (Tuple<RowToken, S57RelationshipChild> newMember in newMemberList)
				    {
					    newMember.Item2.RelationshipRowOID = newMember.Item1.ObjectID.Value;
					    collection.Members.Add(newMember.Item2);
				    }
				    // These flags are set only after a commit and after the new members are in
				    // place.
				    RelationshipCreationCount = iRelationshipCreationCount;
				    AddRelationshipCompleted = true;
			    }
		    }
	    }
	    }
}
