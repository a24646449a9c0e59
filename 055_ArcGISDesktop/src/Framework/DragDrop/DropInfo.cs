using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.DragDrop;

namespace ArcGIS.Desktop.Framework.DragDrop
{
  /// <summary>Receives what is dragged over and dropped on an element (DragDrop.DropHandler, or a configured drop handler).</summary>
  public interface IDropTarget
  {
    /// <summary>Sets Effects (and DropTargetAdorner) for what is dragged over the target.</summary>
    void OnDragOver(DropInfo dropInfo);

    /// <summary>Takes what is dropped (Items holds it, one entry per dropped object or file).</summary>
    void OnDrop(DropInfo dropInfo);
  }

  /// <summary>Starts a drag from an element (DragDrop.DragHandler): sets the data and the allowed effects.</summary>
  public interface IDragSource
  {
    void StartDrag(DragInfo dragInfo);
  }

  /// <summary>What a drag started from: the control, the item under the mouse and the selected items.</summary>
  public class DragInfo
  {
    /// <summary>Reads the drag's source from the mouse press on the element (an items control's item, or the element itself).</summary>
    public DragInfo(object sender, MouseButtonEventArgs e)
    {
      VisualSource = sender as UIElement;
      DragStartPosition = e.GetPosition(VisualSource);
      Effects = DragDropEffects.None;
      if (sender is ItemsControl itemsControl && e.OriginalSource is DependencyObject origin)
      {
        UIElement container = itemsControl.GetItemContainer(origin as UIElement ?? origin.GetVisualAncestor<UIElement>());
        if (container != null)
        {
          VisualSourceItem = container;
          SourceItem = itemsControl.ItemContainerGenerator.ItemFromContainer(container);
          SourceCollection = itemsControl.ItemsSource ?? itemsControl.Items;
        }
        IEnumerable selected = itemsControl.GetSelectedItems();
        List<object> items = selected?.Cast<object>().ToList() ?? new List<object>();
        if (SourceItem != null && !items.Contains(SourceItem))
          items = new List<object> { SourceItem };
        SourceItems = items;
      }
      else
      {
        SourceItem = (sender as FrameworkElement)?.DataContext;
        SourceItems = SourceItem == null ? new object[0] : new[] { SourceItem };
      }
    }

    /// <summary>The data the drag carries (the drag source sets it).</summary>
    public object Data { get; set; }

    /// <summary>The effects the drag allows (the drag source sets them).</summary>
    public DragDropEffects Effects { get; set; }

    /// <summary>Where the mouse was pressed, relative to the source.</summary>
    public Point DragStartPosition { get; }

    public UIElement VisualSource { get; }

    /// <summary>The container of the item under the mouse; null when not over an item.</summary>
    public UIElement VisualSourceItem { get; }

    public object SourceItem { get; }

    /// <summary>The selected items of the source (the item under the mouse when it is not selected).</summary>
    public IEnumerable SourceItems { get; }

    public IEnumerable SourceCollection { get; }
  }

  /// <summary>
  /// What is dragged over (or dropped on) a target: the data, the item under the mouse and where
  /// in the target's items it would be inserted; the drop target sets the effects and the adorner.
  /// </summary>
  public class DropInfo
  {
    /// <summary>Reads the drop's target from the drag event on the element; dataFormat is the in-process format of dragged data.</summary>
    public DropInfo(object sender, DragEventArgs e, DragInfo dragInfo, string dataFormat)
    {
      DragEventArgs = e;
      DragInfo = dragInfo;
      VisualTarget = sender as UIElement;
      Data = e.Data.GetDataPresent(dataFormat) ? e.Data.GetData(dataFormat) : e.Data;
      InsertIndex = -1;
      if (sender is ItemsControl itemsControl)
      {
        TargetCollection = itemsControl.ItemsSource ?? itemsControl.Items;
        UIElement container = itemsControl.GetItemContainer(e.OriginalSource as UIElement ?? (e.OriginalSource as DependencyObject)?.GetVisualAncestor<UIElement>());
        VisualTargetOrientation = itemsControl.GetItemsPanelOrientation();
        if (container != null)
        {
          VisualTargetItem = container;
          TargetItem = itemsControl.ItemContainerGenerator.ItemFromContainer(container);
          int index = itemsControl.ItemContainerGenerator.IndexFromContainer(container);
          Point position = e.GetPosition(container);
          Size size = container.RenderSize;
          bool after = VisualTargetOrientation == Orientation.Vertical ? position.Y > size.Height / 2 : position.X > size.Width / 2;
          InsertIndex = after ? index + 1 : index;
        }
        else
        {
          InsertIndex = itemsControl.Items.Count;
        }
      }
      else
      {
        TargetItem = (sender as FrameworkElement)?.DataContext;
      }
    }

