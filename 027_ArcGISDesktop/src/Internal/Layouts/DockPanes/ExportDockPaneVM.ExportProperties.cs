/*
 * Turns the export pane's current choices into an ExportFormat object, cancels the running export,
 * and keeps the last used settings per format in the current user's registry. GetExportProperties
 * switches on the concrete type of PlugInVM and copies that plug-in's options into a matching
 * format class. It also copies pane-level values such as ExportLocation, ShowSelectionSymbology
 * and ClipToGraphicExtent, and applies size, clipping or transparency depending on
 * ActiveExportPane. SaveExportSettings writes such a format as XML under a value named from the
 * selected type's caption and a pane suffix, and LoadExportSettings reads that same value back, so
 * both depend on RegistryPath and RegistryKeyNameExt agreeing. Cancel acts on the task from
 * GetOrCreateExportTask and replays the final status of a task that has already ended.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.Export;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Presentations;
using ArcGIS.Desktop.Mapping;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Xml.Serialization;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using EventLog = ArcGIS.Desktop.Framework.Utilities.EventLog;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
  internal partial class ExportDockPaneVM : DockPane, IExportStatusUpdate, IDataErrorInfo
  {
    /// <summary>
    /// Returns true only for MP4, AVI and AnimatedGIF; every other export type counts as a
    /// non-video format.
    /// </summary>
    protected static bool IsVideoFileType(ExportType type)
    {
      return type == ExportType.MP4 ||
             type == ExportType.AVI ||
             type == ExportType.AnimatedGIF;
    }

    #region Cancel Export command

    /// <summary>
    /// The cancel command.
    /// </summary>
    public ICommand CancelCmd
    {
      get
      {
        // The command is created on first read and then reused, so every binding that reads
        // CancelCmd shares one instance.
        if (_cancelCmd == null)
        {
          _cancelCmd = new RelayCommand(async () =>
          {
            await Cancel();
          }, true);
        }
        return _cancelCmd;
      }
    }

    /// <summary>
    /// Cancels the current export task; any exception is written to the event log rather than
    /// rethrown, because the caller is an async command delegate that has nothing to catch it.
    /// </summary>
    private async Task Cancel()
    {
      try
      {
        var export = GetOrCreateExportTask();
        // Nothing happens without a task, and a second request while the task is already
        // cancelling is ignored so its Cancel is not started twice.
        if (export == null || export.Status == ExportStatus.Cancelling)
          return;

        // Resets the handled flag first, so the next status report for this task, from either
        // branch below, is processed again.
        export.StatusUpdateHandled = false;

        // A task that has already ended cannot be cancelled; its final status is passed to
        // OnStatusUpdate instead, and export.Cancel is not called.
        if (export.Status == ExportStatus.Canceled ||
            export.Status == ExportStatus.Failed ||
            export.Status == ExportStatus.Finished)
        {
          OnStatusUpdate(export);
          return;
        }

        // Set before the await so the cancelling status is visible while the task's Cancel runs.
        Status = status_Cancelling;

        await export.Cancel();
      }
      catch (Exception e)
      {
        EventLog.Write(EventLog.EventType.Error, $"{nameof(ExportDockPaneVM)}.{nameof(Cancel)}: {e.Message}");
      }
    }

    #endregion

    /// <summary>
    /// Shared by the Preview CommandTemplate and the Export CommandTemplate.
    /// </summary>
    public ExportFormat GetExportProperties(bool isPreset)
    {
      // Stays null when PlugInVM matches none of the cases below, including when it is null, since
      // type patterns never match null; the method then returns null.
      ExportFormat exportSettings = null;

      // Each case is a type pattern on the plug-in view model, and the first case whose type
      // matches builds the format.
      switch (PlugInVM)
      {
        case GIFExportPlugInVM vm:
          {
            var format = new GIFFormat
            {
              ColorMode = vm.ColorDepth.ColorMode,
              HasWorldFile = vm.HasWorldFile,
              OutputFileName = ExportLocation,
              Resolution = vm.Resolution,
              GeoReferenceMapFrameName = vm.MapFrameName,
              Threshold = vm.Threshold,
              DoShowSelectionSymbology = ShowSelectionSymbology
            };
            // Map exports take an explicit width and height, while other panes take the
            // clip-to-graphics setting instead.
            if (ActiveExportPane == ExportPane.Map)
            {
              format.Width = vm.Width;
              format.Height = vm.Height;
            }
            else
            {
              format.DoClipToGraphicExtent = ClipToGraphicExtent;
            }
            exportSettings = format;
            break;
          }
        case TGAExportPlugInVM vm:
          {
            var format = new TGAFormat
            {
              ColorMode = vm.ColorDepth.ColorMode,
              OutputFileName = ExportLocation,
              Resolution = vm.Resolution,
              DoShowSelectionSymbology = ShowSelectionSymbology
            };
            if (ActiveExportPane == ExportPane.Map)
            {
              format.Width = vm.Width;
              format.Height = vm.Height;
            }
            else
            {
              format.DoClipToGraphicExtent = ClipToGraphicExtent;
              // Transparency is set only when the plug-in asks for it and the pane supports it;
              // both conditions must be true.
              format.HasTransparentBackground = PlugInVM.HasTransparency && SupportTransparency;
            }
            exportSettings = format;
            break;
          }
        case TIFFExportPlugInVM vm:
          {
            // Falls back to CCITT3 compression when no compression item is selected.
            var format = new TIFFFormat
            {
              OutputFileName = ExportLocation,
              ImageCompression = vm.SelectedImageCompressionItem?.Type ?? TIFFImageCompression.CCITT3,
              ColorMode = vm.ColorDepth.ColorMode,
              Resolution = vm.Resolution,
              ImageCompressionQuality = vm.JPEGQuality,
              HasColorProfile = vm.EmbedColorProfile && vm.IsColorManagementEnabled,
              Threshold = vm.Threshold,
              DoShowSelectionSymbology = ShowSelectionSymbology
            };

            // Unlike the other raster formats here, TIFF has separate branches for Map, Layout and
            // other panes. Maps get size plus GeoTIFF tags and world file, layouts get
            // georeferencing with a map frame name plus clipping and transparency, and any other
            // pane gets only clipping and transparency.
            if (ActiveExportPane == ExportPane.Map)
            {
              format.Width = vm.Width;
              format.Height = vm.Height;
              format.HasGeoTiffTags = vm.HasGeoTiffTags;
              format.HasWorldFile = vm.HasWorldFile;
            }
            else if (ActiveExportPane == ExportPane.Layout)
            {
              format.HasGeoTiffTags = vm.HasGeoTiffTags;
              format.HasWorldFile = vm.HasWorldFile;
              format.GeoReferenceMapFrameName = vm.MapFrameName;
              format.DoClipToGraphicExtent = ClipToGraphicExtent;
              format.HasTransparentBackground = PlugInVM.HasTransparency && SupportTransparency;
            }
            else
            {
              format.DoClipToGraphicExtent = ClipToGraphicExtent;
              format.HasTransparentBackground = PlugInVM.HasTransparency && SupportTransparency;
            }

            exportSettings = format;
            break;
          }
        case PNGExportPlugInVM vm:
          {
            var format = new PNGFormat
            {
              ColorMode = vm.ColorDepth.ColorMode,
              HasWorldFile = vm.HasWorldFile,
              OutputFileName = ExportLocation,
              Resolution = vm.Resolution,
              Threshold = vm.Threshold,
              DoShowSelectionSymbology = ShowSelectionSymbology
            };

            if (ActiveExportPane == ExportPane.Map)
            {
              // Reads the size from PlugInVM rather than vm, but after the type match both names
              // refer to the same object.
              format.Width = PlugInVM.Width;
              format.Height = PlugInVM.Height;
            }
            else
            {
              format.DoClipToGraphicExtent = ClipToGraphicExtent;
              format.HasTransparentBackground = PlugInVM.HasTransparency && SupportTransparency;
            }
            // Set after the branch so the map frame name is applied for every pane, not only for
            // Map.
            format.GeoReferenceMapFrameName = vm.MapFrameName;
            exportSettings = format;
            break;
          }
        case JPEGExportPlugInVM vm:
          {
            var format = new JPEGFormat
            {
              ColorMode = vm.ColorDepth.ColorMode,
              OutputFileName = ExportLocation,
              Resolution = vm.Resolution,
              ImageCompressionQuality = vm.JPEGQuality,
              GeoReferenceMapFrameName = vm.MapFrameName,
              HasWorldFile = vm.HasWorldFile,
              DoShowSelectionSymbology = ShowSelectionSymbology
            };

            if (ActiveExportPane == ExportPane.Map)
            {
              format.Width = vm.Width;
              format.Height = vm.Height;
            }
            else
            {
              format.DoClipToGraphicExtent = ClipToGraphicExtent;
            }
            exportSettings = format;
            break;
          }
        case BMPExportPlugInVM vm:
          {
            var format = new BMPFormat
            {
              ColorMode = vm.ColorDepth.ColorMode,
              OutputFileName = ExportLocation,
              Resolution = vm.Resolution,
              GeoReferenceMapFrameName = vm.MapFrameName,
              Threshold = vm.Threshold,
              DoShowSelectionSymbology = ShowSelectionSymbology
            };

            // BMP sets size and world file for Map and Layout, and clipping for every pane except
            // Map, so a Layout export gets all three.
            if (ActiveExportPane == ExportPane.Map || ActiveExportPane == ExportPane.Layout)
            {
              format.Width = vm.Width;
              format.Height = vm.Height;
              format.HasWorldFile = vm.HasWorldFile;
            }
            if (ActiveExportPane != ExportPane.Map)
            {
              format.DoClipToGraphicExtent = ClipToGraphicExtent;
            }
            exportSettings = format;
            break;
          }
        case SVGZExportPlugInVM vm:
          {
            // The SVGZ and SVG cases build the same SVGFormat and differ only in DoCompressToSVGZ;
            // RasterResampleRatio is cast straight to the ImageQuality enum, so its numbers must
            // match that enum's values.
            var format = new SVGFormat
            {
              DoEmbedFonts = vm.EmbedFonts,
              DoCompressToSVGZ = true,
              DoFullRasterization = vm.OutputAsImage,
              ImageQuality = (ImageQuality)vm.RasterResampleRatio,
              OutputFileName = ExportLocation,
              Resolution = vm.Resolution,
              IncludeNonVisibleMapLayers = vm.IncludeNonVisibleMapLayers,
              DoShowSelectionSymbology = ShowSelectionSymbology,
              DoRemoveThinLineArtifact = vm.RemoveThinLineArtifact
            };
            if (ActiveExportPane == ExportPane.Map)
            {
              format.Width = vm.Width;
              format.Height = vm.Height;
            }
            else
            {
              format.DoClipToGraphicExtent = ClipToGraphicExtent;
            }
            format.DoConvertCharacterMarkerSymbolsToPolygon = vm.ConvertCharacterMarkerSymbolsToPolygon;
            exportSettings = format;
            break;
          }
        case SVGExportPlugInVM vm:
          {
            var format = new SVGFormat
            {
              DoEmbedFonts = vm.EmbedFonts,
              DoCompressToSVGZ = false,
              DoFullRasterization = vm.OutputAsImage,
              ImageQuality = (ImageQuality)vm.RasterResampleRatio,
              OutputFileName = ExportLocation,
              Resolution = vm.Resolution,
              IncludeNonVisibleMapLayers = vm.IncludeNonVisibleMapLayers,
              DoShowSelectionSymbology = ShowSelectionSymbology,
              DoRemoveThinLineArtifact = vm.RemoveThinLineArtifact
            };

            if (ActiveExportPane == ExportPane.Map)
            {
              format.Width = vm.Width;
              format.Height = vm.Height;
            }
            else
            {
              format.DoClipToGraphicExtent = ClipToGraphicExtent;
            }
            format.DoConvertCharacterMarkerSymbolsToPolygon = vm.ConvertCharacterMarkerSymbolsToPolygon;
            exportSettings = format;
            break;
          }
        case EPSExportPlugInVM vm:
          {
            // Compression defaults to NONE when no compression item is selected.
            var format = new EPSFormat
            {
              DoEmbedFonts = vm.EmbedFonts,
              ImageQuality = (ImageQuality)vm.RasterResampleRatio,
              OutputFileName = ExportLocation,
              DoFullRasterization = vm.OutputAsImage,
              Resolution = vm.Resolution,
              ImageCompression = vm.SelectedImageCompressionItem?.Type ?? ImageCompression.NONE,
              DoShowSelectionSymbology = ShowSelectionSymbology
            };

            if (ActiveExportPane == ExportPane.Map)
            {
              format.Width = vm.Width;
              format.Height = vm.Height;
            }
            else
            {
              format.DoClipToGraphicExtent = ClipToGraphicExtent;
            }
            format.DoConvertCharacterMarkerSymbolsToPolygon = vm.ConvertCharacterMarkerSymbolsToPolygon;
            exportSettings = format;
            break;
          }
        case EMFExportPlugInVM vm:
          {
            var format = new EMFFormat
            {
              ImageQuality = (ImageQuality)vm.RasterResampleRatio,
              Resolution = vm.Resolution,
              OutputFileName = ExportLocation,
              DoFullRasterization = vm.OutputAsImage,
              DoShowSelectionSymbology = ShowSelectionSymbology
            };

            if (ActiveExportPane == ExportPane.Map)
            {
              format.Width = vm.Width;
              format.Height = vm.Height;
            }
            else
            {
              format.DoClipToGraphicExtent = ClipToGraphicExtent;
            }
            format.DoConvertCharacterMarkerSymbolsToPolygon = vm.ConvertCharacterMarkerSymbolsToPolygon;
            exportSettings = format;
            break;
          }
        case PDFExportPlugInVM vm:
          {
            // PDF always takes the clip setting, whereas most image formats above take it only for
            // non-Map panes; the layer and attribute choice is read from the plug-in's field
            // directly.
            var format = new PDFFormat
            {
              OutputFileName = ExportLocation,
              DoClipToGraphicExtent = ClipToGraphicExtent,
              DoFullRasterization = vm.OutputAsImage,
              Resolution = vm.Resolution,
              DoShowSelectionSymbology = ShowSelectionSymbology,
              DoEmbedFonts = vm.EmbedFonts,
              HasGeoRefInfo = vm.ExportGeoreferenceInformation,
              LayersAndAttributes = vm._selectedLayerAndAttributes,
              HasColorProfile = vm.EmbedColorProfile && vm.IsColorManagementEnabled,
              ImageCompression = vm.SelectedImageCompressionItem?.Type ?? ImageCompression.NONE,
              ImageQuality = (ImageQuality)vm.RasterResampleRatio,
              ImageCompressionQuality = (int)vm.JPEGQuality,
              DoCompressVectorGraphics = vm.CompressVectorGraphics,
              DoRemoveThinLineArtifact = vm.RemoveThinLineArtifact,
            };

            // For non-map panes, the layout background is removed only when transparency is both
            // requested and supported.
            if (ActiveExportPane == ExportPane.Map)
            {
              format.Width = PlugInVM.Width;
              format.Height = PlugInVM.Height;
            }
            else
            {
              format.RemoveLayoutBackground = PlugInVM.HasTransparency && SupportTransparency;
            }
            format.DoSimulateOverprint = vm.SimulateOverprint;
            format.DoConvertCharacterMarkerSymbolsToPolygon = vm.ConvertCharacterMarkerSymbolsToPolygon;
            format.IncludeNonVisibleMapLayers = vm.IncludeNonVisibleMapLayers;

            #region Series 1
            // Security settings are built only for a real export; for a preset, the password,
            // master password and permission properties are left unset.
            if (!isPreset)
            {
              // Permissions are combined as bit flags, starting from PermitsNone.
              PDFSecurityPermission permission = PDFSecurityPermission.PermitsNone; //None
              if (RestrictOpeningDocument)
              {
                format.Password = PasswordtoOpenDocument;
              }
              if (RestrictPrintingEditing)
              {
                format.MasterPassword = PasswordtoEditDocument;
              }
              if (EnableCopying)
              {
                // This is the first flag that can be added, so it replaces the starting value
                // instead of being combined with it.
                permission = PDFSecurityPermission.PermitsCopying;
              }
              if (EnableTextAccess)
              {
                permission = permission | PDFSecurityPermission.PermitAccessibilityExtractContent;
              }

              // The selected printing option is already a PDFSecurityPermission value and is
              // combined as it is.
              permission = permission | _selectedPrintingPermissionOption;

              //None
              if (_selectedEditingPermissionOption == EditingPermissionOption.None)
              {
                // For the None editing option, PermitsNone is combined in, and none of the editing
                // flags in the chain below match.
                permission = permission | PDFSecurityPermission.PermitsNone;
              }
              // At most one editing flag is added, chosen by the selected option; an option not
              // listed in this chain adds none.
              if (_selectedEditingPermissionOption == EditingPermissionOption.InsertingDeletingRotating)
              {
                permission = permission | PDFSecurityPermission.PermitsInsertingDeletingRotating;
              }
              else if (_selectedEditingPermissionOption == EditingPermissionOption.FillingSigning)
              {
                permission = permission | PDFSecurityPermission.PermitsFillingSigning;
              }
              else if (_selectedEditingPermissionOption == EditingPermissionOption.CommentingFillingSigning)
              {
                permission = permission | PDFSecurityPermission.PermitsCommentingFillingSigning;
              }
              else if (_selectedEditingPermissionOption == EditingPermissionOption.AnyExceptExtractingPagesCropping)
              {
                permission = permission | PDFSecurityPermission.PermitAnyExceptExtractingPagesCropping;
              }

              // Example: copying enabled, text access enabled and FillingSigning chosen gives
              // PermitsCopying | PermitAccessibilityExtractContent | the printing option |
              // PermitsFillingSigning.
              format.SecurityPermission = permission;
            }

            #endregion
            #region Series 2

            format.Title = Title;
            // A language not found in _languageDict gives an empty language code instead of a
            // failed dictionary lookup.
            format.LanguageCode = _languageDict.ContainsKey(SelectedLanguage) ? _languageDict[SelectedLanguage].Name : "";

            format.Subject = Subject;
            format.Author = Author;
            format.Keywords = Keywords;
            format.IncludeAccessibilityTags = IncludeAccessibilityTags;

            // The reading order is written only when the user's item order differs from the layout
            // drawing order, and it lists the item names in their current order.
            if (!ItemsMatchLayoutDrawingOrder())
              format.AccessibilityReadingOrder = Items.OfType<ReadingOrderItem>().Select(i => i.Name).ToArray();

            #endregion

            exportSettings = format;
            break;
          }
        case AIXExportPlugInVM vm:
          {
            // Like PDF, AIX always takes the clip setting from the pane, whatever the pane type.
            var format = new AIXFormat()
            {
              OutputFileName = ExportLocation,
              DoClipToGraphicExtent = ClipToGraphicExtent,
              Resolution = vm.Resolution,
              DoShowSelectionSymbology = ShowSelectionSymbology,
              DoEmbedFonts = vm.EmbedFonts,
              HasColorProfile = vm.EmbedColorProfile && vm.IsColorManagementEnabled,
              ImageCompression = vm.SelectedImageCompressionItem?.Type ?? ImageCompression.NONE,
              ImageQuality = (ImageQuality)vm.RasterResampleRatio,
              ImageCompressionQuality = (int)vm.JPEGQuality,
              IncludeNonVisibleMapLayers = vm.IncludeNonVisibleMapLayers,
            };

            if (ActiveExportPane == ExportPane.Map)
            {
              format.Width = PlugInVM.Width;
              format.Height = PlugInVM.Height;
            }
            else
            {
              // Set from the same transparency condition that PDF uses for RemoveLayoutBackground.
              format.HasLayoutBackground = PlugInVM.HasTransparency && SupportTransparency;
            }
            format.DoConvertCharacterMarkerSymbolsToPolygon = vm.ConvertCharacterMarkerSymbolsToPolygon;
            exportSettings = format;
            break;
          }
        case VideoExportPlugInVM vm:
          {
            // Chooses the video class from the plug-in's VideoFormat; any value other than
            // AnimatedGIF or AVI produces MP4.
            VideoFormatBase videoFormat = null;

            if (vm.VideoFormat == AdvancedExportFormat.AnimatedGIF)  //Export Video is Animated GIF
            {
              videoFormat = new AnimatedGIFFormat();
              exportSettings = videoFormat;
            }
            else if (vm.VideoFormat == AdvancedExportFormat.AVI)  //Export Video is AVI
            {
              videoFormat = new AVIVideoFormat();
              exportSettings = videoFormat;
            }
            else   //Export Video is MP4
            {
              videoFormat = new MP4VideoFormat();
              exportSettings = videoFormat;
            }

            // Size, quality and timing are set after the branch so they apply to whichever video
            // class was created; videoFormat and exportSettings refer to the same object.
            videoFormat.Width = PlugInVM.Width;
            videoFormat.Height = PlugInVM.Height;
            videoFormat.Quality = PresentationUtils.VideoDataRateFactorToQuality(vm.DataRateFactor);
                
            videoFormat.FrameRate = vm.FrameRate;
            videoFormat.HonorPageAdvancement = vm.HonorPageAdvancement;
            // The whole page duration is used in seconds, so 1 minute 5 seconds becomes 65.
            videoFormat.DefaultPageDuration = (int)vm.PageDuration.TotalSeconds;
            videoFormat.OutputFileName = ExportLocation;
            break;
          }
        case XLSXExportPlugInVM vm:
          {
            // Spreadsheet export copies only table options; no size, resolution or selection
            // symbology is set here.
            exportSettings = new ArcGIS.Desktop.Mapping.XLSXFormat
            {
              OutputFileName = ExportLocation,
              AutoRowHeight = vm.AutoRowHeight,
              RemoveVerticalSpace = vm.RemoveVerticalSpace,
              UseCellMerging = vm.UseCellMerging,
              ExportSheetOption = vm.ExportSheetOption,
              DisplayGridLines = vm.DisplayGridLines,
              ExportValuesAsText = vm.ExportValuesAsText,
            };
            break;
          }
      }
      // Presentation exports get the plug-in's size for every format, including formats whose case
      // set no size.
      if(exportSettings != null && PlugInVM != null && ActiveExportPane == ExportPane.Presentation)
      {
        exportSettings.Width = PlugInVM.Width;
        exportSettings.Height = PlugInVM.Height;
      }

      return exportSettings;
    }

    #region Provide last used format settings

    /// <summary>
    /// The key is under the current user hive and includes the product ID, so each product keeps
    /// its own export settings.
    /// </summary>
    private string RegistryPath => @"Software\ESRI\" + FrameworkApplication.ProductID + @"\ExportSettings";
    private string RegistryKeyNameExt => GetRegistryKeyNameExt(ActiveExportPane);
    private string GetRegistryKeyNameExt(ExportPane paneType)
    {
      // Map is the default suffix, so any pane other than Layout, Report or Presentation uses
      // _M_XML.
      var ext = "_M_XML";
      if (paneType == ExportPane.Layout) ext = "_L_XML";
      else if (paneType == ExportPane.Report) ext = "_R_XML";
      else if (paneType == ExportPane.Presentation) ext = "_P_XML";
      return ext;
    }
    
    /// <summary>
    /// Name of an older value shared by all panes; SaveExportSettings deletes it whenever it writes
    /// a per-pane last-selected value.
    /// </summary>
    private string ObsoleteLastSelectedRegKeyName => "LastSelected";
    /// <summary>
    /// Example: the Layout pane gives LastSelected_L_XML.
    /// </summary>
    private string GetLastSelectedRegKeyName(ExportPane paneType) => "LastSelected" + GetRegistryKeyNameExt(paneType);

    internal void SaveExportSettings(ExportFormat exportSettings)
    {
      RegistryKey key = null;
      try
      {
        // Opened writable because values are set and deleted below; the key is created if it does
        // not exist yet.
        key = Registry.CurrentUser.OpenSubKey(RegistryPath, true);
        if (key == null)
          key = Registry.CurrentUser.CreateSubKey(RegistryPath);

        if (key == null)
          return;

        // Example: a caption of PNG on the Layout pane gives png_L_XML, so each format and pane
        // pair has its own entry.
        string exportName = SelectedTypeItem.Caption.ToLower() + RegistryKeyNameExt;

        using (StringWriter stringWriter = new StringWriter())
        {
          // Uses the base ExportFormat type, the same type LoadExportSettings deserializes, so the
          // writer and reader agree on the root type.
          XmlSerializer xmlSerializer = new XmlSerializer(typeof(ExportFormat));
          xmlSerializer.Serialize(stringWriter, exportSettings);

          string xmlString = stringWriter.ToString();

          key.SetValue(exportName, xmlString, RegistryValueKind.String);
        }
        // Saves only for Layout, Map and Scene
        bool saveLastSelected = true;
        
        // Report panes save their format settings but never update the last-selected type.
        if (ActiveExportPane == ExportPane.Report)
          saveLastSelected = false;
        
        if (saveLastSelected)
        {
          //remove obsolete registry entry
          object obsoleteValue = key.GetValue(ObsoleteLastSelectedRegKeyName);
          if (obsoleteValue != null)
            key.DeleteValue(ObsoleteLastSelectedRegKeyName);

          // SetValue with an int stores a DWORD, so the last-selected entry holds the enum's
          // numeric value, not its name.
          key.SetValue(GetLastSelectedRegKeyName(ActiveExportPane), (int)SelectedTypeItem.ExportType);
        }
      }
      catch (Exception) { } // throw away the exception to avoid crash using arguments[] to log error message.
      finally
      {
        // Disposed in finally so the key handle is released even when a step above throws and the
        // catch swallows the error.
        key?.Dispose();
      }
    }

    /// <summary>
    /// This method loads the last export settings from the user's registry. This method should be
    /// called when the user opens the export window and needs the export properties for the selected export type.
    /// </summary>
    /// <returns></returns>
    private ExportFormat LoadExportSettings()
    {
      // Returns null when the key or the value is missing, or when the XML does not deserialize to
      // an ExportFormat, so the caller can fall back to defaults.
      ExportFormat exportFormat = null;

      // The using statement disposes the key; a null key is allowed and is skipped by the check
      // below.
      using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryPath, true))
      if (key != null)
      {
        // Builds the value name the same way SaveExportSettings does, so a load only finds
        // settings saved for the same caption and pane.
        string exportName = SelectedTypeItem.Caption.ToLower() + RegistryKeyNameExt;
        object value = key.GetValue(exportName);
        if (value != null) // not saved yet, use the global defaults
        {
          // The value is cast to string, matching the string kind SaveExportSettings writes;
          // deserialization errors are not caught in this method.
          using (StringReader stringReader = new StringReader((string)value))
          {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ExportFormat));
            exportFormat = xmlSerializer.Deserialize(stringReader) as ExportFormat;
          }
        }
      }

      return exportFormat;
    }

    /// <summary>
    /// Returns the export type of the item that is selected for the given pane.
    /// </summary>
    private ExportType GetSelectedType(ExportPane paneType) => GetSelectedTypeItem(paneType).ExportType;

    #endregion
  }
}
