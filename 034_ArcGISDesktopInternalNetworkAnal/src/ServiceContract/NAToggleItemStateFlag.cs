/*
 * Toggle state bits; Mixed (0x03) equals Off | On, and ReadOnly and DisableTri each add a separate
 * bit.
 */
using System;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  [Flags]
  internal enum NAToggleItemStateFlag
  {
    Undefined = 0x00,
    Off = 0x01,
    On = 0x02,
    Mixed = 0x03,
    ReadOnly = 0x04,
    DisableTri = 0x08
  }
}
