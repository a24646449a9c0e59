using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// One entry of a zoom scale list: a 2D map scale (the denominator, 24000 for 1:24,000) or a
  /// scene viewing height (in the elevation unit of the list), with the text shown for it and an
  /// optional alias that is shown instead of the text.
  /// </summary>
  public class Scale
  {
    /// <summary>The scale that stands for "no scale": its value is NaN.</summary>
    public static Scale Empty => new Scale(double.NaN, string.Empty);

    public Scale(double value, string text, string alias = null)
    {
      Value = value;
      Text = text ?? string.Empty;
      Alias = alias;
    }

    /// <summary>A copy of another scale.</summary>
    public Scale(Scale other)
      : this(other.Value, other.Text, other.Alias)
    {
      DisplayFormat = other.DisplayFormat;
      ScaleFormat = other.ScaleFormat;
    }

    /// <summary>
    /// A scale read from a map's CIM scale list. Heights are stored in the CIM in feet: with
    /// <paramref name="fromCIMHeight"/> the value is converted into <paramref name="unit"/>.
    /// </summary>
    public Scale(CIMScale cimScale, bool is2D, LinearDisplayUnit unit, bool fromCIMHeight)
    {
      Value = is2D ? cimScale.Value : fromCIMHeight ? ScalesHelper.FromCIMHeight(cimScale.Value, unit, true) : cimScale.Value;
      ScaleFormat = is2D ? ScalesHelper.ProjectDefaultMapScaleFormat : null;
      Text = is2D ? ScalesHelper.ScaleToString(Value, ScaleFormat) : ScalesHelper.HeightToString(Value, unit);
      Alias = string.IsNullOrEmpty(cimScale.Alias) ? null : cimScale.Alias;
    }

    /// <summary>The scale denominator or the height.</summary>
    public double Value { get; }

    /// <summary>The value as text in the format of its list (1:24,000 or 1,000 m).</summary>
    public string Text { get; private set; }

    /// <summary>The name the user gave the scale, or null.</summary>
    public string Alias { get; }

    /// <summary>The scale format (the scale service's format string) the text of a 2D scale was made in; null for heights.</summary>
    internal string ScaleFormat { get; set; }

    /// <summary>How the scale is shown in its list.</summary>
    public ScaleDisplayFormat DisplayFormat { get; private set; } = ScalesHelper.DefaultScaleDisplayFormat;

    /// <summary>Whether the scale is the empty scale (NaN).</summary>
    public bool IsEmpty => double.IsNaN(Value);

    /// <summary>The alias when there is one, else the text.</summary>
    public string DisplayText => string.IsNullOrEmpty(Alias) ? Text : Alias;

    /// <summary>
    /// Shows the scale in the given display format; with <paramref name="refreshText"/> the text of
    /// a 2D scale is made again from its value in the scale format it was made in.
    /// </summary>
    public void ApplyDisplayFormat(ScaleDisplayFormat displayFormat, bool refreshText)
    {
      DisplayFormat = displayFormat;
      if (refreshText && !IsEmpty && ScaleFormat != null)
        Text = ScalesHelper.ScaleToString(Value, ScaleFormat);
    }

    /// <summary>Whether the scale is null or has no value.</summary>
    public static bool IsNullOrNaN(Scale scale) => scale == null || double.IsNaN(scale.Value);

    /// <summary>Whether two scales have the same value and the same alias (two empty scales are equal).</summary>
    public static bool AreScalesEqual(Scale scale1, Scale scale2)
    {
      if (ReferenceEquals(scale1, scale2))
        return true;
      if (scale1 == null || scale2 == null)
        return false;
      if (scale1.IsEmpty || scale2.IsEmpty)
        return scale1.IsEmpty && scale2.IsEmpty;
      return scale1.Value.Equals(scale2.Value) && string.Equals(scale1.Alias ?? string.Empty, scale2.Alias ?? string.Empty, StringComparison.Ordinal);
    }

    public override string ToString() => DisplayText;
  }
}
