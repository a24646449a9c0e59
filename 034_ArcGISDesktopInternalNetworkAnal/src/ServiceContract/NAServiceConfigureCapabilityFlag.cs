/*
 * Bit flags for configurable service capabilities; values combine with bitwise OR, and None means
 * no bits are set.
 */
using System;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  [Flags]
  internal enum NAServiceConfigureCapabilityFlag
  {
    None = 0x00,
    AccumulateAttributes = 0x01,
    ExcludeSourcesFromPolygonGeneration = 0x02,
    OutputType = 0x04
  }
}
