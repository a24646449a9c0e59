/*
 * Shows the data engineering function list and tracks a busy flag with change notification.
 * DEFunctionListViewModel owns one DEItems and, in its constructor, routes that item's busy
 * callback into SetBusy, so loading raises and clears IsBusy. ItemInfo and Items read
 * ToolInfoItems and return null until the list is loaded. The remaining methods pass rebuilding
 * and locating on to the DEItems instance.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.GeoProcessing
{
  internal abstract class BaseContainer : ViewModelBase
  {
    bool _busy = false;
    public bool IsBusy
    {
      get { return _busy; }
      protected set { SetProperty(ref _busy, value, () => IsBusy); }
    }

    public virtual void SetBusy(bool set)
    {
      IsBusy = set;
    }
  }

  internal class DEFunctionListViewModel : BaseContainer
  {
    public string Title
    {
      get { return _title; }
      set { _title = value; }
    }

    public string TitleMenu
    {
      get { return _titleMenu; }
      set { _titleMenu = value; }
    }

    string _title = "";
    string _titleMenu = "";
    /// <summary>
    /// A one-element array; the constructor fills it before any getter can run.
    /// </summary>
    DEItems[] _items = new DEItems[1];

    public DEItems ItemInfo
    {
      get
      {
        // Reading ToolInfoItems here may itself start the background load on first access.
        if (_items[0].ToolInfoItems != null)
          return _items[0];
        return null;
      }
    }

    public IEnumerable<DEToolInfoContainer> Items
    {
      get
      {
        if (_items[0].ToolInfoItems != null)
          return _items[0].ToolInfoItems.Cast<DEToolInfoContainer>();
        return null;
      }
    }

    public DEFunctionListViewModel()
    {
      _items[0] = new DEItems();

      System.Array.ForEach<DEItems>(_items, it =>
      {
        // Without this callback, loads in DEItems would not update IsBusy.
        it._busy = (b => SetBusy(b));
      });
    }

    public static DEFunctionListViewModel CreateDEList(bool loadTools = true)
    {
      DEFunctionListViewModel list = new DEFunctionListViewModel();
      // UpdateToolInfoItems is async void, so the list is returned before the tools have loaded.
      if (loadTools)
        list._items[0].UpdateToolInfoItems();
      return list;
    }

    public static void UpdateListOfTools(DEFunctionListViewModel list)
    {
      list._items[0].UpdateToolInfoItems();
    }

    public void UpdateList()
    {
      _items[0].UpdateToolInfoItems();
    }

    /// <summary>
    /// Resolves to false if the tools have not loaded yet.
    /// </summary>
    public async Task<bool> locate(ToolInfo tool)
    {
      return await _items[0].select_by(tool);
    }
  }
}
