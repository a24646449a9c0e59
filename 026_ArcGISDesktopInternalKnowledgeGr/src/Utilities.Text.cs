using System;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal static partial class Utilities
  {
    /// <summary>True when the text (a slice of a filter clause) has no characters.</summary>
    public static bool IsEmpty(ReadOnlySpan<char> text) => text.IsEmpty;

    /// <summary>The name of a knowledge graph type's object ID property (KnowledgeGraphConstants.DefaultIdentifierName).</summary>
    internal const string ObjectIDPropName = "objectid";
  }
}
