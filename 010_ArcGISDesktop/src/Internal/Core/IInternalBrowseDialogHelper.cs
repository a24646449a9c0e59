/*
 * Declares a callback for reporting that browsing was canceled.
 */
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core
{
    public interface IInternalBrowseDialogHelper
    {
        void OnBrowsingCanceled();
    }
}
