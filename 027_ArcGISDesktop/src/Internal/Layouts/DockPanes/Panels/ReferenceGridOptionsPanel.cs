/*
 * Holds the reference-grid options view model and a set of label schemes that build label
 * sequences. When grids are selected, SetProperties fills the shared options through the base
 * class and then derives auto-scale, column and row counts, each shown only when every selected
 * reference grid agrees and null otherwise. While that runs, the _initializing flag stops the
 * count setters from pushing values back to the parent panel. After it, user edits to RowCount or
 * ColumnCount go to the parent's async setters. Each LabelScheme subclass supplies GetSequence,
 * and the base GetSequenceValue joins a sequence into one string with the delimiter.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  /// <summary>
  /// Options for designating a reference grid
  /// </summary>
  internal class ReferenceGridOptionsPanelVM : GridOptionsPanelVMBase
  {
    internal ReferenceGridOptionsPanelVM(ReferenceGridPanelVM parent) : base(parent)
    {

    }
    #region Recalculation Options

    /// <summary>
    /// True only during SetProperties, so assigning the derived counts does not call the parent as
    /// if the user had edited them.
    /// </summary>
    private bool _initializing = false;

    private int? _rowCount = 0;
    public int? RowCount
    {
      get => _rowCount;
      set
      {
        // The parent is told only when SetProperty reports a change, outside initialization, and
        // the value is not null, so a mixed selection never reaches it. The returned task is not
        // awaited.
        if (SetProperty(ref _rowCount, value, () => RowCount)
           && !_initializing && _rowCount.HasValue)
        {
          (_parent as ReferenceGridPanelVM)?.SetRowCountAsync(_rowCount.Value);
        }
      }
    }

    private int? _columnCount = 0;
    public int? ColumnCount
    {
      get => _columnCount;
      set
      {
        if (SetProperty(ref _columnCount, value, () => ColumnCount)
           && !_initializing && _columnCount.HasValue)
        {
          (_parent as ReferenceGridPanelVM)?.SetColumnCountAsync(_columnCount.Value);
        }
      }
    }

    #endregion

    /// <summary>
    /// Set the properties.
    /// </summary>
    public override async Task SetProperties(CIMMapGrid[] grids)
    {
      // More than one grid, or any grid that is not a reference grid, clears the name before the
      // base class runs.
      if (grids.Any(g => !(g is CIMReferenceGrid))
        || grids.Count() > 1)
      {
        GridName = "";
        NotifyPropertyChanged("SingleSelection");
      }

      _initializing = true;

      await base.SetProperties(grids);     

      if (NeatLineSymbol == null)
      {
        NeatLineSymbol = new CIMSymbolReference();

        NeatLineSymbol = null;
      }

      // Non-reference grids are dropped here. With none left, each Distinct count below is zero,
      // so all three values become null.
      var refGrids = grids.OfType<CIMReferenceGrid>().ToArray();

      // A value is kept only when all reference grids share it. For example, column counts 4 and 4
      // give 4, while 4 and 5 give null.
      AutoScale = refGrids?.Select(g => g?.IsAutoScaled == true)?.Distinct()?.Count() == 1
        ? refGrids?.Select(g => g?.IsAutoScaled == true)?.Distinct()?.FirstOrDefault()
        : null;

      ColumnCount = refGrids?.Select(g => g?.ColumnCount)?.Distinct()?.Count() == 1
        ? refGrids?.Select(g => g?.ColumnCount)?.Distinct()?.FirstOrDefault()
        : null;

      RowCount = refGrids?.Select(g => g?.RowCount)?.Distinct()?.Count() == 1
        ? refGrids?.Select(g => g?.RowCount)?.Distinct()?.FirstOrDefault()
        : null;


      // Cleared before the final notification so later edits reach the parent again.
      _initializing = false;

      NotifyPropertyChanged("SingleSelection");
    }

    internal override void SetupEvents()
    {
      base.SetupEvents();
    }

    internal override void RemoveEvents()
    {
      base.RemoveEvents();
    }

    protected override void IsCustomOriginUpdated()
    {
      base.IsCustomOriginUpdated();
    }
  }

  internal abstract class LabelScheme
  {
    protected string _name;
    /// <summary>
    /// Defaults to the current culture's list separator, so the joined output differs between
    /// cultures.
    /// </summary>
    protected string _delimeter = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
    protected int _defaultCount = 10;

    protected LabelScheme(string name)
    {
      _name = name;
    }
    public abstract string[] GetSequence(int count);

    public string Name => _name;
    public string Delimeter
    {
      get => _delimeter;
      set
      {
        _delimeter = value;
      }
    }

    /// <summary>
    /// Without a count, DefaultCount is used. The delimiter goes before a value only once the
    /// result is non-empty, so values "" and "7" join to "7", while "7" and "" join to "7" followed
    /// by the delimiter.
    /// </summary>
    public string GetSequenceValue(int? count = null)
    {
      var values = count.HasValue ? GetSequence(count.Value) : GetSequence(DefaultCount);

      string retVal = "";
      foreach (var value in values)
      {
        if (retVal.Length > 0)
        {
          retVal += _delimeter;
        }
        retVal += value;
      }

      return retVal;
    }

    protected virtual int DefaultCount => _defaultCount;
  }

  internal class CharacterScheme : LabelScheme
  {
    internal CharacterScheme() : base(Layouts.Properties.Resources.CharacterLabelSchemeName)
    {
      _defaultCount = 26;
    }

    /// <summary>
    /// The label starts at the first alphabet character and its char code is incremented up to the
    /// last character, then it restarts at the first character with one more repetition. If that
    /// range spans 26 codes, a count of 28 gives 26 single-character labels, then the first and
    /// second characters doubled.
    /// </summary>
    public override string[] GetSequence(int count)
    {
      int len = Layouts.Properties.Resources.Alphabet.Length;
      char minChar = Layouts.Properties.Resources.Alphabet[0];
      char maxChar = Layouts.Properties.Resources.Alphabet[len - 1];

      int strCount = 1;
      var values = new System.Collections.Generic.List<string>();
      var currChar = minChar;

      for (int i = 0; i < count; i++)
      {
        var currVal = "";
        for (int j = 0; j < strCount; j++)
          currVal += currChar;

        values.Add(currVal);

        if (currChar == maxChar)
        {
          currChar = minChar;
          strCount++;
        }
        else
          currChar++;
      }

      return values.ToArray();
    }
  }

  internal class IntegerScheme : LabelScheme
  {
    internal IntegerScheme() : base(Layouts.Properties.Resources.DigitLabelSchemeName)
    {
    }
    /// <summary>
    /// Produces "1" through count. A count of zero or less yields an empty array.
    /// </summary>
    public override string[] GetSequence(int count)
    {
      var values = new System.Collections.Generic.List<string>();
      for (int i = 1; i <= count; i++)
      {
        values.Add(i.ToString());
      }

      return values.ToArray();
    }
  }

  internal class CustomScheme : LabelScheme
  {
    private System.Collections.ObjectModel.ObservableCollection<string> _values = 
      new System.Collections.ObjectModel.ObservableCollection<string>();

    internal CustomScheme(string name) : base(name)
    {
    }

    public void SetName(string name)
    {
      _name = name;
    }

    public System.Collections.ObjectModel.ObservableCollection<string> Values
    {
      get => _values;
      set
      {
        _values = value;
      }
    }

    /// <summary>
    /// Uses the number of stored values, or 0 when the collection is null, so GetSequenceValue
    /// without a count returns just the custom values.
    /// </summary>
    protected override int DefaultCount
    {
      get
      {
        if (_values != null)
          return _values.Count;

        return 0;
      }
    }

    /// <summary>
    /// Counts beyond the stored values are padded with empty strings. A positive count gives that
    /// many entries unless the collection is null, which gives an empty array.
    /// </summary>
    public override string[] GetSequence(int count)
    {
      var retList = new System.Collections.Generic.List<string>();
      if (_values == null)
        return retList.ToArray();

      for (int i = 0; i < count; i++)
      {
        if (i < _values.Count)
          retList.Add(Values[i]);
        else
          retList.Add("");
      }

      return retList.ToArray();
    }
  }
}
