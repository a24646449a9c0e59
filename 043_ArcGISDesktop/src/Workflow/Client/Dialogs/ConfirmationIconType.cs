namespace ArcGIS.Desktop.Internal.Workflow.Client.Dialogs
{
    /// <summary>
    /// The icon a confirmation dialog shows beside its text.
    /// </summary>
    internal enum ConfirmationIconType { None, Warning }
}
