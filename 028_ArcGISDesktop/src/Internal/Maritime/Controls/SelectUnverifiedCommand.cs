/*
 * Selects every row or feature whose verified field is 0 or null, across each geodatabase behind
 * the active map's feature layers and standalone tables. A click clears the map selection and then
 * does all the work in one QueuedTask, with a cancelable progress dialog. The first pass records
 * each geodatabase by handle, caches its feature class and table definitions, and maps
 * "handle:name" keys to members already in the map. The second pass reads the verified field name
 * from a ProductDefinitions table. It then queries each definition that has that field, adds
 * missing layers or tables to the map, and adds the matching object IDs to the selection. Every
 * geodatabase collected is disposed in the finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Maritime.Resources;
using GdbField = ArcGIS.Core.Data.Field;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
	/// <summary>
	/// Framework button that runs the unverified-row selection for the active map view.
	/// </summary>
	internal class SelectUnverifiedCommand : ArcGIS.Desktop.Framework.Contracts.Button
	{
		public SelectUnverifiedCommand()
		{
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			// Always enabled; when no map view is active, OnClick returns without doing anything.
			Enabled = true;
		}

		/// <summary>
		/// The method is async void, so callers cannot await it. Awaiting the task inside the using
		/// block keeps the progress dialog alive until the queued work ends.
		/// </summary>
		protected override async void OnClick()
		{
			using (ProgressDialog oProgressDlg = new ProgressDialog(VerifiedRes.SelectingUnverified, VerifiedRes.Canceled, 100, false))
			{
				var oSource = new ArcGIS.Desktop.Framework.Threading.Tasks.CancelableProgressorSource(oProgressDlg);
				// Max is 100 because progress is reported below as a percentage of the definitions
				// processed.
				oSource.Max = 100;
				oProgressDlg.Show();

				Task task = QueuedTask.Run(() =>
				{
					// Keyed by Handle, so a geodatabase shared by several layers is kept once. It
					// is declared outside the try so the finally block can dispose everything
					// gathered, even after an exception.
					Dictionary<IntPtr, Geodatabase> geodatabases = new Dictionary<IntPtr, Geodatabase>();
					try
					{
						Map oMap = MapView.Active?.Map;
						if (oMap == null)
							return;

						// Cleared first because every later SetSelection call uses
						// SelectionCombinationMethod.Add.
						oMap.ClearSelection();

						IReadOnlyList<Layer> layers = oMap.GetLayersAsFlattenedList();
						IReadOnlyList<StandaloneTable> tables = oMap.GetStandaloneTablesAsFlattenedList();

						Dictionary<IntPtr, IReadOnlyList<FeatureClassDefinition>> fcDefs = new Dictionary<IntPtr, IReadOnlyList<FeatureClassDefinition>>();
						Dictionary<IntPtr, IReadOnlyList<TableDefinition>> tblDefs = new Dictionary<IntPtr, IReadOnlyList<TableDefinition>>();

						// Keys are the geodatabase handle as text, a colon, and the dataset name.
						// The second pass builds the same key to find an existing layer or table
						// for a dataset.
						Dictionary<string, MapMember> mapMemberLookup = new Dictionary<string, MapMember>();

						foreach (FeatureLayer oLayer in layers.OfType<FeatureLayer>())
						{
							// Stays IntPtr.Zero when the datastore is not a Geodatabase, so the
							// key then starts with "0:".
							IntPtr iGdbHandle = IntPtr.Zero;
							Geodatabase oGdb = oLayer.GetTable()?.GetDatastore() as Geodatabase;
							if (oGdb != null)
							{
								iGdbHandle = oGdb.Handle;
								geodatabases[iGdbHandle] = oGdb;

								(string name, string owner, string database) = oGdb.GetSQLSyntax().ParseTableName(oLayer.GetTable()?.GetName());

								// Definitions are fetched once per geodatabase. The owner parsed
								// from the first layer seen for that geodatabase decides the
								// filter: owner "GIS" keeps only names containing "GIS.".
								if (!fcDefs.ContainsKey(iGdbHandle))
								{
									fcDefs[iGdbHandle] = oGdb.GetDefinitions<FeatureClassDefinition>();
									if (owner.Length > 0)
										fcDefs[iGdbHandle] = fcDefs[iGdbHandle].Where(fcd => fcd.GetName().Contains(owner + ".")).ToList();
								}
								if (!tblDefs.ContainsKey(iGdbHandle))
								{
									tblDefs[iGdbHandle] = oGdb.GetDefinitions<TableDefinition>();
									if (owner.Length > 0)
										tblDefs[iGdbHandle] = tblDefs[iGdbHandle].Where(fcd => fcd.GetName().Contains(owner + ".")).ToList();
								}
							}

							FeatureClass oFC = oLayer.GetFeatureClass();
							if (oFC != null)
							{
								string key = iGdbHandle.ToString() + ":" + oFC.GetName();
								// The first map member found for a dataset wins; later duplicates
								// are ignored.
								if (!mapMemberLookup.ContainsKey(key))
									mapMemberLookup.Add(key, oLayer);
							}
						}
						// Standalone tables get the same geodatabase registration, definition
						// caching and lookup entry as feature layers.
						foreach (StandaloneTable oStalone in tables)
						{
							ArcGIS.Core.Data.Table oGdbTable = oStalone.GetTable();
							if (oGdbTable != null)
							{
								IntPtr iGdbHandle = IntPtr.Zero;
								Geodatabase oGdb = oGdbTable.GetDatastore() as Geodatabase;
								if (oGdb != null)
								{
									(string database, string owner, string name) = oGdb.GetSQLSyntax().ParseTableName(oGdbTable.GetName());

									iGdbHandle = oGdb.Handle;
									geodatabases[iGdbHandle] = oGdb;

									if (!fcDefs.ContainsKey(iGdbHandle))
									{
										fcDefs[iGdbHandle] = oGdb.GetDefinitions<FeatureClassDefinition>();
										if (owner.Length > 0)
											fcDefs[iGdbHandle] = fcDefs[iGdbHandle].Where(fcd => fcd.GetName().Contains(owner + ".")).ToList();
									}
									if (!tblDefs.ContainsKey(iGdbHandle))
									{
										tblDefs[iGdbHandle] = oGdb.GetDefinitions<TableDefinition>();
										if (owner.Length > 0)
											tblDefs[iGdbHandle] = tblDefs[iGdbHandle].Where(fcd => fcd.GetName().Contains(owner + ".")).ToList();
									}
								}

								string key = iGdbHandle.ToString() + ":" + oGdbTable.GetName();
								if (!mapMemberLookup.ContainsKey(key))
									mapMemberLookup.Add(key, oStalone);
							}
						}

						foreach (KeyValuePair<IntPtr, Geodatabase> Item in geodatabases)
						{
							Geodatabase oGdb = Item.Value;
							IntPtr iGdbHandle = Item.Key;

							ArcGIS.Core.Data.Table oModelNameTable = null;
							// Empty until it is resolved from ProductDefinitions at the first
							// definition processed; after that it is reused for the rest of this
							// geodatabase.
							string sVerifiedField = "";
							SQLSyntax oSQLSyntax = oGdb.GetSQLSyntax();

							IReadOnlyList<FeatureClassDefinition> fcdefs = new List<FeatureClassDefinition>();
							IReadOnlyList<TableDefinition> tdefs = new List<TableDefinition>();

							if (fcDefs.ContainsKey(iGdbHandle))
								fcdefs = fcDefs[iGdbHandle];
							if (tblDefs.ContainsKey(iGdbHandle))
								tdefs = tblDefs[iGdbHandle];

							// Progress is steps done over iTotal, times 100, rounded. For example,
							// 3 of 8 gives 37.5, which rounds to 38.
							int iTotal = fcdefs.Count + tdefs.Count;
							uint iStepValue = 0;

							// Set to false only when the feature class loop cannot open
							// ProductDefinitions, and then the table loop is skipped. With no
							// feature classes it stays true.
							bool bHasProductDefinitions = true;
							// Cancellation is checked before each geodatabase and before each
							// definition; a break here stops all remaining geodatabases.
							if (oSource.Progressor.CancellationToken.IsCancellationRequested)
								break;

							foreach (var fcDef in fcdefs)
							{
								if (oSource.Progressor.CancellationToken.IsCancellationRequested)
									break;

								string sClassName = fcDef.GetName();
								if (sVerifiedField.Length == 0)
								{
									(string database, string owner, string name) = oSQLSyntax.ParseTableName(sClassName);
									// ProductDefinitions is looked up under the same database and
									// owner as the first feature class.
									string sModelNameTable = oSQLSyntax.QualifyTableName(database, owner, "ProductDefinitions");
									try
									{
										// Open failures are swallowed, so a null table means
										// ProductDefinitions is unavailable.
										oModelNameTable = oGdb.OpenDataset<ArcGIS.Core.Data.Table>(sModelNameTable);
									}
									catch { }
									if (oModelNameTable == null)
									{
										bHasProductDefinitions = false;
										break;
									}

									bHasProductDefinitions = true;
									sVerifiedField = MaritimeUtilities.GetVerifiedField(oModelNameTable);
									oModelNameTable.Dispose();
									oModelNameTable = null;
									// With no verified field configured, the feature class loop
									// stops for this geodatabase.
									if (sVerifiedField.Length == 0)
										break;
								}

								GdbField oFieldDef = null;
								try
								{
									// Matched case-insensitively; classes without the field are
									// skipped entirely.
									oFieldDef = fcDef.GetFields().Where<GdbField>(oField => String.Equals(oField.Name, sVerifiedField, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
								}
								catch (GeodatabaseException we)
								{
									// Rethrown with the class name, then reported by the outer
									// catch as an error dialog.
									throw new GeodatabaseException("Failed to obtain fields from '" + fcDef.GetName() + "!", we);
								}

								if (oFieldDef != null)
								{
									ArcGIS.Core.Data.Table oTable = null;
									try
									{
										oTable = oGdb.OpenDataset<FeatureClass>(sClassName);
									}
									catch
									{
									}

									if (oTable != null)
									{
										QueryFilter oQF = new QueryFilter();
										oQF.SubFields = fcDef.GetObjectIDField() + "," + sVerifiedField;
										// Matches rows where the verified value is 0 or has never
										// been set.
										oQF.WhereClause = sVerifiedField + " = 0 OR " + sVerifiedField + " IS NULL";
										using (oTable)
										using (RowCursor oCursor = oTable.Search(oQF, true))
										{
											List<long> oids = new List<long>();
											while (oCursor != null && oCursor.MoveNext())
											{
												using (Feature oFeat = (Feature)oCursor.Current)
												{
													oids.Add(oFeat.GetObjectID());
												}
											}
											if (oids.Count > 0)
											{
												string key = iGdbHandle.ToString() + ":" + sClassName;

												// A class with unverified features but no layer in
												// the map gets a new layer from its dataset path. If
												// creation returns null, continue skips both the
												// selection and the progress step.
												if (!mapMemberLookup.ContainsKey(key))
												{
													Uri uri = oTable.GetPath();
														
													var layer = LayerFactory.Instance.CreateLayer<Layer>(new LayerCreationParams(uri), oMap);
														if (layer == null) continue;
													mapMemberLookup[key] = layer;

												}
												// Selection applies only when the lookup entry is a
												// FeatureLayer; other member types are passed over.
												var flayer = mapMemberLookup[key] as FeatureLayer;
												if (flayer != null)
												{
													// Made visible so the new selection shows in the
													// map.
													if (!flayer.IsVisible)
														flayer.SetVisibility(true);

													SelectionSetBuilder oSetBuilder = new SelectionSetBuilder();
													oSetBuilder.Add(mapMemberLookup[key], oids);
													oMap.SetSelection(oSetBuilder.ToPublicSelectionSet(), SelectionCombinationMethod.Add);
												}
											}
										}
										// Counted only when the dataset was opened, so progress
										// may stay below 100.
										iStepValue++;
										oSource.Progressor.Value = (uint)Math.Round(((double)iStepValue / iTotal) * 100);
									}
								}
							}

							if (bHasProductDefinitions)
							{
								foreach (var tdDef in tdefs)
								{
									if (oSource.Progressor.CancellationToken.IsCancellationRequested)
										break;

									string sClassName = tdDef.GetName();
									// Resolves the field here when the feature class loop did not,
									// for example when the geodatabase has no feature classes.
									if (sVerifiedField.Length == 0)
									{
										(string name, string owner, string database) = oSQLSyntax.ParseTableName(sClassName);
										string sModelNameTable = oSQLSyntax.QualifyTableName(name, owner, "ProductDefinitions");
										try
										{
											oModelNameTable = oGdb.OpenDataset<ArcGIS.Core.Data.Table>(sModelNameTable);
										}
										catch { }
										if (oModelNameTable == null)
											break;

										sVerifiedField = MaritimeUtilities.GetVerifiedField(oModelNameTable);
										oModelNameTable.Dispose();
										oModelNameTable = null;
										if (sVerifiedField.Length == 0)
											break;
									}

									GdbField oFieldDef = null;
									try
									{
										oFieldDef = tdDef.GetFields().Where<GdbField>(oField => String.Equals(oField.Name, sVerifiedField, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
									}
									catch (GeodatabaseException we)
									{
										throw new GeodatabaseException("Failed to obtain fields from '" + tdDef.GetName() + "!", we);
									}

									if (oFieldDef != null)
									{
										ArcGIS.Core.Data.Table oTable = null;
										try
										{
											oTable = oGdb.OpenDataset<ArcGIS.Core.Data.Table>(sClassName);
										}
										catch
										{
										}

										if (oTable != null)
										{
											QueryFilter oQF = new QueryFilter();
											oQF.SubFields = tdDef.GetObjectIDField() + "," + sVerifiedField;
											oQF.WhereClause = sVerifiedField + " = 0 OR " + sVerifiedField + " IS NULL";
											using (oTable)
											using (RowCursor oCursor = oTable.Search(oQF, true))
											{
												List<long> oids = new List<long>();
												while (oCursor != null && oCursor.MoveNext())
												{
													// Tables yield plain Row objects, so no cast to
													// Feature is made.
													using (Row oRow = oCursor.Current)
													{
														oids.Add(oRow.GetObjectID());
													}
												}
												if (oids.Count > 0)
												{
													string key = iGdbHandle.ToString() + ":" + sClassName;
													if (!mapMemberLookup.ContainsKey(key))
													{
														Uri uri = oTable.GetPath();

														// A missing table is added to the map as a
														// standalone table so its rows can be selected.
														var soloTable = StandaloneTableFactory.Instance.CreateStandaloneTable(uri, oMap);
														if (soloTable == null) continue;

														mapMemberLookup[key] = soloTable;
													}

													if (mapMemberLookup[key] is StandaloneTable)
													{
														SelectionSetBuilder oSetBuilder = new SelectionSetBuilder();
														oSetBuilder.Add(mapMemberLookup[key], oids);
														oMap.SetSelection(oSetBuilder.ToPublicSelectionSet(), SelectionCombinationMethod.Add);
													}
												}
											}
											iStepValue++;
											oSource.Progressor.Value = (uint)Math.Round(((double)iStepValue / iTotal) * 100);
										}
									}
								}
							}
						}
						fcDefs.Clear();
						tblDefs.Clear();

						// Checked after all geodatabases are processed; the information box is
						// suppressed in test mode.
						var selectionSet = oMap.GetSelection();
						if (selectionSet == null || selectionSet.Count == 0)
                        {
							if (!FrameworkApplication.TestMode)
								MessageBox.Show("No unverified features were found.", "Info", MessageBoxButton.OK, MessageBoxImage.Information);
						}
					}
					catch (Exception e)
					{
						// Any exception in the queued work ends the whole run and is shown as an
						// error dialog.
						MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
					}
					finally
					{
						// Runs on every exit path, including the early return when no map is
						// active (the dictionary is then empty).
						foreach (KeyValuePair<IntPtr, Geodatabase> Item in geodatabases)
						{
							Item.Value.Dispose();
						}
						geodatabases.Clear();
					}
				}, oSource.Progressor);
				await task;
			}
		}
		/// <summary>
		/// Only acts in test mode; because OnClick is async void, this returns before the work
		/// completes.
		/// </summary>
		internal void MockClick()
		{
			if (FrameworkApplication.TestMode)
				OnClick();
		}
	}
}
