/*
 * Base class for tree nodes that can be searched and navigated. Subclasses implement Search to
 * produce a result node, record it in SearchResults and track paging in NextStart and TotalCount.
 * SelectedItem raises change notifications through SetProperty. The back stack exists only after a
 * subclass calls InitializeNavigation.
 */
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Controls;
using ArcGIS.Core.Geometry;
using QuaneniaSoftware.Windows.Data;
using ArcGIS.Core.Hosting;
using System.Linq.Expressions;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Threading.Tasks;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Desktop.Core.Portal;

namespace ArcGIS.Desktop.Core
{
  internal abstract class SearchableItemVM : ItemBaseVM, IRootVM
  {
    private System.Collections.Stack _backwardStack;
    private ItemBaseVM _selectedItem;
    private ArcGIS.Desktop.Internal.Framework.Utilities.CollectionBindingHelper _searchHelper = new CollectionBindingHelper();

    public SearchableItemVM(ItemBaseVM parent, bool lazyLoading = true)
      : base(parent, null, lazyLoading, true)
    {
    }

    internal SearchableItemVM SearchResults { get; set; }
    internal int NextStart { get; set; }
    internal int TotalCount { get; set; }
    internal bool IsSearching { get; set; }
    internal bool IsSearchResult { get; set; }
    internal ItemBaseVM ActiveChildVM { get; set; }
    public ItemBaseVM SelectedItem
    {
      get
      {
        return _selectedItem;
      }
      set
      {
        SetProperty(ref _selectedItem, value, () => SelectedItem);
      }
    }

    /// <summary>
    /// Implementations return the result node, or null when no search is run or it yields nothing
    /// usable.
    /// </summary>
    internal abstract Task<ItemBaseVM> Search(string searchString, int nextStart, bool isAppend = false, bool inOrganization = false);

    internal virtual void RemoveSearchResult(ItemBaseVM childVM)
    {
    }

    /// <summary>
    /// Null until InitializeNavigation has run.
    /// </summary>
    internal System.Collections.Stack BackStack
    {
      get
      {
        return _backwardStack;
      }
    }

    protected void InitializeNavigation()
    {
      _backwardStack = new Stack();
    }
  }

}
