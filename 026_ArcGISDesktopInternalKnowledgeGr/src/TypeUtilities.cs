using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Drag and drop helper: the dragged items copied into a list typed by their nearest common
  /// type (object when they share none but that).
  /// </summary>
  internal static class TypeUtilities
  {
    internal static IEnumerable CreateDynamicallyTypedList(IEnumerable source)
    {
      var items = source?.Cast<object>().ToList() ?? new List<object>();
      Type type = GetCommonBaseClass(items.Where(i => i != null).Select(i => i.GetType()));
      var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
      foreach (var item in items)
        list.Add(item);
      return list;
    }

    private static Type GetCommonBaseClass(IEnumerable<Type> types)
    {
      Type common = null;
      foreach (var type in types)
      {
        if (common == null)
          common = type;
        while (common != null && !common.IsAssignableFrom(type))
          common = common.BaseType;
      }
      return common ?? typeof(object);
    }
  }
}
