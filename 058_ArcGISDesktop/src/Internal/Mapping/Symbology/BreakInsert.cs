/*
 * Where a class break is inserted, plus a callback for symbol size changes.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology;

public enum BreakInsertMode
{
    Above,
    Below,
    ByValue
}

public interface IClassBreakSymbolSizeUpdated
{
    System.Threading.Tasks.Task SymbolSizeUpdated(double upperBound, bool defaultBreak);

    /// <summary>
    /// Returns bool?, so null can stand apart from true and false.
    /// </summary>
    bool? RealWorldForSizesUsed();
}
