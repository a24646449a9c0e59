using System;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns
{
  //This is a class that holds both the Width and Height of a resolution in one class.
  internal class VideoResolutionInfo
  {
    int _width;
    int _height;
    bool _isGroupHeader;
    bool _isCustom;    
    string _displayName = string.Empty;

    public VideoResolutionInfo(int resX= -1, int resY= -1, string displayName = "")
    {
      //Add values to the class
      _displayName = displayName;
      _width = resX;
      _height = resY;
      // Only both sizes negative marks a custom entry, so the defaults (-1, -1) give one; a single
      // negative dimension does not.
      _isCustom = (_width < 0 && _height < 0);
    }

    public VideoResolutionInfo(double resX = -1, double resY = -1, string displayName = "")
    {
      //Add values to the class
      _displayName = displayName;
      // Convert.ToInt32 rounds halves to even (1080.5 gives 1080, 1081.5 gives 1082) and throws
      // OverflowException for NaN or values outside the int range.
      _width = Convert.ToInt32(resX);
      _height = Convert.ToInt32(resY);
      _isCustom = (_width < 0 && _height < 0);
    }

    /// <summary>
    /// Return the display name
    /// </summary>
    public string DisplayName
    {
      get 
      {
        // A null or empty name falls back to the key, e.g. "1920 x 1080".
        return (string.IsNullOrEmpty(_displayName)) ? GetKey(Width, Height) : _displayName; 
      }
    }

    /// <summary>
    /// Generates a common key for this object
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <returns>{0} x {1}</returns>
    public static string GetKey(int width, int height)
    {
      return string.Format("{0} x {1}", width, height);
    }

    /// <summary>
    /// Generates a common key for this object
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <returns>{0} x {1}</returns>
    public static string GetKey(double width, double height)
    {
      // Rounds like the double constructor, so this key matches Key of an instance built from the
      // same doubles.
      return GetKey(Convert.ToInt32(width), Convert.ToInt32(height));
    }


    /// <summary>
    /// Width of the resolution
    /// </summary>
    public int Width => _width;

    /// <summary>
    /// Height of the resolution
    /// </summary>
    public int Height => _height;

    /// <summary>
    /// Determines if this was a group header index
    /// </summary>
    public bool IsGroupHeader => _isGroupHeader;

    /// <summary>
    /// Determines if this was a custom resolution
    /// </summary>
    public bool IsCustom => _isCustom;
    

    /// <summary>
    /// Gets the key for this object
    /// </summary>
    public string Key => GetKey(Width, Height);

    /// <summary>
    /// Compares current object to another
    /// </summary>
    /// <param name="obj">an object (hopefully of this class)</param>
    /// <returns>true or false</returns>
    public override bool Equals(object obj)
    {
      VideoResolutionInfo vri = obj as VideoResolutionInfo;
      if (vri == null)
        return false;

      // Only size counts, so display name and custom flag are ignored and all (-1, -1) entries are
      // equal.
      return (vri.Key == Key);
    }

    /// <summary>
    /// Gets a hashcode for this object
    /// </summary>
    /// <returns>Hashcode</returns>
    public override int GetHashCode()
    {
      // Hashes the same key ordinally, matching the ordinal == in Equals, so equal objects share a
      // hash.
      return StringComparer.Ordinal.GetHashCode(Key);
    }
  }
}
