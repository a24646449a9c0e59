/*
 * Keeps a map's ground-to-grid correction as a CIMGroundToGridCorrection, read from and written to
 * the attributes of a "corrections" element. Execute writes it into a map's definition on the
 * queued task, and GroundToGridCorrection reads one back the same way.
 */
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// The ground-to-grid correction a step sets on its active map, round-tripped through a
  /// "corrections" element.
  /// </summary>
  internal class TaskAssistantCorrections : TaskAssistantXMLObject
  {
    internal TaskAssistantCorrections()
    {
      // The XElement constructor chains here, so it always has an object to fill in.
      CurrentGroundToGridSettings = new CIMGroundToGridCorrection();
    }

    public TaskAssistantCorrections(XElement p) : this()
    {
      // With no element the new correction keeps its defaults.
      if (p == null)
        return;
      CurrentGroundToGridSettings.Enabled = ReadNonNullBoolean(p, "enabled");
      CurrentGroundToGridSettings.UseDirection = ReadNonNullBoolean(p, "useDirection");
      CurrentGroundToGridSettings.Direction = ReadDouble(p, "direction");
      CurrentGroundToGridSettings.UseScale = ReadNonNullBoolean(p, "useScale");
      CurrentGroundToGridSettings.ConstantScaleFactor = ReadDouble(p, "scaleFactor");
    }

    public override object Clone()
    {
      // Cloning through AsXElement gives the copy its own correction object, carrying only the
      // five attributes written there.
      return new TaskAssistantCorrections(AsXElement());
    }

    public CIMGroundToGridCorrection CurrentGroundToGridSettings { get; set; }

    internal XElement AsXElement()
    {
      var g = CurrentGroundToGridSettings;
      return new XElement("corrections",
        new XAttribute("enabled", g.Enabled), new XAttribute("useDirection", g.UseDirection),
        new XAttribute("direction", g.Direction), new XAttribute("useScale", g.UseScale),
        new XAttribute("scaleFactor", g.ConstantScaleFactor));
    }

    /// <summary>Writes the correction into the map's definition.</summary>
    internal Task Execute(Map map)
    {
      // Captured on the calling thread, so setting CurrentGroundToGridSettings again later does
      // not change what this run writes.
      var correction = CurrentGroundToGridSettings;
      return QueuedTask.Run(() =>
      {
        // The definition is read, changed and set back, all inside QueuedTask.Run.
        var definition = map.GetDefinition();
        definition.GroundToGridCorrection = correction;
        map.SetDefinition(definition);
      });
    }
  }

  /// <summary>Reads a map's ground-to-grid correction.</summary>
  internal static class GroundToGridCorrection
  {
    /// <summary>The map's correction, or a new one (not enabled) when the map has none.</summary>
    internal static Task<CIMGroundToGridCorrection> GetGroundToGridCorrection(Map map)
    {
      // Falls back to a new correction when the definition is null or has no correction.
      return QueuedTask.Run(() => map.GetDefinition()?.GroundToGridCorrection ?? new CIMGroundToGridCorrection());
    }
  }
}
