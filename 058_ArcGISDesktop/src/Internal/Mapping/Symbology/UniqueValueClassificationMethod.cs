using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The classification of a unique values renderer: one class for each value, as its rows stand.
  /// </summary>
  public class UniqueValueClassificationMethod : ClassBreakClassificationMethod
  {
    private readonly List<ClassBreakContainer> _breaks;

    public UniqueValueClassificationMethod(IEnumerable<ClassBreakContainer> breaks)
      : base(ClassificationMethod.Manual)
    {
      _breaks = breaks?.ToList() ?? new List<ClassBreakContainer>();
    }

    public IEnumerable<ClassBreakContainer> GetBreaks() => _breaks;
  }
}
