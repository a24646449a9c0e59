/*
 * Pairs a word with the objects it was found in, starting with one. Sorting uses String.Compare on
 * the word. ToolTip joins each object's ToString with the current culture's list separator plus a
 * space and fills the SpellCheckRes.FoundIn format, for example "a, b".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Core.Properties;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  public class WordItem : IComparable<WordItem>
  {
    public WordItem(string word, object associatedObject)
    {
      Word = word;
      AssociatedObjects = new List<object>();
      AssociatedObjects.Add(associatedObject);
    }

    public int CompareTo(WordItem other)
    {
      return String.Compare(Word, other.Word);
    }

    public string Word { get; set; }

    /// <summary>
    /// Callers append further objects when the same word is found again.
    /// </summary>
    public List<Object> AssociatedObjects;

    public string ToolTip
    {
      get
      {
        var aoString = string.Join(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator + " ", AssociatedObjects.Select(e => e.ToString()));
        return String.Format(SpellCheckRes.FoundIn, aoString);
      }
    }
  }
}
