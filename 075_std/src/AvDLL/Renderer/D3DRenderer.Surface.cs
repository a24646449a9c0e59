namespace AvDLL.Renderer
{
    using System;
    using c;
    using Rectangle = System.Drawing.Rectangle;
    using Size = System.Drawing.Size;

    /// <summary>
    /// Pixel formats of the native hardware renderer's surface.
    /// </summary>
    internal enum AvDLL_D3DRendererImpl_PixelFormat
    {
        RGBX
    }

    public partial class D3DRenderer
    {
        /// <summary>
        /// Sizes the native surface to the player's frame window and attaches it again as the
        /// back buffer.
        /// </summary>
        private unsafe void ResizeSurface(Player player)
        {
            Rectangle region;
            Size surfaceSize;
            player.GetFrameWindow(out region, out surfaceSize);
            using (new ScopeMonitor(this))
            {
                if (isError)
                {
                    return;
                }
                isError |= Module1.AvDLL_D3DRendererImpl_reset(this.opaque, AvDLL_D3DRendererImpl_PixelFormat.RGBX, surfaceSize.Width, surfaceSize.Height) != 0;
                this.state.pixfmt = AvDLL_D3DRendererImpl_PixelFormat.RGBX;
                this.state.frameWidth = region.Width;
                this.state.frameHeight = region.Height;
                this.state.surfaceWidth = surfaceSize.Width;
                this.state.surfaceHeight = surfaceSize.Height;
            }
            this.Start();
        }

        /// <summary>
        /// Copies the region of the player's raw frame into the native surface. False marks a
        /// failed copy.
        /// </summary>
        private unsafe bool UpdateFrameImpl(Player player, Rectangle region, Size surfaceSize)
        {
            FrameUpdater updater = new FrameUpdater(player, this.opaque, region);
            player.AccessRawFrame(updater);
            isError |= updater.err;
            return !isError;
        }

        private unsafe void DestroyNative(IntPtr context)
        {
            Module1.AvDLL_D3DRendererImpl_destroy((std.NativeRendererContext*) context.ToPointer());
        }
    }
}
