using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.FullMotionVideo.Metadata;
using ArcGIS.Desktop.FullMotionVideo.PropertyPages.Options;
using ArcGIS.Desktop.FullMotionVideo.ServiceContracts;
using ArcGIS.Desktop.FullMotionVideo.Utilities;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.FullMotionVideo.LocalResources;
using ArcGIS.Desktop.FullMotionVideo.Local;
using ArcGIS.Desktop.FullMotionVideo.Klv;

namespace ArcGIS.Desktop.FullMotionVideo.Graphics
{
	#region VMTIGraphicsManager Class

	/// <summary>
	/// Manages VMTI target graphics for one video pane, rebuilding them from each VMTI packet and
	/// drawing them on the video overlay, the map overlay, burned-in frames and exported features.
	/// </summary>
	internal sealed class VMTIGraphicsManager : ExportableGraphicsManagerBase, IBurnableGraphicsManager
	{
		#region Constructors

		public VMTIGraphicsManager(VideoPaneViewModel videoPaneVM)
			: base(videoPaneVM)
		{
			// Any workspace change triggers a recolor and rebuild, so this handler must be removed
			// in UninitializeAsyncImpl or the manager stays reachable from the static event.
			FMVWorkspace.Updated += FMVWorkspace_Updated;
		}

		#endregion Constructors

		protected override Task UninitializeAsyncImpl()
		{
			// Unregister handlers
			FMVWorkspace.Updated -= FMVWorkspace_Updated;

			// Remove Overlay
			return RemoveAsyncImpl();
		}

		internal override void DisableExport()
		{
			base.DisableExport();

			// After export stops, KLV parsing stays on only while VMTI display needs it, since
			// enabling export forced it on.
			VideoPaneVM.Video.IsKLVParsingEnabled = VideoPaneVM.IsDisplayVMTIEnabled;
		}

		protected override async Task<bool> InvokeEnableExportImpl()
		{
			// Parameters are reloaded on every enable, so the dialog always starts from the
			// video's current defaults.
			_exportParams = ExportParamsUtility.GetVMTIToFeaturesExportParams(VideoPaneVM.Video);

			// Verify export is possible
			if (VideoPaneVM.Video is LoadedVideo video &&
				ExportDialogUtility.GetVMTIToFeaturesParams(ref _exportParams) &&
				_exportTimer.Start(_exportParams.RateUnit, _exportParams.Rate))
			{
				// Make sure MISB metadata KLV parsing is enabled
				video.IsKLVParsingEnabled = true;

				// Parse MISB metadata
				await video.ProcessKLV();

				// Success
				return true;
			}

			// Not valid
			return false;
		}

