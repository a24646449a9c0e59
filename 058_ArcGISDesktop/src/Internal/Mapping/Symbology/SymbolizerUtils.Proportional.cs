using System.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolizerUtils
  {
    /// <summary>
    /// A size variable with size stops takes its smallest and largest sizes from them, and (with
    /// updateValues) its smallest and largest values from its data stops.
    /// </summary>
    internal static void UpdateMinMaxFromSizeVisualVariable(CIMSizeVisualVariable sizeVisualVariable, bool updateValues)
    {
      if (sizeVisualVariable.SizeValues?.Length > 0)
      {
        sizeVisualVariable.MinSize = sizeVisualVariable.SizeValues.Min();
        sizeVisualVariable.MaxSize = sizeVisualVariable.SizeValues.Max();
      }
      if (updateValues && sizeVisualVariable.DataValues?.Length > 0)
      {
        sizeVisualVariable.MinValue = sizeVisualVariable.DataValues.Min();
        sizeVisualVariable.MaxValue = sizeVisualVariable.DataValues.Max();
      }
    }
  }
}
