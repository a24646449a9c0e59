/*
 * Groups the active map's top-level feature layers into group layers named by a per-feature-class
 * theme read from a DBS_FC_VVT table in each layer's geodatabase. The button is enabled only while
 * the active map has layers. A click shows a cancellable progress dialog and pauses drawing. On
 * the worker thread it builds a feature-class-to-theme map, sorts layers into themes or a skipped
 * list, and then moves them inside one undoable composite operation. Drawing is restored to its
 * earlier paused state afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Maritime.Resources;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
	class GroupLayersByThemeCommand : ArcGIS.Desktop.Framework.Contracts.Button
	{
		public GroupLayersByThemeCommand()
		{
			Enabled = IsEnabled();
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			Enabled = IsEnabled();
		}

		protected Boolean IsEnabled()
		{
			// With no active view or map the comparison is against null, which is false, so the
			// button stays disabled.
			return MapView.Active?.Map?.Layers.Count > 0;
		}

		protected override async void OnClick()
		{
			// Captured before the worker pauses drawing, so the finally block restores the user's
			// own setting rather than forcing it back on.
			Boolean bWasPaused = MapView.Active.DrawingPaused;
			try
			{
				using var progress = new ProgressDialog(GroupLayersByThemeRes.GroupingLayers, GroupLayersByThemeRes.Canceled, 100, false);
				var status = new CancelableProgressorSource(progress) {	Max = 100	};
				progress.Show();
				await QueuedTask.Run(() =>
					{
						MapView.Active.DrawingPaused = true;

						// Only feature layers directly under the map are considered, so layers
						// already inside a group layer stay where they are.
						var selectedLayers = MapView.Active?.Map?.GetLayersAsFlattenedList().OfType<BasicFeatureLayer>().Where(layer => layer.Parent is not GroupLayer).ToList();

						if (selectedLayers == null || selectedLayers.Count == 0)
						{
							MessageBox.Show(GroupLayersByThemeRes.NoLayersPresent, GroupLayersByThemeRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
							return;
						}

						var visitedDatastore = new HashSet<string>();
						var mapFC2theme = new Dictionary<string, string>();

						var mapExistingGroupLayers = new Dictionary<string, GroupLayer>();
						var mapTheme2Layers = new SortedDictionary<string, List<BasicFeatureLayer>>(new ReverseComparator<string>());
						// Top-level layers that are not feature layers, including group layers,
						// are never themed. They are later moved to the top of the map, and any
						// that end up as empty groups are removed.
						var listSkippedLayers = MapView.Active?.Map?.GetLayersAsFlattenedList()
							.Where(layer => layer is not BasicFeatureLayer && layer.Parent is not GroupLayer)
							.ToList();
						
						foreach (BasicFeatureLayer layer in selectedLayers)
						{
							using var datastore = layer?.GetTable()?.GetDatastore();
							if (datastore is not Geodatabase geodatabase) continue;

							var SQLSyntax = geodatabase.GetSQLSyntax();
							string connectionString = geodatabase.GetConnectionString();

							// already visited, skipping
							if (!visitedDatastore.Add(connectionString)) continue;

							string tableName = layer.GetTable().GetName();
							Tuple<string, string, string> tuple = SQLSyntax.ParseTableName(tableName);
							Table myTable = null;
							try
							{
								// The theme table is qualified with the database and owner parts
								// of the layer's own table name. A failure to open it is treated
								// like a missing table, and that datastore is skipped.
								myTable = geodatabase.OpenDataset<Table>(SQLSyntax.QualifyTableName(tuple.Item1, tuple.Item2, "DBS_FC_VVT"));
							}
							catch { }

							if (myTable == null) continue;
							using var themeTable = myTable;

							var queryFilter = new QueryFilter {	SubFields = "FeatureClass, GroupTheme" };

							using var rows = myTable.Search(queryFilter, true);
							while (rows != null && rows.MoveNext())
							{
								String featureClassName = (String)rows.Current["FeatureClass"];
								String groupName = (String)rows.Current["GroupTheme"];
								String exists;
								// Conflicting rows only produce a warning. The later row still
								// overwrites the theme, so the last one read wins.
								if (mapFC2theme.TryGetValue(featureClassName, out exists) && groupName != exists)
								{
									MessageBox.Show($"Inconsistent theme configured for {featureClassName}! (Mapped to {groupName} and {exists})", GroupLayersByThemeRes.InvalidConfiguration, MessageBoxButton.OK, MessageBoxImage.Error);
								}
								mapFC2theme[featureClassName] = groupName;
							}
							if (status.Progressor.CancellationToken.IsCancellationRequested)
							{
								break;
							}
						}

						if (mapFC2theme.Count == 0)
						{
							MessageBox.Show(GroupLayersByThemeRes.NoValidWorkspacesPresent, GroupLayersByThemeRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
							return;
						}

						if (status.Progressor.CancellationToken.IsCancellationRequested) return;

						status.Progressor.Value = 10;

						foreach (BasicFeatureLayer layer in selectedLayers)
						{
							using var datastore = layer?.GetTable()?.GetDatastore();
							if (datastore is not Geodatabase geodatabase) continue;

							var SQLSyntax = geodatabase.GetSQLSyntax();
							string tableName = layer.GetTable().GetName();
							// Only the unqualified table-name part is matched against the
							// FeatureClass values, using the dictionary's default case-sensitive
							// comparison. Layers with no match join the skipped list; layers
							// outside a geodatabase are neither themed nor moved.
							string featureClassName = SQLSyntax.ParseTableName(tableName).Item3;
							String group;
							if (mapFC2theme.TryGetValue(featureClassName, out group))
							{
								if (!mapTheme2Layers.ContainsKey(group))
								{
									mapTheme2Layers[group] = new List<BasicFeatureLayer>();
								}
								mapTheme2Layers[group].Add(layer);
								
								if (mapExistingGroupLayers.ContainsKey(group))
								{
									continue;
								}
								if (layer.Parent is not GroupLayer parent || !parent.Name.Equals(group, StringComparison.OrdinalIgnoreCase))
								{
									continue;
								}
								mapExistingGroupLayers[group] = parent;
							}
							else
							{
								listSkippedLayers.Add(layer);
							}
						}
						var iTotalLayerCount = listSkippedLayers.Count;

						// Group layers found anywhere in the map whose name matches a theme,
						// ignoring case, are reused instead of new groups being created.
						var allGroupLayers = MapView.Active.Map.GetLayersAsFlattenedList().OfType<GroupLayer>();
						foreach (KeyValuePair<string, List<BasicFeatureLayer>> kvp in mapTheme2Layers)
						{
							iTotalLayerCount += kvp.Value.Count;
							GroupLayer gl = allGroupLayers.Where(gl => gl.Name.Equals(kvp.Key, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
							if (gl != null)
							{
								mapExistingGroupLayers[kvp.Key] = gl;
							}
						}

						// All moves, creations and removals form one undo step. If the user
						// cancels midway, the moves already made stay inside that step.
						MapView.Active.Map.OperationManager.CreateCompositeOperation(() =>
						{
							int i = 0;
							// The list is sorted by name descending and each layer is inserted at
							// index 0, so they finish in ascending name order from the top.
							listSkippedLayers.Sort((arg1, arg2) => arg2.Name.CompareTo(arg1.Name));
							foreach (var skippedLayer in listSkippedLayers)
							{
								MapView.Active.Map.MoveLayer(skippedLayer, 0);
								i++;
								// Progress runs from 10 to 100 across every layer moved. For
								// example, with 20 layers in total, the 10th move gives 10 +
								// round(10 / 20 × 90) = 55. The loops only run when there are
								// layers, so the divisor is never zero here.
								uint newv = 10 + (uint)Math.Round((double)i / (double)iTotalLayerCount * 0.9 * 100);
								status.Progressor.Value = newv;
								if (status.Progressor.CancellationToken.IsCancellationRequested)
								{
									break;
								}
							}
							foreach (KeyValuePair<string, List<BasicFeatureLayer>> kvp in mapTheme2Layers)
							{
								GroupLayer themeLayer = null;
								if (mapExistingGroupLayers.ContainsKey(kvp.Key))
								{
									themeLayer = mapExistingGroupLayers[kvp.Key];
								} else
								{ 
									// New theme groups are inserted at index 0 after the skipped
									// layers have moved, so they sit above them.
									var glcp = new GroupLayerCreationParams {	MapMemberPosition = MapMemberPosition.Index, MapMemberIndex = 0, Name = kvp.Key };
									themeLayer = LayerFactory.Instance.CreateLayer<GroupLayer>(glcp, MapView.Active.Map);
									mapExistingGroupLayers[kvp.Key] = themeLayer;
								}

								// Each layer is inserted at index 0, so the final order is the
								// reverse of this iteration. The lowest ShapeType value ends
								// topmost, annotation layers sit above other layers of the same
								// shape type, and names read ascending from the top.
								foreach (var layer in kvp.Value.OrderByDescending(x => x.ShapeType).ThenByDescending(x => x is AnnotationLayer ? 0 : 1).ThenByDescending(x => x.Name))
								{
									MapView.Active.Map.MoveLayer(layer, themeLayer, 0);
									i++;
									uint newv = 10 + (uint)Math.Round((double)i / (double)iTotalLayerCount * 0.9 * 100);
									status.Progressor.Value = newv;
									if (status.Progressor.CancellationToken.IsCancellationRequested)
									{
										break;
									}
								}
								if (status.Progressor.CancellationToken.IsCancellationRequested)
								{
									break;
								}
							}
							status.Progressor.Value = 100;
							// Group layers that are now empty are removed. Groups reused as themes
							// keep their moved layers and therefore stay.
							foreach (Layer l in listSkippedLayers)
							{
								if (l is GroupLayer gl && gl.Layers.Count == 0)
								{
									MapView.Active.Map.RemoveLayer(gl);
								}
							}
						}, GroupLayersByThemeRes.GroupLayersByTheme);
						
					}, status.Progressor);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, GroupLayersByThemeRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
			}
			finally
			{
				MapView.Active.DrawingPaused = bWasPaused;
			}

		}

	}
}
