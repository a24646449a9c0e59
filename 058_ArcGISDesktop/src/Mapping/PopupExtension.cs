/*
 * Declares callbacks for closing a popup and for selecting its content.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Mapping
{
  public interface PopupExtension
  {
    void HandleClose();
    void HandlePopupSelected(PopupContent popupContent);
  }
}
