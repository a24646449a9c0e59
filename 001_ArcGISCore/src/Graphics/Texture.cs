using ArcGIS.Core.Geometry;
namespace ArcGIS.Core.Graphics
{
  /// <summary>
  /// An abstract class from which <see cref="URLTexture"/> and <see cref="TextureMap"/> inherits.
  /// A Texture description of a pixilated texture map suitable for application of a perspective drawing.
  /// </summary>
  public abstract class Texture
  {
    /// <summary>
    /// Compare this <see cref="Texture"/> to another instance.
    /// </summary>
    /// <param name="other"><see cref="Texture"/> instance that this instance should be compared against.</param>
    /// <returns>A boolean value indicating if the two instances are equal or not.</returns>
    public abstract bool IsEqual(Texture other);

    internal abstract bool Validate();

    internal Texture Copy()
    {
      // The JPEG type is checked before the URL type, and anything else is cast to
      // UncompressedTexture; any other subtype throws InvalidCastException.
      if (this is JPEGTexture)
        return new JPEGTexture((JPEGTexture)this);

      if (this is URLTexture)
      {
        URLTexture urlTextureDefn = this as URLTexture;

        return new URLTexture(urlTextureDefn);
      }
      return new UncompressedTexture((UncompressedTexture)this);
    }
  }
}
