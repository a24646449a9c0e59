/*
 * A COM interface, bound by its GUID, for working with a chart. It builds the chart from a series
 * type and name, then adds or removes its series. It exchanges the chart's definition as JSON or
 * XML and reads back its data.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("6154E523-1DB2-4B11-887A-9DBF614947CC")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IDisconnectedChartsService
  {
    /// <summary>
    /// Under ComImport, declaration order fixes each method's vtable slot, so members must not be
    /// reordered or inserted.
    /// </summary>
    void CreateChart(string seriesType, string name);

    void AddSeries(string seriesType, int count);

    void RemoveSeries(int index);

    void SetChartJSON(string jsonCIM);

    string GetChartJSON();

    void SetChartXML(string xmlCIM);
    string GetChartXML();

    /// <summary>
    /// The chart's data and its series' metadata, as JSON (elements 0 and 1).
    /// </summary>
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    string[] QueryChartDataJSON();
  }
}
