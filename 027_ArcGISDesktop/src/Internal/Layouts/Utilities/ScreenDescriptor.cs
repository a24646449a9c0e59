/*
 * Describes a screen-sized page whose width and height are always in inches, grouped under the
 * screen resource and built without a thumbnail. Landscape is set when width exceeds height, and
 * the caption comes from the aspect ratio.
 */
using System;
using System.Globalization;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Presentations;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
  internal class ScreenDescriptor : PaperDescriptor
  {
    public AspectRatio AspectRatio { get; protected set; }

    public ScreenDescriptor(double width, double height, AspectRatio aspectRatio)
      : base("", "", PaperSizes.DMPAPER_SCREEN, width, height, width > height, PageUtil.inches, Resources.Screen, false)
    {
      AspectRatio = aspectRatio;
      // The casts truncate toward zero, so a 16.0 by 9.0 ratio yields 16 and 9.
      Caption = string.Format(Resources.ScreenCaptionFmt, (Int32)aspectRatio.Width, (Int32)aspectRatio.Height);
      // The base receives an empty, non-null description and so skips CreateDescription; this line
      // fills it in.
      Description = CreateDescription(width, height, PageUtil.inches);
    }

    protected override string CreateDescription(double width, double height, ArcGIS.Core.Internal.CIM.LinearUnit units)
    {
      // Any unit passed in is overridden, so descriptions always use the inches format.
      units = PageUtil.inches;
      String widthString = width.ToString(CultureInfo.CurrentCulture);
      String heightString = height.ToString(CultureInfo.CurrentCulture);
      if (String.IsNullOrEmpty(widthString) || String.IsNullOrEmpty(heightString))
      {
        return "";
      }
      return String.Format(Resources.PageSizeFormatInches, widthString, Resources.SymbolInches, heightString, Resources.SymbolInches);      
    }

    public override PaperDescriptor Clone()
    {
      // Builds a new instance rather than the base memberwise copy, which would share the
      // AspectRatio reference.
      return new ScreenDescriptor(this.Width, this.Height, this.AspectRatio.Clone());
    }
  }
}
