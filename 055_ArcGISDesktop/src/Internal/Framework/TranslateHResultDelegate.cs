/*
 * Delegate that maps an integer HRESULT to an Exception instance.
 */
using System;

namespace ArcGIS.Desktop.Internal.Framework
{
  public delegate Exception TranslateHResultDelegate(int hresult);
}
