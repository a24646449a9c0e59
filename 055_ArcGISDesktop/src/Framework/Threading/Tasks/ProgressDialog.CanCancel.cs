namespace ArcGIS.Desktop.Framework.Threading.Tasks
{
  public partial class ProgressDialog
  {
    /// <summary>A dialog that shows its cancel message (and so can be canceled) only when canCancel.</summary>
    public ProgressDialog(string message, string cancelMessage, bool delayedShow = false, bool canCancel = true)
      : this(message, canCancel ? cancelMessage : string.Empty, 100, delayedShow)
    {
    }
  }
}
