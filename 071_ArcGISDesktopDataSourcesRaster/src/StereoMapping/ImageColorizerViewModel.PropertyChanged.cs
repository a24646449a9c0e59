/*
 * Copies edits from the colorizer settings view model into the current raster colorizer and then
 * asks for the changed colorizer to be applied. One handler serves two kinds of sender. When the
 * sender is the Properties object, stretch settings are copied onto the RGB or stretch colorizer
 * fields. Other senders are property descriptors whose "Value" changes carry contrast, brightness,
 * gamma, band, DRA, saturation and sharpening settings. A flag stops the handler from running
 * again when its own writes back into Properties raise more notifications, and a stored
 * asynchronous callback is then started without awaiting, told whether the change counts as a
 * simple update.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Timers;
using System.Windows;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Models;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.DataSourcesRaster.StereoMapping
{
  internal partial class ImageColorizerViewModel : ViewModelBase, IStereoModelColorizerHelper
  {
    /// <summary>
    /// Does nothing unless the view model is active and no earlier call to this handler is still
    /// running.
    /// </summary>
    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (IsActive && !_isApplyingUpdates)
      {
        try
        {
          // Set before any write to Properties below, because those writes raise PropertyChanged
          // again; the nested call sees the flag and returns at once. The finally block clears it,
          // even after an exception.
          _isApplyingUpdates = true;

          // Stays false for stretch settings and band changes, so the callback receives false for
          // those; only the adjustments that set it to true report a simple update.
          bool isSimpleUpdate = false;

          // If Colorizer matches neither type, the type-specific assignments below are skipped but
          // the callback still runs.
          var rgbColorizer = Colorizer as CIMRasterRGBColorizer;
          var stretchColorizer = Colorizer as CIMRasterStretchColorizer;
          // Declared dynamic so that Name can be read from a descriptor whose type is not fixed
          // here; the member is resolved at runtime.
          dynamic propertyDescriptor = sender;

          if (sender == Properties)
          {
            switch (e.PropertyName)
            {
              case "StretchType":
                if (rgbColorizer != null)
                  rgbColorizer.StretchType = (RasterStretchType)Properties.StretchType;
                else if (stretchColorizer != null)
                  stretchColorizer.StretchType = (RasterStretchType)Properties.StretchType;

                // Recomputed from the new stretch type, so at most one of these two flags is true.
                Properties.IsStdDevStretch = (Properties.StretchType == RasterStretchType.StandardDeviations);
                Properties.IsPercentMinMaxStretch = (Properties.StretchType == RasterStretchType.PercentMinimumMaximum);
                break;
              case "PercentMin":
                // Keeps the two clip percentages summing to at most 100 by lowering the value just
                // edited. For example, with PercentMax at 30 and PercentMin set to 80, the sum is
                // 110, so PercentMin becomes 70. The renewed notification is ignored because of
                // the flag.
                if (Properties.PercentMin + Properties.PercentMax > 100.0)
                  Properties.PercentMin = (100.0 - Properties.PercentMax);
                if (rgbColorizer != null)
                  rgbColorizer.MinPercent = (double)Properties.PercentMin;
                else if (stretchColorizer != null)
                  stretchColorizer.MinPercent = (double)Properties.PercentMin;
                break;
              case "PercentMax":
                // Mirrors the PercentMin rule. With PercentMin at 40 and PercentMax set to 70,
                // PercentMax becomes 60.
                if (Properties.PercentMin + Properties.PercentMax > 100.0)
                  Properties.PercentMax = (100.0 - Properties.PercentMin);
                if (rgbColorizer != null)
                  rgbColorizer.MaxPercent = (double)Properties.PercentMax;
                else if (stretchColorizer != null)
                  stretchColorizer.MaxPercent = (double)Properties.PercentMax;
                break;
              case "NumStdDevs":
                if (rgbColorizer != null)
                  rgbColorizer.StandardDeviationsParam = (double)Properties.NumStdDevs;
                else if (stretchColorizer != null)
                  stretchColorizer.StandardDeviationParam = (double)Properties.NumStdDevs;
                break;
              case "IsHistogramView":
                // When the histogram view is turned off, Properties is reloaded from the values
                // stored on the colorizer, so the panel shows what the colorizer actually holds.
                if (Properties.IsHistogramView == false)
                {
                  if (rgbColorizer != null)
                  {
                    Properties.StretchType = rgbColorizer.StretchType;
                    Properties.PercentMin = rgbColorizer.MinPercent;
                    Properties.PercentMax = rgbColorizer.MaxPercent;
                    Properties.NumStdDevs = rgbColorizer.StandardDeviationsParam;
                  }
                  else if (stretchColorizer != null)
                  {
                    Properties.StretchType = stretchColorizer.StretchType;
                    Properties.PercentMin = stretchColorizer.MinPercent;
                    Properties.PercentMax = stretchColorizer.MaxPercent;
                    Properties.NumStdDevs = stretchColorizer.StandardDeviationParam;
                  }
                }
                // Returns before the callback because the colorizer itself was not modified.
                return;
              case "InteractiveHistogramVM":
                return;
              default:
                break;
            }
          }
          else if (e.PropertyName == "Value" && propertyDescriptor != null)
          {
            // Descriptor edits arrive only as "Value" notifications. The descriptor's Name selects
            // the setting, and the new value is read from the matching object on Properties rather
            // than from the sender.
            switch (propertyDescriptor.Name as string)
            {
              case "Contrast":
                isSimpleUpdate = true;
                Colorizer.Contrast = Convert.ToInt32(Properties.ContrastInfo.Value);
                break;
              case "Brightness":
                isSimpleUpdate = true;
                Colorizer.Brightness = Convert.ToInt32(Properties.BrightnessInfo.Value);
                break;
              case "Gamma":
                isSimpleUpdate = true;
                if (stretchColorizer != null)
                {
                  stretchColorizer.GammaValue = (double)Properties.GammaInfo.Value;
                  // A gamma of exactly 1.00 means no gamma stretch; any other value turns it on.
                  stretchColorizer.UseGammaStretch = (stretchColorizer.GammaValue != 1.00);
                }
                break;
              case "GammaRValue":
              case "GammaGValue":
              case "GammaBValue":
                isSimpleUpdate = true;
                if (rgbColorizer == null)
                  break;

                if (propertyDescriptor.Name == "GammaRValue")
                  rgbColorizer.GammaR = (double)Properties.GammaRValue;
                else if (propertyDescriptor.Name == "GammaGValue")
                  rgbColorizer.GammaG = (double)Properties.GammaGValue;
                else
                  rgbColorizer.GammaB = (double)Properties.GammaBValue;
                // The RGB gamma stretch is on when any channel differs from 1.00. For example, R
                // 1.0, G 1.2 and B 1.0 gives true.
                rgbColorizer.UseGammaStretch = rgbColorizer.GammaR != 1.00 || rgbColorizer.GammaG != 1.00 || rgbColorizer.GammaB != 1.00;
                rgbColorizer.UseGammaStretch = rgbColorizer.GammaR != 1.00 || rgbColorizer.GammaG != 1.00 || rgbColorizer.GammaB != 1.00;
                break;
              case "RedBandID":
                if (rgbColorizer == null)
                  break;

                // Band changes leave isSimpleUpdate false, so they are applied as full updates.
                rgbColorizer.RedBandIndex = (int)Properties.RedBandInfo.Value;
                break;
              case "GreenBandID":
                if (rgbColorizer == null)
                  break;

                rgbColorizer.GreenBandIndex = (int)Properties.GreenBandInfo.Value;
                break;
              case "BlueBandID":
                if (rgbColorizer == null)
                  break;

                rgbColorizer.BlueBandIndex = (int)Properties.BlueBandInfo.Value;
                break;
              case "DRA":
                isSimpleUpdate = true;
                // With DRA on, statistics come from the area of view; with it off, they come from
                // the whole dataset.
                RasterStretchStatsType stretchStatsType = (Properties.DRAInfo.Value == true) ? RasterStretchStatsType.AreaOfView : RasterStretchStatsType.Dataset;
                if (rgbColorizer != null)
                  rgbColorizer.StretchStatsType = stretchStatsType;
                else if (stretchColorizer != null)
                  stretchColorizer.StatsType = stretchStatsType;
                break;
              case "Saturation":
                isSimpleUpdate = true;
                // Saturation exists only on the RGB colorizer. The change is still marked simple,
                // and the callback still runs, when the colorizer is of another type.
                if (rgbColorizer == null)
                  break;

                rgbColorizer.Saturation = Convert.ToInt32(Properties.SaturationInfo.Value);
                break;
              case "Sharpen":
                isSimpleUpdate = true;

                if (rgbColorizer != null)
                  rgbColorizer.Sharpening = Convert.ToInt32(Properties.SharpenInfo.Value);
                else if (stretchColorizer != null)
                  stretchColorizer.Sharpening = Convert.ToInt32(Properties.SharpenInfo.Value);
                break;
              default:
                break;
            }
          }

          // Reached for every change that is not returned from early, including names that fall to
          // a default branch.
          if (_applyUpdatedColorizerCallbackAsync != null)
          {
            // Not awaited, so this handler returns and the flag is cleared before the callback
            // finishes.
            Util.NonAwaitCall(() => _applyUpdatedColorizerCallbackAsync(isSimpleUpdate), "OnPropertyChanged");
          }
        }
        catch (Exception exc)
        {
          // Exceptions are handed to OrthoUtils.ProcessException and are not rethrown to the
          // notifying object.
          OrthoUtils.ProcessException("ImageColorizerViewModel", "OnPropertyChanged", exc);
        }
        finally
        {
          _isApplyingUpdates = false;
        };
      }
    }
  }
}
