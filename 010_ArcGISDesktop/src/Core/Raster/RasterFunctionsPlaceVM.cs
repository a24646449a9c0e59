/*
 * Builds the tree node for the raster functions place: the first successful InitializeAsync reads
 * its child graph items from the item cache, wraps each in a child ItemBaseVM and expands the
 * node. Children are added under a lock that the collection's cross-thread synchronization also
 * uses.
 */
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Core.Raster
{
	internal class RasterFunctionsPlaceVM : ItemBaseVM, IRootVM
	{
		public RasterFunctionsPlaceVM(ContentRootVM parent)
			: base(parent, null, false, true)
		{
			ItemTypeID = "esri_browsePlaces_RasterFunctions";
			// Initialize children collection.
			this.Children = new System.Collections.ObjectModel.ObservableCollection<TreeViewItemViewModel>();
			// Synchronize access to this collection across threads
			var helper = new CollectionBindingHelper();
			// Reads of Children through bindings then take _vmLock, the same lock CreateChildrenVM
			// holds while adding.
			helper.EnableCollectionSynchronization(_children, _vmLock);

		}

		internal override System.Threading.Tasks.Task InitializeAsync()
		{
			if (_initialized)
			{
				return Task.FromResult(0);
			}

			var graphItems = ItemCacheFactory.Current.RasterFunctionsGraphItem.GetChildren();
			// A null result leaves _initialized false, so a later call tries again.
			if (graphItems == null)
			{
				return Task.FromResult(0);
			}
			CreateChildrenVM(graphItems);
			IsExpanded = true;
			_initialized = true;

			return Task.FromResult(0);
		}

		protected internal override void CreateChildrenVM(IEnumerable<GraphItem> childrenGraph, int insertIndex = -1)
		{
			lock (_vmLock)
			{

				ContentRootVM contentsRootVM = RootVM as ContentRootVM;
				// Applies the root's include and exclude browse filter before any child is made.
				if (contentsRootVM.IsFiltering)
				{
					// filter the graph items
					childrenGraph = ProjectContainerVMHelper.ProcessIncludesExcludes(childrenGraph, contentsRootVM.BrowseFilter);
				}

				foreach (var graphItem in childrenGraph)
				{
					var cacheItem = graphItem.CacheItem;

					// Each child is registered with the content root and then added to Children
					// under the lock.
					var childVM = new ItemBaseVM(this, null, true, true);
					childVM.DisplayName = cacheItem.Name;
					childVM.ItemTypeID = cacheItem.TypeID;
					childVM.GraphItem = graphItem;
					childVM.SelectionMode = SelectionMode.Extended;

					(RootVM as ContentRootVM).AddToList(graphItem, childVM);

					_children.Add(childVM);
				}

			}
		}


	}
}
