/*
 * Adds list mutators that lock on the list object itself with Monitor, so each check-and-change is
 * atomic for callers locking the same list. Each throws on a null list and skips or adjusts work
 * rather than throwing on duplicate or missing items. The lock is released in finally only if it
 * was taken.
 */
using System.Collections.Generic;
using System;
using System.Threading;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog
{
  public static class ListExtension
  {
    /// <summary>
    /// Adds item unless an equal one exists. If itemPublic is given and found, its slot changes
    /// only when inProject is true, either by copying Path or by replacing the element.
    /// </summary>
    public static void AddThreadSafely<T>(this IList<T> list, T item, T itemPublic, bool inProject = false)
    {
      if (list == null)
        throw new ArgumentNullException("list");

      var locked = false;
      try
      {
        System.Threading.Monitor.Enter(list, ref locked);
        if (!list.Contains(item))
        {
          if (itemPublic == null)
            list.Add(item);
          else
          {
            var index = list.IndexOf(itemPublic);
            // itemPublic is not in the list, so this becomes a plain append.
            if (index < 0)
              list.Add(item);
            else
            {
              if (inProject)
              {
                IFindProvider itemAt = list[index] as IFindProvider;
                IFindProvider newValue = item as IFindProvider;
                if (itemAt != null && newValue != null) // Fix ProjectGXObject-NonProjectGXObject being treated the same
                {
                  // Updating Path in place keeps the existing object in the list. The return still
                  // runs finally, which releases the lock.
                  itemAt.Path = newValue.Path;
                  return;
                }
                list[index] = item;
              }
            }
          }
        }
        else
        {
          // An equal item already exists, so the passed instance overwrites that slot.
          var index = list.IndexOf(item);
          if (index >= 0)
            list[index] = item;
        }
      }
      finally
      {
        if (locked)   
          System.Threading.Monitor.Exit(list);
      }
    }

    public static void RemoveThreadSafely<T>(this IList<T> list, T item)
    {
      if (list == null)
        throw new ArgumentNullException("list");

      var locked = false;
      try
      {
        System.Threading.Monitor.Enter(list, ref locked);
        if (list.Contains(item))
          list.Remove(item);
      }
      finally
      {
        if (locked)
          System.Threading.Monitor.Exit(list);
      }
    }

    public static void RemoveAtThreadSafely<T>(this IList<T> list, int index, T item)
    {
      if (list == null)
        throw new ArgumentNullException("list");

      var locked = false;
      try
      {
        System.Threading.Monitor.Enter(list, ref locked);
        if (list.Contains(item))
        {
          // Removes whatever sits at index, not necessarily item. An out-of-range index is
          // ignored.
          if (index >= 0 && index <= list.Count - 1)
            list.RemoveAt(index);
        }
      }
      finally
      {
        if (locked)
          System.Threading.Monitor.Exit(list);
      }
    }

    public static void InsertThreadSafely<T>(this IList<T> list, int index, T item)
    {
      if (list == null)
        throw new ArgumentNullException("list");

      var locked = false;
      try
      {
        System.Threading.Monitor.Enter(list, ref locked);

        if (!list.Contains(item))
        {
          // Clamps index into 0..Count: -3 becomes 0, and 10 on a four-element list becomes 4, an
          // append.
          if (index < 0)
            index = 0;
          if (index > list.Count)
            index = list.Count;
          list.Insert(index, item);
        }
      }
      finally
      {
        if (locked)
          System.Threading.Monitor.Exit(list);
      }
    }
  }
}
