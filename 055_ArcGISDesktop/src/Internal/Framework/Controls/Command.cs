using ArcGIS.Desktop.Framework.Registry;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>A command of the customization lists (the quick access toolbar's commands), made from its configuration record.</summary>
  internal sealed class Command : ICustomizeItem
  {
    internal Command(Record record, bool isSeparator)
    {
      Record = record;
      IsSeparator = isSeparator;
    }

    public Record Record { get; }

    public string ID => Record.ID;

    public string Caption => Record.Caption;

    /// <summary>True when a separator shows before the command.</summary>
    public bool IsSeparator { get; }
  }
}
