using System.CodeDom.Compiler;
using System.Xml.Xsl;

namespace ArcGIS.Desktop.Workflow
{
  /// <summary>
  /// The transform's temporary files, which the CSV export deletes after a transform: on .NET the
  /// transform compiles in memory and writes none, so the collection is empty.
  /// </summary>
  internal static class XslCompiledTransformExtensions
  {
    extension(XslCompiledTransform transform)
    {
      public TempFileCollection TemporaryFiles => new TempFileCollection();
    }
  }
}
