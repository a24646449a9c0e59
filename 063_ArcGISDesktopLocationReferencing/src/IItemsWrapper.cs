/*
 * Exposes a settable, untyped item sequence so a wrapped collection can be read or replaced.
 */
using System.Collections.Generic;
using System.Collections;

namespace ArcGIS.Desktop.LocationReferencing
{
  internal interface IItemsWrapper
  {
    IEnumerable Items { get; set; }
  }
}
