using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// A classification method the class breaks page offers for its classes.
  /// </summary>
  public class ClassBreakClassificationMethod
  {
    public ClassBreakClassificationMethod(ClassificationMethod method)
    {
      Method = method;
    }

    /// <summary>How the breaks between the classes are found.</summary>
    public ClassificationMethod Method { get; }
  }
}
