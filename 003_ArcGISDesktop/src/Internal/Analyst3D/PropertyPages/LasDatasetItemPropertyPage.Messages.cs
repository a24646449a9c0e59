using ArcGIS.Desktop.Framework.Dialogs;

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
  internal abstract partial class LasDatasetItemPropertyPage
  {
    /// <summary>An error of the page: shown in a message box, listed among the page's messages, or both.</summary>
    protected void PushErrorMessage(string errorMessage, bool showMessageBox, bool showInMessageList)
    {
      if (showInMessageList)
        PushErrorMessage(errorMessage);
      if (showMessageBox)
        MessageBox.Show(errorMessage);
    }
  }
}
