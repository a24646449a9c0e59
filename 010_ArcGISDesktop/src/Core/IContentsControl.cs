/*
 * Exposes a settable ReadOnly flag and a get-only CaptionOverride string.
 */
using System.ComponentModel;

namespace ArcGIS.Desktop.Core
{
  public interface IContentsControl
  {
    bool ReadOnly { get; set; }
    string CaptionOverride { get; }
  }
}
