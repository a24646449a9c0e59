/*
 * Connects table commands in the contents pane to geoprocessing tools, with the map member
 * selected there as the target. Each command resolves that target through GetSelectedMapMember,
 * which scans the selected layers by type in a fixed order and falls back to a standalone table.
 * The matching Can* properties run the same lookup, often with a single-selection requirement, to
 * decide whether the command is enabled. Most commands open a tool dialog prefilled with the table
 * and, when a table view is active, its current column unless that column is required. Delete
 * field and the remove-all commands instead ask for confirmation and run the tool directly.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.Table;
using ArcGIS.Desktop.Mapping;
using System;
using System.Linq;
using System.Threading;
using System.Windows;

using CIMField = ArcGIS.Core.Internal.CIM.Field;
using LocalResources = ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using Resources = ArcGIS.Desktop.Internal.GeoProcessing.Properties.Resources;
using ProMapping = ArcGIS.Desktop.Internal.Mapping;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;


namespace ArcGIS.Desktop.GeoProcessing
{
	internal partial class Commands
	{
		/// <summary>
		/// Returns null when there is no active contents pane, or when singleOnly is set and the
		/// selected-member count isn't exactly one. Otherwise it searches the selected layers once
		/// per layer type, so the type order picks the winner. For example, with a feature layer
		/// and an annotation layer both selected, the feature layer is returned whichever was
		/// selected first.
		/// </summary>
		private static MapMember GetSelectedMapMember(bool singleOnly = false, bool allowRaster = false)
		{
			var toc = GeoprocessingModule.MappingInternal.ActiveTOC;
			if (toc is null)
				return null;
			if (singleOnly && GeoprocessingModule.MappingInternal.GetSelectedMapMembers().Count != 1)
				return null;

			//This is kind of evil, but we want to find the right kind of layer
			//based on the command most of the time, and to have ALREADY handled
			//the case when raster layers are supported.
			var fl = toc.SelectedLayers.FirstOrDefault(l => ((ProMapping.IInternalLayer)l).LayerType == "CIMFeatureLayer");
			if (fl is not null)
				return fl;
			fl = toc.SelectedLayers.FirstOrDefault(l => ((ProMapping.IInternalLayer)l).LayerType == "CIMSubtypeGroupLayer");
			if (fl is not null)
				return fl;
			fl = toc.SelectedLayers.FirstOrDefault(l => ((ProMapping.IInternalLayer)l).LayerType == "CIMFeatureMosaicSubLayer");
			if (fl is not null)
				return fl;
			fl = toc.SelectedLayers.FirstOrDefault(l => ((ProMapping.IInternalLayer)l).LayerType == "CIMNitfFeatureSubLayer");
			if (fl is not null)
				return fl;
			fl = toc.SelectedLayers.FirstOrDefault(l => ((ProMapping.IInternalLayer)l).LayerType == "CIMAnnotationLayer");
			if (fl is not null)
				return fl;
			fl = toc.SelectedLayers.FirstOrDefault(l => ((ProMapping.IInternalLayer)l).LayerType == "CIMDimensionLayer");
			if (fl is not null)
				return fl;
			fl = toc.SelectedLayers.FirstOrDefault(l => ((ProMapping.IInternalLayer)l).LayerType == "CIMCatalogLayer");
			if (fl is not null)
				return fl;
			fl = toc.SelectedLayers.FirstOrDefault(l => ((ProMapping.IInternalLayer)l).LayerType == "CIMOrientedImageryLayer");
			if (fl is not null)
				return fl;
			fl = toc.SelectedLayers.FirstOrDefault(l => ((ProMapping.IInternalLayer)l).LayerType == "CIMLinkChartFeatureLayer");
			if (fl is not null)
				return fl;

			// Raster layers are checked after every feature-style type and only when allowRaster
			// is set, so they win only when no other listed layer type is selected.
			if (allowRaster)
			{
				var cr = toc.SelectedLayers.FirstOrDefault(l => ((ProMapping.IInternalLayer)l).LayerType == "CIMRasterLayer");
				if (cr is not null)
					return cr;
			}

			// FirstOrDefault gives null when no standalone table is selected either, and every
			// caller treats null as "no target".
			return toc.SelectedStandaloneTables.FirstOrDefault();
		}

		/// <summary>
		/// Gives the column that is active in the current table pane, or null when no table pane is
		/// active. Callers use it to preselect a field in tool dialogs.
		/// </summary>
		private static CIMField GetDefaultField()
		{
			if (TableManager.ActiveTablePane is not null)
				return TableManager.ActiveTablePane.ActiveColumn;
			else
				return null;
		}

		/// <summary>
		/// Gives false when no target resolves, including when singleOnly rejects the selection
		/// count. Otherwise the result is the ExistingObjectId table flag. The Can* properties call
		/// it with both arguments true, so those commands enable only for a single selected member
		/// with that flag.
		/// </summary>
		private static bool SelectedMapMemberHasOID(bool singleOnly = false, bool allowRaster = false)
		{
			ProMapping.IInternalMapMember table = GetSelectedMapMember(singleOnly, allowRaster);

			if (table is null)
				return false;

			// This may be wrong for multi-column table in which none of the fields are ID fields (e.g. XY points)

			return table.TableFlags.HasFlag(ProMapping.TableFlags.ExistingObjectId);
		}

		#region Client invoked methods (Table)

		/// <summary>
		/// Does nothing without a target. Raster layers are not considered because allowRaster is
		/// false.
		/// </summary>
		internal static void TableAddField()
		{
			var table = GetSelectedMapMember(false, false);
			if (table is null)
				return;

			Geoprocessing.OpenToolDialog(@"management.AddField", Geoprocessing.MakeValueArray(table));
		}

		/// <summary>
		/// Allows raster layers through, although TableDeleteField itself resolves its target with
		/// allowRaster false.
		/// </summary>
		internal static bool CanTableDeleteField
		{
			get
			{
				return SelectedMapMemberHasOID(true, true);
			}
		}

		/// <summary>
		/// When both a target and an active column exist, this runs DeleteField directly after
		/// checks instead of opening the dialog. Required fields are refused, the subtype field of
		/// a single selected feature layer is refused, and the user must answer Yes. Without an
		/// active column it falls through to the ordinary tool dialog.
		/// </summary>
		internal static async void TableDeleteField()
		{
			var table = GetSelectedMapMember(false, false);
			if (table is not null)
			{
				var selField = GetDefaultField();	//Get the active table view's column at present.
				if (selField is not null)
				{
					// A required field is rejected with a message before any tool runs, and
					// nothing is deleted.
					if (selField.Required)
					{
						DialogManager.ShowMessageBox(string.Format(LocalResources.GpResources.TableDeleteRequiredFieldErrorFmt, selField.Name), LocalResources.GpResources.TableDeleteField, MessageBoxButton.OK, MessageBoxImage.Question);
					}
					else
					{
						// The subtype check runs only when exactly one member is selected and it
						// is a FeatureLayer. With several members selected, this block is skipped
						// and the flow goes straight to confirmation.
						if (GetSelectedMapMember(true, false) is FeatureLayer layer)
						{
							DEFeatureClass deFC = null;
							try
							{
								// Any exception from QueryFeatureClass leaves deFC null, and that
								// case is reported as a failed delete.
								deFC = await ((ProMapping.IInternalBasicFeatureLayer)layer).QueryFeatureClass();
							}
							catch { }
							if (deFC is null)
							{
								DialogManager.ShowMessageBox(Resources.DeleteFailed, LocalResources.GpResources.TableDeleteField, MessageBoxButton.OK, MessageBoxImage.Error);
								return;
							}

							//Is the selected field the subtype field in a layer?
							string subtypeField = deFC.SubtypeFieldName;
							string selectedField = selField.Name;

							// Ordinary string equality is case-sensitive, so a name that differs
							// only in letter case does not count as the subtype field.
							if (subtypeField == selectedField)
							{
								DialogManager.ShowMessageBox(string.Format(LocalResources.GpResources.TableDeleteSubtypeFieldErrorFmt, selField.Name), LocalResources.GpResources.TableDeleteField, MessageBoxButton.OK, MessageBoxImage.Question);
								return;
							}
						}
						// Any answer other than Yes, including closing the box, cancels the
						// deletion.
						if (DialogManager.ShowMessageBox(string.Format(LocalResources.GpResources.TableDeleteFieldVerify, selField.Name), LocalResources.GpResources.TableDeleteField, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
							return;
						var cts = new CancellationTokenSource();  //Because the tool runs right away.
						// The tool runs at once with the table and field object. The flags let the
						// map and project items reflect the change, and a failed result shows the
						// tool's own messages.
						var result = await Geoprocessing.ExecuteToolAsync(@"management.DeleteField", Geoprocessing.MakeValueArray(table, selField), null, cts.Token, null, GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.RefreshProjectItems);
						if (result.IsFailed)
							Geoprocessing.ShowMessageBox(result.Messages, "", GPMessageBoxStyle.Error);
					}
					// Once an active column exists, every path ends here, so the dialog below is
					// reached only when there is no target or no active column.
					return;
				}
			}

			// If nothing selected/active, just open the normal dialog:
			Geoprocessing.OpenToolDialog(@"management.DeleteField", Geoprocessing.MakeValueArray(table));
		}

		/// <summary>
		/// Opens as a floating dialog with the selection type preset to NEW_SELECTION for the
		/// target.
		/// </summary>
		internal static void SelectByAttributeTable()
		{
			var table = GetSelectedMapMember(false, false);
			if (table is null)
				return;

			Geoprocessing.OpenToolDialogAsync(
				@"management.SelectLayerByAttribute",
				Geoprocessing.MakeValueArray(table, "NEW_SELECTION"),
				null, null,
				GPExecuteToolFlags.Default, GPToolDialogFlags.Floating,
				LocalResources.GpResources.SelectByAttributes
				);
		}

		/// <summary>
		/// Returns true even when nothing is selected. Only a resolved standalone table disables
		/// the command.
		/// </summary>
		internal static bool CanTableAddGeometryAttributes
		{
			get
			{
				// Standalone tables will fail, so just disable this for those here.
				var table = GetSelectedMapMember(false, false);
				if (table is StandaloneTable)
					return false;

				return true;
			}
		}

		internal static void TableAddGeometryAttributes()
		{
			var table = GetSelectedMapMember(false, false);
			if (table is null)
				return;

			Geoprocessing.OpenToolDialog(@"management.AddGeometryAttributes", Geoprocessing.MakeValueArray(table));
		}

		internal static bool CanTableSummarize
		{
			get
			{
				return SelectedMapMemberHasOID(true, true);
			}
		}
		/// <summary>
		/// Passes null for the second tool argument so it stays unset, and puts the filtered active
		/// column in the third position.
		/// </summary>
		internal static void TableSummarize()
		{
			var table = GetSelectedMapMember(false, false);
			if (table is null)
				return;

			var selField = GetDefaultField();
			// A missing or required active column becomes null, so the dialog opens without a
			// preselected field. The same filter appears in the other field-aware commands below.
			selField = (selField is not null && !selField.Required) ? selField : null;
			Geoprocessing.OpenToolDialogAsync(
				@"analysis.Statistics",
				Geoprocessing.MakeValueArray(table, null, selField),
				null, null
				);
		}

		internal static bool CanTableCalculateField
		{
			get
			{
				return SelectedMapMemberHasOID(true, true);
			}
		}
		internal static void TableCalculateField()
		{
			var table = GetSelectedMapMember(false, false);
			if (table is null)
				return;

			var selField = GetDefaultField();
			selField = (selField is not null && !selField.Required) ? selField : null;
			Geoprocessing.OpenToolDialogAsync(
				@"management.CalculateField",
				Geoprocessing.MakeValueArray(table, selField),
				null, null
				);
		}

		/// <summary>
		/// A resolved layer enables the command only if it reports HasTable. Any other member
		/// qualifies only when it is a standalone table that is not a ServiceSubTable.
		/// </summary>
		internal static bool CanTableAddJoin
		{
			get
			{
				var table = GetSelectedMapMember(true, true);
				if (table is null)
					return false;

				if (table is Layer l)
					return ((ProMapping.IInternalLayer)l).HasTable;
				else
					return (table is StandaloneTable && !(table is ServiceSubTable));
				
			}
		}
		/// <summary>
		/// Resolves with the same arguments as CanTableAddJoin, so the target matches the one that
		/// enabled the command, raster layers included.
		/// </summary>
		internal static void TableAddJoin()
		{
			var table = GetSelectedMapMember(true, true);
			if (table is null)
				return;

			var selField = GetDefaultField();
			selField = (selField is not null && !selField.Required) ? selField : null;
			Geoprocessing.OpenToolDialogAsync(
				@"management.AddJoin",
				Geoprocessing.MakeValueArray(table, selField),
				null, null
				);
		}

		/// <summary>
		/// Enabled only for a single selected member that carries the Joined flag.
		/// CanTableRemoveAllJoins reuses this check.
		/// </summary>
		internal static bool CanTableRemoveJoin
		{
			get
			{
				// Table must be joined in some way

				ProMapping.IInternalMapMember table = GetSelectedMapMember(true, true);
				if (table is null)
					return false;

				return table.TableFlags.HasFlag(ProMapping.TableFlags.Joined);
			}
		}
		internal static void TableRemoveJoin()
		{
			var table = GetSelectedMapMember(true, true);
			if (table is null)
				return;

			var selField = GetDefaultField();
			selField = (selField is not null && !selField.Required) ? selField : null;
			Geoprocessing.OpenToolDialogAsync(
				@"management.RemoveJoin",
				Geoprocessing.MakeValueArray(table, selField),
				null, null
				);
		}

		internal static bool CanTableRemoveAllJoins
		{
			get
			{
				// Table must be joined in some way

				return CanTableRemoveJoin;
			}
		}
		/// <summary>
		/// After confirmation, runs RemoveJoin directly with "#" as the join argument, which leaves
		/// that parameter at its default. A progress dialog is shown while the tool runs. The
		/// result is not inspected, so nothing is reported back to the user.
		/// </summary>
		internal static async void TableRemoveAllJoins()
		{
			var table = GetSelectedMapMember(true, true);
			if (table is null)
				return;

			if (DialogManager.ShowMessageBox(LocalResources.GpResources.TableRemoveAllJoinsVerify, LocalResources.GpResources.TableRemoveAllJoins, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
				return;

			using (var progDlg = new ProgressDialog(LocalResources.GpResources.LayerRemoveJoinMsg, LocalResources.GpResources.Cancel, false))
			{
				progDlg.Show();

				using (var cps = new CancelableProgressorSource(progDlg))
				{
					// The table goes in as a value string in a plain array, unlike the
					// MakeValueArray calls elsewhere.
					await Geoprocessing.ExecuteToolAsync(
						@"management.RemoveJoin",
						[Geoprocessing.MakeValueString(table), "#"],
						null, cps.Progressor, GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.RefreshProjectItems);
				}

				// Reached only if the awaited tool returns normally. The using block disposes the
				// dialog on either path.
				progDlg.Hide();
			}
		}

		internal static bool CanTableAddRelate
		{
			get
			{
				return SelectedMapMemberHasOID(true, true);
			}
		}
		internal static void TableAddRelate()
		{
			var table = GetSelectedMapMember(true, true);
			if (table is null)
				return;

			var selField = GetDefaultField();
			selField = (selField is not null && !selField.Required) ? selField : null;
			Geoprocessing.OpenToolDialogAsync(
				@"management.AddRelate",
				Geoprocessing.MakeValueArray(table, selField),
				null, null
				);
		}

		/// <summary>
		/// Same pattern as CanTableRemoveJoin, keyed to the Related flag. CanTableRemoveAllRelates
		/// reuses it.
		/// </summary>
		internal static bool CanTableRemoveRelate
		{
			get
			{
				ProMapping.IInternalMapMember table = GetSelectedMapMember(true, true);
				if (table is null)
					return false;

				return table.TableFlags.HasFlag(ProMapping.TableFlags.Related);
			}
		}
		internal static void TableRemoveRelate()
		{
			var table = GetSelectedMapMember(true, true);
			if (table is null)
				return;

			var selField = GetDefaultField();
			selField = (selField is not null && !selField.Required) ? selField : null;
			Geoprocessing.OpenToolDialogAsync(
				@"management.RemoveRelate",
				Geoprocessing.MakeValueArray(table, selField),
				null, null
				);
		}

		internal static bool CanTableRemoveAllRelates
		{
			get
			{
				// Table must be related in some way

				return CanTableRemoveRelate;
			}
		}
		/// <summary>
		/// Mirrors TableRemoveAllJoins, with RemoveRelate and the relate messages.
		/// </summary>
		internal static async void TableRemoveAllRelates()
		{
			var table = GetSelectedMapMember(true, true);
			if (table is null)
				return;

			if (DialogManager.ShowMessageBox(LocalResources.GpResources.TableRemoveAllRelatesVerify, LocalResources.GpResources.TableRemoveAllRelates, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
				return;

			using (var progDlg = new ProgressDialog(LocalResources.GpResources.LayerRemoveRelateMsg, LocalResources.GpResources.Cancel, false))
			{
				progDlg.Show();

				using (var cps = new CancelableProgressorSource(progDlg))
				{
					await Geoprocessing.ExecuteToolAsync(
						@"management.RemoveRelate",
						[Geoprocessing.MakeValueString(table), "#"],
						null, cps.Progressor, GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.RefreshProjectItems);
				}

				progDlg.Hide();
			}
		}

		/// <summary>
		/// Called by client when the mouse button is clicked over the command
		/// </summary>
		internal static void TableDisplayXYData()
		{
			// Raster layers are excluded, and more than one selected member is allowed; the
			// lookup's type order picks the target.
			var table = GetSelectedMapMember(false, false);
			if (table is null)
				return;

			// Inject table into arguments
			var recentArgs = GeoprocessingModule.GeoprocessingInternal.query_recent_args(@"management.XYTableToPoint", 0, table);
			recentArgs ??= Geoprocessing.MakeValueArray(table);

			// Opens with HideParameters, unlike the MakeXYEventLayer dialog below, which uses the
			// default flags.
			Geoprocessing.OpenToolDialogAsync(@"management.XYTableToPoint", recentArgs, null, null, GPExecuteToolFlags.Default, GPToolDialogFlags.HideParameters);
		}

		/// <summary>
		/// Called by client when the mouse button is clicked over the command
		/// </summary>
		internal static void MakeXYEventLayer()
		{
			var table = GetSelectedMapMember(false, false);
			if (table is null)
				return;

			// Inject table into arguments
			var recentArgs = GeoprocessingModule.GeoprocessingInternal.query_recent_args(@"management.MakeXYEventLayer", 0, table);
			recentArgs ??= Geoprocessing.MakeValueArray(table);

			Geoprocessing.OpenToolDialogAsync(@"management.MakeXYEventLayer", recentArgs);
		}

		/// <summary>
		/// Returns false without a target. A member implementing IInternalMapMember defers to
		/// CanExportData, and any other member is allowed.
		/// </summary>
		internal static bool CanTableExportTable
		{
			get
			{
				var table = GetSelectedMapMember(false, false);
				if (table is null)
					return false;

				if (table is ProMapping.IInternalMapMember imm)
					return imm.CanExportData;

				return true;
			}
		}

		internal static void TableExportTable()
		{
			var table = GetSelectedMapMember(false, false);
			if (table is null)
				return;

			var args = Geoprocessing.MakeValueArray(table);
			// Opens with HideParameters and a localized title, with only the table prefilled.
			Geoprocessing.OpenToolDialogAsync(@"conversion.ExportTable", args, null, null, GPExecuteToolFlags.Default, GPToolDialogFlags.HideParameters, LocalResources.GpResources.ExportTable);
		}
		#endregion

		/// <summary>
		/// Needs exactly one selected member and ignores raster layers. It finds the geocode dock
		/// pane by its ID and activates it, then passes the table to the pane only if its view
		/// model has the expected type. A missing pane or a view model of another type ends the
		/// command silently.
		/// </summary>
		internal static void GeocodeAddresses()
		{
			var table = GetSelectedMapMember(true, false);
			if (table is null)
				return;
			DockPane dockPane = null;
			dockPane = FrameworkApplication.DockPaneManager.Find("esri_mapping_geocodeTableDockPane");
			if (dockPane is null)
				return;
			dockPane.Activate();

			var gtPane = dockPane as ProMapping.Locate.gtDockPaneViewModel;
			gtPane?.InitializePane(table);
		}
	}
}
