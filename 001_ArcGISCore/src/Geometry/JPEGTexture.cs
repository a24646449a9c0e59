using ArcGIS.Core.Graphics;
using System;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// A JPEG texture map.
  /// </summary>
  public class JPEGTexture : TextureMap
  {
    /// <summary>
    /// Create the JPEG texture.
    /// </summary>
    /// <param name="buffer">The jpeg bytes.</param>
    public JPEGTexture(byte[] buffer)
    {
      // The buffer is kept as given, not copied, so later changes by the caller show through this
      // texture.
      Buffer_ = buffer;
      // The dimensions come only from the JPEG header; a buffer without a readable header is
      // rejected here.
      if (!GetJPEGDimensions(out width_, out height_, out bpp_))
        throw new ArgumentException();
      if (!Validate())
        throw new ArgumentException();
    }

    private int width_;
    private int height_;
    private byte bpp_;

    /// <summary>
    /// The copy constructor
    /// </summary>
    /// <param name="other">JPEG texture to copy from.</param>
    public JPEGTexture(JPEGTexture other)
    {
      Buffer_ = other.Buffer_ != null ? (byte[])other.Buffer_.Clone() : null;
      this.bpp_ = other.bpp_;
      this.width_ = other.width_;
      this.height_ = other.height_;
    }

    /// <summary>
    /// Number of bytes per pixel.
    /// </summary>
    public override byte BytesPerPixel
    {
      get
      {
        return bpp_;
      }
    }

    /// <summary>
    /// The number of pixels per row.
    /// </summary>
    public override int ColumnCount
    {
      get
      {
        return width_;
      }
    }

    /// <summary>
    /// The number of pixels per column.
    /// </summary>
    public override int RowCount
    {
      get
      {
        return height_;
      }
    }

    /// <summary>
    /// Is the JPEG equal to another.
    /// </summary>
    /// <param name="texture">Other JPEG texture.</param>
    /// <returns>Yes or no.</returns>
    public override bool IsEqual(Texture texture)
    {
      if (texture == null || GetType() != texture.GetType())
        return false;
      if (System.Object.ReferenceEquals(texture, this))
        return true;
      JPEGTexture other = texture as JPEGTexture;
      
      if (!BuilderUtil.EqualsAll(this.Buffer_, other.Buffer_, (p1, p2) => { return p1 == p2; }))
        return false;
      return true;
    }

    private bool GetJPEGDimensions(out int width, out int height, out byte bpp)
    {
      width = 0;
      height = 0;
      bpp = 0;

      if (Buffer_ == null || Buffer_.Length < 11)
        return false;

      int buffer_length = Buffer_.Length;
      if (Buffer_[0] == 0xFF &&
          Buffer_[1] == 0xD8 &&
          Buffer_[2] == 0xFF &&
          Buffer_[3] == 0xE0 &&
//            Buffer [6 , 7 , 8 , 9 , 10]       == “JFIF” and NULL
          Buffer_[6] == 0x4A && Buffer_[7] == 0x46 && Buffer_[8] == 0x49 && Buffer_[9] == 0x46 &&
          Buffer_[10] == 0x00)
      {
        // Bytes 4 and 5 hold the big-endian length of the first segment, counted from byte 4, so
        // the scan resumes at the next marker. For example, 0x00 0x10 gives position 4 + 16 = 20.
        long position = 4 + (Buffer_[4] * 256 + Buffer_[5]);

        // Every step reads at least Buffer_[position + 1], so the loop stops one byte before the
        // end.
        while (position + 1 < buffer_length)
        {
          // Each segment must begin with 0xFF; anything else ends the scan with failure.
          if (Buffer_[position] != 0xFF) // Unknown Marker
            return false;

          byte position1 = Buffer_[position + 1];
          if (position1 == 0xC0)
          {
            // The frame header fields read below reach position + 9, so that byte must lie inside
            // the buffer.
            if (position + 9 >= buffer_length)
            {
              return false;
            }

            // Height, then width, each as a big-endian 16-bit value, followed by the component
            // count, which is reported as bytes per pixel.
            height = Buffer_[position + 5] * 256 + Buffer_[position + 6];
            width = Buffer_[position + 7] * 256 + Buffer_[position + 8];
            bpp = Buffer_[position + 9];
            // This is the same 32767 limit that Validate applies.
            if (width > 32767 || height > 32767)
              return false;

            return true;
          }
          else if (position1 == 0xD9)
          {
            return false; // EOI
          }
          else if (position1 == 0xDD)
          {
            // This marker is skipped as a fixed 6-byte block.
            position += 6;
          }
          else if ((position1 >= 0xD0) && (position1 <= 0xD7))
          {
            // Markers 0xD0 to 0xD7 carry no length field, so only the two marker bytes are
            // skipped.
            position += 2;
          }
          else
          {
            // The two length bytes at position + 2 and position + 3 must be present.
            if (position + 3 >= buffer_length)
            {
              return false;
            }
            // The big-endian length includes its own two bytes but not the marker, so the next
            // marker is at position + 2 + size.
            int size = Buffer_[position + 2] * 256 + Buffer_[position + 3];
            position += 2 + (UInt32)size;
          }
        }
      }
      return false;
    }

    internal override bool Validate()
    {
      // This re-reads the header and requires it to match the stored fields. A constructed texture
      // therefore stays valid only while its buffer still describes the same image.
      if (RowCount > 32767 || ColumnCount > 32767)
        return false;

      int width = 0, height = 0;
      byte bpp;
      if (!GetJPEGDimensions(out width, out height, out bpp))
        return false;
      if (width_ != width || height_ != height || bpp_ != bpp)
        return false;

      return true;
    }
  }

  /// <summary>
  /// An uncompressed texture map.
  /// </summary>
	public class UncompressedTexture : TextureMap
  {
    /// <summary>
    /// Create an uncompressed texture.
    /// </summary>
    /// <param name="buffer">The bytes of the texture.</param>
    /// <param name="columns">The number of pixels per row.</param>
    /// <param name="rows">The number of pixels per column.</param>
    /// <param name="bpp">The number of bytes per pixel.</param>
    public UncompressedTexture(byte[] buffer, int columns, int rows, byte bpp)
    {
      Buffer_ = buffer;
      ColumnCount_ = columns;
      RowCount_ = rows;
      BytesPerPixel_ = bpp;
      if (!Validate())
        throw new ArgumentException();
    }

    private byte BytesPerPixel_;
    private int ColumnCount_;
    private int RowCount_;

    /// <summary>
    /// The copy constructor.
    /// </summary>
    /// <param name="other">UncompressedTexture to copy from.</param>
    public UncompressedTexture(UncompressedTexture other)
    {
      Buffer_ = other.Buffer_ != null ? (byte[])other.Buffer_.Clone() : null;
      this.ColumnCount_ = other.ColumnCount;
      this.RowCount_ = other.RowCount;
      this.BytesPerPixel_ = other.BytesPerPixel;
    }

    /// <summary>
    /// The number of bytes per pixel.
    /// </summary>
    public override byte BytesPerPixel
    {
      get
      {
        return BytesPerPixel_;
      }
    }

    /// <summary>
    /// The number of pixels per row.
    /// </summary>
    public override int ColumnCount
    {
      get
      {
        return ColumnCount_;
      }
    }

    /// <summary>
    /// The number of pixels per column.
    /// </summary>
    public override int RowCount
    {
      get
      {
        return RowCount_;
      }
    }

    /// <summary>
    /// Is the texture equal to another.
    /// </summary>
    /// <param name="other">Other texture to compare with.</param>
    /// <returns>Yes or no.</returns>
    public override bool IsEqual(Texture other)
    {
      if (other == null || GetType() != other.GetType())
        return false;
      if (System.Object.ReferenceEquals(other, this))
        return true;

      // The type check above ensures this cast is not null.
      UncompressedTexture othertex = other as UncompressedTexture;
      if (!BuilderUtil.EqualsAll(this.Buffer_, othertex.Buffer_, (p1, p2) => { return p1 == p2; }))
        return false;
      if (BytesPerPixel_ != othertex.BytesPerPixel_)
        return false;
      if (ColumnCount_ != othertex.ColumnCount_)
        return false;
      if (RowCount_ != othertex.RowCount_)
        return false;
      return true;
    }

    internal override bool Validate()
    {
      if (RowCount > 32767 || ColumnCount > 32767)
        return false;
      // The buffer must be exactly columns × rows × bytes per pixel long. For example, 4 × 2 × 3 =
      // 24 bytes. Given the 32767 limits, the unsigned product fits for small pixel sizes.
      if (Buffer_ == null || ((UInt32)ColumnCount_ * (UInt32)RowCount_ * BytesPerPixel_ != Buffer_.Length))
        return false;
      return true;
    }
  }

  /// <summary>
  /// A texture resource.
  /// </summary>
	public class TextureResource
	{
    /// <summary>
    /// Create a texture resource.
    /// </summary>
    /// <param name="texture">The texture map.</param>
    public TextureResource(Texture texture)
    {
      Texture_ = texture;
    }

    private Texture Texture_;
    /// <summary>
    /// The copy constructor.
    /// </summary>
    /// <param name="textureResource">TextureResource</param>
    public TextureResource(TextureResource textureResource)
    {
      // The texture is deep-copied through Copy, so the new resource does not share it.
      if (textureResource.Texture != null)
        Texture_ = textureResource.Texture.Copy();
    }

    /// <summary>
    /// The texture.
    /// </summary>
    public Texture Texture
    {
      get
      {
        return Texture_;
      }
      set
      {
        Texture_ = value;
      }
    }

    /// <summary>
    /// Is the texture map equal to another.
    /// </summary>
    /// <param name="other">Other texture to compare with.</param>
    /// <returns>Yes or no.</returns>
    public bool IsEqual(TextureResource other)
    {
      if (other == null || GetType() != other.GetType())
        return false;
      if (System.Object.ReferenceEquals(other, this))
        return true;

      TextureResource temp = (TextureResource)other;
      // Two resources without textures compare equal; a texture on only one side makes them
      // unequal.
      if ((Texture_ == null && temp.Texture_ != null) || (Texture_ != null && temp.Texture_ == null))
        return false;
      if (Texture_ != null && !Texture_.IsEqual(temp.Texture_))
        return false;
      return true;
    }
  }
}
