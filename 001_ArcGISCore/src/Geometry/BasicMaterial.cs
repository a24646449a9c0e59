/*
 * Holds the fill and edge colors, transparency, shininess, edge width, back-face culling and an
 * optional texture for a geometry graphic. Each value except the texture is paired with a flag
 * that a setter raises, so internal callers can tell an untouched setting from one set to its
 * default. Copying goes through CopyFrom: the public copy constructor passes no helper, so the
 * texture is always duplicated. The internal constructor passes a dictionary that
 * CollectUniqueReference seeds, which lets materials sharing one texture also share one copy.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// The basic material for a GeometryElement graphic.
  /// </summary>
  public class BasicMaterial : Material
  {
    /// <summary>
    /// Each value has a matching flag. Any setter call turns its flag on, even when writing the
    /// current value, and nothing in this class turns a flag off.
    /// </summary>
    private byte Transparency_;
    private bool TransparencySet_;
    private byte EdgeWidth_;
    private bool EdgeWidthSet_;
    private byte red_;
    private byte green_;
    private byte blue_;
    private bool ColorSet_;
    private byte edge_red_;
    private byte edge_green_;
    private byte edge_blue_;
    private bool EdgeColorSet_;
    private byte Shininess_;
    private bool ShininessSet_;
    private bool CullBackFace_;
    private bool CullBackFaceSet_;
    private TextureResource TextureResource_;

    /// <summary>
    /// Default constructor.
    /// </summary>
    public BasicMaterial() : base()
    {
    }

		/// <summary>
    /// Copy constructor.
		/// </summary>
		/// <remarks>
    /// Performs a deep copy.
		/// </remarks>
    public BasicMaterial(BasicMaterial other) : base()
    {
      CopyFrom(other, null);
    }

    #region Properties

    /// <summary>
    /// An optional texture resource. Specified by using <see cref="TextureResourceBuilder"/>.
    /// </summary>
    public TextureResource TextureResource
    {
      get
      {
        return TextureResource_;
      }
      set
      {
        TextureResource_ = value;
      }
    }

    /// <summary>
    /// Transparency percent.
    /// </summary>
    public byte TransparencyPercent
    {
      get
      {
        return Transparency_;
      }
      set
      {
        // The bounds 0 and 100 match the percent range. The flag is set even when the stored value
        // differs from the value passed in.
        Transparency_ = Internal.Utilities.Clamp(value, (byte)0, (byte)100);
        TransparencySet_ = true;
      }
    }

    /// <summary>
    /// Fill color.
    /// </summary>
    /// <returns>
    /// Pre-multiplied color.
    /// </returns>
    public Color Color
    {
      get
      {
        // Only red, green and blue are stored, and FromRgb returns alpha 255, so any alpha on an
        // assigned color is lost. See-through fill is expressed only through TransparencyPercent.
        return Color.FromRgb(red_, green_, blue_);
      }
      set
      {
        red_ = value.R;
        green_ = value.G;
        blue_ = value.B;
        ColorSet_ = true;
      }
    }


    /// <summary>
    /// Edge color.
    /// </summary>
    /// <returns>
    /// Pre-multiplied color.
    /// </returns>
    public System.Windows.Media.Color EdgeColor
    {
      get
      {
        // As with the fill color, the edge color comes back opaque whatever alpha was assigned.
        return Color.FromRgb(edge_red_, edge_green_, edge_blue_);
      }
      set
      {
        edge_red_ = value.R;
        edge_green_ = value.G;
        edge_blue_ = value.B;
        EdgeColorSet_ = true;
      }
    }


    /// <summary>
    /// Shininess factor from 0 to 255.
    /// </summary>
    public byte Shininess
    {
      get
      {
        return Shininess_;
      }
      set
      {
        // The full byte range is accepted with no clamping, matching the 0 to 255 description.
        Shininess_ = value;
        ShininessSet_ = true;
      }
    }

    /// <summary>
    /// Edge width in pixels.
    /// </summary>
    public byte EdgeWidth
    {
      get
      {
        return EdgeWidth_;
      }
      set
      {
        EdgeWidth_ = value;
        EdgeWidthSet_ = true;
      }
    }

    /// <summary>
    /// If true, back faces of geometries are not rendered.
    /// </summary>
    public bool IsCullBackFace
    {
      get
      {
        return CullBackFace_;
      }
      set
      {
        CullBackFace_ = value;
        CullBackFaceSet_ = true;
      }
    }

    #endregion

		#region Public Methods

    /// <summary>
    /// Whether this material is equal to another material.
    /// </summary>
    /// <param name="other">The other material.</param>
    public override bool IsEqual(Material other)
    {
      // The exact runtime type must match, so an instance of a subclass never equals a plain
      // BasicMaterial, and the reverse also holds.
      if (other == null || GetType() != other.GetType())
      {
        return false;
      }

      if (other == this)
      {
        return true;
      }

      // This cast cannot yield null here, because the type check above already passed.
      var rhs = other as BasicMaterial;
			if (Transparency_ != rhs.Transparency_)
      {
        return false;
      }

      if (EdgeWidth_ != rhs.EdgeWidth_)
      {
        return false;
      }

      if (red_ != rhs.red_)
      {
        return false;
      }

      if (green_ != rhs.green_)
      {
        return false;
      }

      if (blue_ != rhs.blue_)
      {
        return false;
      }

      if (edge_red_ != rhs.edge_red_)
      {
        return false;
      }

      if (edge_green_ != rhs.edge_green_)
      {
        return false;
      }

      if (edge_blue_ != rhs.edge_blue_)
      {
        return false;
      }

      if (EdgeWidth_ != rhs.EdgeWidth_)
      {
        return false;
      }

      if (Shininess_ != rhs.Shininess_)
      {
        return false;
      }

      if (CullBackFace_ != rhs.CullBackFace_)
      {
        return false;
      }

      // The textures match when both are null, or when both are present and IsEqual agrees. If
      // only one side has a texture, the result is false.
      if((TextureResource_ == null) || (rhs.TextureResource_ == null))
      {
        if ((TextureResource_ != null) || (rhs.TextureResource_ != null))
        {
          return false;
        }
      }
      else if (!TextureResource_.IsEqual(rhs.TextureResource_))
      {
        return false;
      }

      // The set flags are not compared. A material whose Color was never assigned (all channels 0)
      // equals one explicitly set to black.
      return true;
    }

    #endregion
    /// <summary>
    /// This constructor is used with a dictionary that CollectUniqueReference filled, so that
    /// copying several materials keeps their shared textures shared.
    /// </summary>
    internal BasicMaterial(BasicMaterial other, Dictionary<ReferenceHelper, object> helper) : base()
    {
      CopyFrom(other, helper);
    }

    #region Internal and Private Methods

    internal bool TransparencyPercentSet
    {
      get
      {
        return TransparencySet_;
      }
    }
    internal bool ColorSet
    {
      get
      {
        return ColorSet_;
      }
    }

    internal bool EdgeColorSet
    {
      get
      {
        return EdgeColorSet_;
      }
    }

    internal bool ShininessSet
    {
      get
      {
        return ShininessSet_;
      }
    }
    
    internal bool EdgeWidthSet
    {
      get
      {
        return EdgeWidthSet_;
      }
    }

    internal bool CullBackFaceSet
    {
      get
      {
        return CullBackFaceSet_;
      }
    }

    /// <summary>
    /// The texture has no flag of its own, so a non-null reference counts as set.
    /// </summary>
    internal bool IsEmptyInternal
    {
      get
      {
        return !ColorSet_ &&
               !TransparencySet_ &&
               !ShininessSet_ &&
               !EdgeColorSet_ &&
               !EdgeWidthSet_ &&
               !CullBackFaceSet_ &&
               TextureResource_ == null;
      }
    }

    /// <summary>
    /// Generate a simple basic material.
    /// </summary>
    /// <param name="r">The red part (0 to 255).</param>
    /// <param name="g">The green part (0 to 255).</param>
    /// <param name="b">The blue part (0 to 255).</param>
    /// <param name="transparent">The transparency percent (0 to 100).</param>
    /// <returns>The basic material.</returns>
    internal static BasicMaterial CreateBasicMaterial(byte r, byte g, byte b, byte transparent)
    {
      // The object initializer runs both setters, so the result has ColorSet and
      // TransparencyPercentSet true and is never empty.
      BasicMaterial material = new BasicMaterial()
      {
        Color = Color.FromRgb(r, g, b),
        TransparencyPercent = transparent
      };
      return material;
    }

    /// <summary>
    /// Generate a simple basic material with white color.
    /// </summary>
    /// <returns>The basic material.</returns>
    internal static BasicMaterial CreateDefaultBasicMaterial()
    {
      // This gives white with transparency 0, and both of those flags are raised.
      return CreateBasicMaterial(255, 255, 255, 0);
    }

    #endregion
    private void CopyFrom(BasicMaterial other, Dictionary<ReferenceHelper, object> helper)
    {
      // Copying onto itself would change nothing, so it returns early.
      if (this == other)
      {
        return;
      }
      Transparency_ = other.Transparency_;
      TransparencySet_ = other.TransparencySet_;
      Shininess_ = other.Shininess_;
      ShininessSet_ = other.ShininessSet_;
      red_ = other.red_;
      blue_ = other.blue_;
      green_ = other.green_;
      ColorSet_ = other.ColorSet_;
      edge_red_ = other.edge_red_;
      edge_blue_ = other.edge_blue_;
      edge_green_ = other.edge_green_;
      EdgeColorSet_ = other.EdgeColorSet_;
      EdgeWidth_ = other.EdgeWidth_;
      EdgeWidthSet_ = other.EdgeWidthSet_;
      CullBackFace_ = other.CullBackFace_;
      CullBackFaceSet_ = other.CullBackFaceSet_;

      // The field is cleared first so that the branches below only have to assign a texture when
      // the source has one.
      TextureResource_ = null;
      if (other.TextureResource_ != null)
      {
        if (helper != null)
        {
          ReferenceHelper reference = new(other.TextureResource_);
          // A null entry marks a texture that has not been copied yet. The first material to reach
          // it makes the copy and stores it, and later materials reuse that same instance.
          var res = helper[reference];
          if (res == null)
          {
            TextureResource_ = new TextureResource(other.TextureResource_);
            helper[reference] = TextureResource_;
          }
          else
          {
            TextureResource_ = (TextureResource)res;
          }
        }
        else
          TextureResource_ = new TextureResource(other.TextureResource_);
      }
    }
    /// <summary>
    /// This registers the texture with a null value, which CopyFrom reads as "not copied yet". It
    /// must run on the source materials before they are copied with the same dictionary.
    /// </summary>
    internal override void CollectUniqueReference(Dictionary<ReferenceHelper, object> helper)
    {
      if (TextureResource_ != null)
      {
        ReferenceHelper reference = new(TextureResource_);
        helper[reference] = null;
      }
    }
  }
}
