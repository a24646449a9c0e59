// Stand-in for the smaller parts of the MindFusion WPF diagramming library (not served by the package
// registry) that the program's files name: the licence registration of the workflow (042, 043) and
// raster (071) modules, the clipboard data type and the exporters of the model builder (019), and
// the namespaces that the model builder's files import without calling anything in them.
using System;
using System.Collections.Generic;
using System.Text;

namespace MindFusion.Licensing
{
  /// <summary>
  /// Keeps the licence keys the modules register. The stand-in runs no trial mode and shows no notice,
  /// so nothing here checks a key.
  /// </summary>
  public static class LicenseManager
  {
    private static readonly List<string> _keys = new List<string>();

    public static void AddLicense(string licenseKey)
    {
      lock (_keys)
        _keys.Add(licenseKey);
    }
  }
}

namespace MindFusion.Common
{
  /// <summary>What the diagram puts on the clipboard.</summary>
  public class ClipboardData
  {
    /// <summary>One copied entity (the model builder names the type for its clipboard serializer).</summary>
    public class EntityData<T>
    {
    }
  }
}

namespace MindFusion.Diagramming.Wpf.Export
{
  /// <summary>The SVG exporter. No renderer runs here, so an export fails with NotSupportedException.</summary>
  public class SvgExporter
  {
    public void Export(Diagram diagram, string fileName)
    {
      throw new NotSupportedException("No diagram renderer is available to export " + fileName + ".");
    }
  }

  /// <summary>The PDF exporter. No renderer runs here, so an export fails with NotSupportedException.</summary>
  public class PdfExporter
  {
    public bool AutoDetectEncoding { get; set; } = true;

    public Encoding DefaultEncoding { get; set; }

    public void Export(Diagram diagram, string fileName)
    {
      throw new NotSupportedException("No diagram renderer is available to export " + fileName + ".");
    }
  }
}

// The namespaces below are imported by the model builder's files, which call nothing in them; each
// holds only this empty class so that the namespace exists.

namespace MindFusion.Common.Wpf
{
  /// <summary>Makes the imported namespace exist; nothing calls it.</summary>
  public static class ImportedNamespace
  {
  }
}

namespace MindFusion.Common.Serialization
{
  /// <summary>Makes the imported namespace exist; nothing calls it.</summary>
  public static class ImportedNamespace
  {
  }
}

namespace MindFusion.Diagramming.Wpf.Adorners
{
  /// <summary>Makes the imported namespace exist; nothing calls it.</summary>
  public static class ImportedNamespace
  {
  }
}

namespace MindFusion.Diagramming.Wpf.LayoutPatterns
{
  /// <summary>Makes the imported namespace exist; nothing calls it.</summary>
  public static class ImportedNamespace
  {
  }
}

namespace MindFusion.Diagramming.Wpf.Layout.Tree
{
  /// <summary>Makes the imported namespace exist; nothing calls it.</summary>
  public static class ImportedNamespace
  {
  }
}

namespace MindFusion.Diagramming.Wpf.PdfExport
{
  /// <summary>Makes the imported namespace exist; nothing calls it.</summary>
  public static class ImportedNamespace
  {
  }
}

namespace MindFusion.Diagramming.Wpf.SvgExport
{
  /// <summary>Makes the imported namespace exist; nothing calls it.</summary>
  public static class ImportedNamespace
  {
  }
}
