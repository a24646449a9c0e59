/*
 * Models one row of an aspect-ratio list. A row is either a width-by-height value (preset or
 * custom) or a non-value row such as an "add custom" entry or a separator, and ItemType tells them
 * apart. Width and Height default to 16 by 9. Ratio, Key and the display label are computed from
 * Width and Height on every read, so they follow any change. Rows convert to CIMAspectRatio, and
 * the copy constructor and Clone both keep the item type.
 */
using System;
using ArcGIS.Core.CIM;
using System.Globalization;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>
  /// Represents an aspect ratio
  /// </summary>
  internal class AspectRatio
  {
    /// <summary>
    /// Only PresetValue and CustomValue carry a usable ratio, which is what IsAspectValue checks.
    /// </summary>
    public enum AspectRatioItemType
    {
      PresetValue,
      CustomValue,
      AddCustom,
      Separator
    };

    public AspectRatioItemType ItemType { get; protected set; }

    public bool IsAspectValue { get { return IsPreset || IsCustom; } }

    public bool IsPreset { get { return ItemType == AspectRatioItemType.PresetValue; } }

    public bool IsCustom { get { return ItemType == AspectRatioItemType.CustomValue; } }

    public bool IsSeparator { get { return ItemType == AspectRatioItemType.Separator; } }

    public bool IsAddCustomButton { get { return ItemType == AspectRatioItemType.AddCustom; } }

    public double Width { get; set; } = 16;

    public double Height { get; set; } = 9;

    /// <summary>
    /// Uses double division, so 16/9 gives about 1.778, and a zero Height yields infinity or NaN
    /// instead of throwing; check IsValid first.
    /// </summary>
    public double Ratio { get { return (this.Width / this.Height); } }

    public string DisplayLabel { get { return ToString(); } }

    public AspectRatio(AspectRatioItemType itemType = AspectRatioItemType.PresetValue)
    {
      ItemType = itemType;
    }

    public AspectRatio(double w, double h, AspectRatioItemType itemType = AspectRatioItemType.PresetValue)
    {
      ItemType = itemType;
      Width = w;
      Height = h;
    }

    public AspectRatio(AspectRatio aspectRatio)
    {
      ItemType = aspectRatio.ItemType;
      Width = aspectRatio.Width;
      Height = aspectRatio.Height;
    }

    public CIMAspectRatio ToCIMAspectRatio()
    {
      return new CIMAspectRatio() { Width = this.Width, Height = this.Height };
    }

    public string Key
    {
      // Invariant culture keeps '.' as the decimal mark in every locale, so 16 and 9 give "16_9"
      // and 2.35 and 1 give "2.35_1".
      get { return this.Width.ToString(System.Globalization.CultureInfo.InvariantCulture) + "_" + this.Height.ToString(System.Globalization.CultureInfo.InvariantCulture); }
    }

    public override string ToString()
    {
      // The int casts truncate, so a width of 2.35 is shown as 2.
      if (IsAddCustomButton)
        return PresentationRes.EnterCustomAR;
      else if (IsSeparator)
        return String.Empty;
      else
        return String.Format(PresentationRes.AspectRatioFmt, (int)this.Width, (int)this.Height);
    }

    public bool IsValid
    {
      get
      {
        // Rejects NaN and infinite sides, then zero or negative ones.
        if (double.IsNaN(Width) || double.IsInfinity(Width) || double.IsNaN(Height) || double.IsInfinity(Height))
          return false;
        if (Width <= 0 || Height <= 0)
          return false;
        return true;
      }
    }

    public bool IsEqual(AspectRatio other)
    {
      // Compares exact doubles and ignores ItemType; a null other makes the lifted comparison
      // false.
      return this.Width == other?.Width && this.Height == other?.Height;
    }

    public AspectRatio Clone()
    {
      return new AspectRatio(this.Width, this.Height, this.ItemType);
    }

    /// <summary>
    /// Uses the given values, not this instance's.
    /// </summary>
    public CIMAspectRatio ToCIMAspectRatio(double width, double height)
    {
      return new CIMAspectRatio()
      {
        Width = width,
        Height = height
      };
    }
  }
}
