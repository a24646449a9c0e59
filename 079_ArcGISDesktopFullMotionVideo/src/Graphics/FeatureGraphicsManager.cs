/*
 * Keeps a video overlay of the map's feature graphics in step with the map. Layer add, move and
 * remove events, completed edits and map member property changes each trigger a forced UpdateAsync
 * while the manager is active. Each update draws the features into the overlay buffer through the
 * video's camera transform, and resets the overlay when that fails. For burn-in, the same drawing
 * goes into an offscreen bitmap of the video's size, which is then painted onto a GDI surface on a
 * background task.
 */
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Mapping.Events;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.FullMotionVideo.Graphics
{
	internal class FeatureGraphicsManager : GraphicsManagerBase, IBurnableGraphicsManager
	{
		public FeatureGraphicsManager(VideoPaneViewModel videoPaneVM) : base(videoPaneVM)
		{
			LayersAddedEvent.Subscribe(OnLayersModified);
			LayersMovedEvent.Subscribe(OnLayersModified);
			LayersRemovedEvent.Subscribe(OnLayersModified);

			EditCompletedEvent.Subscribe(OnEditCompleted);
			MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertiesChanged);
		}

		protected async override Task UninitializeAsyncImpl()
		{
			// The overlay is cleared before unsubscribing, while this manager is still set up.
			await RemoveAsyncImpl();

			LayersAddedEvent.Unsubscribe(OnLayersModified);
			LayersMovedEvent.Unsubscribe(OnLayersModified);
			LayersRemovedEvent.Unsubscribe(OnLayersModified);

			EditCompletedEvent.Unsubscribe(OnEditCompleted);
			MapMemberPropertiesChangedEvent.Unsubscribe(OnMapMemberPropertiesChanged);
		}

		protected async override Task UpdateAsyncImpl(object data)
		{
			if (!IsActive)
				return;

			var reset = false;
			await UpdateGraphicsOnVideoOverlay((vvParams, buffer) =>
			{
				// The callback records the failure in a captured flag, so the reset is awaited
				// after the overlay callback returns.
				reset = !UpdateFeatureGraphicsVideoOverlay(vvParams, buffer);
			});

			if (reset)
				await ResetOverlay();
		}

		protected override Task RemoveAsyncImpl()
		{
			return ResetOverlay();
		}

		private bool UpdateFeatureGraphicsVideoOverlay(ServiceContracts.VideoViewParams vvParams, nint hBuffer)
		{
			var cam = VideoPaneVM.Video.CameraTransform;
			// Returns false when there is no camera transform or MapID is below zero, and a false
			// result makes UpdateAsyncImpl reset the overlay.
			return cam != null && MapID > -1 && cam.UpdateFeatureGraphicsVideoOverlay(ProjectID, MapID, vvParams, hBuffer);
		}

		#region Event Handlers
		private async void OnLayersModified(LayerEventsArgs e)
		{
			if (IsActive)
				await UpdateAsync(null, true);
		}

		private async Task OnEditCompleted(EditCompletedEventArgs e)
		{
			if (IsActive)
				await UpdateAsync(null, true);
		}

		private async void OnMapMemberPropertiesChanged(MapMemberPropertiesChangedEventArgs e)
		{
			if (IsActive)
				await UpdateAsync(null, true);
		}
		#endregion

		#region IBurnableGraphicsManager
		Task IBurnableGraphicsManager.BurnInAsync(System.Drawing.Graphics gdiSurface)
		{
			return Task.CompletedTask;
		}		

		Task IBurnableGraphicsManager.BurnInAsyncImpl(System.Drawing.Graphics gdiSurface, List<Graphic> graphics)
		{
			return BackgroundTask.Run(() =>
			{
				if (!IsActive)
					return;

				var writableBitmap = CreateOverlay(VideoPaneVM.Video.Width, VideoPaneVM.Video.Height);
				var vvParams = VideoPaneVM.VideoPanZoomUtility.GetVideoViewParams();

				// The view size is set to the video's pixel size so the drawing matches the bitmap
				// created at that size.
				vvParams.ViewWidth = VideoPaneVM.Video.Width;
				vvParams.ViewHeight = VideoPaneVM.Video.Height;

				try
				{
					writableBitmap.Lock();
					var hBuffer = writableBitmap.BackBuffer;
					if (UpdateFeatureGraphicsVideoOverlay(vvParams, hBuffer))
					{
						// The Bitmap wraps the locked back buffer, so it is drawn and disposed
						// before Unlock runs in finally.
						using (var bm = new Bitmap(writableBitmap.PixelWidth, writableBitmap.PixelHeight, writableBitmap.BackBufferStride, PixelFormat.Format32bppArgb, hBuffer))
							gdiSurface.DrawImage(bm, new Rectangle(0, 0, bm.Width, bm.Height));
					}
				}
				finally
				{
					writableBitmap.Unlock();
					writableBitmap = null;
				}
			}, BackgroundProgressor.None);
		}
		#endregion
	}
}
