/*
 * Contracts for a grouped list box: a delegate carrying the item whose expansion changed, group
 * items that yield children and signal child changes, items with an ID, a selection flag and a
 * change event, and a key-down hook.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels.Pages.Options;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels.Pages.Options.Search;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Wpf.Controls.GroupListBox
{
  internal delegate void ExpandedChangedArg(GroupListBoxItem sender);

  internal interface IGroupItem
  {
    IEnumerable GetChildItems();

    event Action ChildItemsChanged;
  }

  internal interface IItem
  {
    bool IsItemSelected { get; }
    string ItemId { get; }
    event Action ItemChanged;
  }

  internal interface IKeyNavigationItem
  {
    void KeyDown(KeyEventArgs args);
  }
}
