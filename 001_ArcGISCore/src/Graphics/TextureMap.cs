namespace ArcGIS.Core.Graphics
{
  /// <summary>
  /// An abstract class from which <see cref="JPEGTexture"/> and <see cref="UncompressedTexture"/> inherits.
  /// A Texture description of a pixilated texture map suitable for application of a perspective drawing.
  /// </summary>
  public abstract class TextureMap : Texture
  {
    /// <summary>
    /// Gets the buffer containing the bitmap as defined either by the
    /// concrete derived class of <see cref="Texture"/>.
    /// </summary>
    public byte[] Buffer
    {
      get { return Buffer_; }
    }

    /// <summary>
    /// Gets the number of bytes of the texture that is equivalent to a pixel.
    /// </summary>
    public abstract byte BytesPerPixel { get; }

    /// <summary>
    /// Gets the width in pixels of the texture.
    /// </summary>
    public abstract int ColumnCount { get; }

    /// <summary>
    /// Buffer returns this array itself, not a copy, so callers can change its contents.
    /// </summary>
    internal byte[] Buffer_;
    /// <summary>
    /// Gets the height in pixels of the texture.
    /// </summary>
    public virtual int RowCount { get; }
  }
}
