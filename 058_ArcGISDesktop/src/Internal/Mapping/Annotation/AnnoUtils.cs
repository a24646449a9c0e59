using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Annotation
{
  /// <summary>
  /// What the annotation classes page does with its classes: orders them, checks a new class's name and ID, and
  /// saves a class's text symbol to a style.
  /// </summary>
  internal static class AnnoUtils
  {
    /// <summary>Puts the items of the collection in the order of the key (a stable sort).</summary>
    internal static void SortCollection<T, TKey>(ObservableCollection<T> collection, Func<T, TKey> keySelector, bool ascending)
    {
      var sorted = ascending ? collection.OrderBy(keySelector).ToList() : collection.OrderByDescending(keySelector).ToList();
      collection.Clear();
      foreach (var item in sorted)
        collection.Add(item);
    }

    /// <summary>A class's name is valid when it is not empty and no other class has it (ignoring case) or has the ID.</summary>
    internal static bool IsValidAnnotationClass(IEnumerable<AnnoClassViewModel> annoClasses, string name, int annoClassID)
    {
      if (string.IsNullOrWhiteSpace(name))
        return false;

      return !annoClasses.Any(c => c.ID == annoClassID || string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>Saves the class's text symbol (the modified one when there is) to a style (the save as window).</summary>
    internal static async Task SaveToStyle(AnnoClassViewModel annoClassVM)
    {
      var symbol = (annoClassVM?.ModifiedTextSymbols ?? annoClassVM?.TextSymbols)?.FirstOrDefault()?.Symbol;
      if (symbol == null)
        return;

      var symbolXml = await QueuedTask.Run(() => XmlUtil.SerializeCartoXObject(symbol));
      var saveAs = new SaveSymbolAs(new StyleItemInternal(StyleItemType.TextSymbol, symbolXml), null);
      saveAs.Owner = System.Windows.Application.Current.MainWindow;
      saveAs.ShowDialog();
    }
  }
}