		protected override Task UpdateAsyncImpl(object data)
		{
			// Anything other than a VMTI packet with a target array is ignored and leaves the
			// current graphics untouched.
			if (!(data is Klv0903Parser.Klv0903VMTIStruct klvData) || klvData.VTargets == null)
				return Task.CompletedTask;

			// Offload this to a different thread to clear up "Add" flooding
			return BackgroundTask.Run(async () =>
			{
				// Filter targets and retrieve their metadata - trying to reduce GC as much as possible
				var trackID = new List<uint>();
				var trackConfidence = new List<ushort>();
				var trackLabel = new List<string>();
				var trackPixels = new List<List<WKSPoint>>();
				var centerPixels = new List<WKSPoint>();
				var centerCoords = new List<WKSPointZ>();
				var trackColors = new List<CIMColor>();
				foreach (var t in klvData.VTargets)
				{
					// Only keep the "potential" targets
					var cl = t.ConfidentLevel;
					// Targets below the minimum confidence are dropped, so a threshold of zero
					// keeps every target.
					if (cl >= FMVWorkspace.VMTIMinimumConfidence)
					{
						// Every value is computed before any list is filled, so a throw skips the
						// target and keeps the lists aligned; the Min count below guards indexing.
						try
						{
							// PixelToCoord uses the video width, so a zero width throws here and
							// the target is skipped.
							var centerPixel = PixelToCoord(t.CenterPixel);
							var boxPixels = ComputePixelCoordsFromTargetPixelCoords(PixelToCoord(t.TopLeftPixel), PixelToCoord(t.BottomRightPixel));
							// Per-target colors apply only when the override is off; otherwise
							// every target uses GraphicColor.
							var color = t.ObjectColor.HasValue && !FMVWorkspace.UseVMTIOverrideColor ? CIMColor.CreateRGBColor(t.ObjectColor.Value.R, t.ObjectColor.Value.G, t.ObjectColor.Value.B) : GraphicColor;
							// The Coordinate label reads Location.Value, so a target without a
							// location throws and is skipped by the catch.
							string label;
							if (FMVWorkspace.VMTILabel == FMVWorkspace.VMTILabelEnum.VMTIID) //VMTI ID
								label = t.ID.ToString();
							else if (FMVWorkspace.VMTILabel == FMVWorkspace.VMTILabelEnum.Confidence) //Confidence
								label = t.ConfidentLevel.ToString();
							else if (FMVWorkspace.VMTILabel == FMVWorkspace.VMTILabelEnum.Coordinate) //Coordinate
								label = $"{t.Location.Value.Y},{t.Location.Value.X}";
							else //None
								label = string.Empty;

							trackID.Add(t.ID);
							trackConfidence.Add(cl);
							// A missing location falls back to InvalidMC, which keeps centerCoords
							// aligned with the other lists.
							centerCoords.Add(t.Location ?? InvalidMC);
							centerPixels.Add(centerPixel);
							trackPixels.Add(boxPixels);
							trackColors.Add(color);
							trackLabel.Add(label);
						}
						catch { } //Ignore any tracks/targets that will cause an exception like a NAN centerPixel
					}
				}

				// Convert Target World (exceptions may occur)
				if (VideoPaneVM.Video.CameraTransform != null)
				{
					// We get the target coordinates in video georefenced coordinates
					// For VMTI, we need to convert them to map coordinates
					centerCoords = VideoPaneVM.Video.CameraTransform.ConvertVideoCoordsToMapCoords(centerPixels);
				}

				// Bail before we alter the current graphic list
				if (CancellationTokenSource.IsCancellationRequested)
					return;

				// Remove previous graphics that are no longer potentials
				var oldGraphics = Graphics.ToList();
				// The old list is kept in oldGraphics so those graphics can be removed from the
				// map after the new set is built.
				Graphics.Clear(); //will be repopulated next

				// Create graphics
				var trackMetadataAttributes = VideoPaneVM.Video.MISBMetadata.MetadataAttributes.Values.OrderBy(md => md.LDSName);
				// Counting uses the shortest list as a guard, though a failed target adds to no
				// list.
				var count = new[] { trackID.Count, trackConfidence.Count, trackLabel.Count, trackPixels.Count, centerCoords.Count, trackColors.Count }.Min();
				for (var i = 0; i < count; ++i)
				{
					// Cancelling here leaves Graphics partly rebuilt, so oldGraphics are taken off
					// the map first.
					if (CancellationTokenSource.IsCancellationRequested)
					{
						if (IsMapViewInitialized())
							RemoveGraphicsFromMapOverlay(oldGraphics);
						return;
					}

					Graphics.Add(new Graphic(GraphicType.VMTI, centerCoords[i], trackPixels[i])
					{
						Label = trackLabel[i],
						Color = trackColors[i],
						// add custom metadata attributes per graphic
						Metadata = trackMetadataAttributes.Concat(
							new MetadataAttribute[] {
									new MetadataAttribute { EsriFieldName = FMVResources.VMTIMetadataFieldVMTIID, Value = trackID[i] },
									new MetadataAttribute { EsriFieldName = FMVResources.VMTIMetadataFieldConfidenceLevel, Value = trackConfidence[i] }
							})
					});
				}

				// Update the graphics
				if (VideoPaneVM.IsDisplayVMTIEnabled)
				{
					// Map overlay work runs only after the map view is ready;
					// MapView_ViewerInitialized adds the graphics later.
					if (IsMapViewInitialized())
					{
						RemoveGraphicsFromMapOverlay(oldGraphics);
						await AddGraphicsToMapOverlay(Graphics, true);
					}

					// Update Graphics on the video overlay
					await UpdateGraphicsOnVideoOverlay(Graphics, true, true, true);
				}
			}, BackgroundProgressor.None).Unwrap();
		}

