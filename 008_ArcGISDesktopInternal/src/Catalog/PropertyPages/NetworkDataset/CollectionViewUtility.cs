using System;
using System.ComponentModel;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  /// <summary>
  /// Moves the current item of an items view without letting a failure of the view (an item not in
  /// it, a move from inside its own CurrentChanged) escape.
  /// </summary>
  public static class CollectionViewUtility
  {
    /// <summary>
    /// Makes the item the current one; with the delayed strategy the move is queued on the
    /// dispatcher, for callers that run inside the view's own CurrentChanged. With
    /// ensureCurrentItemInView, a view that does not hold the item makes its first item current.
    /// </summary>
    public static bool SafeMoveCurrentTo(this ICollectionView itemsView, object item, bool useDelayedReentrantMoveStrategy = false, bool ensureCurrentItemInView = false)
    {
      if (itemsView == null)
        return false;
      try
      {
        var dispatcher = Application.Current?.Dispatcher;
        if (useDelayedReentrantMoveStrategy && dispatcher != null)
        {
          dispatcher.BeginInvoke(new Action(() => SafeMoveCurrentTo(itemsView, item, false, ensureCurrentItemInView)));
          return true;
        }
        if (itemsView.MoveCurrentTo(item))
          return true;
        if (ensureCurrentItemInView)
          itemsView.MoveCurrentToFirst();
        return false;
      }
      catch (Exception e)
      {
        ExceptionLogger.Log(e);
        return false;
      }
    }

    /// <summary>
    /// Moves off the item and back onto it, so the view selects it again.
    /// </summary>
    public static bool SafeMoveCurrentToAlt(this ICollectionView itemsView, object item)
    {
      if (itemsView == null)
        return false;
      try
      {
        itemsView.MoveCurrentToPosition(-1);
        return itemsView.MoveCurrentTo(item);
      }
      catch (Exception e)
      {
        ExceptionLogger.Log(e);
        return false;
      }
    }
  }
}
