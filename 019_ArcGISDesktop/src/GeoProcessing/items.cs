/*
 * View models back the geoprocessing tool-tree tabs: each exposes a title, a busy callback and a
 * lazily loaded tree of ToolInfoViewModel items. Reading ToolInfoItems before data exists returns
 * null and starts a background load, which caches the result and raises a change notification so
 * bindings read again. PortalItems keeps its cache in a static field shared by every instance.
 * SystemItems loads system toolboxes first, then merges project toolboxes between two separators
 * each time project items change. select_by loads data if needed, then uses locate_in to expand
 * and select a tool.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.GeoProcessing;
using BP=ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing
{
	abstract class SubItemBase : ViewModelBase
	{
		/// <summary>
		/// Called with true before and false after each background load, with no null check, so it
		/// must be assigned before ToolInfoItems is first read.
		/// </summary>
		public	delegate void set_busy(bool b);		public set_busy _busy;		private int _x;
		public	abstract string Title { get; }
		public int X
		{
			get { return _x; }
			set { SetProperty(ref _x, value, nameof(X));  }
		}
	}

	abstract class toolItemsBase : SubItemBase
	{
		public abstract IEnumerable<object> ToolInfoItems { get; }
		public abstract Task<bool> select_by(ToolInfo tool);
		protected toolItemsBase() { }
		/// <summary>
		/// Only executable items are tested; groups are just searched into. The path comes back
		/// leaf first, then each ancestor: tool T in subgroup S in group G gives [T, S, G]. Null
		/// means no match.
		/// </summary>
		private static List<ToolInfoViewModel> find_branch(IEnumerable<ToolInfoViewModel> list, System.Func<ToolInfoViewModel, bool> fnd)
		{
			if (list == null) return null;
			foreach (var p in list)
			{
				if (p.IsExecutable)
				{
					if (fnd(p)) return new List<ToolInfoViewModel>() { p };
				}
				else
				{
					var xx = find_branch(p.Items, fnd); if (xx != null) { xx.Add(p); return xx; }
				}
			}
			return null;
		}
		protected static bool locate_in(IEnumerable<ToolInfoViewModel> all, ToolInfo tool)
		{
			var tool_id = tool.ItemID;
			var path = find_branch(all, (i) => { return i.ItemID == tool_id; });
			if (path != null)
			{
				// The same search finds the current selection, so only a selected executable item
				// is cleared, never a selected group.
				var it = find_branch(all, (it) => { return it.IsSelected; });
				if (it != null) it[0].IsSelected = false;
				// All is used only for its side effect; the assignment yields true, so every
				// ancestor after the leaf is expanded.
				path.Skip(1).All((it) => it.IsExpanded = true);
				path[0].IsSelected = true;
				return true;
			}
			return false;
		}
	}

	class PortalItems : toolItemsBase
	{
		public PortalItems() : base() { }

		public override string Title => BP.GpResources.GPPane_Portal;
		public override IEnumerable<object> ToolInfoItems
		{
			get
			{
				if (_tools != null) return _tools;
				// The load runs on the UI dispatcher; the notification afterwards makes the
				// binding read again and get the cached list.
				System.Windows.Application.Current.Dispatcher.InvokeAsync(async () =>
				{
					_busy(true);
					_tools = await ToolboxUtil.LoadPortalToolsAsync(false);
					_busy(false);
					NotifyPropertyChanged(nameof(ToolInfoItems));
				});
				return null;
			}
		}
		static IEnumerable<ToolInfoViewModel> _tools;
		public override Task<bool> select_by(ToolInfo tool)
		{
			if (_tools != null) return Task.FromResult(locate_in(_tools, tool));
			// This load skips the busy callback and stores its result in the shared cache before
			// searching it.
			return ToolboxUtil.LoadPortalToolsAsync(false).ContinueWith((r) =>
			{
				_tools = r.Result;
					NotifyPropertyChanged(nameof(ToolInfoItems));
					return locate_in(_tools, tool);
				});
		}
		/// <summary>
		/// Clearing the shared cache makes the next read start a new portal load.
		/// </summary>
		public void refresh() { _tools = null; NotifyPropertyChanged(nameof(ToolInfoItems)); }
	}

	class SystemItems : toolItemsBase
	{
		public SystemItems() : base()
		{
			commonEvent<GPToolProjectItemsChangedEvent, System.EventArgs>.Subscribe((e) => project_changed(), false);
		}
		void project_changed()
		{
			// Nothing happens until system tools exist; the system load calls this method when it
			// finishes, so project items are merged then.
			if (_sys_tools != null)
			{
				var v = GeoprocessingModule.GetProjectContainer(false);
				if (v != null)
					ThreadPool.QueueUserWorkItem((_) =>
					{
						lock (_proj_lock)
						{
						var list = v.Cast<GeoprocessingProjectItem>().Select((it) =>
						{
							// A toolbox that fails to load is dropped; only the first item
							// loadToolbox returns is kept.
							try { return ToolboxUtil.loadToolbox(it.Path)[0]; }
							catch { return null; }
						}).Where((it) => it != null).ToList();
						if (list.Count > 0)
						{
							// The first merge creates the two separators. Later merges reuse the
							// existing separator objects, so their expanded state and handlers
							// carry over. The order is always favorites separator, project
							// toolboxes, system separator, then system tools.
							if (_proj_tools == null)
							{
								var sep = ToolInfoViewModel.create_Separator(BP.GpResources.FavoritesSeparator); sep.IsExpanded = true;
								sep.PropertyChanged += OnGroupItemPropertyChanged;
								var sep2 = ToolInfoViewModel.create_Separator(BP.GpResources.SystemSeparator); sep2.IsExpanded = true;
								sep2.PropertyChanged += OnGroupItemPropertyChanged;
								list.Insert(0, sep); list.Add(sep2);
								_proj_tools = list;
							}
							else
							{
								var top = _proj_tools[0];
								var bottom = _proj_tools[_proj_tools.Count - 1];
								list.Insert(0, top); list.Add(bottom);
								_proj_tools = list;
							}
							Interlocked.Exchange(ref _all_items, _proj_tools.Concat(_sys_tools));
							NotifyPropertyChanged(nameof(ToolInfoItems));
						}
						else
						{
							// With no project toolboxes, only system tools are shown, and
							// _proj_tools is left unchanged.
							Interlocked.Exchange(ref _all_items, _sys_tools);
							NotifyPropertyChanged(nameof(ToolInfoItems));
						}
						}
					});
			}
		}
		/// <summary>
		/// Collapsing a separator selects it. The first separator flips visibility of the project
		/// toolboxes, the other flips all system tools. Because each change flips, visibility stays
		/// in step with IsExpanded.
		/// </summary>
		private void OnGroupItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "IsExpanded")
			{
				var sep = sender as ToolInfoViewModel;
				if (sep != null)
				{
					if (sep.IsExpanded == false) sep.IsSelected = true;
					if (_proj_tools[0] == sep) _proj_tools.ForEach((it) => it.IsVisible = it.IsSeparator ? it.IsVisible : !it.IsVisible);
					else foreach (var p in _sys_tools) p.IsVisible = !p.IsVisible;
				}
			}
		}

		public override string Title => BP.GpResources.System_Tools;
		public override IEnumerable<object> ToolInfoItems
		{
			get
			{
				if (_all_items != null) return _all_items.Cast<object>();
				// Reads while the first load runs return null without queuing another load.
				if (_loading) return null;
				_loading = true;
				ThreadPool.QueueUserWorkItem(async (_) =>
				{
					_busy(true);
					var systools = await ToolboxUtil.LoadToolboxAsync(ToolboxUtil.system_toolboxes);
					// Toolboxes whose alias attribute is "mb" are left out.
					_sys_tools = systools.Where((it) => it.Node.Attribute("alias").Value != "mb").ToArray();
					
					Interlocked.Exchange(ref _all_items, _sys_tools);
					_busy(false);
					NotifyPropertyChanged(nameof(ToolInfoItems));
					project_changed();
				});
				return null;
			}
		}
		private IEnumerable<ToolInfoViewModel> _all_items;
		private ToolInfoViewModel[] _sys_tools;
		private List<ToolInfoViewModel> _proj_tools;
		private readonly object _proj_lock = new object();
		private bool _loading;
		public override Task<bool> select_by(ToolInfo tool)
		{
			if (_all_items != null) return Task.FromResult(locate_in(_all_items, tool));
			return ToolboxUtil.LoadToolboxAsync(ToolboxUtil.system_toolboxes).ContinueWith((r) =>
			{
				_sys_tools = r.Result.Where((it) => it.Node.Attribute("alias").Value != "mb").ToArray();
				Interlocked.Exchange(ref _all_items, _sys_tools);
				NotifyPropertyChanged(nameof(ToolInfoItems));
				project_changed();
				return locate_in(_sys_tools, tool);
			});
		}
		/// <summary>
		/// Executable items are selected and opened in a tool dialog; groups toggle expansion and
		/// are selected.
		/// </summary>
		internal static void doClickOpen(ToolInfoViewModel tivm)
		{
			if (tivm.IsExecutable)
			{
				tivm.IsSelected = true;
				GeoprocessingModule.Current.openToolDialogLocal(tivm, null, null, false, null);
			}
			else
			{ tivm.IsExpanded = !tivm.IsExpanded; tivm.IsSelected = true; }
		}
	}
}
