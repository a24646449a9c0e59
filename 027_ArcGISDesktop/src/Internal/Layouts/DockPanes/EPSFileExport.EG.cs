/*
 * Supplies view-side helpers for an export pane: two WPF multi-value converters, one computing a
 * left margin that pushes an element toward the right end of a WrapPanel row and one folding
 * booleans and counts into a Visibility, plus item classes that wrap ExportType and ColorMode
 * values with captions, file extensions, tooltips and capability flags for display. The item
 * classes compare by their wrapped enum value only, so two separately built items for the same
 * type count as equal. A static extension class keeps one size-lock flag that is read and set
 * through any ExportFormat.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Presentations;
using ArcGIS.Desktop.Mapping;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
  /// <summary>
  /// Expects four values in order: a width whose value less one is the usable space, a threshold
  /// width, the WrapPanel, and the element to align; it returns a Thickness with only Left ever
  /// set.
  /// </summary>
  internal class WrapPanelRightDockingMarginConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      Thickness otherElementMargin = new Thickness(0, 0, 0, 0);
      try
      {
        // When the usable space is below the second value, no shifting is done and a zero margin
        // is returned.
        double waitForMe = (double)values[0] - 1;
        double isParent = (double)values[1];
        if (waitForMe < isParent + otherElementMargin.Left)
        {
          return otherElementMargin;
        }


        // If a cast fails or an input is missing, the exception is swallowed and the zero
        // Thickness at the end is returned.
        WrapPanel sender = values[2] as WrapPanel;
        FrameworkElement relativeToMe = values[3] as FrameworkElement;
        double siblingWidths = 0;
        // Collapsed children take no space and are skipped; hidden children still count.
        foreach (FrameworkElement fwe in sender.Children)
        {
          if (fwe.Visibility == Visibility.Collapsed) continue;

          // The aligned element is counted by its ActualWidth plus the zero right margin only; its
          // own Margin is not added to the sum.
          if (fwe == relativeToMe)
          {
            siblingWidths = siblingWidths + fwe.ActualWidth + otherElementMargin.Right;
          }
          else
            siblingWidths = siblingWidths + fwe.ActualWidth + fwe.Margin.Left + fwe.Margin.Right;
        }

        // When the visible children already fill the space, no gap remains and the margin stays
        // zero.
        if (siblingWidths + otherElementMargin.Left >= waitForMe)
        {
          return otherElementMargin;
        }

        // Example: a first value of 301 gives 300 of space; a child 100 wide with a margin of 5 on
        // each side plus the target 80 wide sum to 190, so Left becomes 110.
        otherElementMargin.Left = (waitForMe - siblingWidths);
        return otherElementMargin;

      }
      catch (Exception)
      {
      }
      return otherElementMargin;
    }

    /// <summary>
    /// One-way converter; converting back yields null.
    /// </summary>
    public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      return null;
    }
  }

  internal class ExportPanelHeader : PanelHeader
  {
    public ExportPaneTabType TabType { get; set; }
  }

  internal partial class ColorDepthItem : IEquatable<ColorDepthItem>
  {
    internal ColorMode ColorMode { get; set; }

    internal ColorDepthItem(ColorMode mode)
    {
      ColorMode = mode;
    }

    public bool Equals(ColorDepthItem other)
    {
      // Only ColorMode is compared.
      return (ColorMode == other.ColorMode);
    }

    public override string ToString()
    {
      // Maps each listed ColorMode to a localized display string.
      switch (ColorMode)
      {
        case (ColorMode.EightBitAdaptivePalette):
          return Resources.EightbitAdaptivePalette;
        case (ColorMode.EightBitGray):
          return Resources.EightBitGrayScale;
        case (ColorMode.ThirtyTwoBitBGRWithAlpha):
          return Resources.ThirtyTwobitWithAlpha;
        case (ColorMode.TwentyFourBitBGR):
          return Resources.TwentyFourbitTrueColor;
        case (ColorMode.ThirtyTwoBitCMYK):
          return Resources.ThirtyTwoBitCMYK;
        case (ColorMode.FortyBitCMYKWithAlpha):
          return Resources.FortyBitCMYKWithAlpha;
        case (ColorMode.OneBitThreshold):
          return Resources.OneBitMonochromeThreshold;
      }
      // Any ColorMode without a case above shows as an empty string.
      return "";
    }
  }

  internal static class ExportFormatClassExttension
  {
    /// <summary>
    /// One flag for the whole process: the ExportFormat argument is never read, so locking through
    /// one format reports locked for every format until UnlockSize is called.
    /// </summary>
    static bool _isSizeLocked;

    public static bool IsSizeLocked(this ExportFormat xf)
    {
      return _isSizeLocked;
    }

    public static void LockSize(this ExportFormat xf)
    {
      _isSizeLocked = true;
    }

    public static void UnlockSize(this ExportFormat xf)
    {
      _isSizeLocked = false;
    }
  }

  internal class ExportTypeItem : IEquatable<ExportTypeItem>
  {
    /// <summary>
    /// Sets the caption and the two capability flags per type; a type with no case leaves Caption
    /// null and both flags false.
    /// </summary>
    internal ExportTypeItem(ExportType type)
    {
      ExportType = type;
      switch (type)
      {
        case ExportType.GIF:
          Caption = "GIF";
          SupportTransparency = false;
          SupportNonVisibleMapLayers = false;
          break;
        case ExportType.TGA:
          Caption = "TGA";
          SupportTransparency = true;
          SupportNonVisibleMapLayers = false;
          break;
        case ExportType.TIFF:
          Caption = "TIFF";
          SupportTransparency = true;
          SupportNonVisibleMapLayers = false;
          break;
        case ExportType.PNG:
          Caption = "PNG";
          SupportTransparency = true;
          SupportNonVisibleMapLayers = false;
          break;
        case ExportType.JPEG:
          Caption = "JPEG";
          SupportTransparency = false;
          SupportNonVisibleMapLayers = false;
          break;
        case ExportType.BMP:
          Caption = "BMP";
          SupportTransparency = false;
          SupportNonVisibleMapLayers = false;
          break;
        case ExportType.SVGZ:
          Caption = "SVGZ";
          SupportTransparency = false;
          SupportNonVisibleMapLayers = true;
          break;
        case ExportType.SVG:
          Caption = "SVG";
          SupportTransparency = false;
          SupportNonVisibleMapLayers = true;
          break;
        case ExportType.EPS:
          Caption = "EPS";
          SupportTransparency = false;
          SupportNonVisibleMapLayers = false;
          break;
        case ExportType.EMF:
          Caption = "EMF";
          SupportTransparency = false;
          SupportNonVisibleMapLayers = false;
          break;
        case ExportType.PDF:
          Caption = "PDF";
          SupportTransparency = true;
          SupportNonVisibleMapLayers = false;
          break;
        case ExportType.AIX:
          Caption = "AIX";
          SupportTransparency = true;
          SupportNonVisibleMapLayers = false;
          break;
        case ExportType.AnimatedGIF:
          // Animated and video formats take a localized caption, so Extension maps them explicitly
          // instead of reusing Caption.
          Caption = PresentationRes.AnimatedGIF;
          SupportTransparency = false;
          SupportNonVisibleMapLayers = false;
          break;
        case ExportType.MP4:
          Caption = PresentationRes.MP4Video;
          SupportTransparency = false;
          SupportNonVisibleMapLayers = false;
          break;
        case ExportType.AVI:
          Caption = PresentationRes.AVIVideo;
          SupportTransparency = false;
          SupportNonVisibleMapLayers = false;
          break;
        case ExportType.XLSX:
          Caption = "XLSX";
          SupportTransparency = false;
          SupportNonVisibleMapLayers = false;
          break;
      }
    }

    public string Caption { get; set; }

    /// <summary>
    /// Gives the file extension: five types return a fixed value, and the rest reuse Caption, e.g.
    /// PNG gives "PNG" while JPEG gives "JPG" and AnimatedGIF gives "GIF".
    /// </summary>
    public virtual string Extension
    {
      get
      {
        if (ExportType == ExportType.JPEG)
          return "JPG";
        else if (ExportType == ExportType.TIFF)
          return "TIF";
        else if (ExportType == ExportType.AnimatedGIF)
          return "GIF";
        else if (ExportType == ExportType.MP4)
          return "MP4";
        else if (ExportType == ExportType.AVI)
          return "AVI";

        return Caption;
      }
    }
    public bool SupportTransparency { get; set; }
    public bool SupportNonVisibleMapLayers { get; set; }
    internal ExportType ExportType { get; set; }

    public string ToolTip
    {
      get
      {
        // Returns a localized description per type.
        switch (ExportType)
        {
          case ExportType.GIF:
            return Resources.ExportDescriptionGif;
          case ExportType.TGA:
            return Resources.ExportDescriptionTga;
          case ExportType.TIFF:
            return Resources.ExportDescriptionTif;
          case ExportType.PNG:
            return Resources.ExportDescriptionPng;
          case ExportType.JPEG:
            return Resources.ExportDescriptionJpg;
          case ExportType.BMP:
            return Resources.ExportDescriptionBmp;
          case ExportType.SVGZ:
            return Resources.ExportDescriptionSvgz;
          case ExportType.SVG:
            return Resources.ExportDescriptionSvg;
          case ExportType.EPS:
            return Resources.ExportDescriptionEps;
          case ExportType.EMF:
            return Resources.ExportDescriptionEmf;
          case ExportType.PDF:
            return Resources.ExportDescriptionPdf;
          case ExportType.AIX:
            return Resources.ExportDescriptionAix;
          case ExportType.MP4:
            return Resources.ExportDescriptionMP4;
          case ExportType.AVI:
            return Resources.ExportDescriptionAVI;
          case ExportType.AnimatedGIF:
            return Resources.ExportDescriptionAnimatedGIF;
          case ExportType.XLSX:
            return Resources.ExportDescriptionXLSX;
          default:
            // Types without a case get an empty tooltip.
            return string.Empty;
        }
      }
    }
    public bool Equals(ExportTypeItem other)
    {
      // Compares by ExportType only, ignoring Caption and the flags, which can be changed through
      // their public setters.
      return (ExportType == other.ExportType);
    }

    public override string ToString()
    {
      return Caption;
    }
  }

  public class MultiBooleanToVisibilityConverter : IMultiValueConverter
  {
    /// <summary>
    /// Returns Visible only when every bool is true and every int is below 1, e.g. (true, 0) is
    /// Visible while (true, 2) or (false, 0) is Collapsed; values of other types, including null,
    /// are ignored, so an empty array gives Visible.
    /// </summary>
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      bool aux = true;
      foreach (var value in values)
      {
        if (value is bool)
        {
          aux = aux && ((bool)value);
        }
        else if (value is int)
        {
          // An int counts as true only when it is zero or negative.
          aux = aux && (((int)value) < 1);
        }
      }

      if (aux)
        return Visibility.Visible;
      else
        return Visibility.Collapsed;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      // One-way converter; converting back is not supported and throws.
      throw new NotSupportedException();
    }
  }
}
