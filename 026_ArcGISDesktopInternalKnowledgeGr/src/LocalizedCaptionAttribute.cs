using System;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Defines the user interface caption for the property.
  /// </summary>
  [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
  public class LocalizedCaptionAttribute : Attribute
  {
    // Private fields.
    private string _token;

    /// <summary>
    /// The token for this attribute.
    /// </summary>
    public string Token
    {
      get { return _token; }
      set { _token = value; }
    }

    /// <summary>
    /// Gets the localized caption of the column
    /// </summary>
    public string Caption
    {
      get
      {
        // Falls back to the raw token when no resource has that name, so a missing entry shows the
        // key instead of an empty caption.
        return Properties.Resources.ResourceManager.GetString(_token) ?? _token;
      }
    }
  }
}
