// Stand-in for namespaces of the yFiles WPF graph library (not served by the package registry) that
// the link chart (023) and knowledge graph (026) files import without calling anything in them; each
// holds only an empty class so that the namespace exists.

namespace yWorks.Algorithms
{
  /// <summary>Makes the imported namespace exist; nothing calls it.</summary>
  public static class ImportedNamespace
  {
  }
}

namespace yWorks.Algorithms.Util
{
  /// <summary>Makes the imported namespace exist; nothing calls it.</summary>
  public static class ImportedNamespace
  {
  }
}

namespace yWorks.Canvas
{
  /// <summary>Makes the imported namespace exist; nothing calls it.</summary>
  public static class ImportedNamespace
  {
  }
}

namespace yWorks.Configuration
{
  /// <summary>Makes the imported namespace exist; nothing calls it.</summary>
  public static class ImportedNamespace
  {
  }
}

namespace yWorks.Diagram.Styles
{
  /// <summary>Makes the imported namespace exist; nothing calls it.</summary>
  public static class ImportedNamespace
  {
  }
}

namespace yWorks.Graph.Events
{
  /// <summary>Makes the imported namespace exist; nothing calls it.</summary>
  public static class ImportedNamespace
  {
  }
}

namespace yWorks.Graph.GraphBuilderSupport
{
  /// <summary>Makes the imported namespace exist; nothing calls it.</summary>
  public static class ImportedNamespace
  {
  }
}

namespace yWorks.Graph.GraphMLSupport
{
  /// <summary>Makes the imported namespace exist; nothing calls it.</summary>
  public static class ImportedNamespace
  {
  }
}

namespace yWorks.Graph.Labels
{
  /// <summary>Makes the imported namespace exist; nothing calls it.</summary>
  public static class ImportedNamespace
  {
  }
}

namespace yWorks.Layout.Grouping
{
  /// <summary>Makes the imported namespace exist; nothing calls it.</summary>
  public static class ImportedNamespace
  {
  }
}

namespace yWorks.Layout.Orthogonal
{
  /// <summary>Makes the imported namespace exist; nothing calls it.</summary>
  public static class ImportedNamespace
  {
  }
}

namespace yWorks.Layout.SeriesParallel
{
  /// <summary>Makes the imported namespace exist; nothing calls it.</summary>
  public static class ImportedNamespace
  {
  }
}

namespace yWorks.Model
{
  /// <summary>Makes the imported namespace exist; nothing calls it.</summary>
  public static class ImportedNamespace
  {
  }
}

namespace yWorks.Rendering
{
  /// <summary>Makes the imported namespace exist; nothing calls it.</summary>
  public static class ImportedNamespace
  {
  }
}

namespace yWorks.Yfiles.UI.Model
{
  /// <summary>Makes the imported namespace exist; nothing calls it.</summary>
  public static class ImportedNamespace
  {
  }
}
