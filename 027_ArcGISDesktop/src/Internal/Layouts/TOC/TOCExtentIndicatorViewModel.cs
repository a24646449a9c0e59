/*
 * Tree-view item model for one extent indicator of a layout map frame in the table of contents,
 * holding the map frame as Element and the indicator as Part. Visibility and identity are read
 * from the indicator. Renaming goes through a bulk update of the layout's CIM definition. The item
 * also decides whether it may join the current multi-selection and builds its context menu on
 * first use.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Layouts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Layouts.TOC
{
  class TOCExtentIndicatorViewModel : TOCElementPartViewModelBase
  {
    protected ContextMenu _contextMenu;

    public TOCExtentIndicatorViewModel(MapFrame mapFrame, CIMExtentIndicator ei, ITreeViewRootNode root, TreeViewItemViewModel parent)
      : base(root, parent)
    {
      AutomationId = "layoutTOCItem_" + ei.GetType().Name + "_" + ei.Name;
      Element = mapFrame;
      Part = ei;
    }

    internal virtual CIMExtentIndicator ExtentIndicator => Part as CIMExtentIndicator;
    internal virtual MapFrame MapFrame => Element as MapFrame;

    protected override async void UpdateName(string name)
    {
      if (Layout == null)
        return;
      // Only the frame named MapFrame.Name is edited, and the first indicator that
      // ElementPart.IsEqual matches is renamed. Name is notified only after the awaited update.
      await Layout.DoBulkUpdateAsync(new string[] { MapFrame.Name }, true, Resources.OperationRenameExtentIndicator,
        delegate (CIMElement cimElement, int i)
        {
          var mf = cimElement as CIMMapFrame;
          foreach (CIMExtentIndicator m in mf.ExtentIndicators)
          {
            if (ElementPart.IsEqual(m, ExtentIndicator))
            {
              m.Name = name;
              break;
            }
          }
        });

      this.NotifyPropertyChanged(nameof(Name));
    }

    public ImageSource ImagePath => Application.Current.Resources["Extent_Indicator16"] as ImageSource;

    public override bool IsVisible => ExtentIndicator?.IsVisible ?? false;

    public override bool IsCompatibleWithSelection
    {
      get
      {
        // The cast throws unless Root implements IMultiSelectTreeViewModel.
        IMultiSelectTreeViewModel tv = (IMultiSelectTreeViewModel)Root;
        if (tv.ItemSelection.SelectedItems.Count == 0)
          return true;
        List<TreeViewItemViewModel> ancestors = new List<TreeViewItemViewModel>();
        // Parent must be non-null here, since the do loop dereferences it before testing.
        TreeViewItemViewModel parent = Parent;
        do
        {
          ancestors.Add(parent);
          parent = parent.Parent;
        } while (parent != null);
        // The item is compatible only if every selected item is an extent indicator and none is
        // one of its ancestors. An empty selection returns true above.
        foreach (var si in tv.ItemSelection.SelectedItems)
        {
          if ((si is TOCExtentIndicatorViewModel) == false)
            return false;
          if (ancestors.Contains(si) == true)
            return false;
        }

        return true;
      }
    }

    public ContextMenu ContextMenu
    {
      get
      {
        // The menu is built on first access and then reused.
        if (_contextMenu == null)
        {
          _contextMenu = FrameworkApplication.CreateContextMenu("esri_layouts_extentIndicatorContextMenu", (Func<System.Windows.Point?>)null);
        }
        return _contextMenu;
      }
    }
    public ContextMenu ExtentIndicatorContextMenu => ContextMenu;
    public override void ItemProperties() => LayoutsModule.ShowElementDockPane();

    internal static TOCExtentIndicatorViewModel FindItem(ObservableCollection<TreeViewItemViewModel> items, CIMExtentIndicator ei)
    {
      var eiViewModels = items.OfType<TOCExtentIndicatorViewModel>();
      if (eiViewModels == null)
        return null;
      // This returns the first indicator item equal by ElementPart.IsEqual, or null if none
      // matches.
      return eiViewModels.FirstOrDefault((item) => ElementPart.IsEqual(item.ExtentIndicator, ei));
    }

    /// <summary>
    /// Hidden keeps the expander's layout space while never showing it.
    /// </summary>
    public Visibility ExpanderVisibility => Visibility.Hidden;

  }
}
