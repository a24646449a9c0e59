/*
 * Backs a dock pane that builds a composed surface from an ordered list of datasets taken from the
 * active source's catalog table. Datasets enter SortedDatasets from a where clause in
 * PullSubsetsFromExplore or from a saved model file. They are then reordered by drag and drop, by
 * the up/down commands, or by attribute sort rules. Each reorder is written back two ways: as
 * cd_draworder values on the catalog rows, and as a comma-separated lock-raster list on a mosaic
 * layer. Both layers sit under a group layer named by the ComposeSurface resource. Geodatabase and
 * layer work runs inside QueuedTask.Run, and most entry points catch exceptions, show a message
 * box and write the event log.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Mapping;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using MDockPane = ArcGIS.Desktop.Framework.Contracts.DockPane;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Bathymetry.Controls
{
	internal class ComposeSurfaceVM : MDockPane, IDisposable
	{
		/// <summary>
		/// Source currently shown by the pane; UpdateBISSourceAsync copies it from the explore
		/// pane's field of the same name, and nearly every method returns early while it is null.
		/// </summary>
		internal BISSource m_activeBISSource;
		/// <summary>
		/// Keeps each source's rule list so that switching sources and back restores the rules that
		/// were built for it. UpdateBISSourceAsync stores the outgoing list here before it swaps
		/// RuleCollection.
		/// </summary>
		private Dictionary<BISSource, ObservableCollection<RuleVM>> m_mapBISSourceToRuleCollection;

		/// <summary>
		/// Pairs of (field name, display name) for the catalog fields a rule may sort on, rebuilt
		/// by RefreshRuleFieldsAsync. Loaded rules are kept only if their (name, alias) pair equals
		/// one of these by value.
		/// </summary>
		internal List<Tuple<string, string>> m_ruleFields;
		/// <summary>
		/// Folder of the last opened or saved model, handed to the options dialog as its starting
		/// folder.
		/// </summary>
		private string m_sModelPath;
		/// <summary>
		/// True after a manual reorder and false after rules are applied. SaveModelFileAsync writes
		/// no rules while it is true, so a reopened model keeps the hand-made order instead of
		/// re-sorting.
		/// </summary>
		private bool m_bManuallySorted;

		private System.Windows.Visibility m_datasetTabVisibility = System.Windows.Visibility.Collapsed;
		private System.Windows.Visibility m_mainPaneGroupsVisibility = System.Windows.Visibility.Collapsed;

		private ObservableCollection<TabHeader> m_tabCollection;
		public ObservableCollection<TabHeader> TabCollection
		{
			get { return this.m_tabCollection; }
			set { SetProperty(ref this.m_tabCollection, value, () => TabCollection); }
		}

		private TabHeader _activeTab;
		public TabHeader ActiveTab
		{
			get { return _activeTab; }
			set
			{
				SetProperty(ref _activeTab, value, () => ActiveTab);
				// Shows the dataset-tab content only while the tab whose text equals the Datasets
				// resource is active; any other tab collapses it.
				DatasetTabVisibility = _activeTab.Text.Equals(Resources.ComposeSurfaceRes.Datasets) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
			}
		}

		private ObservableCollection<DragableDataset> m_sortedDatasets;
		public ObservableCollection<DragableDataset> SortedDatasets
		{
			get
			{
				return m_sortedDatasets;
			}
			set
			{
				SetProperty(ref m_sortedDatasets, value, () => SortedDatasets);
			}
		}

		public System.Windows.Visibility DatasetTabVisibility
		{
			get
			{
				return m_datasetTabVisibility;
			}
			set
			{
				SetProperty(ref m_datasetTabVisibility, value, () => DatasetTabVisibility);
			}
		}

		private string m_sModelName;
		public string ModelName
		{
			get
			{
				return m_sModelName;
			}
			set
			{
				SetProperty(ref m_sModelName, value, () => ModelName);
			}
		}

		private string m_sModelDesc;
		public string ModelDesc
		{
			get
			{
				return m_sModelDesc;
			}
			set
			{
				SetProperty(ref m_sModelDesc, value, () => ModelDesc);
			}
		}

		private ObservableCollection<RuleVM> m_ruleCollection;
		public ObservableCollection<RuleVM> RuleCollection
		{
			get
			{
				return m_ruleCollection;
			}
			set
			{
				SetProperty(ref m_ruleCollection, value, () => RuleCollection);
			}
		}

		private System.Windows.Visibility m_composeMessageVisibility;
		public System.Windows.Visibility ComposeMessageVisibility
		{
			get { return m_composeMessageVisibility; }
			set { SetProperty(ref m_composeMessageVisibility, value, () => ComposeMessageVisibility); }
		}

		public System.Windows.Visibility MainPaneGroupsVisibility
		{
			get { return m_mainPaneGroupsVisibility; }
			set { SetProperty(ref m_mainPaneGroupsVisibility, value, () => MainPaneGroupsVisibility); }
		}

		private System.Windows.Visibility m_addGroupLayerVisibility;
		public System.Windows.Visibility AddGroupLayerVisibility
		{
			get { return m_addGroupLayerVisibility; }
			set
			{
				SetProperty(ref m_addGroupLayerVisibility, value, () => AddGroupLayerVisibility);
				// Changing the group-layer prompt changes whether a model can be removed, so the
				// framework condition is refreshed here.
				UpdateRemoveModelEnabled();
			}
		}

		private System.Windows.Visibility m_unsavedVisibility;
		public System.Windows.Visibility UnsavedVisibility
		{
			get { return m_unsavedVisibility; }
			set { SetProperty(ref m_unsavedVisibility, value, () => UnsavedVisibility); }
		}

		private bool m_autoApply;
		public bool AutoApply
		{
			get { return m_autoApply; }
			set
			{
				SetProperty(ref m_autoApply, value, () => AutoApply);
				// Switching AutoApply on while an apply is pending starts the apply without
				// awaiting it and clears the pending flag. Restoring AutoApply in the finally
				// blocks of the open methods can therefore trigger an apply.
				if (m_autoApply && ApplyEnabled)
				{
					_ = ApplyRulesAsync();
					ApplyEnabled = false;
				}
			}
		}

		private bool m_applyEnabled;
		public bool ApplyEnabled
		{
			get { return m_applyEnabled; }
			set { SetProperty(ref m_applyEnabled, value, () => ApplyEnabled); }
		}

		private bool m_clearEnabled;
		public bool ClearEnabled
		{
			get { return m_clearEnabled; }
			set { SetProperty(ref m_clearEnabled, value, () => ClearEnabled); }
		}

		private bool m_saveRulesEnabled;
		public bool SaveRulesEnabled
		{
			get { return m_saveRulesEnabled; }
			set { SetProperty(ref m_saveRulesEnabled, value, () => SaveRulesEnabled); }
		}

		private bool m_saveModelEnabled;
		public bool SaveModelEnabled
		{
			get { return m_saveModelEnabled; }
			set { SetProperty(ref m_saveModelEnabled, value, () => SaveModelEnabled); }
		}

		private bool m_noDuplicateRules = true;
		public bool NoDuplicateRules
		{
			get { return m_noDuplicateRules; }
			set { SetProperty(ref m_noDuplicateRules, value, () => NoDuplicateRules); }
		}

		/// <summary>
		/// Starts with a Sorting tab and a Datasets tab, an empty dataset list and rule list, and
		/// the NewModel resource as the model name.
		/// </summary>
		public ComposeSurfaceVM()
		{
			TabCollection = new ObservableCollection<TabHeader>()
			{
				new TabHeader(Resources.ComposeSurfaceRes.Sorting, Resources.ComposeSurfaceRes.SortingTooltip),
				new TabHeader(Resources.ComposeSurfaceRes.Datasets, Resources.ComposeSurfaceRes.DatasetsTooltip)
			};

			SortedDatasets = new ObservableCollection<DragableDataset>();

			m_sModelName = Resources.ComposeSurfaceRes.NewModel;
			m_sModelDesc = "";
			m_sModelPath = "";

			RuleCollection = new ObservableCollection<RuleVM>();
			m_mapBISSourceToRuleCollection = new Dictionary<BISSource, ObservableCollection<RuleVM>>();
			m_ruleFields = new List<Tuple<string, string>>();

			m_bManuallySorted = false;
		}

		/// <summary>
		/// Once the base pane is ready, picks up whatever source the explore pane has active.
		/// </summary>
		protected override async Task InitializeAsync()
		{
			await base.InitializeAsync();
			await UpdateBISSourceAsync();
		}

		/// <summary>
		/// Every drag over the list is shown as an insert and treated as a move.
		/// </summary>
		public override void OnDragOver(DropInfo dropInfo)
		{
			dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
			dropInfo.Effects = System.Windows.DragDropEffects.Move;
		}

		/// <summary>
		/// Reorders SortedDatasets for the dragged items that are already in it; anything else
		/// dropped is ignored. For example, with [A,B,C,D], dragging A to insert index 3 removes A
		/// to give [B,C,D]; because A came from before the target, it is inserted at 2, giving
		/// [B,C,A,D]. Dragging D to index 1 gives [A,D,B,C]. An index past the shortened list, such
		/// as 4 here, appends. The draw order is then rewritten by ApplyManualSort.
		/// </summary>
		public override async void OnDrop(DropInfo dropInfo)
		{
			try
			{
				// A negative insert index or an empty drop skips the reorder but still raises the
				// change notification below.
				if (dropInfo.InsertIndex >= 0 && dropInfo.Items.Count > 0)
				{
					List<DragableDataset> draggedDatasets = new List<DragableDataset>();
					foreach (DropDataItem dataItem in dropInfo.Items)
					{
						if (dataItem.Data is DragableDataset dragableDataset)
						{
							draggedDatasets.Add(dragableDataset);
						}
					}

					if (draggedDatasets.Count == 0) return;

					// With several dragged items, every item uses the same original insert index,
					// so they land one after another around that spot in the order they were
					// dragged.
					int insertAt = -1;
					insertAt = dropInfo.InsertIndex;

					foreach (var draggedDataset in draggedDatasets)
					{
						if (SortedDatasets.Contains(draggedDataset))
						{
							int indexFrom = SortedDatasets.IndexOf(draggedDataset);
							SortedDatasets.Remove(draggedDataset);
							if (insertAt > SortedDatasets.Count)
							{
								SortedDatasets.Add(draggedDataset);
							}
							else if (indexFrom < insertAt)
							{
								SortedDatasets.Insert(insertAt - 1, draggedDataset);
							}
							else
							{
								SortedDatasets.Insert(insertAt, draggedDataset);
							}
						}
					}

					await ApplyManualSort();
				}
				NotifyPropertyChanged(() => SortedDatasets);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message ?? "", "Compose Surface Error");
				EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (OnDrop) : " + ex.Message);
			}
		}

		/// <summary>
		/// Pushes the current list order to the catalog draw order and to the mosaic lock-raster
		/// list, without consulting the rules. It marks the model unsaved and manually sorted, and
		/// it enables Apply when rules exist and AutoApply is off so the user can return to rule
		/// order.
		/// </summary>
		internal async Task ApplyManualSort()
		{
			await QueuedTask.Run(() =>
			{
				UpdateBisCatalogDraw();
				UpdateBISBDILockRaster();

				UnsavedVisibility = System.Windows.Visibility.Visible;
				ClearEnabled = true;

				m_bManuallySorted = true;
				if (!AutoApply && RuleCollection.Count > 0) ApplyEnabled = true;
			});
		}

		/// <summary>
		/// Syncs the pane with the explore pane's active source. It returns at once when the source
		/// has not changed. Otherwise it parks the current rules under the old source and restores
		/// the new source's saved rules, or starts an empty list when none are stored. It then
		/// reloads the rule fields, resets the layer filters and updates the caption.
		/// </summary>
		internal async Task UpdateBISSourceAsync()
		{
			try
			{
				ExploreBathymetryVM pane = ArcGIS.Desktop.Framework.FrameworkApplication.DockPaneManager.Find("esri_bathymetry_exploreBathymetryDockPane") as ExploreBathymetryVM;
				// A missing explore pane reads as a null source, so the pane empties itself
				// through RefreshRuleFieldsAsync.
				if (m_activeBISSource == pane?.m_activeBISSource)
					return;

				BISSource saveBISSource = pane?.m_activeBISSource;
				if (m_activeBISSource != null)
					m_mapBISSourceToRuleCollection[m_activeBISSource] = RuleCollection;
				if (saveBISSource != null && m_mapBISSourceToRuleCollection.ContainsKey(saveBISSource))
				{
					if (m_mapBISSourceToRuleCollection.TryGetValue(saveBISSource, out ObservableCollection<RuleVM> rules))
					{
						RuleCollection = rules;
						ClearEnabled = (RuleCollection.Count > 0);
						UpdateSaveRulesEnabled();
					}
				}
				else
				{
					RuleCollection = new ObservableCollection<RuleVM>();
					ClearEnabled = false;
					UpdateSaveRulesEnabled();
				}

				// The active source must change only after the old rules are stored under it;
				// assigning it earlier would file them under the new source.
				m_activeBISSource = pane?.m_activeBISSource;
				await RefreshRuleFieldsAsync();
				await DefaultGroupLayersAsync();
				await QueuedTask.Run(() =>
				{
					UpdatePaneCaption();
				});

				UpdateRemoveModelEnabled();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message ?? "", "Compose Surface Error");
				EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (UpdateBISSourceAsync) : " + ex.Message);
			}
		}

		/// <summary>
		/// Puts a ComposeSurface definition query on the compose mosaic layer, the catalog layer
		/// and the catalog layer's first sublayer. Any existing query of that name is removed first
		/// so exactly one remains. The filters match BisDatasetId '0' on the mosaic and
		/// cd_draworder -1 on the catalog; this class itself writes only positive draw orders or
		/// 4000.
		/// </summary>
		internal async Task DefaultGroupLayersAsync()
		{
			try
			{
				if (m_activeBISSource == null)
					return;

				await QueuedTask.Run(() =>
				{
					var cs_mosaicLayer = GetComposeMosaicLayer();
					var cs_catalogLayer = GetComposeCatalogLayer(m_activeBISSource.GetBisCatalog());
					if (cs_mosaicLayer != null)
					{
						var mosaicDataset = m_activeBISSource.GetBisBDI();
						if (mosaicDataset != null)
						{
							string qualifiedBisId = BathymetryUtilities.GetQualifiedMosaicFieldName(m_activeBISSource._gdb, mosaicDataset?.GetCompleteName(), "BisDatasetId");
							// Concatenating the integer 0 gives the clause "<field> = '0'".
							string sWhereClause = qualifiedBisId + " = '" + 0 + "'";
							DefinitionQuery defaultDefQuery = new DefinitionQuery(Resources.ComposeSurfaceRes.ComposeSurface, sWhereClause);

							if (cs_mosaicLayer.DefinitionQueries.Where((dq) => dq.Name == Resources.ComposeSurfaceRes.ComposeSurface).Any())
								cs_mosaicLayer.RemoveDefinitionQueries(new string[] { Resources.ComposeSurfaceRes.ComposeSurface });
							cs_mosaicLayer.InsertDefinitionQuery(defaultDefQuery, true);
						}
					}

					if (cs_catalogLayer != null)
					{
						string sWhereClause = "cd_draworder = -1";
						DefinitionQuery defaultDefQuery = new DefinitionQuery(Resources.ComposeSurfaceRes.ComposeSurface, sWhereClause);

						if (cs_catalogLayer.DefinitionQueries.Where((dq) => dq.Name == Resources.ComposeSurfaceRes.ComposeSurface).Any())
							cs_catalogLayer.RemoveDefinitionQueries(new string[] { Resources.ComposeSurfaceRes.ComposeSurface });
						cs_catalogLayer.InsertDefinitionQuery(defaultDefQuery, true);

						// The first sublayer of the catalog layer is treated as its footprint
						// feature layer and is given the same filter so the two stay in step.
						if (cs_catalogLayer.Layers[0] is FeatureLayer footprintLayer)
						{
							if (footprintLayer.DefinitionQueries.Where((dq) => dq.Name == Resources.ComposeSurfaceRes.ComposeSurface).Any())
								footprintLayer.RemoveDefinitionQueries(new string[] { Resources.ComposeSurfaceRes.ComposeSurface });
							footprintLayer.InsertDefinitionQuery(defaultDefQuery, true);
						}
					}

					if (cs_mosaicLayer != null || cs_catalogLayer != null)
						MapView.Active?.Redraw(false);
				});
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message ?? "", "Compose Surface Error");
				EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (DefaultGroupLayersAsync) : " + ex.Message);
			}
		}

		/// <summary>
		/// Shows the add-group-layer prompt only when neither compose layer for the active source
		/// exists in the active map.
		/// </summary>
		internal async Task CheckGroupLayerAsync()
		{
			try
			{
				if (m_activeBISSource == null)
					return;

				await QueuedTask.Run(() =>
				{
					var cs_mosaicLayer = GetComposeMosaicLayer();
					var cs_catalogLayer = GetComposeCatalogLayer(m_activeBISSource.GetBisCatalog());
					if (cs_mosaicLayer == null && cs_catalogLayer == null)
						AddGroupLayerVisibility = System.Windows.Visibility.Visible;
					else
						AddGroupLayerVisibility = System.Windows.Visibility.Collapsed;
				});
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message ?? "", "Compose Surface Error");
				EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (CheckGroupLayerAsync) : " + ex.Message);
			}
		}

		/// <summary>
		/// Sets the caption to the ComposeSurface resource, followed by " - " and the source's
		/// short connection string when that string is not empty.
		/// </summary>
		internal void UpdatePaneCaption()
		{
			try
			{
				if (m_activeBISSource == null)
				{
					Caption = Resources.ComposeSurfaceRes.ComposeSurface;
					return;
				}

				string gdb = m_activeBISSource.GetShortConnectionString();
				if (!gdb.Equals(""))
					Caption = $"{Resources.ComposeSurfaceRes.ComposeSurface} - {gdb}";
				else
					Caption = $"{Resources.ComposeSurfaceRes.ComposeSurface}";
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message ?? "", "Explore Bathymetry Error");
				EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (UpdatePaneCaption) : " + ex.Message);
			}
		}

		/// <summary>
		/// Returns the group layer that holds the compose catalog layer, or, failing that, the one
		/// that holds the compose mosaic layer. It returns null when neither exists or the parent
		/// is not a group layer.
		/// </summary>
		internal async Task<GroupLayer> FindComposeGroupLayer()
		{
			if (m_activeBISSource == null)
				return null;

			GroupLayer gl = null;
			await QueuedTask.Run(() =>
			{
				var catalog = m_activeBISSource.GetBisCatalog();
				var cs_catalogLayer = GetComposeCatalogLayer(catalog);
				if (cs_catalogLayer != null)
				{
					gl = cs_catalogLayer.Parent as GroupLayer;
					return;
				}

				var cs_mosaicLayer = GetComposeMosaicLayer();
				if (cs_mosaicLayer != null)
				{
					gl = cs_mosaicLayer.Parent as GroupLayer;
					return;
				}
			});
			return gl;
		}

		/// <summary>
		/// Appends the catalog rows that match the given where clause to SortedDatasets, skipping
		/// GUIDs already listed. It then refreshes the layer filters, adds the compose group layer
		/// if the prompt says it is missing, and applies the rules. A null clause or source does
		/// nothing.
		/// </summary>
		internal async Task PullSubsetsFromExplore(string sWhereClause)
		{
			try
			{
				if (sWhereClause == null)
					return;

				if (m_activeBISSource == null)
					return;

				List<Tuple<string, string, string>> newFilteredData = new List<Tuple<string, string, string>>();
				await QueuedTask.Run(() =>
				{
					var bisCatalogTable = m_activeBISSource.GetBisCatalog();
					if (bisCatalogTable != null)
					{
						QueryFilter sCatalogQf = new QueryFilter() { WhereClause = sWhereClause };
						using (RowCursor rowCursor = bisCatalogTable.Search(sCatalogQf, false))
						{
							while (rowCursor.MoveNext())
							{
								using (Row row = rowCursor.Current)
								{
									string sDatasetName = Convert.ToString(row["cd_itemname"]);
									string sDatasetGUID = Convert.ToString(row["GlobalID"]);
									string sDatasetType = Convert.ToString(row["cd_itemtype"]);
									// Rows with an empty name or GlobalID are dropped, so every
									// listed dataset has a GUID to match on later.
									if (sDatasetName.Equals(string.Empty) || sDatasetGUID.Equals(string.Empty))
										continue;

									newFilteredData.Add(new Tuple<string, string, string>(sDatasetName, sDatasetGUID, sDatasetType));
								}
							}
						}
					}
				});

				// Runs outside QueuedTask because it changes the bound collection.
				AddUniqueData(newFilteredData);
				await QueuedTask.Run(async () =>
				{
					SaveModelEnabled = (SortedDatasets.Count > 0);

					UpdateRemoveModelEnabled();

					var bisCatalogTable = m_activeBISSource.GetBisCatalog();
					UpdateComposeDefQuery(bisCatalogTable);
					// Adding the group layer before ApplyRulesAsync matters: that method returns
					// at once while the add-group-layer prompt is visible.
					if (AddGroupLayerVisibility == System.Windows.Visibility.Visible)
						await AddCSGroupToMapAsync();
					await ApplyRulesAsync();
				});
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message ?? "", "Compose Surface Error");
				EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (PullSubsetsFromExplore) : " + ex.Message);
			}
		}

		/// <summary>
		/// Merges new (name, GUID, type) tuples into SortedDatasets, keeping existing entries and
		/// their order. A GUID is added once, even if it repeats within the new data.
		/// </summary>
		internal void AddUniqueData(List<Tuple<string, string, string>> newFiltereData)
		{
			HashSet<string> existingGuids = new HashSet<string>();
			foreach (DragableDataset ds in SortedDatasets)
			{
				existingGuids.Add(ds.GUID);
			}

			foreach (Tuple<string, string, string> t in newFiltereData)
			{
				if (!existingGuids.Contains(t.Item2))
				{
					SortedDatasets.Add(new DragableDataset(t.Item1, t.Item2, t.Item3));
					existingGuids.Add(t.Item2);
				}
			}
		}

		/// <summary>
		/// Filters the compose catalog layer, its footprint sublayer and the compose mosaic layer
		/// to the GUIDs in SortedDatasets. The catalog layers match GlobalID and the mosaic matches
		/// its qualified BisDatasetId field. Each filter replaces the previous ComposeSurface
		/// query. Call it on the QueuedTask thread, as every caller here does.
		/// </summary>
		internal void UpdateComposeDefQuery(CatalogDataset cd)
		{
			List<string> subsetGuids = GetSubsetList();
			var csGroupLayer = GetComposeCatalogLayer(cd);
			if (csGroupLayer != null)
			{
				string sWhereClause = "";
				if (subsetGuids.Count > 0)
				{
					sWhereClause = BathymetryUtilities.BuildInWhereClause(subsetGuids, "GlobalID", false);
				}
				else
				{
					// An empty list would give an empty IN list, so an OBJECTID IS NULL clause is
					// used instead, which leaves the layer showing no datasets.
					sWhereClause = "OBJECTID IS NULL";
				}

				DefinitionQuery defaultDefQuery = new DefinitionQuery(Resources.ComposeSurfaceRes.ComposeSurface, sWhereClause);

				if (csGroupLayer.DefinitionQueries.Where((dq) => dq.Name == Resources.ComposeSurfaceRes.ComposeSurface).Any())
					csGroupLayer.RemoveDefinitionQueries(new string[] { Resources.ComposeSurfaceRes.ComposeSurface });
				csGroupLayer.InsertDefinitionQuery(defaultDefQuery, true);

				if (csGroupLayer.Layers[0] is FeatureLayer footprintLayer)
				{
					if (footprintLayer.DefinitionQueries.Where((dq) => dq.Name == Resources.ComposeSurfaceRes.ComposeSurface).Any())
						footprintLayer.RemoveDefinitionQueries(new string[] { Resources.ComposeSurfaceRes.ComposeSurface });
					footprintLayer.InsertDefinitionQuery(defaultDefQuery, true);
				}
			}

			var composeMosaicLayer = GetComposeMosaicLayer();
			if (composeMosaicLayer != null)
			{
				using (var mosaicDataset = m_activeBISSource.GetBisBDI())
				{
					string qualifiedBisId = BathymetryUtilities.GetQualifiedMosaicFieldName(m_activeBISSource._gdb, mosaicDataset?.GetCompleteName(), "BisDatasetId");
					string sWhereClause = "";
					if (subsetGuids.Count > 0)
					{
						sWhereClause = BathymetryUtilities.BuildInWhereClause(subsetGuids, qualifiedBisId, false);
					}
					else
					{
						// The mosaic's OBJECTID is qualified the same way as BisDatasetId so the
						// clause resolves against the mosaic's own table name.
						sWhereClause = BathymetryUtilities.GetQualifiedMosaicFieldName(m_activeBISSource._gdb, mosaicDataset?.GetCompleteName(), "OBJECTID") + " IS NULL";
					}
					DefinitionQuery defaultDefQuery = new DefinitionQuery(Resources.ComposeSurfaceRes.ComposeSurface, sWhereClause);

					if (composeMosaicLayer.DefinitionQueries.Where((dq) => dq.Name == Resources.ComposeSurfaceRes.ComposeSurface).Any())
						composeMosaicLayer.RemoveDefinitionQueries(new string[] { Resources.ComposeSurfaceRes.ComposeSurface });
					composeMosaicLayer.InsertDefinitionQuery(defaultDefQuery, true);
				}
			}

			// MapView.Active may be null here, as in the lookups above.
			MapView.Active?.Redraw(false);
			// Any change to which datasets are shown leaves the saved model out of date.
			UnsavedVisibility = System.Windows.Visibility.Visible;
		}

		/// <summary>
		/// Finds the catalog layer whose parent group has the ComposeSurface name and whose data
		/// path equals the given dataset's path. It returns null without an active map, source or
		/// dataset.
		/// </summary>
		internal CatalogLayer GetComposeCatalogLayer(CatalogDataset cd)
		{
			if (m_activeBISSource == null || cd == null || MapView.Active == null || MapView.Active.Map == null)
				return null;

			var composeGL = MapView.Active?.Map?.GetLayersAsFlattenedList().OfType<CatalogLayer>()
				.Where(c => (c.Parent is GroupLayer gl) && gl.Name.Equals(Resources.ComposeSurfaceRes.ComposeSurface))
				.Where(c => c.GetPath() == cd.GetPath()).FirstOrDefault();
			return composeGL;
		}

		/// <summary>
		/// Finds the mosaic layer under a ComposeSurface group whose footprint table lives in the
		/// same geodatabase as the active source, compared by handle. This lets maps holding
		/// compose groups for other sources coexist. It returns the first match, or null.
		/// </summary>
		internal MosaicLayer GetComposeMosaicLayer()
		{
			if (m_activeBISSource == null)
				return null;

			if (MapView.Active == null || MapView.Active.Map == null)
				return null;

			var composeGL = MapView.Active?.Map?.GetLayersAsFlattenedList().OfType<MosaicLayer>()
				.Where(m => (m.Parent is GroupLayer gl) && gl.Name.Equals(Resources.ComposeSurfaceRes.ComposeSurface));

			MosaicLayer ml = null;
			foreach (var mosaic in composeGL)
			{
				using (Table table = mosaic.GetFootprintLayer()?.GetTable())
				{
					if (table == null)
						continue;

					using (var workspace = table.GetDatastore() as Geodatabase)
					{
						if (workspace == null)
							continue;

						if (workspace.Handle == m_activeBISSource.Handle)
						{
							ml = mosaic;
							break;
						}
					}
				}
			}

			return ml;
		}

		/// <summary>
		/// Returns the GUIDs in list order; an empty list yields an empty result that callers turn
		/// into an OBJECTID IS NULL filter.
		/// </summary>
		internal List<string> GetSubsetList()
		{
			List<string> subsetGuids = new List<string>();
			foreach (DragableDataset ds in SortedDatasets)
			{
				subsetGuids.Add(ds.GUID);
			}

			return subsetGuids;
		}

		/// <summary>
		/// Rebuilds m_ruleFields from the catalog table's fields of sortable types: numeric,
		/// string, date, GUID and object ID. cd_draworder is skipped because the class writes it,
		/// and BIS_Dataset_Status is skipped too. A field with a blank alias shows its name. With
		/// no source, the pane is switched to its empty message instead.
		/// </summary>
		internal async Task RefreshRuleFieldsAsync()
		{
			if (m_activeBISSource != null)
			{
				m_ruleFields.Clear();
				ComposeMessageVisibility = System.Windows.Visibility.Collapsed;
				MainPaneGroupsVisibility = System.Windows.Visibility.Visible;
				// The prompt is shown by default here; CheckGroupLayerAsync sets it from the
				// layers actually in the map.
				AddGroupLayerVisibility = System.Windows.Visibility.Visible;
				await QueuedTask.Run(() =>
				{
					List<ArcGIS.Core.Data.FieldType> validFieldTypes = new List<ArcGIS.Core.Data.FieldType>() { ArcGIS.Core.Data.FieldType.SmallInteger,
					ArcGIS.Core.Data.FieldType.Integer, ArcGIS.Core.Data.FieldType.BigInteger, ArcGIS.Core.Data.FieldType.Single, ArcGIS.Core.Data.FieldType.Double,
					ArcGIS.Core.Data.FieldType.String, ArcGIS.Core.Data.FieldType.Date, ArcGIS.Core.Data.FieldType.GUID, ArcGIS.Core.Data.FieldType.OID};
					var catalogDefinition = m_activeBISSource.GetBisCatalog()?.GetDefinition();
					var bisCatalogFields = catalogDefinition?.GetFields()?.Where(f => validFieldTypes.Contains(f.FieldType));
					foreach (var field in bisCatalogFields ?? Enumerable.Empty<Field>())
					{
						if (field.Name.Equals("cd_draworder", StringComparison.OrdinalIgnoreCase) || field.Name.Equals("BIS_Dataset_Status", StringComparison.OrdinalIgnoreCase))
							continue;

						if (string.IsNullOrWhiteSpace(field.AliasName))
							m_ruleFields.Add(new Tuple<string, string>(field.Name, field.Name));
						else
							m_ruleFields.Add(new Tuple<string, string>(field.Name, field.AliasName));
					}
				});
			}
			else
			{
				EmptyComposePane();
			}
		}

		/// <summary>
		/// Hides the main groups and the group-layer prompt and shows the no-source message.
		/// </summary>
		internal void EmptyComposePane()
		{
			try
			{
				Caption = "Compose Surface";
				ComposeMessageVisibility = System.Windows.Visibility.Visible;
				MainPaneGroupsVisibility = System.Windows.Visibility.Collapsed;
				AddGroupLayerVisibility = System.Windows.Visibility.Collapsed;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message ?? "", "Compose Surface Error");
				EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (EmptyComposePane) : " + ex.Message);
			}
		}

		private RelayCommand _openRuleFileCmd = null;
		public RelayCommand OpenRuleFileCmd
		{
			get
			{
				return _openRuleFileCmd ?? (_openRuleFileCmd = new RelayCommand(() => OpenRuleFileAsync(), () => { return true; }, true, true));
			}
		}
		/// <summary>
		/// Replaces the rules with those read from a chosen .rule file. The file is a JSON array of
		/// objects with name, alias and orderRule. Entries whose (name, alias) pair is not a
		/// current rule field are dropped silently. A missing key throws, which is reported by the
		/// catch. AutoApply is held off during the load and restored in finally, which may trigger
		/// a pending apply.
		/// </summary>
		private async Task OpenRuleFileAsync()
		{
			if (m_activeBISSource == null)
				return;

			bool bAutoApply = AutoApply;
			try
			{
				AutoApply = false;
				BrowseProjectFilter rulesFilter = new BrowseProjectFilter
				{
					Name = "Open Rule File",
					FileExtension = "*.rule",
					BrowsingFilesMode = true
				};
				rulesFilter.AddMustNotBeFlag(BrowseProjectFilter.FilterFlag.NotDirectoriesNotFiles);
				BrowseEnvironment browseEnvironment = new BrowseEnvironment(rulesFilter)
				{
					Title = Resources.ComposeSurfaceRes.OpenRuleFile,
					IsMultipleSelect = false,
					SaveLocation = true
				};

				if (BrowseDialog.ShowDialog(browseEnvironment) != true)
					return;

				var selectedItems = browseEnvironment.SelectedItems;
				if (selectedItems == null || !selectedItems.Any())
					return;

				var selItem = selectedItems.FirstOrDefault();
				if (selItem == null)
					return;

				JArray rulesArr = JArray.Parse(File.ReadAllText(selItem.Path));
				if (rulesArr == null)
					return;

				// The old rules are cleared only after the file parses, so a bad file leaves them
				// intact.
				RuleCollection.Clear();
				foreach (JObject rule in rulesArr.Cast<JObject>())
				{
					string name = rule.GetValue("name").ToString();
					string alias = rule.GetValue("alias").ToString();
					string orderRule = rule.GetValue("orderRule").ToString();
					Tuple<string, string> newTuple = new Tuple<string, string>(name, alias);
					if (m_ruleFields.Contains(newTuple))
					{
						RuleVM ruleVM = new RuleVM(this, m_ruleFields);
						ruleVM.SelectedAttribute = newTuple;
						ruleVM.SelectedRule = orderRule;
						RuleCollection.Add(ruleVM);
					}
				}
				ClearEnabled = (RuleCollection.Count > 0);

				UpdateSaveRulesEnabled();
				// The duplicate check must run before ApplyRulesAsync, which refuses to apply
				// while duplicates are flagged.
				CheckForDuplicateRules();
				await ApplyRulesAsync();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message ?? "", "Compose Surface Error");
				EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (OpenRuleFileAsync) : " + ex.Message);
			}
			finally
			{
				AutoApply = bAutoApply;
			}
		}

		private System.Windows.Input.ICommand _saveRuleFileCmd = null;
		public System.Windows.Input.ICommand SaveRuleFileCmd
		{
			get
			{
				return _saveRuleFileCmd ?? (_saveRuleFileCmd = new RelayCommand(() => SaveRuleFileAsync(), () => { return true; }, true, true));
			}
		}
		/// <summary>
		/// Writes the rules that have an attribute chosen to a .rule file in the same array format
		/// OpenRuleFileAsync reads. The default file name is the source's short connection string
		/// cut at its first dot, so "Harbor.gdb" suggests "Harbor". Rules still set to the None
		/// attribute are left out.
		/// </summary>
		private async Task SaveRuleFileAsync()
		{
			if (m_activeBISSource == null)
				return;

			try
			{
				StringBuilder sb = new StringBuilder();
				sb.Append('[');
				foreach (var rule in RuleCollection)
				{
					if (!rule.SelectedAttribute.Item1.Equals(Resources.ComposeSurfaceRes.None))
					{
						string json = JsonConvert.SerializeObject(rule, Formatting.Indented, new RuleJsonConverter());
						// A length over 1 means something follows the opening bracket, so a comma
						// separates each object after the first.
						if (sb.Length > 1 && json.Length > 0)
							sb.Append(',');
						sb.Append(json);
					}
				}
				sb.Append(']');

				string defaultFileName = "";
				await QueuedTask.Run(() =>
				{
					defaultFileName = m_activeBISSource.GetShortConnectionString();
					int extIndex = defaultFileName.IndexOf('.');
					if (extIndex >= 0)
						defaultFileName = defaultFileName.Remove(extIndex);
				});

				Microsoft.Win32.SaveFileDialog dlgSaveFile = new Microsoft.Win32.SaveFileDialog();
				dlgSaveFile.Title = Resources.ComposeSurfaceRes.SaveAsRuleFile;
				dlgSaveFile.FileName = defaultFileName;
				dlgSaveFile.DefaultExt = ".rule";
				dlgSaveFile.Filter = "Rule Files (.rule)|*.rule";
				dlgSaveFile.InitialDirectory = ArcGIS.Desktop.Core.Project.Current.HomeFolderPath;
				dlgSaveFile.OverwritePrompt = true;

				bool? showResults = Framework.DialogManager.ShowFileDialog(dlgSaveFile, System.Windows.Application.Current.MainWindow);
				if (showResults == true)
				{
					File.WriteAllText(dlgSaveFile.FileName, sb.ToString());
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message ?? "", "Compose Surface Error");
				EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (SaveRuleFileAsync) : " + ex.Message);
			}
		}

		private System.Windows.Input.ICommand _openModelFileCmd = null;
		public System.Windows.Input.ICommand OpenModelFileCmd
		{
			get
			{
				return _openModelFileCmd ?? (_openModelFileCmd = new RelayCommand(() => OpenModelFile(), () => { return true; }, true, true));
			}
		}
		/// <summary>
		/// Loads a .model file: the dataset order, the sort rules and the description.
		/// SortedDatasets is rebuilt in the saved GUID order, and the layer filters are refreshed.
		/// Rules whose fields no longer exist are dropped. Then either the rules are applied or,
		/// with no rules, the saved order is written back as a manual sort. The file name without
		/// its extension becomes the model name, and its folder becomes the model path.
		/// </summary>
		private async void OpenModelFile()
		{
			if (m_activeBISSource == null)
				return;

			bool bAutoApply = AutoApply;
			try
			{
				BrowseProjectFilter modelFilter = new BrowseProjectFilter
				{
					Name = "Open Model File",
					FileExtension = "*.model",
					BrowsingFilesMode = true
				};
				modelFilter.AddMustNotBeFlag(BrowseProjectFilter.FilterFlag.NotDirectoriesNotFiles);
				BrowseEnvironment browseEnvironment = new BrowseEnvironment(modelFilter)
				{
					Title = Resources.ComposeSurfaceRes.OpenModelFile,
					IsMultipleSelect = false,
					SaveLocation = true
				};

				if (BrowseDialog.ShowDialog(browseEnvironment) != true)
					return;

				var selectedItems = browseEnvironment.SelectedItems;
				if (selectedItems == null || !selectedItems.Any())
					return;

				var selItem = selectedItems.FirstOrDefault();
				if (selItem == null)
					return;

				string filePath = selItem.Path;
				using (StreamReader file = File.OpenText(filePath))
				{
					JsonSerializer serializer = new JsonSerializer();
					SurfaceModel newModel = (SurfaceModel)serializer.Deserialize(file, typeof(SurfaceModel));
					if (newModel == null)
						return;

					// AutoApply is turned off only after the file has been read, and the finally
					// block restores it in every case.
					AutoApply = false;

					SortedDatasets.Clear();
					if (newModel.sorted_BisDatasetIds.Count > 0)
						await AddToSortedDatasetsCollection(newModel.sorted_BisDatasetIds);
					SaveModelEnabled = (SortedDatasets.Count > 0);

					UpdateRemoveModelEnabled();

					await QueuedTask.Run(() =>
					{
						var bisCatalogTable = m_activeBISSource.GetBisCatalog();
						UpdateComposeDefQuery(bisCatalogTable);
					});

					RuleCollection.Clear();
					if (newModel.attribute_rule.Count > 0)
					{
						foreach (Rule rule in newModel.attribute_rule)
						{
							Tuple<string, string> newTuple = new Tuple<string, string>(rule.name, rule.alias);
							if (m_ruleFields.Contains(newTuple))
							{
								RuleVM ruleVM = new RuleVM(this, m_ruleFields);
								ruleVM.SelectedAttribute = newTuple;
								ruleVM.SelectedRule = rule.orderRule;
								RuleCollection.Add(ruleVM);
							}
						}
					}
					ClearEnabled = (RuleCollection.Count > 0);
					UpdateSaveRulesEnabled();
					CheckForDuplicateRules();

					if (RuleCollection.Count > 0)
					{
						await ApplyRulesAsync();
					}
					else
					{
						// With no rules the saved order is the order to keep. ApplyManualSort
						// writes it out, and the flag is then cleared so that the loaded model
						// counts as not manually edited.
						await ApplyManualSort();
						m_bManuallySorted = false;
					}

					if (selItem.Name != null && !selItem.Name.Equals(""))
					{
						string ext = System.IO.Path.GetExtension(selItem.Name);
						string name = selItem.Name;
						int extLength = ext.Length;
						// For a selection named "Bay.model", the extension ".model" is five
						// characters, so the model name becomes "Bay".
						ModelName = name.Substring(0, name.Length - extLength);
					}
					ModelDesc = newModel.model_description;
					if (selItem.Path != null && !selItem.Path.Equals(""))
					{
						// The folder is everything before the last backslash of the path; a path
						// with no backslash leaves the stored folder unchanged.
						int endIndex = selItem.Path.LastIndexOf('\\');
						if (endIndex > -1)
							m_sModelPath = selItem.Path.Remove(endIndex);
					}

					UnsavedVisibility = System.Windows.Visibility.Collapsed;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message ?? "", "Compose Surface Error");
				EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (OpenModelFile) : " + ex.Message);
			}
			finally
			{
				AutoApply = bAutoApply;
			}
		}

		/// <summary>
		/// Turns a list of GUIDs into DragableDatasets in that same order, looking up each name and
		/// type with one full scan of the catalog table. The two arrays run parallel to the GUID
		/// list. A GUID with no catalog row keeps an empty name and is skipped. IndexOf finds only
		/// the first occurrence, so a GUID listed twice is added once.
		/// </summary>
		internal async Task AddToSortedDatasetsCollection(List<string> modelGUIDList)
		{
			try
			{
				string[] parallelItemNames = new string[modelGUIDList.Count];
				string[] parallelDatatypes = new string[modelGUIDList.Count];
				for (int i = 0; i < parallelItemNames.Length; i++)
				{
					parallelItemNames[i] = "";
				}

				await QueuedTask.Run(() =>
				{
					var bisCatalogTable = m_activeBISSource.GetBisCatalog();
					QueryFilter sCatalogQf = new QueryFilter();
					if (bisCatalogTable != null)
					{
						using (RowCursor rowCursor = bisCatalogTable.Search(sCatalogQf, false))
						{
							while (rowCursor.MoveNext())
							{
								using (Row row = rowCursor.Current)
								{
									string sDatasetName = Convert.ToString(row["cd_itemname"]);
									string sDatasetGUID = Convert.ToString(row["GlobalID"]);
									string sDatasetType = Convert.ToString(row["cd_itemtype"]);
									if (sDatasetName.Equals(string.Empty) || sDatasetGUID.Equals(string.Empty))
										continue;

									if (modelGUIDList.Contains(sDatasetGUID))
									{
										parallelItemNames[modelGUIDList.IndexOf(sDatasetGUID)] = sDatasetName;
										parallelDatatypes[modelGUIDList.IndexOf(sDatasetGUID)] = sDatasetType;
									}
								}
							}
						}
					}
				});

				for (int i = 0; i < modelGUIDList.Count; i++)
				{
					if (!parallelItemNames[i].Equals(string.Empty))
					{
						SortedDatasets.Add(new DragableDataset(parallelItemNames[i], modelGUIDList[i], parallelDatatypes[i]));
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message ?? "", "Compose Surface Error");
				EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (AddToSortedDatasetsCollection) : " + ex.Message);
			}
		}

		private System.Windows.Input.ICommand _openModelDescDialog = null;
		public System.Windows.Input.ICommand OpenModelDescDialogCmd
		{
			get
			{
				return _openModelDescDialog ?? (_openModelDescDialog = new RelayCommand(() => OpenModelDescDialogAsync(), () => { return true; }, true, true));
			}
		}
		/// <summary>
		/// Opens the model options dialog with the current name, description, folder and
		/// manual-sort flag. On OK it takes the edited values, clears the unsaved marker and writes
		/// the model file into the chosen folder.
		/// </summary>
		private async Task OpenModelDescDialogAsync()
		{
			try
			{
				if (m_activeBISSource == null)
					return;

				SurfaceOptionsViewModel surfaceOptions = new SurfaceOptionsViewModel(m_sModelName, m_sModelDesc, m_sModelPath, m_bManuallySorted);
				if (surfaceOptions == null)
					return;

				Framework.DialogManager.ShowDialog(surfaceOptions);
				if (surfaceOptions.DialogResult == true)
				{
					ModelName = surfaceOptions.ModelName;
					ModelDesc = surfaceOptions.ModelDesc;
					m_sModelPath = surfaceOptions.FolderPath;

					UnsavedVisibility = System.Windows.Visibility.Collapsed;
					await SaveModelFileAsync(surfaceOptions.FolderPath);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message ?? "", "Compose Surface Error");
				EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (OpenModelDescDialog) : " + ex.Message);
			}
		}

		/// <summary>
		/// Writes the model as indented JSON to "&lt;folder&gt;\&lt;ModelName&gt;.model",
		/// overwriting any file of that name. It stores the description, the GUIDs in list order
		/// and, unless the order was set by hand, the defined rules. A null or empty folder writes
		/// nothing.
		/// </summary>
		internal async Task SaveModelFileAsync(string sFolderPath)
		{
			if (m_activeBISSource == null)
				return;

			if (sFolderPath == null || sFolderPath.Equals(""))
				return;

			sFolderPath = sFolderPath + "\\" + ModelName + ".model";
			try
			{
				List<string> sorted_BisDatasetIds = new List<string>();
				await QueuedTask.Run(() =>
				{
					sorted_BisDatasetIds = GetSortedGUIDs();
				});

				List<Rule> attribute_rule = new List<Rule>();
				if (!m_bManuallySorted)
				{
					attribute_rule = GetRules();
				}

				var modelString = JsonConvert.SerializeObject(new SurfaceModel(ModelDesc, sorted_BisDatasetIds, attribute_rule), Formatting.Indented);
				File.WriteAllText(sFolderPath, modelString);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message ?? "", "Compose Surface Error");
				EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (SaveModelFileAsync) : " + ex.Message);
			}
		}

		/// <summary>
		/// Returns the GUIDs of SortedDatasets in display order, or an empty list when there are
		/// none.
		/// </summary>
		internal List<string> GetSortedGUIDs()
		{
			List<string> sorted_BisDatasetIds = new List<string>();
			if (SortedDatasets.Count == 0)
				return sorted_BisDatasetIds;

			foreach (DragableDataset ds in SortedDatasets)
			{
				sorted_BisDatasetIds.Add(ds.GUID);
			}

			return sorted_BisDatasetIds;
		}

		/// <summary>
		/// Activates the framework's remove-model condition only when three things hold: a source
		/// is active, the compose group layer exists (its add prompt is hidden), and at least one
		/// dataset is listed. Otherwise the condition is deactivated.
		/// </summary>
		internal void UpdateRemoveModelEnabled()
		{
			if (m_activeBISSource == null)
			{
				ArcGIS.Desktop.Framework.FrameworkApplication.State.Deactivate("esri_bathymetry_removeModelCondition");
				return;
			}

			if (m_addGroupLayerVisibility == System.Windows.Visibility.Visible)
			{
				ArcGIS.Desktop.Framework.FrameworkApplication.State.Deactivate("esri_bathymetry_removeModelCondition");
				return;
			}

			if (SortedDatasets == null || SortedDatasets.Count == 0)
			{
				ArcGIS.Desktop.Framework.FrameworkApplication.State.Deactivate("esri_bathymetry_removeModelCondition");
				return;
			}

			ArcGIS.Desktop.Framework.FrameworkApplication.State.Activate("esri_bathymetry_removeModelCondition");
			return;
		}

		/// <summary>
		/// Enables saving rules only when at least one rule has an attribute other than None.
		/// </summary>
		internal void UpdateSaveRulesEnabled()
		{
			if (RuleCollection == null || RuleCollection.Count == 0)
			{
				SaveRulesEnabled = false;
				return;
			}

			foreach (RuleVM rule in RuleCollection)
			{
				if (!rule.SelectedAttribute.Item1.Equals(Resources.ComposeSurfaceRes.None))
				{
					SaveRulesEnabled = true;
					return;
				}
			}

			SaveRulesEnabled = false;
			return;
		}

		/// <summary>
		/// Flags the rule list when two defined rules sort on the same field name. The scan stops
		/// at the first repeat and marks only that later rule; marks left from earlier runs are not
		/// cleared there. When no repeat is found and a flag was set, the flag is cleared and every
		/// rule is unmarked. The early return skips the scan when no rule is defined and nothing is
		/// flagged.
		/// </summary>
		internal void CheckForDuplicateRules()
		{
			if (!HasDefinedRules() && NoDuplicateRules)
				return;

			HashSet<string> temp = new HashSet<string>();
			foreach (RuleVM rule in RuleCollection)
			{
				if (!rule.SelectedAttribute.Item1.Equals(Resources.ComposeSurfaceRes.None))
				{
					if (temp.Contains(rule.SelectedAttribute.Item1))
					{
						NoDuplicateRules = false;
						rule.ShowAsDuplicate();
						return;
					}
					temp.Add(rule.SelectedAttribute.Item1);
				}
			}

			if (!NoDuplicateRules)
			{
				NoDuplicateRules = true;
				foreach (RuleVM rule in RuleCollection)
				{
					rule.ShowAsNonDuplicate();
				}
			}
		}

		/// <summary>
		/// Returns true when any rule has an attribute other than None, and false for an empty
		/// list.
		/// </summary>
		internal bool HasDefinedRules()
		{
			if (RuleCollection.Count == 0)
				return false;

			foreach (RuleVM rule in RuleCollection)
			{
				if (!rule.SelectedAttribute.Item1.Equals(Resources.ComposeSurfaceRes.None))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Turns each defined rule into a Rule of field name, display name and sort direction, in
		/// list order, for saving into a model.
		/// </summary>
		internal List<Rule> GetRules()
		{
			List<Rule> rules = new List<Rule>();
			foreach (RuleVM rule in RuleCollection)
			{
				if (!rule.SelectedAttribute.Item1.Equals(Resources.ComposeSurfaceRes.None))
				{
					rules.Add(new Rule(rule.SelectedAttribute.Item1, rule.SelectedAttribute.Item2, rule.SelectedRule));
				}
			}

			return rules;
		}

		/// <summary>
		/// Clears the datasets and rules, resets every catalog draw order and the lock-raster list
		/// through RemoveSorting, then refilters the layers to show nothing. The model name and
		/// description go back to their new-model defaults.
		/// </summary>
		internal async Task RemoveModelAsync()
		{
			if (m_activeBISSource == null)
				return;

			SortedDatasets.Clear();
			SaveModelEnabled = (SortedDatasets.Count > 0);
			UpdateRemoveModelEnabled();

			RuleCollection.Clear();
			await RemoveSorting();
			ClearEnabled = false;

			UpdateSaveRulesEnabled();

			await QueuedTask.Run(() =>
			{
				var bisCatalogTable = m_activeBISSource.GetBisCatalog();
				UpdateComposeDefQuery(bisCatalogTable);
			});

			ModelName = Resources.ComposeSurfaceRes.NewModel;
			ModelDesc = "";
		}

		private RelayCommand _addCSGroupToMapCmd = null;
		public System.Windows.Input.ICommand AddCSGroupToMapCmd
		{
			get
			{
				return _addCSGroupToMapCmd ?? (_addCSGroupToMapCmd = new RelayCommand(() => AddCSGroupToMapAsync(), () => { return true; }, true, true));
			}
		}
		/// <summary>
		/// Adds a ComposeSurface group layer at the top of the active map. It holds a mosaic layer
		/// built from the source's mosaic dataset and a catalog layer over its catalog table. Both
		/// are filtered to the listed GUIDs, or to OBJECTID IS NULL when the list is empty. The
		/// mosaic uses the lock-raster method with dataset-based stretch statistics, and its
		/// footprint layer is hidden. Later lookups find these layers by the group's name.
		/// </summary>
		internal async Task AddCSGroupToMapAsync()
		{
			try
			{
				if (MapView.Active == null || MapView.Active.Map == null)
					return;

				if (m_activeBISSource == null)
					return;

				GroupLayer csGroupLayer = null;
				MosaicLayer csMosaicLayer = null;
				CatalogLayer csCatalogLayer = null;

				await QueuedTask.Run(() =>
				{
					// Index 0 places the group first in the map's layer list.
					csGroupLayer = LayerFactory.Instance.CreateGroupLayer(MapView.Active.Map, 0, Resources.ComposeSurfaceRes.ComposeSurface);
					var bdiDataset = m_activeBISSource.GetBisBDI();
					if (bdiDataset != null)
					{
						var layerParams = new MosaicLayerCreationParams(bdiDataset.GetDataConnection());
						csMosaicLayer = LayerFactory.Instance.CreateLayer<MosaicLayer>(layerParams, csGroupLayer);
					}

					List<string> subsetGuids = GetSubsetList();

					if (csMosaicLayer != null)
					{
						using (var mosaicDataset = m_activeBISSource.GetBisBDI())
						{
							csMosaicLayer?.SetName($"{csMosaicLayer}_CS");
							string sWhereClause = "";
							if (subsetGuids.Count > 0)
							{
								string qualifiedBisId = BathymetryUtilities.GetQualifiedMosaicFieldName(m_activeBISSource._gdb, mosaicDataset?.GetCompleteName(), "BisDatasetId");
								sWhereClause = BathymetryUtilities.BuildInWhereClause(subsetGuids, qualifiedBisId, false);
							}
							else
							{
								sWhereClause = BathymetryUtilities.GetQualifiedMosaicFieldName(m_activeBISSource._gdb, mosaicDataset?.GetCompleteName(), "OBJECTID") + " IS NULL";
							}
							DefinitionQuery mosaicDefQuery = new DefinitionQuery(Resources.ComposeSurfaceRes.ComposeSurface, sWhereClause);

							if (csMosaicLayer.DefinitionQueries.Where((dq) => dq.Name == Resources.ComposeSurfaceRes.ComposeSurface).Any())
								csMosaicLayer.RemoveDefinitionQueries(new string[] { Resources.ComposeSurfaceRes.ComposeSurface });
							csMosaicLayer.InsertDefinitionQuery(mosaicDefQuery, true);

							var imageLayer = csMosaicLayer.GetImageLayer();
							if (imageLayer != null)
							{
								var mosaicRule = imageLayer.GetMosaicRule();
								if (mosaicRule != null)
								{
									// Setting the lock-raster method here lets
									// UpdateBISBDILockRaster control which rasters draw just by
									// writing their object IDs.
									mosaicRule.MosaicMethod = RasterMosaicMethod.LockRaster;
									imageLayer.SetMosaicRule(mosaicRule);
								}
							}

							var rasterColorizer = imageLayer.GetColorizer();
							if (rasterColorizer != null)
							{
								if (rasterColorizer is CIMRasterRGBColorizer rasterRGBColorizer)
								{
									rasterRGBColorizer.StretchStatsType = RasterStretchStatsType.Dataset;
									imageLayer.SetColorizer(rasterRGBColorizer);
								}
								else if (rasterColorizer is CIMRasterStretchColorizer rasterStretchColorizer)
								{
									rasterStretchColorizer.StatsType = RasterStretchStatsType.Dataset;
									imageLayer.SetColorizer(rasterStretchColorizer);
								}
							}

							var footprintLayer = csMosaicLayer.GetFootprintLayer();
							if (footprintLayer != null)
							{
								footprintLayer.SetVisibility(false);
							}
						}
					}

					DefinitionQuery defaultDefQuery = null;
					string sWhereClause2 = "";
					if (subsetGuids.Count > 0)
					{
						sWhereClause2 = BathymetryUtilities.BuildInWhereClause(subsetGuids, "GlobalID", false);
					}
					else
					{
						sWhereClause2 = "OBJECTID IS NULL";
					}
					defaultDefQuery = new DefinitionQuery(Resources.ComposeSurfaceRes.ComposeSurface, sWhereClause2);
					// The filter is set on the creation parameters so the catalog layer is
					// filtered from the start; its first sublayer is then given the same query, as
					// UpdateComposeDefQuery does.
					CatalogLayerCreationParams layerParams2 = new CatalogLayerCreationParams(m_activeBISSource.GetBisCatalog());
					if (defaultDefQuery != null)
					{
						layerParams2.DefinitionQuery = defaultDefQuery;
					}
					csCatalogLayer = LayerFactory.Instance.CreateLayer<CatalogLayer>(layerParams2, csGroupLayer);
					if (csCatalogLayer.Layers[0] is FeatureLayer footprintLayer_)
					{
						if (defaultDefQuery != null)
						{
							if (footprintLayer_.DefinitionQueries.Where((dq) => dq.Name == Resources.ComposeSurfaceRes.ComposeSurface).Any())
								footprintLayer_.RemoveDefinitionQueries(new string[] { Resources.ComposeSurfaceRes.ComposeSurface });
							footprintLayer_.InsertDefinitionQuery(defaultDefQuery, true);
						}
					}
					csCatalogLayer?.SetName($"{csCatalogLayer}_CS");
				});
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message ?? "", "Compose Surface Error");
				EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (CreateGroupLayerAsync) : " + ex.Message);
			}
		}

		private System.Windows.Input.ICommand _addRuleCmd = null;
		public System.Windows.Input.ICommand AddRuleCmd
		{
			get
			{
				return _addRuleCmd ?? (_addRuleCmd = new RelayCommand(() => AddRule(), () => { return true; }, true, true));
			}
		}
		/// <summary>
		/// Adds a blank rule only when there are fields to choose from; without fields nothing is
		/// added.
		/// </summary>
		private void AddRule()
		{
			try
			{
				if (m_ruleFields.Count > 0)
				{
					RuleCollection.Add(new RuleVM(this, m_ruleFields));
					ClearEnabled = true;
					UpdateSaveRulesEnabled();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message ?? "", "Compose Surface Error");
				EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (AddRule) : " + ex.Message);
			}
		}

		private System.Windows.Input.ICommand _applyRulesCmd = null;
		public System.Windows.Input.ICommand ApplyRulesCmd
		{
			get
			{
				return _applyRulesCmd ?? (_applyRulesCmd = new RelayCommand(() => ApplyRulesAsync(), () => { return true; }, true, true));
			}
		}
		/// <summary>
		/// Sorts SortedDatasets by the defined rules and writes that order to the catalog draw
		/// order and the lock-raster list. It does nothing without a source or a compose group
		/// layer, or while duplicate rules are flagged. With no defined rule it falls back to
		/// RemoveSorting. Each run marks the model unsaved and no longer manually sorted.
		/// </summary>
		internal async Task ApplyRulesAsync()
		{
			try
			{
				if (m_activeBISSource == null)
					return;

				if (RuleCollection == null)
					return;

				if (AddGroupLayerVisibility == System.Windows.Visibility.Visible)
					return;

				if (!NoDuplicateRules)
					return;

				if (!HasDefinedRules())
				{
					await RemoveSorting();
					UnsavedVisibility = System.Windows.Visibility.Visible;

					if (!AutoApply)
						ApplyEnabled = false;

					return;
				}

				await QueuedTask.Run(() =>
				{
					List<string> listOrderedGuids = GetListOrderedGuids();
					UpdateSortedDatasetsCollection(listOrderedGuids);
					UpdateBisCatalogDraw();
					UpdateBISBDILockRaster();
				});
				UnsavedVisibility = System.Windows.Visibility.Visible;

				if (!AutoApply)
					ApplyEnabled = false;

				m_bManuallySorted = false;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message ?? "", "Compose Surface Error");
				EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (ApplyRulesAsync) : " + ex.Message);
			}
		}

		/// <summary>
		/// Asks the catalog table for every row's GlobalID, sorted by the defined rules in list
		/// order, with object ID ascending as the final tiebreaker. An order rule other than the
		/// Ascending resource sorts descending, and rules whose field is no longer in the table are
		/// skipped. It returns an empty list when only the object-ID sort remains.
		/// </summary>
		private List<string> GetListOrderedGuids()
		{
			List<string> listOrderedGuids = new List<string>();
			var bisCatalogTable = m_activeBISSource.GetBisCatalog();
			if (bisCatalogTable == null)
				return listOrderedGuids;

			using (FeatureClassDefinition fcDef = bisCatalogTable.GetDefinition())
			{
				List<SortDescription> listSorts = new List<SortDescription>();
				foreach (RuleVM rule in RuleCollection)
				{
					if (!rule.SelectedAttribute.Item1.Equals(Resources.ComposeSurfaceRes.None))
					{
						string ruleField = rule.SelectedAttribute.Item1;
						string selectedRule = rule.SelectedRule;
						Field currentField = fcDef.GetFields().FirstOrDefault(f => f.Name.Equals(ruleField, StringComparison.OrdinalIgnoreCase));
						if (currentField != null)
						{
							SortDescription curSortDesc = new SortDescription(currentField)
							{
								SortOrder = selectedRule == Resources.ComposeSurfaceRes.Ascending ? SortOrder.Ascending : SortOrder.Descending
							};
							listSorts.Add(curSortDesc);
						}
					}
				}
				string oidFieldName = fcDef.GetObjectIDField();
				SortDescription oidSortDesc = new SortDescription(fcDef.GetFields().FirstOrDefault(f => f.Name.Equals(oidFieldName, StringComparison.OrdinalIgnoreCase)))
				{
					SortOrder = SortOrder.Ascending
				};
				listSorts.Add(oidSortDesc);
				if (listSorts.Count <= 1)
					return listOrderedGuids;

				TableSortDescription tableSortDesc = new TableSortDescription(listSorts);
				using (RowCursor rowCursor = bisCatalogTable.Sort(tableSortDesc))
				{
					while (rowCursor != null && rowCursor.MoveNext())
					{
						using (Row row = rowCursor.Current)
						{
							string guid = Convert.ToString(row["GlobalID"]);
							listOrderedGuids.Add(guid);
						}
					}
				}
			}

			return listOrderedGuids;
		}

		/// <summary>
		/// Replaces SortedDatasets with a copy ordered by each GUID's position in the given list. A
		/// GUID not in the list ranks -1 and moves to the front, and OrderBy is stable, so ties
		/// keep their current order. For example, with the list [g2,g1], the datasets [g1,g2,g3]
		/// become [g3,g2,g1].
		/// </summary>
		internal void UpdateSortedDatasetsCollection(List<string> listOrderedGUIDs)
		{
			try
			{
				// A new collection is assigned, not reordered in place, so the SortedDatasets
				// property raises its change notification.
				SortedDatasets = new ObservableCollection<DragableDataset>(SortedDatasets.OrderBy(d => listOrderedGUIDs.IndexOf(d.GUID)));
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message ?? "", "Compose Surface Error");
				EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (UpdateSortedDatasetsCollection) : " + ex.Message);
			}
		}

		/// <summary>
		/// In one edit operation, writes cd_draworder for each catalog row whose GlobalID is
		/// listed: the count of datasets minus the row's index. With three datasets, the first gets
		/// 3, the second 2 and the third 1, so the top of the list has the highest value. Rows that
		/// are not listed keep their value. Only GlobalID and cd_draworder are fetched.
		/// </summary>
		internal void UpdateBisCatalogDraw()
		{
			try
			{
				using (var bisCatalog = m_activeBISSource.GetBisCatalog())
				{
					EditOperation editOp = new EditOperation();
					editOp.Callback(context =>
					{
						QueryFilter qf = new QueryFilter() { SubFields = "GlobalID,cd_draworder" };
						using (RowCursor rowCursor = bisCatalog.Search(qf, false))
						{
							while (rowCursor != null && rowCursor.MoveNext())
							{
								string sGUID;
								using (Feature feature = rowCursor.Current as Feature)
								{
									if (feature == null)
										continue;

									int globalIDIndex = feature.FindField("GlobalID");
									if (globalIDIndex < 0)
										continue;

									int drawOrderIndex = feature.FindField("cd_draworder");
									if (drawOrderIndex < 0)
										continue;

									sGUID = Convert.ToString(feature[globalIDIndex]);
									if (SortedDatasets.Any(d => d.GUID.Equals(sGUID)))
									{
										// The feature is invalidated before and after the store so
										// its display is refreshed for both the old and the new
										// value.
										context.Invalidate(feature);
										DragableDataset validDs = SortedDatasets.Where(d => d.GUID.Equals(sGUID)).FirstOrDefault();
										int firstIndex = SortedDatasets.IndexOf(validDs);
										feature[drawOrderIndex] = SortedDatasets.Count - firstIndex;
										feature.Store();
										context.Invalidate(feature);
									}
								}
							}
						}
					}, bisCatalog);
					editOp.Execute();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message ?? "", "Compose Surface Error");
				EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (UpdateBisCatalogDraw) : " + ex.Message);
			}
		}

		/// <summary>
		/// Builds a comma-separated list of the mosaic catalog's object IDs in SortedDatasets order
		/// and sets it as the lock-raster ID on the compose mosaic layer. For example, datasets
		/// [g1,g2] with mosaic rows g1 as OID 7 and g2 as OID 4 give "7,4". Listed datasets with no
		/// mosaic row are left out.
		/// </summary>
		internal void UpdateBISBDILockRaster()
		{
			try
			{
				var composeMosaicLayer = GetComposeMosaicLayer();
				var bisBDI = m_activeBISSource.GetBisBDI();
				if (composeMosaicLayer == null || bisBDI == null)
					return;

				var bisBDICatalog = bisBDI.GetCatalog();
				if (bisBDICatalog == null)
					return;

				Dictionary<string, string> mapGUIDtoOID = new Dictionary<string, string>();
				QueryFilter govQf = new QueryFilter() { SubFields = "BisDatasetId,OBJECTID" };
				using (RowCursor govRC = bisBDICatalog.Search(govQf, false))
				{
					while (govRC != null && govRC.MoveNext())
					{
						string featureGUID;
						using (Feature govFeature = govRC.Current as Feature)
						{
							if (govFeature == null)
								continue;

							int bisGuidIdx = govFeature.FindField("BisDatasetId");
							if (bisGuidIdx < 0)
								continue;

							int oidIdx = govFeature.FindField("OBJECTID");
							if (oidIdx < 0)
								continue;

							featureGUID = Convert.ToString(govFeature[bisGuidIdx]);
							if (featureGUID != null && SortedDatasets.Any(d => d.GUID.Equals(featureGUID)))
							{
								string stringOID = Convert.ToString(govFeature[oidIdx]);
								// Dictionary.Add throws if two mosaic rows share a listed GUID;
								// the catch then reports it and leaves the mosaic rule unchanged.
								mapGUIDtoOID.Add(featureGUID, stringOID);
							}
						}
					}
				}

				StringBuilder lockRasterId = new StringBuilder();
				foreach (DragableDataset ds in SortedDatasets)
				{
					string sOID;
					if (mapGUIDtoOID.TryGetValue(ds.GUID, out sOID))
					{
						if (lockRasterId.Length > 0)
							lockRasterId.Append(',');
						lockRasterId.Append(sOID);
					}
				}

				string sLockRasterId = lockRasterId.ToString();
				var imageLayer = composeMosaicLayer.GetImageLayer();
				if (imageLayer != null)
				{
					var mosaicRule = imageLayer.GetMosaicRule();
					if (mosaicRule != null)
					{
						mosaicRule.MosaicMethod = RasterMosaicMethod.LockRaster;
						mosaicRule.LockRasterID = sLockRasterId;
						imageLayer.SetMosaicRule(mosaicRule);
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message ?? "", "Compose Surface Error");
				EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (UpdateBISBDILockRaster) : " + ex.Message);
			}
		}

		/// <summary>
		/// Removes the rule-driven order: every catalog row's cd_draworder is set to 4000 and the
		/// lock-raster list is cleared. SortedDatasets is reordered to the sequence in which the
		/// catalog search returned the listed rows. The edit callback fills defaultOrderGUIDs while
		/// Execute runs, which is why the reorder comes after the queued task.
		/// </summary>
		private async Task RemoveSorting()
		{
			try
			{
				if (m_activeBISSource == null)
					return;

				List<string> defaultOrderGUIDs = new List<string>();
				await QueuedTask.Run(() =>
				{
					var bisCatalog = m_activeBISSource.GetBisCatalog();
					if (bisCatalog == null)
						return;

					EditOperation editOp = new EditOperation();
					editOp.Callback(context =>
					{
						QueryFilter qf = new QueryFilter() { SubFields = "GlobalID,cd_draworder" };
						using (RowCursor rowCursor = bisCatalog.Search(qf, false))
						{
							while (rowCursor != null && rowCursor.MoveNext())
							{
								using (Feature feature = rowCursor.Current as Feature)
								{
									if (feature == null)
										continue;

									int drawOrderIndex = feature.FindField("cd_draworder");
									if (drawOrderIndex < 0)
										continue;

									context.Invalidate(feature);
									feature[drawOrderIndex] = 4000L;
									feature.Store();
									context.Invalidate(feature);

									if (SortedDatasets.Any(s => s.GUID.Equals(Convert.ToString(feature["GlobalID"]))))
										defaultOrderGUIDs.Add(Convert.ToString(feature["GlobalID"]));
								}
							}
						}
					}, bisCatalog);
					editOp.Execute();

					var composeMosaicLayer = GetComposeMosaicLayer();
					var bisBDI = m_activeBISSource.GetBisBDI();
					if (composeMosaicLayer == null || bisBDI == null)
						return;

					var imageLayer = composeMosaicLayer.GetImageLayer();
					if (imageLayer != null)
					{
						var mosaicRule = imageLayer.GetMosaicRule();
						if (mosaicRule != null)
						{
							mosaicRule.MosaicMethod = RasterMosaicMethod.LockRaster;
							mosaicRule.LockRasterID = "";
							imageLayer.SetMosaicRule(mosaicRule);
						}
					}
				});
				UpdateSortedDatasetsCollection(defaultOrderGUIDs);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message ?? "", "Compose Surface Error");
				EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (RemoveSorting) : " + ex.Message);
			}
		}

		private System.Windows.Input.ICommand _removeRuleCmd = null;
		public System.Windows.Input.ICommand RemoveRuleCmd
		{
			get
			{
				return _removeRuleCmd ?? (_removeRuleCmd = new RelayCommand(param => RemoveRule(param), (param) => { return true; }, true, true));
			}
		}
		/// <summary>
		/// Removes the given rule, refreshes the duplicate flag before any apply, then applies at
		/// once when AutoApply is on, or enables Apply when it is off.
		/// </summary>
		private void RemoveRule(object param)
		{
			if (param is RuleVM ruleVM)
			{
				RuleCollection.Remove(ruleVM);
				CheckForDuplicateRules();

				if (AutoApply)
					_ = ApplyRulesAsync();

				ClearEnabled = (RuleCollection.Count > 0);
				UpdateSaveRulesEnabled();

				if (!AutoApply)
					ApplyEnabled = true;
			}
		}

		private System.Windows.Input.ICommand _clearRulesCmd = null;
		public System.Windows.Input.ICommand ClearRulesCmd
		{
			get
			{
				return _clearRulesCmd ?? (_clearRulesCmd = new RelayCommand(() => ClearRulesAsync(), () => { return true; }, true, true));
			}
		}
		/// <summary>
		/// Drops every rule and resets the draw order through RemoveSorting. CheckForDuplicateRules
		/// runs on the empty list first, clearing any duplicate flag before new rules are added.
		/// </summary>
		private async Task ClearRulesAsync()
		{
			try
			{
				RuleCollection.Clear();
				CheckForDuplicateRules();
				await RemoveSorting();

				UpdateSaveRulesEnabled();
				UnsavedVisibility = System.Windows.Visibility.Visible;
				ClearEnabled = false;
				ApplyEnabled = false;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message ?? "", "Compose Surface Error");
				EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (ClearRules) : " + ex.Message);
			}
		}

		private System.Windows.Input.ICommand _pushDatasetUpCmd = null;
		public System.Windows.Input.ICommand PushDatasetUpCmd
		{
			get
			{
				return _pushDatasetUpCmd ?? (_pushDatasetUpCmd = new RelayCommand(async param => {
					try
					{
						if (param is DragableDataset dragableDataset && SortedDatasets.Contains(dragableDataset))
						{
							int indexFrom = SortedDatasets.IndexOf(dragableDataset);
							// The top item cannot move up, so no reorder or draw-order write
							// happens.
							if (indexFrom == 0)
								return;

							SortedDatasets.Remove(dragableDataset);
							SortedDatasets.Insert(indexFrom - 1, dragableDataset);

							await ApplyManualSort();
							NotifyPropertyChanged(() => SortedDatasets);
						}
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message ?? "", "Compose Surface Error");
						EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (PushDatasetUpCmd) : " + ex.Message);
					}
				}, () => { return true; }, true, true));
			}
		}

		private System.Windows.Input.ICommand _pushDatasetDownCmd = null;
		public System.Windows.Input.ICommand PushDatasetDownCmd
		{
			get
			{
				return _pushDatasetDownCmd ?? (_pushDatasetDownCmd = new RelayCommand(async param => {
					try
					{
						if (param is DragableDataset dragableDataset && SortedDatasets.Contains(dragableDataset))
						{
							int indexFrom = SortedDatasets.IndexOf(dragableDataset);
							// The bottom item cannot move down, so it is left where it is.
							if (indexFrom >= SortedDatasets.Count - 1)
								return;

							SortedDatasets.Remove(dragableDataset);
							SortedDatasets.Insert(indexFrom + 1, dragableDataset);

							await ApplyManualSort();
							NotifyPropertyChanged(() => SortedDatasets);
						}
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message ?? "", "Compose Surface Error");
						EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (PushDatasetDownCmd) : " + ex.Message);
					}
				}, () => { return true; }, true, true));
			}
		}

		private System.Windows.Input.ICommand _removeDatasetCmd = null;
		public System.Windows.Input.ICommand RemoveDatasetCmd
		{
			get
			{
				return _removeDatasetCmd ?? (_removeDatasetCmd = new RelayCommand(async param => {
					try
					{
						// Removes the dataset, refilters the layers so it disappears from the map,
						// then rewrites the draw order for the datasets that remain.
						if (param is DragableDataset dragableDataset && SortedDatasets.Contains(dragableDataset))
						{
							SortedDatasets.Remove(dragableDataset);

							await QueuedTask.Run(() =>
							{
								var bisCatalogTable = m_activeBISSource.GetBisCatalog();
								UpdateComposeDefQuery(bisCatalogTable);
							});
							await ApplyManualSort();
							NotifyPropertyChanged(() => SortedDatasets);
						}
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message ?? "", "Compose Surface Error");
						EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (RemoveDatasetCmd) : " + ex.Message);
					}
				}, () => { return true; }, true, true));
			}
		}

		private System.Windows.Input.ICommand _selectCmd = null;
		public System.Windows.Input.ICommand SelectCmd
		{
			get
			{
				return _selectCmd ?? (_selectCmd = new RelayCommand(async param => {
					try
					{
						await QueuedTask.Run(() =>
						{
							// Selects the first feature matching the dataset's GUID as a new map
							// selection, on whichever compose layer GetLayerQueryTuple picks.
							Tuple<FeatureLayer, QueryFilter> layerQueryTuple = GetLayerQueryTuple(param);
							if (layerQueryTuple == null)
								return;

							var layer = layerQueryTuple.Item1;
							using (RowCursor rowCursor = layerQueryTuple.Item1.Search(layerQueryTuple.Item2))
							{
								if (rowCursor != null && rowCursor.MoveNext())
								{
									long oid = Convert.ToInt64(rowCursor.Current["OBJECTID"]);
									SelectionSetBuilder ssb = new SelectionSetBuilder();
									ssb.Add(layer, oid);
									MapView.Active.Map.SetSelection(ssb.ToPublicSelectionSet(), ArcGIS.Desktop.Mapping.SelectionCombinationMethod.New);
								}
								else
								{
									MessageBox.Show(Resources.ComposeSurfaceRes.FailedToFindFeature, Resources.ComposeSurfaceRes.Error, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
								}
							}
						});
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message ?? "", "Compose Surface Error");
						EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (SelectCmd) : " + ex.Message);
					}
				}, () => { return true; }, true, true));
			}
		}

		/// <summary>
		/// Chooses the layer and query used to find a dataset's feature on the map. A visible
		/// compose mosaic layer is preferred, and its footprint is searched by the qualified
		/// BisDatasetId. Otherwise a visible compose catalog layer's first sublayer is searched by
		/// GlobalID. Single quotes in the GUID are doubled for the SQL literal. It returns null for
		/// a non-dataset argument, an empty GUID or when neither layer is visible.
		/// </summary>
		internal Tuple<FeatureLayer, QueryFilter> GetLayerQueryTuple(object param)
		{
			try
			{
				string guid = "";
				if (param is DragableDataset ds)
					guid = ds.GUID;

				if (guid.Equals(string.Empty))
					return null;

				string sqlGuid = guid.Replace("'", "''");

				MosaicLayer mosaicLayer = GetComposeMosaicLayer();
				if (mosaicLayer != null && mosaicLayer.IsVisible)
				{
					var footprintLayer = mosaicLayer.GetFootprintLayer();
					if (footprintLayer != null)
					{
						using (var featureClass = footprintLayer.GetFeatureClass())
						{
							if (featureClass != null)
							{
								using (var featureClassDefinition = featureClass.GetDefinition())
								{
									if (featureClassDefinition != null)
									{
										string oidField = featureClassDefinition.GetObjectIDField();
										string shapeField = featureClassDefinition.GetShapeField();
										var mosaicDataset = m_activeBISSource.GetBisBDI();
										if (mosaicDataset != null)
										{
											string qualifiedBisId = BathymetryUtilities.GetQualifiedMosaicFieldName(m_activeBISSource._gdb, mosaicDataset.GetCompleteName(), "BisDatasetId");
											QueryFilter qfBDIDetails = new QueryFilter() { SubFields = $"BisDetails,{oidField},{shapeField}", WhereClause = qualifiedBisId + " = '" + sqlGuid + "'" };
											return new Tuple<FeatureLayer, QueryFilter>(footprintLayer, qfBDIDetails);
										}
									}
								}
							}
						}
					}
				}

				var catalogTable = m_activeBISSource.GetBisCatalog();
				if (catalogTable != null)
				{
					CatalogLayer catalogLayer = GetComposeCatalogLayer(catalogTable);
					if (catalogLayer != null && catalogLayer.IsVisible)
					{
						if (catalogLayer.Layers[0] is FeatureLayer footprintLayer)
						{
							using (var featureClass = footprintLayer.GetFeatureClass())
							{
								if (featureClass != null)
								{
									using (var featureClassDefinition = featureClass.GetDefinition())
									{
										if (featureClassDefinition != null)
										{
											string globalIdField = featureClassDefinition.GetGlobalIDField();
											string oidField = featureClassDefinition.GetObjectIDField();
											string shapeField = featureClassDefinition.GetShapeField();
											QueryFilter bisDetailsQf = new QueryFilter() { SubFields = $"{globalIdField},{oidField},{shapeField}", WhereClause = globalIdField + " = '" + sqlGuid + "'" };
											return new Tuple<FeatureLayer, QueryFilter>(footprintLayer, bisDetailsQf);

										}
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message ?? "", "Compose Surface Error");
				EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (GetLayerQueryTuple) : " + ex.Message);
			}

			return null;
		}

		private System.Windows.Input.ICommand _addToSelectionCmd = null;
		public System.Windows.Input.ICommand AddToSelectionCmd
		{
			get
			{
				return _addToSelectionCmd ?? (_addToSelectionCmd = new RelayCommand(async param => {
					try
					{
						// Same lookup as SelectCmd, but the feature is added to the current
						// selection instead of replacing it.
						await QueuedTask.Run(() =>
						{
							Tuple<FeatureLayer, QueryFilter> layerQueryTuple = GetLayerQueryTuple(param);
							if (layerQueryTuple == null)
								return;

							var layer = layerQueryTuple.Item1;
							using (RowCursor rowCursor = layerQueryTuple.Item1.Search(layerQueryTuple.Item2))
							{
								if (rowCursor != null && rowCursor.MoveNext())
								{
									long oid = Convert.ToInt64(rowCursor.Current["OBJECTID"]);
									SelectionSetBuilder ssb = new SelectionSetBuilder();
									ssb.Add(layer, oid);
									MapView.Active.Map.SetSelection(ssb.ToPublicSelectionSet(), ArcGIS.Desktop.Mapping.SelectionCombinationMethod.Add);
								}
								else
								{
									MessageBox.Show(Resources.ComposeSurfaceRes.FailedToFindFeature, Resources.ComposeSurfaceRes.Error, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
								}
							}
						});
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message ?? "", "Compose Surface Error");
						EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (AddToSelectionCmd) : " + ex.Message);
					}
				}, () => { return true; }, true, true));
			}
		}

		private System.Windows.Input.ICommand _flashCmd = null;
		public System.Windows.Input.ICommand FlashCmd
		{
			get
			{
				return _flashCmd ?? (_flashCmd = new RelayCommand(async param => {
					try
					{
						// Flashes the first feature matching the dataset on the layer chosen by
						// GetLayerQueryTuple.
						await QueuedTask.Run(() =>
						{
							Tuple<FeatureLayer, QueryFilter> layerQueryTuple = GetLayerQueryTuple(param);
							if (layerQueryTuple == null)
								return;

							var layer = layerQueryTuple.Item1;
							using (RowCursor rowCursor = layerQueryTuple.Item1.Search(layerQueryTuple.Item2))
							{
								if (rowCursor != null && rowCursor.MoveNext())
								{
									long oid = Convert.ToInt64(rowCursor.Current["OBJECTID"]);
									MapView.Active.FlashFeature(layer, oid);
								}
								else
								{
									MessageBox.Show(Resources.ComposeSurfaceRes.FailedToFindFeature, Resources.ComposeSurfaceRes.Error, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
								}
							}
						});
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message ?? "", "Compose Surface Error");
						EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (FlashCmd) : " + ex.Message);
					}
				}, () => { return true; }, true, true));
			}
		}

		private RelayCommand _zoomToCmd = null;
		public System.Windows.Input.ICommand ZoomToCmd
		{
			get
			{
				// Zooms to the dataset's feature, centred on the midpoint of its extent; XMin 10
				// and XMax 30 give an X of 20. Both the point and the extent are projected when
				// the map uses another spatial reference. A point feature has no area, so the
				// current view extent is scaled by a ratio of 0.2 instead, giving a view a fifth
				// of the size. Other shapes use their own extent enlarged by 10 percent. The move
				// is animated over 500 ms.
				return _zoomToCmd ?? (_zoomToCmd = new RelayCommand(async param => {
					try
					{
						await QueuedTask.Run(() =>
						{
							Tuple<FeatureLayer, QueryFilter> layerQueryTuple = GetLayerQueryTuple(param);
							if (layerQueryTuple == null)
								return;

							FeatureLayer layer = layerQueryTuple.Item1;
							using (FeatureClass featureClass = layerQueryTuple.Item1.GetFeatureClass())
							using (FeatureClassDefinition featureClassDefinition = featureClass.GetDefinition())
							using (RowCursor rowCursor = layerQueryTuple.Item1.Search(layerQueryTuple.Item2))
							{
								if (rowCursor != null && rowCursor.MoveNext())
								{
									using (Row row = rowCursor.Current)
									{
										string shapeField = featureClassDefinition.GetShapeField();
										Geometry shape = row[shapeField] as Geometry;
										Envelope ext = shape.Extent;
										MapPoint fc_mp = MapPointBuilderEx.CreateMapPoint(ext.XMin + (ext.XMax - ext.XMin) / 2, ext.YMin + (ext.YMax - ext.YMin) / 2, shape.SpatialReference);
										Envelope extent = MapView.Active.Extent;

										try
										{
											if (!fc_mp.SpatialReference.IsEqual(extent.SpatialReference, false))
											{
												fc_mp = GeometryEngine.Instance.Project(fc_mp, extent.SpatialReference) as MapPoint;
												ext = GeometryEngine.Instance.Project(ext, extent.SpatialReference) as Envelope;
											}
											Envelope filteredShape = null;
											if (shape.GeometryType == GeometryType.Point)
											{
												filteredShape = extent.Expand(0.2, 0.2, true);
											}
											else
											{
												filteredShape = ext.Expand(1.1, 1.1, true);
											}

											filteredShape = filteredShape.CenterAt(fc_mp.X, fc_mp.Y);
											MapView.Active.ZoomTo(filteredShape, new TimeSpan(0, 0, 0, 0, 500));
										}
										catch
										{
											MessageBox.Show(Resources.ComposeSurfaceRes.FailedToZoomTo, Resources.ComposeSurfaceRes.Error, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
											return;
										}
									}
								}
								else
								{
									MessageBox.Show(Resources.ComposeSurfaceRes.FailedToFindFeature, Resources.ComposeSurfaceRes.Error, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
								}
							}
						});
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message ?? "", "Compose Surface Error");
						EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (ZoomToCmd) : " + ex.Message);
					}
				}, () => { return true; }, true, true));
			}
		}

		private RelayCommand _panToCmd = null;
		public System.Windows.Input.ICommand PanToCmd
		{
			get
			{
				// Recentres the current view on the midpoint of the dataset's feature extent,
				// keeping the view's size, and animates over 500 ms. The point is projected first
				// if the spatial references differ.
				return _panToCmd ?? (_panToCmd = new RelayCommand(async param => {
					try
					{
						await QueuedTask.Run(() =>
						{
							Tuple<FeatureLayer, QueryFilter> layerQueryTuple = GetLayerQueryTuple(param);
							if (layerQueryTuple == null)
								return;

							FeatureLayer layer = layerQueryTuple.Item1;
							using (FeatureClass featureClass = layerQueryTuple.Item1.GetFeatureClass())
							using (FeatureClassDefinition featureClassDefinition = featureClass.GetDefinition())
							using (RowCursor rowCursor = layerQueryTuple.Item1.Search(layerQueryTuple.Item2))
							{
								if (rowCursor != null && rowCursor.MoveNext())
								{
									using (Row row = rowCursor.Current)
									{
										string shapeField = featureClassDefinition.GetShapeField();
										Geometry shape = row[shapeField] as Geometry;
										Envelope ext = shape.Extent;
										MapPoint fc_mp = MapPointBuilderEx.CreateMapPoint(ext.XMin + (ext.XMax - ext.XMin) / 2, ext.YMin + (ext.YMax - ext.YMin) / 2, shape.SpatialReference);
										Envelope extent = MapView.Active.Extent;

										try
										{
											if (!fc_mp.SpatialReference.IsEqual(extent.SpatialReference, false))
											{
												fc_mp = GeometryEngine.Instance.Project(fc_mp, extent.SpatialReference) as MapPoint;
											}
											Envelope filteredShape = extent.CenterAt(fc_mp.X, fc_mp.Y);
											MapView.Active.ZoomTo(filteredShape, new TimeSpan(0, 0, 0, 0, 500));
										}
										catch
										{
											MessageBox.Show(Resources.ComposeSurfaceRes.FailedToPanTo, Resources.ComposeSurfaceRes.Error, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
											return;
										}
									}
								}
								else
								{
									MessageBox.Show(Resources.ComposeSurfaceRes.FailedToFindFeature, Resources.ComposeSurfaceRes.Error, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
								}
							}
						});
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message ?? "", "Compose Surface Error");
						EventLog.Write(EventLog.EventType.Error, "BATHYMETRY / (ZoomToCmd) : " + ex.Message);
					}
				}, () => { return true; }, true, true));
			}
		}

		/// <summary>
		/// Clears the rule list, the dataset list and the stored rules for each source.
		/// </summary>
		public void Dispose()
		{
			m_ruleCollection.Clear();
			m_sortedDatasets.Clear();
			m_mapBISSourceToRuleCollection.Clear();
		}
	}
}
