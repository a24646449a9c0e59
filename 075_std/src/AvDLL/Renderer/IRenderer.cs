namespace AvDLL.Renderer
{
    using System;
    using System.Windows.Media;
    using Color = System.Drawing.Color;

    /// <summary>
    /// A renderer that draws the player's frames into an ImageSource. Renderer switches between
    /// the hardware and software ones through it.
    /// </summary>
    public interface IRenderer : IDisposable
    {
        delegate void ImageSourceChangedHandler(IRenderer renderer);

        event ImageSourceChangedHandler ImageSourceChanged;

        bool RenderFrame(Player player);

        void Clear();

        ImageSource ImageSource { get; }

        Color ClearColor { set; }
    }
}
