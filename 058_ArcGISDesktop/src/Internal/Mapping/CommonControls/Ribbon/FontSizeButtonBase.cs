using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.CommonControls;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls.Ribbon
{
  /// <summary>
  /// The grow and shrink font buttons: a click steps each size QueryAsync reads to the next (or previous)
  /// size of the standard list and hands them to ApplyAsync.
  /// </summary>
  public abstract class FontSizeButtonBase : Button
  {
    /// <summary>The standard font sizes, in points, as the size lists show them.</summary>
    public static string[] DefaultSizeStrings { get; } =
      DoubleEditAttributes.DefaultPointSizeList.Select(size => size.ToString(CultureInfo.CurrentCulture)).ToArray();

    protected readonly bool _increase;

    protected FontSizeButtonBase(bool increase)
    {
      _increase = increase;
    }

    public abstract Task<double[]> QueryAsync();

    public abstract Task ApplyAsync(double[] fontSizes);

    public virtual bool IsEnabled() => true;

    protected override void OnUpdate() => Enabled = IsEnabled();

    protected override async void OnClick()
    {
      var sizes = await QueryAsync();
      if (sizes == null || sizes.Length == 0)
        return;
      await ApplyAsync(sizes.Select(size => _increase ? IncrementFontSize(size) : DecrementFontSize(size)).ToArray());
    }

    /// <summary>The next standard size above the size; past the largest the size stays.</summary>
    protected static double IncrementFontSize(double size)
    {
      var next = DoubleEditAttributes.DefaultPointSizeList.FirstOrDefault(standard => standard > size);
      return next > 0 ? next : size;
    }

    /// <summary>The next standard size below the size; below the smallest the size stays.</summary>
    protected static double DecrementFontSize(double size)
    {
      var previous = DoubleEditAttributes.DefaultPointSizeList.LastOrDefault(standard => standard < size);
      return previous > 0 ? previous : size;
    }
  }

  /// <summary>
  /// The font size box: it lists the standard sizes, shows the size QueryAsync reads (none when the
  /// selection has no single size) and hands a size typed or chosen to ApplyAsync.
  /// </summary>
  public abstract class FontSizeComboBoxBase : ComboBox, IDisposable
  {
    /// <summary>Set while the box shows the size read, so that showing it is not taken for a size typed.</summary>
    protected bool _initializing;
    private bool _initialized;

    protected FontSizeComboBoxBase()
    {
      IsEditable = true;
      foreach (var size in FontSizeButtonBase.DefaultSizeStrings)
        Add(new ComboBoxItem(size));
    }

    public abstract Task<double?> QueryAsync();

    public abstract Task ApplyAsync(double value);

    public virtual bool IsEnabled() => true;

    public virtual void Dispose() { }

    /// <summary>Reads the size anew and shows it.</summary>
    public async Task RefreshAsync()
    {
      Enabled = IsEnabled();
      var size = await QueryAsync();
      _initializing = true;
      try
      {
        Text = size?.ToString(CultureInfo.CurrentCulture) ?? string.Empty;
      }
      finally
      {
        _initializing = false;
      }
    }

    protected override async void OnUpdate()
    {
      if (_initialized)
        return;
      _initialized = true;
      await RefreshAsync();
    }

    protected override async void OnTextChange(string text)
    {
      if (double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out double size))
        await ApplyAsync(size);
    }
  }
}
