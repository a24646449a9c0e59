using System.Drawing;
using System.Drawing.Imaging;

namespace AvDLL
{
    /// <summary>
    /// An interface for objects capable of receiving a video image
    /// </summary>
    public interface IVideoReceiver
    {
        /// <summary>
        /// Receives an image.
        /// </summary>
        /// <param name="img">The image.</param>
        void Receive(Image img);
    }
}