		protected override async Task UpdateColorAsyncImpl()
		{
			var vmti_color = PropertyPages.Options.FMVWorkspace.VMTIOverrideColor.DeserializeCIMColor();
			// An override color with zero alpha counts as unset, so the video color is used
			// instead.
			GraphicColor = FMVWorkspace.UseVMTIOverrideColor && vmti_color.Alpha != 0 ? vmti_color : VideoPaneVM.VideoColor; //VMTI Override color overrides the video color
			foreach (var graphic in Graphics)
				graphic.Color = GraphicColor;
			// Rebuilding from the last VMTI packet applies the new color to per-target colors and
			// labels as well.
			await UpdateAsyncImpl(VideoPaneVM.Video.VMTIMetadata);
		}

		protected override async Task RemoveAsyncImpl()
		{
			// The overlay is reset before the graphics list is cleared, so nothing is drawn from a
			// half-cleared list.
			await ResetOverlay();

			await BackgroundTask.Run(() =>
			{
				// Remove existing graphics
				RemoveGraphicsFromMapOverlay();
				Graphics.Clear();
			}, BackgroundProgressor.None);
		}

		protected override async Task SaveAsyncImpl(object data, List<Graphic> graphics)
		{
			//Save to feature class
			var featClassParams = new FeatureClassParams()
			{
				Name = $"{_exportParams.FilePrefix}_VMTI",
				GDBPath = Project.Current?.DefaultGeodatabasePath != _exportParams.LocationPath ? _exportParams.LocationPath : string.Empty,
				AddToMap = _exportParams.AddToMap,
				FrameTime = (int)VideoPaneVM.Video.ElapsedTime.TotalMilliseconds,
				PrecisionTimeStamp = VideoPaneVM.Video.MISBMetadata.Timestamp is DateTime t ? t.ToOADate() : double.NaN,
				MapID = MapID,
				VideoID = VideoID,
				ProjectID = ProjectID,
				GraphicType = GraphicType.VMTI,
			};

			try
			{
				// Save the graphics as features to a feature class
				await ConvertGraphicsToFeaturesAsync(graphics, featClassParams);
			}
			catch (Exception ex)
			{
				// A failed save turns export off when the exception is reported, which stops
				// repeated failures on later frames.
				if (GeneralUtil.NotifyOnException(ex) && IsExportEnabled)
					DisableExport();
			}
		}

		protected override Task OnVideoViewChangedImpl(object data)
		{
			// Update with last MISB metadata received
			return UpdateAsync(VideoPaneVM.Video.VMTIMetadata);
		}

		protected override async void MapView_ViewerInitialized(object sender, EventArgs e)
		{
			base.MapView_ViewerInitialized(sender, e);

			//Initialize graphics to the map
			await RunOutsideUpdateInternal(true, false, () => AddGraphicsToMapOverlay(Graphics));
		}

		#region Burn In

		/// <summary>
		/// This overload draws nothing; only the overload taking a graphics list does burn-in.
		/// </summary>
		Task IBurnableGraphicsManager.BurnInAsync(System.Drawing.Graphics gdiSurface)
		{
			return Task.CompletedTask;
		}

