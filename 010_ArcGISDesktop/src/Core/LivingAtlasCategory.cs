using System.Collections.Generic;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// A category of the living atlas content: its label, its sub-categories, and the category path
  /// ("/Parent/Category") that a living atlas search is narrowed to.
  /// </summary>
  internal class LivingAtlasCategory
  {
    public LivingAtlasCategory(string label, string tagsQuery)
    {
      Label = label;
      TagsQuery = tagsQuery;
    }

    public string Label { get; }

    public string TagsQuery { get; }

    public List<LivingAtlasCategory> Children { get; } = new List<LivingAtlasCategory>();
  }
}
