using System.Runtime;

namespace AvDLL
{
    /// <summary>
    /// An interface for objects capable of receiving raw bytes.
    /// </summary>
    public interface IDataReceiver
    {
        /// <summary>
        /// Receives an array of bytes.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        void Receive(byte[] bytes);
    }
}
