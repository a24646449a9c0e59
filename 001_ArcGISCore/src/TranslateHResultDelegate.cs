using System;

namespace ArcGIS.Core
{
  /// <summary>
  /// Maps a native result code to the managed exception to throw for it (the filter of
  /// ExceptionTranslator.Translate); null means no mapping.
  /// </summary>
  public delegate Exception TranslateHResultDelegate(int hresult);
}
