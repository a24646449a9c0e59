// The engine's names the threshold page (ThresholdSetterViewModel) takes through its using lines; no part holds them.
// They are kept inside this part (internal), so that a new ArcGIS.Core.Data.DataType adds no clash to the parts that
// use ArcGIS.Core.Data with another DataType. Their values come with the page's use of them.
namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>The threshold parameters of the target detection (RX) operation.</summary>
  internal class CIMThresholdRXOpParams
  {
    /// <summary>How the threshold value is detected (the page's threshold algorithm).</summary>
    internal enum CimValueDetection
    {
    }

    /// <summary>How a threshold is set for each class (the page's per-class threshold method).</summary>
    internal enum CimThresholdingForClass
    {
    }
  }
}

namespace ArcGIS.Core.Data
{
  /// <summary>The data type the threshold page names.</summary>
  internal enum DataType
  {
  }
}
