/*
 * A ribbon gallery lists data-engineering tools for the active OutlineStatisticsViewModel pane and
 * opens the chosen tool's geoprocessing dialog with the pane's map member filled in. The gallery's
 * ID picks the group (construct, format, clean or integrate). SetNameGroup then chooses tool names
 * for that group based on whether the pane's data comes from a raster, is a table, or neither.
 * AddOption turns each name into a DEGalleryItem in _tools, using the DataEngineeringToolInfo
 * lookups. Each time the drop-down opens, _tools is cleared and refilled, and its items are copied
 * into the gallery.
 */
using System.Collections.ObjectModel;
using System;
using ArcGIS.Desktop.DataEngineering.LocalResources;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.DataEngineering
{
	class DataEngineeringGallery : Gallery
	{
		/// <summary>
		/// Stops the constructor's fill from running more than once.
		/// </summary>
		private bool _isInitialized;
		/// <summary>
		/// Staging list that AddOption appends to. It must be cleared before each refill, or items
		/// repeat.
		/// </summary>
		public ObservableCollection<DEGalleryItem> _tools = new ObservableCollection<DEGalleryItem>();

		public DataEngineeringGallery() : base()
		{
			Initialize();

			// Lets a click on an item run OnClick, and so OpenTool, every time.
			AlwaysFireOnClick = true;
		}

		protected override void OnClick(GalleryItem item)
		{
			// OpenTool is async void and returns at its first await, so base.OnClick can run
			// before the dialog opens.
			OpenTool(item);
			base.OnClick(item);
		}

		protected override void OnDropDownOpened()
		{
			// AddOption only appends, so without this clear each opening would add the same items
			// again.
			_tools.Clear();
			SetNameGroup();
			this.Clear();
			foreach (DEGalleryItem tool in _tools)
			{
				this.Add(tool);
			}
			base.OnDropDownOpened();
		}

		private void Initialize()
		{
			if (_isInitialized)
				return;
			_isInitialized = true;
			// If no OutlineStatisticsViewModel pane is active at construction, nothing is added
			// and the gallery stays empty until the drop-down opens.
			SetNameGroup();
			this.Clear();
			foreach (DEGalleryItem tool in _tools)
			{
				this.Add(tool);
			}
		}

		private async void OpenTool(object item)
		{
			// get the selected item from the RibbonControl/gallery item/... subclass of GalleryItem
			if (item is DEGalleryItem vItem)
			{
				var pane = FrameworkApplication.Panes.ActivePane;
				// Clicks are ignored unless the active pane is the outline statistics view.
				if (pane.ContentID != OutlineStatisticsViewModel.ViewPanelID) 
					return;
				var appPane = pane as OutlineStatisticsViewModel;
				// The pane's own map member is preferred, and the parent-layer lookup below is
				// used only when it is null.
				MapMember mapMember = appPane.GetMapMember();
				if (mapMember == null)
				{
					try
					{
						// Falls back to resolving the map member from the parent layer. On failure
						// the error is shown and the tool dialog does not open.
						MapMember mapMemberTemp = await DataEngineeringModule.MappingInternal.GetMapMemberAsync(appPane.OutStats.ParentLayer);
						mapMember = mapMemberTemp;
					}
					catch (Exception ex)
					{
						System.Windows.MessageBox.Show(ex.Message);
						return ;
					}
					
				}
				
				// Each branch passes positional values in the tool's parameter order, with the map
				// member placed where the tool expects its input. Empty strings leave a slot
				// unset.
				if (vItem.Id == "stpm.FillMissingValues")
				{
					// The parameter array is built and the dialog is requested inside
					// QueuedTask.Run, off the UI thread.
					await QueuedTask.Run(() =>
					{
						var parameters = Geoprocessing.MakeValueArray(new object[]
						{
							mapMember,
							"",
							"",
							"AVERAGE",
							"K_NEAREST_NEIGHBORS",
							"",
							"",
							"",
							8,
							"",
							"",
							"",
							"",
							"",
							"",
							"",
							"APPEND_TO_INPUT"
						});
						
						Geoprocessing.OpenToolDialogAsync(vItem.Id, parameters, null, null, GPExecuteToolFlags.Default, GPToolDialogFlags.ShowTaskContainer);
					});
				}
				else if (vItem.Id == "stats.TimeSeriesSmoothing")
				{
					await QueuedTask.Run(() =>
					{
						var parameters = Geoprocessing.MakeValueArray(new object[]
						{
							mapMember,
							"",
							"",
							"LOCATION",
							"BACKWARD",
							"",
							"APPEND_TO_INPUT",
							"",
							"",
							"NOT_APPLY_SHORTER_WINDOW",
							"CREATE_POPUP"
						});
						
						Geoprocessing.OpenToolDialogAsync(vItem.Id, parameters, null, null, GPExecuteToolFlags.Default, GPToolDialogFlags.ShowTaskContainer);
						
					});
				}
				else if (vItem.Id == "stats.CalculateRates")
				{
					await QueuedTask.Run(() =>
					{
						var parameters = Geoprocessing.MakeValueArray(new object[]
						{
							mapMember,
							"",
							"APPEND",
							"",
							"CRUDE_RATE",
							"",
							"",
							"",
							"",
							"",
							"",
							"",
							""
						});
						
						Geoprocessing.OpenToolDialogAsync(vItem.Id, parameters, null, null,
							GPExecuteToolFlags.Default, GPToolDialogFlags.ShowTaskContainer);
					});
				}
				else if (vItem.Id == "stats.DimensionReduction")
				{
					await QueuedTask.Run(() =>
					{
						var parameters = Geoprocessing.MakeValueArray(new object[]
						{
							mapMember,
							"",
							"",
							"PCA",
							"SCALE_DATA",
							"",
							"",
							"",
							"NO_APPEND",
							"",
							"",
							0,
							"APPEND_TO_INPUT"
						});
						
						Geoprocessing.OpenToolDialogAsync(vItem.Id, parameters, null, null, GPExecuteToolFlags.Default, GPToolDialogFlags.ShowTaskContainer);
					});
				}
				else if (vItem.Id == "management.Append")
				{
					await QueuedTask.Run(() =>
					{
						// For this tool the map member goes in the second slot, after an empty
						// first value.
						var parameters = Geoprocessing.MakeValueArray(new object[]
						{
							"",
							mapMember
						});
						
						Geoprocessing.OpenToolDialogAsync(vItem.Id, parameters, null, null, GPExecuteToolFlags.Default, GPToolDialogFlags.ShowTaskContainer);
					});
				}
				else if (vItem.Id == "sa.Sample" || vItem.Id == "analysis.SummarizeWithin")
				{
					// A custom dialog title is passed only for sa.Sample; analysis.SummarizeWithin
					// gets null.
					string title = null;
					if (vItem.Id == "sa.Sample")
					{
						title = DEResources.Sample;
					}
					await QueuedTask.Run(() =>
					{
						var parameters = Geoprocessing.MakeValueArray(new object[]
						{
							"",
							mapMember
						});
						
						Geoprocessing.OpenToolDialogAsync(vItem.Id, parameters, null, null, GPExecuteToolFlags.Default, GPToolDialogFlags.ShowTaskContainer,title);
					});
				}
				else
				{
					await QueuedTask.Run(() =>
					{
						// Any other tool gets the map member as its only, first parameter.
						var parameters = Geoprocessing.MakeValueArray(mapMember);
						
						Geoprocessing.OpenToolDialogAsync(vItem.Id, parameters, null, null, GPExecuteToolFlags.Default, GPToolDialogFlags.ShowTaskContainer);
					});
				}
			}
		}

		/// <summary>
		/// Names missing from GeneralFunctions are skipped. A non-empty entry in Tooltips for the
		/// tool id replaces the configured tooltip: the header becomes the tool's name and the text
		/// becomes that entry. The gallery item uses the 32-pixel icon.
		/// </summary>
		public void AddOption(string name, bool enabled = true)
		{
			if (DataEngineeringToolInfo.GeneralFunctions.ContainsKey(name))
			{
				DEToolConfiguration configTool = DataEngineeringToolInfo.GeneralFunctions[name];
				string header = configTool._toolTipHeader;
				string text = configTool._toolTipText;
				if (DataEngineeringToolInfo.Tooltips.ContainsKey(configTool._tool_id))
				{
					string tooltip = DataEngineeringToolInfo.Tooltips[configTool._tool_id];
					if (tooltip != "")
					{
						header = configTool._name;
						text = tooltip;
					}
				}
				_tools.Add(new DEGalleryItem(configTool._tool_id, configTool._name, configTool.GetIcon32(), header, "", "", text, ""));
			}
		}
		/// <summary>
		/// Fills the groups for layers that are neither raster-derived nor tables. Some options
		/// depend on ShapeType: FillMissingValues for polygons or points, SpatialOutlierDetection
		/// for points only, and ApportionPolygon for polygons only. For example, a point layer's
		/// clean group gets DeleteField, AlterField, Project, DeleteRows, FillMissingValues and
		/// SpatialOutlierDetection.
		/// </summary>
		private void AllGroups(OutlineStatisticsViewModel appPane)
		{
			if (ID == "esri_dataengineering_gallery_construct")
			{
				AddOption("CalculateField");
				AddOption("AddField");
				AddOption("CalculateRates");
				AddOption("CalculateGeometryAttributes");
				AddOption("TransformField");
				AddOption("StandardizeField");
				AddOption("DimensionReduction");
				AddOption("TimeSeriesSmoothing");
			}

			if (ID == "esri_dataengineering_gallery_format")
			{
				AddOption("ConvertTemporalField");
				AddOption("ConvertTimeZone");
				AddOption("PivotTable");
				AddOption("TransposeFields");
				AddOption("ReclassifyField");
				AddOption("EncodeField");
			}

			if (ID == "esri_dataengineering_gallery_clean")
			{
				AddOption("DeleteField");
				AddOption("AlterField");
				AddOption("Project");
				AddOption("DeleteRows");
				if (appPane.ShapeType == ArcGIS.Core.CIM.mitaDorType.mitaDorPolygon ||
				    appPane.ShapeType == ArcGIS.Core.CIM.mitaDorType.mitaDorPoint)
					AddOption("FillMissingValues");
				if (appPane.ShapeType == ArcGIS.Core.CIM.mitaDorType.mitaDorPoint)
					AddOption("SpatialOutlierDetection");
			}

			if (ID == "esri_dataengineering_gallery_integrate")
			{
				AddOption("Append");
				AddOption("SpatialJoin");
				AddOption("JoinField");
				AddOption("Near");
				AddOption("SummarizeWithin");
				AddOption("SummarizeNearby");
				AddOption("Sample");
				AddOption("Enrich");
				if (appPane.ShapeType == ArcGIS.Core.CIM.mitaDorType.mitaDorPolygon)
					AddOption("ApportionPolygon");
			}
		}
		/// <summary>
		/// Adds nothing when the active pane isn't an OutlineStatisticsViewModel or when ID matches
		/// no group. The IsFromRaster check comes first and returns early, so raster-derived data
		/// uses the short lists even if IsTable is also set.
		/// </summary>
		public void SetNameGroup()
		{
			var pane = FrameworkApplication.Panes.ActivePane;
			var appPane = pane as OutlineStatisticsViewModel;
			if (appPane != null)
			{
				if (appPane.IsFromRaster)
				{
					if (ID == "esri_dataengineering_gallery_construct")
					{
						AddOption("CalculateField");
						AddOption("AddField");
						AddOption("TransformField");
						AddOption("StandardizeField");
					}
					if (ID == "esri_dataengineering_gallery_format")
					{
						AddOption("ReclassifyField");
						AddOption("EncodeField");
					}
					if (ID == "esri_dataengineering_gallery_clean")
					{
						AddOption("DeleteField");
						AddOption("AlterField");
					}
					if (ID == "esri_dataengineering_gallery_integrate")
					{
						AddOption("JoinField");
					}
					return;
				}
				// Tables get only attribute-based tools, so options such as Project and
				// SpatialJoin are left out. FillMissingValues is added here without a shape check.
				if (appPane.IsTable)
				{
					if (ID == "esri_dataengineering_gallery_construct")
					{
						AddOption("CalculateField");
						AddOption("AddField");
						AddOption("CalculateRates");
						AddOption("TransformField");
						AddOption("StandardizeField");
						AddOption("DimensionReduction");
						AddOption("TimeSeriesSmoothing");
					}
					if (ID == "esri_dataengineering_gallery_format")
					{
						AddOption("ConvertTemporalField");
						AddOption("ConvertTimeZone");
						AddOption("PivotTable");
						AddOption("TransposeFields");
						AddOption("ReclassifyField");
						AddOption("EncodeField");
						
					}
					if (ID == "esri_dataengineering_gallery_clean")
					{
						AddOption("DeleteField");
						AddOption("AlterField");
						AddOption("DeleteRows");
						AddOption("FillMissingValues");
						
					}
					if (ID == "esri_dataengineering_gallery_integrate")
					{
						AddOption("Append");
						AddOption("JoinField");
					}
				}
				else
				{
					// Neither raster-derived nor a table, so the choice falls to the shape-based
					// lists.
					AllGroups(appPane);
				}
			}
		}
	}
}
