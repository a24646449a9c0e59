/*
 * Read-only copy of a terminal's name, id and single-terminal flag, with value equality so two
 * copies of the same terminal compare equal. The hash is the ID alone, which stays consistent
 * because equal instances share an ID.
 */
using System;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Dialogs;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  internal class TerminalViewModel
  {
    public TerminalViewModel(ServiceContracts.TerminalInfo terminal)
    {
      Name = terminal.name;
      ID = terminal.id;
      IsSingleTerminal = terminal.isSingleTerminal;
    }

    public string Name { get; }

    public int ID { get; }

    public bool IsSingleTerminal { get; }

    public override int GetHashCode()
    {
      unchecked
      {
        return this.ID;
      }
    }

    public override bool Equals(object obj)
    {
      TerminalViewModel other = obj as TerminalViewModel;
      // A null Name never compares equal, not even to the same instance.
      return other != null &&
           this.Name != null && this.Name.Equals(other.Name) &&
          (this.ID == other.ID) &&
          (this.IsSingleTerminal == other.IsSingleTerminal);
    }
  }
}
