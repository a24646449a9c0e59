using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.GeoProcessing;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Xml.Linq;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.GeoProcessing
{
	internal abstract class FavoritesBase
	{
		protected abstract string root_node_name { get; }

		protected volatile bool _suspend;
		private string _category_name = string.Empty;
		private object _locks = new object();

		private Lazy<Task<ToolInfo[]>> _default_list;
		private volatile bool _isInit;
		private bool _localize_check;

		protected ObservableCollection<object> _items = new ObservableCollection<object>();
		public ObservableCollection<object> Items
		{
			get
			{
				// Double-checked lock so that the defaults are loaded only once, on first read.
				// The flag is set before set_default runs, so a nested read does not start a
				// second load.
				if (!_isInit)
				{
					lock (_locks)
					{
						if (!_isInit)
						{
							_isInit = true;
							set_default();
						}
					}
				}

				if (_localize_check && !_suspend)
				{
					_localize_check = false;
					Internal.Framework.FrameworkApplication.QueueIdleAction(() =>
					{
						_ = Task.Run(re_localize_system_items);
					});
				}

				return _items;
			}
		}

		protected FavoritesBase(string category)
		{
			// https://learn.microsoft.com/en-us/dotnet/desktop/wpf/data/multithreaded-collections-for-preparation-overview#enable-synchronization-for-a-collection
			BindingOperations.EnableCollectionSynchronization(_items, _locks);

			_category_name = category;
			// An empty category has no defaults, so the list counts as initialized from the start.
			_isInit = string.IsNullOrEmpty(_category_name);
			_default_list = new Lazy<Task<ToolInfo[]>>(() =>
			{
				return string.IsNullOrEmpty(_category_name)
					? Task.FromResult(Array.Empty<ToolInfo>())
						: Task.Run(() => make_defaults(_category_name, e => newToolInfo(in e)));
			});
		}

		private static ToolInfo[] make_defaults(string category_name, Func<XElement, ToolInfo> fn)
		{
			// important that this runs on a worker thread
			ToolboxUtil.EnsureWorkerThread();

			try
			{
				// In test mode no defaults are loaded; returning null leaves the list empty.
				if (FrameworkApplication.TestMode) // NUnitTestMode - tests run non-STA (MTA) thread
					return null;

				return Categories.GetComponentElements(category_name)
						  .Select(it => it.GetContent().Elements())
						  .SelectMany(it => it)
						  .Select(t => new FoundItem<ToolInfo, XElement>(SearchTools.getToolInfo(t.Attribute("name").Value), t))
						  .Where(it => it.Found != null)
						  .Select(it =>
						  {
							  XElement node = it.Found.Node;
							  if (it.Source.Attribute("group") != null)   // has gallery group
							  {
								  // The shared registry node is copied before the group attribute
								  // is added, so the original is not changed.
								  node = new XElement(it.Found.Node);
								  node.SetAttributeValue("gallery_group", it.Source.Attribute("group").Value);
							  }
							  return fn(node);
						  })
						  .ToArray();
			}
			catch   // supresse errors
			{
				return null;
			}
		}

		protected async void set_default()
		{
			_localize_check = false;

			var refresh = !_default_list.IsValueCreated;
			var list = await _default_list.Value;
            // Defaults are added only to an empty list, so items loaded from saved XML in the
            // meantime are kept.
			lock (_locks)
			{
				if (list != null && _items.Count == 0)
				{
					foreach (var item in list)
						_items.Add(item);

					// Notify only for the call that created the shared default task; later calls reuse
					// the same result.
					if (refresh)
						Notify(null);
				}
			}
		}

		internal Task<ToolInfo[]> get_default_items()
		{
			return _default_list.Value;
		}

		internal bool isIn(in IGPItemInfo toolInfo)
		{
			ArgumentNullException.ThrowIfNull(toolInfo);

			//Note: When GetPhysicalPath returns string.empty - favorites\gallery needs to match GPToolInfo?
			var tool_id = toolInfo.GetPhysicalPath();
			return _items.Any(it => (it as IGPItemInfo).GetPhysicalPath() == tool_id);
		}

		internal virtual object addItem(in XElement e)
		{
			var ti = newToolInfo(in e);
			lock (_locks)
			{
				try
				{
					IGPItemInfo item = ti;
					// Items are matched by physical path, so adding the same tool twice gives null
					// the second time.
					if (!isIn(in item))
					{
						_items.Add(ti);
						if (!_suspend)
							Notify(ti);
						return ti;
					}
				}
				catch	//seen exceptions thrown in TestMode - supresse them
				{
				}
				return null;
			}
		}

		protected abstract ToolInfo newToolInfo(in XElement e);

		protected abstract void Notify(in ToolInfo t);

		internal virtual bool removeItem(IGPItemInfo item)
		{
			lock (_locks)
			{
				var tool_id = item.GetPhysicalPath();
				var fav = _items.FirstOrDefault(it => (it as IGPItemInfo).GetPhysicalPath() == tool_id);
				// When no item matches, fav is null, Remove returns false, and the item is still
				// passed to Notify.
				var removed = _items.Remove(fav);
				if (!_suspend)
					if (item is ToolInfo ti)
						Notify(ti);
				return removed;
			}
		}

		protected virtual void remove_all()
		{
			_items.Clear();
		}

		internal virtual bool Move(int old_pos, int new_pos)
		{
			if (old_pos == new_pos)
				return false;

			try
			{
				// Out-of-range positions throw inside Move; the error is caught and false is
				// returned.
				_items.Move(old_pos, new_pos);
				if (!_suspend)
					Notify(null);
				return true;
			}
			catch
			{ }
			return false;
		}

		private static string prjPath()
		{
			var folder = Project.Current?.HomeFolderPath;
			if (string.IsNullOrEmpty(folder))
			{
				try	// in NUnitTest ...
				{
					folder = System.IO.Path.GetDirectoryName(Project.Current.PhysicalPath);
				}
				catch {}
			}
			return folder;
		}

		public XElement ToXML(bool addRelativePath = true)
		{
			// Items are read while the list is suspended, so reaching the Items getter here
			// neither queues a re-localize pass nor notifies; the earlier state comes back in
			// finally.
			var old_suspend = _suspend;
			_suspend = true;

			try
			{
				string prj_path = null;

				return new XElement(root_node_name,
						   Items.Where(it => (it as IGPItemInfo).IsExecutable)
						   .Select(it =>
						   {
							   var ti = it as ToolInfo;
							   try
							   {
								   if (ti.IsSystem || ti.IsPortal)
									   return ti.Node;

								   var full_path = ti.Node.Element("fullpath");
								   if (full_path == null)
									   return ti.Node;

								   // existing relative path data?
								   if (full_path.HasElements)
									   return ti.Node;

								   prj_path = prj_path ?? prjPath();

								   var path = full_path.Value;
								   // Only paths under the project folder are made relative; with
								   // C:\prj as the project folder, C:\prj\tools\a.tbx becomes
								   // .\tools\a.tbx.
								   if (string.IsNullOrEmpty(prj_path)
									   || !path.StartsWith(prj_path, StringComparison.CurrentCultureIgnoreCase)
									   || (path.Length > prj_path.Length && path[prj_path.Length] != '\\'))
									   return ti.Node;

								   var relative_path = path.Substring(prj_path.Length);

								   var node = new XElement(ti.Node);
								   if (addRelativePath)
									   node.Element("fullpath").Value = $@".{relative_path}";

								   return node;
							   }
							   catch
							   {
								   return ti?.Node;
							   }
						   }));
			}
			catch
			{
				return new XElement(root_node_name);
			}
			finally
			{
				_suspend = old_suspend;
			}
		}

		private async void re_localize_system_items()
		{
			// Note: this method deals localizing names when system tools
			// move between languages - favorites and map service gallery items

			if (_items.Count() == 0) return;

			var groups = new Dictionary<string, string>();
			var has_goups = this is GalleryItems;
			if (has_goups)
			{
				try
				{
					foreach (var it in _items.Cast<FavoritesToolInfoViewModel>())
					{
						try
						{
							if (string.IsNullOrEmpty(it.Group) || groups.ContainsKey(it.Group))
								continue;

							var tool = (await _default_list.Value)
								.FirstOrDefault(t => t.toolName == it.toolName) as FavoritesToolInfoViewModel;

							// If any grouped item has no default tool, the whole group map is
							// dropped, and every item keeps its current group name.
							if (tool == null)
							{
								// so missing tools are not added to gallery group
								groups.Clear();
								break;
							}

							groups.Add(it.Group, tool != null ? tool.Group : it.Group);
						}
						catch {}
					}
				}
				catch	// gallery items gets cleared on project close
				{
					// casting items from ObservableCollection to FavoritesToolInfoViewModel
					// fails with System.Runtime.InteropServices.InvalidComObjectException
					return;
				}
			}

			lock (_locks)
			{
				var changed = false;
				for (int i = 0; i < _items.Count(); i++)
				{
					var ti = _items[i] as ToolInfoViewModelBase;
					if (ti?.IsSystem == true)
					{
						try
						{
							var sti = SearchTools.getToolInfo(ti.ItemID);
							if (sti != null && sti.Name != ti.Name)
							{
								var node = sti.Node;
								if (has_goups)
                                {
									if (_items[i] is FavoritesToolInfoViewModel fti)
										if (!string.IsNullOrEmpty(fti.Group))
										{
											if (!groups.TryGetValue(fti.Group, out var group))
												group = fti.Group;

											node = new XElement(sti.Node);
											node.SetAttributeValue("gallery_group", group);
										}
                                }

								// The item is replaced rather than edited in place, so bindings
								// see a change to the collection.
								_items[i] = newToolInfo(node);
								changed = true;
							}
						}
						catch {}
					}
				}

				if (!_suspend & changed)
					Notify(null);
			}
		}

		protected void fromXML(XElement root)
		{
			// note this is not suspended (Items are not notified of changes)
			// need to clear gallery before - it only gets saved on Add*

			_isInit = true;
			_suspend = true;

			try
			{
				// note: This method is called only when there are saved changes from a previous session
				// since this functionality was not included in 3.0, we can safely assume there are no
				// relative paths in any of the existing serialized data.  Starting at version 3.1+
				// this may needs to be revisited once we decide to serialize the full path.
				remove_all();

				if (root == null)
				{
					// With no saved data the list is left uninitialized, so the next read of Items
					// loads the defaults.
					_isInit = false;
				}
				else
				{
					string prj_path = null;
					foreach (var e in root.Elements())
					{
						var full_path = e.Element("fullpath");

						// previously checked if version attribute from root node is null before
						// evaluating since relative paths are only supported with favorites version 2.0.
						// adding check on "." to support previous version when relative paths was introduced
						if (full_path != null && full_path.Value[0] == '.' && full_path.Value[1] == '\\')
						{
							// using string to path format
							prj_path = prj_path ?? prjPath();
							full_path.Value = Path.Combine(prj_path, full_path.Value.Substring(2));
						}
						addItem(in e);
					}
					// Saved system tool names may be in another language; the next read of Items
					// queues a pass to refresh them.
					_localize_check = true;
				}
			}
			catch
			{ }

			// This is outside the try block, so the list is left unsuspended even when loading
			// fails.
			_suspend = false;
		}

		protected static XElement convert(in XElement e)
		{
			var node = new XElement(e);
			node.Elements("key").Remove();
			return node;
		}
	}
}
