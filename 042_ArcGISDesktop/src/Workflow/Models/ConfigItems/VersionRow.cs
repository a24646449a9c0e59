/*
 * Holds a version's name, owner and display name, which only code in the same assembly can set.
 */
namespace ArcGIS.Desktop.Workflow.Models.ConfigItems
{
  class VersionRow
  {
    internal VersionRow(string name, string owner, string fullName)
    {
      Name = name;
      Owner = owner;
      DisplayName = fullName;
    }

    public string Name { get; internal set; }
    public string Owner { get; internal set; }
    public string DisplayName { get; internal set; }
  }
}
