namespace ArcGIS.Desktop.Editing
{
  internal sealed partial class EditingModule
  {
    /// <summary>The align parcel tool's state while the tool has one; null otherwise.</summary>
    internal static AlignParcelViewModel ParcelAlignmentValue { get; set; }

    /// <summary>The parcel record heads-up display while one is shown; null otherwise.</summary>
    internal static ParcelRecordHUD ParcelHUD { get; set; }
  }
}
