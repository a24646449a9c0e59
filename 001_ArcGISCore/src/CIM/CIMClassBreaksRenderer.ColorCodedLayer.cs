namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// The class breaks renderer's members that the colour-coded layer's symbology reads: the number
  /// of its classes, the symbol size range it draws them with, and the details of its method.
  /// </summary>
  public partial class CIMClassBreaksRenderer
  {
    /// <summary>The number of classes (the breaks the renderer holds).</summary>
    public int BreakCount => Breaks?.Length ?? 0;

    /// <summary>Whether the classes' symbols are sized between SymbolMinMax's two sizes.</summary>
    public bool UseSymbolMinMax { get; set; }

    /// <summary>The smallest and the largest symbol size.</summary>
    public double[] SymbolMinMax { get; set; }

    /// <summary>The interval of the standard deviation method, in standard deviations.</summary>
    public double ClassificationMethodDetails { get; set; }
  }

  /// <summary>A renderer that colours features along a colour ramp, with no classes.</summary>
  public class CIMGradientColorRenderer : CIMRenderer
  {
    public CIMColorRamp ColorRamp { get; set; }
  }

  /// <summary>A renderer that sizes features' symbols along their values, coloured by a ramp.</summary>
  public class CIMGradientSizeRenderer : CIMRenderer
  {
    public CIMColorRamp ColorRamp { get; set; }

    /// <summary>The symbol drawn at the smallest size; its colour is the template colour.</summary>
    public CIMSymbolReference MinSizeSymbol { get; set; }
  }

  /// <summary>How the standard deviation intervals lie about the mean.</summary>
  public enum CIM3DStandardDeviationIntervalType
  {
    Full = 5134
  }
}
