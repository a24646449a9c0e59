namespace ArcGIS.Desktop.Core
{
  /// <summary>What the project does when its default geodatabase, toolbox or home folder is missing (the stored setting).</summary>
  public enum RepairDefaultItemPreferenceType
  {
    /// <summary>Repairs it without asking.</summary>
    AutoRepair = 0,
    /// <summary>Asks the user.</summary>
    Prompt = 1
  }
}
