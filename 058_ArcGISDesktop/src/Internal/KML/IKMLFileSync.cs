/*
 * Declares a one-method COM interface; its bool argument has no MarshalAs, so it crosses in the
 * COM default VARIANT_BOOL form.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KML
{
  [ComImport]
  [Guid("69ECE8FF-165B-4182-B8AF-86BA10800998")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal interface IKMLFileSync
  {
    void HasTimeSeriesChanged([In] bool hasTimeSeries);
  }
}
