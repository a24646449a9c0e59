using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  /// <summary>
  /// Inline editor of a simple raster attribute table: one row a class (value, class name and RGBA colour);
  /// every edit hands the whole table back as values, names and colours (four a row).
  /// </summary>
  internal class SimpleRATEditor : PropertyChangedBase
  {
    private Action<int[], string[], int[]> _onUpdated;

    public ObservableCollection<SimpleRATRow> Rows { get; } = new ObservableCollection<SimpleRATRow>();

    /// <summary>The captions of the value, class name and colour columns.</summary>
    public string[] ColumnHeaders { get; private set; }

    public string SlopeText { get; private set; }

    public void Initialize(int[] values, string[] names, int[] colors, string[] columnHeaders, string slopeText, Action<int[], string[], int[]> onUpdated)
    {
      ColumnHeaders = columnHeaders;
      SlopeText = slopeText;
      for (int i = 0, j = 0; i < values.Length; i++, j += 4)
      {
        var row = new SimpleRATRow
        {
          Value = values[i],
          ClassName = i < names.Length ? names[i] : string.Empty,
          Red = j < colors.Length ? colors[j] : 0,
          Green = j + 1 < colors.Length ? colors[j + 1] : 0,
          Blue = j + 2 < colors.Length ? colors[j + 2] : 0,
          Alpha = j + 3 < colors.Length ? colors[j + 3] : 255
        };
        row.PropertyChanged += OnRowChanged;
        Rows.Add(row);
      }
      _onUpdated = onUpdated;
    }

    public void Uninitialize()
    {
      foreach (var row in Rows)
        row.PropertyChanged -= OnRowChanged;
      _onUpdated = null;
    }

    private void OnRowChanged(object sender, PropertyChangedEventArgs e)
    {
      _onUpdated?.Invoke(
        Rows.Select(r => r.Value).ToArray(),
        Rows.Select(r => r.ClassName).ToArray(),
        Rows.SelectMany(r => new[] { r.Red, r.Green, r.Blue, r.Alpha }).ToArray());
    }
  }

  /// <summary>One class of the simple raster attribute table.</summary>
  internal class SimpleRATRow : PropertyChangedBase
  {
    private int _value, _red, _green, _blue, _alpha;
    private string _className;

    public int Value { get => _value; set => SetProperty(ref _value, value, () => Value); }
    public string ClassName { get => _className; set => SetProperty(ref _className, value, () => ClassName); }
    public int Red { get => _red; set => SetProperty(ref _red, value, () => Red); }
    public int Green { get => _green; set => SetProperty(ref _green, value, () => Green); }
    public int Blue { get => _blue; set => SetProperty(ref _blue, value, () => Blue); }
    public int Alpha { get => _alpha; set => SetProperty(ref _alpha, value, () => Alpha); }
  }
}
