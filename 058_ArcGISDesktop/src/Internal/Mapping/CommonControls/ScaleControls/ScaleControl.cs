using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls.ScaleControls
{
  /// <summary>
  /// The scale box of a view's status bar: an editable list of common scales showing the scale as "1:N". Choosing a scale,
  /// or typing "1:N" or "N" and pressing Enter, sets <see cref="Scale"/> (bound by its user to the view's scale).
  /// </summary>
  public class ScaleControl : ComboBox
  {
    private static readonly double[] CommonScales = { 1000, 2500, 5000, 10000, 24000, 50000, 100000, 250000, 500000, 1000000, 5000000, 10000000 };

    public static readonly DependencyProperty ScaleProperty = DependencyProperty.Register(nameof(Scale), typeof(double), typeof(ScaleControl),
      new FrameworkPropertyMetadata(double.NaN, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((ScaleControl)d).ShowScale()));

    public ScaleControl()
    {
      IsEditable = true;
      foreach (var scale in CommonScales)
        Items.Add(Format(scale));
      SelectionChanged += (s, e) => { if (SelectedItem is string text) Commit(text); };
      KeyDown += (s, e) => { if (e.Key == Key.Enter) Commit(Text); };
    }

    /// <summary>The scale shown (the N of 1:N; NaN: none).</summary>
    public double Scale
    {
      get => (double)GetValue(ScaleProperty);
      set => SetValue(ScaleProperty, value);
    }

    private static string Format(double scale) => "1:" + scale.ToString("N0", CultureInfo.CurrentCulture);

    private void ShowScale() => Text = double.IsNaN(Scale) ? string.Empty : Format(Scale);

    /// <summary>Takes a typed or chosen scale ("1:N" or "N"); text that is no positive number leaves the scale as it is.</summary>
    private void Commit(string text)
    {
      var value = (text ?? string.Empty).Trim();
      if (value.StartsWith("1:", StringComparison.Ordinal))
        value = value.Substring(2);
      if (double.TryParse(value, NumberStyles.Number, CultureInfo.CurrentCulture, out var scale) && scale > 0)
        Scale = scale;
      else
        ShowScale();
    }
  }
}
