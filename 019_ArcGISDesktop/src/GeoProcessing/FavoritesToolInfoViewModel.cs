/*
 * Builds the view model for one tool entry in the geoprocessing favorites, recent, suggested,
 * gallery and search lists, backed by an XML element that describes the tool. Factory methods pick
 * a KindType and usually write a group label into the element's gallery_group attribute.
 * Separators are the one case with no element. Static commands open a tool, replay a history
 * entry, locate a tool in the toolbox pane or show the history pane. Each item's recent-run list
 * is filled later, from ToolInfoViewHelper's background worker, through update_history.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.History;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using System.Windows.Input;
using System.Xml.Linq;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.GeoProcessing;
using System;
using System.Collections.Generic;
using System.Linq;
using LocalResources = ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing
{
	internal sealed partial class FavoritesToolInfoViewModel : ToolInfoViewModelBase
	{
		/// <summary>
		/// One past run of a tool, listed under its formatted timestamp; its command reopens the
		/// tool dialog from that history record.
		/// </summary>
		internal class history_group_item
		{
			private toolHistoryData _data;
			internal history_group_item(toolHistoryData data)
			{
				_data = data;
			}
			public string Lable => toolHistoryData.format_date(_data.timestamp);
			/// <summary>
			/// With no record there is no history item; otherwise the record is wrapped in a
			/// hitItem for the history view.
			/// </summary>
			public IHistoryItem HistoryItem => _data == null ? null : new GPHistoryViewModel.hitItem(null, _data, 0);
			public ICommand OnOpen => new RelayCommand(() => toolHistoryDataExt.OpenToolDialogFromHistory(_data), true);
		} // history_group_item

		private Lazy<System.Windows.Controls.ContextMenu> _menu;
		public bool IsFavorite { get; }
		public bool IsMyFavorite { get; }
		public string Lable { get; internal set; }
		public string SeparatorToolTip { get; internal set; }
		public System.Windows.Controls.ContextMenu GetMenu => _menu?.Value;

		public string Group
		{
			get
			{
				// With no node, or no gallery_group attribute, the getter falls back to the
				// primary group instead of failing.
				var attr = _node?.Attribute(@"gallery_group");
				if (attr == null)
					// return the primary Group if not defined
					return LocalResources.GpResources.Gallery_PrimaryGroup;

				return string.IsNullOrEmpty(attr.Value) ? LocalResources.GpResources.Gallery_PrimaryGroup : attr.Value;

			}
			set
			{
				var attr = _node.Attribute(@"gallery_group");
				if (attr == null)
					_node.SetAttributeValue(@"gallery_group", value);
				else
				{
					// The comparison goes through the getter, which maps an empty attribute to the
					// primary group: if the attribute is "" and the value is the primary group
					// name, this returns early and the attribute stays "".
					if (Group == value) // check whether it changed
						return;
					attr.Value = value;
				}
				// Reached only when a value was actually written.
				notify(() => Group);
			}
		}

		/// <summary>
		/// Lable starts as Name only for items backed by an element; separators receive theirs from
		/// createSeparator.
		/// </summary>
		private FavoritesToolInfoViewModel(XElement e, Lazy<System.Windows.Controls.ContextMenu> menu, KindType kind)
			: base(e, kind)
		{
			IsMyFavorite = kind == KindType.MyFavorite;
			IsFavorite = kind == KindType.Favorite;

			_menu = menu;

			if (e != null)
				Lable = Name;
		}
		#region FACTORIES

		/// <summary>
		/// Separators have no XML element and KindType.Unknown, so they show only the given label
		/// and optional tooltip.
		/// </summary>
		internal static FavoritesToolInfoViewModel createSeparator(string lable, string tooltip = null)
			=> new FavoritesToolInfoViewModel(null, null, KindType.Unknown)
			{ IsSeparator = true, Lable = lable, SeparatorToolTip = tooltip };

		/// <summary>
		/// Group is set in the object initializer, after the constructor runs, so the passed
		/// element's gallery_group attribute is overwritten with the favorites group.
		/// </summary>
		internal static FavoritesToolInfoViewModel newFavoriteVM(XElement e, Lazy<System.Windows.Controls.ContextMenu> menu)
			=> new FavoritesToolInfoViewModel(e, menu, KindType.Favorite)
			{ Group = LocalResources.GpResources.gp_ProjectFavorites };

		internal static FavoritesToolInfoViewModel newUserFavoriteVM(XElement e, Lazy<System.Windows.Controls.ContextMenu> menu)
		=> new FavoritesToolInfoViewModel(e, menu, KindType.MyFavorite)
		{ Group = LocalResources.GpResources.gp_MyFavorites };

		internal static FavoritesToolInfoViewModel newHistoryRecentVM(XElement e, Lazy<System.Windows.Controls.ContextMenu> menu)
			=> new FavoritesToolInfoViewModel(e, menu, KindType.HistoryRecent)
			{ Group = LocalResources.GpResources.gp_Recent };

		/// <summary>
		/// Gallery and search items keep whatever gallery_group the element already carries.
		/// </summary>
		internal static FavoritesToolInfoViewModel newGalleryVM(XElement e, Lazy<System.Windows.Controls.ContextMenu> menu)
			=> new FavoritesToolInfoViewModel(e, menu, KindType.Galley);

		internal static FavoritesToolInfoViewModel newSearchVM(XElement e, Lazy<System.Windows.Controls.ContextMenu> menu)
			=> new FavoritesToolInfoViewModel(e, menu, KindType.SearchResult);

		internal static FavoritesToolInfoViewModel newSuggestedVM(XElement e, Lazy<System.Windows.Controls.ContextMenu> menu)
		=> new FavoritesToolInfoViewModel(e, menu, KindType.Suggested)
		{ Group = LocalResources.GpResources.Project_SuggestionsGroup };
		#endregion

		#region COMMANDS

		/// <summary>
		/// Each get builds a new command; it dispatches on the argument type, opening a tool view
		/// model directly or replaying a history entry, and ignores any other argument.
		/// </summary>
		public static ICommand OnOpen
			=> new RelayCommand(o =>
			{
				switch (o)
				{
				case FavoritesToolInfoViewModel vm:
					GeoprocessingModule.Current.openToolDialogLocal(vm);
					break;
				case FavoritesToolInfoViewModel.history_group_item hg:
					hg.OnOpen.Execute(null);
					break;
				}
			}
				, () => true);

		/// <summary>
		/// Asks the core module to show the history pane at the page identified by
		/// GPHistoryViewModel.c_id.
		/// </summary>
		public static RelayCommand OpenHistory
			=> new RelayCommand(
				o => (FrameworkApplication.FindModule(@"esri_core_module") as IInternalCoreModule)
					.ShowHistory(GPHistoryViewModel.c_id), () => true);

		public static bool CanOpenExecute() => !FrameworkApplication.IsBusy;

		public static ICommand RefreshHistoryCmd => new RelayCommand(o =>
			{
			}, () => CanOpenExecute(), true);

		/// <summary>
		/// Locate the Toolbox tree node that matches
		/// </summary>
		public static ICommand OnLocate
			=> new RelayCommand(o =>
			{
				var vm = o as FavoritesToolInfoViewModel;
				// Only system or portal tools are located, and only when the toolbox dock pane is
				// found as a GPDocPaneViewModel.
				if ((SysToolsUtil.isSystem(vm) || SysToolsUtil.isPortal(vm))
				    && FrameworkApplication.DockPaneManager.Find(@"esri_geoprocessing_toolBoxes") is GPDocPaneViewModel dp)
					dp.LocateTool(vm);
			}
				, () => true);

		#endregion COMMANDS

		#region History
		private List<history_group_item> _history = new List<history_group_item>();

		public IReadOnlyList<history_group_item> HistoryItems => _history;

		/// <summary>
		/// Replaces the list rather than changing it, so bindings see a new reference after the
		/// notification; called from ToolInfoViewHelper's background worker.
		/// </summary>
		internal void update_history(IEnumerable<toolHistoryData> stats)
		{
			_history = new List<history_group_item>(stats.Select(it => new history_group_item(it)));
			notify(() => HistoryItems);
		}
		#endregion History

	}
}
