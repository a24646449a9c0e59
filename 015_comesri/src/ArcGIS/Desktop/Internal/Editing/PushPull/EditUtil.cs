/*
 * Small shared helpers: null-tolerant sequence extensions, an assertion that hands failures to
 * MessageError, a fire-and-forget await whose exceptions go to BlindCatchHandler, and a helper
 * that runs a function under an optional lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using d=System.Diagnostics;

namespace ArcGIS.Desktop.Internal.Editing.PushPull;

internal static class EditUtil
{
  public static IEnumerable<T> Safe<T>(this IEnumerable<T>? list) => list ?? Array.Empty<T>();

  internal static void Assert(bool test) => Assert(test, "Assert Failed");

  internal static void Assert(bool test, string message)
  {
    if (!test)
      MessageError(message);
  }

  internal static void MessageError(String s)
  {
  }


  /// <summary>
  /// Being async void, it cannot be awaited by callers; a null task is ignored, and any exception
  /// from t is caught and passed to BlindCatchHandler.
  /// </summary>
  internal static async void BlindCatch(Task t)
  {
    try
    {
      if (t != null)
        await t;
    }
    catch (Exception e)
    {
      BlindCatchHandler(e);
    }
  }

  internal static void BlindCatchHandler(Exception e)
  {
    MessageError("Blind catch exception swallowed.\n" + e);
  }

  public static IEnumerable<T> SkipDefault<T>(this IEnumerable<T?>? items) where T : class =>
    items?.Where(item => item != null).Safe() ?? Enumerable.Empty<T>();

  public static T UnderLock<T>(object? lock_obj, Func<T> f)
  {
    if (lock_obj == null)
      return f();


    lock (lock_obj)
    {
      return f();
    }
  }
}
