/*
 * Restores a selection when the bound data context finishes initializing, and refreshes row
 * headers when the selection changes. Attaching subscribes to the grid's DataContextChanged and to
 * InitializationFinished on any context that implements ISupportLifeCycleNotification. That
 * subscription moves to each new context when the context changes. When initialization finishes,
 * the selected keys are read at once, and the grid rows are matched against them later at Loaded
 * priority. Separately, once the grid is loaded, the row header panel is found in the visual tree,
 * and each selection change asks an ISupportRowHeaderUpdate cell factory to update every header
 * cell view in it.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using C1.WPF.Grid;
using Microsoft.Xaml.Behaviors;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Fw = ArcGIS.Desktop.Internal.Framework;
using System.Linq;
using C1.WPF.Core;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph;

public class ProFlexGridCurrentItemBehavior : Behavior<Fw.Controls.ProFlexGrid>
{
  /// <summary>
  /// When false, a restored selection is set without scrolling the grid to it.
  /// </summary>
  private bool _scrollIntoView = true;
  /// <summary>
  /// Null until PrepareRowHeaderUpdateSupport finds the panel; while it is null, selection changes
  /// update no row headers.
  /// </summary>
  private GridControlPanel _rowHeaderPanel;

  protected override void OnAttached()
  {
    base.OnAttached();
    // A context that is already present at attach time raises no DataContextChanged, so it is
    // hooked here directly.
    if (AssociatedObject.DataContext != null)
    {
      HookUpInitialization();
    }
    AssociatedObject.DataContextChanged += AssociatedObject_DataContextChanged;

    // Deferred to Loaded priority so the grid's template and scroll viewer exist before the visual
    // tree is searched.
    Application.Current.Dispatcher.InvokeAsync(PrepareRowHeaderUpdateSupport, System.Windows.Threading.DispatcherPriority.Loaded);
  }

  protected override void OnDetaching()
  {
    base.OnDetaching();

    // Only the current data context is still subscribed; contexts replaced earlier were unsubscribed on change.
    if (AssociatedObject != null)
    {
      AssociatedObject.DataContextChanged -= AssociatedObject_DataContextChanged;
    }
    var context = AssociatedObject?.DataContext as ISupportLifeCycleNotification;
    if (context != null)
    {
      context.InitializationFinished -= LifeCycleNotification_InitializationFinished;
    }

    CleanupRowHeaderUpdateSupport();
  }

  public bool ScrollIntoView
  {
    get
    {
      return _scrollIntoView;
    }
    set
    {
      _scrollIntoView = value;
    }
  }

  private void AssociatedObject_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
  {
    var oldContext = e.OldValue as ISupportLifeCycleNotification;
    if (oldContext != null)
    {
      oldContext.InitializationFinished -= LifeCycleNotification_InitializationFinished;
    }
    // Subscribes the new context, if it supports lifecycle notification.
    HookUpInitialization();
  }

  private void HookUpInitialization()
  {
    var context = AssociatedObject?.DataContext as ISupportLifeCycleNotification;
    if (context != null)
    {
      context.InitializationFinished += LifeCycleNotification_InitializationFinished;
    }
  }

  private void LifeCycleNotification_InitializationFinished(object obj)
  {
    //Cache off selected keys and indexes before we update the contents of the collection we are bound to.
    var highlightProvider = obj as ISupportAdvancedSelection;
    if (highlightProvider != null)
    {
      // Keys are read now, before the deferred row scan runs.
      var selectedKeys = highlightProvider.GetCurrentSelectedKeys();
      // Keyed by row index so the first entry is the lowest selected index; for example, matches
      // at rows 7 and 3 yield 3.
      var selectedIndexes = new SortedList<int, int>();
      // Runs after pending layout work, so Rows is scanned as it stands after the bound
      // collection's update.
      Application.Current.Dispatcher.InvokeAsync(() =>
      {
        foreach (var row in AssociatedObject.Rows)
        {
          var selectableItem = row.DataItem as ISupportSelection;
          if (selectableItem != null && selectedKeys.Contains(selectableItem.Key))
          {
            selectedIndexes.Add(row.Index, row.Index);
          }
        }

        if (selectedIndexes.Count > 0)
        {
          int lowestSelectedIndex = selectedIndexes.First().Value;

          // Only the single cell at the lowest matching row and column 0 is selected, not every
          // matched row.
          AssociatedObject.Selection = new GridCellRange(lowestSelectedIndex, 0);

          if (_scrollIntoView)
          {
            AssociatedObject.ScrollIntoView(lowestSelectedIndex, 0, 8d, false);
          }
        }
      }, System.Windows.Threading.DispatcherPriority.Loaded);
    }
  }

  private void PrepareRowHeaderUpdateSupport()
  {
    if (AssociatedObject.CellFactory is ISupportRowHeaderUpdate)
    {
      var scrollViewer = Utilities.VisualLogicalTreeHelper.FindVisualChildByName<C1ScrollViewer>(AssociatedObject, "ScrollViewer");
      if (scrollViewer != null && (AssociatedObject?.IsLoaded == true))
      {
        // Takes the scroll viewer's fourth visual child and then its first child as the row header
        // panel, so the lookup depends on the template's child order.
        var contentPresenter = VisualTreeHelper.GetChild(scrollViewer, 3) as ContentPresenter;
        if (contentPresenter != null)
        {
          _rowHeaderPanel = VisualTreeHelper.GetChild(contentPresenter, 0) as GridControlPanel;
        }
      }

      // Subscribed even when the panel was not found; in that case the handler does nothing.
      AssociatedObject.SelectionChanged += AssociatedObject_SelectionChanged;
    }
  }

  private void CleanupRowHeaderUpdateSupport()
  {
    if (AssociatedObject.CellFactory is ISupportRowHeaderUpdate)
    {
      AssociatedObject.SelectionChanged -= AssociatedObject_SelectionChanged;
    }
  }

  private void AssociatedObject_SelectionChanged(object sender, GridSelectionEventArgs e)
  {
    var cellFactory = AssociatedObject.CellFactory;
    var rhUpdate = cellFactory as ISupportRowHeaderUpdate;
    if (rhUpdate != null && _rowHeaderPanel != null)
    {
      // Each GridCellView currently in the row header panel is passed to the cell factory, not
      // only the cells of changed rows.
      Utilities.ForEach(_rowHeaderPanel.Children.OfType<GridCellView>(),
                              (cellView) => rhUpdate.UpdateRowHeader(cellView));
    }
  }
}
