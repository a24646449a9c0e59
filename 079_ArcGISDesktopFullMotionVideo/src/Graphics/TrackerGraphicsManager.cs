/*
 * Builds on-screen graphics for each frame's tracked targets from parsed KLV target data and keeps
 * the map and video overlays in step with them. UpdateAsyncImpl filters the targets, builds one
 * Graphic per kept target in the shared Graphics list, and replaces the previous set on both
 * overlays. A workspace change recomputes GraphicColor and rebuilds from the current metadata.
 * SaveAsyncImpl exports a given list of graphics to a feature class. BurnInAsyncImpl renders
 * graphics into a full-frame bitmap drawn onto a GDI surface.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.FullMotionVideo.Local;
using ArcGIS.Desktop.FullMotionVideo.LocalResources;
using ArcGIS.Desktop.FullMotionVideo.Metadata;
using ArcGIS.Desktop.FullMotionVideo.PropertyPages.Options;
using ArcGIS.Desktop.FullMotionVideo.ServiceContracts;
using ArcGIS.Desktop.Internal.DesktopService;
using static ArcGIS.Desktop.FullMotionVideo.Klv.Klv0903Parser;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.FullMotionVideo.Graphics
{
	internal sealed class TrackerGraphicsManager : ExportableGraphicsManagerBase, IBurnableGraphicsManager
	{
		#region Constructors

		public TrackerGraphicsManager(VideoPaneViewModel videoPaneVM)
			: base(videoPaneVM)
		{
			// Paired with the unsubscribe in UninitializeAsyncImpl so the handler does not keep
			// running after the manager is torn down.
			FMVWorkspace.Updated += FMVWorkspace_Updated;
		}

		#endregion Constructors

		#region FMV Workspace Event Handlers

		private void FMVWorkspace_Updated(object sender, EventArgs e)
		{
			// Workspace option changes are routed through the color update, whose implementation
			// below also rebuilds the graphics from the current metadata.
			UpdateColorAsync(null);
		}

		#endregion FMV Workspace Event Handlers

		#region Overrides of GraphicsManagerBase

		protected override Task UninitializeAsyncImpl()
		{
			FMVWorkspace.Updated -= FMVWorkspace_Updated;
			return RemoveAsyncImpl();
		}

		internal override void DisableExport()
		{
			base.DisableExport();
		}

		protected override async Task<bool> InvokeEnableExportImpl()
		{
			return true;
		}

		protected override Task UpdateAsyncImpl(object data)
		{
			// Any other payload, or one without a target list, leaves the current graphics
			// untouched.
			if (!(data is Klv0903VMTIStruct klvData) || klvData.VTargets == null)
				return Task.CompletedTask;

			return BackgroundTask.Run<Task>(async () =>
			{
				var pts = new List<uint>();
				var confs = new List<ushort>();
				var texts = new List<string>();
				var bbs = new List<List<WKSPoint>>();
				var wkpts = new List<WKSPoint>();
				var locs = new List<WKSPointZ>();
				var colors = new List<CIMColor>();
				foreach (var pt in klvData.VTargets)
				{
					// Targets below the workspace minimum confidence get no graphic at all.
					if (pt.ConfidentLevel < FMVWorkspace.VMTIMinimumConfidence)
						continue;
					// Each list's length before this target, used to roll back a partly added
					// target.
					var count = pts.Count;
					// A target that throws part-way has its entries removed again in the catch,
					// so the per-target lists stay aligned for the Zip below.
					try
					{
						pts.Add(pt.ID);
						confs.Add(pt.ConfidentLevel);
						locs.Add(pt.Location ?? InvalidMC);
						// The box center in video coordinates, later projected to map coordinates
						// when a camera transform exists.
						wkpts.Add(GetPointProcessed(pt.CenterPixel));
						bbs.Add(CalculateBBFromPixels(GetPointProcessed(pt.TopLeftPixel), GetPointProcessed(pt.BottomRightPixel)));
						if (pt.ObjectColor != null && !FMVWorkspace.UseVMTIOverrideColor)
							colors.Add(CIMColor.CreateRGBColor(pt.ObjectColor.Value.R, pt.ObjectColor.Value.G, pt.ObjectColor.Value.B, 100));
						else
							colors.Add(GraphicColor);
						// Mode 2 reads Location.Value, so a target with no location throws here
						// and is dropped by the rollback.
						if (FMVWorkspace.VMTILabel == 1) // Static Label
							texts.Add(pt.ID.ToString());
						else if (FMVWorkspace.VMTILabel == 3) // Confidence
							texts.Add(pt.ConfidentLevel.ToString());
						else if (FMVWorkspace.VMTILabel == 2) // Center of Box GeoCoords
							texts.Add(pt.Location.Value.Y + "," + pt.Location.Value.X);
						else
							texts.Add(string.Empty);
					}
					catch
					{
						foreach (var list in new System.Collections.IList[] { pts, confs, locs, wkpts, bbs, colors, texts })
							while (list.Count > count)
								list.RemoveAt(list.Count - 1);
					}
				}
				// With a camera transform, the KLV locations are discarded and replaced by
				// projections of the center pixels, which have one entry per kept target.
				if (VideoPaneVM.Video.CameraTransform != null)
					locs = VideoPaneVM.Video.CameraTransform.ConvertVideoCoordsToMapCoords(wkpts);

				if (CancellationTokenSource.IsCancellationRequested)
					return;

				// Snapshot of the old graphics so they can be removed from the map overlay after
				// Graphics has been rebuilt.
				var graphics = Graphics.ToList();
				// Every graphic gets these frame attributes sorted by name, plus its own ID and
				// confidence.
				var attributes = VideoPaneVM.Video.MISBMetadata.MetadataAttributes.Values.OrderBy(md => md.LDSName);
				Graphics.Clear();
				// Zip stops at the shortest list, so the aligned lists yield exactly one tuple per
				// kept target.
				foreach ((uint pt, ushort conf, string text, List<WKSPoint> bb, WKSPointZ loc, CIMColor color)
					in pts.Zip(confs, (pt, conf) => (pt, conf))
						.Zip(texts, (ct, text) => (ct.pt, ct.conf, text))
						.Zip(bbs, (cf, bb) => (cf.pt, cf.conf, cf.text, bb))
						.Zip(locs, (cfb, loc) => (cfb.pt, cfb.conf, cfb.text, cfb.bb, loc))
						.Zip(colors, (cfbl, color) => (cfbl.pt, cfbl.conf, cfbl.text, cfbl.bb, cfbl.loc, color)))
				{
					// On cancellation the old map graphics are removed and Graphics is left
					// holding only the targets added so far.
					if (CancellationTokenSource.IsCancellationRequested)
					{
						if (IsMapViewInitialized())
							RemoveGraphicsFromMapOverlay(graphics);
						return;
					}
					Graphics.Add(new Graphic(GraphicType.VMTI, loc, bb)
					{
						Label = text,
						Color = color,
						Metadata = attributes.Concat(new[] {
							new MetadataAttribute()
							{
								EsriFieldName = FMVResources.VMTIMetadataFieldVMTIID,
								Value = pt
							},
							new MetadataAttribute()
							{
								EsriFieldName = FMVResources.VMTIMetadataFieldConfidenceLevel,
								Value = conf
							}
						}).ToList()
					});
				}
				// Old graphics are removed before the new set is added, so the map never shows
				// both.
				if (IsMapViewInitialized())
				{
					RemoveGraphicsFromMapOverlay(graphics);

					await AddGraphicsToMapOverlay(Graphics, true);
				}
				await UpdateGraphicsOnVideoOverlay(Graphics, true, true, true);
				return;
			}, BackgroundProgressor.None).Unwrap();
		}

		protected override async Task UpdateColorAsyncImpl()
		{
			// if use color override, use it
			// if not color override, use the stream color

			var colorOverride = PropertyPages.Options.Utilities.DeserializeCIMColor(FMVWorkspace.VMTIOverrideColor);
			// The override applies only when it is enabled and its alpha is non-zero; an enabled
			// override with alpha 0 falls back to the video color.
			GraphicColor = FMVWorkspace.UseVMTIOverrideColor && colorOverride.Alpha != 0 ? colorOverride : VideoPaneVM.VideoColor;

			// Existing graphics are recolored at once; the rebuild below then reapplies per-target
			// stream colors where they apply.
			foreach (var g in Graphics)
			{
				g.Color = GraphicColor;
			}

			await UpdateAsyncImpl(VideoPaneVM.Video.VMTIMetadata);
		}

		protected override async Task RemoveAsyncImpl()
		{
			// The video overlay is reset first, then every graphic is removed from the map
			// overlay, which is what the null argument requests here.
			await ResetOverlay();
			await BackgroundTask.Run(() =>
			{
				RemoveGraphicsFromMapOverlay(null);
				Graphics.Clear();
			}, BackgroundProgressor.None);
		}

		protected override async Task SaveAsyncImpl(object data, List<Graphic> graphics)
		{
			// With prefix "Flight1", the name is "Flight1_VMTI". The path is left empty when it
			// equals the project's default geodatabase, and the timestamp is NaN when the metadata
			// has none.
			var fcParams = new FeatureClassParams()
			{
				Name = $"{_exportParams.FilePrefix}_VMTI",
				GDBPath = Project.Current?.DefaultGeodatabasePath == _exportParams.LocationPath ? string.Empty : _exportParams.LocationPath,
				AddToMap = _exportParams.AddToMap,
				FrameTime = (int)VideoPaneVM.Video.ElapsedTime.TotalMilliseconds,
				PrecisionTimeStamp = VideoPaneVM.Video.MISBMetadata.Timestamp == null ? double.NaN : ((DateTime)VideoPaneVM.Video.MISBMetadata.Timestamp).ToOADate(),
				MapID = MapID,
				VideoID = VideoID,
				ProjectID = ProjectID,
				GraphicType = GraphicType.VMTI
			};
			try
			{
				await ConvertGraphicsToFeaturesAsync(graphics, fcParams);
			}
			catch (Exception ex)
			{
				// Export is switched off when the exception handler returns true.
				if (GeneralUtil.NotifyOnException(ex) && IsExportEnabled)
					DisableExport();
			}
		}

		protected override Task OnVideoViewChangedImpl(object data)
		{
			// A pan or zoom re-runs the update with the current frame's target metadata.
			return UpdateAsync(VideoPaneVM.Video.VMTIMetadata, false);
		}

		#region MapView Events

		protected override async void MapView_ViewerInitialized(object sender, EventArgs e)
		{
			base.MapView_ViewerInitialized(sender, e);

			// Let's update the mapoverlay if the tracker layer is turned on before we have this ready. 
			await RunOutsideUpdateInternal(true, false, () => AddGraphicsToMapOverlay(Graphics));
		}

		#endregion MapView Events

		#endregion Overrides of GraphicsManagerBase

		#region Explicit Implementation of GraphicsManagerBase

		Task IBurnableGraphicsManager.BurnInAsync(System.Drawing.Graphics gdiSurface)
		{
			// This entry point draws nothing; the rendering is in BurnInAsyncImpl.
			return Task.CompletedTask;
		}

		Task IBurnableGraphicsManager.BurnInAsyncImpl(System.Drawing.Graphics gdiSurface, List<Graphic> graphics)
		{
			return BackgroundTask.Run(() =>
			{
				if (graphics.Count == 0)
					return;

				var overlay = CreateOverlay(VideoPaneVM.Video.Width, VideoPaneVM.Video.Height);

				// The current view parameters are reused, but sized to the native frame so the
				// burned image covers the whole video.
				var videoTransform = VideoPaneVM.VideoPanZoomUtility.GetVideoViewParams();
				videoTransform.ViewWidth = VideoPaneVM.Video.Width;
				videoTransform.ViewHeight = VideoPaneVM.Video.Height;

				try
				{
					// The back buffer stays locked while it is written and read; the finally block
					// always unlocks it.
					overlay.Lock();
					var backbuffer = overlay.BackBuffer;

					using (GeometryBagBuilder builder = new GeometryBagBuilder(WGS84))
					{
						var labels = new List<string>();
						var colors = new List<CIMColor>();
						var types = new List<GraphicType>();
						foreach (var g in graphics)
						{
							types.Add(g.GraphicType);
							// Each graphic appends its geometry to the bag, so types, colors and
							// labels line up with the geometries by index.
							g.GetGeometry(builder, true);
							colors.Add(g.Color);
							labels.Add(g.Label);
						}
						var colorsXml = colors.Select(c => c.ToXml()).ToArray();

						var pGeometries = Interop.GetHandle(builder);

						// The camera transform draws all geometries, colors and labels into the
						// locked back buffer.
						VideoPaneVM.Video.CameraTransform.UpdateGraphicsOnVideoOverlay(ProjectID, MapID, VideoID, videoTransform, types.ToArray(), pGeometries, backbuffer, colorsXml, labels.ToArray(), true);
					}

					// The buffer is read as 32-bit ARGB pixels and drawn at full size onto the
					// caller's surface.
					using (var img = new Bitmap(overlay.PixelWidth, overlay.PixelHeight, overlay.BackBufferStride, PixelFormat.Format32bppArgb, backbuffer))
						gdiSurface.DrawImage(img, new Rectangle(0, 0, img.Width, img.Height));
				}

				finally
				{
					overlay.Unlock();
					overlay = null;
				}
			}, BackgroundProgressor.None);
		}
		#endregion Explicit Implementation of GraphicsManagerBase

		#region Helper Methods

		/// <summary>
		/// Splits a row-major pixel index by the frame width. With width 1920, pixel 3845 gives X 5
		/// and Y -2, since rows are stored as negative Y values.
		/// </summary>
		private WKSPoint GetPointProcessed(ulong pixel) => new WKSPoint()
		{
			X = pixel % (ulong)VideoPaneVM.Video.Width,
			Y = -1 * (int)(pixel / (ulong)VideoPaneVM.Video.Width)
		};

		/// <summary>
		/// Corners run top-left, top-right, bottom-right, bottom-left. For tl (5,-2) and br
		/// (10,-6), this gives (5,-2), (10,-2), (10,-6), (5,-6).
		/// </summary>
		internal static List<WKSPoint> CalculateBBFromPixels(WKSPoint tl, WKSPoint br) => new List<WKSPoint>()
		{
			tl,
			new WKSPoint() { X = br.X, Y = tl.Y },
			br,
			new WKSPoint() { X = tl.X, Y = br.Y }
		};

		#endregion Helper Methods
	}
}