		/// <summary>
		/// Burn In the Graphics onto the VideoViewBitmap
		/// </summary>
		Task IBurnableGraphicsManager.BurnInAsyncImpl(System.Drawing.Graphics gdiSurface, List<Graphic> graphics)
		{
			return BackgroundTask.Run(() =>
			{
				// With no graphics there is nothing to draw, so no overlay buffer is created.
				if (graphics.Count == 0) return;

				var burnInOverlay = CreateOverlay(VideoPaneVM.Video.Width, VideoPaneVM.Video.Height);
				var viewParams = VideoPaneVM.VideoPanZoomUtility.GetVideoViewParams();
				// The view size is set to full video resolution, so burn-in matches frame pixels
				// instead of the pane's zoomed size.
				viewParams.ViewWidth = VideoPaneVM.Video.Width;
				viewParams.ViewHeight = VideoPaneVM.Video.Height;
				try
				{
					burnInOverlay.Lock();
					var buffer = burnInOverlay.BackBuffer;

					// Get graphic geometry
					using (var builder = new GeometryBagBuilder(WGS84))
					{
						// Get Graphic Color, Labels
						var graphicsLabels = new List<string>();
						var graphicsColors = new List<CIMColor>();
						var gTypes = new List<GraphicType>();
						foreach (var graphic in graphics)
						{
							gTypes.Add(graphic.GraphicType);
							graphic.GetGeometry(builder, true);
							graphicsColors.Add(graphic.Color);
							graphicsLabels.Add(graphic.Label);
						}
						var colors = graphicsColors.Select(c => c.ToXml()).ToArray();

						var bagHandle = Interop.GetHandle(builder);

						// Invoke graphic drawing object
						VideoPaneVM.Video.CameraTransform.UpdateGraphicsOnVideoOverlay(
							ProjectID,
							MapID,
							VideoID,
							viewParams,
							gTypes.ToArray(),
							bagHandle,
							buffer,
							colors,
							graphicsLabels.ToArray(),
							true);
					}
					// The bitmap wraps the locked back buffer without copying it, so it must be
					// drawn and disposed before Unlock.
					using (Bitmap overlayBitmap = new Bitmap(
						burnInOverlay.PixelWidth,
						burnInOverlay.PixelHeight,
						burnInOverlay.BackBufferStride,
						System.Drawing.Imaging.PixelFormat.Format32bppArgb,
						buffer))
					{
						gdiSurface.DrawImage(overlayBitmap, new Rectangle(0, 0, overlayBitmap.Width, overlayBitmap.Height));
					}
				}
				finally
				{
					burnInOverlay.Unlock();
					burnInOverlay = null;
				}
			}, BackgroundProgressor.None);
		}

		#endregion Burn In

		#region Private Helpers
		private void FMVWorkspace_Updated(object sender, EventArgs e)
		{
			_ = UpdateColorAsync(null);
		}

		private WKSPoint PixelToCoord(ulong pixel)
		{
			// Worked example for a linear pixel index with width 1920: pixel 3845 gives X = 5, Y =
			// -2. Y is negated so rows go downward in map-style coordinates.
			return new WKSPoint
			{
				X = pixel % Convert.ToUInt64(VideoPaneVM.Video.Width),
				Y = -1 * (int)(pixel / Convert.ToUInt64(VideoPaneVM.Video.Width)),
			};
		}

		/// <summary>
		/// Returns the box corners clockwise starting at top left: top left, top right, bottom
		/// right, bottom left.
		/// </summary>
		internal static List<WKSPoint> ComputePixelCoordsFromTargetPixelCoords(WKSPoint topLeft, WKSPoint bottomRight)
		{
			return new List<WKSPoint>
			{
				topLeft,
				new WKSPoint { X = bottomRight.X, Y = topLeft.Y },
				bottomRight,
				new WKSPoint { X = topLeft.X, Y = bottomRight.Y },
			};
		}

		#endregion Private Helpers
	}

	#endregion

}