    /// <summary>The dragged data: the drag source's data when it came from this application, else the data object.</summary>
    public object Data { get; }

    /// <summary>The drag's source when the drag started in this application; else null.</summary>
    public DragInfo DragInfo { get; }

    public DragEventArgs DragEventArgs { get; }

    /// <summary>The effects of a drop here; None refuses it.</summary>
    public DragDropEffects Effects { get; set; }

    /// <summary>The adorner that shows where the drop goes (DropTargetAdorners.Insert or Highlight); null for none.</summary>
    public Type DropTargetAdorner { get; set; }

    /// <summary>True once a handler has taken the drop.</summary>
    public bool Handled { get; set; }

    public UIElement VisualTarget { get; }

    /// <summary>The container of the item under the mouse; null when not over an item.</summary>
    public UIElement VisualTargetItem { get; set; }

    public Orientation VisualTargetOrientation { get; } = Orientation.Vertical;

    /// <summary>The item under the mouse; the target's data context when the target has no items.</summary>
    public object TargetItem { get; set; }

    public IEnumerable TargetCollection { get; }

    /// <summary>Where the dropped items go in the target's items (a drop handler may move it); -1 when the target has none.</summary>
    public int InsertIndex { get; set; }

    /// <summary>The model a handler chose as the drop's target (kept from drag-over to drop).</summary>
    public object TargetModel { get; set; }

    /// <summary>What is dropped, one entry per object or file (set before OnDrop).</summary>
    public List<DropDataItem> Items { get; set; } = new List<DropDataItem>();

    /// <summary>The first dropped entry; null when none.</summary>
    public DropDataItem Item => Items.FirstOrDefault();
  }

  /// <summary>One dropped object or file; Handled once a handler took it.</summary>
  public class DropDataItem
  {
    public DropDataItem(object data, bool handled)
    {
      Data = data;
      Handled = handled;
    }

    public object Data { get; }

    public bool Handled { get; set; }
  }

  /// <summary>A drop handler that the configuration registers: the data types it takes ("*" for all, else '|'-separated file extensions or formats) and its class.</summary>
  internal sealed class DropHandler
  {
    public DropHandler(string id, string className, string dropDataTypes)
    {
      ID = id;
      ClassName = className;
      DropDataTypes = dropDataTypes;
    }

    public string ID { get; }

    public string ClassName { get; }

    public string DropDataTypes { get; }

    /// <summary>The handler's object, made on first use.</summary>
    public IDropTarget Handler { get; set; }

    /// <summary>True while the handler accepts what is dragged over.</summary>
    public bool AllowDrop { get; set; }

    /// <summary>True when the handler's class could not be made (it is not tried again).</summary>
    public bool FailToCreate { get; set; }
  }

  /// <summary>The drag source of elements without their own: drags the selected items (or the item under the mouse).</summary>
  internal sealed class DefaultDragHandler : IDragSource
  {
    public void StartDrag(DragInfo dragInfo)
    {
      List<object> items = dragInfo.SourceItems?.Cast<object>().ToList() ?? new List<object>();
      dragInfo.Data = items.Count == 1 ? items[0] : items.Count > 1 ? items : null;
      dragInfo.Effects = dragInfo.Data != null ? DragDropEffects.Copy | DragDropEffects.Move : DragDropEffects.None;
    }
  }

  /// <summary>
  /// The drop target of elements without their own: within one list, moves the dragged items to
  /// where they are dropped (when the list can be changed).
  /// </summary>
  internal sealed class DefaultDropHandler : IDropTarget
  {
    public void OnDragOver(DropInfo dropInfo)
    {
      bool sameList = dropInfo.DragInfo != null && ReferenceEquals(dropInfo.DragInfo.SourceCollection, dropInfo.TargetCollection);
      if (sameList && dropInfo.TargetCollection is IList list && !list.IsReadOnly && !list.IsFixedSize)
      {
        dropInfo.Effects = DragDropEffects.Move;
        dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
      }
      else
      {
        dropInfo.Effects = DragDropEffects.None;
      }
    }

    public void OnDrop(DropInfo dropInfo)
    {
      if (!(dropInfo.TargetCollection is IList list) || dropInfo.DragInfo == null || !ReferenceEquals(dropInfo.DragInfo.SourceCollection, list))
        return;
      int index = dropInfo.InsertIndex < 0 ? list.Count : dropInfo.InsertIndex;
      foreach (object item in dropInfo.DragInfo.SourceItems.Cast<object>().ToList())
      {
        int old = list.IndexOf(item);
        if (old < 0)
          continue;
        list.RemoveAt(old);
        if (old < index)
          index--;
        list.Insert(index++, item);
      }
      dropInfo.Handled = true;
    }
  }
}
