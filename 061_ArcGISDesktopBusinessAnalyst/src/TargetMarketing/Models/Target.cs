using System.Collections.Generic;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Models
{
  /// <summary>
  /// A target of a target group: its name, its colour and the segments in it.
  /// </summary>
  internal class Target
  {
    public Target(string name)
    {
      Name = name;
    }

    public string Name { get; }

    public CIMColor Color { get; set; }

    public List<Segment> Segments { get; } = new List<Segment>();
  }
}
