/*
 * Saves video frames to disk, either one frame on demand or continuously while the video plays. A
 * continuous export writes into a folder named by a new GUID and subscribes to FrameReceived. For
 * each frame the export timer lets through, it writes an image and a one-row CSV of that frame's
 * metadata. Disabling unsubscribes, renames the folder after the file prefix and the covered time
 * range, and can add the images to a mosaic dataset through geoprocessing. The single-frame path
 * writes under the default imagery folder, shows a notification and can add the file to the map
 * and to a mosaic dataset. Static helpers encode a frame and build a GDI+ bitmap with overlay
 * graphics drawn in.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.FullMotionVideo.Events;
using ArcGIS.Desktop.FullMotionVideo.Graphics;
using ArcGIS.Desktop.FullMotionVideo.Local;
using ArcGIS.Desktop.FullMotionVideo.Metadata;
using ArcGIS.Desktop.FullMotionVideo.PropertyPages.Options;
using ArcGIS.Desktop.FullMotionVideo.ServiceContracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using FmvResources = ArcGIS.Desktop.FullMotionVideo.LocalResources.FMVResources;
using FmvNotificationResources = ArcGIS.Desktop.FullMotionVideo.LocalResources.FMVNotificationResources;
using OptionsUtility = ArcGIS.Desktop.FullMotionVideo.PropertyPages.Options.Utilities;

namespace ArcGIS.Desktop.FullMotionVideo.Utilities
{
    internal class ImageExportUtility : ExportUtility
    {
        private const String Extension_CSV = ".csv";

        private const String RasterType_NITF = "NITF";
        private const String RasterType_RasterDataset = "Raster Dataset";

        private const String AddRastersToMosaicDatasetTool = "management.AddRastersToMosaicDataset";

        private const int ExportImageFormat_NITF = 0;
        private const int ExportImageFormat_JPEG = 1;
        private const int ExportImageFormat_PNG = 2;

        /// <summary>
        /// Holds the boxed start of a continuous export, a DateTime taken from the MISB timestamp
        /// or else a TimeSpan of elapsed time; DisableExportFrames switches on its type to name the
        /// folder.
        /// </summary>
        private Object _start;
        /// <summary>
        /// Folder that receives the continuous export; it starts as the GUID folder and becomes the
        /// renamed folder once DisableExportFrames succeeds.
        /// </summary>
        private String _folderPath;

        public ImageExportUtility(Video video) : base(video) { }

        protected override void CleanUp()
        {
            base.CleanUp();

            _start = null;
            _folderPath = "";
        }

        /// <summary>
        /// Path is a delegate, so a unique filename is made only when something is written; for
        /// JPEG and PNG that happens only if a frame was available.
        /// </summary>
        private async Task ExportFrame(int format, Func<String> Path)
        {
            String path = String.Empty;

            if (format == ExportImageFormat_NITF)
            {
                String a;
                // NITF output goes through the video's Snap with the frame's four corners from the
                // camera transform, or null when there is no transform, rather than through the
                // bitmap encoders.
                _video.Snap(path = (a = Path()), _video.CameraTransform?.GetFourCorners());
            }
            else
            {
                BitmapSource source = await _video.GetExportableFrame();
                if (source != null)
                {
                    using (FileStream stream = File.OpenWrite(path = Path()))
                    {
                        Export(source, stream, format);
                    }
                }
            }
            // Called after either branch with the path chosen above; that path is still the empty
            // string when a JPEG or PNG export found no frame.
            _video.CameraTransform?.CameraTransformImage(path);
        }
        private async Task ExportFrame(MetadataInfo metadata, TimeSpan elapsed)
        {
            // Frames for which Step returns false are skipped, so the timer started in
            // EnableExportFrames sets how many frames get written.
            Boolean isExportable = _exportTimer.Step();
            if (!isExportable) { return; }

            try
            {
                // The image and the CSV share this base name, and each is made unique against its
                // own extension.
                String fileName = _exportParams.FilePrefix + "_" + VideoUtil.FormatForExport(elapsed);
                // Export image
                await ExportFrame(_exportParams.ImageFormat, () => VideoUtil.GetUniqueFilename(_folderPath, fileName, OptionsUtility.GetImageryFormatExtension(_exportParams.ImageFormat)));

                // Export CSV
                {
                    String csvPath = VideoUtil.GetUniqueFilename(_folderPath, fileName, Extension_CSV);
                    // Keys and values are read from the same dictionary, so the header and value
                    // rows line up. A duplicate LDSName, or metadata that is null, throws here
                    // after the image is already written.
                    Dictionary<String, String> csv = metadata.MetadataAttributes.Values.ToDictionary(m => m.LDSName, m => m.FormatValue);
                    using (StreamWriter writer = new StreamWriter(csvPath))
                    {
                        writer.WriteLine(String.Join(", ", csv.Keys));
                        writer.WriteLine(String.Join(", ", csv.Values));
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are reported and swallowed, so one bad frame does not end a continuous
                // export.
                e.NotifyOnException();
            }
        }

        private async Task AddToMosaicDataset(String[] paths, int format, String mdPath)
        {
            // Returns without doing anything if there is nothing to add, no target path, or the
            // path does not validate as a mosaic dataset item.
            if (paths.Length == 0 ||
                String.IsNullOrEmpty(mdPath) ||
                ItemInfoHelper.GetValidatedItemInfoValue(mdPath, "Mosaic Dataset") == null) { return; }

            // NITF files are added with the NITF raster type; JPEG and PNG use the generic Raster
            // Dataset type.
            String rType = format == ExportImageFormat_NITF ? RasterType_NITF : RasterType_RasterDataset;
            using (CancelableProgressorSource cps = new CancelableProgressorSource(FmvNotificationResources.Export_AddingToMosaic, FmvResources.CancelInProgress))
            {
                // The geoprocessing tool runs on the queued worker thread with a cancelable
                // progressor, and the progressor's cancel token is passed to the tool so the user
                // can stop it.
                await QueuedTask.Run(async () =>
                {
                    // All image paths are packed into one multi-value string, so a single tool
                    // call adds every file.
                    IReadOnlyList<String> parameters = Geoprocessing.MakeValueArray(new String[]{ mdPath, rType, Geoprocessing.MakeValueString(paths) });

                    await Geoprocessing.ExecuteToolAsync(AddRastersToMosaicDatasetTool, parameters, null, cps.CancellationTokenSource.Token, null, GPExecuteToolFlags.GPThread);
                }, cps.Progressor);
            }
        }

        internal async Task ExportFrame()
        {
            // The work runs off the UI thread. The async lambda yields a nested task, which Unwrap
            // flattens so that awaiting it gives the saved path, or null on failure.
            String path = await BackgroundTask.Run(async () =>
            {
                String imagePath;
                try
                {
                    String videoName = VideoUtil.SanitizeVideoName(_video);

                    String folder = FMVWorkspace.DefaultExportedImageryFolder;
                    // Frames from one video share a folder named from the video name and its start
                    // timestamp; file names use the current elapsed time.
                    String uniqueVideoFolder = $"{videoName}_{VideoUtil.FormatForExport(_video.StartTimestamp)}";
                    folder = System.IO.Path.Combine(folder, uniqueVideoFolder);
                    if (!Directory.Exists(folder)){ Directory.CreateDirectory(folder);}

                    String extension = OptionsUtility.GetImageryFormatExtension(FMVWorkspace.ImageryFormat);
                    String filename = $"{videoName}_{VideoUtil.FormatForExport(_video.ElapsedTime)}";
                    imagePath = VideoUtil.GetUniqueFilename(folder, filename, extension);
                }
                catch (Exception e)
                {
                    // Path-building failures such as directory creation are reported and return
                    // null, so nothing is written or published.
                    e.NotifyOnException();
                    return null;
                }

                try
                {
                    await ExportFrame(FMVWorkspace.ImageryFormat, () => imagePath);

                    // The success notification offers the saved path for copying to the clipboard.
                    FrameworkApplication.AddNotification(new CopyToClipboardNotification
                    {
                        Title = FmvNotificationResources.VideoFrameSavedNotificationTitle,
                        Message = FmvNotificationResources.VideoFrameSavedNotificationMessage,
                        CopyTarget = imagePath,
                        ImageUrl = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/FrameSnapshot32.png"
                    });
                }
                catch (Exception)
                {
                    FrameworkApplication.AddNotification(new Framework.Notification
                    {
                        Title = FmvNotificationResources.VideoFrameSaveFailedTitle,
                        Message = $"{FmvNotificationResources.VideoFrameSaveFailedMessage} {imagePath}"
                    });
                    // The failure notification includes the intended path, and null makes the
                    // caller skip publishing and adding.
                    return null;
                }

                return imagePath;
            }, BackgroundProgressor.None).Unwrap();

            if (path != null && !String.IsNullOrEmpty(path))
            {
                try
                {
                    // The saved event carries only the file name, not the full path.
                    FMVProductSavedEvent.Publish(new FMVProductSavedEventArgs(_video.MapMemberID, Path.GetFileName(path), ProductType.Frame));

                    if (FMVWorkspace.IsAddSingleFrameToMapEnabled)
                    {
                        using (ProgressorSource ps = new ProgressorSource(FmvNotificationResources.ExportVideoFrameDialogMsg))
                        {
                            await QueuedTask.Run(async () =>
                            {
                                ItemInfoValue? candidate = await ItemInfoHelper.GetItemInfoValueAsync(path);
                                if (candidate != null)
                                {
                                    ItemInfoValue ival = candidate.Value;
                                    // Index -1 is passed through to AddItemInfosAsync unchanged; a
                                    // path the item index cannot resolve is skipped without error.
                                    await ((IInternalMap)_video.AssociatedMap).AddItemInfosAsync(new ItemInfoValue[] { ival }, -1);
                                }
                            }, ps.Progressor);
                        }
                    }

                    if (FMVWorkspace.IsAddSingleFrameToMDEnabled)
                    {
                        await AddToMosaicDataset(new String[]{path }, FMVWorkspace.ImageryFormat, FMVWorkspace.DefaultExportedImageryMD);
                    }
                }
                catch (Exception e)
                {
                    e.NotifyOnException();
                }
            }
        }
        internal async Task<Boolean> EnableExportFrames()
        {
            // Starts from defaults taken from the video; the dialog edits them in place through
            // the ref argument.
            _exportParams = ExportParamsUtility.GetExportFramesExportParams(_video);

            // Returns false before any folder is created when the dialog is declined or the timer
            // will not start at the chosen rate and unit.
            if (!ExportDialogUtility.GetExportFramesParams(ref _exportParams) || !_exportTimer.Start(_exportParams.RateUnit, _exportParams.Rate)) { return false; }

            try
            {
                // Casting to Object lets the nullable DateTime fall back to the boxed elapsed
                // TimeSpan.
                _start = _video.MISBMetadata?.Timestamp ?? (Object)_video.ElapsedTime;
                // A GUID keeps the working folder from clashing with earlier exports until
                // DisableExportFrames gives it a readable name.
                String folderName = Guid.NewGuid().ToString();

                await BackgroundTask.Run(async () =>
                {
                    if (!Directory.Exists(_folderPath = Path.Combine(_exportParams.LocationPath, folderName)))
                    {
                        Directory.CreateDirectory(_folderPath);
                    }
                    // The current frame is exported at once, before subscribing, so the export
                    // begins with the frame on screen, provided the timer lets it through.
                    await ExportFrame(_video.MISBMetadata, _video.ElapsedTime);
                }, BackgroundProgressor.None).Unwrap();

                FMVProductSavedEvent.Publish(new FMVProductSavedEventArgs(_video.MapMemberID, folderName, _video.ElapsedTime, null, ProductType.Frames));

                // Subscribing comes last, so no frame events arrive while setup can still fail.
                _video.FrameReceived += OnFrameReceived;

                return true;
            }
            catch (Exception e)
            {
                e.NotifyOnException();

                // An empty name tells listeners that the export did not start; CleanUp then stops
                // the timer.
                FMVProductSavedEvent.Publish(new FMVProductSavedEventArgs(_video.MapMemberID, "", ProductType.Frames));

                CleanUp();
            }

            return false;
        }
        internal async Task DisableExportFrames()
        {
            try
            {
                // A disabled timer means no export is running; the finally block still runs
                // CleanUp on this return.
                if (!_exportTimer.Enabled) { return; }

                // Stopping and unsubscribing come before the rename, so no new frame export starts
                // while the folder is being moved.
                _exportTimer.Stop();
                _video.FrameReceived -= OnFrameReceived;

                String[] paths = await BackgroundTask.Run(async () =>
                {
                    String folderName = _exportParams.FilePrefix;
                    switch (_start)
                    {
                        case DateTime t:
                            // With a DateTime start, the range is appended only if the current
                            // MISB timestamp is also a DateTime; otherwise the folder is named by
                            // the prefix alone.
                            if (_video.MISBMetadata?.Timestamp is DateTime tt)
                            {
                                folderName = $"{folderName}_{VideoUtil.FormatForExport(t)}_{VideoUtil.FormatForExport(tt)}";
                            }
                            break;
                        case TimeSpan ts:
                            folderName = $"{folderName}_{VideoUtil.FormatForExport(ts)}_{VideoUtil.FormatForExport(_video.ElapsedTime)}";
                            break;
                    }

                    try
                    {
                        // A unique directory name avoids colliding with an earlier export. If the
                        // rename fails, _folderPath keeps the GUID folder and the files are still
                        // collected from it.
                        String newName = VideoUtil.GetUniqueDirectory(Path.Combine(_exportParams.LocationPath, folderName));
                        _folderPath = await VideoUtil.RenameFolder(_folderPath, newName);
                    }
                    catch (Exception e)
                    {
                        e.NotifyOnException();
                    }

                    // The event carries the base folder name, which may differ from the unique
                    // name actually used, along with the end elapsed time.
                    FMVProductSavedEvent.Publish(new FMVProductSavedEventArgs(_video.MapMemberID, folderName, null, _video.ElapsedTime, ProductType.Frames));

                    // Only files with the image extension are collected, so the CSV files are
                    // never added to the mosaic dataset.
                    return Directory.GetFiles(_folderPath, $"*{OptionsUtility.GetImageryFormatExtension(_exportParams.ImageFormat)}", SearchOption.AllDirectories);
                }, BackgroundProgressor.None).Unwrap();

                if (_exportParams.IsAddToMosaicDatasetEnabled)
                {
                    await AddToMosaicDataset(paths, _exportParams.ImageFormat, _exportParams.MosaicDatasetPath);
                }
            }
            catch (Exception e)
            {
                e.NotifyOnException();
            }
            finally
            {
                // Runs on every exit, including the early return, and resets the timer,
                // parameters, start and folder.
                CleanUp();
            }
        }

        internal static void Export(BitmapSource bitmap, Stream stream, int format)
        {
            // Local helper: writes the bitmap as a single frame to the caller's stream, which the
            // caller still owns and must close.
            void Export(BitmapEncoder encoder)
            {
                encoder.Frames.Add(BitmapFrame.Create(bitmap));
                encoder.Save(stream);
            }

            if (format == ExportImageFormat_PNG)
            {
                Export(new PngBitmapEncoder());
            }
            else if (format == ExportImageFormat_JPEG)
            {
                Export(new JpegBitmapEncoder());
            }
            else
            {
                // NITF and any other value throw, since NITF output only goes through the video's
                // Snap.
                throw new ArgumentOutOfRangeException(nameof(format));
            }
        }
        /// <summary>
        /// Returns null when no frame is available. Otherwise the frame is encoded as JPEG into the
        /// caller's stream, which must be seekable for the rewind. GDI+ reads a Bitmap lazily from
        /// its stream, so the stream must stay open while the returned Bitmap is used, and the
        /// caller disposes both.
        /// </summary>
        internal static async Task<Bitmap> GetDrawingBitmap(Video video, Stream stream, Boolean useFullFrame = false, bool useEnhancement = true, bool useBurnableGraphics = false)
        {
            Bitmap bitmap = null;
            BitmapSource visual = await video.GetExportableFrame(useFullFrame, useEnhancement);

            if (visual != null)
            {
                Export(visual, stream, ExportImageFormat_JPEG);

                stream.Position = 0;
                bitmap = new Bitmap(stream);

                // Graphics are drawn in order of features, video graphics, VMTI and measurements,
                // then the north arrow, so later layers sit on top of earlier ones.
                if (useBurnableGraphics)
                {
                    var vm = FullMotionVideoModule.Current.GetVideoPaneVM(video);
                    if (vm != null)
                    {
                        using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
                        {
                            await BurnableGraphicsManagerHelper.BurnInAsync(vm.FeatureGraphicsManager, graphics);
                            await BurnableGraphicsManagerHelper.BurnInAsync(vm.VideoGraphicsManager, graphics);
                            await BurnableGraphicsManagerHelper.BurnInAsync(vm.VMTIGraphicsManager, graphics);
                            await BurnableGraphicsManagerHelper.BurnInAsync(vm.MeasurementGraphicsManager, graphics);

                            if (vm.IsDisplayNorthArrowEnabled)
                            {
                                var t = vm.NorthArrowTransform;
                                if (t != null)
                                {
                                    using (GraphicsPath path = new GraphicsPath(VideoPaneViewModel.NorthArrowGraphicPoints, VideoPaneViewModel.NorthArrowGraphicPointtypes))
                                    {
                                        // The WPF matrix is copied into a GDI+ matrix with the
                                        // same six components, placing the arrow outline where the
                                        // video pane draws it.
                                        path.Transform(new System.Drawing.Drawing2D.Matrix((Single)t.Value.M11, (Single)t.Value.M12, (Single)t.Value.M21, (Single)t.Value.M22, (Single)t.Value.OffsetX, (Single)t.Value.OffsetY));

                                        // The color comes from the arrow brush when it is a
                                        // SolidColorBrush, else from the video color; FromArgb
                                        // with only R, G and B makes the fill fully opaque.
                                        var color = (vm.NorthArrowBrush as SolidColorBrush)?.Color ?? vm.VideoColor.ConvertCIMColorToMediaColor();
                                        using (SolidBrush brush = new SolidBrush(System.Drawing.Color.FromArgb(color.R, color.G, color.B)))
                                        {
                                            graphics.FillPath(brush, path);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return bitmap;
        }

        /// <summary>
        /// Exceptions are caught inside ExportFrame, so this async void handler does not throw;
        /// each frame uses the metadata and elapsed time current when the event fires.
        /// </summary>
        private async void OnFrameReceived(object sender, EventArgs e) { await ExportFrame(_video.MISBMetadata, _video.ElapsedTime); }
    }
}
